/*
 * Holds connection settings for one print site and saves lists of them to a UTF-8 XML file and
 * loads them back. WriteXml and ReadXml use the same element names, so a written list reads back
 * with the same values.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using Brivato.DI.Core;

namespace Brivato.Erp.PrintClient
{
	public class SiteInfo
	{
		private string siteId;
		public string SiteID
		{
			get { return siteId; }
			set { siteId = value; }
		}

		private string siteName;
		public string SiteName
		{
			get { return siteName; }
			set { siteName = value; }
		}

		private string siteUrl;
		public string SiteUrl
		{
			get { return siteUrl; }
			set { siteUrl = value; }
		}

		private string siteVersion;
		public string SiteVersion
		{
			get { return siteVersion; }
			set { siteVersion = value; }
		}

		private string siteProtocol;
		public string SiteProtocol
		{
			get { return siteProtocol; }
			set { siteProtocol = value; }
		}

		/// <summary>
		/// Maps protocol code "1", "2" or "3" to a description of Base64, DES or RSA encoding. Any
		/// other value, null included, gives the no-encryption description.
		/// </summary>
		public string GetProtocolDesc()
		{
			if (SiteProtocol == "1")
				return "Base64编码";
			else if (SiteProtocol == "2")
				return "对称加密(DES)";
			else if (SiteProtocol == "3")
				return "非对称加密(RSA)";
			else
				return "不加密";
		}

		private string sitePublicKey;
		public string SitePublicKey
		{
			get { return sitePublicKey; }
			set { sitePublicKey = value; }
		}

		/// <summary>
		/// A missing file gives an empty array. Every child of the root becomes one SiteInfo
		/// whatever its element name. A missing child element leaves that property null, so a Site
		/// with only SiteUrl gives an entry whose other fields are null.
		/// </summary>
		public static SiteInfo[] ReadXml(string fileName)
		{
			List<SiteInfo> list = new List<SiteInfo>();
			if (File.Exists(fileName))
			{
				// The whole file is read as UTF-8 and parsed before any node is visited.
				XmlDocument doc = XmlHelper.ToXml(File.ReadAllText(fileName, Encoding.UTF8));
				foreach (XmlNode node in doc.DocumentElement.ChildNodes)
				{
					XmlNode objNode = null;
					SiteInfo info = new SiteInfo();
					objNode = node.SelectSingleNode("SiteID"); if (objNode != null) info.SiteID = objNode.InnerText;
					objNode = node.SelectSingleNode("SiteName"); if (objNode != null) info.SiteName = objNode.InnerText;
					objNode = node.SelectSingleNode("SiteUrl"); if (objNode != null) info.SiteUrl = objNode.InnerText;
					objNode = node.SelectSingleNode("SiteVersion"); if (objNode != null) info.SiteVersion = objNode.InnerText;
					objNode = node.SelectSingleNode("SiteProtocol"); if (objNode != null) info.SiteProtocol = objNode.InnerText;
					objNode = node.SelectSingleNode("SitePublicKey"); if (objNode != null) info.SitePublicKey = objNode.InnerText;
					list.Add(info);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Builds a SiteConfig root with one Site element per list entry, in list order, then
		/// replaces any existing file with the serialized text.
		/// </summary>
		public static void WriteXml(string fileName, List<SiteInfo> siteList)
		{
			XmlDocument doc = new XmlDocument();
			XmlHelper.AppendXmlDeclaration(doc);
			XmlElement eleMain = XmlHelper.AppendMainElement(doc, "SiteConfig");
			foreach (SiteInfo info in siteList)
			{
				XmlElement element = XmlHelper.AppendElement(doc, eleMain, "Site");
				XmlHelper.AppendElement(doc, element, "SiteID", info.SiteID);
				XmlHelper.AppendElement(doc, element, "SiteName", info.SiteName);
				XmlHelper.AppendElement(doc, element, "SiteUrl", info.SiteUrl);
				XmlHelper.AppendElement(doc, element, "SiteVersion", info.SiteVersion);
				XmlHelper.AppendElement(doc, element, "SiteProtocol", info.SiteProtocol);
				XmlHelper.AppendElement(doc, element, "SitePublicKey", info.SitePublicKey);
			}
			string text = XmlHelper.ToString(doc);
			if (File.Exists(fileName)) File.Delete(fileName);
			File.WriteAllText(fileName, text, Encoding.UTF8);
		}
	}
}
