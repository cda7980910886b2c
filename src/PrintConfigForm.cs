using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;

namespace Brivato.Erp.PrintClient
{
    /// <summary>
    /// 打印设置: this client's name, machine, printers and scan frequency; OK saves them to the file
    /// that Cfg reads.
    /// </summary>
    public class PrintConfigForm : BaseForm
    {
        #region 设计器变量
        private Label lblPncGuid;
        private TextBox txtPncGuid;
        private Label lblPncName;
        private TextBox txtPncName;
        private Label lblComputerName;
        private TextBox txtComputerName;
        private Label lblComputerUser;
        private TextBox txtComputerUser;
        private Label lblComputerIP;
        private TextBox txtComputerIP;
        private Label lblComputerMac;
        private TextBox txtComputerMac;
        private Label lblPrinters;
        private CheckedListBox clbPrinters;
        private Label lblFrequency;
        private NumericUpDown nudFrequency;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        public PrintConfigForm()
        {
            InitializeComponent();
            PrintClientInfo info = Cfg.Print ?? new PrintClientInfo();
            // The client keeps its ID once it has one.
            txtPncGuid.Text = string.IsNullOrEmpty(info.PncGuid) ? Guid.NewGuid().ToString() : info.PncGuid;
            txtPncName.Text = info.PncName;
            txtComputerName.Text = Environment.MachineName;
            txtComputerUser.Text = Environment.UserName;
            foreach (IPAddress ip in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork) txtComputerIP.Text = ip.ToString();
            }
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                byte[] mac = nic.GetPhysicalAddress().GetAddressBytes();
                if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && mac.Length > 0)
                {
                    txtComputerMac.Text = BitConverter.ToString(mac);
                    break;
                }
            }
            // The installed printers, and those of the current configuration, checked, even when
            // they are not installed now.
            List<string> printers = new List<string>(info.Printers ?? new string[0]);
            foreach (string printer in PrinterSettings.InstalledPrinters)
            {
                if (!printers.Contains(printer)) clbPrinters.Items.Add(printer);
            }
            foreach (string printer in printers) clbPrinters.Items.Add(printer, true);
            if (info.Frequency > 0) nudFrequency.Value = info.Frequency;
        }

        #region 事件
        private void btnOK_Click(object sender, EventArgs e)
        {
            PrintClientInfo info = new PrintClientInfo();
            info.PncGuid = txtPncGuid.Text;
            info.PncName = txtPncName.Text.Trim();
            info.ComputerName = txtComputerName.Text;
            info.ComputerUser = txtComputerUser.Text;
            info.ComputerIP = txtComputerIP.Text;
            info.ComputerMac = txtComputerMac.Text;
            List<string> printers = new List<string>();
            foreach (string printer in clbPrinters.CheckedItems) printers.Add(printer);
            info.Printers = printers.ToArray();
            info.Frequency = (int)nudFrequency.Value;
            PrintClientInfo.WriteXml(Cfg.PrintConfigFile, info);
            DialogResult = DialogResult.OK;
        }
        #endregion

        #region 设计器代码
        private void InitializeComponent()
        {
            this.lblPncGuid = new System.Windows.Forms.Label();
            this.txtPncGuid = new System.Windows.Forms.TextBox();
            this.lblPncName = new System.Windows.Forms.Label();
            this.txtPncName = new System.Windows.Forms.TextBox();
            this.lblComputerName = new System.Windows.Forms.Label();
            this.txtComputerName = new System.Windows.Forms.TextBox();
            this.lblComputerUser = new System.Windows.Forms.Label();
            this.txtComputerUser = new System.Windows.Forms.TextBox();
            this.lblComputerIP = new System.Windows.Forms.Label();
            this.txtComputerIP = new System.Windows.Forms.TextBox();
            this.lblComputerMac = new System.Windows.Forms.Label();
            this.txtComputerMac = new System.Windows.Forms.TextBox();
            this.lblPrinters = new System.Windows.Forms.Label();
            this.clbPrinters = new System.Windows.Forms.CheckedListBox();
            this.lblFrequency = new System.Windows.Forms.Label();
            this.nudFrequency = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudFrequency)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPncGuid, txtPncGuid
            // 
            this.lblPncGuid.AutoSize = true;
            this.lblPncGuid.Location = new System.Drawing.Point(12, 15);
            this.lblPncGuid.Name = "lblPncGuid";
            this.lblPncGuid.Text = "客户端ID:";
            this.txtPncGuid.Location = new System.Drawing.Point(90, 12);
            this.txtPncGuid.Name = "txtPncGuid";
            this.txtPncGuid.ReadOnly = true;
            this.txtPncGuid.Size = new System.Drawing.Size(280, 21);
            // 
            // lblPncName, txtPncName
            // 
            this.lblPncName.AutoSize = true;
            this.lblPncName.Location = new System.Drawing.Point(12, 42);
            this.lblPncName.Name = "lblPncName";
            this.lblPncName.Text = "客户端名称:";
            this.txtPncName.Location = new System.Drawing.Point(90, 39);
            this.txtPncName.Name = "txtPncName";
            this.txtPncName.Size = new System.Drawing.Size(280, 21);
            this.txtPncName.TabIndex = 0;
            // 
            // lblComputerName, txtComputerName
            // 
            this.lblComputerName.AutoSize = true;
            this.lblComputerName.Location = new System.Drawing.Point(12, 69);
            this.lblComputerName.Name = "lblComputerName";
            this.lblComputerName.Text = "计算机:";
            this.txtComputerName.Location = new System.Drawing.Point(90, 66);
            this.txtComputerName.Name = "txtComputerName";
            this.txtComputerName.ReadOnly = true;
            this.txtComputerName.Size = new System.Drawing.Size(280, 21);
            // 
            // lblComputerUser, txtComputerUser
            // 
            this.lblComputerUser.AutoSize = true;
            this.lblComputerUser.Location = new System.Drawing.Point(12, 96);
            this.lblComputerUser.Name = "lblComputerUser";
            this.lblComputerUser.Text = "用户:";
            this.txtComputerUser.Location = new System.Drawing.Point(90, 93);
            this.txtComputerUser.Name = "txtComputerUser";
            this.txtComputerUser.ReadOnly = true;
            this.txtComputerUser.Size = new System.Drawing.Size(280, 21);
            // 
            // lblComputerIP, txtComputerIP
            // 
            this.lblComputerIP.AutoSize = true;
            this.lblComputerIP.Location = new System.Drawing.Point(12, 123);
            this.lblComputerIP.Name = "lblComputerIP";
            this.lblComputerIP.Text = "IP:";
            this.txtComputerIP.Location = new System.Drawing.Point(90, 120);
            this.txtComputerIP.Name = "txtComputerIP";
            this.txtComputerIP.ReadOnly = true;
            this.txtComputerIP.Size = new System.Drawing.Size(280, 21);
            // 
            // lblComputerMac, txtComputerMac
            // 
            this.lblComputerMac.AutoSize = true;
            this.lblComputerMac.Location = new System.Drawing.Point(12, 150);
            this.lblComputerMac.Name = "lblComputerMac";
            this.lblComputerMac.Text = "网卡地址:";
            this.txtComputerMac.Location = new System.Drawing.Point(90, 147);
            this.txtComputerMac.Name = "txtComputerMac";
            this.txtComputerMac.ReadOnly = true;
            this.txtComputerMac.Size = new System.Drawing.Size(280, 21);
            // 
            // lblPrinters, clbPrinters
            // 
            this.lblPrinters.AutoSize = true;
            this.lblPrinters.Location = new System.Drawing.Point(12, 177);
            this.lblPrinters.Name = "lblPrinters";
            this.lblPrinters.Text = "打印机:";
            this.clbPrinters.CheckOnClick = true;
            this.clbPrinters.Location = new System.Drawing.Point(90, 174);
            this.clbPrinters.Name = "clbPrinters";
            this.clbPrinters.Size = new System.Drawing.Size(280, 100);
            this.clbPrinters.TabIndex = 1;
            // 
            // lblFrequency, nudFrequency
            // 
            this.lblFrequency.AutoSize = true;
            this.lblFrequency.Location = new System.Drawing.Point(12, 290);
            this.lblFrequency.Name = "lblFrequency";
            this.lblFrequency.Text = "扫描频率(秒):";
            this.nudFrequency.Location = new System.Drawing.Point(90, 287);
            this.nudFrequency.Maximum = new decimal(new int[] { 86400, 0, 0, 0 });
            this.nudFrequency.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudFrequency.Name = "nudFrequency";
            this.nudFrequency.Size = new System.Drawing.Size(80, 21);
            this.nudFrequency.TabIndex = 2;
            this.nudFrequency.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(214, 325);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "确定";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(295, 325);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            // 
            // PrintConfigForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 362);
            this.Controls.Add(this.lblPncGuid);
            this.Controls.Add(this.txtPncGuid);
            this.Controls.Add(this.lblPncName);
            this.Controls.Add(this.txtPncName);
            this.Controls.Add(this.lblComputerName);
            this.Controls.Add(this.txtComputerName);
            this.Controls.Add(this.lblComputerUser);
            this.Controls.Add(this.txtComputerUser);
            this.Controls.Add(this.lblComputerIP);
            this.Controls.Add(this.txtComputerIP);
            this.Controls.Add(this.lblComputerMac);
            this.Controls.Add(this.txtComputerMac);
            this.Controls.Add(this.lblPrinters);
            this.Controls.Add(this.clbPrinters);
            this.Controls.Add(this.lblFrequency);
            this.Controls.Add(this.nudFrequency);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintConfigForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "打印设置";
            ((System.ComponentModel.ISupportInitialize)(this.nudFrequency)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
