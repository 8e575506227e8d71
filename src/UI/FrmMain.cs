/*
 * Hosts the tool's screens inside one window. The constructor builds the controls, docks each
 * screen into pnlContent, shows the install screen first and starts ServiceMonitor. A menu button
 * shows its screen by bringing it in front of the other one. The connection label follows the
 * monitor's DetectConnection event for as long as the window has a handle.
 */
using ServiceManager.Extra;
using ServiceManager.UI.UControl;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ServiceManager.UI
{
    /// <summary>
    /// The main window: a button for each screen above the panel that holds them, and the state of
    /// the connection to the service as ServiceMonitor reports it.
    /// </summary>
    public class FrmMain : Form
    {
        private Panel pnlMenu;
        private UButton btnInstallService;
        private UButton btnDBList;
        private Label lblConnection;
        private Panel pnlContent;
        private FrmInstallService frmInstallService;
        private FrmDBList frmDBList;

        public FrmMain()
        {
            InitializeComponent();
            frmInstallService = AddScreen(new FrmInstallService());
            frmDBList = AddScreen(new FrmDBList());
            ShowScreen(frmInstallService);
            ServiceMonitor.Start();
        }

        private T AddScreen<T>(T screen) where T : Form
        {
            // A Form must stop being top-level before it can be added to another control's
            // Controls; WinForms throws otherwise.
            screen.TopLevel = false;
            screen.Dock = DockStyle.Fill;
            pnlContent.Controls.Add(screen);
            return screen;
        }

        /// <summary>
        /// A screen loads when it is first shown, so the list reads the service's tasks only once
        /// the monitor has polled.
        /// </summary>
        private void ShowScreen(Form screen)
        {
            screen.Show();
            screen.BringToFront();
        }

        private void btnInstallService_Click(object sender, EventArgs e)
        {
            ShowScreen(frmInstallService);
        }

        private void btnDBList_Click(object sender, EventArgs e)
        {
            ShowScreen(frmDBList);
        }

        /// <summary>
        /// Raised on the monitor's worker thread, and heard only while the window has a handle to
        /// marshal to.
        /// </summary>
        private void ServiceMonitor_DetectConnection(bool connected)
        {
            // BeginInvoke runs the change on the UI thread; connected false puts back the label's
            // starting text from InitializeComponent.
            this.BeginInvoke((Action)(() => lblConnection.Text = connected ? "服务已连接" : "服务未连接"));
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            ServiceMonitor.DetectConnection += ServiceMonitor_DetectConnection;
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Unsubscribing before base tears down the handle keeps the monitor from calling
            // BeginInvoke on a window that can no longer take it.
            ServiceMonitor.DetectConnection -= ServiceMonitor_DetectConnection;
            base.OnHandleDestroyed(e);
        }

        private void InitializeComponent()
        {
            this.pnlMenu = new Panel();
            this.btnInstallService = new UButton();
            this.btnDBList = new UButton();
            this.lblConnection = new Label();
            this.pnlContent = new Panel();
            this.pnlMenu.SuspendLayout();
            this.SuspendLayout();
            this.btnInstallService.BackColor = Color.FromArgb(58, 191, 150);
            this.btnInstallService.FlatStyle = FlatStyle.Flat;
            this.btnInstallService.ForeColor = Color.White;
            this.btnInstallService.Location = new Point(12, 10);
            this.btnInstallService.Name = "btnInstallService";
            this.btnInstallService.Size = new Size(100, 30);
            this.btnInstallService.Text = "服务管理";
            this.btnInstallService.UseVisualStyleBackColor = false;
            this.btnInstallService.Click += new EventHandler(this.btnInstallService_Click);
            this.btnDBList.BackColor = Color.FromArgb(58, 191, 150);
            this.btnDBList.FlatStyle = FlatStyle.Flat;
            this.btnDBList.ForeColor = Color.White;
            this.btnDBList.Location = new Point(124, 10);
            this.btnDBList.Name = "btnDBList";
            this.btnDBList.Size = new Size(100, 30);
            this.btnDBList.Text = "数据库配置";
            this.btnDBList.UseVisualStyleBackColor = false;
            this.btnDBList.Click += new EventHandler(this.btnDBList_Click);
            this.lblConnection.AutoSize = true;
            this.lblConnection.Location = new Point(248, 18);
            this.lblConnection.Name = "lblConnection";
            this.lblConnection.Text = "服务未连接";
            this.pnlMenu.Controls.Add(this.btnInstallService);
            this.pnlMenu.Controls.Add(this.btnDBList);
            this.pnlMenu.Controls.Add(this.lblConnection);
            this.pnlMenu.Dock = DockStyle.Top;
            this.pnlMenu.Name = "pnlMenu";
            this.pnlMenu.Size = new Size(600, 50);
            this.pnlContent.Dock = DockStyle.Fill;
            this.pnlContent.Name = "pnlContent";
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(600, 450);
            this.Controls.Add(this.pnlContent);
            this.Controls.Add(this.pnlMenu);
            this.Font = new Font("宋体", 10f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.Name = "FrmMain";
            this.Text = "服务管理工具";
            this.pnlMenu.ResumeLayout(false);
            this.pnlMenu.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
