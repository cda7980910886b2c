using System;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace Brivato.Erp.PrintClient
{
    /// <summary>
    /// The client's configuration: PrintConfig.xml and SiteConfig.xml beside the program, and its
    /// own site ID and token from App.config.
    /// </summary>
    public static class Cfg
    {
        public static readonly string PrintConfigFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrintConfig.xml");
        public static readonly string SiteConfigFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SiteConfig.xml");

        /// <summary>
        /// 打印配置, null while PrintConfig.xml is missing
        /// </summary>
        public static PrintClientInfo Print { get; private set; }

        /// <summary>
        /// 帐套
        /// </summary>
        public static SiteInfo[] Sites { get; private set; }

        public static string SiteID
        {
            get { return ConfigurationManager.AppSettings["SiteID"]; }
        }

        public static string SiteToken
        {
            get { return ConfigurationManager.AppSettings["SiteToken"]; }
        }

        public static string Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public static void Initialize()
        {
            Print = PrintClientInfo.ReadXml(PrintConfigFile);
            Sites = SiteInfo.ReadXml(SiteConfigFile);
        }
    }
}
