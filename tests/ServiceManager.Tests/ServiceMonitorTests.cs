/*
 * Checks that the static DetectConnection event reports true once a host process serves the
 * config's port with task "a" running. It then reports false after the host is killed, leaving no
 * running tasks.
 */
using JALVINO.KZ.Middleware;
using ServiceManager.Extra;
using System;
using System.Linq;
using Xunit;

namespace ServiceManager.Tests
{
    public class ServiceMonitorTests
    {
        [Fact]
        public void MonitorReportsTheConnectionAndItsLoss()
        {
            Ui.Reset();
            bool? connected = null;
            Action<bool> detect = value => connected = value;
            ServiceMonitor.DetectConnection += detect;
            try
            {
                ServiceMonitor.Start();
                using (new Host())
                {
                    DataContext.Create().LocalService.StartTask(new DBSetting { Id = "a" });
                    Assert.True(Ui.Until(() => connected == true && ServiceMonitor.GetRunningTasks().Any(t => t.ID == "a")));
                }
                Assert.True(Ui.Until(() => connected == false));
                Assert.Empty(ServiceMonitor.GetRunningTasks());
            }
            finally
            {
                // Unsubscribing keeps the shared static event from calling into this test later.
                ServiceMonitor.DetectConnection -= detect;
            }
        }
    }
}
