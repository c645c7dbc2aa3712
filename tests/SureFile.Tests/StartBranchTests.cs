/*
 * Tests the start-up branches of Program.Main. These are taking over an earlier installation's
 * settings, refusing a second instance, rebuilding from a settings file, command-line switches,
 * quitting on log-off, and choosing among uninstall entries by version. Some tests call Main or
 * its forms in this process by reflection. Others start SureFile.exe under mono with a HOME of its
 * own and read the log files it leaves. The log-off test runs in a separate AppDomain. The static
 * constructor chooses a temporary HKLM store and sets the RegistryIO key names before any test
 * runs. Tests that write to HKCU or HKLM delete what they made in finally blocks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Lanvifen.Equipment.Config;
using Lanvifen.Equipment.IO;
using Microsoft.Win32;
using SureFile.Forms;
using Xunit;

namespace SureFile.Tests
{
    // Start-up branches of Program.Main. They share HKCU, HKLM and the static settings.
    [CollectionDefinition("StartBranches", DisableParallelization = true)]
    public class StartBranchCollection { }

    [Collection("StartBranches")]
    public class StartBranchTests
    {
        /// <summary>
        /// Looked up by name in the assembly that holds FrmMain, so that its non-public static Main
        /// can be reached through reflection.
        /// </summary>
        static readonly Type ProgramType = typeof(FrmMain).Assembly.GetType("SureFile.Program");
        /// <summary>
        /// OldKey is the earlier application name's settings key that the handover reads from.
        /// NewKey is the current key, built from the same company and application names set below
        /// plus App\Config.
        /// </summary>
        const string OldKey = @"Software\Garrelix\SureFile\App\Config";
        const string NewKey = @"Software\Garrelix\SureFileIntegrate\App\Config";

        static StartBranchTests()
        {
            // HKLM of this process goes to a temp store unless it was opened already.
            if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Temp("hklm"));
            // The settings key, as Main sets it before any branch.
            RegistryIO.BaseKey = @"HKEY_CURRENT_USER\Software\";
            RegistryIO.CompanyNameKey = @"Garrelix\";
            RegistryIO.AppNameKey = @"SureFileIntegrate\";
        }

        static string Temp(string name)
        {
            // The Guid keeps folders from different runs and names apart, and the folder exists
            // before it is returned.
            var dir = Path.Combine(Path.GetTempPath(), "sf-start-" + name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void FirstStart_HandoverTakesOverEarlierSettingsButNotFolders()
        {
            // Snapshot of the current settings key, because the finally block deletes the whole
            // key and rebuilds it from this list.
            var before = RegistryIO.ReadRegistryValues(NewKey);
            try
            {
                using (var old = Registry.CurrentUser.CreateSubKey(OldKey))
                {
                    // Two of these values are expected to be taken over (PaddingDigit,
                    // TransferFolderPath) and two are not (DefLog, IsOutputLog).
                    old.SetValue("PaddingDigit", "7");
                    old.SetValue("TransferFolderPath", "/tmp/old-transfer");
                    old.SetValue("DefLog", "/tmp/old-log");
                    old.SetValue("IsOutputLog", "True");
                }
                using (var frm = new FrmHandover())
                {
                    frm.Show();
                    ((Button)frm.Controls["btnYes"]).PerformClick();
                    Assert.False(frm.Visible);
                }

                CurrentConfig.LoadRegistory();
                Assert.Equal("7", CurrentConfig.PaddingDigit);
                Assert.Equal("/tmp/old-transfer", CurrentConfig.TransferFolderPath);
                // Checked only as "not the old value", because the log folder must stay the
                // current one rather than a fixed path.
                Assert.NotEqual("/tmp/old-log", CurrentConfig.DefaultLogDirectory);
                using (var key = Registry.CurrentUser.OpenSubKey(NewKey))
                {
                    // The handover marks the key with the string "True". IsOutputLog is absent, so
                    // not every old value was copied.
                    Assert.Equal("True", key.GetValue("handoveredFlg"));
                    Assert.Null(key.GetValue("IsOutputLog"));
                }
                // The version info keeps the next start from rebuilding over the taken-over values.
                Assert.False(RegistryIO.RegistOrganize(CurrentConfig.AppUpdateCheckURL));
            }
            finally
            {
                // Passing false for the second argument makes both deletes succeed even when the
                // key was never created.
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Garrelix\SureFile", false);
                Registry.CurrentUser.DeleteSubKeyTree(NewKey, false);
                using (var key = Registry.CurrentUser.CreateSubKey(NewKey))
                    before.ForEach(v => key.SetValue(v.Name, v.Value, v.Kind));
                // Reloads the statics, so that later tests see the restored registry rather than
                // the handover values.
                CurrentConfig.LoadRegistory();
            }
        }

        [Fact]
        public void SecondInstance_ShowsDoubleBootInfoAndEnds()
        {
            // The mutex name is the system name for the current culture. The thread below holds a
            // mutex of that name so that Main meets an instance that is already running.
            var name = Thread.CurrentThread.CurrentCulture.Name == "ja-JP" ? CurrentConfig.SystemNm_jp : CurrentConfig.SystemNm_en;
            // The day's log file is named by today's date in yyyyMMdd form inside
            // DefaultLogDirectory.
            var logFile = Path.Combine(CurrentConfig.DefaultLogDirectory, DateTime.Now.ToString("yyyyMMdd") + ".log");
            Form shown = null;
            bool held = false;
            // Forms are made on the test thread: WinForms binds its marshaling control to the
            // thread that first makes one, and a thread that ends would take it along.
            using (var holding = new ManualResetEvent(false))
            using (var done = new ManualResetEvent(false))
            {
                // A mutex belongs to the thread that acquired it and must be released by that
                // thread. So a separate thread takes it, waits for done, and then releases it
                // itself. WaitOne(0) tries without blocking, and held records whether it got the
                // mutex.
                var first = new Thread(() =>
                {
                    using (var mutex = new Mutex(false, name))
                    {
                        held = mutex.WaitOne(0, false);
                        // Main is called only after this signal, so the mutex is already held when
                        // Main checks it.
                        holding.Set();
                        done.WaitOne();
                        if (held) mutex.ReleaseMutex();
                    }
                });
                // Closes the dialog as soon as it shows; Main then ends.
                var closer = new Thread(() =>
                {
                    // Polls every 50 ms until done is set after Main returns.
                    while (!done.WaitOne(50))
                    {
                        var frm = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is FrmDoubleBootInfo && f.Visible);
                        // BeginInvoke runs Close on the form's own thread. An
                        // InvalidOperationException, raised when the form has no window handle at
                        // that moment, is ignored so that the polling goes on.
                        if (frm != null) { shown = frm; try { frm.BeginInvoke((Action)frm.Close); } catch (InvalidOperationException) { } }
                    }
                });
                first.Start();
                holding.WaitOne();
                closer.Start();
                // Main takes no parameters here, so Invoke is given null for both the target and
                // the arguments.
                try { ProgramType.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null); }
                finally { done.Set(); first.Join(); closer.Join(); }
            }
            // held must be true: only then was Main really the second instance.
            Assert.True(held);
            Assert.NotNull(shown);
            // The expected text is read from the non-public static resource property, so it
            // matches the current culture.
            var message = (string)typeof(FrmMain).Assembly.GetType("SureFile.Properties.Resources")
                .GetProperty("Message_DoubleBoot", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.Contains(message, File.ReadAllText(logFile));
        }

        /// <summary>
        /// Runs mono SureFile.exe with its own HOME and start folder (Main reads the switches from its
        /// own command line) until it ends or its log holds <paramref name="until"/>; returns the log.
        /// </summary>
        static string RunProgram(string args, string settings, string until)
        {
            // Each run gets a fresh HOME, which serves as its start folder too. Mono's registry
            // and the program's log both live under it.
            var home = Temp("home");
            // Windows always has the Run key; the rebuild's clean-up opens it.
            Directory.CreateDirectory(Path.Combine(home, ".mono/registry/CurrentUser/software/microsoft/windows/currentversion/run"));
            if (settings != null)
            {
                Directory.CreateDirectory(Path.Combine(home, @"GARRELIX\SureFile"));
                // settings is placed between the root tags as raw child elements. With null, no
                // file is written at all.
                File.WriteAllText(Path.Combine(home, @"GARRELIX\SureFile", "defconf.sfst"), "<?xml version=\"1.0\"?><SureFileSetting>" + settings + "</SureFileSetting>");
            }
            // The assembly path is quoted in case it contains spaces, and args is appended
            // unchanged.
            var psi = new ProcessStartInfo("mono", "\"" + typeof(FrmMain).Assembly.Location + "\" " + args) { UseShellExecute = false, WorkingDirectory = home };
            psi.EnvironmentVariables["HOME"] = home;
            var logDir = Path.Combine(home, ".local/share/SureFile/log");
            var log = "";
            using (var p = Process.Start(psi))
            {
                // Waits at most 600 × 100 ms = 60 s. It stops early when the process ends, or when
                // until is non-null and the log text contains it.
                for (int i = 0; i < 600 && !p.HasExited && (until == null || !log.Contains(until)); i++)
                {
                    Thread.Sleep(100);
                    if (Directory.Exists(logDir))
                        log = string.Concat(Directory.GetFiles(logDir).Select(f => new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)).ReadToEnd()));
                }
                // Kills a process that is still running. WaitForExit makes sure it has ended
                // before the final read.
                if (!p.HasExited) p.Kill();
                p.WaitForExit();
            }
            return string.Concat(Directory.GetFiles(logDir).Select(File.ReadAllText));
        }

        [Fact]
        public void Rebuild_WithoutSettingsFileStopsWithLoggedError()
        {
            // The /C switch with no settings file and no marker, so the run lasts until the
            // process ends or the 60 s run out.
            var log = RunProgram("/C", null, null);
            Assert.Contains("有効なレジストリが存在しません。設定ファイルをドキュメントフォルダ下に配置後再起動してください。", log);
            // The start message must be missing, because the program stopped before reaching it.
            Assert.DoesNotContain("アプリケーション開始", log);
        }

        [Fact]
        public void Switches_LKeepsDebugLogWhenTheSettingsSayRelease()
        {
            // The file's LogLevel is 1 and FirstStartDelayTime is 0. The run stops once the
            // form-load line appears in the log.
            var log = RunProgram("/l /EN", "<LogLevel>1</LogLevel><FirstStartDelayTime>0</FirstStartDelayTime>", "イベント：メインフォームロード");
            // The [DBG] prefix shows that the switch still writes debug lines despite the level in
            // the file.
            Assert.Contains("[DBG]:イベント：メインフォームロード", log);
        }

        // Log-off or shutdown reaches FrmMain as the SessionEnding event or as WM_QUERYENDSESSION.
        // _Quit calls Application.Exit, which would close every form of the test process: it runs
        // in an application domain of its own.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LogOff_QuitsTheProgram(bool asWindowMessage)
        {
            // Passing this domain's SetupInformation lets the new domain load the same assemblies
            // from the same base folder.
            var domain = AppDomain.CreateDomain("logoff", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // SetData and GetData carry the bool and the strings across the domain boundary.
                domain.SetData("asWindowMessage", asWindowMessage);
                domain.SetData("transfer", Temp("transfer"));
                // DoCallBack needs a CrossAppDomainDelegate, so the static method takes its input
                // from the domain data instead of from a closure.
                domain.DoCallBack(LogOffInDomain);
                // "True False" means the tray icon was visible after construction and hidden after
                // the log-off handling.
                Assert.Equal("True False", domain.GetData("iconVisible"));
            }
            finally
            {
                // Unloading in finally removes the domain's forms and statics even when the
                // assertion fails.
                AppDomain.Unload(domain);
            }
        }

        static void LogOffInDomain()
        {
            var domain = AppDomain.CurrentDomain;
            // Folders that exist, so the constructor has no missing folder to warn about.
            CurrentConfig.TransferFolderPath = CurrentConfig.TransferMovFolderPath = (string)domain.GetData("transfer");
            using (var frm = new FrmMain())
            {
                var icon = (NotifyIcon)typeof(FrmMain).GetField("notifyIcon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm);
                var before = icon.Visible;
                if ((bool)domain.GetData("asWindowMessage"))
                    typeof(FrmMain).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(frm, new object[] { Message.Create(frm.Handle, 0x11, IntPtr.Zero, IntPtr.Zero) });
                else
                    typeof(FrmMain).GetMethod("SystemEvents_SessionEnding", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(frm, new object[] { null, new SessionEndingEventArgs(SessionEndReasons.Logoff) });
                domain.SetData("iconVisible", before + " " + icon.Visible);
            }
        }

        // Entries: path W (WOW6432Node) or N (native), DisplayVersion, InstallDate; "" for none.
        [Theory]
        [InlineData(true, "")]                                              // nothing installed: 3.0.0
        [InlineData(false, "N,2.5.1,20200101")]                             // only one path, major 2
        [InlineData(true, "N,10.0,20200101")]                               // major parsed as a number
        [InlineData(true, "W,2.0,20200101;N,3.1,20210101")]                 // the later date wins
        [InlineData(false, "W,2.0,20210101;N,3.1,20200101")]
        [InlineData(false, "W,2.0,20200101;N,3.1,20200101")]                // same date: WOW6432Node wins
        [InlineData(true, "N,2.0,20200101;N,3.0,20200102")]                 // latest within one path
        [InlineData(false, "N,3.1 beta,20210101;N,2.9,20200101")]           // bad version is no hit
        [InlineData(false, "N,3.1,99999999;N,2.9,20200101")]                // bad date is no hit
        [InlineData(true, "N,3.1,")]                                        // no date: no hit, default
        [InlineData(false, "N,.5,20200101")]                                // major does not parse
        public void WlsdMonitorVersion_PicksNewestValidEntry(bool expected, string entries)
        {
            // Index 0 is the WOW6432Node root and index 1 is the native root, chosen by the
            // entry's W or N field.
            var paths = new[] { @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall", @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall" };
            // RemoveEmptyEntries turns "" into no keys at all. For example,
            // "W,2.0,20200101;N,3.1,20210101" creates SureFileTest0 with 2.0 under WOW6432Node and
            // SureFileTest1 with 3.1 under the native root.
            var made = entries.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select((e, i) =>
            {
                var f = e.Split(',');
                var sub = (f[0] == "W" ? paths[0] : paths[1]) + @"\SureFileTest" + i;
                using (var key = Registry.LocalMachine.CreateSubKey(sub))
                {
                    // The DisplayName's case alternates by index, so entries in both casings must
                    // be found.
                    key.SetValue("DisplayName", i % 2 == 0 ? "WLSDMonitor" : "wlsdmonitor");
                    key.SetValue("DisplayVersion", f[1]);
                    // Splitting "N,3.1," still gives three fields, and the empty third one means
                    // no InstallDate value is written.
                    if (f[2] != "") key.SetValue("InstallDate", f[2]);
                }
                return sub;
            }).ToList();
            try
            {
                // Judging by the cases, true goes with no usable entry or a chosen major of 3 or
                // more, and false with a chosen major of 2 or one that does not parse.
                Assert.Equal(expected, (bool)ProgramType.GetMethod("GetWlsdMonitorVersion").Invoke(null, null));
            }
            finally
            {
                // Removes the keys this case made even when the assertion fails, because the HKLM
                // store is shared by all the cases.
                made.ForEach(sub => Registry.LocalMachine.DeleteSubKeyTree(sub, false));
            }
        }
    }
}
