/*
 * Checks that showing the main form starts the print service and fills the status bar and printer
 * list from the print settings. It also checks that 退出系统 then closes the form and stops the
 * service.
 */
using System.Windows.Forms;
using Brivato.Erp.PrintClient;
using Xunit;

namespace PrintClient.Tests
{
    public class StartTests
    {

        [Fact]
        public void StartShowsTheConfigurationAndStartsTheService()
        {
            // An empty SiteConfig is enough for the service to start. The computer fields are read
            // from this file, not from the machine.
            Util.Configure("<PrintConfig><PncGuid>g-1</PncGuid><ComputerName>PC1</ComputerName><ComputerIP>10.1.2.3</ComputerIP>"
                + "<ComputerUser>lee</ComputerUser><Frequency>1</Frequency><Printer><Item>P1</Item><Item>P2</Item></Printer></PrintConfig>",
                "<SiteConfig />");
            MainForm form = new MainForm();
            form.Show();
            StatusStrip status = (StatusStrip)Util.Find(form, "statusStrip1");
            Assert.Equal("打印服务已启动.", status.Items["tsServer"].Text);
            Assert.Equal(RunStatus.Running, PrintHosting.RunStatus);
            Assert.Equal("客户端: g-1", status.Items["tsPncGuid"].Text);
            Assert.Equal("计算机: PC1", status.Items["tsComputerName"].Text);
            Assert.Equal("IP: 10.1.2.3", status.Items["tsComputerIP"].Text);
            Assert.Equal("用户: lee", status.Items["tsComputerUser"].Text);
            ListView list = (ListView)Util.Find(form, "listView");
            Assert.Equal(new[] { "P1", "P2" }, new[] { list.Items[0].Text, list.Items[1].Text });
            // Site settings cannot be opened while the service is running.
            Assert.False(Util.FileMenu(form)["miSiteConfig"].Enabled);

            // 退出系统 closes without asking and stops the service.
            Util.FileMenu(form)["miExit"].PerformClick();
            Assert.True(form.IsDisposed);
            Assert.Equal(RunStatus.Stop, PrintHosting.RunStatus);
        }
    }
}
