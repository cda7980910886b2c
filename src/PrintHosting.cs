/*
 * Runs a background polling loop that asks each configured site's PrintServer for a data version
 * and, when it has changed, fetches the pending print data and passes each item to an
 * IPrintProvider. Start builds per-site tables of the last-seen version and the server object,
 * sets the status to Running, and starts a worker thread that calls ExecPrint every Frequency
 * ticks of about a second. Stop sets WaitStop and blocks until the worker sets Stop. The status is
 * shared static state, and every change raises StatusChanged with a null sender.
 */
using System;
using System.Collections;
using System.Threading;
using Brivato.DI.Core;

namespace Brivato.Erp.PrintClient
{
    /// <summary>
    /// 打印托管程序
    /// </summary>
    public class PrintHosting
    {
        static object lockObj = new object();

        /// <summary>
        /// Moves from Stop to Running in Start, from Running to WaitStop in Stop, and back to Stop
        /// when the worker thread exits.
        /// </summary>
        static RunStatus runStatus = RunStatus.Stop;
        /// <summary>
        /// 监听服务运行状态
        /// </summary>
        public static RunStatus RunStatus { get { return runStatus; } }

        protected static void RaiseStatusChanged(RunStatus newStatus)
        {
            // The status is set before handlers run, and handlers run on the thread that made the
            // change; for the final Stop this is the worker thread.
            runStatus = newStatus;
            if (StatusChanged != null)
            {
                StatusChanged(null, EventArgs.Empty);
            }
        }

        private static IPrintProvider provider;
        private static Hashtable hashVersion;
        private static Hashtable hashServer;
        /// <summary>
        /// 启动监听服务
        /// </summary>
        public static void Start(IPrintProvider provider)
        {
            if (runStatus == RunStatus.Stop)
            {
                PrintHosting.provider = provider;
                // The tables are rebuilt on each Start, so every stored version resets to empty. A
                // duplicate SiteID makes Add throw.
                hashVersion = Hashtable.Synchronized(new Hashtable());
                hashServer = Hashtable.Synchronized(new Hashtable());
                foreach (SiteInfo s in Cfg.Sites)
                {
                    hashVersion.Add(s.SiteID, string.Empty);
                    hashServer.Add(s.SiteID, new PrintServer(s));
                }

                // The frequency is read once, so config changes take effect only on the next
                // Start. It must be positive, since i % 0 throws on the worker thread outside the
                // try.
                int freq = Cfg.Print.Frequency;
                RaiseStatusChanged(RunStatus.Running);

                Thread thread = new Thread(delegate()
                {
                    int i = 0;
                    while (runStatus == RunStatus.Running)
                    {
                        i++;
                        // With freq 5, ExecPrint runs on ticks 5, 10, 15 and so on, about every
                        // five seconds plus its own running time.
                        if (i % freq == 0)
                        {
                            try
                            {
                                ExecPrint();
                            }
                            catch (Exception ex)
                            {
                                SYS.Log.Warn("打印监听服务", ex);
                            }
                        }
                        Thread.Sleep(1000);
                    }
                    // Only the worker sets Stop, which is what Stop() waits for.
                    RaiseStatusChanged(RunStatus.Stop);
                });
                thread.Start();
            }
            else
                throw new Exception("打印监听服务正在运行.");
        }

        /// <summary>
        /// 停止监听服务
        /// </summary>
        public static void Stop()
        {
            if (runStatus == RunStatus.Running)
            {
                // The loop sees WaitStop at its next check, so Stop blocks for up to about a
                // second plus any ExecPrint already running.
                RaiseStatusChanged(RunStatus.WaitStop);

                while (runStatus != RunStatus.Stop)
                {
                    Thread.Sleep(100);
                }
            }
            else
                throw new Exception("打印监听服务尚未运行.");
        }

        public static event EventHandler StatusChanged;

        /// <summary>
        /// 执行打印
        /// </summary>
        public static void ExecPrint()
        {
            // lockObj makes a direct ExecPrint call wait rather than overlap the worker's poll.
            lock (lockObj)
            {
                foreach (SiteInfo s in Cfg.Sites)
                {
                    PrintServer svr = (PrintServer)hashServer[s.SiteID];
                    string ver = (string)hashVersion[s.SiteID];
                    try
                    {
                        string newver = svr.GetDataVersion(Cfg.Print.PncGuid, Cfg.Print.Printers);
                        // Data is fetched only when the server's version differs from the one
                        // stored for this site.
                        if (!Helper.Equals(ver, newver))
                        {
                            int[] dataList = svr.GetDataList(Cfg.Print.PncGuid);
                            foreach (int dataid in dataList)
                            {
                                PrintDataInfo data = svr.GetData(dataid);
                                provider.Print(svr, data);
                            }
                            // The version is stored only after every item is printed. If GetData
                            // or Print throws, the old version stays, and the whole list,
                            // including items already printed, is fetched again on the next poll.
                            hashVersion[s.SiteID] = newver;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing site is logged with its URL, and the loop goes on to the next
                        // site.
                        SYS.Log.Warn(string.Format("帐套[{0}]", s.SiteUrl), ex);
                    }
                }
            }
        }
    }
}
