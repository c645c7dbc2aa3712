/*
 * Starts the real program twice with the same HOME and start folder. The first start finds no
 * registry and rebuilds it from the settings file in the start folder. The second start must find
 * that registry and skip the rebuild. StartUntilMainFormLoads runs the program with /L, polls the
 * log until the form has loaded, waits for Mono to write its registry files, and then kills the
 * process. It returns only the log text added since it began, so each start's assertions see only
 * that start's own lines.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace SureFile.Tests
{
    /// <summary>
    /// Starts the real program (mono SureFile.exe, the same Program.Main) with a HOME of its own, as
    /// the start command does, and reads what it leaves: its log and Mono's registry files.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// SureFile.exe is expected in the folder of the assembly that holds FrmMain.
        /// </summary>
        private static readonly string ExeDir = Path.GetDirectoryName(typeof(SureFile.Forms.FrmMain).Assembly.Location);

        [Fact]
        public void FirstStartRebuildsFromTheSettingsFileAndReachesTheTray_SecondStartKeepsTheRegistry()
        {
            // HOME and the start folder are kept apart here, so the settings file sits only in the
            // start folder.
            string home = NewDir(), work = NewDir();
            // Where CurrentConfig.ImportSettingFilePath points under Mono, relative to the start folder.
            Directory.CreateDirectory(Path.Combine(work, @"GARRELIX\SureFile"));
            File.WriteAllText(Path.Combine(work, @"GARRELIX\SureFile", "defconf.sfst"),
                "<?xml version=\"1.0\"?><SureFileSetting><FirstStartDelayTime>0</FirstStartDelayTime></SureFileSetting>");
            // The Run key folder exists, as it always does on Windows.
            Directory.CreateDirectory(Path.Combine(home, ".mono/registry/CurrentUser/software/microsoft/windows/currentversion/run"));

            string first = StartUntilMainFormLoads(home, work);
            Assert.Contains("読み込めるレジストリが存在しません。設定ファイルから設定を読み直します。", first);
            Assert.Contains("アプリケーション開始", first);
            Assert.Contains("SureFile取込監視を開始します。", first);
            string config = File.ReadAllText(Path.Combine(home, ".mono/registry/CurrentUser/software/garrelix/surefileintegrate/app/config/values.xml"));
            // The regex allows any whitespace between the attributes. The value is stored with
            // type string and the text 0.
            Assert.Matches(new Regex("name=\"FirstStartDelayTime\"\\s+type=\"string\">0<"), config);
            // The import folder is created under the HOME's .local/share.
            Assert.True(Directory.Exists(Path.Combine(home, ".local/share/SureFile/Import")));

            string second = StartUntilMainFormLoads(home, work);
            // The registry written by the first start is already on disk, so the rebuild message
            // must not come again.
            Assert.DoesNotContain("設定ファイルから設定を読み直します", second);
            Assert.Contains("SureFile取込監視を開始します。", second);
        }

        private static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "surefile-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Runs the program with /L (debug log) until FrmMain_Load has run, then ends it; returns
        /// the log lines this start wrote.
        /// </summary>
        private static string StartUntilMainFormLoads(string home, string work)
        {
            string logDir = Path.Combine(home, ".local/share/SureFile/log");
            // The log is only ever appended to, so Substring(before.Length) keeps just this
            // start's lines. For example, if earlier starts left 5000 characters, the text from
            // character 5000 on belongs to this run.
            string before = ReadLog(logDir);
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(ExeDir, "SureFile.exe") + "\" /L")
            {
                WorkingDirectory = work,
                UseShellExecute = false,
            };
            info.EnvironmentVariables["HOME"] = home;
            string log = "";
            using (Process process = Process.Start(info))
            {
                try
                {
                    // Up to 600 rounds of 100 ms, that is 60 s. It stops at the form-load line or
                    // when the process exits.
                    for (int i = 0; i < 600 && !log.Contains("イベント：メインフォームロード") && !process.HasExited; i++)
                    {
                        Thread.Sleep(100);
                        log = ReadLog(logDir).Substring(before.Length);
                    }
                    // Mono writes registry keys to disk a few seconds after they change.
                    string app = Path.Combine(home, ".mono/registry/CurrentUser/software/garrelix/surefileintegrate/app/values.xml");
                    // Waits up to 100 × 100 ms for the app key's values.xml to contain UpdateUrl,
                    // so the second start reads registry values that are already on disk.
                    for (int i = 0; i < 100 && !(File.Exists(app) && File.ReadAllText(app).Contains("UpdateUrl")); i++)
                    {
                        Thread.Sleep(100);
                    }
                }
                finally
                {
                    // The process is killed in finally, so it does not outlive a failed wait.
                    if (!process.HasExited) process.Kill();
                }
            }
            // Fails when the form-load line never appeared, either because the program ended first
            // or because the 60 s ran out.
            Assert.Contains("イベント：メインフォームロード", log);
            return log;
        }

        private static string ReadLog(string logDir)
        {
            // Files are sorted by name so the joined text keeps a stable order. A missing folder
            // gives "", so the first Substring call starts at 0.
            return Directory.Exists(logDir) ? string.Concat(Directory.GetFiles(logDir).OrderBy(f => f).Select(ReadShared)) : "";
        }

        private static string ReadShared(string path)
        {
            // The running program keeps its log open, so reading needs FileShare.ReadWrite.
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
