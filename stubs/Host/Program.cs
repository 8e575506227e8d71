// Stand-in for the sync service JALVINO.KZ.Host, which this repository lacks. It listens on
// localhost at the port of the saved config and keeps the task table in memory, answering the
// calls of JALVINO.KZ.Middleware's LocalService; it syncs no database and sends nothing elsewhere.
using JALVINO.KZ.Middleware;
using JALVINO.KZ.Middleware.Model.SVC;
using System.Collections.Generic;
using System.Net;
using System.Xml.Serialization;

namespace JALVINO.KZ.Host
{
    public static class Program
    {
        private static readonly List<TaskInfo> _tasks = new List<TaskInfo>();

        private static readonly Dictionary<string, DBSetting> _settings = new Dictionary<string, DBSetting>();

        public static void Main()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://localhost:{0}/", Config.ServerPort));
            listener.Start();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                DBSetting setting = (DBSetting)new XmlSerializer(typeof(DBSetting)).Deserialize(context.Request.InputStream);
                ServiceMessage message = Handle(context.Request.Url.AbsolutePath.Trim('/'), setting);
                new XmlSerializer(typeof(ServiceMessage)).Serialize(context.Response.OutputStream, message);
                context.Response.Close();
            }
        }

        private static ServiceMessage Handle(string name, DBSetting setting)
        {
            ServiceMessage message = new ServiceMessage { CmdStatus = true };
            TaskInfo task = _tasks.Find(t => t.ID == setting.Id);
            switch (name)
            {
                case "GetTaskInfo":
                    message.TaskInfoList = _tasks;
                    break;
                case "StartTask":
                    if (task == null)
                    {
                        task = new TaskInfo { ID = setting.Id };
                        _tasks.Add(task);
                    }
                    task.Stop = false;
                    _settings[setting.Id] = setting;
                    break;
                case "CancelTask":
                    _tasks.Remove(task);
                    _settings.Remove(setting.Id ?? string.Empty);
                    break;
                case "StopTask":
                case "UpdateTask":
                    if (task == null)
                    {
                        message.CmdStatus = false;
                        message.Message = string.Format("任务不存在：{0}", setting.Id);
                    }
                    else if (name == "StopTask")
                    {
                        task.Stop = true;
                    }
                    else
                    {
                        _settings[setting.Id] = setting;
                    }
                    break;
                default:
                    message.CmdStatus = false;
                    message.Message = string.Format("未知命令：{0}", name);
                    break;
            }
            return message;
        }
    }
}
