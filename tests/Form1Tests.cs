/*
 * xUnit tests that call Form1's private fields and handlers through reflection, against the real
 * HKLM registry and the temp folder. Modal dialogs are answered by a timer that polls the open
 * forms, so handlers that block in ShowDialog can finish. Launched commands are checked by reading
 * the lines of cmd.exe.log in the temp folder. The Dl folder and the XML file are shared with the
 * form, so the tests that use them delete them first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Win11EasyConfig.Tests
{
    // 需先 source stubs/env
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// The form reads 7-Zip's state from this HKLM uninstall entry, and the tests create and
        /// delete it, so they need write access to HKLM.
        /// </summary>
        const string SubKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\7-Zip";
        /// <summary>
        /// GetTempPath ends with a separator, so plain concatenation gives valid paths; Dl is where
        /// the install test expects the downloaded 7z.exe.
        /// </summary>
        static readonly string Temp = Path.GetTempPath(), Log = Temp + "cmd.exe.log", Dl = Path.Combine(Temp, "aria2-1.36.0-win-64bit-build1");
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own Form1,
        /// disposed afterward.
        /// </summary>
        readonly Form1 form = new Form1();

        public void Dispose() => form.Dispose();

        /// <summary>
        /// GetField returns null for an unknown name, so a misspelled name fails here with
        /// NullReferenceException.
        /// </summary>
        T Get<T>(string name) => (T)typeof(Form1).GetField(name, Private).GetValue(form);
        void Call(string name, params object[] args) => typeof(Form1).GetMethod(name, Private).Invoke(form, args);
        /// <summary>
        /// Handlers are invoked with null for both sender and e.
        /// </summary>
        void Click(string handler) => Call(handler, null, null);

        /// <summary>执行 act，以 result 回答其间弹出的模态窗口，返回这些窗口</summary>
        static HashSet<Form> Answer(DialogResult result, Action act)
        {
            var seen = new HashSet<Form>();
            // Disposing the timer when act returns stops it, so dialogs that open later are not
            // answered.
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                // OpenForms is copied first because setting DialogResult closes the modal form and
                // changes the collection. The ticks only run while act pumps messages, as
                // ShowDialog does.
                timer.Tick += (s, e) => { foreach (Form f in new ArrayList(Application.OpenForms)) if (f.Modal) { seen.Add(f); f.DialogResult = result; } };
                timer.Start();
                act();
            }
            return seen;
        }

        /// <summary>记下 c.Text 在哪些线程上改变</summary>
        static HashSet<Thread> TextThreads(Control c)
        {
            var threads = new HashSet<Thread>();
            // Tests compare this set with the test thread to show that text changes were
            // marshalled back to the UI thread.
            c.TextChanged += (s, e) => threads.Add(Thread.CurrentThread);
            return threads;
        }

        static string[] WaitLog()
        {
            // Waits at most 300 × 100 ms = 30 s, pumping messages so UI-thread callbacks can run.
            // If the log still does not exist, ReadAllLines throws FileNotFoundException.
            for (int i = 0; i < 300 && !File.Exists(Log); i++)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
            return File.ReadAllLines(Log);
        }

        [Fact]
        public void StartShowsMainWindowWithSoftwareTab()
        {
            form.Show();
            Assert.Equal("Windows 11/10 轻松设置", form.Text);
            // The designer adds four placeholder pages before tabPage5, which gives five tabs.
            Assert.Equal(5, Get<TabControl>("tabControl1").TabCount);
        }

        [Fact]
        public void SoftwareTabShowsStateComparedWithServerAndUninstallCommand()
        {
            // Index 4 is tabPage5, the software tab.
            Get<TabControl>("tabControl1").SelectedIndex = 4;
            var state = Get<Label>("SevenZipStateLabel");
            Button install = Get<Button>("SevenZipInstallButton"), uninstall = Get<Button>("SevenZipUninstallButton");
            var info = new Hashtable { ["7zip"] = "25.01" };
            // Injecting the version table lets the tick compare against it without downloading
            // anything.
            typeof(Form1).GetField("SoftwareInfo", Private).SetValue(form, info);
            var tip = Get<ToolTip>("toolTip1");
            // Calling the tick handler directly avoids waiting for the 1000 ms timer.
            Action tick = () => Click("SoftTimer_Tick");
            try
            {
                // With no uninstall entry, 7-Zip shows as not installed and uninstall is disabled.
                tick();
                Assert.Equal("未安装", state.Text);
                Assert.Equal("服务器上此软件版本为：25.01", tip.GetToolTip(install));
                Assert.False(uninstall.Enabled);

                Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + SubKey, "DisplayVersion", "24.09");
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + SubKey, "UninstallString", "uninst.exe /S");
                // Each tuple holds a server version, the expected button text and a tooltip
                // fragment. Local 24.09 is compared with an equal, an older, a newer and a
                // non-numeric server version.
                foreach (var c in new[] { ("24.09", "修复安装", "恭喜"), ("19.00", "修复安装", "比服务器上的还要新"), ("25.01", "立即更新", "已有新版：25.01"), ("24.09b", "修复安装", "版本号比较特殊") })
                {
                    info["7zip"] = c.Item1;
                    tick();
                    Assert.Equal(c.Item2, install.Text);
                    Assert.Contains(c.Item3, tip.GetToolTip(install));
                }
                // The state label keeps the registry version whatever the server reports.
                Assert.Equal("已安装 版本：24.09", state.Text);
                Assert.Equal("uninst.exe /S", uninstall.Tag);
                Assert.True(uninstall.Enabled);

                Registry.LocalMachine.OpenSubKey(SubKey, true).DeleteValue("UninstallString");
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + SubKey, "WindowsInstaller", 1);
                tick();
                // With no UninstallString but WindowsInstaller set to 1, the command is msiexec /x
                // followed by the subkey name.
                Assert.Equal("msiexec.exe /x7-Zip", uninstall.Tag);
            }
            finally
            {
                // Passing false keeps DeleteSubKeyTree from throwing when the key is already gone.
                Registry.LocalMachine.DeleteSubKeyTree(SubKey, false);
            }
        }

        [Fact]
        public void AboutLinkShowsAboutBox()
        {
            // Assert.Single also checks that exactly one modal window appeared.
            Assert.Equal("关于 Windows 11/10 轻松设置", Assert.Single(Answer(DialogResult.OK, () => Click("linkLabel3_LinkClicked"))).Text);
        }

        [Fact]
        public void PrivateButtonOpensPrivacyStatement()
        {
            Assert.IsType<Form5>(Assert.Single(Answer(DialogResult.OK, () => Click("PrivateButton_Click"))));
        }

        [Fact]
        public void MoreSoftwareButtonDropsDownMenu()
        {
            form.Show();
            Click("button3_Click");
            var menu = Get<ContextMenuStrip>("contextMenuStrip1");
            Assert.True(menu.Visible);
            Assert.Equal("VC运行库", menu.Items[0].Text);
            // Closing the menu keeps it from staying open after the test.
            menu.Close();
        }

        [Fact]
        public void CheckSoftwareUpdateFillsSoftwareInfoOrShowsError()
        {
            form.Show();
            string xml = Temp + "win11easyconfig_software.xml";
            File.Delete(xml);
            // A directory with the XML file's name makes the download write fail, so an error
            // dialog with an empty title is expected and SoftwareInfo stays null.
            Directory.CreateDirectory(xml);
            try
            {
                Assert.Equal("", Assert.Single(Answer(DialogResult.OK, () => Call("CheckSoftwareUpdate"))).Text);
                Assert.Null(Get<Hashtable>("SoftwareInfo"));
            }
            finally
            {
                Directory.Delete(xml, true);
            }
            var button = Get<Button>("CheckSoftwareUpdateButton");
            var threads = TextThreads(button);
            // Messages are pumped until the button text has changed at least once and the button
            // is enabled again, which means the background check is done and its dialog was
            // answered.
            Assert.Equal("检测软件信息完成", Assert.Single(Answer(DialogResult.OK, () => { Click("CheckSoftwareUpdateButton_Click"); while (threads.Count == 0 || !button.Enabled) Application.DoEvents(); })).Text);
            Assert.Equal("25.01", Get<Hashtable>("SoftwareInfo")["7zip"]);
            Assert.Equal("检查软件更新", button.Text);
            // Every text change ran on the test thread.
            Assert.Equal(new[] { Thread.CurrentThread }, threads);
        }

        [Fact]
        public void InstallButtonDownloadsInstallerAndRunsIt()
        {
            File.Delete(Log);
            // Removing old downloads makes the handler fetch the installer again instead of
            // reusing it.
            if (Directory.Exists(Dl))
                Directory.Delete(Dl, true);
            form.Show();
            var threads = TextThreads(form);
            Click("SevenZipInstallButton_Click");
            string installer = Path.Combine(Dl, "7z.exe");
            // The installer path is quoted and /S is appended.
            Assert.Equal(new[] { "\"" + installer + "\" /S" }, WaitLog());
            Assert.Contains("7-Zip", File.ReadAllText(installer));
            Assert.Equal("Windows 11/10 轻松设置", form.Text);
            // The title is back to normal afterward, and every title change happened on the UI
            // thread.
            Assert.Equal(new[] { Thread.CurrentThread }, threads);
        }

        [Fact]
        public void UninstallButtonRunsCommandInTag()
        {
            File.Delete(Log);
            Get<Button>("SevenZipUninstallButton").Tag = "msiexec.exe /x7-Zip";
            Click("SevenZipUninstallButton_Click");
            // The log is read right away, so the Tag command must be logged before the handler
            // returns.
            Assert.Equal(new[] { "msiexec.exe /x7-Zip" }, File.ReadAllLines(Log));
        }

        [Fact]
        public void DelDlTempRemovesFolderOnlyOnOk()
        {
            Directory.CreateDirectory(Dl);
            File.WriteAllText(Path.Combine(Dl, "7z.exe"), "");
            // Cancel must keep the folder; only OK deletes it.
            Answer(DialogResult.Cancel, () => Click("DelDlTempButton_Click"));
            Assert.True(Directory.Exists(Dl));
            Answer(DialogResult.OK, () => Click("DelDlTempButton_Click"));
            Assert.False(Directory.Exists(Dl));
        }

        [Fact]
        public void DonateButtonWritesPageAndOpensIt()
        {
            File.Delete(Log);
            Click("button123_Click");
            string line = Assert.Single(File.ReadAllLines(Log));
            Assert.StartsWith("explorer \"", line);
            // Substring(10) drops the 10-character prefix explorer, space and quote, and TrimEnd
            // removes the closing quote, which leaves the path of the page that was written.
            Assert.Contains("get_win11_easy_config.php", File.ReadAllText(line.Substring(10).TrimEnd('"')));
        }
    }
}
