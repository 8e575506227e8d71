/*
 * Drives the main window through the Ui helper as a user would, reading labels and answering
 * message boxes. One test checks that the content panel swaps between the install and
 * database-list screens. The other walks the local service through install, start, stop, restart
 * and uninstall. Each test first calls Ui.Reset, so the saved config holds an empty list and a
 * free loopback port.
 */
using JALVINO.KZ.Middleware;
using ServiceManager.UI;
using ServiceManager.UI.UControl;
using System.Windows.Forms;
using Xunit;

namespace ServiceManager.Tests
{
    public class InstallServiceTests
    {
        [Fact]
        public void MainWindowOpensBothScreens()
        {
            Ui.Reset();
            using (FrmMain main = Ui.OpenMain())
            {
                Control content = Ui.Find<Panel>(main, "pnlContent");
                // The install screen is the panel's first child as soon as the window opens.
                Assert.IsType<FrmInstallService>(content.Controls[0]);
                Ui.Click(main, "btnDBList");
                Assert.IsType<FrmDBList>(content.Controls[0]);
                Assert.True(content.Controls[0].Visible);
                Ui.Click(main, "btnInstallService");
                Assert.IsType<FrmInstallService>(content.Controls[0]);
            }
        }

        [Fact]
        public void InstallStartStopRestartAndUninstall()
        {
            Ui.Reset();
            // Keep the port Reset saved, because the text box is cleared below and later refilled
            // with it.
            string port = Config.ServerPort;
            using (FrmMain main = Ui.OpenMain())
            {
                Assert.Equal("未安装服务", Ui.Text(main, "lblMsg"));
                // The connection label changes asynchronously, so it is polled while messages are
                // pumped.
                Assert.True(Ui.Until(() => Ui.Text(main, "lblConnection") == "服务未连接"));
                UTextBox txtPort = Ui.Find<UTextBox>(main, "txtServerPort");
                // With the port left empty, install only shows a message and asks no question.
                txtPort.Text = "";
                Ui.Click(main, "btnInstall");
                Assert.Equal("请输入服务端口！", Ui.Text(main, "lblMsg"));

                txtPort.Text = port;
                // Declining the start leaves 重启 to start the installed service.
                Assert.Equal(new[] { "是否启动服务？" }, Ui.Answer(DialogResult.No, () => Ui.Click(main, "btnInstall")));
                Assert.Equal("服务已停止", Ui.Text(main, "lblMsg"));
                Ui.Click(main, "btnRestart");
                Assert.Equal("服务正在运行", Ui.Text(main, "lblMsg"));
                Ui.Click(main, "btnUninstall");
                Assert.Equal(new[] { "是否启动服务？" }, Ui.Answer(DialogResult.Yes, () => Ui.Click(main, "btnInstall")));
                // Installing saves localhost and the entered port back into the config.
                Assert.Equal(new[] { "localhost", port }, new[] { Config.ServerAddress, Config.ServerPort });
                Assert.Equal("服务正在运行", Ui.Text(main, "lblMsg"));
                Assert.True(txtPort.ReadOnly);
                // The version label fills in only once the service answers, so it is polled.
                Assert.True(Ui.Until(() => Ui.Text(main, "lblSvcVersion") == "服务版本号：1.0.0.0"));
                Assert.True(Ui.Until(() => Ui.Text(main, "lblConnection") == "服务已连接"));

                Ui.Click(main, "btnStop");
                Assert.Equal("服务已停止", Ui.Text(main, "lblMsg"));
                // Ui.Click would now fail its enabled check on the stop button.
                Assert.False(Ui.Find<UButton>(main, "btnStop").Enabled);
                Assert.True(Ui.Until(() => Ui.Text(main, "lblConnection") == "服务未连接"));
                Ui.Click(main, "btnRestart");
                Assert.Equal("服务正在运行", Ui.Text(main, "lblMsg"));
                // Checks the connection through the service itself rather than through the label.
                Assert.True(Ui.Until(() => DataContext.Create().LocalService.GetTaskInfo().ConnectionStatus));
                Ui.Click(main, "btnUninstall");
                Assert.Equal("未安装服务", Ui.Text(main, "lblMsg"));
                Assert.True(Ui.Find<UButton>(main, "btnInstall").Enabled);
                // After uninstall the connection is already gone, so no polling is needed.
                Assert.False(DataContext.Create().LocalService.GetTaskInfo().ConnectionStatus);
            }
        }
    }
}
