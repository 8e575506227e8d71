using System.Diagnostics;

namespace JALVINO.KZ.Middleware.Util
{
    public static class UtilSys
    {
        /// <summary>
        /// Runs the command through cmd.exe, without a window, and waits for it to end.
        /// </summary>
        public static void RunCmd(string command)
        {
            ProcessStartInfo info = new ProcessStartInfo("cmd.exe", "/c " + command);
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            info.WindowStyle = ProcessWindowStyle.Hidden;
            using (Process process = Process.Start(info))
            {
                process.WaitForExit();
            }
        }

        public static string GetFileVersion(string path)
        {
            return FileVersionInfo.GetVersionInfo(path).FileVersion;
        }
    }
}
