using System.Drawing;
using System.Windows.Forms;

namespace Win11EasyConfig
{
    partial class Form5
    {
        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.textBox1 = new TextBox();
            this.SuspendLayout();
            this.textBox1.Dock = DockStyle.Fill;
            this.textBox1.Multiline = true;
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = ScrollBars.Vertical;
            this.textBox1.Text = "本软件尊重并保护您的隐私。\r\n\r\n" +
                "1. 本软件读取注册表中已安装软件的信息（名称、版本、卸载命令），仅用于在本机显示安装状态。\r\n\r\n" +
                "2. 只有在您点击“检查软件更新”、安装或更新软件时，本软件才会从下载服务器获取软件版本列表和安装包。\r\n\r\n" +
                "3. 下载的版本列表、安装包和打赏页面保存在系统临时文件夹（%temp%）中，可用“删除下载的安装包”删除安装包。\r\n\r\n" +
                "4. 本软件不收集、不上传任何关于您及您电脑的信息。";
            this.ClientSize = new Size(480, 260);
            this.Controls.Add(this.textBox1);
            this.Text = "隐私声明";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private TextBox textBox1;
    }
}
