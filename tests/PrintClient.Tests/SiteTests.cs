/*
 * Exercises registration against a local site that uses protocol 3 with an RSA key pair. The
 * client checks, registers, checks, unregisters and checks again, then makes a second unregister
 * call that the site must refuse.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Brivato.Erp.PrintClient;
using Xunit;

namespace PrintClient.Tests
{
    public class SiteTests
    {
        [Fact]
        public void RegisterCheckAndUnRegisterUnderRsa()
        {
            // The site is given the full key pair as XML (ToXmlString(true)), while the client
            // gets only the public half.
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024);
            int port = Util.FreePort();
            SiteServer.SiteServer site = new SiteServer.SiteServer(port, "3", rsa.ToXmlString(true), Path.Combine(Util.Dir, "jobs-rsa"));
            site.Start();
            try
            {
                SiteInfo info = new SiteInfo();
                info.SiteUrl = "http://127.0.0.1:" + port + "/";
                info.SiteProtocol = "3";
                info.SitePublicKey = rsa.ToXmlString(false);
                PrintServer server = new PrintServer(info);
                PrintClientInfo client = new PrintClientInfo();
                client.PncGuid = Guid.NewGuid().ToString();
                // A name long enough that the request takes several RSA blocks.
                client.PncName = new string('前', 80);
                client.Printers = new[] { "P1" };

                // Before registration the check answer contains 尚未注册; after Register it names the
                // client.
                Assert.Contains("尚未注册", server.CheckClient(client.PncGuid));
                server.Register(client);
                Assert.Contains("已注册, 名称: " + client.PncName, server.CheckClient(client.PncGuid));
                server.UnRegister(client.PncGuid);
                Assert.Contains("尚未注册", server.CheckClient(client.PncGuid));

                // A failed answer reaches the caller as an exception with the site's message.
                Exception ex = Assert.Throws<Exception>(() => server.UnRegister(client.PncGuid));
                // The exception text must equal the site's refusal exactly, with the GUID in
                // square brackets.
                Assert.Equal(string.Format("客户端[{0}]尚未注册.", client.PncGuid), ex.Message);
            }
            finally
            {
                site.Stop();
            }
        }
    }
}
