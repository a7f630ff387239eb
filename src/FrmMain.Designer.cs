using System.Drawing;
using System.Windows.Forms;

namespace CyviNix
{
    partial class FrmMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            txtIp = new TextBox();
            txtPort = new TextBox();
            label1 = new Label();
            label2 = new Label();
            btnConnect = new Button();
            txtLog = new TextBox();
            SuspendLayout();
            // 
            // txtIp
            // 
            txtIp.Location = new Point(64, 22);
            txtIp.Margin = new Padding(2);
            txtIp.Name = "txtIp";
            txtIp.Size = new Size(91, 23);
            txtIp.TabIndex = 1;
            txtIp.Text = "203.0.113.10";
            // 
            // txtPort
            // 
            txtPort.Location = new Point(213, 22);
            txtPort.Margin = new Padding(2);
            txtPort.Name = "txtPort";
            txtPort.Size = new Size(57, 23);
            txtPort.TabIndex = 2;
            txtPort.Text = "9988";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(8, 24);
            label1.Margin = new Padding(2, 0, 2, 0);
            label1.Name = "label1";
            label1.Size = new Size(56, 17);
            label1.TabIndex = 2;
            label1.Text = "服务器：";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(169, 24);
            label2.Margin = new Padding(2, 0, 2, 0);
            label2.Name = "label2";
            label2.Size = new Size(44, 17);
            label2.TabIndex = 3;
            label2.Text = "端口：";
            // 
            // btnConnect
            // 
            btnConnect.Location = new Point(703, 17);
            btnConnect.Margin = new Padding(2);
            btnConnect.Name = "btnConnect";
            btnConnect.Size = new Size(71, 24);
            btnConnect.TabIndex = 0;
            btnConnect.Text = "连接";
            btnConnect.UseVisualStyleBackColor = true;
            btnConnect.Click += btnConnect_Click;
            // 
            // txtLog
            // 
            txtLog.Location = new Point(8, 60);
            txtLog.Margin = new Padding(2);
            txtLog.Multiline = true;
            txtLog.Name = "txtLog";
            txtLog.ReadOnly = true;
            txtLog.Size = new Size(767, 751);
            txtLog.TabIndex = 5;
            // 
            // FrmMain
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(785, 822);
            Controls.Add(txtLog);
            Controls.Add(btnConnect);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(txtPort);
            Controls.Add(txtIp);
            Icon = ((Icon)resources.GetObject("$this.Icon"));
            Margin = new Padding(2);
            MaximizeBox = false;
            Name = "FrmMain";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "示例科技-TCP测试服务器   版权所有 v1.0.3";
            FormClosing += FrmMain_FormClosing;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private TextBox txtIp;
        private TextBox txtPort;
        private Label label1;
        private Label label2;
        private Button btnConnect;
        private TextBox txtLog;
    }
}
