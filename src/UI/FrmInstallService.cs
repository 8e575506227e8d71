/*
 * A Windows Forms page for registering, starting, stopping, restarting and removing one Windows
 * service, whose name comes from Config.WinServiceName. Each action looks the service up again by
 * that name through ServiceController. Installing saves the entered address and port, runs
 * InstallUtil on the host executable and starts ServiceMonitor. Start, restart and removal run net
 * and sc commands through UtilSys.RunCmd. After each action, CheckWinServiceState resets the
 * buttons and the status label, and GetServiceVersion reads the service's file version on a
 * background worker.
 */
using ServiceManager.Extra;
using JALVINO.KZ.Middleware;
using JALVINO.KZ.Middleware.Util;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.ServiceProcess;
using System.Windows.Forms;

namespace ServiceManager.UI
{
	public class FrmInstallService : FrmBase
	{
		private IContainer components;

		private ServiceManager.UI.UControl.UTextBox txtServerAddress;

		private Label lblServerAddress;

		private Label lblServerPort;

		private ServiceManager.UI.UControl.UTextBox txtServerPort;

		private ServiceManager.UI.UControl.UButton btnInstall;

		private ServiceManager.UI.UControl.UButton btnUninstall;

		private ServiceManager.UI.UControl.UButton btnRestart;

		private ServiceManager.UI.UControl.UButton btnStop;

		private Label lblMsg;

		private Label lblTip1;

		private Label lblSvcVersion;

		public FrmInstallService()
		{
			this.InitializeComponent();
		}

		private void FrmInstallService_Load(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(Config.ServerAddress))
			{
				this.txtServerPort.Text = Config.ServerPort;
			}
			// CheckWinServiceState returns whether the service exists, so the version lookup runs
			// only for an installed service.
			if (this.CheckWinServiceState())
			{
				this.GetServiceVersion();
			}
		}

