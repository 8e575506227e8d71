/*
 * Runs one add or edit of a database setting. The constructor that takes a setting fills the
 * fields from it. On confirm the entered values are checked and written into the setting, together
 * with what the settings control saves. The whole config file is then rewritten before Confirm
 * fires and the form closes. Cancel closes without touching anything.
 */
using ServiceManager.UI.UControl;
using JALVINO.KZ.Middleware;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ServiceManager.UI
{
    /// <summary>
    /// Adds a database setting (no setting given) or edits the one given in place, saves the list
    /// and raises Confirm with the setting and whether it was added.
    /// </summary>
    public class FrmDBSetting : FrmBase
    {
        private DBSetting _setting;

        private Label lblDBServer;
        private UTextBox txtDBServer;
        private Label lblDBName;
        private UTextBox txtDBName;
        private UCSetting1 ucSetting;
        private Label lblMsg;
        private UButton btnConfirm;
        private UButton btnCancel;

        public event Action<DBSetting, bool> Confirm;

        public FrmDBSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The chained this() builds the controls first; without it the fields set below would
        /// still be null.
        /// </summary>
        public FrmDBSetting(DBSetting setting) : this()
        {
            _setting = setting;
            txtDBServer.Text = setting.DBServer;
            txtDBName.Text = setting.DBName;
            ucSetting.LoadData(setting);
        }

        private bool ValidateInput()
        {
            // Values are trimmed before the check, so blanks alone count as empty. The server is
            // checked first, so when both are empty only the server message shows.
            if (txtDBServer.Text.Trim().Length == 0)
            {
                lblMsg.Text = "请输入数据库服务器！";
                txtDBServer.Focus();
                return false;
            }
            if (txtDBName.Text.Trim().Length == 0)
            {
                lblMsg.Text = "请输入数据库名称！";
                txtDBName.Focus();
                return false;
            }
            return true;
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            if (!ValidateInput())
            {
                return;
            }
            bool isAddMode = _setting == null;
            // A new setting gets a fresh id, a Guid written as 32 hex digits without hyphens. An
            // edited one keeps its id and is changed in place.
            DBSetting setting = isAddMode ? new DBSetting { Id = Guid.NewGuid().ToString("N") } : _setting;
            setting.DBServer = txtDBServer.Text.Trim();
            setting.DBName = txtDBName.Text.Trim();
            ucSetting.Save(setting);
            if (isAddMode)
            {
                Config.DBList.Add(setting);
            }
            Config.Save();
            if (Confirm != null)
            {
                Confirm(setting, isAddMode);
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lblDBServer = new Label();
            this.txtDBServer = new UTextBox();
            this.lblDBName = new Label();
            this.txtDBName = new UTextBox();
            this.ucSetting = new UCSetting1();
            this.lblMsg = new Label();
            this.btnConfirm = new UButton();
            this.btnCancel = new UButton();
            this.SuspendLayout();
            this.pnlTop.Size = new Size(600, 0);
            this.lblDBServer.AutoSize = true;
            this.lblDBServer.Font = new Font("宋体", 10f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.lblDBServer.Location = new Point(22, 25);
            this.lblDBServer.Name = "lblDBServer";
            this.lblDBServer.Text = "数据库服务器：";
            this.txtDBServer.BorderStyle = BorderStyle.FixedSingle;
            this.txtDBServer.Font = new Font("宋体", 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.txtDBServer.Location = new Point(231, 20);
            this.txtDBServer.Name = "txtDBServer";
            this.txtDBServer.Size = new Size(250, 26);
            this.txtDBServer.TabIndex = 1;
            this.lblDBName.AutoSize = true;
            this.lblDBName.Font = new Font("宋体", 10f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.lblDBName.Location = new Point(22, 71);
            this.lblDBName.Name = "lblDBName";
            this.lblDBName.Text = "数据库名称：";
            this.txtDBName.BorderStyle = BorderStyle.FixedSingle;
            this.txtDBName.Font = new Font("宋体", 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.txtDBName.Location = new Point(231, 66);
            this.txtDBName.Name = "txtDBName";
            this.txtDBName.Size = new Size(250, 26);
            this.txtDBName.TabIndex = 2;
            this.ucSetting.Location = new Point(12, 92);
            this.ucSetting.Name = "ucSetting";
            this.ucSetting.Size = new Size(488, 215);
            this.ucSetting.TabIndex = 3;
            this.lblMsg.AutoSize = true;
            this.lblMsg.Font = new Font("宋体", 12f, FontStyle.Bold, GraphicsUnit.Point, 134);
            this.lblMsg.ForeColor = Color.FromArgb(192, 0, 0);
            this.lblMsg.Location = new Point(22, 310);
            this.lblMsg.Name = "lblMsg";
            this.btnConfirm.BackColor = Color.FromArgb(58, 191, 150);
            this.btnConfirm.FlatStyle = FlatStyle.Flat;
            this.btnConfirm.Font = new Font("宋体", 12f, FontStyle.Bold, GraphicsUnit.Point, 134);
            this.btnConfirm.ForeColor = Color.White;
            this.btnConfirm.Location = new Point(146, 340);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new Size(120, 40);
            this.btnConfirm.TabIndex = 4;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = false;
            this.btnConfirm.Click += new EventHandler(this.btnConfirm_Click);
            this.btnCancel.BackColor = Color.DimGray;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font("宋体", 12f, FontStyle.Bold, GraphicsUnit.Point, 134);
            this.btnCancel.ForeColor = Color.White;
            this.btnCancel.Location = new Point(317, 340);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(120, 40);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(600, 400);
            this.Controls.Add(this.lblDBServer);
            this.Controls.Add(this.txtDBServer);
            this.Controls.Add(this.lblDBName);
            this.Controls.Add(this.txtDBName);
            this.Controls.Add(this.ucSetting);
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.btnCancel);
            this.Name = "FrmDBSetting";
            this.Text = "FrmDBSetting";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
