using System;
using System.Drawing;
using System.Windows.Forms;

namespace Win11EasyConfig
{
    partial class Form1
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl1 = new TabControl();
            this.tabPage5 = new TabPage();
            this.label1 = new Label();
            this.SevenZipStateLabel = new Label();
            this.SevenZipInstallButton = new Button();
            this.SevenZipUninstallButton = new Button();
            this.CheckSoftwareUpdateButton = new Button();
            this.DelDlTempButton = new Button();
            this.button3 = new Button();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.vC运行库ToolStripMenuItem = new ToolStripMenuItem();
            this.linkLabel3 = new LinkLabel();
            this.button123 = new Button();
            this.PrivateButton = new Button();
            this.toolTip1 = new ToolTip(this.components);
            this.SoftTimer = new Timer(this.components);
            this.SuspendLayout();
            this.tabControl1.Controls.Add(new TabPage("tabPage1"));
            this.tabControl1.Controls.Add(new TabPage("tabPage2"));
            this.tabControl1.Controls.Add(new TabPage("tabPage3"));
            this.tabControl1.Controls.Add(new TabPage("tabPage4"));
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Location = new Point(12, 12);
            this.tabControl1.Size = new Size(560, 300);
            this.tabPage5.Controls.Add(this.label1);
            this.tabPage5.Controls.Add(this.SevenZipStateLabel);
            this.tabPage5.Controls.Add(this.SevenZipInstallButton);
            this.tabPage5.Controls.Add(this.SevenZipUninstallButton);
            this.tabPage5.Controls.Add(this.CheckSoftwareUpdateButton);
            this.tabPage5.Controls.Add(this.DelDlTempButton);
            this.tabPage5.Controls.Add(this.button3);
            this.tabPage5.Text = "软件";
            this.label1.Location = new Point(16, 20);
            this.label1.Size = new Size(100, 23);
            this.label1.Text = "7-Zip";
            this.SevenZipStateLabel.Location = new Point(122, 20);
            this.SevenZipStateLabel.Size = new Size(170, 23);
            this.SevenZipInstallButton.Location = new Point(298, 16);
            this.SevenZipInstallButton.Size = new Size(100, 30);
            this.SevenZipInstallButton.Tag = "7zip";
            this.SevenZipInstallButton.Click += new EventHandler(this.SevenZipInstallButton_Click);
            this.SevenZipUninstallButton.Location = new Point(404, 16);
            this.SevenZipUninstallButton.Size = new Size(100, 30);
            this.SevenZipUninstallButton.Text = "卸载";
            this.SevenZipUninstallButton.Click += new EventHandler(this.SevenZipUninstallButton_Click);
            this.CheckSoftwareUpdateButton.Location = new Point(16, 220);
            this.CheckSoftwareUpdateButton.Size = new Size(150, 30);
            this.CheckSoftwareUpdateButton.Text = "检查软件更新";
            this.CheckSoftwareUpdateButton.Click += new EventHandler(this.CheckSoftwareUpdateButton_Click);
            this.DelDlTempButton.Location = new Point(172, 220);
            this.DelDlTempButton.Size = new Size(180, 30);
            this.DelDlTempButton.Text = "删除下载的安装包";
            this.DelDlTempButton.Click += new EventHandler(this.DelDlTempButton_Click);
            this.button3.Location = new Point(358, 220);
            this.button3.Size = new Size(146, 30);
            this.button3.Text = "更多软件 ▼";
            this.button3.Click += new EventHandler(this.button3_Click);
            this.contextMenuStrip1.Items.Add(this.vC运行库ToolStripMenuItem);
            this.vC运行库ToolStripMenuItem.Text = "VC运行库";
            this.vC运行库ToolStripMenuItem.Click += new EventHandler(this.vC运行库ToolStripMenuItem_Click);
            this.linkLabel3.Location = new Point(12, 326);
            this.linkLabel3.Size = new Size(60, 23);
            this.linkLabel3.Text = "关于";
            this.linkLabel3.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel3_LinkClicked);
            this.button123.Location = new Point(366, 320);
            this.button123.Size = new Size(100, 30);
            this.button123.Text = "打赏";
            this.button123.Click += new EventHandler(this.button123_Click);
            this.PrivateButton.Location = new Point(472, 320);
            this.PrivateButton.Size = new Size(100, 30);
            this.PrivateButton.Text = "隐私声明";
            this.PrivateButton.Click += new EventHandler(this.PrivateButton_Click);
            this.SoftTimer.Enabled = true;
            this.SoftTimer.Interval = 1000;
            this.SoftTimer.Tick += new EventHandler(this.SoftTimer_Tick);
            this.ClientSize = new Size(584, 361);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.linkLabel3);
            this.Controls.Add(this.button123);
            this.Controls.Add(this.PrivateButton);
            this.Text = "Windows 11/10 轻松设置";
            this.ResumeLayout(false);

        }

        #endregion

        private TabControl tabControl1;
        private TabPage tabPage5;
        private Label label1;
        private Label SevenZipStateLabel;
        private Button SevenZipInstallButton;
        private Button SevenZipUninstallButton;
        private Button CheckSoftwareUpdateButton;
        private Button DelDlTempButton;
        private Button button3;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem vC运行库ToolStripMenuItem;
        private LinkLabel linkLabel3;
        private Button button123;
        private Button PrivateButton;
        private ToolTip toolTip1;
        private Timer SoftTimer;
    }
}
