/*
 * Drives the print path end to end: a local site server offers three jobs that share one data
 * file, the client is registered and started from its main form, and the UI is pumped until three
 * feedbacks arrive. Jobs 1 and 3 must print, while job 2, whose template is not a report, must
 * fail with a message.
 */
using System;
using System.IO;
using System.Linq;
using Brivato.Erp.PrintClient;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PrintClient.Tests
{
    public class PrintTests
    {
        /// <summary>
        /// Writes a template and a job file named after the job; every job prints on printer TP in
        /// Print mode and reads the shared data.xml.
        /// </summary>
        static void Job(string folder, string name, string style, string template)
        {
            File.WriteAllText(Path.Combine(folder, name + ".frx"), template);
            File.WriteAllText(Path.Combine(folder, name + ".job"),
                "Printer=TP\nPrnMode=Print\nPrnStyle=" + style + "\nTemplate=" + name + ".frx\nData=data.xml\n");
        }

        [Fact]
        public void JobsArePrintedAndReportedBack()
        {
            string jobs = Path.Combine(Util.Dir, "jobs-print");
            string printed = Path.Combine(Util.Dir, "printed");
            // Leftover jobs or printed output from an earlier run would be counted again, so both
            // folders start empty.
            if (Directory.Exists(jobs)) Directory.Delete(jobs, true);
            if (Directory.Exists(printed)) Directory.Delete(printed, true);
            int port = Util.FreePort();
            SiteServer.SiteServer site = new SiteServer.SiteServer(port, "2", "k3y-8765", jobs);
            site.Start();
            // WriteAllText creates no folders, so the jobs folder removed above must exist again
            // once the site is created and started.
            File.WriteAllText(Path.Combine(jobs, "data.xml"), "<Data><Item><Name>钢笔</Name><Qty>3</Qty></Item><Item><Name>纸</Name><Qty>500</Qty></Item></Data>");
            Job(jobs, "1", "F", "<Report ReportInfo.Name=\"出库单\"><ReportPage /></Report>");
            Job(jobs, "2", "F", "<Order />");
            Job(jobs, "3", "R", "入库单\n");
            Util.Configure("<PrintConfig><PncGuid>g-3</PncGuid><Frequency>1</Frequency><Printer><Item>TP</Item></Printer></PrintConfig>",
                "<SiteConfig><Site><SiteID>S</SiteID><SiteUrl>http://127.0.0.1:" + port + "/</SiteUrl><SiteProtocol>2</SiteProtocol>"
                + "<SitePublicKey>k3y-8765</SitePublicKey></Site></SiteConfig>");
            try
            {
                new PrintServer(Cfg.Sites[0]).Register(Cfg.Print);
                MainForm form = new MainForm();
                form.Show();
                // Showing the form already starts the service, so a second Start is expected to
                // throw; in the same way, after 退出 the service is stopped and Stop throws.
                Assert.Throws<Exception>(() => PrintHosting.Start(form));
                Util.Pump(() => site.Feedbacks.Count == 3);
                Util.FileMenu(form)["miExit"].PerformClick();
                Assert.Throws<Exception>(() => PrintHosting.Stop());

                // Ordering by DocKey fixes the order, and the checks below read index 0, 1 and 2
                // as jobs 1, 2 and 3.
                JObject[] results = site.Feedbacks.OrderBy(f => (int)f["DocKey"]).ToArray();
                Assert.Equal("Y", (string)results[0]["PrnStatus"]);
                Assert.Equal("出库单\r\n[Item]\r\n钢笔\t3\r\n纸\t500\r\n".Replace("\r\n", Environment.NewLine), File.ReadAllText(Path.Combine(printed, "TP.txt")));
                Assert.Equal("N", (string)results[1]["PrnStatus"]);
                Assert.Equal("执行失败, 异常: 模板不是报表: Order", (string)results[1]["PrnMsg"]);
                Assert.Equal("Y", (string)results[2]["PrnStatus"]);
                // TP.txt holds exactly job 1's text, so job 3's output is looked for in any file
                // of the folder.
                Assert.Contains(Directory.GetFiles(printed), f => File.ReadAllText(f).StartsWith("入库单" + Environment.NewLine + "[Item]" + Environment.NewLine + "钢笔\t3"));
                Assert.Empty(Directory.GetFiles(jobs, "*.job"));
            }
            finally
            {
                site.Stop();
            }
        }
    }
}
