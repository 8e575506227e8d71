namespace JALVINO.KZ.Middleware.Model.SVC
{
    /// <summary>
    /// A sync task the service holds; ID is the Id of its DBSetting.
    /// </summary>
    public class TaskInfo
    {
        public string ID { get; set; }
        public bool Stop { get; set; }
    }
}
