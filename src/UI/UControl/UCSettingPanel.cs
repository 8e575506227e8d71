/*
 * A row control for one settings entry, showing a title, a name, modify and delete buttons and an
 * on/off switch. The switch is drawn as a knob panel docked left and green when on, or docked
 * right and gray when off. Button clicks are forwarded through custom events that pass this panel
 * to the subscriber. A switch click first asks the SwitchClick handlers whether the next state is
 * allowed, and the state flips only when they return true. OnPaint adds a one-pixel line along the
 * bottom as a row separator.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ServiceManager.UI.UControl
{
    public class UCSettingPanel : UserControl
    {
        /// <summary>
        /// Colour of the bottom separator line drawn in OnPaint.
        /// </summary>
        private Color _borderColor = Color.FromArgb(204, 204, 204);
        /// <summary>
        /// Starts false, which matches the designer's gray, right-docked knob.
        /// </summary>
        private bool _switchOn = false;

        private System.ComponentModel.IContainer components = null;
        private Label lblTitle;
        private Label lblName;
        private Panel pnlR1;
        private Panel pnlR2;
        private UButton btnModify;
        private UButton btnDelete;
        private Panel pnlSwitch;
        private Panel pnlSwitchBtn;

        #region Event
        /**
         * ModifyButtonClick
         **/
        private Action<UCSettingPanel> _modifyButtonClick;
        public event Action<UCSettingPanel> ModifyButtonClick
        {
            add
            {
                _modifyButtonClick += value;
            }
            remove
            {
                _modifyButtonClick -= value;
            }
        }
        /**
         * DeleteButtonClick
         **/
        private Action<UCSettingPanel> _deleteButtonClick;
        public event Action<UCSettingPanel> DeleteButtonClick
        {
            add
            {
                _deleteButtonClick += value;
            }
            remove
            {
                _deleteButtonClick -= value;
            }
        }
        /**
         * SwitchClick
         * Item1:UCSettingPanel,Item2:bool Next
         * 返回true 允许切换；false 禁止
         **/
        private Func<UCSettingPanel, bool, bool> _switchClick;
        /// <summary>
        /// When several handlers subscribe, invoking a multicast Func returns only the last
        /// handler's result, so that handler alone decides whether the switch flips.
        /// </summary>
        public event Func<UCSettingPanel, bool, bool> SwitchClick
        {
            add
            {
                _switchClick += value;
            }
            remove
            {
                _switchClick -= value;
            }
        }
        #endregion

        /// <summary>
        /// The setter only restyles the knob and stores the value. It raises no event, so setting
        /// it from code bypasses SwitchClick.
        /// </summary>
        public bool SwitchOn
        {
            get
            {
                return this._switchOn;
            }
            set
            {
                if (value)
                {
                    pnlSwitchBtn.Dock = DockStyle.Left;
                    pnlSwitchBtn.BackColor = Color.Green;
                }
                else
                {
                    pnlSwitchBtn.Dock = DockStyle.Right;
                    pnlSwitchBtn.BackColor = Color.Gray;
                }
                this._switchOn = value;
            }
        }

        public UCSettingPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the labels from arg; ResetMsg does the same for a panel that already exists.
        /// </summary>
        public UCSettingPanel(FormWorkArgs arg) : this()
        {
            this.lblTitle.Text = arg.Title;
            this.lblName.Text = arg.Name;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;
            using (Pen pen = new Pen(this._borderColor))
            {
                // Height - 1 is the last visible pixel row, so the line sits exactly on the bottom
                // edge.
                g.DrawLine(pen, 0, this.Height - 1, this.Width - 1, this.Height - 1);
            }
        }
        private void btnModify_Click(object sender, EventArgs e)
        {
            if (this._modifyButtonClick != null)
            {
                this._modifyButtonClick(this);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (this._deleteButtonClick != null)
            {
                this._deleteButtonClick(this);
            }
        }

        /// <summary>
        /// Only the knob panel is wired to this handler, so clicks on the surrounding track do
        /// nothing. With no subscriber the switch never toggles. For example, when the switch is
        /// off, handlers are asked with true; if they return true, SwitchOn becomes true and the
        /// knob docks left and turns green.
        /// </summary>
        private void pnlSwitchBtn_Click(object sender, EventArgs e)
        {
            if (this._switchClick != null)
            {
                if (this._switchClick(this, !this._switchOn))
                {
                    this.SwitchOn = !this._switchOn;
                }
            }
        }

        public void ResetMsg(FormWorkArgs arg)
        {
            this.lblTitle.Text = arg.Title;
            this.lblName.Text = arg.Name;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.pnlR1 = new System.Windows.Forms.Panel();
            this.pnlSwitch = new System.Windows.Forms.Panel();
            this.pnlSwitchBtn = new System.Windows.Forms.Panel();
            this.pnlR2 = new System.Windows.Forms.Panel();
            this.btnDelete = new ServiceManager.UI.UControl.UButton();
            this.btnModify = new ServiceManager.UI.UControl.UButton();
            this.pnlR1.SuspendLayout();
            this.pnlSwitch.SuspendLayout();
            this.pnlR2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTitle.ForeColor = System.Drawing.Color.Blue;
            this.lblTitle.Location = new System.Drawing.Point(14, 15);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(108, 20);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "127.0.0.1";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblName.Location = new System.Drawing.Point(14, 50);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(35, 14);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "Name";
            // 
            // pnlR1
            // 
            this.pnlR1.Controls.Add(this.pnlSwitch);
            this.pnlR1.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlR1.Location = new System.Drawing.Point(322, 2);
            this.pnlR1.Name = "pnlR1";
            this.pnlR1.Size = new System.Drawing.Size(76, 76);
            this.pnlR1.TabIndex = 2;
            // 
            // pnlSwitch
            // 
            this.pnlSwitch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlSwitch.Controls.Add(this.pnlSwitchBtn);
            this.pnlSwitch.Location = new System.Drawing.Point(3, 23);
            this.pnlSwitch.Name = "pnlSwitch";
            this.pnlSwitch.Padding = new System.Windows.Forms.Padding(2);
            this.pnlSwitch.Size = new System.Drawing.Size(70, 30);
            this.pnlSwitch.TabIndex = 0;
            // 
            // pnlSwitchBtn
            // 
            this.pnlSwitchBtn.BackColor = System.Drawing.Color.Gray;
            this.pnlSwitchBtn.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlSwitchBtn.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlSwitchBtn.Location = new System.Drawing.Point(38, 2);
            this.pnlSwitchBtn.Name = "pnlSwitchBtn";
            this.pnlSwitchBtn.Size = new System.Drawing.Size(30, 26);
            this.pnlSwitchBtn.TabIndex = 0;
            this.pnlSwitchBtn.Click += new System.EventHandler(this.pnlSwitchBtn_Click);
            // 
            // pnlR2
            // 
            this.pnlR2.Controls.Add(this.btnDelete);
            this.pnlR2.Controls.Add(this.btnModify);
            this.pnlR2.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlR2.Location = new System.Drawing.Point(246, 2);
            this.pnlR2.Name = "pnlR2";
            this.pnlR2.Size = new System.Drawing.Size(76, 76);
            this.pnlR2.TabIndex = 3;
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.Color.DimGray;
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDelete.ForeColor = System.Drawing.Color.White;
            this.btnDelete.Location = new System.Drawing.Point(3, 43);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(70, 30);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Text = "删除";
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnModify
            // 
            this.btnModify.BackColor = System.Drawing.Color.Brown;
            this.btnModify.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnModify.ForeColor = System.Drawing.Color.White;
            this.btnModify.Location = new System.Drawing.Point(3, 3);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new System.Drawing.Size(70, 30);
            this.btnModify.TabIndex = 0;
            this.btnModify.Text = "修改";
            this.btnModify.UseVisualStyleBackColor = false;
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            // 
            // UCSettingPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlR2);
            this.Controls.Add(this.pnlR1);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblTitle);
            this.Name = "UCSettingPanel";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Size = new System.Drawing.Size(400, 80);
            this.pnlR1.ResumeLayout(false);
            this.pnlSwitch.ResumeLayout(false);
            this.pnlR2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
