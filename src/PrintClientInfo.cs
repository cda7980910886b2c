/*
 * Holds a print client's registration and machine settings and saves or loads them as a UTF-8 XML
 * file whose root is PrintConfig. WriteXml writes each property as a child element, with the
 * printer list nested as Item elements under Printer, and ReadXml reads the same element names
 * back. ReadXml returns null unless the file exists and has a non-empty PncGuid, so a config
 * without a GUID is handled the same as no config. The properties are plain backing fields with no
 * validation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using Brivato.DI.Core;

namespace Brivato.Erp.PrintClient
{
    /// <summary>
    /// 打印设备配置信息
    /// </summary>
    public class PrintClientInfo
    {
        string pncGuid;
        /// <summary>
        /// 打印设备ID（打印机在服务端的注册码）
        /// </summary>
        public string PncGuid { get { return pncGuid; } set { pncGuid = value; } }
        string pncName;
        /// <summary>
        /// 打印设备名（打印机注册填写的名称）
        /// </summary>
        public string PncName { get { return pncName; } set { pncName = value; } }
        string computerName;
        /// <summary>
        /// 计算机名
        /// </summary>
        public string ComputerName { get { return computerName; } set { computerName = value; } }
        string computerUser;
        /// <summary>
        /// 计算机用户名
        /// </summary>
        public string ComputerUser { get { return computerUser; } set { computerUser = value; } }
        string computerIP;
        /// <summary>
        /// 计算机IP地址
        /// </summary>
        public string ComputerIP { get { return computerIP; } set { computerIP = value; } }
        string computerMac;
        /// <summary>
        /// 计算机网卡地址
        /// </summary>
        public string ComputerMac { get { return computerMac; } set { computerMac = value; } }
        string[] printers;
        /// <summary>
        /// 打印机
        /// </summary>
        public string[] Printers { get { return printers; } set { printers = value; } }
        int frequency;
        /// <summary>
        /// 任务扫描频率
        /// </summary>
        public int Frequency { get { return frequency; } set { frequency = value; } }

        /// <summary>
        /// 读取xml配置文件内容
        /// </summary>
        public static PrintClientInfo ReadXml(string fileName)
        {
            // A missing file gives null rather than an exception, the same result as a file
            // without a usable PncGuid.
            if (File.Exists(fileName))
            {
                XmlNode xNode = null;

                XmlDocument doc = XmlHelper.ToXml(File.ReadAllText(fileName, Encoding.UTF8));
                xNode = doc.SelectSingleNode("PrintConfig/PncGuid");
                // PncGuid is the only required element; when it is absent or empty, the other
                // elements are never read.
                if (xNode != null && !String.IsNullOrEmpty(xNode.InnerText))
                {
                    PrintClientInfo info = new PrintClientInfo();

                    info.PncGuid = xNode.InnerText;
                    xNode = doc.SelectSingleNode("PrintConfig/PncName");
                    // Each optional element that is absent leaves its property at null, or at 0
                    // for Frequency.
                    if(xNode!=null)info.PncName = xNode.InnerText;
                    xNode = doc.SelectSingleNode("PrintConfig/ComputerName");
                    if (xNode != null) info.ComputerName = xNode.InnerText;
                    xNode = doc.SelectSingleNode("PrintConfig/ComputerUser");
                    if (xNode != null) info.ComputerUser = xNode.InnerText;
                    xNode = doc.SelectSingleNode("PrintConfig/ComputerIP");
                    if (xNode != null) info.ComputerIP = xNode.InnerText;
                    xNode = doc.SelectSingleNode("PrintConfig/ComputerMac");
                    if (xNode != null) info.ComputerMac = xNode.InnerText;
                    xNode = doc.SelectSingleNode("PrintConfig/Printer");
                    if (xNode != null)
                    {
                        List<string> printers = new List<string>();
                        // Every child node's text is collected whatever its name, in document
                        // order, so an empty Printer element gives a zero-length array, not null.
                        foreach (XmlNode sn in xNode.ChildNodes)
                        {
                            printers.Add(sn.InnerText);
                        }
                        info.Printers = printers.ToArray();
                    }

                    xNode = doc.SelectSingleNode("PrintConfig/Frequency");
                    if (xNode != null)
                    {
                        // int.Parse throws on empty or non-numeric text such as "" or "5s", so
                        // ReadXml ends with that exception instead of returning a result.
                        info.Frequency = int.Parse(xNode.InnerText);
                    }

                    return info;
                }
            }

            return null;
        }

        /// <summary>
        /// 写xml配置文件
        /// </summary>
        public static void WriteXml(string fileName, PrintClientInfo info)
        {
            XmlDocument doc = new XmlDocument();
            XmlHelper.AppendXmlDeclaration(doc);
            XmlElement eleMain = XmlHelper.AppendMainElement(doc, "PrintConfig");
            XmlHelper.AppendElement(doc, eleMain, "PncGuid", info.PncGuid);
            XmlHelper.AppendElement(doc, eleMain, "PncName", info.PncName);
            XmlHelper.AppendElement(doc, eleMain, "ComputerName", info.ComputerName);
            XmlHelper.AppendElement(doc, eleMain, "ComputerUser", info.ComputerUser);
            XmlHelper.AppendElement(doc, eleMain, "ComputerIP", info.ComputerIP);
            XmlHelper.AppendElement(doc, eleMain, "ComputerMac", info.ComputerMac);
            // Frequency is always written, so an unset value is stored as "0".
            XmlHelper.AppendElement(doc, eleMain, "Frequency", info.Frequency.ToString());
            XmlElement elePrinter = XmlHelper.AppendElement(doc, eleMain, "Printer");
            // A null Printers still writes an empty Printer element, which ReadXml reads back as
            // an empty array rather than null.
            if (info.Printers != null) foreach (string s in info.Printers)
            {
                XmlHelper.AppendElement(doc, elePrinter, "Item", s);
            }
            string content = XmlHelper.ToString(doc);
            if (File.Exists(fileName)) File.Delete(fileName);
            File.WriteAllText(fileName, content, Encoding.UTF8);
        }
    } 
}
