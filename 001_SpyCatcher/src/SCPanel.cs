using System.Windows.Forms;

namespace SpyCatcher
{
    /// <summary>
    /// Base of the main window's pages. MainForm calls SetupPanel when a page is shown and
    /// UnSetupPanel when another page takes its place.
    /// </summary>
    public class SCPanel : UserControl
    {
        public SCPanel()
        {
            this.BackColor = System.Drawing.Color.White;
        }

        public virtual void SetupPanel()
        {
        }

        public virtual void UnSetupPanel()
        {
        }
    }
}
