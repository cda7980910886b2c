// Stand-in for FastReport's preview control (the report engine is not to be had here): a text view
// of the prepared report under a toolbar of nine items.
using System.Drawing;
using System.Windows.Forms;

namespace FastReport.Utils
{
    public enum UIStyle
    {
        Professional2003,
    }
}

namespace FastReport.Bars
{
    public class Bar : ToolStrip
    {
    }
}

namespace FastReport.Preview
{
    /// <summary>
    /// Shows the prepared report as text in a read-only box, and only stores PageOffset and
    /// UIStyle, while FastReport's preview draws the pages and uses both for placement and style.
    /// </summary>
    public class PreviewControl : UserControl
    {
        private TextBox text = new TextBox();
        private Report report;

        public PreviewControl()
        {
            ToolBar = new Bars.Bar();
            ToolBar.Items.Add("打印", null, (s, e) => report.Print());
            ToolBar.Items.Add(new ToolStripSeparator());
            ToolBar.Items.Add("放大", null, (s, e) => text.Font = new Font(text.Font.FontFamily, text.Font.Size + 1));
            ToolBar.Items.Add("缩小", null, (s, e) => text.Font = new Font(text.Font.FontFamily, System.Math.Max(6, text.Font.Size - 1)));
            ToolBar.Items.Add(new ToolStripSeparator());
            ToolBar.Items.Add("首页", null, (s, e) => { text.Select(0, 0); text.ScrollToCaret(); });
            ToolBar.Items.Add("末页", null, (s, e) => { text.Select(text.TextLength, 0); text.ScrollToCaret(); });
            ToolBar.Items.Add(new ToolStripSeparator());
            ToolBar.Items.Add("关闭", null, (s, e) => FindForm().Close());
            text.Multiline = true;
            text.ReadOnly = true;
            text.ScrollBars = ScrollBars.Both;
            text.Dock = DockStyle.Fill;
            Controls.Add(text);
            Controls.Add(ToolBar);
        }

        public Bars.Bar ToolBar { get; private set; }
        public Point PageOffset { get; set; }
        public Utils.UIStyle UIStyle { get; set; }

        internal void Show(Report report, string prepared)
        {
            this.report = report;
            text.Text = prepared;
        }
    }
}
