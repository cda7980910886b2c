/*
 * A tray-resident window that acts as the print provider for PrintHosting. When print
 * configuration exists, OnLoad starts the host with this form, and the host then hands each job to
 * Print. Print chooses a FastReport path or a COM report path by PrnStyle and PrnMode, builds the
 * report from the job's template stream and data, and runs it on the UI thread through DoInvoke.
 * Each job's outcome goes back to the server through PrintOK or PrintFail. Host status changes
 * drive menu enablement, the status text and the tray icon, and closing the form detaches from the
 * host and stops it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using ADODB;
using FastReport;
using FastReport.Bars;
using Microsoft.Win32;
using Brivato.DI.Core;
using Brivato.Erp.PrintClient.Properties;
using RMReport;

namespace Brivato.Erp.PrintClient
{
    public class MainForm : BaseForm, IPrintProvider
    {
        #region 设计器变量
        /// <summary>
        /// Tray icon that shows the host state and the per-job busy state; double-clicking it
        /// toggles the window.
        /// </summary>
        private NotifyIcon notifyIcon1;
        private System.Windows.Forms.Timer timer;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem 文件FToolStripMenuItem;
        private ToolStripMenuItem miExit;
        private ToolStripMenuItem 帮助HToolStripMenuItem;
        private ToolStripMenuItem miAbout;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel tsServer;
        private ToolStripStatusLabel tsComputerName;
        private ToolStripStatusLabel tsComputerIP;
        private ToolStripStatusLabel tsComputerUser;
        private ListView listView;
        private ImageList imageList1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem cmiMainForm;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem cmiExit;
        private ToolStripMenuItem miSiteConfig;
        private ToolStripMenuItem miPrintConfig;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem 打印服务SToolStripMenuItem;
        private ToolStripMenuItem btnHostStart;
        private ToolStripMenuItem btnHostStop;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem btnHostReset;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem miRegister;
        private ToolStripMenuItem miStartRun;
        private ToolStripStatusLabel tsPncGuid;
        private IContainer components = null;

        #endregion

        #region 成员
        /// <summary>
        /// Makes OnFormClosing ask before exiting; miExit_Click clears it so menu exits close
        /// without asking.
        /// </summary>
        protected bool needConfirm = true;
        #endregion

        #region 构造函数
        public MainForm()
        {
            InitializeComponent();
        }
        #endregion

        #region 加载窗体
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Without print configuration the host is not started, and the later status call shows
            // the not-initialized text.
            if (Cfg.Print != null)
            {
                RefreshView();
                PrintHosting.Start(this);
            }
            // Subscribing after Start means a status change raised during Start is missed, so the
            // direct call that follows brings the UI in line with the current state.
            PrintHosting.StatusChanged += PrintHosting_StatusChanged;
            PrintHosting_StatusChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// May be raised from a host thread, so the UI updates are marshalled onto the form's
        /// thread when InvokeRequired is true.
        /// </summary>
        protected void PrintHosting_StatusChanged(object sender, EventArgs e)
        {
            EventHandler handler = (ac, w) =>
            {
                // Configuration and registration are allowed only while the host is fully stopped,
                // so settings are not changed under a running or stopping host.
                miSiteConfig.Enabled = PrintHosting.RunStatus == RunStatus.Stop;
                miPrintConfig.Enabled = PrintHosting.RunStatus == RunStatus.Stop;
                miRegister.Enabled = PrintHosting.RunStatus == RunStatus.Stop;
                btnHostStart.Enabled = Cfg.Print != null && PrintHosting.RunStatus == RunStatus.Stop;
                btnHostStop.Enabled = Cfg.Print != null && PrintHosting.RunStatus == RunStatus.Running;
                // Restart stays enabled in every run state once configuration exists.
                btnHostReset.Enabled = Cfg.Print != null;
                if (Cfg.Print != null)
                {
                    if (PrintHosting.RunStatus == RunStatus.Running)
                    {
                        tsServer.Text = "打印服务已启动.";
                        notifyIcon1.Icon = Resources.PrinterIdle;
                    }
                    if (PrintHosting.RunStatus == RunStatus.Stop)
                    {
                        tsServer.Text = "打印服务已停止.";
                        notifyIcon1.Icon = Resources.PrintStop;
                    }
                    if (PrintHosting.RunStatus == RunStatus.WaitStop)
                    {
                        tsServer.Text = "打印服务正在停止.";
                        // The stopping state keeps the idle icon and differs from the running
                        // state only in its text.
                        notifyIcon1.Icon = Resources.PrinterIdle;
                    }
                }
                else
                {
                    tsServer.Text = "打印配置尚未初始化.";
                    notifyIcon1.Icon = Resources.PrintStop;
                }
            };
            if (InvokeRequired)
                Invoke(handler, sender, e);
            else
                handler.DynamicInvoke(sender, e);
        }
        #endregion

        #region 刷新界面
        /// <summary>
        /// Does nothing when Cfg.Print is null, which leaves the designer's placeholder texts in
        /// the status bar.
        /// </summary>
        private void RefreshView()
        {
            if (Cfg.Print != null)
            {
                tsPncGuid.Text = "客户端: " + Cfg.Print.PncGuid;
                tsComputerName.Text = "计算机: " + Cfg.Print.ComputerName;
                tsComputerIP.Text = "IP: " + Cfg.Print.ComputerIP;
                tsComputerUser.Text = "用户: " + Cfg.Print.ComputerUser;
                // The list is cleared and rebuilt, so repeated calls after a config change do not
                // duplicate printers; image index 0 is the printer icon in imageList1.
                listView.Items.Clear();
                if (Cfg.Print.Printers != null) foreach (string printer in Cfg.Print.Printers)
                {
                    listView.Items.Add(new ListViewItem(printer, 0));
                };
            }
        }
        #endregion

        #region 打印驱动
        /// <summary>
        /// Dispatches on two codes: PrnStyle "F" uses FastReport and "R" uses the COM report
        /// object, and PrnMode "Preview" or "Print" chooses the action. Any other combination
        /// builds nothing and sends no feedback.
        /// </summary>
        public void Print(PrintServer server, PrintDataInfo data)
        {
            if (Helper.Equals(data.PrnStyle, "F"))
            {
                if (Helper.Equals(data.PrnMode, "Preview"))
                {
                    EventHandler handler = (w, a) =>
                    {
                        try
                        {
                            ShowNotify();
                            // Converts the job's data into a DataSet whose tables are registered
                            // with the report by name.
                            DataSet ds = PrintHelper.ToPrnData(data.PrnData);
                            string xml = PrintHelper.ToFastReport(data.PrnStream);
                            Report report = Report.FromString(xml);
                            // Suppresses the print dialog and sends output straight to the printer
                            // named in the job.
                            report.PrintSettings.ShowDialog = false;
                            report.PrintSettings.Printer = data.Printer;
                            // Forces a white background on the first page. The cast fails when
                            // that page is not a ReportPage or its fill is not a SolidFill, and
                            // the empty catch lets the job go on with the template's own fill.
                            try
                            {
                                ((SolidFill)(report.Pages[0] as ReportPage).Fill).Color = Color.White;
                            }
                            catch { }
                            report.RegisterData(ds);
                            PrintForm form = new PrintForm();
                            form.DoPreview(report);
                            PrintOK(server, data);
                        }
                        catch (System.Exception ex)
                        {
                            PrintFail(server, data, ex);
                        }
                        finally
                        {
                            HideNotify();
                        }
                    };
                    // The two nulls fill the sender and EventArgs parameters, because
                    // DynamicInvoke needs one argument per parameter.
                    DoInvoke(handler, new object[2]);
                }
                else if (Helper.Equals(data.PrnMode, "Print"))
                {
                    EventHandler handler = (w, a) =>
                    {
                        // Declared outside the try so the finally block can dispose it even when
                        // loading or printing throws.
                        Report report = null;
                        try
                        {
                            ShowNotify();
                            DataSet ds = PrintHelper.ToPrnData(data.PrnData);
                            string xml = PrintHelper.ToFastReport(data.PrnStream);
                            report = Report.FromString(xml);
                            report.PrintSettings.ShowDialog = false;
                            report.PrintSettings.Printer = data.Printer;
                            try
                            {
                                ((SolidFill)(report.Pages[0] as ReportPage).Fill).Color = Color.White;
                            }
                            catch { }
                            report.RegisterData(ds);
                            report.Print();
                            PrintOK(server, data);
                        }
                        catch (System.Exception ex)
                        {
                            PrintFail(server, data, ex);
                        }
                        finally
                        {
                            HideNotify();
                            if (report != null) report.Dispose();
                        }
                    };
                    DoInvoke(handler, new object[2]);
                }
            }
            if (Helper.Equals(data.PrnStyle, "R"))
            {
                if (Helper.Equals(data.PrnMode, "Preview"))
                {
                    EventHandler handler = (w, a) =>
                    {
                        IRMCom com = null;
                        try
                        {
                            ShowNotify();
                            // Creates a new COM report object for each job and closes it in the
                            // finally block whatever the outcome.
                            com = new RMComClass();
                            com.InitReport(0);
                            com.LoadFromStream(data.PrnStream);
                            DataSet ds = PrintHelper.ToPrnData(data.PrnData);
                            // Each DataTable is converted to an ADO recordset and loaded under its
                            // own table name, so the names must match those the template expects.
                            foreach (DataTable item in ds.Tables) com.LoadData(item.TableName, PrintHelper.TransToRecordSet(item));
                            com.PreviewReport();
                            PrintOK(server, data);
                        }
                        catch (System.Exception ex)
                        {
                            PrintFail(server, data, ex);
                        }
                        finally
                        {
                            HideNotify();
                            if (com != null) com.CloseReport();
                        }
                    };
                    DoInvoke(handler, new object[2]);
                }
                else if (Helper.Equals(data.PrnMode, "Print"))
                {
                    EventHandler handler = (w, a) =>
                    {
                        IRMCom com = null;
                        try
                        {
                            ShowNotify();
                            com = new RMComClass();
                            com.InitReport(0);
                            com.LoadFromStream(data.PrnStream);
                            DataSet ds = PrintHelper.ToPrnData(data.PrnData);
                            foreach (DataTable item in ds.Tables) com.LoadData(item.TableName, PrintHelper.TransToRecordSet(item));
                            com.PrintReport();
                            PrintOK(server, data);
                        }
                        catch (System.Exception ex)
                        {
                            PrintFail(server, data, ex);
                        }
                        finally
                        {
                            HideNotify();
                            if (com != null) com.CloseReport();
                        }
                    };
                    DoInvoke(handler, new object[2]);
                }
            }
        }

        /// <summary>
        /// Logs the success and sends the server a result with status "Y", keyed by the job's
        /// DocKey and stamped with the local time.
        /// </summary>
        protected void PrintOK(PrintServer server, PrintDataInfo data)
        {
            SYS.Log.Info(String.Format("帐套[{0}], 任务号[{1}], 执行成功!", server.Site.SiteUrl, data.DocKey));
            PrintResultInfo result = new PrintResultInfo();
            result.DocKey = data.DocKey;
            result.PrnDate = DateTime.Now;
            result.PrnMsg = "执行成功!";
            result.PrnStatus = "Y";
            server.Feedback(result);
        }

        /// <summary>
        /// The log entry keeps the full exception chain, but the feedback carries only the
        /// innermost exception's message.
        /// </summary>
        protected void PrintFail(PrintServer server, PrintDataInfo data, System.Exception ex)
        {
            SYS.Log.Warn(String.Format("帐套[{0}], 任务号[{1}], 执行失败!", server.Site.SiteUrl, data.DocKey), ex);
            // Walks to the innermost exception. For example, an outer exception wrapping an
            // IOException reports the IOException's message.
            for (; ex.InnerException != null; ex = ex.InnerException)
            {
            }
            PrintResultInfo result = new PrintResultInfo();
            result.DocKey = data.DocKey;
            result.PrnDate = DateTime.Now;
            result.PrnMsg = "执行失败, 异常: " + ex.Message;
            // Status "N" marks the job as failed on the server side.
            result.PrnStatus = "N";
            server.Feedback(result);
        }

        /// <summary>
        /// Invoke is synchronous, so a caller on another thread waits until the handler has
        /// finished on the UI thread.
        /// </summary>
        public void DoInvoke(Delegate method, params object[] args)
        {
            if (this.InvokeRequired)
                this.Invoke(method, args);
            else
                method.DynamicInvoke(args);
        }
        #endregion

        #region 打印状态
        /// <summary>
        /// Swaps the tray icon for the busy icon while a job runs; HideNotify brings back the idle
        /// icon, which the next status change may replace.
        /// </summary>
        protected void ShowNotify()
        {
            notifyIcon1.Icon = Resources.PrinterBusy;
        }

        protected void HideNotify()
        {
            notifyIcon1.Icon = Resources.PrinterIdle;
        }
        #endregion

        #region 事件
        private void timer_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Also wired to the tray menu's show/hide item. It toggles visibility and restores and
        /// activates the window when showing it.
        /// </summary>
        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            this.Visible = !this.Visible;
            if (this.Visible)
            {
                WindowState = FormWindowState.Normal;
                this.BringToFront();
                Activate();
            }
            else
                WindowState = FormWindowState.Minimized;
        }
        #endregion

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Runs after the base handler and always overwrites e.Cancel, so the window is
            // cancelled only when confirmation is required and the user answers Cancel.
            if (needConfirm && DialogResult.Cancel == Helper.ShowQuestion("确定要退出应用程序吗?"))
            {
                e.Cancel = true;
            }
            else
                e.Cancel = false;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Stops the host only if it is running; the handler is detached in any state so status
            // events do not reach a disposed form.
            PrintHosting.StatusChanged -= PrintHosting_StatusChanged;
            if (PrintHosting.RunStatus == RunStatus.Running)
            {
                PrintHosting.Stop();
            }
        }

        #region 设计器代码
        /// <summary>
        /// Disposes the designer components, which include the tray icon, timer, context menu and
        /// image list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both exit items share miExit_Click, and the tray's show/hide item reuses the
        /// double-click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmiMainForm = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.cmiExit = new System.Windows.Forms.ToolStripMenuItem();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.文件FToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miSiteConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.miPrintConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.miRegister = new System.Windows.Forms.ToolStripMenuItem();
            this.miStartRun = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.miExit = new System.Windows.Forms.ToolStripMenuItem();
            this.打印服务SToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnHostStart = new System.Windows.Forms.ToolStripMenuItem();
            this.btnHostStop = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnHostReset = new System.Windows.Forms.ToolStripMenuItem();
            this.帮助HToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsServer = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsPncGuid = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsComputerName = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsComputerIP = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsComputerUser = new System.Windows.Forms.ToolStripStatusLabel();
            this.listView = new System.Windows.Forms.ListView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "星桥打印客户端";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmiMainForm,
            this.toolStripMenuItem2,
            this.cmiExit});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(166, 54);
            // 
            // cmiMainForm
            // 
            this.cmiMainForm.Name = "cmiMainForm";
            this.cmiMainForm.Size = new System.Drawing.Size(165, 22);
            this.cmiMainForm.Text = "显示/隐藏主界面";
            this.cmiMainForm.Click += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(162, 6);
            // 
            // cmiExit
            // 
            this.cmiExit.Name = "cmiExit";
            this.cmiExit.Size = new System.Drawing.Size(165, 22);
            this.cmiExit.Text = "退出系统(&X)";
            this.cmiExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.文件FToolStripMenuItem,
            this.打印服务SToolStripMenuItem,
            this.帮助HToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(564, 25);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // 文件FToolStripMenuItem
            // 
            this.文件FToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miSiteConfig,
            this.miPrintConfig,
            this.toolStripMenuItem4,
            this.miRegister,
            this.miStartRun,
            this.toolStripMenuItem1,
            this.miExit});
            this.文件FToolStripMenuItem.Name = "文件FToolStripMenuItem";
            this.文件FToolStripMenuItem.Size = new System.Drawing.Size(58, 21);
            this.文件FToolStripMenuItem.Text = "文件(&F)";
            // 
            // miSiteConfig
            // 
            this.miSiteConfig.Name = "miSiteConfig";
            this.miSiteConfig.Size = new System.Drawing.Size(152, 22);
            this.miSiteConfig.Text = "帐套设置";
            this.miSiteConfig.Click += new System.EventHandler(this.miSiteConfig_Click);
            // 
            // miPrintConfig
            // 
            this.miPrintConfig.Name = "miPrintConfig";
            this.miPrintConfig.Size = new System.Drawing.Size(152, 22);
            this.miPrintConfig.Text = "打印设置";
            this.miPrintConfig.Click += new System.EventHandler(this.miPrintConfig_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(149, 6);
            // 
            // miRegister
            // 
            this.miRegister.Name = "miRegister";
            this.miRegister.Size = new System.Drawing.Size(152, 22);
            this.miRegister.Text = "注册客户端";
            this.miRegister.Click += new System.EventHandler(this.miRegister_Click);
            // 
            // miStartRun
            // 
            this.miStartRun.Name = "miStartRun";
            this.miStartRun.Size = new System.Drawing.Size(152, 22);
            this.miStartRun.Text = "注册开机启动";
            this.miStartRun.Click += new System.EventHandler(this.miStartRun_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(149, 6);
            // 
            // miExit
            // 
            this.miExit.Name = "miExit";
            this.miExit.Size = new System.Drawing.Size(152, 22);
            this.miExit.Text = "退出系统(&X)";
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // 打印服务SToolStripMenuItem
            // 
            this.打印服务SToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnHostStart,
            this.btnHostStop,
            this.toolStripMenuItem3,
            this.btnHostReset});
            this.打印服务SToolStripMenuItem.Name = "打印服务SToolStripMenuItem";
            this.打印服务SToolStripMenuItem.Size = new System.Drawing.Size(83, 21);
            this.打印服务SToolStripMenuItem.Text = "打印服务(&S)";
            // 
            // btnHostStart
            // 
            this.btnHostStart.Name = "btnHostStart";
            this.btnHostStart.Size = new System.Drawing.Size(152, 22);
            this.btnHostStart.Text = "启动";
            this.btnHostStart.Click += new System.EventHandler(this.btnHostStart_Click);
            // 
            // btnHostStop
            // 
            this.btnHostStop.Name = "btnHostStop";
            this.btnHostStop.Size = new System.Drawing.Size(152, 22);
            this.btnHostStop.Text = "停止";
            this.btnHostStop.Click += new System.EventHandler(this.btnHostStop_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(149, 6);
            // 
            // btnHostReset
            // 
            this.btnHostReset.Name = "btnHostReset";
            this.btnHostReset.Size = new System.Drawing.Size(152, 22);
            this.btnHostReset.Text = "重启";
            this.btnHostReset.Click += new System.EventHandler(this.btnHostReset_Click);
            // 
            // 帮助HToolStripMenuItem
            // 
            this.帮助HToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miAbout});
            this.帮助HToolStripMenuItem.Name = "帮助HToolStripMenuItem";
            this.帮助HToolStripMenuItem.Size = new System.Drawing.Size(61, 21);
            this.帮助HToolStripMenuItem.Text = "帮助(&H)";
            // 
            // miAbout
            // 
            this.miAbout.Name = "miAbout";
            this.miAbout.Size = new System.Drawing.Size(116, 22);
            this.miAbout.Text = "关于(&A)";
            this.miAbout.Click += new System.EventHandler(this.miAbout_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsServer,
            this.tsPncGuid,
            this.tsComputerName,
            this.tsComputerIP,
            this.tsComputerUser});
            this.statusStrip1.Location = new System.Drawing.Point(0, 361);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(564, 26);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsServer
            // 
            this.tsServer.Name = "tsServer";
            this.tsServer.Size = new System.Drawing.Size(270, 21);
            this.tsServer.Spring = true;
            this.tsServer.Text = "配置尚未初始化";
            this.tsServer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsPncGuid
            // 
            this.tsPncGuid.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.tsPncGuid.Name = "tsPncGuid";
            this.tsPncGuid.Size = new System.Drawing.Size(79, 21);
            this.tsPncGuid.Text = "客户端: ????";
            // 
            // tsComputerName
            // 
            this.tsComputerName.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.tsComputerName.Name = "tsComputerName";
            this.tsComputerName.Size = new System.Drawing.Size(79, 21);
            this.tsComputerName.Text = "计算机: ????";
            // 
            // tsComputerIP
            // 
            this.tsComputerIP.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.tsComputerIP.Name = "tsComputerIP";
            this.tsComputerIP.Size = new System.Drawing.Size(54, 21);
            this.tsComputerIP.Text = "IP: ????";
            // 
            // tsComputerUser
            // 
            this.tsComputerUser.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.tsComputerUser.Name = "tsComputerUser";
            this.tsComputerUser.Size = new System.Drawing.Size(67, 21);
            this.tsComputerUser.Text = "用户: ????";
            // 
            // listView
            // 
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.LargeImageList = this.imageList1;
            this.listView.Location = new System.Drawing.Point(0, 25);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(564, 336);
            this.listView.TabIndex = 3;
            this.listView.UseCompatibleStateImageBehavior = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Printer.ico");
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(564, 387);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(580, 420);
            this.Name = "MainForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "星桥打印客户端";
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.contextMenuStrip1.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Minimizing hides the window, and with ShowInTaskbar off only the tray icon stays.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                this.Visible = false;
            }
        }

        #endregion

        #region 事件
        private void miSiteConfig_Click(object sender, EventArgs e)
        {
            SiteConfigForm frm = new SiteConfigForm();
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // Reloads the configuration so the host state and menus reflect the new site
                // settings; the printer list is not rebuilt here.
                Cfg.Initialize();
                PrintHosting_StatusChanged(sender, e);
            }
        }

        private void miPrintConfig_Click(object sender, EventArgs e)
        {
            PrintConfigForm frm = new PrintConfigForm();
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                Cfg.Initialize();
                // Printer settings change what the status bar and list show, so the view is
                // refreshed before the status update.
                RefreshView();
                PrintHosting_StatusChanged(sender, e);
            }
        }

        private void miRegister_Click(object sender, EventArgs e)
        {
            RegisterForm frm = new RegisterForm();
            frm.ShowDialog(this);
        }

        private void miStartRun_Click(object sender, EventArgs e)
        {
            RegistryKey key = null;
            try
            {
                // Opens the machine-wide Run key for writing, creating it if it is missing. The
                // value "PrintClient" is overwritten with the current executable path on each
                // click.
                key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                if (key == null) key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
                key.SetValue("PrintClient", Application.ExecutablePath);
                // Any failure to open or write the key is not caught here and goes to the
                // application's thread exception handler.
                Helper.ShowInformation("已成功注册为开启启动!");
            }
            finally
            {
                if (key != null) key.Close();
            }
        }

        private void miAbout_Click(object sender, EventArgs e)
        {
            AboutForm dlg = new AboutForm(this.Text, Cfg.Version, Resources.PrinterIdle);
            dlg.ShowDialog(this);
        }

        private void miExit_Click(object sender, EventArgs e)
        {
            // Clearing the flag first lets Close skip the confirmation in OnFormClosing.
            needConfirm = false;
            Close();
        }

        private void btnHostStart_Click(object sender, EventArgs e)
        {
            PrintHosting.Start(this);
        }

        private void btnHostStop_Click(object sender, EventArgs e)
        {
            PrintHosting.Stop();
        }

        private void btnHostReset_Click(object sender, EventArgs e)
        {
            // Only a running host is stopped; in any other state Start is called directly.
            if (PrintHosting.RunStatus == RunStatus.Running)
            {
                PrintHosting.Stop();
            }
            PrintHosting.Start(this);
        }
        #endregion
    }
}
