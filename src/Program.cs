/*
 * Sets up the application, loads configuration before MainForm is created so that OnLoad can read
 * Cfg.Print, and sends unhandled UI-thread exceptions to a handler that logs them and shows a
 * warning.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Brivato.DI.Core;

namespace Brivato.Erp.PrintClient
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

            SYS.Start();
            Cfg.Initialize();

            Application.Run(new MainForm());
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            SYS.Log.Warn("系统异常", e.Exception);
            ShowExcept(e.Exception);
        }

        private static void ShowExcept(System.Exception error)
        {
            // Shows only the innermost exception's message; the log receives the full exception.
            for (; error.InnerException != null; error = error.InnerException) ;
            Helper.ShowWarning(error.Message);
        }
    }
}
