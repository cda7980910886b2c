// Stand-in for RMReport, a Windows COM report engine (no COM here). It renders plainly from its
// input: the template is UTF-8 text whose first line is the report's name, followed by every row
// of each loaded recordset. Printing appends that to the default printer's file in the folder
// "printed" beside the program; previewing shows it in a window until that is closed.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ADODB;

namespace RMReport
{
    public interface IRMCom
    {
        void InitReport(int reportType);
        void LoadFromStream(byte[] stream);
        void LoadData(string name, Recordset data);
        void PreviewReport();
        void PrintReport();
        void CloseReport();
    }

    public class RMComClass : IRMCom
    {
        private StringBuilder output;

        public void InitReport(int reportType)
        {
            output = new StringBuilder();
        }

        public void LoadFromStream(byte[] stream)
        {
            string text = new StreamReader(new MemoryStream(stream), Encoding.UTF8).ReadToEnd().Trim();
            if (text.Length == 0) throw new InvalidDataException("报表模板为空.");
            output.AppendLine(text.Split('\n')[0].Trim());
        }

        public void LoadData(string name, Recordset data)
        {
            output.AppendLine("[" + name + "]");
            for (data.MoveFirst(); !data.EOF; data.MoveNext())
            {
                string[] values = new string[data.Fields.Count];
                for (int i = 0; i < values.Length; i++) values[i] = Convert.ToString(data.Fields[i].Value);
                output.AppendLine(string.Join("\t", values));
            }
        }

        public void PreviewReport()
        {
            using (Form form = new Form())
            {
                form.Text = "RMReport";
                form.Size = new Size(600, 500);
                TextBox box = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both, Text = output.ToString() };
                form.Controls.Add(box);
                form.ShowDialog();
            }
        }

        public void PrintReport()
        {
            string printer = new PrinterSettings().PrinterName;
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "printed");
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, (string.IsNullOrEmpty(printer) ? "default" : printer) + ".txt"), output.ToString(), Encoding.UTF8);
        }

        public void CloseReport()
        {
            output = null;
        }
    }
}
