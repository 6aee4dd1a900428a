/*
 * Shows whether 7-Zip is installed, compares that with a version list fetched from a server, and
 * installs, repairs or uninstalls software through child processes. While the fifth tab is
 * selected, a timer calls DisplaySoft, which reads the registry uninstall key. Once the update
 * check has filled SoftwareInfo, DisplaySoft also colours the install button by comparing the two
 * versions. The update check and every download run on their own threads and go through Invoke for
 * control changes. All external work goes through ExecProcess, which starts a shell or tool and,
 * for shells, pipes the command line followed by exit into standard input.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

namespace Win11EasyConfig
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// 服务器上的软件版本，键为软件 id
        /// </summary>
        private Hashtable SoftwareInfo;

        /// <summary>
        /// Controls, the timer, toolTip1 and the context menu come from InitializeComponent, so it
        /// must run before any handler here.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
        }

        private void RefreshSoftState()
        {
            // Each managed program gets one DisplaySoft call with its uninstall registry key and
            // its three controls; adding a program means adding a call here.
            DisplaySoft(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\7-Zip", SevenZipStateLabel, SevenZipInstallButton, SevenZipUninstallButton);
        }

        /// <summary>
        /// 显示软件安装状态
        /// </summary>
        /// <param name="base_key">软件注册表路径</param>
        /// <param name="StateLabel"></param>
        /// <param name="InstallButton"></param>
        /// <param name="UninstallButton"></param>
        private void DisplaySoft(string base_key, Label StateLabel, Button InstallButton, Button UninstallButton)
        {
            // A missing DisplayVersion value is taken as "not installed"; any present value, even
            // an odd one, counts as installed.
            string DisplayVersion = RegControl.GetKeyValueOfString(base_key, "DisplayVersion");
            if (DisplayVersion == null)
            {
                StateLabel.Text = "未安装";
                StateLabel.BackColor = Color.Red;
                StateLabel.ForeColor = Color.Wheat;
                InstallButton.Text = "一键安装";
                InstallButton.ForeColor = Color.RoyalBlue;
                InstallButton.BackColor = Color.Transparent;
                // Clearing the Tag and disabling the button keeps a stale uninstall command from
                // an earlier installed state from being run.
                UninstallButton.Tag = null;
                UninstallButton.Enabled = false;
                // 显示服务器上的软件版本
                if (SoftwareInfo != null && SoftwareInfo[InstallButton.Tag.ToString()] != null)
                {
                    string detect = SoftwareInfo[InstallButton.Tag.ToString()].ToString();
                    string tooltip_text = "服务器上此软件版本为：" + detect;
                    // The tooltip is only set when its text differs, so repeated timer refreshes
                    // leave an unchanged tooltip alone.
                    if (toolTip1.GetToolTip(InstallButton) != tooltip_text)
                        toolTip1.SetToolTip(InstallButton, tooltip_text);
                }
            }
            else
            {
                StateLabel.Text = "已安装 版本：" + DisplayVersion;
                StateLabel.BackColor = Color.Green;
                StateLabel.ForeColor = Color.WhiteSmoke;

                // 检查服务器上是否有更新
                if (SoftwareInfo != null && SoftwareInfo[InstallButton.Tag.ToString()] != null)
                {
                    string detect = SoftwareInfo[InstallButton.Tag.ToString()].ToString();
                    // Versions are first compared as plain strings; only a mismatch goes on to a
                    // numeric comparison.
                    if (detect == DisplayVersion)//如果版本号一致，则显示此信息
                    {
                        string tooltip_text = "恭喜，此软件您安装的版本和服务器上的一致！";
                        if (toolTip1.GetToolTip(InstallButton) != tooltip_text)
                        {
                            toolTip1.SetToolTip(InstallButton, tooltip_text);
                        }
                        InstallButton.Text = "修复安装";
                        InstallButton.ForeColor = Color.ForestGreen;
                        InstallButton.BackColor = Color.Transparent;
                    }
                    else
                    {
                        //判断版本大小
                        Version cv = null;
                        Version sv = null;
                        //若版本号没有显式的主次版本修订版本等解析标识，无法进行版本比较
                        try
                        {
                            // System.Version needs two to four numeric parts; a value such as "24"
                            // or "19.00 beta" throws, leaving cv or sv null. The empty catch turns
                            // that into the null check below.
                            cv = new Version(DisplayVersion);
                            sv = new Version(detect);
                        }
                        catch
                        { }
                        // When either side cannot be parsed, no order is known, so the button
                        // warns in orange and shows the server version.
                        if (cv == null || sv == null)
                        {
                            string tooltip_text = "注意：此软件版本号比较特殊，请自行比较版本大小，谨慎修复安装。\r\n服务器上此软件版本为：" + detect;
                            InstallButton.Text = "修复安装";
                            if (toolTip1.GetToolTip(InstallButton) != tooltip_text)
                            {
                                toolTip1.SetToolTip(InstallButton, tooltip_text);
                            }
                            InstallButton.BackColor = Color.DarkOrange;
                            InstallButton.ForeColor = Color.WhiteSmoke;
                        }
                        else if (cv < sv)
                        {
                            // Example: installed "23.01" parses as 23.1 and server "24.08" as
                            // 24.8, so 23.1 < 24.8 and the button asks for an update. This branch
                            // sets the tooltip on every tick without the equality check.
                            InstallButton.Text = "立即更新";
                            InstallButton.BackColor = Color.OrangeRed;
                            InstallButton.ForeColor = Color.WhiteSmoke;
                            toolTip1.SetToolTip(InstallButton, "检测到此软件已有新版：" + detect + "\r\n建议立即更新。");
                        }
                        else
                        {
                            // Reached when the parsed versions are equal or the installed one is
                            // newer. Strings like "1.01" and "1.1" differ as text but parse as
                            // equal, and then the tooltip and foreground colour are left
                            // unchanged.
                            string tooltip_text = "";
                            InstallButton.Text = "修复安装";
                            InstallButton.BackColor = Color.Transparent;
                            if (cv > sv)
                            {
                                tooltip_text = "服务器上此软件版本为：" + detect + "\r\n您安装的版本比服务器上的还要新哦！\r\n请谨慎修复安装。建议您通知软件作者及时更新此软件。";
                                if (toolTip1.GetToolTip(InstallButton) != tooltip_text)
                                {
                                    toolTip1.SetToolTip(InstallButton, tooltip_text);
                                }
                                InstallButton.ForeColor = Color.DarkBlue;
                            }
                        }
                    }
                }
                else//没有检测到服务器上的版本
                {
                    // With no server entry for this id, any earlier tooltip is removed and the
                    // button simply offers a repair install.
                    toolTip1.SetToolTip(InstallButton, null);
                    InstallButton.Text = "修复安装";
                    InstallButton.BackColor = Color.Transparent;
                    InstallButton.ForeColor = Color.ForestGreen;
                }

                //判断卸载程序
                string uninstall = RegControl.GetKeyValueOfString(base_key, "UninstallString");
                if (uninstall == null)
                {
                    // Only consulted when UninstallString is absent; a value of 1 marks an
                    // MSI-installed product.
                    int i = RegControl.GetKeyValueOfInt(base_key, "WindowsInstaller");
                    if (i == 1)
                    {
                        //注册表里有记录“已安装”的PackageID
                        string PackageID = base_key.Split("\\".ToCharArray()).Last();
                        // The product code is the last segment of the registry key path, so a key
                        // ending in a product code in braces yields "msiexec.exe /x" followed by
                        // that code.
                        uninstall = @"msiexec.exe /x" + PackageID;
                    }
                }
                // The uninstall command travels to the uninstall click handler through Tag; it can
                // still be null here if neither registry value was present.
                UninstallButton.Tag = uninstall;
                UninstallButton.Enabled = true;
            }
        }
        private void SoftTimer_Tick(object sender, EventArgs e)
        {
            // Index 4 is the software tab; other tabs skip the registry reads on each tick.
            if (tabControl1.SelectedIndex == 4)
                RefreshSoftState();
        }

        /// <summary>
        /// Shows a fixed about box built from the version and date strings below; nothing else
        /// reads them.
        /// </summary>
        private void linkLabel3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string version = "v1.12 正式版";
            string DATE = "2025-12-07";
            MessageBox.Show("Windows 11 轻松设置" + "\r\n\r\nWindows 10 轻松设置（仅支持64位Win10）" + "\r\n\r\n软件作者：示例作者\r\n" +
            "软件版本：" + version + "\r\n" +
            "发布日期：" + DATE + "\r\n\r\n" +
            "发布说明：此软件首发于PCBeta远景论坛Windows11版块。\r\n　　　　　本人的远景论坛ID号为：example_user\r\n　　　　　现也发布于B站：请关注用户 example_user\r\n"
            + "\r\n此软件仅为测试使用Windows11/10而编写，使用者需自行承担风险。\r\n本软件完全免费使用。如果能打赏便是对我最大的鼓励😊。" +
            "\r\n\r\n反馈联系邮箱：" + "feedback@mail.example", "关于 Windows 11/10 轻松设置", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #region 打赏
        private void button123_Click(object sender, EventArgs e)
        {
            // The page is built inline as one string; the image and link in it point to the
            // server.
            string html =
            "<html>\r\n<head><title>Windows11轻松设置打赏 - 您的支持就是我的动力！</title>\r\n" +
            @"    <meta charset=""UTF-8"">
    <style>
        a.button{
            border: 1px solid #CC7832;
            background: #F2F2F2;
            text-decoration: none;
            padding: 10px;
            font-size:26px;
            border-radius: 10px;
            box-shadow: 1px 2px 2px #CC7832;
        }
        a.button:hover{
            background: #4a59c9;
            color: #FFFFFF;
            border:1px solid #fdfbfb;
            box-shadow: 1px 2px 2px #4a59c9;
        }
    </style>
</head>
<body>
<img src=""https://jump.softhub.example/win11easyconfig-reward.png"" style=""display: block;margin:0 auto"">
<p style=""text-align: center;margin-top:30px"">
    <a class=""button"" href='https://newhk.softhub.example/get_win11_easy_config.php'>点此获取 Windows11/10 轻松设置最新版</a>
</p>
</body>
</html>";
            // The page is written to the temp folder before being opened, so each click overwrites
            // the previous copy.
            File.WriteAllText(Path.GetTempPath() + @"\ds.html", html);
            // cmd.exe expands %temp% to the same folder the file was written to, and explorer
            // opens the .html file with its default handler.
            ExecCMD("explorer \"%temp%\\ds.html\"", "cmd.exe", true);
        }
        #endregion

        #region 检查软件更新

        private void CheckSoftwareUpdateButton_Click(object sender, EventArgs e)
        {
            // The check runs on its own thread so the download and XML parsing do not block the
            // UI.
            Thread t = new Thread(CheckSoftwareUpdate);
            t.Start();
        }

        private void CheckSoftwareUpdate()
        {
            // Called from the worker thread, so button changes are marshalled to the UI thread
            // with Invoke.
            Invoke(new Action(() =>
            {
                CheckSoftwareUpdateButton.Text = "检测中……";
                CheckSoftwareUpdateButton.Enabled = false;
            }));
            // PowerShell saves the server XML into its temp folder, the same folder
            // Path.GetTempPath returns below; ExecPowerShell waits for it to finish.
            string cmd = @"cd $env:temp;iwr -Uri ""http://hk.softhub.example:5244/d/aliyun/win11easyconfig_software.xml"" -OutFile win11easyconfig_software.xml";
            ExecPowerShell(cmd, true, true, "powershell");
            string filepath = Path.GetTempPath() + @"\win11easyconfig_software.xml";
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With a null XmlResolver the document does not fetch any external resources while
                // loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(filepath);
                // Each child of the root element becomes one entry keyed by its id attribute, with
                // its inner text as the version. A duplicate id makes Add throw, and a missing id
                // gives a null reference; both land in the catch.
                Hashtable h = new Hashtable();
                //遍历所有 software 元素
                foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes)
                {
                    //node 包含属性 id
                    //InnerText属性为软件版本号
                    h.Add(node.Attributes["id"].Value, node.InnerText);
                }
                // The table is swapped in only after the whole file parsed, so a failed load
                // leaves the previous SoftwareInfo in place.
                SoftwareInfo = h;
                MessageBox.Show("获取软件信息成功！\r\n\r\n若软件有更新，您可以通过“立即更新”按钮升级至最新版本！", "检测软件信息完成", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception)
            {
                MessageBox.Show("检查软件版本信息失败。可能服务器忙，请稍后再试。", null, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Runs after both success and failure, so the button is always re-enabled and its text
            // restored.
            Invoke(new Action(() =>
            {
                CheckSoftwareUpdateButton.Enabled = true;
                CheckSoftwareUpdateButton.Text = "检查软件更新";
            }));
        }
        #endregion

        private void DelDlTempButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("确定要删除所有下载的临时安装包文件吗？", "确认删除临时文件", MessageBoxButtons.OKCancel, MessageBoxIcon.Question)
                == DialogResult.OK)
            {
                // Removes the shared download folder used by DownloadInstall, including all its
                // subfolders.
                ExecCMD("rd /s /q \"%temp%\\aria2-1.36.0-win-64bit-build1", "cmd.exe", true);
            }
        }
        private void PrivateButton_Click(object sender, EventArgs e)
        {
            // Form5 is shown modally, so this window stays blocked until it closes.
            Form5 f = new Form5();
            f.ShowDialog();
        }
        private void button3_Click(object sender, EventArgs e)
        {
            // The point is in button3's client coordinates, so the menu opens directly under the
            // button.
            contextMenuStrip1.Show(button3,new Point(0,button3.Height));
        }

        private void vC运行库ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // No install arguments are passed, so the installer runs with its own interface.
            DownloadInstall("http://dl.softhub.example/VisualCppRedist_AIO_x86_x64.exe", "VisualCppRedist_AIO_x86_x64.exe", "下载 Microsoft Visual C++ 运行库 ……", "", "");
        }

        private void SevenZipInstallButton_Click(object sender, EventArgs e)
        {
            // "/S" is passed to the installer, and dir "" saves it straight into the download
            // folder.
            DownloadInstall("http://dl.softhub.example/7z.exe", "7z.exe", "下载 7-Zip ……", "/S", "");
        }

        private void SevenZipUninstallButton_Click(object sender, EventArgs e)
        {
            // Tag holds the command DisplaySoft built, and this code only enables the button when
            // 7-Zip was detected.
            ExecCMD((string)SevenZipUninstallButton.Tag, "cmd.exe", true);
        }

        #region 执行命令
        private void ExecCMD(string cmd, string shell, bool wait)
        {
            // cmd.exe starts with no arguments and reads the command from redirected standard
            // input; the window is always hidden here.
            ExecProcess(shell, "", cmd, true, wait);
        }

        private void ExecPowerShell(string cmd, bool hidden, bool wait, string shell)
        {
            // "-Command -" makes PowerShell read its script from standard input, which ExecProcess
            // then fills.
            ExecProcess(shell, "-NoProfile -Command -", cmd, hidden, wait);
        }

        /// <summary>
        /// 启动程序，命令（若有）经标准输入写入，随后写入 exit
        /// </summary>
        private void ExecProcess(string file, string args, string cmd, bool hidden, bool wait)
        {
            // Standard input is redirected only when there is a command to send, because writing
            // to StandardInput requires the redirect. UseShellExecute must be false for any
            // redirect.
            Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardInput = cmd != null, CreateNoWindow = hidden });
            if (cmd != null)
            {
                p.StandardInput.WriteLine(cmd);
                // The trailing exit ends the shell once the command finishes; without it, a
                // waiting caller would block on an open shell.
                p.StandardInput.WriteLine("exit");
            }
            if (wait)
                p.WaitForExit();
        }

        /// <summary>
        /// 在新线程中用 aria2c 把安装包下载到临时下载目录，然后运行安装程序
        /// </summary>
        /// <param name="title">下载时的窗口标题</param>
        /// <param name="args">安装参数</param>
        /// <param name="dir">临时下载目录下的子目录，"" 为该目录本身</param>
        private void DownloadInstall(string url, string filename, string title, string args, string dir)
        {
            // Download and install run on one background thread so the form stays responsive; the
            // window title shows progress meanwhile.
            Thread t = new Thread(() =>
            {
                // The current title is saved first so it can be restored once the download ends.
                string text = Text;
                Invoke(new Action(() => Text = title));
                // Path.Combine with dir "" returns the shared download folder itself; a non-empty
                // dir adds a subfolder under it.
                string folder = Path.Combine(Path.GetTempPath(), "aria2-1.36.0-win-64bit-build1", dir);
                // aria2c gets null as cmd, so its stdin is not redirected. The thread waits for
                // the download, and --allow-overwrite makes a repeat download replace the earlier
                // file.
                ExecProcess("aria2c", "--allow-overwrite=true -d \"" + folder + "\" -o \"" + filename + "\" \"" + url + "\"", null, true, true);
                Invoke(new Action(() => Text = text));
                // Example: for 7-Zip this sends the quoted full path to 7z.exe followed by /S to
                // cmd.exe, then waits for the installer to exit.
                ExecCMD("\"" + Path.Combine(folder, filename) + "\" " + args, "cmd.exe", true);
            });
            t.Start();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // components holds designer-created items such as the timer and tooltip; they are
            // disposed only on an explicit Dispose, not during finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
