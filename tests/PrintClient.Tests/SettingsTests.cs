/*
 * Drives the two settings dialogs as a user would, saving through their OK buttons and reloading
 * the files with Cfg.Initialize to check what was written. The site dialog must keep the two valid
 * sites and refuse one without an ID. The client dialog must keep the GUID, printers and frequency
 * it was loaded with, along with the name typed in.
 */
using System.Windows.Forms;
using Brivato.Erp.PrintClient;
using Xunit;

namespace PrintClient.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Fills the site fields and presses Add; protocol is the combo index, which the checks
        /// below map as 1 to Base64编码 and 2 to 对称加密(DES).
        /// </summary>
        static void AddSite(Form form, string id, string url, int protocol, string key)
        {
            Util.Find(form, "txtSiteID").Text = id;
            Util.Find(form, "txtSiteName").Text = id + "帐套";
            Util.Find(form, "txtSiteUrl").Text = url;
            ((ComboBox)Util.Find(form, "cbSiteProtocol")).SelectedIndex = protocol;
            Util.Find(form, "txtSitePublicKey").Text = key;
            Util.Click(form, "btnAdd");
        }

        [Fact]
        public void SitesAreSavedAndARefusedSiteIsNot()
        {
            // Both settings files are deleted, so the dialog starts with no sites.
            Util.Configure(null, null);
            SiteConfigForm form = new SiteConfigForm();
            form.Show();
            AddSite(form, "A", "http://127.0.0.1:1/", 1, "");
            AddSite(form, "B", "http://127.0.0.1:2/", 2, "secret12");

            // A site with no SiteID is refused with a warning, which the timer answers.
            string warning = null;
            // The warning box is modal and blocks AddSite, but a Windows Forms timer still ticks
            // inside its message loop, and this is what lets the test close the box.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms)
                    if (open.Text == "警告") { warning = open.Text; open.Close(); timer.Stop(); return; }
            };
            timer.Start();
            AddSite(form, "", "http://127.0.0.1:3/", 0, "");
            Assert.Equal("警告", warning);

            Util.Click(form, "btnOK");
            Assert.Equal(DialogResult.OK, form.DialogResult);
            // Reloading from disk proves the sites were written to the file and not only held in
            // the dialog.
            Cfg.Initialize();
            Assert.Equal(2, Cfg.Sites.Length);
            Assert.Equal(new[] { "A", "http://127.0.0.1:1/", "Base64编码" },
                new[] { Cfg.Sites[0].SiteID, Cfg.Sites[0].SiteUrl, Cfg.Sites[0].GetProtocolDesc() });
            Assert.Equal(new[] { "B", "B帐套", "对称加密(DES)", "secret12" },
                new[] { Cfg.Sites[1].SiteID, Cfg.Sites[1].SiteName, Cfg.Sites[1].GetProtocolDesc(), Cfg.Sites[1].SitePublicKey });
            form.Dispose();
        }

        [Fact]
        public void PrintConfigKeepsTheClientAndItsPrinters()
        {
            Util.Configure("<PrintConfig><PncGuid>g-2</PncGuid><Frequency>3</Frequency><Printer><Item>P1</Item><Item>P2</Item></Printer></PrintConfig>", null);
            PrintConfigForm form = new PrintConfigForm();
            form.Show();
            Util.Find(form, "txtPncName").Text = "前台";
            Util.Click(form, "btnOK");
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Cfg.Initialize();
            Assert.Equal("g-2", Cfg.Print.PncGuid);
            Assert.Equal("前台", Cfg.Print.PncName);
            // The loaded file has no computer name, yet after saving it equals the machine name.
            Assert.Equal(System.Environment.MachineName, Cfg.Print.ComputerName);
            Assert.Equal(new[] { "P1", "P2" }, Cfg.Print.Printers);
            Assert.Equal(3, Cfg.Print.Frequency);
            form.Dispose();

            // A configuration without a Printer node starts the client and is saved as it is.
            Util.Configure("<PrintConfig><PncGuid>g-3</PncGuid><Frequency>3</Frequency></PrintConfig>", null);
            MainForm main = new MainForm();
            main.Show();
            Assert.Equal(RunStatus.Running, PrintHosting.RunStatus);
            Util.FileMenu(main)["miExit"].PerformClick();
            PrintClientInfo.WriteXml(Cfg.PrintConfigFile, Cfg.Print);
            Cfg.Initialize();
            Assert.Equal("g-3", Cfg.Print.PncGuid);
            // Assert.Empty fails on null, so Printers must reload as an empty collection.
            Assert.Empty(Cfg.Print.Printers);
        }
    }
}
