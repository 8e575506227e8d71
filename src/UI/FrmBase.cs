using System.Windows.Forms;

namespace ServiceManager.UI
{
    /// <summary>
    /// Base of the screens that the main window shows inside itself: a form without border, with a
    /// top panel that each screen sizes in its designer code.
    /// </summary>
    public class FrmBase : Form
    {
        protected Panel pnlTop;

        public FrmBase()
        {
            this.pnlTop = new Panel();
            this.pnlTop.Dock = DockStyle.Top;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Controls.Add(this.pnlTop);
        }
    }
}
