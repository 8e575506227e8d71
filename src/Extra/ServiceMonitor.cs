/*
 * Polls the local service on a background task every two seconds, publishing the connection status
 * through DetectConnection and caching the latest task list in a static field. Start must run
 * before any poll so the shared DataContext exists, and the poller then loops without end. Readers
 * call GetRunningTasks, which copies the cached list under the same lock the poller uses when
 * replacing or clearing it.
 */
using JALVINO.KZ.Middleware;
using JALVINO.KZ.Middleware.Model.SVC;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ServiceManager.Extra
{
    public class ServiceMonitor
    {
        #region private property

        private static List<TaskInfo> _listInfo = new List<TaskInfo>();

        /// <summary>
        /// Guards _listInfo, which the poller replaces, so readers and the poller share one lock.
        /// </summary>
        private static readonly object _listLock = new object();

        private static DataContext _context = null;

        #endregion

        #region public property

        public static event Action<bool> DetectConnection;

        public static bool IsRunning { get; set; }

        #endregion

        #region public method

        public static void Start()
        {
            _context = DataContext.Create();
            // The poller sets IsRunning itself, so a call made after the loop has begun returns
            // here without starting another one. The context is still recreated first, and later
            // polls use the new one.
            if (IsRunning)
            {
                return;
            }
            Task.Factory.StartNew(GetTaskInfo);
        }

        #endregion

        #region private method

        private static void GetTaskInfo()
        {
            IsRunning = true;
            while (true)
            {
                var cmdResult = _context.LocalService.GetTaskInfo();

                // Raised on the polling thread, outside the lock, once per cycle, so WinForms
                // handlers must marshal to the UI thread themselves.
                if (DetectConnection != null)
                {
                    DetectConnection(cmdResult.ConnectionStatus);
                }
                lock (_listLock)
                {
                    // On a failed command the cache is emptied, so callers see no running tasks
                    // rather than stale ones.
                    if (cmdResult.CmdStatus)
                    {
                        _listInfo = cmdResult.TaskInfoList;
                    }
                    else
                    {
                        _listInfo.Clear();
                    }
                }
                Thread.Sleep(2000);
            }
        }

        public static List<TaskInfo> GetRunningTasks()
        {
            lock (_listLock)
            {
                // The items are copied into a fresh list so callers can enumerate it without
                // holding the lock while the poller swaps or clears the cache. A null or empty
                // cache yields an empty list.
                List<TaskInfo> list = new List<TaskInfo>();
                if (_listInfo != null && _listInfo.Count > 0)
                {
                    foreach (var item in _listInfo)
                    {
                        list.Add(item);
                    }
                }

                return list;
            }
        }

        #endregion
    }
}
