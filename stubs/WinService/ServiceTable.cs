// Stand-in for Windows' service control manager, InstallUtil.exe, and the net and sc commands run
// through cmd.exe, none of which the machines here have. The services are kept in one small state
// file (the path in WINSERVICE_STATE, else winservice.txt in the temp folder), a line each: name,
// the exe's path, and the id of its process while it runs. A service is named after its exe.
// Copied as InstallUtil.exe it registers the exe it is given; copied as cmd.exe it answers
// `/c net start "name"`, `/c net stop "name"` and `/c sc delete "name"`.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace WinService
{
    public static class ServiceTable
    {
        private static string StatePath
        {
            get { return Environment.GetEnvironmentVariable("WINSERVICE_STATE") ?? Path.Combine(Path.GetTempPath(), "winservice.txt"); }
        }

        /// <summary>
        /// Each row is { name, path, process id or "" }.
        /// </summary>
        public static List<string[]> Read()
        {
            if (!File.Exists(StatePath))
            {
                return new List<string[]>();
            }
            return File.ReadAllLines(StatePath).Select(line => line.Split('\t')).ToList();
        }

        private static void Write(List<string[]> rows)
        {
            File.WriteAllLines(StatePath, rows.Select(row => string.Join("\t", row)));
        }

        public static string[] Find(string name)
        {
            return Read().FirstOrDefault(row => row[0] == name);
        }

        public static bool IsRunning(string[] row)
        {
            if (row == null || row[2].Length == 0)
            {
                return false;
            }
            try
            {
                return !Process.GetProcessById(int.Parse(row[2])).HasExited;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        private static void Set(string name, string path, string pid)
        {
            List<string[]> rows = Read();
            rows.RemoveAll(row => row[0] == name);
            if (path != null)
            {
                rows.Add(new[] { name, path, pid });
            }
            Write(rows);
        }

        public static void Start(string name)
        {
            string[] row = Find(name);
            if (row == null || IsRunning(row))
            {
                return;
            }
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + row[1] + "\"");
            info.UseShellExecute = false;
            // The service outlives this command, so it holds none of the caller's streams.
            info.RedirectStandardInput = info.RedirectStandardOutput = info.RedirectStandardError = true;
            Set(name, row[1], Process.Start(info).Id.ToString());
        }

        public static void Stop(string name)
        {
            string[] row = Find(name);
            if (row == null)
            {
                return;
            }
            if (IsRunning(row))
            {
                Process.GetProcessById(int.Parse(row[2])).Kill();
            }
            Set(name, row[1], string.Empty);
        }

        public static int Main(string[] args)
        {
            string self = Path.GetFileNameWithoutExtension(Environment.GetCommandLineArgs()[0]).ToLowerInvariant();
            if (self == "installutil" && args.Length == 1)
            {
                string path = args[0].Replace('\\', Path.DirectorySeparatorChar);
                Set(Path.GetFileNameWithoutExtension(path), path, string.Empty);
                return 0;
            }
            string command = self == "cmd" && args.Length == 4 && args[0] == "/c" ? args[1] + " " + args[2] : null;
            switch (command)
            {
                case "net start":
                    Start(args[3]);
                    return 0;
                case "net stop":
                    Stop(args[3]);
                    return 0;
                case "sc delete":
                    Set(args[3], null, null);
                    return 0;
            }
            Console.Error.WriteLine("unknown command: {0} {1}", self, string.Join(" ", args));
            return 1;
        }
    }
}
