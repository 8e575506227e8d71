/*
 * Shows one UCSettingPanel per database setting, stacked in a scrolling panel, and routes each
 * panel's switch, edit and delete events to the local service and to Config. On load, each
 * configured setting gets a panel whose switch is on when the monitor's cached task list holds a
 * non-stopped task with the same ID. Add and edit open FrmDBSetting embedded in the parent
 * container. Its Confirm event either adds a panel or relabels the matching one, and the change
 * goes to the service only while that panel is switched on.
 */
using ServiceManager.Extra;
using ServiceManager.UI.UControl;
using JALVINO.KZ.Middleware;
using JALVINO.KZ.Middleware.Model.SVC;
using JALVINO.KZ.Middleware.Service;
using System;
using System.Windows.Forms;

namespace ServiceManager.UI
{
    public partial class FrmDBList : FrmBase
    {
        DataContext _context = DataContext.Create();

        public FrmDBList()
        {
            InitializeComponent();
            //设置panel有滚动条
            pnlList.AutoScroll = true;
        }

        private void FrmDBList_Load(object sender, EventArgs e)
        {
            var listInfo = ServiceMonitor.GetRunningTasks();
            foreach (var setting in Config.DBList)
            {
                UCSettingPanel pnl = AddPanel(setting);
                // This relies on the monitor's last poll: before any poll succeeds the cache is
                // empty and every switch starts off.
                var find = listInfo.Exists(t => t.ID == setting.Id && !t.Stop);
                pnl.SwitchOn = find;

            }
        }

        #region PanelEvent

        /// <summary>
        /// Returns the service's command status to the panel and shows the service message when the
        /// command fails.
        /// </summary>
        private bool pnl_SwitchClick(UCSettingPanel sender, bool switchOn)
        {
            DBSetting setting = sender.Tag as DBSetting;
            ServiceMessage cmdResult = null;
            if (switchOn)
            {
                cmdResult = _context.LocalService.StartTask(setting);
            }
            else
            {
                cmdResult = _context.LocalService.StopTask(setting.Id);
            }
            if (!cmdResult.CmdStatus)
            {
                MessageBox.Show(cmdResult.Message);
            }
            return cmdResult.CmdStatus;
        }

        private void pnl_ModifyButtonClick(UCSettingPanel sender)
        {
            DBSetting setting = sender.Tag as DBSetting;
            FrmDBSetting frmSetting = new FrmDBSetting(setting);
            frmSetting.Confirm += frmSetting_Confirm;
            frmSetting.TopLevel = false;
            frmSetting.Visible = true;
            frmSetting.Dock = DockStyle.Fill;
            // The setting form becomes a child of this form's parent at index 0, so it overlays
            // this list inside the same container instead of opening as a separate window.
            this.Parent.Controls.Add(frmSetting);
            this.Parent.Controls.SetChildIndex(frmSetting, 0);
        }

        private void pnl_DeleteButtonClick(UCSettingPanel sender)
        {
            DBSetting setting = sender.Tag as DBSetting;
            // The task is cancelled at the service before the setting leaves Config. If cancelling
            // fails, the task, the config entry and the panel all stay.
            ServiceMessage cmdResult = _context.LocalService.CancelTask(setting.Id);
            if (!cmdResult.CmdStatus)
            {
                MessageBox.Show(cmdResult.Message);
                return;
            }
            Config.DeleteSetting(setting);

            pnlList.Controls.Remove(sender);
            sender.Dispose();
        }

        #endregion

        private void btnAdd_Click(object sender, EventArgs e)
        {
            FrmDBSetting frmSetting = new FrmDBSetting();
            frmSetting.Confirm += frmSetting_Confirm;
            frmSetting.TopLevel = false;
            frmSetting.Visible = true;
            frmSetting.Dock = DockStyle.Fill;
            this.Parent.Controls.Add(frmSetting);
            this.Parent.Controls.SetChildIndex(frmSetting, 0);
        }

        private void frmSetting_Confirm(DBSetting setting, bool isAddMode)
        {
            //新增模式
            if (isAddMode)
            {
                AddPanel(setting);
                return;
            }
            //编辑模式
            UCSettingPanel panel = null;
            // Edit mode finds the panel whose Tag setting has the same Id. If none matches,
            // nothing is changed.
            foreach (Control ctrl in pnlList.Controls)
            {
                UCSettingPanel pnlSetting = ctrl as UCSettingPanel;
                if (pnlSetting != null)
                {
                    var panelSetting = pnlSetting.Tag as DBSetting;
                    if (panelSetting.Id == setting.Id)
                    {
                        panel = pnlSetting;
                        break;
                    }
                }
            }
            if (panel != null)
            {
                FormWorkArgs msg = new FormWorkArgs();
                msg.Title = setting.DBServer;
                msg.Name = setting.DBName;
                panel.ResetMsg(msg);

                // Only a switched-on panel has a running task to update. An off panel just gets
                // new labels, and the service is not told.
                if (panel.SwitchOn)
                {
                    var cmdResult = _context.LocalService.UpdateTask(setting);
                    if (!cmdResult.CmdStatus)
                    {
                        MessageBox.Show(cmdResult.Message);
                    }
                }
            }
        }

        private UCSettingPanel AddPanel(DBSetting setting)
        {
            FormWorkArgs msg = new FormWorkArgs();
            msg.Title = setting.DBServer;
            msg.Name = setting.DBName;
            UCSettingPanel pnl = new UCSettingPanel(msg);
            pnl.Dock = DockStyle.Top;
            pnl.Tag = setting;
            pnl.ModifyButtonClick += pnl_ModifyButtonClick;
            pnl.DeleteButtonClick += pnl_DeleteButtonClick;
            pnl.SwitchClick += pnl_SwitchClick;
            pnlList.Controls.Add(pnl);
            // Top-docked controls at lower child indexes are laid out later, so each new panel
            // lands below the earlier ones and the list keeps the order in which panels were
            // added.
            pnlList.Controls.SetChildIndex(pnl, 0);
            return pnl;
        }
    }
}
