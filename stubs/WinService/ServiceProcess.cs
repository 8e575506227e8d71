// Stand-in for System.ServiceProcess's ServiceController where Windows' service control manager
// is missing: it reads the services of WinService's state file (see ServiceTable).
using WinService;
using System.Linq;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        Running = 4
    }

    public class ServiceController
    {
        public string ServiceName { get; private set; }

        public ServiceControllerStatus Status
        {
            get { return ServiceTable.IsRunning(ServiceTable.Find(ServiceName)) ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped; }
        }

        public static ServiceController[] GetServices()
        {
            return ServiceTable.Read().Select(row => new ServiceController { ServiceName = row[0] }).ToArray();
        }

        public void Stop()
        {
            ServiceTable.Stop(ServiceName);
        }
    }
}
