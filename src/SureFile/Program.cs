/*
 * Starts the application under a named mutex so only one instance runs, then applies command-line
 * switches. Next it either runs a one-time first-start sequence driven by setup.ini or makes sure
 * the registry holds usable settings, rebuilding them from the import settings file when needed.
 * After that it loads the settings, reconfigures logging, creates default folders, waits the
 * configured delay, loads the captured-image lists and runs the main form until it closes. Any
 * exception along this path is logged and ends the program. GetWlsdMonitorVersion and SearchPath
 * read the Windows uninstall registry to check whether the installed WLSDMonitor has a major
 * version of 3 or higher.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;  // DllImport
using Microsoft.Win32;                // RegistryKey
using Lanvifen.Equipment.Config;
using Lanvifen.Equipment.IO;
using Lanvifen.Equipment.Log;
using SureFile.Forms;
using SureFile.Model;
using SureFile.Properties;

namespace SureFile
{
    internal static class Program
    {
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(
            string name, string key, string val, string filePath);
        /// <summary>
        /// Copies the value of key in section from the INI file into retVal, using def when the key
        /// or file is absent and cutting the text to fit size characters. Main passes 255 for both
        /// the buffer capacity and size so the two agree.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(
            string section, string key, string def,
            StringBuilder retVal, int size, string filePath);

        [STAThread]
        static void Main()
        {
            bool IsDisplayContent = false;
            bool IsCreateRegist = false;
            bool IsDebugLogMode = false;
            Mutex mutex;

            // The mutex name depends only on the culture the process starts with, which is checked
            // before /EN or /JP can change it. Language switches therefore do not change which
            // instances exclude each other.
            if (Thread.CurrentThread.CurrentCulture.Name.Equals("ja-JP"))
            {
                mutex = new Mutex(false, CurrentConfig.SystemNm_jp);
            }
            else
            {
                mutex = new Mutex(false, CurrentConfig.SystemNm_en);
            }

            // Logging is set to Debug with daily files before anything else, so a second-instance
            // exit or a settings failure still gets written. The level is set again once the
            // settings are loaded.
            LogWriter.OutputLevel outputLevel = LogWriter.OutputLevel.Debug;
            LogWriter.Level = outputLevel;
            LogWriter.Term = LogWriter.OutputTerm.Daily;
            LogWriter.SetInitPath();

            try
            {
                // WaitOne with a zero timeout tests the mutex without blocking. True means this
                // instance now owns it; false means another instance holds it.
                if (!mutex.WaitOne(0, false))
                {
                    FrmDoubleBootInfo displayDoubleBoot = new FrmDoubleBootInfo();
                    displayDoubleBoot.ShowDialog();

                    // The mutex is cleared so the finally block skips ReleaseMutex, which throws
                    // when the calling thread does not own the mutex. The throw below then reaches
                    // catch, which logs the double-start message.
                    mutex = null;

                    throw new Exception(Resources.Message_DoubleBoot);
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                RegistryIO.BaseKey = CurrentConfig.RegBaseKey;
                RegistryIO.CompanyNameKey = CurrentConfig.RegCompanyNameKey;
                RegistryIO.AppNameKey = CurrentConfig.RegAppNameKey;
                // GetCommandLineArgs includes the program path as its first element, and that path
                // matches no switch. Each argument is trimmed and upper-cased, so /l and /L act
                // alike, and unknown arguments are ignored. When both /EN and /JP are given, the
                // later one wins.
                foreach (string arg in Environment.GetCommandLineArgs())
                {
                    if (arg.Trim().ToUpper().Equals("/L"))
                    {
                        outputLevel = LogWriter.OutputLevel.Debug;
                        // IsDebugLogMode is what keeps the Debug level after the settings load,
                        // because it stops the configured LogLevel from replacing it.
                        IsDebugLogMode = true;
                    }
                    else if (arg.Trim().ToUpper().Equals("/C"))
                    {
                        IsCreateRegist = true;
                    }
                    else if (arg.Trim().ToUpper().Equals("/M"))
                    {
                        IsDisplayContent = true;
                    }
                    else if (arg.Trim().ToUpper().Equals("/O"))
                    {
                        CurrentConfig.IsOptionMenuVisibleForce = true;
                    }
                    else if (arg.Trim().ToUpper().Equals("/EN"))
                    {
                        System.Threading.Thread.CurrentThread.CurrentCulture =
                                new System.Globalization.CultureInfo("en-US");
                        System.Threading.Thread.CurrentThread.CurrentUICulture =
                                new System.Globalization.CultureInfo("en-US");
                    }
                    else if (arg.Trim().ToUpper().Equals("/JP"))
                    {
                        System.Threading.Thread.CurrentThread.CurrentCulture =
                                new System.Globalization.CultureInfo("ja-JP");
                        System.Threading.Thread.CurrentThread.CurrentUICulture =
                                new System.Globalization.CultureInfo("ja-JP");
                    }
                }

                // The Data/initialize value in setup.ini picks the branch. Exactly 0 runs the
                // first-start sequence. A missing key or file gives the empty default, which, like
                // any other value, takes the registry branch.
                string iniPath = Path.Combine(CurrentConfig.DefaultDocDirectory, CurrentConfig.DefaultSetupIniFileName);
                var sb = new StringBuilder(255);
                GetPrivateProfileString("Data", "initialize", "", sb, 255, iniPath);

                if (sb.ToString() == "0")
                {
                    // A false result means the chosen WLSDMonitor version has a major part below 3
                    // or a major part that cannot be parsed, so the information form is shown
                    // before the handover form.
                    if (!GetWlsdMonitorVersion())
                    {
                        var info = new FrmMessageInformation();
                        info.ShowDialog();
                        info.Close();
                    }

                    var handover = new FrmHandover();
                    handover.ShowDialog();
                    handover.Close();

                    // Writing 1 sends later starts to the registry branch. This branch skips the
                    // registry checks and the rebuild entirely, so it relies on whatever settings
                    // the registry already holds.
                    WritePrivateProfileString("Data", "initialize", "1", iniPath);
                }
                else
                {
                    // A true result from RegistOrganize is logged as there being no readable
                    // registry, and it forces the rebuild from the settings file.
                    if (RegistryIO.RegistOrganize(CurrentConfig.AppUpdateCheckURL))
                    {
                        LogWriter.Write("読み込めるレジストリが存在しません。設定ファイルから設定を読み直します。");
                        IsCreateRegist = true;

                        RegistryIO.UnregistAnotherAppRun(Application.ProductName);
                        CurrentConfig.SaveRegistryVersionInfo();
                    }
                    // The version check runs only when no rebuild is already planned. A false
                    // result also forces a rebuild, after the version info is saved.
                    if (!IsCreateRegist && !RegistryIO.CheckRegistVersion())
                    {
                        IsCreateRegist = true;
                        CurrentConfig.SaveRegistryVersionInfo();
                    }

                    if (IsCreateRegist)
                    {
                        // Without the import file the rebuild cannot happen: the error is logged
                        // and the empty exception sends control to catch, so Main ends before the
                        // main form opens. Starting with /C and no import file stops the program
                        // the same way.
                        if (File.Exists(CurrentConfig.ImportSettingFilePath))
                        {
                            CurrentConfig.SaveRegistry();
                            CurrentConfig.ImportSettingFile(CurrentConfig.ImportSettingFilePath);
                        }
                        else
                        {
                            LogWriter.WriteErr("有効なレジストリが存在しません。設定ファイルをドキュメントフォルダ下に配置後再起動してください。");
                            throw new Exception();
                        }
                    }
                }

                // LoadRegistory comes after any rebuild, so the values it reads include the
                // imported ones. Later reads such as LogLevel and FirstStartDelayTime happen after
                // it.
                RegistryIO.WriteRegistryHandovered();
                CurrentConfig.LoadRegistory();

                LogWriter.IsDisplayContent = IsDisplayContent;

                if (!IsDebugLogMode)
                {
                    outputLevel = CurrentConfig.LogLevel;
                }
                LogWriter.Level = outputLevel;
                LogWriter.Term = LogWriter.OutputTerm.Daily;
                LogWriter.SetInitPath();

                LogWriter.EmptyLine();
                LogWriter.CleanLog(CurrentConfig.LogFileKeepDays);

                CurrentConfig.VarLockFilePath = CurrentConfig._CreateLockFilePath(CurrentConfig.LockFilePath);
                CurrentConfig.VarSettingFilePath = CurrentConfig._CreateSettingFilePath(CurrentConfig.DefaultDocDirectory);

                if (!System.IO.Directory.Exists(CurrentConfig.DefaultImpDirectory))
                {
                    System.IO.Directory.CreateDirectory(CurrentConfig.DefaultImpDirectory);
                }

                // The value 1 creates the default transfer folder when it is missing, and 2 leaves
                // it alone. Any other value, for example 0, is logged as unexpected, nothing is
                // created, and startup continues.
                if (CurrentConfig.IsCreateDefTransferFolder == 1)
                {
                    if (!System.IO.Directory.Exists(CurrentConfig.GetDefaultTransferPath()))
                    {
                        System.IO.Directory.CreateDirectory(CurrentConfig.GetDefaultTransferPath());
                    }
                }
                else if (CurrentConfig.IsCreateDefTransferFolder != 2)
                {
                    LogWriter.WriteErr("Main：オプションに想定外の値が設定されています。IsCreateDefTransferFolder：" +
                            CurrentConfig.IsCreateDefTransferFolder.ToString());
                }

                // The default movie transfer folder follows the same rule, but only when
                // GetDefaultTransferMOVPath returns a non-empty path. With an empty path the flag
                // is neither checked nor logged.
                if (CurrentConfig.GetDefaultTransferMOVPath() != string.Empty)
                {
                    if (CurrentConfig.IsCreateDefTransferMovFolder == 1)
                    {
                        if (!System.IO.Directory.Exists(CurrentConfig.GetDefaultTransferMOVPath()))
                        {
                            System.IO.Directory.CreateDirectory(CurrentConfig.GetDefaultTransferMOVPath());
                        }
                    }
                    else if (CurrentConfig.IsCreateDefTransferMovFolder != 2)
                    {
                        LogWriter.WriteErr("Main：オプションに想定外の値が設定されています。IsCreateDefTransferMovFolder：" +
                                CurrentConfig.IsCreateDefTransferMovFolder.ToString());
                    }
                }

                LogWriter.Write("アプリケーション開始");
                // Thread.Sleep takes milliseconds, so a FirstStartDelayTime of 3000 blocks this
                // thread for three seconds before the main form is created. A non-numeric value,
                // or a negative one other than -1, throws and ends startup through catch.
                System.Threading.Thread.Sleep(int.Parse(CurrentConfig.FirstStartDelayTime));
                CapturedImage.Load(CurrentConfig.GetTransferredFileListPath(),
                        CurrentConfig.GetTransferredBackupFileListPath());

                LogWriter.Write("SureFile取込監視を開始します。");

                // Application.Run blocks until the main form closes. The end message is then
                // logged, and the finally block still releases the mutex after the return.
                Application.Run(new FrmMain());

                LogWriter.Write("アプリケーション終了");

                return;
            }
            catch (Exception ex)
            {
                LogWriter.WriteErr(ex.Message);
            }
            finally
            {
                if (mutex != null)
                {
                    mutex.ReleaseMutex();
                }
            }
        }

        public static bool GetWlsdMonitorVersion()
        {
            try
            {
                LogWriter.WriteDebug("=== WLSDMonitor Version Check Start ===");

                // Both the WOW6432Node path and the native uninstall path are searched, because an
                // entry may be registered under either one. Each search returns the newest valid
                // entry found in its path.
                var paths = new[]
                {
                    @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall",
                    @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"
                };

                string targetName = "WLSDMonitor";

                // value tuple array
                (DateTime? date, string version)[] results = new (DateTime?, string)[2];

                // search
                for (int i = 0; i < paths.Length; i++)
                {
                    // results has exactly two slots to match paths, and only results[0] and
                    // results[1] are read below. Adding a path therefore means changing the array
                    // size and the selection logic too.
                    results[i] = SearchPath(paths[i], targetName);
                }

                // destructure
                var (date1, ver1) = results[0];
                var (date2, ver2) = results[1];

                LogWriter.WriteDebug($"Path1: InstallDate={date1}, Version={ver1}");
                LogWriter.WriteDebug($"Path2: InstallDate={date2}, Version={ver2}");

                string resultVersion;

                // When both paths have a hit, the later InstallDate wins, and equal dates favour
                // the WOW6432Node path. A path without a hit is ignored. With no hit anywhere the
                // version defaults to 3.0.0, which passes the check.
                if (date1.HasValue && date2.HasValue)
                {
                    resultVersion = (date1.Value >= date2.Value)
                        ? ver1
                        : ver2;
                }
                else if (date1.HasValue)
                {
                    resultVersion = ver1;
                }
                else if (date2.HasValue)
                {
                    resultVersion = ver2;
                }
                else
                {
                    resultVersion = "3.0.0";
                }

                LogWriter.WriteDebug("Return Version = " + resultVersion);
                LogWriter.WriteDebug("=== WLSDMonitor Version Check End ===");

                // convert
                string majorStr = resultVersion.Split('.')[0];

                // Only the part before the first dot is parsed: 2.5.1 gives 2 and returns false,
                // while 10.0 gives 10 and returns true. SearchPath accepts only digits and dots,
                // so parsing fails only for a version that starts with a dot, such as .5, and that
                // returns false.
                if (!int.TryParse(majorStr, out int major))
                {
                    LogWriter.WriteDebug("[WARN] Version parse failed. Default FALSE");
                    return false;
                }

                return major >= 3;
            }
            catch (Exception ex)
            {
                // Any unexpected error returns true, so Main skips the information form.
                LogWriter.WriteErr("[ERROR] " + ex.Message);
                return true;
            }
        }

        /// <summary>
        /// Returns the latest install date and its version among the uninstall entries under path
        /// whose DisplayName equals targetName, ignoring case. When no entry qualifies, it returns
        /// null with 3.0.0.
        /// </summary>
        private static (DateTime?, string) SearchPath(string path, string targetName)
        {
            DateTime? latest = null;
            string version = "3.0.0";

            try
            {
                // The 64-bit view keeps the native path from being redirected to WOW6432Node when
                // the process runs as 32-bit. On 32-bit Windows the request falls back to the
                // 32-bit view.
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(
                    RegistryHive.LocalMachine,
                    RegistryView.Registry64))
                using (RegistryKey key = baseKey.OpenSubKey(path))
                {
                    if (key == null)
                    {
                        LogWriter.WriteDebug("[WARN] Path not found: " + path);
                        return (null, "3.0.0");
                    }

                    foreach (string subKeyName in key.GetSubKeyNames())
                    {
                        using (RegistryKey productKey = key.OpenSubKey(subKeyName))
                        {
                            if (productKey == null) continue;

                            string displayName = productKey.GetValue("DisplayName") as string;

                            if (displayName == null ||
                                !displayName.Equals(targetName, StringComparison.OrdinalIgnoreCase))
                                continue;

                            // ---------- DisplayVersion ----------
                            string rawVersion =
                                productKey.GetValue("DisplayVersion") as string;

                            // A version counts only if it is non-blank and made of digits and
                            // dots, so a value such as 3.1 beta is rejected and its entry can
                            // never be a hit.
                            bool versionOk =
                                !string.IsNullOrWhiteSpace(rawVersion) &&
                                System.Text.RegularExpressions.Regex.IsMatch(
                                    rawVersion, @"^[0-9.]+$");

                            if (!versionOk)
                            {
                                LogWriter.WriteDebug(
                                    $"DisplayVersion 未チェック扱い (raw='{rawVersion}')");
                            }

                            // ---------- InstallDate ----------
                            string rawDate =
                                productKey.GetValue("InstallDate") as string;

                            DateTime parsed = default;

                            // The date must be exactly eight digits and also a real calendar day
                            // in yyyyMMdd form. For example, 99999999 passes the pattern but fails
                            // TryParseExact.
                            bool dateOk =
                                !string.IsNullOrWhiteSpace(rawDate) &&
                                System.Text.RegularExpressions.Regex.IsMatch(
                                    rawDate, @"^[0-9]{8}$") &&
                                DateTime.TryParseExact(
                                    rawDate,
                                    "yyyyMMdd",
                                    System.Globalization.CultureInfo.InvariantCulture,
                                    System.Globalization.DateTimeStyles.None,
                                    out parsed);

                            if (!dateOk)
                            {
                                LogWriter.WriteDebug(
                                    $"InstallDate 未チェック扱い (raw='{rawDate}')");
                            }

                            // ---------- hit ----------
                            if (versionOk && dateOk)
                            {
                                // An entry needs both a valid version and a valid date. One with a
                                // good version but no usable date is skipped, even if it is the
                                // only installation found.
                                LogWriter.WriteDebug(
                                    $"Hit: Path={path}, Version={rawVersion}, InstallDate={parsed}");

                                // Only a strictly later date replaces the current best, so among
                                // entries with the same date, the one enumerated first keeps its
                                // version.
                                if (!latest.HasValue || parsed > latest.Value)
                                {
                                    latest = parsed;
                                    version = rawVersion;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and any hit found before it is still returned, so a partial
                // search can still decide the version.
                LogWriter.WriteErr(ex.Message);
            }

            return (latest, version);
        }
    }
}
