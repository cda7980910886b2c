// Stand-in for the maker's library Brivato.DI.Core (not to be had here): the XML helpers that the
// settings files are read and written with.
using System.IO;
using System.Text;
using System.Xml;

namespace Brivato.DI.Core
{
    public static class XmlHelper
    {
        public static XmlDocument ToXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        public static void AppendXmlDeclaration(XmlDocument doc)
        {
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
        }

        public static XmlElement AppendMainElement(XmlDocument doc, string name)
        {
            return (XmlElement)doc.AppendChild(doc.CreateElement(name));
        }

        public static XmlElement AppendElement(XmlDocument doc, XmlElement parent, string name)
        {
            return (XmlElement)parent.AppendChild(doc.CreateElement(name));
        }

        public static XmlElement AppendElement(XmlDocument doc, XmlElement parent, string name, string value)
        {
            XmlElement element = AppendElement(doc, parent, name);
            element.InnerText = value;
            return element;
        }

        public static string ToString(XmlDocument doc)
        {
            MemoryStream ms = new MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(ms, settings))
            {
                doc.Save(writer);
            }
            return Encoding.UTF8.GetString(ms.ToArray());
        }
    }
}
