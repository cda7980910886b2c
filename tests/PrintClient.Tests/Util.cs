using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Brivato.Erp.PrintClient;
using Xunit;

// The client's configuration and print service are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrintClient.Tests
{
    static class Util
    {
        public static string Dir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Writes the client's two settings files beside the program (null deletes one) and loads
        /// them as the program does.
        /// </summary>
        public static void Configure(string printConfig, string siteConfig)
        {
            File.Delete(Cfg.PrintConfigFile);
            File.Delete(Cfg.SiteConfigFile);
            if (printConfig != null) File.WriteAllText(Cfg.PrintConfigFile, printConfig);
            if (siteConfig != null) File.WriteAllText(Cfg.SiteConfigFile, siteConfig);
            Cfg.Initialize();
        }

        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Runs the UI thread's messages until the condition holds (at most 30 seconds).
        /// </summary>
        public static void Pump(Func<bool> done)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(sw.Elapsed.TotalSeconds < 30, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static Control Find(Form form, string name)
        {
            return form.Controls.Find(name, true)[0];
        }

        public static ToolStripItemCollection FileMenu(Form form)
        {
            return ((ToolStripMenuItem)form.MainMenuStrip.Items[0]).DropDownItems;
        }

        public static void Click(Form form, string name)
        {
            ((Button)Find(form, name)).PerformClick();
        }
    }
}
