/*
 * A settings panel that edits four fields of a DBSetting: the member sync server address and three
 * minute intervals, each shown in a spinner with its own range. LoadData copies a setting into the
 * controls, and Save writes the controls back into a setting that the caller supplies. The
 * designer fixes the spinner ranges: sync runs 30 to 90, push 1 to 90 and member sync 60 to 1440.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JALVINO.KZ.Middleware;

namespace ServiceManager.UI.UControl
{
    /// <summary>
    /// 参数配置
    /// </summary>
    public class UCSetting1 : UserControl
    {
        private IContainer components = null;

        #region 初始化控件
        private Label lblSyncInterval;
        private System.Windows.Forms.NumericUpDown nudSyncInterval;
        private Label lblPushInterval;
        private System.Windows.Forms.NumericUpDown nudPushInterval;
        private Label lblMemberSyncInterval;
        private System.Windows.Forms.NumericUpDown nudMemberSyncInterval;
        private Label lblMemberSyncServer;
        private UTextBox txtMemberSyncServer;

        #endregion
        public UCSetting1()
        {
            InitializeComponent();
        }

        #region 公开方法
        /// <summary>
        /// 初始化加载参数
        /// </summary>
        /// <param name="setting"></param>
        public void LoadData(DBSetting setting)
        {
            // A null setting leaves every control as it was.
            if (setting == null)
            {
                return;
            }
            txtMemberSyncServer.Text = setting.MemberSyncServer;
            // Assigning a NumericUpDown Value outside Minimum..Maximum throws
            // ArgumentOutOfRangeException, so a stored value outside the range is skipped and the
            // spinner keeps its current value. For example, a stored 120 here leaves the designer
            // default of 30.
            if (setting.SyncTimeInterval >= nudSyncInterval.Minimum && setting.SyncTimeInterval <= nudSyncInterval.Maximum)
            {
                nudSyncInterval.Value = setting.SyncTimeInterval;
            }
            if (setting.PushTimeInterval >= nudPushInterval.Minimum && setting.PushTimeInterval <= nudPushInterval.Maximum)
            {
                nudPushInterval.Value = setting.PushTimeInterval;
            }
            // The range here is 60 to 1440.
            if (setting.MemberSyncTimeInterval >= nudMemberSyncInterval.Minimum && setting.MemberSyncTimeInterval <= nudMemberSyncInterval.Maximum)
            {
                nudMemberSyncInterval.Value = setting.MemberSyncTimeInterval;
            }
        }

        /// <summary>
        /// 保存参数
        /// </summary>
        /// <param name="setting"></param>
        public void Save(DBSetting setting)
        {
            // Save does not check for null, unlike LoadData. The server text is stored trimmed,
            // and each spinner value already lies in its designer range, so it fits in an int.
            setting.MemberSyncServer = txtMemberSyncServer.Text.Trim();
            setting.SyncTimeInterval = Convert.ToInt32(nudSyncInterval.Value);
            setting.PushTimeInterval = Convert.ToInt32(nudPushInterval.Value);
            setting.MemberSyncTimeInterval = Convert.ToInt32(nudMemberSyncInterval.Value);
        }
        #endregion

        #region 释放资源
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblSyncInterval = new System.Windows.Forms.Label();
            this.nudSyncInterval = new System.Windows.Forms.NumericUpDown();
            this.lblPushInterval = new System.Windows.Forms.Label();
            this.nudPushInterval = new System.Windows.Forms.NumericUpDown();
            this.lblMemberSyncInterval = new System.Windows.Forms.Label();
            this.nudMemberSyncInterval = new System.Windows.Forms.NumericUpDown();
            this.lblMemberSyncServer = new System.Windows.Forms.Label();
            this.txtMemberSyncServer = new ServiceManager.UI.UControl.UTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudSyncInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPushInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMemberSyncInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSyncInterval
            // 
            this.lblSyncInterval.AutoSize = true;
            this.lblSyncInterval.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblSyncInterval.Location = new System.Drawing.Point(10, 25);
            this.lblSyncInterval.Name = "lblSyncInterval";
            this.lblSyncInterval.Size = new System.Drawing.Size(175, 14);
            this.lblSyncInterval.TabIndex = 10;
            this.lblSyncInterval.Text = "同步临时数据间隔(分钟)：";
            // 
            // nudSyncInterval
            // 
            this.nudSyncInterval.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.nudSyncInterval.Location = new System.Drawing.Point(219, 20);
            this.nudSyncInterval.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.nudSyncInterval.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.nudSyncInterval.Name = "nudSyncInterval";
            this.nudSyncInterval.Size = new System.Drawing.Size(80, 26);
            this.nudSyncInterval.TabIndex = 19;
            this.nudSyncInterval.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // lblPushInterval
            // 
            this.lblPushInterval.AutoSize = true;
            this.lblPushInterval.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblPushInterval.Location = new System.Drawing.Point(10, 71);
            this.lblPushInterval.Name = "lblPushInterval";
            this.lblPushInterval.Size = new System.Drawing.Size(175, 14);
            this.lblPushInterval.TabIndex = 20;
            this.lblPushInterval.Text = "单据推送时间间隔(分钟)：";
            // 
            // nudPushInterval
            // 
            this.nudPushInterval.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.nudPushInterval.Location = new System.Drawing.Point(219, 66);
            this.nudPushInterval.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.nudPushInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudPushInterval.Name = "nudPushInterval";
            this.nudPushInterval.Size = new System.Drawing.Size(80, 26);
            this.nudPushInterval.TabIndex = 21;
            this.nudPushInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblMemberSyncInterval
            // 
            this.lblMemberSyncInterval.AutoSize = true;
            this.lblMemberSyncInterval.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMemberSyncInterval.Location = new System.Drawing.Point(10, 163);
            this.lblMemberSyncInterval.Name = "lblMemberSyncInterval";
            this.lblMemberSyncInterval.Size = new System.Drawing.Size(203, 14);
            this.lblMemberSyncInterval.TabIndex = 30;
            this.lblMemberSyncInterval.Text = "会员数据同步时间间隔(分钟)：";
            // 
            // nudMemberSyncInterval
            // 
            this.nudMemberSyncInterval.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.nudMemberSyncInterval.Location = new System.Drawing.Point(219, 158);
            this.nudMemberSyncInterval.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
            this.nudMemberSyncInterval.Minimum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.nudMemberSyncInterval.Name = "nudMemberSyncInterval";
            this.nudMemberSyncInterval.Size = new System.Drawing.Size(80, 26);
            this.nudMemberSyncInterval.TabIndex = 31;
            this.nudMemberSyncInterval.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            // 
            // lblMemberSyncServer
            // 
            this.lblMemberSyncServer.AutoSize = true;
            this.lblMemberSyncServer.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMemberSyncServer.Location = new System.Drawing.Point(10, 117);
            this.lblMemberSyncServer.Name = "lblMemberSyncServer";
            this.lblMemberSyncServer.Size = new System.Drawing.Size(133, 14);
            this.lblMemberSyncServer.TabIndex = 34;
            this.lblMemberSyncServer.Text = "会员同步接口地址：";
            // 
            // txtMemberSyncServer
            // 
            this.txtMemberSyncServer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMemberSyncServer.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtMemberSyncServer.Location = new System.Drawing.Point(219, 112);
            this.txtMemberSyncServer.Name = "txtMemberSyncServer";
            this.txtMemberSyncServer.Size = new System.Drawing.Size(250, 26);
            this.txtMemberSyncServer.TabIndex = 35;
            // 
            // UCSetting1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.txtMemberSyncServer);
            this.Controls.Add(this.lblMemberSyncServer);
            this.Controls.Add(this.nudMemberSyncInterval);
            this.Controls.Add(this.lblMemberSyncInterval);
            this.Controls.Add(this.nudPushInterval);
            this.Controls.Add(this.lblPushInterval);
            this.Controls.Add(this.nudSyncInterval);
            this.Controls.Add(this.lblSyncInterval);
            this.Name = "UCSetting1";
            this.Size = new System.Drawing.Size(488, 297);
            ((System.ComponentModel.ISupportInitialize)(this.nudSyncInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPushInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMemberSyncInterval)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
