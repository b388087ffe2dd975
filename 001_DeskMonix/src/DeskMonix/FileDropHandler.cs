using System.Windows.Forms;

namespace DeskMonix
{
    /// <summary>
    /// Lets a ListView take files dropped on it (the designer leaves AllowDrop off).
    /// </summary>
    public class FileDropHandler
    {
        private readonly ListView m_list;

        public FileDropHandler(ListView list)
        {
            m_list = list;
            m_list.AllowDrop = true;
        }
    }
}
