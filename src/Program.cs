/*
 * Runs the tool's message loop with visual styles on; the program ends when the main window
 * closes.
 */
using ServiceManager.UI;
using System;
using System.Windows.Forms;

namespace ServiceManager
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmMain());
        }
    }
}
