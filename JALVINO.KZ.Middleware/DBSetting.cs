namespace JALVINO.KZ.Middleware
{
    /// <summary>
    /// One database whose sync task the service runs, with the task's intervals in minutes.
    /// </summary>
    public class DBSetting
    {
        public string Id { get; set; }
        public string DBServer { get; set; }
        public string DBName { get; set; }
        public string MemberSyncServer { get; set; }
        public int SyncTimeInterval { get; set; }
        public int PushTimeInterval { get; set; }
        public int MemberSyncTimeInterval { get; set; }
    }
}
