using System.Windows.Forms;

namespace DeskMonix
{
    /// <summary>
    /// Lets a ListView take files dropped on it (the designer leaves AllowDrop off): files
    /// dragged over it are offered a copy.
    /// </summary>
    public class FileDropHandler
    {
        private readonly ListView m_list;

        public FileDropHandler(ListView list)
        {
            m_list = list;
            m_list.AllowDrop = true;
            m_list.DragEnter += OnDrag;
            m_list.DragOver += OnDrag;
        }

        private void OnDrag(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }
    }
}
