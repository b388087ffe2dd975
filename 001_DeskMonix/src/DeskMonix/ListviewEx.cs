using System.Windows.Forms;

namespace DeskMonix
{
    /// <summary>
    /// The owner-drawn log list. FormMain repaints it ten times a second for the loading
    /// animation, so it paints through a back buffer to keep from flickering.
    /// </summary>
    public class ListviewEx : ListView
    {
        public ListviewEx()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            DoubleBuffered = true;
        }
    }
}
