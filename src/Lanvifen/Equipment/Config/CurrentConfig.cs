/*
 * Holds every application setting as a mutable static field of one static class, stores them in a
 * registry subkey, and derives default folders plus the lock and pause file locations from them.
 * On first use, the type initializer computes default directories from the user's special folders,
 * fills the transfer paths and writes version information to the registry. LoadRegistory copies
 * stored values into the fields, passing each field's current value as the default, and
 * SaveRegistry writes them back under the same value names. ImportSettingFile reads an XML
 * settings file and writes its values into the registry, so most of them reach the fields only on
 * a later LoadRegistory. The GetDefault* methods turn integer mode fields into concrete paths, and
 * _CreateLockFilePath and _CreateSettingFilePath expand %…% placeholders into directories and
 * remove any old marker file found there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using Lanvifen.Equipment.IO;
using Lanvifen.Equipment.Log;
using Lanvifen.Equipment.Util;
using Lanvifen.Equipment.Xml;

namespace Lanvifen.Equipment.Config
{
    /// <summary>
    /// Every member is static and shared by the whole process. Static field initializers run in
    /// textual order before the static constructor body, so an initializer may safely use only
    /// fields declared above it, as DefaultLogDirectory does with DefaultDocDirectory.
    /// </summary>
    public static class CurrentConfig
    {
        /// <summary>
        /// SDカードタイプのメディアフォーマット時に書き込まれるファイル名
        /// </summary>
        public const string SD_CARD_FORMATED_FILE = "ESP_SD";

        /// <summary>
        /// デフォルトで指定するパス名
        /// </summary>
        public const string DEFAULT_PATH = @"C:\";

        /// <summary>
        /// 転送完了済みのファイルリスト
        /// </summary>
        public const string TRANSFERRED_LIST_FILE_NM = @"captured.xml";

        /// <summary>
        /// 設定ファイル名
        /// </summary>
        public const string SUREFILE_SETTING_FILE_NM = @"defconf.sfst";

        #region "ネット接続に関連するアプリケーション情報"

        /// <summary>
        /// アプリ：ネットアドレス
        /// </summary>
        public const string AppSupportUrl = @"http://";

        /// <summary>
        /// アプリ：更新チェックURL
        /// </summary>
        public static string AppUpdateCheckURL = @"http://www.vendor.example/eyespecial/Wversion.lst";

        /// <summary>
        /// アプリ：更新お知らせURL
        /// </summary>
        public static string AppAnnounceCheckURL_JP = @"http://www.vendor.example/eyespecial/Winformation.lst";

        /// <summary>
        /// アプリ：更新お知らせURL
        /// </summary>
        public static string AppAnnounceCheckURL_EN = @"http://www.vendor.example/eyespecial/WEinformation.lst";

        /// <summary>
        /// アプリ：リモートサポートURL
        /// </summary>
        public const string AppRemoteSupportURL = @"https://www.vendor.example/product/contact/remote/";

        /// <summary>
        /// アプリ：企業情報ネットアドレス
        /// </summary>
        public const string AppCorporateUrl = @"http://";

        /// <summary>
        /// アプリ：ダウンロードサイトURL
        /// </summary>
        public const string AppDownloadSiteURL = @"http://www.vendor.example/surefile/";

        #endregion

        #region "レジストリ名称"
        /// <summary>
        /// Registry path pieces. RegVersionSubKey and RegConfigSubKey are the relative subkeys that
        /// the save, load and import methods pass to RegistryIO. RegConfigSubKeyWithoutPath names
        /// the same subkey as RegConfigSubKey without the trailing backslash.
        /// </summary>
        public const string RegBaseKey                 = @"HKEY_CURRENT_USER\Software\";
        public const string RegCompanyNameKey          = @"Garrelix\";
        public const string RegAppNameKey              = @"SureFileIntegrate\";
        public const string RegAppOriginalNameKey      = @"SureFile\";
        public const string RegVersionSubKey           = @"App\";
        public const string RegConfigSubKey            = @"App\Config\";
        public const string RegConfigSubKeyWithoutPath = @"App\Config";
        public const string RegCompanyKey              = @"Software\Garrelix\";
        #endregion

        #region "フォルダ・ファイル名称"
        /// <summary>
        /// Static rather than const because LoadRegistory and ImportSettingFile replace it from the
        /// registry. DefaultDocDirectory and DefaultTransFolderNW are computed from its initial
        /// value once, during type initialization, and do not follow later changes.
        /// GetDefaultTransferPath and the fallback in _CreateSettingFilePath read the current value
        /// on each call.
        /// </summary>
        public static string DefDocFolderNm = "SureFile";
        public static string DefMovFolderNm = "SureFileMovie";
        /// <summary>
        /// Folder names that the initializers below append to DefaultDocDirectory to form the log,
        /// temp and import directories.
        /// </summary>
        public const string DefaultLogFolderName = "log";
        public const string DefaultTempFolderName = "temp";
        public const string DefaultImpFolderName = "Import";
        /// <summary>
        /// File names joined to a directory by GetLockFileFullPath, GetSettingFileFullPath and the
        /// two _Create methods, which also delete an existing file of that name.
        /// </summary>
        public const string DefaultLockFileName = "Lock";
        public const string DefaultSettingFileName = "Pause";
        public const string DefaultSetupIniFileName = "setup.ini";
        /// <summary>
        /// Begins with a backslash. If it were passed as the second argument to Path.Combine, the
        /// first argument would be discarded, because a leading separator makes the second part
        /// count as rooted. Join it with plain concatenation instead.
        /// </summary>
        public static string DefMovSubFolder = @"\MOV\GARRELIX";
        #endregion

        #region "フォルダ・ファイル名称"
        /// <summary>
        /// Appended to the parent folder when DefTransferFolderPath is 4. It is static because
        /// LoadRegistory and ImportSettingFile overwrite it from the registry.
        /// </summary>
        public static string DefPicFolderNm = string.Empty;
        /// <summary>
        /// Network share root used when IsReturnActionGateFolderNW is 2.
        /// GetDefaultTransferParentPath joins DefDocFolderNm under it.
        /// </summary>
        public static string DefTransFolderNW = @"\\CompurayServer\i-exp";
        /// <summary>
        /// Returned verbatim by GetDefaultTransferPath for mode 3, and by GetDefaultTransferPath
        /// mode 5 or GetDefaultTransferMOVPath mode 3 for the other field. Both are replaceable
        /// through the registry and import.
        /// </summary>
        public static string HIVISUAL_TRANSFER_DEF_PATH = string.Empty;
        public static string NEOPREMIUM_TRANSFER_DEF_PATH = @"\\NP2SERVER\pict";
        #endregion

        /// <summary>
        /// Extensions are stored in lower case and without the leading dot.
        /// </summary>
        public static readonly string[] ImageFileExt = { "mif", "jpg", "jpeg", "jpe", "jfif", "jfi", "jif" };

        // 転送除外条件
        public static readonly string[] excludeKeys = { "IsOutputLog", "DefImp", "DefLog", "DefSetting", "DefTmp" };

        /// <summary>
        /// Extensions are in the same form as ImageFileExt: lower case, no dot.
        /// </summary>
        public static readonly string[] MovieFileExt = { "mov" };

        /// <summary>
        /// 問題なくデータが転送された時のポップアップ表示を自動で消すまでの時間
        /// </summary>
        public const int TransferCompleteMessageClose = 20000;

        /// <summary>
        /// 転送ファイル名のフォーマット
        /// </summary>
        public const string TransferFileNmFormat = @"yyyy-MM-dd HHmmss";

        /// <summary>
        /// 撮影モードが通常モードの場合
        /// </summary>
        public const string PhotographyModeMedicalRecord = "FF";

        /// <summary>
        /// 個人認証なしフォルダ名
        /// </summary>
        public const string DirectoryName_NoInformation = "No Information";

        #region Setting Items
        /// <summary>
        /// Each field in this region has a matching value name in SaveRegistry, LoadRegistory,
        /// ImportSettingFile and Trace. A new setting needs all four, with identical value names.
        /// The initializer is the fallback that LoadRegistory uses when the registry has no value.
        /// </summary>
        public static bool IsDesktopNotice = true;
        public static bool IsInitialStart = true;
        public static bool IsMonitorRemovableDisk = true;
        public static bool IsFormatedMediaOnly = true;
        /// <summary>
        /// Persisted by enum name ("Auto" or "Manual"), not by number, and read back through
        /// GetTransferMode.
        /// </summary>
        public static TransferModeEnum TransferMode = TransferModeEnum.Manual;
        /// <summary>
        /// LoadRegistory forces this to false whenever MonitoringFolderPath is null or empty,
        /// whatever the stored MonitorFolder value says.
        /// </summary>
        public static bool IsMonitorFolder = false;
        public static string MonitoringFolderPath = String.Empty;
        public static string TransferFolderPath = String.Empty;
        public static bool IsTransferMovFolder = false;
        public static string TransferMovFolderPath = String.Empty;
        public static bool IsRemoveOrigin = false;
        public static bool IsNoTransInfoImage = false;
        public static bool IsPaddingZero = true;
        /// <summary>
        /// Kept as a string, like the interval fields below. Nothing here parses it, so
        /// LoadRegistory accepts any text and a non-numeric value surfaces only where it is used.
        /// </summary>
        public static string PaddingDigit = "10";
        public static bool IsXMLExport = false;
        public static bool IsSerialNoDivide = false;
        public static bool IsInFilesMax1000 = false;
        public static bool IsDuplicateCaptureCheckEnable = true;
        public static bool IsFolderNmWithoutPatientNm = false;
        public static bool IsSaveDatetimeSubFolder = true;
        public static bool IsNotTransMIF = false;
        public static bool IsNotTransNoIDPic = false;             // 患者IDがないものは撮影対象外 追加
        public static bool RemovePersonalInfo = false;
        /// <summary>
        /// Saved as its integer value. LoadRegistory accepts only integers defined in
        /// LogWriter.OutputLevel and otherwise logs an error and resets the level to Debug.
        /// </summary>
        public static LogWriter.OutputLevel LogLevel = LogWriter.OutputLevel.Debug;
        /// <summary>
        /// May hold a %SureFile%, %SureFileMovie% or %SureFileSetting% placeholder, which
        /// _CreateLockFilePath expands. SaveRegistry and LoadRegistory keep the raw, unexpanded
        /// text.
        /// </summary>
        public static string LockFilePath = "%SureFile%"; // LockFile出力先
        public static bool IsLockFile = false;   // LockFileを出力するかどうか
        public static bool IsAutoEject = false;
        /// <summary>
        /// Timing and count settings are stored as decimal strings and written to the registry
        /// unchanged. Parsing them into numbers happens outside this class.
        /// </summary>
        public static string FolderCheckInterval = "30000";
        public static string FileDetectionWaitTime = "60000";
        public static string FirstStartDelayTime = "10000";
        public static string LockFileCheckInterval = "10000";
        public static string LogFileKeepDays = "100";
        public static bool MoveToTrash = true;
        public static string FormatedFileCheckInterval = "3000";
        public static string FormatedFileCheckTimes = "10";
        public static string DttmFormat = "yyyyMMdd";
        public static string DefaultDocDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), DefDocFolderNm);
        public static string DefaultLogDirectory = Path.Combine(DefaultDocDirectory, DefaultLogFolderName);
        public static string DefaultTmpDirectory = Path.Combine(DefaultDocDirectory, DefaultTempFolderName);
        public static string DefaultImpDirectory = Path.Combine(DefaultDocDirectory, DefaultImpFolderName);
        public static string SettingProgramSubFolder = @"GARRELIX\SureFile";
        /// <summary>
        /// Both the export and import paths resolve to SettingProgramSubFolder under the 32-bit
        /// program files folder, with SUREFILE_SETTING_FILE_NM as the file name. They are built
        /// once at type initialization.
        /// </summary>
        public static string ExportSettingFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), SettingProgramSubFolder);
        public static string ExportSettingFilePath = Path.Combine(ExportSettingFolderPath, SUREFILE_SETTING_FILE_NM);
        public static string ImportSettingFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), SettingProgramSubFolder);
        public static string ImportSettingFilePath = Path.Combine(ImportSettingFolderPath, SUREFILE_SETTING_FILE_NM);
        /// <summary>
        /// Set by the static constructor to the default transfer path. It is not saved to or loaded
        /// from the registry by this class.
        /// </summary>
        public static string VarLockFilePath = String.Empty;
        public static string VarSettingFilePath = String.Empty;

        // HIVision内部の挙動調整用
        public static List<string> AnnounceIdList = new List<string>();
        public static bool IsOptionMenuVisibleForce = false;
        #endregion

        #region "CURRENT CONFIGデフォルトパス"
        /// <summary>
        /// Computed once here from the initial folder names. GetDefaultTransferParentPath
        /// recomputes and reassigns it whenever IsReturnActionGateFolderNW is 2.
        /// </summary>
        public static string DefaultTransFolderNW = Path.Combine(DefTransFolderNW, DefDocFolderNm);
        public static string SystemNm_jp = "GARRELIX SureFile";
        public static string SystemNm_en = "GARRELIX SureFile";
        /// <summary>
        /// Integer option codes. DefTransferFolderPath selects 1–5 in GetDefaultTransferPath,
        /// DefTransferMovFolderPath selects 1–3 in GetDefaultTransferMOVPath, and
        /// IsReturnActionGateFolderNW selects 1–2 in GetDefaultTransferParentPath. Any other value
        /// logs an error and falls back to DEFAULT_PATH. The remaining codes are only persisted and
        /// traced here.
        /// </summary>
        public static int TransferFileNm = 1;
        public static int IsUseComboboxTransferFolder = 1;
        public static int TransferForHiVisual = 1;
        public static int TransferMovAddSubFolder = 1;
        public static int DuplicateNumbering = 1;
        public static int IsDrawingFlgCheck = 1;
        public static int IsCreateDefTransferFolder = 1;
        public static int IsCreateDefTransferMovFolder = 1;
        public static int IsReturnActionGateFolderNW = 1;
        public static int DefTransferFolderPath = 1;
        public static int DefTransferMovFolderPath = 1;
        public static int IsTransferPathHasPatientInfo = 1;
        #endregion

        /// <summary>
        /// Rebuilt on every read by formatting the localized resource text through
        /// FrmMain.formatMessageText, so it follows any change in resources or culture.
        /// </summary>
        public static string ErrMessageBoxCaption
        {
            get
            {
                return SureFile.Forms.FrmMain.formatMessageText(SureFile.Properties.Resources.MessageBoxCaptionErr);
            }
        }
        public static string InformationMessageBoxCaption
        {
            get
            {
                return SureFile.Forms.FrmMain.formatMessageText(SureFile.Properties.Resources.MessageBoxCaptionInformation);
            }
        }
        /// <summary>
        /// Runs once, after all field initializers and before the first member access. At that
        /// point the mode fields still hold their initial value of 1, so the transfer path is the
        /// user's Pictures folder plus DefDocFolderNm, and the movie path is the Videos folder plus
        /// DefMovFolderNm. LoadRegistory replaces both later.
        /// </summary>
        static CurrentConfig()
        {
            TransferFolderPath = GetDefaultTransferPath();
            TransferMovFolderPath = GetDefaultTransferMOVPath();
            VarLockFilePath = GetDefaultTransferPath();
            // Writes to the registry as a side effect of the first touch of the class. Any failure
            // is swallowed inside SaveRegistryVersionInfo, so it cannot break type initialization.
            SaveRegistryVersionInfo();
        }

        /// <summary>
        /// バージョン情報をレジストリに登録する
        /// インストーラから旧バージョンアンインストール時に登録しているバージョンを利用したいため
        /// </summary>
        public static void SaveRegistryVersionInfo()
        {
            // Every exception, including a registry write failure, is discarded. Values written
            // before the failure stay in place.
            try
            {
                if (RegVersionSubKey == String.Empty) return;
                //version
                RegistryIO.SetValue(RegVersionSubKey, "Major", CurrentAssembly.Major.ToString());
                RegistryIO.SetValue(RegVersionSubKey, "Minor", CurrentAssembly.Minor.ToString());
                //url
                RegistryIO.SetValue(RegVersionSubKey, "SupportUrl", AppSupportUrl);
                RegistryIO.SetValue(RegVersionSubKey, "UpdateUrl", AppUpdateCheckURL);
            }
            catch { }
        }

        #region Save,Load Settings
        /// <summary>
        /// Picks the base folder under which the default transfer folder is created. Mode 1 returns
        /// the Pictures folder, then the local application data folder, then DEFAULT_PATH. Mode 2
        /// returns the network folder. Any other mode logs an error and returns DEFAULT_PATH.
        /// </summary>
        public static String GetDefaultTransferParentPath()
        {
            if (IsReturnActionGateFolderNW == 1)
            {
                try
                {
                    // Environment.GetFolderPath returns an empty string when a special folder is
                    // not available on the machine. Each fallback is therefore chosen by that
                    // emptiness test, not by whether the directory exists.
                    if (Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) != String.Empty)
                    {
                        return Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                    }
                    else if (Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) != String.Empty)
                    {
                        return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    }
                    else
                    {
                        return DEFAULT_PATH;
                    }
                }
                catch
                {
                    return DEFAULT_PATH;
                }
            }
            else if (IsReturnActionGateFolderNW == 2)
            {
                // Reassigns the shared DefaultTransFolderNW field as a side effect, so every call
                // in mode 2 refreshes it from the current DefTransFolderNW and DefDocFolderNm.
                DefaultTransFolderNW = Path.Combine(DefTransFolderNW, DefDocFolderNm);
                return DefaultTransFolderNW;
            }
            else
            {
                LogWriter.WriteErr("GetDefaultTransferParentPath：オプションに想定外の値が設定されています。IsReturnActionGateFolderNW：" + IsReturnActionGateFolderNW.ToString());
                return DEFAULT_PATH;
            }
        }

        /// <summary>
        /// Unlike the picture parent, the Videos candidate is checked with Directory.Exists. A
        /// missing Videos directory falls through to the local application data folder, and any
        /// exception, including one from GetMyVideos, yields DEFAULT_PATH.
        /// </summary>
        public static String GetDefaultTransferMOVParentPath()
        {
            try
            {
                if (Directory.Exists(GetMyVideos()))
                {
                    return GetMyVideos();
                }
                else if (Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) != String.Empty)
                {
                    return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                }
                else
                {
                    return DEFAULT_PATH;
                }
            }
            catch
            {
                return DEFAULT_PATH;
            }
        }

        public static string GetDefaultTransferPath()
        {
            try
            {
                if (DefTransferFolderPath == 1)
                {
                    return Path.Combine(GetDefaultTransferParentPath(), DefDocFolderNm);
                }
                else if (DefTransferFolderPath == 2)
                {
                    return GetDefaultTransferParentPath();
                }
                else if (DefTransferFolderPath == 3)
                {
                    return HIVISUAL_TRANSFER_DEF_PATH;
                }
                else if (DefTransferFolderPath == 4)
                {
                    return Path.Combine(GetDefaultTransferParentPath(), DefPicFolderNm);
                }
                else if (DefTransferFolderPath == 5)
                {
                    return NEOPREMIUM_TRANSFER_DEF_PATH;
                }
                else
                {
                    LogWriter.WriteErr("GetDefaultTransferPath：オプションに想定外の値が設定されています。DefTransferFolderPath：" + DefTransferFolderPath.ToString());
                    return DEFAULT_PATH;
                }
            }
            catch
            {
                return DEFAULT_PATH;
            }
        }

        /// <summary>
        /// Returns LockFilePath exactly as stored, including an unexpanded placeholder such as
        /// %SureFile%. Only an empty value falls back to the transfer parent folder.
        /// </summary>
        public static string GetDefaultLockPath()
        {
            try
            {
                if (LockFilePath != string.Empty)
                {
                    return LockFilePath;
                }
                else
                {
                    return GetDefaultTransferParentPath();
                }
            }
            catch
            {
                return DEFAULT_PATH;
            }
        }

        /// <summary>
        /// Returns DefaultDocDirectory unless it has been emptied, for example by an empty
        /// DefSetting value in the registry. In that case it falls back to the transfer parent
        /// folder.
        /// </summary>
        public static string GetDefaultSettingPath()
        {
            try
            {
                if (DefaultDocDirectory != String.Empty)
                {
                    return DefaultDocDirectory;
                }
                else
                {
                    return GetDefaultTransferParentPath();
                }
            }
            catch
            {
                return DEFAULT_PATH;
            }
        }

        public static String GetDefaultTransferMOVPath()
        {
            try
            {
                if (DefTransferMovFolderPath == 1)
                {
                    return Path.Combine(GetDefaultTransferMOVParentPath(), DefMovFolderNm);
                }
                else if (DefTransferMovFolderPath == 2)
                {
                    return string.Empty;
                }
                else if (DefTransferMovFolderPath == 3)
                {
                    return NEOPREMIUM_TRANSFER_DEF_PATH;
                }
                else
                {
                    LogWriter.WriteErr("GetDefaultTransferMOVPath：オプションに想定外の値が設定されています。DefTransferMovFolderPath：" + DefTransferMovFolderPath.ToString());
                    return DEFAULT_PATH;
                }
            }
            catch
            {
                return DEFAULT_PATH;
            }
        }

        /// <summary>
        /// 転送完了済みファイルリストのパス
        /// </summary>
        /// <returns></returns>
        public static String GetTransferredFileListPath()
        {
            // The list file lives directly in DefaultDocDirectory, so changing DefSetting through
            // the registry moves it on the next LoadRegistory.
            return Path.Combine(DefaultDocDirectory, TRANSFERRED_LIST_FILE_NM);
        }

        public static String GetTransferredBackupFileListPath()
        {
            // Same location and base name as GetTransferredFileListPath, with the extension
            // replaced, so ...\captured.xml becomes ...\captured.bak.
            return Path.ChangeExtension(Path.Combine(DefaultDocDirectory, TRANSFERRED_LIST_FILE_NM), "bak");
        }

        /// <summary>
        /// Lockファイルの保存先
        /// </summary>
        /// <returns>lockファイルのパス：SureFileと同じ階層</returns>
        public static String GetLockFileFullPath()
        {
            // Joins the expanded directory that _CreateLockFilePath returned (VarLockFilePath),
            // where the Lock file is created, not the raw LockFilePath with its placeholders.
            return Path.Combine(VarLockFilePath, DefaultLockFileName);
        }

        /// <summary>
        /// Pauseファイルの保存先
        /// </summary>
        /// <returns>Pauseファイルのパス：SureFileと同じ階層</returns>
        public static String GetSettingFileFullPath()
        {
            // Always under DefaultDocDirectory, regardless of the directory that
            // _CreateSettingFilePath resolves and clears.
            return Path.Combine(DefaultDocDirectory, DefaultSettingFileName);
        }

        /// <summary>
        /// lockファイルの出力先パスを作成する
        /// </summary>
        /// <param name="LockFilePath"></param>
        /// <returns></returns>
        public static string _CreateLockFilePath(string LockFilePath)
        {
            string path = string.Empty;
            try
            {
                // An empty argument takes the else branch and falls back to DefaultDocDirectory
                // below; a null one throws and the catch returns the still-empty path.
                if (LockFilePath.StartsWith("%"))
                {
                    // Placeholders are tested in this order and only the first one found is
                    // replaced, keeping any text around it. For example, "%SureFile%\lock" with
                    // TransferFolderPath D:\Pics resolves to D:\Pics\lock.
                    if (LockFilePath.Contains("%SureFile%"))
                    {
                        path = LockFilePath.Replace("%SureFile%", TransferFolderPath);
                    }
                    else if (LockFilePath.Contains("%SureFileMovie%"))
                    {
                        // The movie placeholder resolves to the picture transfer folder unless a
                        // separate movie folder is enabled.
                        if (IsTransferMovFolder)
                        {
                            path = LockFilePath.Replace("%SureFileMovie%", TransferMovFolderPath);

                        }
                        else
                        {
                            path = LockFilePath.Replace("%SureFileMovie%", TransferFolderPath);
                        }
                    }
                    else if (LockFilePath.Contains("%SureFileSetting%"))
                    {
                        path = LockFilePath.Replace("%SureFileSetting%", DefaultDocDirectory);
                    }
                    else
                    {
                        // A value that starts with % but contains none of the three known
                        // placeholders is discarded entirely in favour of DefaultDocDirectory.
                        path = DefaultDocDirectory;
                    }
                }
                else
                {
                    path = LockFilePath;
                }
                // Covers a placeholder that expands to nothing, for example exactly "%SureFile%"
                // while TransferFolderPath is empty.
                if (path == string.Empty)
                {
                    path = DefaultDocDirectory;
                }
                // Creates the directory and any missing parents. An invalid or unreachable path
                // throws here and goes to the catch.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // Removes any Lock file already present, so the resolved directory is left without
                // one when the method returns.
                string txt = Path.Combine(path, DefaultLockFileName);
                if (File.Exists(txt))
                {
                    File.Delete(txt);
                }
                return path;
            }
            catch
            {
                // Logged only at debug level. The returned path is whatever had been built before
                // the failure, so a non-empty result does not guarantee that the directory exists
                // or that an old Lock file was removed.
                LogWriter.WriteDebug(string.Format("lockファイルの出力先パスが不正です。({0})", LockFilePath));
                return path;
            }
        }

        /// <summary>
        /// pauseファイルの出力先パスを作成する
        /// </summary>
        /// <param name="DefSettingPath"></param>
        /// <returns></returns>
        public static string _CreateSettingFilePath(string DefSettingPath)
        {
            string path = string.Empty;
            try
            {
                if (DefSettingPath.StartsWith("%"))
                {
                    if (DefSettingPath.Contains("%SureFile%"))
                    {
                        path = DefSettingPath.Replace("%SureFile%", TransferFolderPath);
                    }
                    else if (DefSettingPath.Contains("%SureFileMovie%"))
                    {
                        if (IsTransferMovFolder)
                        {
                            path = DefSettingPath.Replace("%SureFileMovie%", TransferMovFolderPath);
                        }
                        else
                        {
                            path = DefSettingPath.Replace("%SureFileMovie%", TransferFolderPath);
                        }
                    }
                    else if (DefSettingPath.Contains("%SureFileSetting%"))
                    {
                        path = DefSettingPath.Replace("%SureFileSetting%", DefaultDocDirectory);
                    }
                    else
                    {
                        path = DefaultDocDirectory;
                    }
                }
                else
                {
                    path = DefSettingPath;
                }
                if (path == string.Empty)
                {
                    // Recomputed from the current DefDocFolderNm, so it can differ from
                    // DefaultDocDirectory when either has been changed from the registry.
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), DefDocFolderNm);
                }
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // Deletes a Pause file left in the resolved directory, so the directory starts
                // without one.
                string txt = System.IO.Path.Combine(path, DefaultSettingFileName);
                if (File.Exists(txt))
                {
                    File.Delete(txt);
                }
                return path;
            }
            catch
            {
                // Logs the original argument, then throws a plain Exception that carries neither a
                // message nor the original exception. Callers must catch it and can learn the
                // cause only from the log.
                LogWriter.WriteDebug(string.Format("pauseファイルの出力先パスが不正です。({0})", DefSettingPath));
                throw new Exception();
            }
        }

        /// <summary>
        /// レジストリに保存
        /// </summary>
        public static void SaveRegistry()
        {
            // Writes every setting as a string. Any exception ends the sequence silently, so
            // values written before the failure are stored and later ones are not.
            try
            {
                if (RegConfigSubKey == String.Empty) return;
                // bool.ToString gives "True" or "False", which bool.Parse in LoadRegistory reads
                // back. These value names are the contract shared with LoadRegistory and
                // ImportSettingFile, and several differ from the field names, for example
                // DesktopNotice for IsDesktopNotice.
                RegistryIO.SetValue(RegConfigSubKey, "DesktopNotice", IsDesktopNotice.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "InitialStart", IsInitialStart.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "MonitorRemovableDisk", IsMonitorRemovableDisk.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "FormatedMediaOnly", IsFormatedMediaOnly.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "TransferMode", TransferMode.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "MonitorFolder", IsMonitorFolder.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "MonitoringFolderPath", MonitoringFolderPath);
                RegistryIO.SetValue(RegConfigSubKey, "TransferFolderPath", TransferFolderPath);
                RegistryIO.SetValue(RegConfigSubKey, "TransferMovFolder", IsTransferMovFolder.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "TransferMovFolderPath", TransferMovFolderPath);
                RegistryIO.SetValue(RegConfigSubKey, "RemoveOrigin", IsRemoveOrigin.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "NoTransInfoImage", IsNoTransInfoImage.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "IsPaddingZero", IsPaddingZero.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "PaddingDigit", PaddingDigit);
                RegistryIO.SetValue(RegConfigSubKey, "IsXMLExport", IsXMLExport.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "IsSerialNoDivide", IsSerialNoDivide.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "IsInFilesMax1000", IsInFilesMax1000.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "IsDuplicateCaptureCheckEnable", IsDuplicateCaptureCheckEnable.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "IsFolderNmWithoutPatientNm", IsFolderNmWithoutPatientNm.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "SaveDatetimeSubFolder", IsSaveDatetimeSubFolder.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "IsNotTransMIF", IsNotTransMIF.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "IsNotTransNoIDPic", IsNotTransNoIDPic.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "RemovePersonalInfo", RemovePersonalInfo.ToString());
                // Stored as the enum's integer value, so a rename in LogWriter.OutputLevel does
                // not change stored data, but a renumbering does.
                RegistryIO.SetValue(RegConfigSubKey, "LogLevel", ((int)LogLevel).ToString());
                RegistryIO.SetValue(RegConfigSubKey, "DttmFormat", DttmFormat);
                // The list is joined with commas, so ["a","b"] is stored as "a,b" and
                // String2AnnounceIdList splits it back.
                RegistryIO.SetValue(RegConfigSubKey, "AnnounceId", AnnounceIdList2String(AnnounceIdList));
                RegistryIO.SetValue(RegConfigSubKey, "DefLog", DefaultLogDirectory);
                RegistryIO.SetValue(RegConfigSubKey, "DefTmp", DefaultTmpDirectory);
                RegistryIO.SetValue(RegConfigSubKey, "DefImp", DefaultImpDirectory);
                RegistryIO.SetValue(RegConfigSubKey, "AutoEject", IsAutoEject.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "FolderCheckInterval", FolderCheckInterval);
                RegistryIO.SetValue(RegConfigSubKey, "FileDetectionWaitTime", FileDetectionWaitTime);
                RegistryIO.SetValue(RegConfigSubKey, "FirstStartDelayTime", FirstStartDelayTime);
                // Stores the raw text, so a placeholder such as %SureFile% stays unexpanded in the
                // registry.
                RegistryIO.SetValue(RegConfigSubKey, "LockFilePath", LockFilePath);
                RegistryIO.SetValue(RegConfigSubKey, "IsLockFile", IsLockFile.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "LockFileCheckInterval", LockFileCheckInterval);
                RegistryIO.SetValue(RegConfigSubKey, "LogFileKeepDays", LogFileKeepDays);
                RegistryIO.SetValue(RegConfigSubKey, "MoveToTrash", MoveToTrash.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "FormatedFileCheckInterval", FormatedFileCheckInterval);
                RegistryIO.SetValue(RegConfigSubKey, "FormatedFileCheckTimes", FormatedFileCheckTimes);
                // Saved under the name DefSetting. LoadRegistory reads that name back into
                // DefaultDocDirectory, and Trace prints the same label.
                RegistryIO.SetValue(RegConfigSubKey, "DefSetting", DefaultDocDirectory);
                RegistryIO.SetValue(RegConfigSubKey, "SystemNm_jp", SystemNm_jp);
                RegistryIO.SetValue(RegConfigSubKey, "SystemNm_en", SystemNm_en);
                RegistryIO.SetValue(RegConfigSubKey, "TransferFileNm", TransferFileNm.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "IsUseComboboxTransferFolder", IsUseComboboxTransferFolder.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "TransferForHiVisual", TransferForHiVisual.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "TransferMovAddSubFolder", TransferMovAddSubFolder.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "DuplicateNumbering", DuplicateNumbering.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "IsDrawingFlgCheck", IsDrawingFlgCheck.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "IsCreateDefTransferFolder", IsCreateDefTransferFolder.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "IsReturnActionGateFolderNW", IsReturnActionGateFolderNW.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "DefTransferFolderPath", DefTransferFolderPath.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "DefTransferMovFolderPath", DefTransferMovFolderPath.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "IsCreateDefTransferMovFolder", IsCreateDefTransferMovFolder.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "IsTransferPathHasPatientInfo", IsTransferPathHasPatientInfo.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "AppAnnounceCheckURL_EN", AppAnnounceCheckURL_EN);
                RegistryIO.SetValue(RegConfigSubKey, "AppAnnounceCheckURL_JP", AppAnnounceCheckURL_JP);
                RegistryIO.SetValue(RegConfigSubKey, "AppUpdateCheckURL", AppUpdateCheckURL);
                RegistryIO.SetValue(RegConfigSubKey, "DefDocFolderNm", DefDocFolderNm);
                RegistryIO.SetValue(RegConfigSubKey, "DefMovFolderNm", DefMovFolderNm);
                RegistryIO.SetValue(RegConfigSubKey, "DefMovSubFolder", DefMovSubFolder);
                RegistryIO.SetValue(RegConfigSubKey, "DefPicFolderNm", DefPicFolderNm);
                RegistryIO.SetValue(RegConfigSubKey, "DefTransFolderNW", DefTransFolderNW);
                RegistryIO.SetValue(RegConfigSubKey, "HIVISUAL_TRANSFER_DEF_PATH", HIVISUAL_TRANSFER_DEF_PATH);
                RegistryIO.SetValue(RegConfigSubKey, "NEOPREMIUM_TRANSFER_DEF_PATH", NEOPREMIUM_TRANSFER_DEF_PATH);
                // DisplayConfig's visibility and enabled flags are persisted in the same subkey
                // alongside the transfer settings and read back by LoadRegistory.
                RegistryIO.SetValue(RegConfigSubKey, "Visible_cboTransferFolder", DisplayConfig.Visible_cboTransferFolder.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Visible_cboTransferMovFolder", DisplayConfig.Visible_cboTransferMovFolder.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Visible_btnImport", DisplayConfig.Visible_btnImport.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Visible_btnExport", DisplayConfig.Visible_btnExport.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Visible_btnDetailSet", DisplayConfig.Visible_btnDetailSet.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkMonitorRemovableDisk", DisplayConfig.Enabled_chkMonitorRemovableDisk.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkTransferMovFolder", DisplayConfig.Enabled_chkTransferMovFolder.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkNotransInfoImage", DisplayConfig.Enabled_chkNotransInfoImage.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkSaveDatetimeSubFolder", DisplayConfig.Enabled_chkSaveDatetimeSubFolder.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkInitialStart", DisplayConfig.Enabled_chkInitialStart.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkSerialNoDivide", DisplayConfig.Enabled_chkSerialNoDivide.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkInFilesMax1000", DisplayConfig.Enabled_chkInFilesMax1000.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkDuplicateCaptureCheckEnable", DisplayConfig.Enabled_chkDuplicateCaptureCheckEnable.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkFolderNmWithoutPatientNm", DisplayConfig.Enabled_chkFolderNmWithoutPatientNm.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkNotTransNoIDPic", DisplayConfig.Enabled_chkNotTransNoIDPic.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Visible_MenuItemUpdate", DisplayConfig.Visible_MenuItemUpdate.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Visible_MenuRemoteSupport", DisplayConfig.Visible_MenuRemoteSupport.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_pnlTransfer", DisplayConfig.Enabled_pnlTransfer.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_pnlTransferMovFolder", DisplayConfig.Enabled_pnlTransferMovFolder.ToString());
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_pnlDttmFormat", DisplayConfig.Enabled_pnlDttmFormat.ToString());
            }
            catch { }
        }

        /// <summary>
        /// Reads each value with the field's current value as the default and assigns it back. Any
        /// exception, such as bool.Parse or int.Parse rejecting stored text, stops the load at that
        /// line. Fields above it keep the loaded values and fields below keep what they held
        /// before.
        /// </summary>
        public static void LoadRegistory()
        {
            try
            {
                if (RegConfigSubKey == String.Empty) return;
                // bool.Parse ignores case and surrounding whitespace but accepts only true or
                // false. A value such as "1" throws a FormatException, which the first handler
                // logs.
                IsDesktopNotice = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "DesktopNotice", IsDesktopNotice.ToString()));
                IsInitialStart = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "InitialStart", IsInitialStart.ToString()));
                IsMonitorRemovableDisk = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "MonitorRemovableDisk", IsMonitorRemovableDisk.ToString()));
                IsFormatedMediaOnly = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "FormatedMediaOnly", IsFormatedMediaOnly.ToString()));
                // Text that is neither "Auto" nor "Manual" (the match is case-sensitive) becomes
                // Auto, not the Manual initial value.
                TransferMode = GetTransferMode(RegistryIO.GetValue(RegConfigSubKey, "TransferMode", TransferMode.ToString()));

                MonitoringFolderPath = RegistryIO.GetValue(RegConfigSubKey, "MonitoringFolderPath", MonitoringFolderPath);
                // MonitorFolder is honoured only when a monitoring folder path is present; with no
                // path, monitoring is switched off regardless of the stored flag.
                if (!String.IsNullOrEmpty(MonitoringFolderPath))
                {
                    IsMonitorFolder = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "MonitorFolder", IsMonitorFolder.ToString()));
                }
                else
                {
                    IsMonitorFolder = false;
                }

                IsTransferMovFolder = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "TransferMovFolder", IsTransferMovFolder.ToString()));
                IsRemoveOrigin = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "RemoveOrigin", IsRemoveOrigin.ToString()));
                IsNoTransInfoImage = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "NoTransInfoImage", IsNoTransInfoImage.ToString()));
                IsPaddingZero = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "IsPaddingZero", IsPaddingZero.ToString()));
                PaddingDigit = RegistryIO.GetValue(RegConfigSubKey, "PaddingDigit", PaddingDigit);
                IsXMLExport = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "IsXMLExport", IsXMLExport.ToString()));
                IsSerialNoDivide = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "IsSerialNoDivide", IsSerialNoDivide.ToString()));
                IsInFilesMax1000 = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "IsInFilesMax1000", IsInFilesMax1000.ToString()));
                IsDuplicateCaptureCheckEnable = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "IsDuplicateCaptureCheckEnable", IsDuplicateCaptureCheckEnable.ToString()));
                IsFolderNmWithoutPatientNm = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "IsFolderNmWithoutPatientNm", IsFolderNmWithoutPatientNm.ToString()));
                IsSaveDatetimeSubFolder = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "SaveDatetimeSubFolder", IsSaveDatetimeSubFolder.ToString()));
                IsNotTransMIF = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "IsNotTransMIF", IsNotTransMIF.ToString()));
                IsNotTransNoIDPic = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "IsNotTransNoIDPic", IsNotTransNoIDPic.ToString()));
                RemovePersonalInfo = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "RemovePersonalInfo", RemovePersonalInfo.ToString()));
                // A non-numeric value throws before validation. A numeric value outside the enum,
                // for example 99, is logged and replaced with Debug instead of aborting the load.
                int level = int.Parse(RegistryIO.GetValue(RegConfigSubKey, "LogLevel", ((int)LogLevel).ToString()));

                // 数値がEnumに定義されているかチェック
                if (Enum.IsDefined(typeof(LogWriter.OutputLevel), level))
                {
                    LogLevel = (LogWriter.OutputLevel)level;
                }
                else
                {
                    LogWriter.WriteErr($"エラー: 無効なログレベルの数値です: {level}");
                    LogLevel = LogWriter.OutputLevel.Debug;
                }

                DttmFormat = RegistryIO.GetValue(RegConfigSubKey, "DttmFormat", DttmFormat);
                // The default is an empty string rather than the current list, so a missing value
                // clears AnnounceIdList to an empty list.
                AnnounceIdList = String2AnnounceIdList(RegistryIO.GetValue(RegConfigSubKey, "AnnounceId", string.Empty));
                // These directories are loaded independently of DefSetting, which is read a few
                // lines below. Changing DefaultDocDirectory does not move the log, temp or import
                // folders.
                DefaultLogDirectory = RegistryIO.GetValue(RegConfigSubKey, "DefLog", DefaultLogDirectory);
                DefaultTmpDirectory = RegistryIO.GetValue(RegConfigSubKey, "DefTmp", DefaultTmpDirectory);
                DefaultImpDirectory = RegistryIO.GetValue(RegConfigSubKey, "DefImp", DefaultImpDirectory);
                IsAutoEject = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "AutoEject", IsAutoEject.ToString()));
                FolderCheckInterval = RegistryIO.GetValue(RegConfigSubKey, "FolderCheckInterval", FolderCheckInterval);
                FileDetectionWaitTime = RegistryIO.GetValue(RegConfigSubKey, "FileDetectionWaitTime", FileDetectionWaitTime);
                FirstStartDelayTime = RegistryIO.GetValue(RegConfigSubKey, "FirstStartDelayTime", FirstStartDelayTime);
                LockFilePath = RegistryIO.GetValue(RegConfigSubKey, "LockFilePath", LockFilePath);
                IsLockFile = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "IsLockFile", IsLockFile.ToString()));
                LockFileCheckInterval = RegistryIO.GetValue(RegConfigSubKey, "LockFileCheckInterval", LockFileCheckInterval);
                LogFileKeepDays = RegistryIO.GetValue(RegConfigSubKey, "LogFileKeepDays", LogFileKeepDays);
                MoveToTrash = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "MoveToTrash", MoveToTrash.ToString()));
                FormatedFileCheckInterval = RegistryIO.GetValue(RegConfigSubKey, "FormatedFileCheckInterval", FormatedFileCheckInterval);
                FormatedFileCheckTimes = RegistryIO.GetValue(RegConfigSubKey, "FormatedFileCheckTimes", FormatedFileCheckTimes);
                DefaultDocDirectory = RegistryIO.GetValue(RegConfigSubKey, "DefSetting", DefaultDocDirectory);
                SystemNm_jp = RegistryIO.GetValue(RegConfigSubKey, "SystemNm_jp", SystemNm_jp);
                SystemNm_en = RegistryIO.GetValue(RegConfigSubKey, "SystemNm_en", SystemNm_en);
                // int.Parse rejects empty or non-integer text with a FormatException, which stops
                // the rest of the load, including the transfer paths and display flags below.
                TransferFileNm = int.Parse(RegistryIO.GetValue(RegConfigSubKey, "TransferFileNm", TransferFileNm.ToString()));
                IsUseComboboxTransferFolder = int.Parse(RegistryIO.GetValue(RegConfigSubKey, "IsUseComboboxTransferFolder", IsUseComboboxTransferFolder.ToString()));
                TransferForHiVisual = int.Parse(RegistryIO.GetValue(RegConfigSubKey, "TransferForHiVisual", TransferForHiVisual.ToString()));
                TransferMovAddSubFolder = int.Parse(RegistryIO.GetValue(RegConfigSubKey, "TransferMovAddSubFolder", TransferMovAddSubFolder.ToString()));
                DuplicateNumbering = int.Parse(RegistryIO.GetValue(RegConfigSubKey, "DuplicateNumbering", DuplicateNumbering.ToString()));
                IsDrawingFlgCheck = int.Parse(RegistryIO.GetValue(RegConfigSubKey, "IsDrawingFlgCheck", IsDrawingFlgCheck.ToString()));
                IsCreateDefTransferFolder = int.Parse(RegistryIO.GetValue(RegConfigSubKey, "IsCreateDefTransferFolder", IsCreateDefTransferFolder.ToString()));
                IsReturnActionGateFolderNW = int.Parse(RegistryIO.GetValue(RegConfigSubKey, "IsReturnActionGateFolderNW", IsReturnActionGateFolderNW.ToString()));
                DefTransferFolderPath = int.Parse(RegistryIO.GetValue(RegConfigSubKey, "DefTransferFolderPath", DefTransferFolderPath.ToString()));
                DefTransferMovFolderPath = int.Parse(RegistryIO.GetValue(RegConfigSubKey, "DefTransferMovFolderPath", DefTransferMovFolderPath.ToString()));
                IsCreateDefTransferMovFolder = int.Parse(RegistryIO.GetValue(RegConfigSubKey, "IsCreateDefTransferMovFolder", IsCreateDefTransferMovFolder.ToString()));
                IsTransferPathHasPatientInfo = int.Parse(RegistryIO.GetValue(RegConfigSubKey, "IsTransferPathHasPatientInfo", IsTransferPathHasPatientInfo.ToString()));
                AppAnnounceCheckURL_EN = RegistryIO.GetValue(RegConfigSubKey, "AppAnnounceCheckURL_EN", AppAnnounceCheckURL_EN);
                AppAnnounceCheckURL_JP = RegistryIO.GetValue(RegConfigSubKey, "AppAnnounceCheckURL_JP", AppAnnounceCheckURL_JP);
                AppUpdateCheckURL = RegistryIO.GetValue(RegConfigSubKey, "AppUpdateCheckURL", AppUpdateCheckURL);
                // Folder names and configured paths are loaded before the transfer paths because
                // GetDefaultTransferPath and GetDefaultTransferMOVPath read them, together with
                // the mode codes above, to build the defaults.
                DefDocFolderNm = RegistryIO.GetValue(RegConfigSubKey, "DefDocFolderNm", DefDocFolderNm);
                DefMovFolderNm = RegistryIO.GetValue(RegConfigSubKey, "DefMovFolderNm", DefMovFolderNm);
                DefMovSubFolder = RegistryIO.GetValue(RegConfigSubKey, "DefMovSubFolder", DefMovSubFolder);
                DefPicFolderNm = RegistryIO.GetValue(RegConfigSubKey, "DefPicFolderNm", DefPicFolderNm);
                DefTransFolderNW = RegistryIO.GetValue(RegConfigSubKey, "DefTransFolderNW", DefTransFolderNW);
                HIVISUAL_TRANSFER_DEF_PATH = RegistryIO.GetValue(RegConfigSubKey, "HIVISUAL_TRANSFER_DEF_PATH", HIVISUAL_TRANSFER_DEF_PATH);
                NEOPREMIUM_TRANSFER_DEF_PATH = RegistryIO.GetValue(RegConfigSubKey, "NEOPREMIUM_TRANSFER_DEF_PATH", NEOPREMIUM_TRANSFER_DEF_PATH);

                // The default argument is evaluated on every call, even when a value is stored.
                // This runs GetDefaultTransferParentPath, which in mode 2 reassigns
                // DefaultTransFolderNW and with an invalid mode writes an error log entry.
                TransferFolderPath = RegistryIO.GetValue(RegConfigSubKey, "TransferFolderPath", GetDefaultTransferPath());
                TransferMovFolderPath = RegistryIO.GetValue(RegConfigSubKey, "TransferMovFolderPath", GetDefaultTransferMOVPath());

                // The display flags load last, so any parse failure above leaves them at their
                // previous values.
                DisplayConfig.Visible_cboTransferFolder = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Visible_cboTransferFolder", DisplayConfig.Visible_cboTransferFolder.ToString()));
                DisplayConfig.Visible_cboTransferMovFolder = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Visible_cboTransferMovFolder", DisplayConfig.Visible_cboTransferMovFolder.ToString()));
                DisplayConfig.Visible_btnImport = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Visible_btnImport", DisplayConfig.Visible_btnImport.ToString()));
                DisplayConfig.Visible_btnExport = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Visible_btnExport", DisplayConfig.Visible_btnExport.ToString()));
                DisplayConfig.Visible_btnDetailSet = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Visible_btnDetailSet", DisplayConfig.Visible_btnDetailSet.ToString()));
                DisplayConfig.Enabled_chkMonitorRemovableDisk = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Enabled_chkMonitorRemovableDisk", DisplayConfig.Enabled_chkMonitorRemovableDisk.ToString()));
                DisplayConfig.Enabled_chkTransferMovFolder = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Enabled_chkTransferMovFolder", DisplayConfig.Enabled_chkTransferMovFolder.ToString()));
                DisplayConfig.Enabled_chkNotransInfoImage = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Enabled_chkNotransInfoImage", DisplayConfig.Enabled_chkNotransInfoImage.ToString()));
                DisplayConfig.Enabled_chkSaveDatetimeSubFolder = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Enabled_chkSaveDatetimeSubFolder", DisplayConfig.Enabled_chkSaveDatetimeSubFolder.ToString()));
                DisplayConfig.Enabled_chkInitialStart = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Enabled_chkInitialStart", DisplayConfig.Enabled_chkInitialStart.ToString()));
                DisplayConfig.Enabled_chkSerialNoDivide = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Enabled_chkSerialNoDivide", DisplayConfig.Enabled_chkSerialNoDivide.ToString()));
                DisplayConfig.Enabled_chkInFilesMax1000 = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Enabled_chkInFilesMax1000", DisplayConfig.Enabled_chkInFilesMax1000.ToString()));
                DisplayConfig.Enabled_chkDuplicateCaptureCheckEnable = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Enabled_chkDuplicateCaptureCheckEnable", DisplayConfig.Enabled_chkDuplicateCaptureCheckEnable.ToString()));
                DisplayConfig.Enabled_chkFolderNmWithoutPatientNm = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Enabled_chkFolderNmWithoutPatientNm", DisplayConfig.Enabled_chkFolderNmWithoutPatientNm.ToString()));
                DisplayConfig.Enabled_chkNotTransNoIDPic = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Enabled_chkNotTransNoIDPic", DisplayConfig.Enabled_chkNotTransNoIDPic.ToString()));
                DisplayConfig.Visible_MenuItemUpdate = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Visible_MenuItemUpdate", DisplayConfig.Visible_MenuItemUpdate.ToString()));
                DisplayConfig.Visible_MenuRemoteSupport = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Visible_MenuRemoteSupport", DisplayConfig.Visible_MenuRemoteSupport.ToString()));
                DisplayConfig.Enabled_pnlTransfer = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Enabled_pnlTransfer", DisplayConfig.Enabled_pnlTransfer.ToString()));
                DisplayConfig.Enabled_pnlTransferMovFolder = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Enabled_pnlTransferMovFolder", DisplayConfig.Enabled_pnlTransferMovFolder.ToString()));
                DisplayConfig.Enabled_pnlDttmFormat = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "Enabled_pnlDttmFormat", DisplayConfig.Enabled_pnlDttmFormat.ToString()));
            }
            catch (FormatException ex)
            {
                // Logs the failure and returns normally. The caller receives no indication of
                // which setting failed or that later settings were not loaded.
                LogWriter.WriteErr("LoadRegistory:設定値ロード処理パースエラー");
                LogWriter.WriteErr(ex.Message);
            }
            catch (Exception ex)
            {
                LogWriter.WriteErr("LoadRegistory:設定値ロード処理エラー");
                LogWriter.WriteErr(ex.Message);
            }
        }

        /// <summary>
        /// Produces one "name = value" line per setting, separated by "\n", in the same textual
        /// form the registry uses. LogLevel appears as its integer and DefaultDocDirectory under
        /// the label DefSetting. The result is only returned, and the last line has no trailing
        /// newline.
        /// </summary>
        public static String Trace()
        {
            return "IsDesktopNotice              = " + IsDesktopNotice.ToString() + "\n" +
            "IsInitialStart               = " + IsInitialStart.ToString() + "\n" +
            "IsMonitorRemovableDisk       = " + IsMonitorRemovableDisk.ToString() + "\n" +
            "IsFormatedMediaOnly          = " + IsFormatedMediaOnly.ToString() + "\n" +
            "TransferMode                 = " + TransferMode.ToString() + "\n" +
            "IsMonitorFolder              = " + IsMonitorFolder.ToString() + "\n" +
            "MonitoringFolderPath         = " + MonitoringFolderPath + "\n" +
            "TransferFolderPath           = " + TransferFolderPath + "\n" +
            "IsTransferMovFolder          = " + IsTransferMovFolder.ToString() + "\n" +
            "TransferMovFolderPath        = " + TransferMovFolderPath + "\n" +
            "IsRemoveOrigin               = " + IsRemoveOrigin.ToString() + "\n" +
            "IsNoTransInfoImage           = " + IsNoTransInfoImage.ToString() + "\n" +
            "IsPaddingZero                = " + IsPaddingZero.ToString() + "\n" +
            "PaddingDigit                 = " + PaddingDigit + "\n" +
            "IsXMLExport                  = " + IsXMLExport.ToString() + "\n" +
            "IsSerialNoDivide             = " + IsSerialNoDivide.ToString() + "\n" +
            "IsInFilesMax1000             = " + IsInFilesMax1000.ToString() + "\n" +
            "IsDuplicateCaptureCheckEnable= " + IsDuplicateCaptureCheckEnable.ToString() + "\n" +
            "IsFolderNmWithoutPatientNm   = " + IsFolderNmWithoutPatientNm.ToString() + "\n" +
            "IsSaveDatetimeSubFolder      = " + IsSaveDatetimeSubFolder.ToString() + "\n" +
            "IsNotTransMIF                = " + IsNotTransMIF.ToString() + "\n" +
            "IsNotTransNoIDPic            = " + IsNotTransNoIDPic.ToString() + "\n" +
            "RemovePersonalInfo           = " + RemovePersonalInfo.ToString() + "\n" +
            "LogLevel                     = " + ((int)LogLevel).ToString() + "\n" +
            "DttmFormat                   = " + DttmFormat + "\n" +
            "AnnounceId                   = " + AnnounceIdList2String(AnnounceIdList) + "\n" +
            "DefLog                       = " + DefaultLogDirectory + "\n" +
            "DefTmp                       = " + DefaultTmpDirectory + "\n" +
            "DefImp                       = " + DefaultImpDirectory + "\n" +
            "IsAutoEject                  = " + IsAutoEject.ToString() + "\n" +
            "FolderCheckInterval          = " + FolderCheckInterval + "\n" +
            "FileDetectionWaitTime        = " + FileDetectionWaitTime + "\n" +
            "FirstStartDelayTime          = " + FirstStartDelayTime + "\n" +
            "LockFilePath                 = " + LockFilePath + "\n" +
            "IsLockFile                   = " + IsLockFile.ToString() + "\n" +
            "LockFileCheckInterval        = " + LockFileCheckInterval + "\n" +
            "LogFileKeepDays              = " + LogFileKeepDays + "\n" +
            "MoveToTrash                  = " + MoveToTrash.ToString() + "\n" +
            "FormatedFileCheckInterval    = " + FormatedFileCheckInterval + "\n" +
            "FormatedFileCheckTimes       = " + FormatedFileCheckTimes + "\n" +
            "DefSetting                   = " + DefaultDocDirectory + "\n" +
            "SystemNm_jp                          = " + SystemNm_jp + "\n" +
            "SystemNm_en                          = " + SystemNm_en + "\n" +
            "TransferFileNm                       = " + TransferFileNm.ToString() + "\n" +
            "IsUseComboboxTransferFolder            = " + IsUseComboboxTransferFolder.ToString() + "\n" +
            "TransferForHiVisual                    = " + TransferForHiVisual.ToString() + "\n" +
            "TransferMovAddSubFolder                = " + TransferMovAddSubFolder.ToString() + "\n" +
            "DuplicateNumbering                     = " + DuplicateNumbering.ToString() + "\n" +
            "IsDrawingFlgCheck                = " + IsDrawingFlgCheck.ToString() + "\n" +
            "IsCreateDefTransferFolder         = " + IsCreateDefTransferFolder.ToString() + "\n" +
            "IsReturnActionGateFolderNW             = " + IsReturnActionGateFolderNW.ToString() + "\n" +
            "DefTransferFolderPath             = " + DefTransferFolderPath.ToString() + "\n" +
            "DefTransferMovFolderPath          = " + DefTransferMovFolderPath.ToString() + "\n" +
            "IsCreateDefTransferMovFolder      = " + IsCreateDefTransferMovFolder.ToString() + "\n" +
            "IsTransferPathHasPatientInfo            = " + IsTransferPathHasPatientInfo.ToString() + "\n" +
            "AppAnnounceCheckURL_EN                 = " + AppAnnounceCheckURL_EN + "\n" +
            "AppAnnounceCheckURL_JP                 = " + AppAnnounceCheckURL_JP + "\n" +
            "AppUpdateCheckURL                      = " + AppUpdateCheckURL + "\n" +
            "DefDocFolderNm                   = " + DefDocFolderNm + "\n" +
            "DefMovFolderNm                 = " + DefMovFolderNm + "\n" +
            "DefMovSubFolder                  = " + DefMovSubFolder + "\n" +
            "DefPicFolderNm                   = " + DefPicFolderNm + "\n" +
            "DefTransFolderNW                       = " + DefTransFolderNW + "\n" +
            "HIVISUAL_TRANSFER_DEF_PATH             = " + HIVISUAL_TRANSFER_DEF_PATH + "\n" +
            "NEOPREMIUM_TRANSFER_DEF_PATH           = " + NEOPREMIUM_TRANSFER_DEF_PATH + "\n" +
            "Visible_cboTransferFolder               = " + DisplayConfig.Visible_cboTransferFolder.ToString() + "\n" +
            "Visible_cboTransferMovFolder            = " + DisplayConfig.Visible_cboTransferMovFolder.ToString() + "\n" +
            "Visible_btnImport                       = " + DisplayConfig.Visible_btnImport.ToString() + "\n" +
            "Visible_btnExport                       = " + DisplayConfig.Visible_btnExport.ToString() + "\n" +
            "Visible_btnDetailSet                    = " + DisplayConfig.Visible_btnDetailSet.ToString() + "\n" +
            "Enabled_chkMonitorRemovableDisk         = " + DisplayConfig.Enabled_chkMonitorRemovableDisk.ToString() + "\n" +
            "Enabled_chkTransferMovFolder            = " + DisplayConfig.Enabled_chkTransferMovFolder.ToString() + "\n" +
            "Enabled_chkNotransInfoImage             = " + DisplayConfig.Enabled_chkNotransInfoImage.ToString() + "\n" +
            "Enabled_chkSaveDatetimeSubFolder        = " + DisplayConfig.Enabled_chkSaveDatetimeSubFolder.ToString() + "\n" +
            "Enabled_chkInitialStart                 = " + DisplayConfig.Enabled_chkInitialStart.ToString() + "\n" +
            "Enabled_chkSerialNoDivide                = " + DisplayConfig.Enabled_chkSerialNoDivide.ToString() + "\n" +
            "Enabled_chkInFilesMax1000                = " + DisplayConfig.Enabled_chkInFilesMax1000.ToString() + "\n" +
            "Enabled_chkDuplicateCaptureCheckEnable   = " + DisplayConfig.Enabled_chkDuplicateCaptureCheckEnable.ToString() + "\n" +
            "Enabled_chkFolderNmWithoutPatientNm      = " + DisplayConfig.Enabled_chkFolderNmWithoutPatientNm.ToString() + "\n" +
            "Enabled_chkNotTransNoIDPic               = " + DisplayConfig.Enabled_chkNotTransNoIDPic.ToString() + "\n" +
            "Visible_MenuItemUpdate                   = " + DisplayConfig.Visible_MenuItemUpdate.ToString() + "\n" +
            "Visible_MenuRemoteSupport                = " + DisplayConfig.Visible_MenuRemoteSupport.ToString() + "\n" +
            "Enabled_pnlTransfer                       = " + DisplayConfig.Enabled_pnlTransfer.ToString() + "\n" +
            "Enabled_pnlTransferMovFolder               = " + DisplayConfig.Enabled_pnlTransferMovFolder.ToString() + "\n" +
            "Enabled_pnlDttmFormat                 = " + DisplayConfig.Enabled_pnlDttmFormat.ToString();
        }

        #endregion

        #region Enum
        /// <summary>
        /// Matches the exact, case-sensitive enum names that SaveRegistry writes. Any other text,
        /// including null or "auto", maps to Auto.
        /// </summary>
        public static TransferModeEnum GetTransferMode(string transferModeValue)
        {
            switch (transferModeValue)
            {
                case "Auto":
                    return TransferModeEnum.Auto;
                case "Manual":
                    return TransferModeEnum.Manual;
                default:
                    return TransferModeEnum.Auto;
            }
        }

        #endregion

        #region HIvision Internal Process
        /// <summary>
        /// Copies the entries into an array and joins them with commas, so ["a","b"] becomes "a,b"
        /// and an empty list becomes an empty string. A null list throws inside the try and also
        /// yields an empty string.
        /// </summary>
        public static string AnnounceIdList2String(List<string> list)
        {
            try
            {
                int count = 0;
                string[] values = new string[list.Count];
                foreach (string announceId in list)
                {
                    values[count++] = announceId;
                }
                return string.Join(",", values);
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Splits on commas and drops empty pieces, so "a,,b" becomes [a, b] and an empty string
        /// becomes an empty list. A null argument throws inside the try and yields an empty list.
        /// </summary>
        public static List<string> String2AnnounceIdList(string list)
        {
            try
            {
                string[] strList = list.Split(',');
                List<string> lists = new List<string>();
                foreach (string s in strList)
                {
                    if (s != string.Empty)
                    {
                        lists.Add(s);
                    }
                }
                return lists;
            }
            catch
            {
                return new List<string>();
            }
        }
        public static string GetMyVideos()
        {
            string strMydocuments = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // If the Documents path contains no backslash, for example when it is empty,
            // LastIndexOf returns -1 and Remove throws ArgumentOutOfRangeException.
            // GetDefaultTransferMOVParentPath catches this and falls back to DEFAULT_PATH.
            return strMydocuments.Remove(strMydocuments.LastIndexOf(@"\")) + @"\Videos\";
        }
        /// <summary>
        /// Sends a file to the Recycle Bin only when its path contains the import directory and
        /// MoveToTrash is set. Otherwise, and on any error, it does nothing and does not report the
        /// outcome.
        /// </summary>
        public static void MoveImageInImportToTrush(string path)
        {
            try
            {
                // This is a case-sensitive substring test, not a path-prefix comparison. A path
                // that contains the import directory text anywhere qualifies, and one that differs
                // only in letter case does not.
                if (path.Contains(DefaultImpDirectory))
                {
                    if (MoveToTrash)
                    {
                        // UIOption.AllDialogs shows the shell's progress and confirmation dialogs.
                        // The exception raised when the user cancels is swallowed like any other,
                        // so the file may still be in place afterwards.
                        Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(path, Microsoft.VisualBasic.FileIO.UIOption.AllDialogs, Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns true only when every registry write succeeds. For each setting it stores the
        /// file's value when that value is non-empty, and otherwise the current in-memory value, so
        /// an empty or missing element keeps the current setting. Only the mode codes and folder
        /// names are read back into fields here; the rest take effect in memory when LoadRegistory
        /// runs.
        /// </summary>
        public static bool ImportSettingFile(string filePath)
        {
            try
            {
                SureFileSetting objConfig;
                Serializer objSerializer = new Serializer();
                // If deserialization produces null, the first property access below throws
                // NullReferenceException, which the first handler reports as a malformed XML file.
                objConfig = objSerializer.XmlFileToSerialize<SureFileSetting>(filePath);
                // Values are written as text without validation. A value that bool.Parse or
                // int.Parse later rejects is accepted here and only fails in LoadRegistory's
                // FormatException handler.
                RegistryIO.SetValue(RegConfigSubKey, "DesktopNotice", string.IsNullOrEmpty(objConfig.DesktopNotice) ? IsDesktopNotice.ToString() : objConfig.DesktopNotice);
                RegistryIO.SetValue(RegConfigSubKey, "InitialStart", string.IsNullOrEmpty(objConfig.InitialStart) ? IsInitialStart.ToString() : objConfig.InitialStart);
                RegistryIO.SetValue(RegConfigSubKey, "MonitorRemovableDisk", string.IsNullOrEmpty(objConfig.MonitorRemovableDisk) ? IsMonitorRemovableDisk.ToString() : objConfig.MonitorRemovableDisk);
                RegistryIO.SetValue(RegConfigSubKey, "FormatedMediaOnly", string.IsNullOrEmpty(objConfig.FormatedMediaOnly) ? IsFormatedMediaOnly.ToString() : objConfig.FormatedMediaOnly);
                RegistryIO.SetValue(RegConfigSubKey, "TransferMode", string.IsNullOrEmpty(objConfig.TransferMode) ? TransferMode.ToString() : objConfig.TransferMode);
                RegistryIO.SetValue(RegConfigSubKey, "MonitorFolder", string.IsNullOrEmpty(objConfig.MonitorFolder) ? IsMonitorFolder.ToString() : objConfig.MonitorFolder);
                RegistryIO.SetValue(RegConfigSubKey, "MonitoringFolderPath", string.IsNullOrEmpty(objConfig.MonitoringFolderPath) ? MonitoringFolderPath : objConfig.MonitoringFolderPath);
                RegistryIO.SetValue(RegConfigSubKey, "TransferMovFolder", string.IsNullOrEmpty(objConfig.TransferMovFolder) ? IsTransferMovFolder.ToString() : objConfig.TransferMovFolder);
                RegistryIO.SetValue(RegConfigSubKey, "RemoveOrigin", string.IsNullOrEmpty(objConfig.RemoveOrigin) ? IsRemoveOrigin.ToString() : objConfig.RemoveOrigin);
                RegistryIO.SetValue(RegConfigSubKey, "NoTransInfoImage", string.IsNullOrEmpty(objConfig.NoTransInfoImage) ? IsNoTransInfoImage.ToString() : objConfig.NoTransInfoImage);
                RegistryIO.SetValue(RegConfigSubKey, "IsPaddingZero", string.IsNullOrEmpty(objConfig.IsPaddingZero) ? IsPaddingZero.ToString() : objConfig.IsPaddingZero);
                RegistryIO.SetValue(RegConfigSubKey, "PaddingDigit", string.IsNullOrEmpty(objConfig.PaddingDigit) ? PaddingDigit : objConfig.PaddingDigit);
                RegistryIO.SetValue(RegConfigSubKey, "IsXMLExport", string.IsNullOrEmpty(objConfig.IsXMLExport) ? IsXMLExport.ToString() : objConfig.IsXMLExport);
                RegistryIO.SetValue(RegConfigSubKey, "IsSerialNoDivide", string.IsNullOrEmpty(objConfig.IsSerialNoDivide) ? IsSerialNoDivide.ToString() : objConfig.IsSerialNoDivide);
                RegistryIO.SetValue(RegConfigSubKey, "IsInFilesMax1000", string.IsNullOrEmpty(objConfig.IsInFilesMax1000) ? IsInFilesMax1000.ToString() : objConfig.IsInFilesMax1000);
                RegistryIO.SetValue(RegConfigSubKey, "IsDuplicateCaptureCheckEnable", string.IsNullOrEmpty(objConfig.IsDuplicateCaptureCheckEnable) ? IsDuplicateCaptureCheckEnable.ToString() : objConfig.IsDuplicateCaptureCheckEnable);
                RegistryIO.SetValue(RegConfigSubKey, "IsFolderNmWithoutPatientNm", string.IsNullOrEmpty(objConfig.IsFolderNmWithoutPatientNm) ? IsFolderNmWithoutPatientNm.ToString() : objConfig.IsFolderNmWithoutPatientNm);
                RegistryIO.SetValue(RegConfigSubKey, "SaveDatetimeSubFolder", string.IsNullOrEmpty(objConfig.SaveDatetimeSubFolder) ? IsSaveDatetimeSubFolder.ToString() : objConfig.SaveDatetimeSubFolder);
                RegistryIO.SetValue(RegConfigSubKey, "IsNotTransMIF", string.IsNullOrEmpty(objConfig.IsNotTransMIF) ? IsNotTransMIF.ToString() : objConfig.IsNotTransMIF);
                RegistryIO.SetValue(RegConfigSubKey, "IsNotTransNoIDPic", string.IsNullOrEmpty(objConfig.IsNotTransNoIDPic) ? IsNotTransNoIDPic.ToString() : objConfig.IsNotTransNoIDPic);
                RegistryIO.SetValue(RegConfigSubKey, "RemovePersonalInfo", string.IsNullOrEmpty(objConfig.RemovePersonalInfo) ? RemovePersonalInfo.ToString() : objConfig.RemovePersonalInfo);
                // The fallback is the integer form of the current level, matching what
                // SaveRegistry writes. An imported value is stored unchecked and validated only
                // when LoadRegistory parses it.
                RegistryIO.SetValue(RegConfigSubKey, "LogLevel", string.IsNullOrEmpty(objConfig.LogLevel) ? ((int)LogLevel).ToString() : objConfig.LogLevel);
                RegistryIO.SetValue(RegConfigSubKey, "DttmFormat", string.IsNullOrEmpty(objConfig.DttmFormat) ? DttmFormat : objConfig.DttmFormat);
                RegistryIO.SetValue(RegConfigSubKey, "AnnounceId", string.IsNullOrEmpty(objConfig.AnnounceId) ? AnnounceIdList2String(AnnounceIdList) : objConfig.AnnounceId);
                RegistryIO.SetValue(RegConfigSubKey, "DefLog", string.IsNullOrEmpty(objConfig.DefLog) ? DefaultLogDirectory : objConfig.DefLog);
                RegistryIO.SetValue(RegConfigSubKey, "DefTmp", string.IsNullOrEmpty(objConfig.DefTmp) ? DefaultTmpDirectory : objConfig.DefTmp);
                RegistryIO.SetValue(RegConfigSubKey, "DefImp", string.IsNullOrEmpty(objConfig.DefImp) ? DefaultImpDirectory : objConfig.DefImp);
                RegistryIO.SetValue(RegConfigSubKey, "AutoEject", string.IsNullOrEmpty(objConfig.AutoEject) ? IsAutoEject.ToString() : objConfig.AutoEject);
                RegistryIO.SetValue(RegConfigSubKey, "FolderCheckInterval", string.IsNullOrEmpty(objConfig.FolderCheckInterval) ? FolderCheckInterval : objConfig.FolderCheckInterval);
                RegistryIO.SetValue(RegConfigSubKey, "FileDetectionWaitTime", string.IsNullOrEmpty(objConfig.FileDetectionWaitTime) ? FileDetectionWaitTime : objConfig.FileDetectionWaitTime);
                RegistryIO.SetValue(RegConfigSubKey, "FirstStartDelayTime", string.IsNullOrEmpty(objConfig.FirstStartDelayTime) ? FirstStartDelayTime : objConfig.FirstStartDelayTime);
                RegistryIO.SetValue(RegConfigSubKey, "LockFilePath", string.IsNullOrEmpty(objConfig.LockFilePath) ? LockFilePath : objConfig.LockFilePath);
                RegistryIO.SetValue(RegConfigSubKey, "IsLockFile", string.IsNullOrEmpty(objConfig.IsLockFile) ? IsLockFile.ToString() : objConfig.IsLockFile);
                RegistryIO.SetValue(RegConfigSubKey, "LockFileCheckInterval", string.IsNullOrEmpty(objConfig.LockFileCheckInterval) ? LockFileCheckInterval : objConfig.LockFileCheckInterval);
                RegistryIO.SetValue(RegConfigSubKey, "LogFileKeepDays", string.IsNullOrEmpty(objConfig.LogFileKeepDays) ? LogFileKeepDays : objConfig.LogFileKeepDays);
                RegistryIO.SetValue(RegConfigSubKey, "MoveToTrash", string.IsNullOrEmpty(objConfig.MoveToTrash) ? MoveToTrash.ToString() : objConfig.MoveToTrash);
                RegistryIO.SetValue(RegConfigSubKey, "FormatedFileCheckInterval", string.IsNullOrEmpty(objConfig.FormatedFileCheckInterval) ? FormatedFileCheckInterval : objConfig.FormatedFileCheckInterval);
                RegistryIO.SetValue(RegConfigSubKey, "FormatedFileCheckTimes", string.IsNullOrEmpty(objConfig.FormatedFileCheckTimes) ? FormatedFileCheckTimes : objConfig.FormatedFileCheckTimes);
                RegistryIO.SetValue(RegConfigSubKey, "DefSetting", string.IsNullOrEmpty(objConfig.DefSetting) ? DefaultDocDirectory : objConfig.DefSetting);
                RegistryIO.SetValue(RegConfigSubKey, "SystemNm_jp", string.IsNullOrEmpty(objConfig.SystemNm_jp) ? SystemNm_jp : objConfig.SystemNm_jp);
                RegistryIO.SetValue(RegConfigSubKey, "SystemNm_en", string.IsNullOrEmpty(objConfig.SystemNm_en) ? SystemNm_en : objConfig.SystemNm_en);
                RegistryIO.SetValue(RegConfigSubKey, "TransferFileNm", string.IsNullOrEmpty(objConfig.TransferFileNm) ? TransferFileNm.ToString() : objConfig.TransferFileNm);
                RegistryIO.SetValue(RegConfigSubKey, "IsUseComboboxTransferFolder", string.IsNullOrEmpty(objConfig.IsUseComboboxTransferFolder) ? IsUseComboboxTransferFolder.ToString() : objConfig.IsUseComboboxTransferFolder);
                RegistryIO.SetValue(RegConfigSubKey, "TransferForHiVisual", string.IsNullOrEmpty(objConfig.TransferForHiVisual) ? TransferForHiVisual.ToString() : objConfig.TransferForHiVisual);
                RegistryIO.SetValue(RegConfigSubKey, "TransferMovAddSubFolder", string.IsNullOrEmpty(objConfig.TransferMovAddSubFolder) ? TransferMovAddSubFolder.ToString() : objConfig.TransferMovAddSubFolder);
                RegistryIO.SetValue(RegConfigSubKey, "DuplicateNumbering", string.IsNullOrEmpty(objConfig.DuplicateNumbering) ? DuplicateNumbering.ToString() : objConfig.DuplicateNumbering);
                RegistryIO.SetValue(RegConfigSubKey, "IsDrawingFlgCheck", string.IsNullOrEmpty(objConfig.IsDrawingFlgCheck) ? IsDrawingFlgCheck.ToString() : objConfig.IsDrawingFlgCheck);
                RegistryIO.SetValue(RegConfigSubKey, "IsCreateDefTransferFolder", string.IsNullOrEmpty(objConfig.IsCreateDefTransferFolder) ? IsCreateDefTransferFolder.ToString() : objConfig.IsCreateDefTransferFolder);
                RegistryIO.SetValue(RegConfigSubKey, "IsReturnActionGateFolderNW", string.IsNullOrEmpty(objConfig.IsReturnActionGateFolderNW) ? IsReturnActionGateFolderNW.ToString() : objConfig.IsReturnActionGateFolderNW);
                RegistryIO.SetValue(RegConfigSubKey, "DefTransferFolderPath", string.IsNullOrEmpty(objConfig.DefTransferFolderPath) ? DefTransferFolderPath.ToString() : objConfig.DefTransferFolderPath);
                RegistryIO.SetValue(RegConfigSubKey, "DefTransferMovFolderPath", string.IsNullOrEmpty(objConfig.DefTransferMovFolderPath) ? DefTransferMovFolderPath.ToString() : objConfig.DefTransferMovFolderPath);
                RegistryIO.SetValue(RegConfigSubKey, "IsCreateDefTransferMovFolder", string.IsNullOrEmpty(objConfig.IsCreateDefTransferMovFolder) ? IsCreateDefTransferMovFolder.ToString() : objConfig.IsCreateDefTransferMovFolder);
                RegistryIO.SetValue(RegConfigSubKey, "IsTransferPathHasPatientInfo", string.IsNullOrEmpty(objConfig.IsTransferPathHasPatientInfo) ? IsTransferPathHasPatientInfo.ToString() : objConfig.IsTransferPathHasPatientInfo);
                RegistryIO.SetValue(RegConfigSubKey, "AppAnnounceCheckURL_EN", string.IsNullOrEmpty(objConfig.AppAnnounceCheckURL_EN) ? AppAnnounceCheckURL_EN : objConfig.AppAnnounceCheckURL_EN);
                RegistryIO.SetValue(RegConfigSubKey, "AppAnnounceCheckURL_JP", string.IsNullOrEmpty(objConfig.AppAnnounceCheckURL_JP) ? AppAnnounceCheckURL_JP : objConfig.AppAnnounceCheckURL_JP);
                RegistryIO.SetValue(RegConfigSubKey, "AppUpdateCheckURL", string.IsNullOrEmpty(objConfig.AppUpdateCheckURL) ? AppUpdateCheckURL : objConfig.AppUpdateCheckURL);
                RegistryIO.SetValue(RegConfigSubKey, "DefDocFolderNm", string.IsNullOrEmpty(objConfig.DefDocFolderNm) ? DefDocFolderNm : objConfig.DefDocFolderNm);
                RegistryIO.SetValue(RegConfigSubKey, "DefMovFolderNm", string.IsNullOrEmpty(objConfig.DefMovFolderNm) ? DefMovFolderNm : objConfig.DefMovFolderNm);
                RegistryIO.SetValue(RegConfigSubKey, "DefMovSubFolder", string.IsNullOrEmpty(objConfig.DefMovSubFolder) ? DefMovSubFolder : objConfig.DefMovSubFolder);
                RegistryIO.SetValue(RegConfigSubKey, "DefPicFolderNm", string.IsNullOrEmpty(objConfig.DefPicFolderNm) ? DefPicFolderNm : objConfig.DefPicFolderNm);
                RegistryIO.SetValue(RegConfigSubKey, "DefTransFolderNW", string.IsNullOrEmpty(objConfig.DefTransFolderNW) ? DefTransFolderNW : objConfig.DefTransFolderNW);
                RegistryIO.SetValue(RegConfigSubKey, "HIVISUAL_TRANSFER_DEF_PATH", string.IsNullOrEmpty(objConfig.HIVISUAL_TRANSFER_DEF_PATH) ? HIVISUAL_TRANSFER_DEF_PATH : objConfig.HIVISUAL_TRANSFER_DEF_PATH);
                RegistryIO.SetValue(RegConfigSubKey, "NEOPREMIUM_TRANSFER_DEF_PATH", string.IsNullOrEmpty(objConfig.NEOPREMIUM_TRANSFER_DEF_PATH) ? NEOPREMIUM_TRANSFER_DEF_PATH : objConfig.NEOPREMIUM_TRANSFER_DEF_PATH);
                // The mode codes are read back immediately so that the transfer path defaults
                // below are computed with the imported modes, not the old ones. A non-integer
                // imported code makes int.Parse throw. The method then returns false after the
                // registry writes above have already been stored.
                IsReturnActionGateFolderNW = int.Parse(RegistryIO.GetValue(RegConfigSubKey, "IsReturnActionGateFolderNW", IsReturnActionGateFolderNW.ToString()));
                DefTransferFolderPath = int.Parse(RegistryIO.GetValue(RegConfigSubKey, "DefTransferFolderPath", DefTransferFolderPath.ToString()));
                DefTransferMovFolderPath = int.Parse(RegistryIO.GetValue(RegConfigSubKey, "DefTransferMovFolderPath", DefTransferMovFolderPath.ToString()));

                // The folder names and configured paths are refreshed for the same reason:
                // GetDefaultTransferPath and GetDefaultTransferMOVPath read these fields when they
                // build the fallback transfer paths.
                DefDocFolderNm = RegistryIO.GetValue(RegConfigSubKey, "DefDocFolderNm", DefDocFolderNm);
                DefMovFolderNm = RegistryIO.GetValue(RegConfigSubKey, "DefMovFolderNm", DefMovFolderNm);
                DefMovSubFolder = RegistryIO.GetValue(RegConfigSubKey, "DefMovSubFolder", DefMovSubFolder);
                DefPicFolderNm = RegistryIO.GetValue(RegConfigSubKey, "DefPicFolderNm", DefPicFolderNm);
                DefTransFolderNW = RegistryIO.GetValue(RegConfigSubKey, "DefTransFolderNW", DefTransFolderNW);
                HIVISUAL_TRANSFER_DEF_PATH = RegistryIO.GetValue(RegConfigSubKey, "HIVISUAL_TRANSFER_DEF_PATH", HIVISUAL_TRANSFER_DEF_PATH);
                NEOPREMIUM_TRANSFER_DEF_PATH = RegistryIO.GetValue(RegConfigSubKey, "NEOPREMIUM_TRANSFER_DEF_PATH", NEOPREMIUM_TRANSFER_DEF_PATH);

                // When the file gives no transfer path, the stored path becomes the default
                // computed from the just-imported modes and folder names. For example, an imported
                // DefTransferFolderPath of 2 stores the bare parent folder.
                RegistryIO.SetValue(RegConfigSubKey, "TransferFolderPath", string.IsNullOrEmpty(objConfig.TransferFolderPath) ? GetDefaultTransferPath() : objConfig.TransferFolderPath);
                RegistryIO.SetValue(RegConfigSubKey, "TransferMovFolderPath", string.IsNullOrEmpty(objConfig.TransferMovFolderPath) ? GetDefaultTransferMOVPath() : objConfig.TransferMovFolderPath);
                // The display flags fall back to DisplayConfig's current in-memory values, which
                // this method does not change.
                RegistryIO.SetValue(RegConfigSubKey, "Visible_cboTransferFolder", string.IsNullOrEmpty(objConfig.Visible_cboTransferFolder) ? DisplayConfig.Visible_cboTransferFolder.ToString() : objConfig.Visible_cboTransferFolder);
                RegistryIO.SetValue(RegConfigSubKey, "Visible_cboTransferMovFolder", string.IsNullOrEmpty(objConfig.Visible_cboTransferMovFolder) ? DisplayConfig.Visible_cboTransferMovFolder.ToString() : objConfig.Visible_cboTransferMovFolder);
                RegistryIO.SetValue(RegConfigSubKey, "Visible_btnImport", string.IsNullOrEmpty(objConfig.Visible_btnImport) ? DisplayConfig.Visible_btnImport.ToString() : objConfig.Visible_btnImport);
                RegistryIO.SetValue(RegConfigSubKey, "Visible_btnExport", string.IsNullOrEmpty(objConfig.Visible_btnExport) ? DisplayConfig.Visible_btnExport.ToString() : objConfig.Visible_btnExport);
                RegistryIO.SetValue(RegConfigSubKey, "Visible_btnDetailSet", string.IsNullOrEmpty(objConfig.Visible_btnDetailSet) ? DisplayConfig.Visible_btnDetailSet.ToString() : objConfig.Visible_btnDetailSet);
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkMonitorRemovableDisk", string.IsNullOrEmpty(objConfig.Enabled_chkMonitorRemovableDisk) ? DisplayConfig.Enabled_chkMonitorRemovableDisk.ToString() : objConfig.Enabled_chkMonitorRemovableDisk);
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkTransferMovFolder", string.IsNullOrEmpty(objConfig.Enabled_chkTransferMovFolder) ? DisplayConfig.Enabled_chkTransferMovFolder.ToString() : objConfig.Enabled_chkTransferMovFolder);
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkNotransInfoImage", string.IsNullOrEmpty(objConfig.Enabled_chkNotransInfoImage) ? DisplayConfig.Enabled_chkNotransInfoImage.ToString() : objConfig.Enabled_chkNotransInfoImage);
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkSaveDatetimeSubFolder", string.IsNullOrEmpty(objConfig.Enabled_chkSaveDatetimeSubFolder) ? DisplayConfig.Enabled_chkSaveDatetimeSubFolder.ToString() : objConfig.Enabled_chkSaveDatetimeSubFolder);
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkInitialStart", string.IsNullOrEmpty(objConfig.Enabled_chkInitialStart) ? DisplayConfig.Enabled_chkInitialStart.ToString() : objConfig.Enabled_chkInitialStart);
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkSerialNoDivide", string.IsNullOrEmpty(objConfig.Enabled_chkSerialNoDivide) ? DisplayConfig.Enabled_chkSerialNoDivide.ToString() : objConfig.Enabled_chkSerialNoDivide);
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkInFilesMax1000", string.IsNullOrEmpty(objConfig.Enabled_chkInFilesMax1000) ? DisplayConfig.Enabled_chkInFilesMax1000.ToString() : objConfig.Enabled_chkInFilesMax1000);
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkDuplicateCaptureCheckEnable", string.IsNullOrEmpty(objConfig.Enabled_chkDuplicateCaptureCheckEnable) ? DisplayConfig.Enabled_chkDuplicateCaptureCheckEnable.ToString() : objConfig.Enabled_chkDuplicateCaptureCheckEnable);
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkFolderNmWithoutPatientNm", string.IsNullOrEmpty(objConfig.Enabled_chkFolderNmWithoutPatientNm) ? DisplayConfig.Enabled_chkFolderNmWithoutPatientNm.ToString() : objConfig.Enabled_chkFolderNmWithoutPatientNm);
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_chkNotTransNoIDPic", string.IsNullOrEmpty(objConfig.Enabled_chkNotTransNoIDPic) ? DisplayConfig.Enabled_chkNotTransNoIDPic.ToString() : objConfig.Enabled_chkNotTransNoIDPic);
                RegistryIO.SetValue(RegConfigSubKey, "Visible_MenuItemUpdate", string.IsNullOrEmpty(objConfig.Visible_MenuItemUpdate) ? DisplayConfig.Visible_MenuItemUpdate.ToString() : objConfig.Visible_MenuItemUpdate);
                RegistryIO.SetValue(RegConfigSubKey, "Visible_MenuRemoteSupport", string.IsNullOrEmpty(objConfig.Visible_MenuRemoteSupport) ? DisplayConfig.Visible_MenuRemoteSupport.ToString() : objConfig.Visible_MenuRemoteSupport);
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_pnlTransfer", string.IsNullOrEmpty(objConfig.Enabled_pnlTransfer) ? DisplayConfig.Enabled_pnlTransfer.ToString() : objConfig.Enabled_pnlTransfer);
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_pnlTransferMovFolder", string.IsNullOrEmpty(objConfig.Enabled_pnlTransferMovFolder) ? DisplayConfig.Enabled_pnlTransferMovFolder.ToString() : objConfig.Enabled_pnlTransferMovFolder);
                RegistryIO.SetValue(RegConfigSubKey, "Enabled_pnlDttmFormat", string.IsNullOrEmpty(objConfig.Enabled_pnlDttmFormat) ? DisplayConfig.Enabled_pnlDttmFormat.ToString() : objConfig.Enabled_pnlDttmFormat);

                // At this point the in-memory fields still hold their previous values, except the
                // mode codes and folder names read back above.
                return true;
            }
            catch (NullReferenceException ex)
            {
                // Logged as a format problem because a null deserialization result surfaces as
                // this exception. A null reference thrown for any other reason inside the try is
                // reported the same way.
                LogWriter.WriteErr("ImportSettingFile:XMLの形式が正しくありません。");
                LogWriter.WriteErr(ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                LogWriter.WriteErr("ImportSettingFile:設定値読み込み処理エラー");
                LogWriter.WriteErr(ex.Message);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// The numeric values are not what is persisted; SaveRegistry stores the member name and
        /// GetTransferMode maps it back, so renaming a member changes the stored data.
        /// </summary>
        public enum TransferModeEnum
        {
            Auto = 0,
            Manual = 1,
        }
    }
}
