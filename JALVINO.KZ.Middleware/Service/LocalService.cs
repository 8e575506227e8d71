/*
 * Turns each task command into one HTTP POST. The public methods choose the command name and the
 * DBSetting to send: a setting with only Id set when the id is all the command needs, and an empty
 * one for GetTaskInfo. Call does the rest, and it reads the address and port from Config on every
 * call.
 */
using JALVINO.KZ.Middleware.Model.SVC;
using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;

namespace JALVINO.KZ.Middleware.Service
{
    /// <summary>
    /// Calls the service at Config's address and port: each call posts a DBSetting as XML to
    /// http://address:port/CallName and reads a ServiceMessage back.
    /// </summary>
    public class LocalService
    {
        public ServiceMessage StartTask(DBSetting setting)
        {
            return Call("StartTask", setting);
        }

        public ServiceMessage StopTask(string id)
        {
            return Call("StopTask", new DBSetting { Id = id });
        }

        public ServiceMessage CancelTask(string id)
        {
            return Call("CancelTask", new DBSetting { Id = id });
        }

        public ServiceMessage UpdateTask(DBSetting setting)
        {
            return Call("UpdateTask", setting);
        }

        public ServiceMessage GetTaskInfo()
        {
            return Call("GetTaskInfo", new DBSetting());
        }

        private static ServiceMessage Call(string name, DBSetting setting)
        {
            try
            {
                using (WebClient client = new WebClient())
                using (MemoryStream request = new MemoryStream())
                {
                    // A null proxy sends the request straight to the address rather than through
                    // the system's proxy settings.
                    client.Proxy = null;
                    new XmlSerializer(typeof(DBSetting)).Serialize(request, setting);
                    string url = string.Format("http://{0}:{1}/{2}", Config.ServerAddress, Config.ServerPort, name);
                    byte[] reply = client.UploadData(url, request.ToArray());
                    ServiceMessage message = (ServiceMessage)new XmlSerializer(typeof(ServiceMessage)).Deserialize(new MemoryStream(reply));
                    // Marks that an answer came back and parsed, whatever CmdStatus it carries.
                    message.ConnectionStatus = true;
                    return message;
                }
            }
            catch (Exception exception)
            {
                // Every failure ends here with ConnectionStatus and CmdStatus false: the host
                // can't be reached, it answers with an HTTP error status, or its reply is not a
                // ServiceMessage.
                return new ServiceMessage { Message = string.Format("无法连接服务，错误信息：\r\n{0}", exception.Message) };
            }
        }
    }
}