		private void btnInstall_Click(object sender, EventArgs e)
		{
			if (!this.ValidateInput())
			{
				return ;
			}
			// The finally block re-enables this button if the service is still absent afterwards,
			// because CheckWinServiceState sets it from the service's presence.
			this.btnInstall.Enabled = false;
			bool installed = false;
			string serverAddress = this.txtServerAddress.Text.Trim();
			string serverPort = this.txtServerPort.Text.Trim();
			try
			{
				try
				{
					// Config is saved before installing, so a failed save skips the install and
					// the monitor start.
					Config.SaveConfig(serverAddress, serverPort);
					this.InstallService();
					// This is reached whenever InstallService returns, including its early return
					// when a service with the same name already exists.
					installed = true;
					ServiceMonitor.Start();
				}
				catch (Exception exception)
				{
					MessageBox.Show(string.Format("服务注册失败，错误信息：\r\n{0}", exception.Message));
				}
			}
			finally
			{
				this.CheckWinServiceState();
			}
			if (installed && MessageBox.Show("是否启动服务？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				// State 1 runs net start only when the service is Stopped.
				this.HandleService(1);
			}
		}

		private void btnUninstall_Click(object sender, EventArgs e)
		{
			this.HandleService(3);
		}

		private void btnRestart_Click(object sender, EventArgs e)
		{
			this.HandleService(2);
		}

		private void btnStop_Click(object sender, EventArgs e)
		{
			this.HandleService(0);
		}

		private bool ValidateInput()
		{
			string serverAddress = this.txtServerAddress.Text.Trim();
			if (serverAddress.Length == 0)
			{
				this.lblMsg.Text = "请输入服务地址！";
				this.txtServerAddress.Focus();
				this.txtServerAddress.SelectAll();
				return false;
			}
			string serverPort = this.txtServerPort.Text.Trim();
			if (serverPort.Length == 0)
			{
				this.lblMsg.Text = "请输入服务端口！";
				this.txtServerPort.Focus();
				this.txtServerPort.SelectAll();
				return false;
			}
			return true;
		}

		private void InstallService()
		{
			// Name matching uses string.Equals, which is case-sensitive and ordinal.
			ServiceController serviceController = ServiceController.GetServices().SingleOrDefault(s => s.ServiceName.Equals(Config.WinServiceName));
			if (serviceController != null)
			{
				this.lblMsg.Text = "同名服务已注册";
				return ;
			}
			// InstallUtil.exe is looked up in the directory of the runtime library that defines
			// System.Object.
			string directoryName = Path.GetDirectoryName(typeof(object).Assembly.Location);
			string installUtilPath = Path.Combine(directoryName, "InstallUtil.exe");
			if(!File.Exists(installUtilPath))
			{
				MessageBox.Show(string.Format(".NET Framework环境不完整!\r\n缺少文件:{0}", installUtilPath), "错误",  MessageBoxButtons.OK, MessageBoxIcon.Hand);
				// Without the tool, the whole process ends here instead of returning to the
				// caller.
				Environment.Exit(0);
			}
			// The argument is the host executable's full path in quotes, so a startup path
			// containing spaces still reaches InstallUtil as one argument.
			string arguments = string.Format("\"{0}\\{1}\"", Application.StartupPath, "JALVINO.KZ.Host.exe");
			ProcessStartInfo startInfo = new ProcessStartInfo();
			startInfo.FileName = installUtilPath;
			startInfo.Arguments = arguments;
			startInfo.WindowStyle = ProcessWindowStyle.Normal;
			startInfo.UseShellExecute = true;
			Process process = Process.Start(startInfo);
			// The wait is capped at 10 seconds, and the exit code is not read.
			process.WaitForExit(10000);
			this.GetServiceVersion();
		}

		private void UninstallService()
		{
			ServiceController serviceController = ServiceController.GetServices().SingleOrDefault(s => s.ServiceName.Equals(Config.WinServiceName));
			if (serviceController == null)
			{
				this.lblMsg.Text = "未找到服务";
				return ;
			}
			UtilSys.RunCmd(string.Format("net stop {0}", QuoteServiceName(Config.WinServiceName)));
			UtilSys.RunCmd(string.Format("sc delete {0}", QuoteServiceName(Config.WinServiceName)));
		}

		/// <summary>
		/// The state codes follow the click handlers: 0 stop, 1 start, 2 restart, 3 stop and
		/// delete.
		/// </summary>
		private void HandleService(int state)
		{
			ServiceController serviceController = ServiceController.GetServices().SingleOrDefault(s => s.ServiceName.Equals(Config.WinServiceName));
			if (serviceController == null)
			{
				this.lblMsg.Text = "未找到服务";
				return ;
			}
			switch (state)
			{
			case 0:
			{
				if (serviceController.Status == ServiceControllerStatus.Running)
				{
					// Stop only requests the stop and does not wait, so the later state refresh
					// may still see a pending status.
					serviceController.Stop();
					this.btnStop.Enabled = false;
					break;
				}
				break;
			}
			case 1:
			{
				if (serviceController.Status == ServiceControllerStatus.Stopped)
				{
					UtilSys.RunCmd(string.Format("net start {0}", QuoteServiceName(Config.WinServiceName)));
					this.btnRestart.Enabled = true;
					this.btnStop.Enabled = true;
					break;
				}
				break;
			}
			case 2:
			{
				this.lblMsg.Text = "重启中...";
				UtilSys.RunCmd(string.Format("net stop {0}", QuoteServiceName(Config.WinServiceName)));
				UtilSys.RunCmd(string.Format("net start {0}", QuoteServiceName(Config.WinServiceName)));
				this.btnStop.Enabled = true;
				break;
			}
			case 3:
			{
				UtilSys.RunCmd(string.Format("net stop {0}", QuoteServiceName(Config.WinServiceName)));
				UtilSys.RunCmd(string.Format("sc delete {0}", QuoteServiceName(Config.WinServiceName)));
				break;
			}
			}
			this.CheckWinServiceState();
		}

		/// <summary>
		/// While the service exists, the port box is read-only, so the port saved at install cannot
		/// be edited on this page. When the service is running, btnStop keeps whatever Enabled
		/// value it already had; HandleService enables it after a start or restart.
		/// </summary>
		private bool CheckWinServiceState()
		{
			ServiceController serviceController = ServiceController.GetServices().SingleOrDefault(s => s.ServiceName.Equals(Config.WinServiceName));
			bool installed;
			if (serviceController == null)
			{
				this.lblMsg.Text = string.Empty;
				this.btnInstall.Enabled = true;
				this.btnUninstall.Enabled = false;
				this.btnRestart.Enabled = false;
				this.btnStop.Enabled = false;
				this.txtServerPort.ReadOnly = false;
				this.lblMsg.Text = "未安装服务";
				installed = false;
			}
			else
			{
				this.btnInstall.Enabled = false;
				this.btnUninstall.Enabled = true;
				this.btnRestart.Enabled = true;
				this.txtServerPort.ReadOnly = true;
				if (serviceController.Status == ServiceControllerStatus.Running)
				{
					this.lblMsg.Text = "服务正在运行";
				}
				else
				{
					this.btnStop.Enabled = false;
					this.lblMsg.Text = "服务已停止";
				}
				installed = true;
			}
			return installed;
		}

		private void GetServiceVersion()
		{
			using (BackgroundWorker backgroundWorker = new BackgroundWorker())
			{
				backgroundWorker.DoWork += new DoWorkEventHandler(this.worker_DoWork);
				backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
				backgroundWorker.RunWorkerAsync();
			}
		}

		private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				this.lblSvcVersion.Text = "服务版本号获取失败";
			}
			else
			{
				if (e.Result == null)
				{
					this.lblSvcVersion.Text = string.Empty;
				}
				else
				{
					this.lblSvcVersion.Text = string.Format("服务版本号：{0}", e.Result);
				}
			}
		}

		private void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			// The service name is escaped before it is placed inside the quoted WQL literal.
			string query = string.Format("select name, pathname from win32_service where name = '{0}'", EscapeWqlString(Config.WinServiceName));
			using (ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(query))
			using (ManagementObjectCollection managementObjectCollection = managementObjectSearcher.Get())
			{
				if (managementObjectCollection == null || managementObjectCollection.Count == 0)
				{
					return ;
				}
				string versionFilePath = string.Empty;
				foreach (ManagementObject managementObject in managementObjectCollection)
				{
					// Only the first returned row is used.
					versionFilePath = managementObject["pathname"].ToString();
					break;
				}
				// All double quotes are removed, so a quoted image path such as "C:\x\host.exe"
				// becomes a plain file path.
				versionFilePath = versionFilePath.Replace("\"", string.Empty);
				// The result stays null when no service row was found, and the completion handler
				// then clears the label.
				e.Result = UtilSys.GetFileVersion(versionFilePath);
			}
		}

		/// <summary>
		/// Embedded quotes are removed before wrapping, so My"Svc becomes "MySvc", and null becomes
		/// an empty pair of quotes.
		/// </summary>
		private static string QuoteServiceName(string name)
		{
			return "\"" + (name ?? string.Empty).Replace("\"", string.Empty) + "\"";
		}

		private static string EscapeWqlString(string value)
		{
			// Backslashes are doubled before quotes are escaped, so the backslash added before a
			// quote is not doubled again. For example, a\b'c becomes a\\b\'c.
			return (value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The address box is read-only with the text localhost and the port box defaults to 8822;
		/// Load overwrites only the port, from Config. SetChildIndex(x, 0) moves x to the front
		/// each time, so lblSvcVersion ends frontmost.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtServerAddress = new ServiceManager.UI.UControl.UTextBox();
			this.lblServerAddress = new Label();
			this.lblServerPort = new Label();
			this.txtServerPort = new ServiceManager.UI.UControl.UTextBox();
			this.btnInstall = new ServiceManager.UI.UControl.UButton();
			this.btnUninstall = new ServiceManager.UI.UControl.UButton();
			this.btnRestart = new ServiceManager.UI.UControl.UButton();
			this.btnStop = new ServiceManager.UI.UControl.UButton();
			this.lblMsg = new Label();
			this.lblTip1 = new Label();
			this.lblSvcVersion = new Label();
			base.SuspendLayout();
			this.pnlTop.Size = new Size(600, 0);
			this.txtServerAddress.BorderStyle = BorderStyle.FixedSingle;
			this.txtServerAddress.Font = new System.Drawing.Font("宋体", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.txtServerAddress.Location = new System.Drawing.Point(187, 101);
			this.txtServerAddress.Name = "txtServerAddress";
			this.txtServerAddress.ReadOnly = true;
			this.txtServerAddress.Size = new Size(250, 26);
			this.txtServerAddress.TabIndex = 1;
			this.txtServerAddress.Text = "localhost";
			this.lblServerAddress.AutoSize = true;
			this.lblServerAddress.Font = new System.Drawing.Font("宋体", 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.lblServerAddress.Location = new System.Drawing.Point(104, 106);
			this.lblServerAddress.Name = "lblServerAddress";
			this.lblServerAddress.Size = new Size(77, 14);
			this.lblServerAddress.TabIndex = 2;
			this.lblServerAddress.Text = "服务地址：";
			this.lblServerPort.AutoSize = true;
			this.lblServerPort.Font = new System.Drawing.Font("宋体", 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.lblServerPort.Location = new System.Drawing.Point(104, 160);
			this.lblServerPort.Name = "lblServerPort";
			this.lblServerPort.Size = new Size(77, 14);
			this.lblServerPort.TabIndex = 3;
			this.lblServerPort.Text = "服务端口：";
			this.txtServerPort.BorderStyle = BorderStyle.FixedSingle;
			this.txtServerPort.Font = new System.Drawing.Font("宋体", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.txtServerPort.Location = new System.Drawing.Point(187, 155);
			this.txtServerPort.Name = "txtServerPort";
			this.txtServerPort.Size = new Size(250, 26);
			this.txtServerPort.TabIndex = 4;
			this.txtServerPort.Text = "8822";
			this.btnInstall.BackColor = System.Drawing.Color.FromArgb(58, 191, 150);
			this.btnInstall.FlatStyle = FlatStyle.Flat;
			this.btnInstall.Font = new System.Drawing.Font("宋体", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
			this.btnInstall.ForeColor = System.Drawing.Color.White;
			this.btnInstall.Location = new System.Drawing.Point(146, 223);
			this.btnInstall.Name = "btnInstall";
			this.btnInstall.Size = new Size(120, 40);
			this.btnInstall.TabIndex = 5;
			this.btnInstall.Text = "安装";
			this.btnInstall.UseVisualStyleBackColor = false;
			this.btnInstall.Click += new EventHandler(this.btnInstall_Click);
			this.btnUninstall.BackColor = System.Drawing.Color.Brown;
			this.btnUninstall.FlatStyle = FlatStyle.Flat;
			this.btnUninstall.Font = new System.Drawing.Font("宋体", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
			this.btnUninstall.ForeColor = System.Drawing.Color.White;
			this.btnUninstall.Location = new System.Drawing.Point(317, 223);
			this.btnUninstall.Name = "btnUninstall";
			this.btnUninstall.Size = new Size(120, 40);
			this.btnUninstall.TabIndex = 6;
			this.btnUninstall.Text = "卸载";
			this.btnUninstall.UseVisualStyleBackColor = false;
			this.btnUninstall.Click += new EventHandler(this.btnUninstall_Click);
			this.btnRestart.BackColor = System.Drawing.Color.FromArgb(58, 191, 150);
			this.btnRestart.FlatStyle = FlatStyle.Flat;
			this.btnRestart.Font = new System.Drawing.Font("宋体", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
			this.btnRestart.ForeColor = System.Drawing.Color.White;
			this.btnRestart.Location = new System.Drawing.Point(146, 290);
			this.btnRestart.Name = "btnRestart";
			this.btnRestart.Size = new Size(120, 40);
			this.btnRestart.TabIndex = 7;
			this.btnRestart.Text = "重启";
			this.btnRestart.UseVisualStyleBackColor = false;
			this.btnRestart.Click += new EventHandler(this.btnRestart_Click);
			this.btnStop.BackColor = System.Drawing.Color.Brown;
			this.btnStop.FlatStyle = FlatStyle.Flat;
			this.btnStop.Font = new System.Drawing.Font("宋体", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
			this.btnStop.ForeColor = System.Drawing.Color.White;
			this.btnStop.Location = new System.Drawing.Point(317, 290);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new Size(120, 40);
			this.btnStop.TabIndex = 8;
			this.btnStop.Text = "停止";
			this.btnStop.UseVisualStyleBackColor = false;
			this.btnStop.Click += new EventHandler(this.btnStop_Click);
			this.lblMsg.AutoSize = true;
			this.lblMsg.Font = new System.Drawing.Font("宋体", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
			this.lblMsg.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
			this.lblMsg.Location = new System.Drawing.Point(143, 362);
			this.lblMsg.Name = "lblMsg";
			this.lblMsg.Size = new Size(76, 16);
			this.lblMsg.TabIndex = 9;
			this.lblMsg.Text = "窗口消息";
			this.lblTip1.AutoSize = true;
			this.lblTip1.Font = new System.Drawing.Font("宋体", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.lblTip1.ForeColor = System.Drawing.Color.Blue;
			this.lblTip1.Location = new System.Drawing.Point(36, 37);
			this.lblTip1.Name = "lblTip1";
			this.lblTip1.Size = new Size(528, 26);
			this.lblTip1.TabIndex = 10;
			this.lblTip1.Text = "1.服务端口默认为8822，如果需要外网访问，请确认端口已对外开放。\r\n2.如果需要修改端口号，则需要同步修改客户服务器的配置文件，否则程序无法同步数据。";
			this.lblSvcVersion.AutoSize = true;
			this.lblSvcVersion.Font = new System.Drawing.Font("宋体", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.lblSvcVersion.ForeColor = System.Drawing.Color.Red;
			this.lblSvcVersion.Location = new System.Drawing.Point(208, 9);
			this.lblSvcVersion.Name = "lblSvcVersion";
			this.lblSvcVersion.Size = new Size(134, 13);
			this.lblSvcVersion.TabIndex = 11;
			this.lblSvcVersion.Text = "服务版本号：0.0.0.0";
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			this.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(600, 400);
			base.Controls.Add(this.lblSvcVersion);
			base.Controls.Add(this.lblTip1);
			base.Controls.Add(this.lblMsg);
			base.Controls.Add(this.btnStop);
			base.Controls.Add(this.btnRestart);
			base.Controls.Add(this.btnUninstall);
			base.Controls.Add(this.btnInstall);
			base.Controls.Add(this.txtServerPort);
			base.Controls.Add(this.lblServerPort);
			base.Controls.Add(this.lblServerAddress);
			base.Controls.Add(this.txtServerAddress);
			this.Font = new System.Drawing.Font("宋体", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			base.Name = "FrmInstallService";
			this.Text = "FrmInstallService";
			base.Load += new EventHandler(this.FrmInstallService_Load);
			base.Controls.SetChildIndex(this.pnlTop, 0);
			base.Controls.SetChildIndex(this.txtServerAddress, 0);
			base.Controls.SetChildIndex(this.lblServerAddress, 0);
			base.Controls.SetChildIndex(this.lblServerPort, 0);
			base.Controls.SetChildIndex(this.txtServerPort, 0);
			base.Controls.SetChildIndex(this.btnInstall, 0);
			base.Controls.SetChildIndex(this.btnUninstall, 0);
			base.Controls.SetChildIndex(this.btnRestart, 0);
			base.Controls.SetChildIndex(this.btnStop, 0);
			base.Controls.SetChildIndex(this.lblMsg, 0);
			base.Controls.SetChildIndex(this.lblTip1, 0);
			base.Controls.SetChildIndex(this.lblSvcVersion, 0);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
