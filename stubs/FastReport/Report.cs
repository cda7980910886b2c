// Stand-in for FastReport, a commercial report engine (not to be had here). It renders plainly
// from its input: the template is XML with the root Report (attribute ReportInfo.Name, one
// ReportPage child a page), and the prepared report is the name followed by every row of each
// registered table. Print appends that to one file a printer in the folder "printed" beside the
// program; ShowPrepared shows it in the preview control.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;

namespace FastReport
{
    public class FillBase
    {
    }

    public class SolidFill : FillBase
    {
        public Color Color { get; set; }
    }

    public class ReportPage
    {
        public ReportPage()
        {
            Fill = new SolidFill { Color = Color.Transparent };
        }

        public FillBase Fill { get; set; }
    }

    public class ReportInfo
    {
        public string Name { get; set; }
    }

    public class PrintSettings
    {
        public bool ShowDialog { get; set; }
        public string Printer { get; set; }
    }

    public class Report : System.ComponentModel.Component
    {
        private List<DataSet> data = new List<DataSet>();
        private string prepared;

        public Report()
        {
            Pages = new List<ReportPage>();
            PrintSettings = new PrintSettings();
            ReportInfo = new ReportInfo();
        }

        public List<ReportPage> Pages { get; private set; }
        public PrintSettings PrintSettings { get; private set; }
        public ReportInfo ReportInfo { get; private set; }
        public Preview.PreviewControl Preview { get; set; }

        /// <summary>
        /// Loads a template; anything that is not a report throws.
        /// </summary>
        public static Report FromString(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            if (doc.DocumentElement.Name != "Report")
                throw new InvalidDataException("模板不是报表: " + doc.DocumentElement.Name);
            Report report = new Report();
            report.ReportInfo.Name = doc.DocumentElement.GetAttribute("ReportInfo.Name");
            foreach (XmlNode node in doc.DocumentElement.SelectNodes("ReportPage"))
                report.Pages.Add(new ReportPage());
            return report;
        }

        public void RegisterData(DataSet ds)
        {
            data.Add(ds);
        }

        public void Prepare()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(ReportInfo.Name);
            foreach (DataSet ds in data)
            {
                foreach (DataTable table in ds.Tables)
                {
                    sb.AppendLine("[" + table.TableName + "]");
                    foreach (DataRow row in table.Rows)
                        sb.AppendLine(string.Join("\t", Array.ConvertAll(row.ItemArray, Convert.ToString)));
                }
            }
            prepared = sb.ToString();
        }

        public void ShowPrepared()
        {
            Preview.Show(this, prepared);
        }

        public void Print()
        {
            if (prepared == null) Prepare();
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "printed");
            Directory.CreateDirectory(folder);
            string printer = string.IsNullOrEmpty(PrintSettings.Printer) ? "default" : PrintSettings.Printer;
            File.AppendAllText(Path.Combine(folder, printer + ".txt"), prepared, Encoding.UTF8);
        }
    }
}
