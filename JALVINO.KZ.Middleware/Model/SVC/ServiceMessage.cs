using System.Collections.Generic;

namespace JALVINO.KZ.Middleware.Model.SVC
{
    /// <summary>
    /// The service's answer to a call. ConnectionStatus is false when the service could not be
    /// reached; CmdStatus tells whether it carried out the command, and Message why not.
    /// </summary>
    public class ServiceMessage
    {
        public bool CmdStatus { get; set; }
        public bool ConnectionStatus { get; set; }
        public string Message { get; set; }
        public List<TaskInfo> TaskInfoList { get; set; } = new List<TaskInfo>();
    }
}
