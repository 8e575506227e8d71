using JALVINO.KZ.Middleware;
using JALVINO.KZ.Middleware.Model.SVC;
using JALVINO.KZ.Middleware.Service;
using ServiceManager.Extra;
using System;
using System.Linq;
using Xunit;

namespace ServiceManager.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void UnreachableServiceAnswersWithAMessage()
        {
            Ui.Reset();
            LocalService service = DataContext.Create().LocalService;
            DBSetting setting = new DBSetting { Id = "a" };
            foreach (ServiceMessage message in new[] { service.StartTask(setting), service.StopTask("a"), service.CancelTask("a"), service.UpdateTask(setting), service.GetTaskInfo() })
            {
                Assert.False(message.ConnectionStatus);
                Assert.False(message.CmdStatus);
                Assert.StartsWith("无法连接服务", message.Message);
            }
        }

        [Fact]
        public void ServiceCarriesOutCallsAndReportsRefusals()
        {
            Ui.Reset();
            LocalService service = DataContext.Create().LocalService;
            using (new Host())
            {
                Assert.True(service.StartTask(new DBSetting { Id = "a" }).CmdStatus);
                Assert.True(service.StopTask("a").CmdStatus);
                TaskInfo task = Assert.Single(service.GetTaskInfo().TaskInfoList);
                Assert.Equal("a", task.ID);
                Assert.True(task.Stop);

                ServiceMessage refused = service.UpdateTask(new DBSetting { Id = "never" });
                Assert.True(refused.ConnectionStatus);
                Assert.False(refused.CmdStatus);
                Assert.False(string.IsNullOrEmpty(refused.Message));
                Assert.True(service.CancelTask("never").CmdStatus);
            }
        }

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
                ServiceMonitor.DetectConnection -= detect;
            }
        }
    }
}
