using System;
using System.Windows.Forms;
using Brivato.DI.Core;

namespace Brivato.Erp.PrintClient
{
    /// <summary>
    /// 注册客户端: checks, registers and unregisters this client at a site. A failure from the site
    /// reaches the user through the program's exception handler as a warning.
    /// </summary>
    public class RegisterForm : BaseForm
    {
        #region 设计器变量
        private Label lblSite;
        private ComboBox cbSite;
        private Label lblResult;
        private TextBox txtResult;
        private Button btnCheck;
        private Button btnRegister;
        private Button btnUnRegister;
        private Button btnClose;
        #endregion

        public RegisterForm()
        {
            InitializeComponent();
            foreach (SiteInfo info in Cfg.Sites)
            {
                cbSite.Items.Add(info.SiteID + " - " + info.SiteName + " (" + info.SiteUrl + ")");
            }
            if (cbSite.Items.Count > 0) cbSite.SelectedIndex = 0;
        }

        /// <summary>
        /// The chosen site's server; null, after a warning, when there is no print configuration
        /// or no site.
        /// </summary>
        private PrintServer GetServer()
        {
            if (Cfg.Print == null)
            {
                Helper.ShowWarning("打印配置尚未初始化.");
                return null;
            }
            if (cbSite.SelectedIndex < 0)
            {
                Helper.ShowWarning("请选择帐套.");
                return null;
            }
            return new PrintServer(Cfg.Sites[cbSite.SelectedIndex]);
        }

        #region 事件
        private void btnCheck_Click(object sender, EventArgs e)
        {
            PrintServer server = GetServer();
            if (server != null) txtResult.Text = server.CheckClient(Cfg.Print.PncGuid);
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            PrintServer server = GetServer();
            if (server == null) return;
            server.Register(Cfg.Print);
            txtResult.Text = "注册成功.";
        }

        private void btnUnRegister_Click(object sender, EventArgs e)
        {
            PrintServer server = GetServer();
            if (server == null) return;
            server.UnRegister(Cfg.Print.PncGuid);
            txtResult.Text = "注销成功.";
        }
        #endregion

        #region 设计器代码
        private void InitializeComponent()
        {
            this.lblSite = new System.Windows.Forms.Label();
            this.cbSite = new System.Windows.Forms.ComboBox();
            this.lblResult = new System.Windows.Forms.Label();
            this.txtResult = new System.Windows.Forms.TextBox();
            this.btnCheck = new System.Windows.Forms.Button();
            this.btnRegister = new System.Windows.Forms.Button();
            this.btnUnRegister = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblSite, cbSite
            // 
            this.lblSite.AutoSize = true;
            this.lblSite.Location = new System.Drawing.Point(12, 15);
            this.lblSite.Name = "lblSite";
            this.lblSite.Text = "帐套:";
            this.cbSite.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSite.Location = new System.Drawing.Point(60, 12);
            this.cbSite.Name = "cbSite";
            this.cbSite.Size = new System.Drawing.Size(392, 20);
            this.cbSite.TabIndex = 0;
            // 
            // lblResult, txtResult
            // 
            this.lblResult.AutoSize = true;
            this.lblResult.Location = new System.Drawing.Point(12, 45);
            this.lblResult.Name = "lblResult";
            this.lblResult.Text = "结果:";
            this.txtResult.Location = new System.Drawing.Point(60, 42);
            this.txtResult.Multiline = true;
            this.txtResult.Name = "txtResult";
            this.txtResult.ReadOnly = true;
            this.txtResult.Size = new System.Drawing.Size(392, 80);
            // 
            // btnCheck
            // 
            this.btnCheck.Location = new System.Drawing.Point(60, 135);
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.Size = new System.Drawing.Size(75, 23);
            this.btnCheck.TabIndex = 1;
            this.btnCheck.Text = "检查";
            this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
            // 
            // btnRegister
            // 
            this.btnRegister.Location = new System.Drawing.Point(141, 135);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(75, 23);
            this.btnRegister.TabIndex = 2;
            this.btnRegister.Text = "注册";
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // btnUnRegister
            // 
            this.btnUnRegister.Location = new System.Drawing.Point(222, 135);
            this.btnUnRegister.Name = "btnUnRegister";
            this.btnUnRegister.Size = new System.Drawing.Size(75, 23);
            this.btnUnRegister.TabIndex = 3;
            this.btnUnRegister.Text = "注销";
            this.btnUnRegister.Click += new System.EventHandler(this.btnUnRegister_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(377, 135);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "关闭";
            // 
            // RegisterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(464, 170);
            this.Controls.Add(this.lblSite);
            this.Controls.Add(this.cbSite);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.txtResult);
            this.Controls.Add(this.btnCheck);
            this.Controls.Add(this.btnRegister);
            this.Controls.Add(this.btnUnRegister);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegisterForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "注册客户端";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
