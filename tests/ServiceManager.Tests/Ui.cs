using JALVINO.KZ.Middleware;
using ServiceManager.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The tests share the saved config, the service and the monitor.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ServiceManager.Tests
{
    /// <summary>
    /// Drives the program's windows as a user would, under Mono's Windows Forms.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Empties the saved list and points the config at a free port of this machine.
        /// </summary>
        public static void Reset()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            listener.Stop();
            Config.DBList.Clear();
            Config.SaveConfig("localhost", port);
        }

        public static FrmMain OpenMain()
        {
            FrmMain main = new FrmMain();
            main.Show();
            Application.DoEvents();
            return main;
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return root.Controls.Find(name, true).Cast<T>().Single();
        }

        public static string Text(Control root, string name)
        {
            return Find<Control>(root, name).Text;
        }

        /// <summary>
        /// Clicks the control as a user can: only while it is enabled.
        /// </summary>
        public static void Click(Control root, string name)
        {
            Control control = Find<Control>(root, name);
            Assert.True(control.Enabled, name + " is disabled");
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>
        /// Pumps the window messages until done() holds, for ten seconds at most.
        /// </summary>
        public static bool Until(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                if (done())
                {
                    return true;
                }
                Thread.Sleep(20);
            }
            return false;
        }

        /// <summary>
        /// Runs the action, answering each message box that it shows; returns the boxes' texts.
        /// </summary>
        public static List<string> Answer(DialogResult answer, Action action)
        {
            List<string> texts = new List<string>();
            List<Form> answered = new List<Form>();
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().DeclaringType == typeof(MessageBox)).Except(answered).ToList())
                    {
                        texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        answered.Add(box);
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }
    }

    /// <summary>
    /// JALVINO.KZ.Host.exe running at the config's port until disposed.
    /// </summary>
    sealed class Host : IDisposable
    {
        private readonly Process _process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JALVINO.KZ.Host.exe") + "\"") { UseShellExecute = false });

        public Host()
        {
            Assert.True(Ui.Until(() => DataContext.Create().LocalService.GetTaskInfo().ConnectionStatus));
        }

        public void Dispose()
        {
            _process.Kill();
            _process.WaitForExit();
        }
    }
}
