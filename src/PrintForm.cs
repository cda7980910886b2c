/*
 * Shows a FastReport report in a window that pushes itself to the foreground. The constructor
 * builds the preview control and removes one toolbar item. DoPreview titles the window after the
 * report, shows and activates it, and paints the first page's fill white when that fill is solid.
 * It then prepares the report into the embedded preview. ActivateWindow uses user32 calls to take
 * the foreground from another thread's window and restores the window if it is minimized.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Brivato.Erp.PrintClient
{
	/// <summary>
	/// Form-wrapper for PreviewControl.
	/// </summary>
	public class PrintForm : BaseForm
	{
        /// <summary>
        /// Win32 ShowWindow command for restoring a minimized window, passed to ShowWindowAsync.
        /// </summary>
        private const int SW_RESTORE = 9;
        [DllImport("user32.dll", EntryPoint = "ShowWindowAsync")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "IsIconic")]
        private static extern bool IsIconic(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        private static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
        private static extern IntPtr GetWindowThreadProcessId(IntPtr hWnd, IntPtr ProcessId);
        [DllImport("user32.dll", EntryPoint = "AttachThreadInput")]
        private static extern IntPtr AttachThreadInput(IntPtr idAttach, IntPtr idAttachTo, int fAttach);

        private FastReport.Preview.PreviewControl preview;
        
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintForm));
            this.preview = new FastReport.Preview.PreviewControl();
            this.SuspendLayout();
            // 
            // preview
            // 
            this.preview.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.preview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.preview.Font = new System.Drawing.Font("宋体", 9F);
            this.preview.Location = new System.Drawing.Point(0, 0);
            this.preview.Name = "preview";
            this.preview.PageOffset = new System.Drawing.Point(10, 10);
            this.preview.Size = new System.Drawing.Size(589, 666);
            this.preview.TabIndex = 0;
            this.preview.UIStyle = FastReport.Utils.UIStyle.Professional2003;
            // 
            // PrintForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(589, 666);
            this.Controls.Add(this.preview);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PrintForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "云端打印";
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;

		public PrintForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            InitPreview();
        }

        private void InitPreview()
        {
            // Removes the toolbar item at position 8, the ninth one. RemoveAt throws if the
            // toolbar has fewer items.
            preview.ToolBar.Items.RemoveAt(8);
        }

        public void DoPreview(FastReport.Report report)
        {
            string reportName = report.ReportInfo.Name;
            // A report named "Invoice" gives the title "云端打印-Invoice"; an empty name keeps the
            // designer's title.
            if (!string.IsNullOrEmpty(reportName)) this.Text = "云端打印-" + reportName;
            
            #region 设置标准模板
            // The window is shown, then brought forward, so an unfocused background client can
            // still raise the preview.
            this.Show();
            ActivateWindow(this.Handle);

            // Any failure is swallowed, such as no pages, a first page that isn't a ReportPage, or
            // a fill that isn't a SolidFill. The report then previews with its own background.
            try
            {
                (((report.Pages[0] as FastReport.ReportPage).Fill) as FastReport.SolidFill).Color = System.Drawing.Color.White;
            }
            catch { }
            #endregion

            // The preview is assigned before Prepare and ShowPrepared so the prepared pages render
            // into this window's control.
            report.Preview = preview;
            report.Prepare();
            report.ShowPrepared();
        }

        #region 激活窗口
        public static void ActivateWindow(IntPtr hWnd)
        {
            // The window already holds the foreground, so neither activation nor restore is done.
            if (hWnd == GetForegroundWindow())
                return; 

            IntPtr foreThread = GetWindowThreadProcessId(GetForegroundWindow(), IntPtr.Zero);
            IntPtr appThread = GetWindowThreadProcessId(hWnd, IntPtr.Zero);
            
            // 如果前台线程和当前窗口线程不一致就先把它们绑定再设置焦点到本程序
            if (foreThread != appThread)
            {
                // Joining the two threads' input queues lets SetForegroundWindow succeed from a
                // thread that doesn't own the foreground; passing 0 afterwards detaches them
                // again.
                AttachThreadInput(foreThread, appThread, 1);
                SetForegroundWindow(hWnd);
                AttachThreadInput(foreThread, appThread, 0);
            }
            else
            {
                SetForegroundWindow(hWnd);
            }

            // Runs after activation so a minimized window comes back at normal size; the async
            // call doesn't wait on the window's thread.
            if (IsIconic(hWnd))
            {
                ShowWindowAsync(hWnd, SW_RESTORE);
            }
        }
        #endregion
    }
}
