/*
 * Holds the application's settings as static fields with built-in defaults, and works out the
 * folders used for transfers, lock and pause files, logs and imports. Static field initializers
 * fill the derived folders first. The constructor then picks the default image and movie
 * destinations from the user's special folders and records version values in the registry.
 * SaveRegistry and LoadRegistory move every setting to and from string values under
 * RegConfigSubKey. ImportSettingFile copies a serialized setting file into those same registry
 * values, so the fields only change once LoadRegistory runs. Tokens such as %SureFile% in the lock
 * and pause locations are expanded against the current transfer folders by _CreateLockFilePath and
 * _CreateSettingFilePath, which also create the folder and delete any file already there.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualBasic.FileIO;
using Lanvifen.Equipment.IO;
using Lanvifen.Equipment.Log;
using Lanvifen.Equipment.Util;
using Lanvifen.Equipment.Xml;
using SureFile.Properties;

namespace Lanvifen.Equipment.Config
{
	/// <summary>
	/// Every member is static, so a change to a field is seen at once by all code in the process
	/// that reads it.
	/// </summary>
	public static class CurrentConfig
	{
		// 定数
		public const string SD_CARD_FORMATED_FILE = "ESP_SD";
		/// <summary>
		/// This is the last-resort folder returned by the path helpers when a special folder is
		/// empty or a lookup throws.
		/// </summary>
		public const string DEFAULT_PATH = @"C:\";
		/// <summary>
		/// This is the file name of the transferred-files list under DefaultDocDirectory; its
		/// backup name comes from swapping this name's extension to bak.
		/// </summary>
		public const string TRANSFERRED_LIST_FILE_NM = "captured.xml";
		/// <summary>
		/// This file name is joined to the Personal folder to form both ExportSettingFilePath and
		/// ImportSettingFilePath.
		/// </summary>
		public const string SUREFILE_SETTING_FILE_NM = "SureFileSetting.sfst";
		// アプリケーションパラメータ
		public const string AppSupportUrl = "http://";
		/// <summary>
		/// SaveRegistryVersionInfo writes this under the value name UpdateUrl, next to
		/// AppSupportUrl under SupportUrl.
		/// </summary>
		public const string AppUpdateCheckURL = "http://www.vendor.example/eyespecial/Wversion.lst";
		public const string AppAnnounceCheckURL_JP = "http://www.vendor.example/eyespecial/Winformation.lst";
		public const string AppAnnounceCheckURL_EN = "http://www.vendor.example/eyespecial/WEinformation.lst";
		public const string AppRemoteSupportURL = "http://www.vendor.example/product/contents/hp1990/index.php?No=1867&CNo=1990";
		public const string AppCorporateUrl = "http://";
		public const string AppDownloadSiteURL = "http://www.vendor.example/surefile/";
		// 設定情報の保存用レジストリキー
		public const string RegBaseKey = @"HKEY_CURRENT_USER\Software\";
		public const string RegCompanyNameKey = @"Garrelix\";
		public const string RegAppNameKey = @"SureFile\";
		/// <summary>
		/// This sub key holds only the version values written by SaveRegistryVersionInfo.
		/// </summary>
		public const string RegVersionSubKey = @"App\";
		/// <summary>
		/// Every user setting lives under this sub key. SaveRegistry, LoadRegistory and
		/// ImportSettingFile use the same value names here, so renaming a value must be done in all
		/// three.
		/// </summary>
		public const string RegConfigSubKey = @"App\Config\";
		public const string RegAppNameMyKey = "SureFile for picmoR";
		// ディレクトリ
		public const string DefaultDocFolderName = "SureFile";
		/// <summary>
		/// GetDefaultTransferMOVPath appends this folder name to the movie parent folder, as
		/// DefaultDocFolderName is appended for images.
		/// </summary>
		public const string DefaultMovieFolderName = "SureFileMovie";
		/// <summary>
		/// This and the next two folder names are joined to the initial DefaultDocDirectory during
		/// type initialization.
		/// </summary>
		public const string DefaultLogFolderName = "log";
		public const string DefaultTempFolderName = "temp";
		public const string DefaultImpFolderName = "Import";
		/// <summary>
		/// This is the lock file name, used by GetLockFileFullPath and by the removal of any lock
		/// file left over in _CreateLockFilePath.
		/// </summary>
		public const string DefaultLockFileName = "Lock";
		/// <summary>
		/// This is the pause file name, used by GetSettingFileFullPath and removed from the target
		/// folder by _CreateSettingFilePath.
		/// </summary>
		public const string DefaultSettingFileName = "Pause";
		public const string DefaultSetupIniFileName = "setup.ini";
		// ファイル拡張子
		public static readonly string[] ImageFileExt = { @"mif", @"jpg", @"jpeg", @"jpe", @"jfif", @"jfi", @"jif" };
		/// <summary>
		/// As in ImageFileExt, entries are lowercase and carry no leading dot.
		/// </summary>
		public static readonly string[] MovieFileExt = { @"mov" };
		// 画像転送完了メッセージ表示時間
		public const int TransferCompleteMessageClose = 20000;
		// 文字参照
		public const string TransferFileNameFormat = @"yyyy-MM-dd HHmmss";
		// 撮影モード切替情報
		public const string PhotographyModeMedicalRecord = "FF";
		// 新規追加フォルダ用
		public const string DirectoryName_NoInformation = "No Information";
		/// <summary>
		/// 起動時にアプリケーション情報を取得
		/// </summary>
		static CurrentConfig()
		{
			// Field initializers run in textual order before this body, so DefaultDocDirectory and
			// its derived folders already hold values here. TransferFolderPath and
			// TransferMovFolderPath are replaced from string.Empty with folders under the user's
			// pictures and videos locations.
			TransferFolderPath = GetDefaultTransferPath();
			TransferMovFolderPath = GetDefaultTransferMOVPath();
			// The lock folder starts as the default image destination, so GetLockFileFullPath
			// gives a complete path before any expanded lock location is assigned.
			VarLockFilePath = GetDefaultTransferPath();

            // This runs during type initialization. SaveRegistryVersionInfo swallows its own
            // exceptions, so a registry failure cannot become a TypeInitializationException that
            // would leave the whole class unusable.
            SaveRegistryVersionInfo();
		}
        /// <summary>
        /// レジストリにバージョン情報を保存
        /// </summary>
        public static void SaveRegistryVersionInfo()
        {
            // RegVersionSubKey is a non-empty constant, so this guard only has an effect if that
            // constant is changed to empty.
            if (RegVersionSubKey != string.Empty)
            {
                // The first failing write stops the remaining ones, and the error is discarded;
                // the method returns normally either way.
                try
                {
                    // Version parts are converted to strings, like every other value this class
                    // writes.
                    RegistryIO.SetValue(RegVersionSubKey, "Major", CurrentAssembly.Major.ToString());
                    RegistryIO.SetValue(RegVersionSubKey, "Minor", CurrentAssembly.Minor.ToString());
                    RegistryIO.SetValue(RegVersionSubKey, "SupportUrl", AppSupportUrl);
                    RegistryIO.SetValue(RegVersionSubKey, "UpdateUrl", AppUpdateCheckURL);
                }
                catch { }
            }
        }
		/// <summary>
		/// The caption is built on every read from the error caption resource and the product name;
		/// for example, caption Err and product P give "Err - P".
		/// </summary>
		public static string ErrMessageBoxCaption
		{
			get { return String.Format("{0} - {1}", Resources.MessageBoxCaptionErr, CurrentAssembly.Product); }
		}
		/// <summary>
		/// This uses the same format as ErrMessageBoxCaption, with the information caption in
		/// front.
		/// </summary>
		public static string InformationMessageBoxCaption
		{
			get { return String.Format("{0} - {1}", Resources.MessageBoxCaptionInformation, CurrentAssembly.Product); }
		}
		/// <summary>
		/// The initial values from here down act as defaults. LoadRegistory passes each field's
		/// current value as the third argument of its read, and ImportSettingFile writes the
		/// current value when the file leaves a setting empty.
		/// </summary>
		public static bool IsDesktopNotice = true;
		public static bool IsInitialStart = true;
		public static bool IsMonitorRemovableDisk = true;
		public static bool IsFormatedMediaOnly = true;
		/// <summary>
		/// This starts as Manual, while GetTransferMode maps any unrecognized registry text to
		/// Auto.
		/// </summary>
		public static TransferModeEnum TransferMode = TransferModeEnum.Manual;
		public static bool IsMonitorFolder = false;
		public static string MonitoringFolderPath = string.Empty;
		/// <summary>
		/// The static constructor replaces this with the default image destination, and
		/// LoadRegistory may replace it again. %SureFile% in lock and pause paths expands to this
		/// value.
		/// </summary>
		public static string TransferFolderPath = string.Empty;
		public static bool IsTransferMovFolder = false;
		/// <summary>
		/// This is only used for %SureFileMovie% expansion when IsTransferMovFolder is true;
		/// otherwise that token expands to TransferFolderPath.
		/// </summary>
		public static string TransferMovFolderPath = string.Empty;
		public static bool IsRemoveOrigin = false;
		public static bool IsNoTransInfoImage = false;
		public static bool IsPaddingZero = true;
		/// <summary>
		/// Numeric settings such as this are held as strings and go to and from the registry
		/// without parsing, so any text stored there comes back unchanged.
		/// </summary>
		public static string PaddingDigit = "10";
		public static bool IsXMLExport = false;
		public static bool IsSerialNoDivide = false;
		public static bool IsInFilesMax1000 = false;
		public static bool IsDuplicateCaptureCheckEnable = true;
		public static bool IsFolderNmWithoutPatientNm = false;
		public static bool IsSaveDatetimeSubFolder = true;
		public static bool IsNotTransMIF = false;
		public static bool IsNotTransNoIDPic = false;
		public static bool RemovePersonalInfo = false;
		public static bool IsOutputLog = false;
		/// <summary>
		/// This holds the raw lock location, possibly containing a token. GetDefaultLockPath
		/// returns it unexpanded, and _CreateLockFilePath turns it into a real folder.
		/// </summary>
		public static string LockFilePath = "%SureFile%";
		public static bool IsLockFile = false;
		public static bool IsAutoEject = false;
		/// <summary>
		/// Interval and count values from here down are strings, and no member of this class parses
		/// them, so a non-numeric value survives a save and load.
		/// </summary>
		public static string FolderCheckInterval = "30000";
		public static string FileDetectionWaitTime = "60000";
		public static string FirstStartDelayTime = "10000";
		public static string LockFileCheckInterval = "10000";
		public static string LogFileKeepDays = "100";
		public static bool MoveToTrash = true;
		public static string FormatedFileCheckInterval = "3000";
		public static string FormatedFileCheckTimes = "20";
		/// <summary>
		/// This date format string is stored and restored exactly as written.
		/// </summary>
		public static string DttmFormat = "yyyyMMdd";
		/// <summary>
		/// This is computed once at type initialization as the local application data folder plus
		/// DefaultDocFolderName. LoadRegistory may replace it from the DefSetting value.
		/// </summary>
		public static string DefaultDocDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), DefaultDocFolderName);
		/// <summary>
		/// These folders come from the initial DefaultDocDirectory. A later change to
		/// DefaultDocDirectory does not move the log, temp or import folders, which are saved and
		/// loaded under their own value names.
		/// </summary>
		public static string DefaultLogDirectory = Path.Combine(DefaultDocDirectory, DefaultLogFolderName);
		public static string DefaultTmpDirectory = Path.Combine(DefaultDocDirectory, DefaultTempFolderName);
		public static string DefaultImpDirectory = Path.Combine(DefaultDocDirectory, DefaultImpFolderName);
		/// <summary>
		/// Export and import both start in the Personal folder with SUREFILE_SETTING_FILE_NM as the
		/// file name. The file paths are fixed at initialization and do not follow later changes to
		/// the folder fields.
		/// </summary>
		public static string ExportSettingFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		public static string ExportSettingFilePath = Path.Combine(ExportSettingFolderPath, SUREFILE_SETTING_FILE_NM);
		public static string ImportSettingFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		public static string ImportSettingFilePath = Path.Combine(ImportSettingFolderPath, SUREFILE_SETTING_FILE_NM);
		/// <summary>
		/// The static constructor sets this to the default transfer folder, and GetLockFileFullPath
		/// appends the lock file name to it.
		/// </summary>
		public static string VarLockFilePath = string.Empty;				// 一時ファイル格納用変数
		public static string VarSettingFilePath = string.Empty;			// 一時ファイル格納用変数
		/// <summary>
		/// The list is kept in memory and stored as one comma-joined string under the value name
		/// AnnounceId.
		/// </summary>
		public static List<string> AnnounceIdList = new List<string>();
		/// <summary>
		/// 強制的にOptionメニューを可視化
		/// </summary>
		public static bool IsOptionMenuVisibleForce = false;
		/// <summary>
		/// デフォルトの保存先を返す
		/// </summary>
		/// <returns></returns>
		public static string GetDefaultTransferParentPath()
		{
			// Environment.GetFolderPath returns an empty string for a folder that does not exist,
			// which is what these checks test. The order is pictures, then local application data,
			// then DEFAULT_PATH.
			try
			{
				if (Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) != string.Empty)
					return Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
				else if (Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) != string.Empty)
					return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				else
					return DEFAULT_PATH;
			}
			catch (Exception)
			{
				// Any exception from the folder lookup also falls back to DEFAULT_PATH, so callers
				// always get a non-empty path.
				return DEFAULT_PATH;
			}
		}
		/// <summary>
		/// デフォルトの保存先取得
		/// </summary>
		/// <returns></returns>
		public static string GetDefaultTransferMOVParentPath()
		{
			// The fallback chain is the same as in GetDefaultTransferParentPath, but the first
			// choice is the Videos folder from GetMyVideos, tested with Directory.Exists rather
			// than for emptiness.
			try
			{
				if (Directory.Exists(GetMyVideos()))
					return GetMyVideos();
				else if (Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) != string.Empty)
					return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				else
					return DEFAULT_PATH;
			}
			catch (Exception)
			{
				// This also catches the exception GetMyVideos throws when the Personal folder path
				// has no backslash.
				return DEFAULT_PATH;
			}
		}
		public static string GetDefaultTransferPath()
		{
			try
			{
				return Path.Combine(GetDefaultTransferParentPath(), DefaultDocFolderName);
			}
			catch (Exception)
			{
				return DEFAULT_PATH;
			}
		}
		public static string GetDefaultLockPath()
		{
			try
			{
				// A non-empty LockFilePath is returned as stored, tokens included, so with the
				// default value the caller gets %SureFile% rather than an expanded folder.
				if (LockFilePath != string.Empty)
					return LockFilePath;
				else
					return GetDefaultTransferParentPath();
			}
			catch (Exception)
			{
				return DEFAULT_PATH;
			}
		}
		public static string GetDefaultSettingPath()
		{
			try
			{
				// DefaultDocDirectory is only empty if the registry set it so; otherwise it takes
				// priority over the pictures-based parent.
				if (DefaultDocDirectory != string.Empty)
					return DefaultDocDirectory;
				else
					return GetDefaultTransferParentPath();
			}
			catch (Exception)
			{
				return DEFAULT_PATH;
			}
		}

		public static string GetDefaultTransferMOVPath()
		{
			try
			{
				return Path.Combine(GetDefaultTransferMOVParentPath(), DefaultMovieFolderName);
			}
			catch (Exception)
			{
				return DEFAULT_PATH;
			}
		}
		public static string GetTransferredFileListPath()
		{
			// This uses DefaultDocDirectory as it is at call time, so the list's location changes
			// if LoadRegistory changes that folder.
			return Path.Combine(DefaultDocDirectory, TRANSFERRED_LIST_FILE_NM);
		}
		public static string GetTransferredBackupFileListPath()
		{
			// Path.ChangeExtension swaps the final extension, turning captured.xml into
			// captured.bak in the same folder.
			return Path.ChangeExtension(Path.Combine(DefaultDocDirectory, TRANSFERRED_LIST_FILE_NM), "bak");
		}
		#region レジストリ入出力
		/// <summary>
		/// lockファイルのフルパスを取得
		/// </summary>
		/// <returns></returns>
		public static string GetLockFileFullPath()
		{
			return Path.Combine(VarLockFilePath, DefaultLockFileName);	// 展開済みの出力先
		}
		/// <summary>
		/// settingファイルのフルパスを取得
		/// </summary>
		/// <returns></returns>
		public static string GetSettingFileFullPath()
		{
			// Unlike the lock file, the pause file path always uses DefaultDocDirectory, never a
			// stored or expanded location.
			return Path.Combine(DefaultDocDirectory, DefaultSettingFileName);
		}
		/// <summary>
		/// lockFileの出力先を作成して返す
		/// </summary>
		/// <param name="LockFilePath"></param>
		/// <returns></returns>
		public static string _CreateLockFilePath(string LockFilePath)
		{
			// The parameter shadows the static LockFilePath field, so inside this method the name
			// refers to the argument, not the stored setting.
			string createPath = string.Empty;
			try
			{
				// Tokens are only expanded when the path starts with %, so a path such as
				// C:\x\%SureFile% is used literally. The checks run in order, so only the first
				// token found is replaced.
				if (LockFilePath.StartsWith("%"))
				{
					// %SureFileMovie% does not contain %SureFile%, because the character after
					// SureFile differs, so this first test cannot catch the movie token.
					if (LockFilePath.Contains("%SureFile%"))
					{ // デフォルトの保存先
						// For example, %SureFile%\lock with TransferFolderPath C:\P\SureFile
						// becomes C:\P\SureFile\lock.
						createPath = LockFilePath.Replace("%SureFile%", TransferFolderPath);
					}
					else if (LockFilePath.Contains("%SureFileMovie%"))
					{ // 動画格納パス
						// When no separate movie folder is enabled, the movie token resolves to
						// the image destination.
						if (IsTransferMovFolder)
							createPath = LockFilePath.Replace("%SureFileMovie%", TransferMovFolderPath);
						else
							createPath = LockFilePath.Replace("%SureFileMovie%", TransferFolderPath);
					}
					else if (LockFilePath.Contains("%SureFileSetting%"))
					{	// 設定ファイル(pause)格納パス
						createPath = LockFilePath.Replace("%SureFileSetting%", DefaultDocDirectory);
					}
					else
					{
						// A path that starts with % but holds no known token is replaced entirely
						// by DefaultDocDirectory.
						createPath = DefaultDocDirectory;
					}
				}
				else
				{
					createPath = LockFilePath;
				}
				// An empty argument takes the literal branch and ends up here, falling back to
				// DefaultDocDirectory.
				if (createPath == string.Empty)
					createPath = DefaultDocDirectory;
				// 既にディレクトリがあるかチェック
				if (!Directory.Exists(createPath))
					Directory.CreateDirectory(createPath);
				// 既にファイルがあるかチェック
				string fullPath = Path.Combine(createPath, CurrentConfig.DefaultLockFileName);
				// A lock file already in the target folder is deleted, so any lock file found
				// there later was created after this call.
				if (File.Exists(fullPath)) File.Delete(fullPath);
				// This returns the folder, not the file; DefaultLockFileName must be appended to
				// reach the lock file itself.
				return createPath;
			}
			catch
			{
				// Null input, an invalid path, or a failed create or delete all end here, and the
				// argument is logged through LogWriter.WriteDebug.
				LogWriter.WriteDebug(string.Format("lockファイルの出力先パスが不正です。({0})", LockFilePath));
				// The new exception carries no message or inner exception, so the cause is only
				// visible in the debug log.
				throw new Exception();	// エラーを上に投げる
			}
		}
		/// <summary>
		/// settingファイルの出力先を作成して返す
		/// </summary>
		/// <param name="DefSettingPath"></param>
		/// <returns></returns>
		public static string _CreateSettingFilePath(string DefSettingPath)
		{
			// This mirrors _CreateLockFilePath with the same token rules and parameter handling,
			// but for the pause file named DefaultSettingFileName.
			string createPath = string.Empty;
			try
			{
				if (DefSettingPath.StartsWith("%"))
				{
					if (DefSettingPath.Contains("%SureFile%"))
					{ // デフォルトの保存先
						createPath = DefSettingPath.Replace("%SureFile%", TransferFolderPath);
					}
					else if (DefSettingPath.Contains("%SureFileMovie%"))
					{ // 動画格納パス
						if (IsTransferMovFolder)
							createPath = DefSettingPath.Replace("%SureFileMovie%", TransferMovFolderPath);
						else
							createPath = DefSettingPath.Replace("%SureFileMovie%", TransferFolderPath);
					}
					else if (DefSettingPath.Contains("%SureFileSetting%"))
					{	// 設定ファイル(pause)格納パス
						createPath = DefSettingPath.Replace("%SureFileSetting%", DefaultDocDirectory);
					}
					else
					{
						createPath = DefaultDocDirectory;
					}
				}
				else
				{
					createPath = DefSettingPath;
				}
				// Unlike the lock variant, this empty fallback rebuilds the local application data
				// path instead of reading DefaultDocDirectory, so the two differ once
				// DefaultDocDirectory has been loaded from DefSetting.
				if (createPath == string.Empty)
					createPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), DefaultDocFolderName);
				// 既にディレクトリがあるかチェック
				if (!Directory.Exists(createPath))
					Directory.CreateDirectory(createPath);
				// 既にファイルがあるかチェック
				string fullPath = Path.Combine(createPath, CurrentConfig.DefaultSettingFileName);
				// A pause file already in the folder is removed before the folder is returned.
				if (File.Exists(fullPath)) File.Delete(fullPath);
				return createPath;
			}
			catch
			{
				LogWriter.WriteDebug(string.Format("pauseファイルの出力先パスが不正です。({0})", DefSettingPath));
				// As in the lock variant, only the debug log records the cause.
				throw new Exception();	// エラーを上に投げる
			}
		}
		/// <summary>
		/// レジストリに設定情報を保存
		/// </summary>
		public static void SaveRegistry()
		{
			// RegConfigSubKey is a non-empty constant, so the writes below always run.
			if (RegConfigSubKey != string.Empty)
			{
				// The writes run top to bottom, and the first failure silently skips every later
				// value, leaving a mix of new and old entries in the registry.
				try
				{
					// bool.ToString writes True or False, and bool.Parse in LoadRegistory accepts
					// both.
					RegistryIO.SetValue(RegConfigSubKey, "DesktopNotice", IsDesktopNotice.ToString());
					RegistryIO.SetValue(RegConfigSubKey, "InitialStart", IsInitialStart.ToString());
					RegistryIO.SetValue(RegConfigSubKey, "MonitorRemovableDisk", IsMonitorRemovableDisk.ToString());
					RegistryIO.SetValue(RegConfigSubKey, "FormatedMediaOnly", IsFormatedMediaOnly.ToString());
					// The enum is saved by name, Auto or Manual, which are the two strings
					// GetTransferMode maps back exactly.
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
					RegistryIO.SetValue(RegConfigSubKey, "IsOutputLog", IsOutputLog.ToString());
					RegistryIO.SetValue(RegConfigSubKey, "DttmFormat", DttmFormat);
					// The list is flattened to one comma-joined string; for example, ids a and b
					// become a,b.
					RegistryIO.SetValue(RegConfigSubKey, "AnnounceId", AnnounceIdList2String(AnnounceIdList));
					RegistryIO.SetValue(RegConfigSubKey, "DefLog", DefaultLogDirectory);
					RegistryIO.SetValue(RegConfigSubKey, "DefTmp", DefaultTmpDirectory);
					RegistryIO.SetValue(RegConfigSubKey, "DefImp", DefaultImpDirectory);
					RegistryIO.SetValue(RegConfigSubKey, "AutoEject", IsAutoEject.ToString());
					RegistryIO.SetValue(RegConfigSubKey, "FolderCheckInterval", FolderCheckInterval);
					RegistryIO.SetValue(RegConfigSubKey, "FileDetectionWaitTime", FileDetectionWaitTime);
					RegistryIO.SetValue(RegConfigSubKey, "FirstStartDelayTime", FirstStartDelayTime);
					RegistryIO.SetValue(RegConfigSubKey, "LockFilePath", LockFilePath);
					RegistryIO.SetValue(RegConfigSubKey, "IsLockFile", IsLockFile.ToString());
					RegistryIO.SetValue(RegConfigSubKey, "LockFileCheckInterval", LockFileCheckInterval);
					RegistryIO.SetValue(RegConfigSubKey, "LogFileKeepDays", LogFileKeepDays);
					RegistryIO.SetValue(RegConfigSubKey, "MoveToTrash", MoveToTrash.ToString());
					RegistryIO.SetValue(RegConfigSubKey, "FormatedFileCheckInterval", FormatedFileCheckInterval);
					RegistryIO.SetValue(RegConfigSubKey, "FormatedFileCheckTimes", FormatedFileCheckTimes);
					// DefaultDocDirectory is stored under DefSetting, the name LoadRegistory reads
					// last and ImportSettingFile also writes.
					RegistryIO.SetValue(RegConfigSubKey, "DefSetting", DefaultDocDirectory);
				}
				catch { }
			}
		}
		/// <summary>
		/// レジストリから設定情報を読み込む
		/// </summary>
		public static void LoadRegistory()
		{
			if (RegConfigSubKey != string.Empty)
			{
				// All reads share one try block, so a value bool.Parse rejects, such as yes, stops
				// the load at that field. That field and every later one keep their current
				// values.
				try
				{
					// Each read passes the field's current value, as text, as the third argument.
					IsDesktopNotice = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "DesktopNotice", IsDesktopNotice.ToString()));
					IsInitialStart = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "InitialStart", IsInitialStart.ToString()));
					IsMonitorRemovableDisk = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "MonitorRemovableDisk", IsMonitorRemovableDisk.ToString()));
					IsFormatedMediaOnly = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "FormatedMediaOnly", IsFormatedMediaOnly.ToString()));
					// GetTransferMode turns any text other than Auto or Manual into Auto.
					TransferMode = GetTransferMode(RegistryIO.GetValue(RegConfigSubKey, "TransferMode", TransferMode.ToString()));
					IsMonitorFolder = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "MonitorFolder", IsMonitorFolder.ToString()));
					MonitoringFolderPath = RegistryIO.GetValue(RegConfigSubKey, "MonitoringFolderPath", MonitoringFolderPath);
					TransferFolderPath = RegistryIO.GetValue(RegConfigSubKey, "TransferFolderPath", TransferFolderPath);
					IsTransferMovFolder = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "TransferMovFolder", IsTransferMovFolder.ToString()));
					TransferMovFolderPath = RegistryIO.GetValue(RegConfigSubKey, "TransferMovFolderPath", TransferMovFolderPath);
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
					IsOutputLog = bool.Parse(RegistryIO.GetValue(RegConfigSubKey, "IsOutputLog", IsOutputLog.ToString()));
					DttmFormat = RegistryIO.GetValue(RegConfigSubKey, "DttmFormat", DttmFormat);
					// Unlike the other reads, the third argument here is string.Empty, not the
					// current list. String2AnnounceIdList turns empty text into an empty list.
					AnnounceIdList = String2AnnounceIdList(RegistryIO.GetValue(RegConfigSubKey, "AnnounceId", string.Empty));
					// These folders are read independently of DefaultDocDirectory, so they keep
					// their stored values even when DefSetting changes below.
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
					// This is read last, and the log, temp and import folders read above are not
					// recomputed from the new value.
					DefaultDocDirectory = RegistryIO.GetValue(RegConfigSubKey, "DefSetting", DefaultDocDirectory);
				}
				catch { }
			}
		}
		#endregion
		/// <summary>
		/// 内容を表示するデバック用メソッド
		/// </summary>
		/// <returns></returns>
		public static string Trace()
		{
			// Builds one newline-separated string listing each setting. The labels mostly match
			// the registry value names in SaveRegistry, and the announce list appears comma-joined
			// as it is stored.
			return (	"IsDesktopNotice              = " + IsDesktopNotice.ToString()
					+ "\nIsInitialStart               = " + IsInitialStart.ToString()
					+ "\nIsMonitorRemovableDisk       = " + IsMonitorRemovableDisk.ToString()
					+ "\nIsFormatedMediaOnly          = " + IsFormatedMediaOnly.ToString()
					+ "\nTransferMode                 = " + TransferMode.ToString()
					+ "\nIsMonitorFolder              = " + IsMonitorFolder.ToString()
					+ "\nMonitoringFolderPath         = " + MonitoringFolderPath
					+ "\nTransferFolderPath           = " + TransferFolderPath
                    + "\nIsTransferMovFolder          = " + IsTransferMovFolder.ToString()
                    + "\nTransferMovFolderPath        = " + TransferMovFolderPath
					+ "\nIsRemoveOrigin               = " + IsRemoveOrigin.ToString()
					+ "\nIsNoTransInfoImage           = " + IsNoTransInfoImage.ToString()
					+ "\nIsPaddingZero                = " + IsPaddingZero.ToString()
					+ "\nPaddingDigit                 = " + PaddingDigit
					+ "\nIsXMLExport                  = " + IsXMLExport.ToString()
					+ "\nIsSerialNoDivide             = " + IsSerialNoDivide.ToString()
					+ "\nIsInFilesMax1000             = " + IsInFilesMax1000.ToString()
					+ "\nIsDuplicateCaptureCheckEnable= " + IsDuplicateCaptureCheckEnable.ToString()
					+ "\nIsFolderNmWithoutPatientNm   = " + IsFolderNmWithoutPatientNm.ToString()
					+ "\nIsSaveDatetimeSubFolder      = " + IsSaveDatetimeSubFolder.ToString()
					+ "\nIsNotTransMIF                = " + IsNotTransMIF.ToString()
					+ "\nIsNotTransNoIDPic            = " + IsNotTransNoIDPic.ToString()
					+ "\nRemovePersonalInfo           = " + RemovePersonalInfo.ToString()
					+ "\nIsOutputLog                  = " + IsOutputLog.ToString()
					+ "\nDttmFormat                   = " + DttmFormat
					+ "\nAnnounceId                   = " + AnnounceIdList2String(AnnounceIdList)
					+ "\nDefLog                       = " + DefaultLogDirectory
					+ "\nDefTmp                       = " + DefaultTmpDirectory
					+ "\nDefImp                       = " + DefaultImpDirectory
					+ "\nIsAutoEject                  = " + IsAutoEject.ToString()
					+ "\nFolderCheckInterval          = " + FolderCheckInterval
					+ "\nFileDetectionWaitTime        = " + FileDetectionWaitTime
					+ "\nFirstStartDelayTime          = " + FirstStartDelayTime
					+ "\nLockFilePath                 = " + LockFilePath
					+ "\nIsLockFile                   = " + IsLockFile.ToString()
					+ "\nLockFileCheckInterval        = " + LockFileCheckInterval
					+ "\nLogFileKeepDays              = " + LogFileKeepDays
					+ "\nMoveToTrash                  = " + MoveToTrash.ToString()
					+ "\nFormatedFileCheckInterval    = " + FormatedFileCheckInterval
					+ "\nFormatedFileCheckTimes       = " + FormatedFileCheckTimes
					+ "\nDefSetting                   = " + DefaultDocDirectory
					);
		}
		/// <summary>
		/// The member names double as the registry text for TransferMode, so renaming one changes
		/// what SaveRegistry writes and what GetTransferMode recognizes.
		/// </summary>
		public enum TransferModeEnum
		{
			Auto,
			Manual
		}
		/// <summary>
		/// Matching is exact and case-sensitive: auto in lowercase, or an empty string, falls to
		/// the default and yields Auto.
		/// </summary>
		public static TransferModeEnum GetTransferMode(string transferModeValue)
		{
			switch (transferModeValue)
			{
				case"Auto":return TransferModeEnum.Auto;
				case"Manual":return TransferModeEnum.Manual;
                default: return TransferModeEnum.Auto;
            }
		}
		/// <summary>
		/// Copies the list into an array and joins it with commas. An empty list gives an empty
		/// string, and a null list throws inside the try, which also returns an empty string.
		/// </summary>
		public static string AnnounceIdList2String(List<string> list)
		{
			try
			{
				int i = 0;
				string[] values = new string[list.Count];
				foreach (string appId in list)
					values[i++] = appId;
				return string.Join(",", values);
			}
			catch
			{
				return string.Empty;
			}
		}
		/// <summary>
		/// Splits on commas and drops empty pieces; for example, a,,b, becomes a and b. Null input
		/// throws inside the try and yields an empty list, and an id that contains a comma comes
		/// back as two ids.
		/// </summary>
		public static List<string> String2AnnounceIdList(string list)
		{
			try
			{
				string[] values = list.Split(new char[] {','});
				List<string> NewList = new List<string>();
				foreach (string appId in values)
					if (appId != string.Empty)
						NewList.Add(appId);
				return NewList;
 			}
			catch
			{
				return new List<string>();
			}
		}
		/// <summary>
		/// マイビデオの場所を返す
		/// </summary>
		/// <returns></returns>
		public static string GetMyVideos()
		{
			string pathAddress = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			// If the Personal path has no backslash, LastIndexOf returns -1 and Remove throws
			// ArgumentOutOfRangeException, which this method does not catch.
			string pathAddressParent = pathAddress.Remove(pathAddress.LastIndexOf(@"\"));
			//最後に文字列の最後に'\Videos'を結合して完成
			return pathAddressParent + @"\Videos\";
		}
		/// <summary>
		/// Sends a file to the recycle bin only when its path lies under the import folder and
		/// MoveToTrash is on.
		/// </summary>
		public static void MoveImageInImportToTrush(string path)
		{
			// UIOption.AllDialogs shows the shell's progress and error dialogs. A user cancel
			// raises OperationCanceledException, which the empty catch swallows along with every
			// other failure.
			try
			{
				// Contains is an ordinal, case-sensitive substring test, so a path whose letter
				// case differs from DefaultImpDirectory is left in place.
				if (path.Contains(DefaultImpDirectory) && MoveToTrash)
					FileSystem.DeleteFile(path, UIOption.AllDialogs, RecycleOption.SendToRecycleBin);
			}
			catch
			{
			}
		}
		/// <summary>
		/// 設定ファイルを読む
		/// 書いた人次第なので注意
		/// </summary>
		/// <param name="filePath"></param>
		/// <returns></returns>
		public static bool ImportSettingFile(string filePath)
		{
			// Writes the imported values straight to the registry, not to the fields, so
			// LoadRegistory must run afterwards for them to take effect.
			try
			{
				// Serializer does the deserialization; a missing or malformed file throws here,
				// and the method returns false without touching the registry.
				Serializer ser = new Serializer();
				SureFileSetting setting = ser.XmlFileToSerialize<SureFileSetting>(filePath);
				// Each value falls back to the current in-memory setting when the file leaves it
				// null or empty. Non-empty text is written as given, so a flag such as yes is only
				// rejected later, when LoadRegistory parses it.
				RegistryIO.SetValue(RegConfigSubKey, "DesktopNotice", string.IsNullOrEmpty(setting.DesktopNotice) ? IsDesktopNotice.ToString() : setting.DesktopNotice);
				RegistryIO.SetValue(RegConfigSubKey, "InitialStart", string.IsNullOrEmpty(setting.InitialStart) ? IsInitialStart.ToString() : setting.InitialStart);
				RegistryIO.SetValue(RegConfigSubKey, "MonitorRemovableDisk", string.IsNullOrEmpty(setting.MonitorRemovableDisk) ? IsMonitorRemovableDisk.ToString() : setting.MonitorRemovableDisk);
				RegistryIO.SetValue(RegConfigSubKey, "FormatedMediaOnly", string.IsNullOrEmpty(setting.FormatedMediaOnly) ? IsFormatedMediaOnly.ToString() : setting.FormatedMediaOnly);
				RegistryIO.SetValue(RegConfigSubKey, "TransferMode", string.IsNullOrEmpty(setting.TransferMode) ? TransferMode.ToString() : setting.TransferMode);
				RegistryIO.SetValue(RegConfigSubKey, "MonitorFolder", string.IsNullOrEmpty(setting.MonitorFolder) ? IsMonitorFolder.ToString() : setting.MonitorFolder);
				RegistryIO.SetValue(RegConfigSubKey, "MonitoringFolderPath", string.IsNullOrEmpty(setting.MonitoringFolderPath) ? MonitoringFolderPath : setting.MonitoringFolderPath);
				RegistryIO.SetValue(RegConfigSubKey, "TransferFolderPath", string.IsNullOrEmpty(setting.TransferFolderPath) ? TransferFolderPath : setting.TransferFolderPath);
                RegistryIO.SetValue(RegConfigSubKey, "TransferMovFolder", string.IsNullOrEmpty(setting.TransferMovFolder) ? IsTransferMovFolder.ToString() : setting.TransferMovFolder);
                RegistryIO.SetValue(RegConfigSubKey, "TransferMovFolderPath", string.IsNullOrEmpty(setting.TransferMovFolderPath) ? TransferMovFolderPath : setting.TransferMovFolderPath);
                RegistryIO.SetValue(RegConfigSubKey, "RemoveOrigin", string.IsNullOrEmpty(setting.RemoveOrigin) ? IsRemoveOrigin.ToString() : setting.RemoveOrigin);
				RegistryIO.SetValue(RegConfigSubKey, "NoTransInfoImage", string.IsNullOrEmpty(setting.NoTransInfoImage) ? IsNoTransInfoImage.ToString() : setting.NoTransInfoImage);
				RegistryIO.SetValue(RegConfigSubKey, "IsPaddingZero", string.IsNullOrEmpty(setting.IsPaddingZero) ? IsPaddingZero.ToString() : setting.IsPaddingZero);
				RegistryIO.SetValue(RegConfigSubKey, "PaddingDigit", string.IsNullOrEmpty(setting.PaddingDigit) ? PaddingDigit : setting.PaddingDigit);
				RegistryIO.SetValue(RegConfigSubKey, "IsXMLExport", string.IsNullOrEmpty(setting.IsXMLExport) ? IsXMLExport.ToString() : setting.IsXMLExport);
				RegistryIO.SetValue(RegConfigSubKey, "IsSerialNoDivide", string.IsNullOrEmpty(setting.IsSerialNoDivide) ? IsSerialNoDivide.ToString() : setting.IsSerialNoDivide);
				RegistryIO.SetValue(RegConfigSubKey, "IsInFilesMax1000", string.IsNullOrEmpty(setting.IsInFilesMax1000) ? IsInFilesMax1000.ToString() : setting.IsInFilesMax1000);
				RegistryIO.SetValue(RegConfigSubKey, "IsDuplicateCaptureCheckEnable", string.IsNullOrEmpty(setting.IsDuplicateCaptureCheckEnable) ? IsDuplicateCaptureCheckEnable.ToString() : setting.IsDuplicateCaptureCheckEnable);
				RegistryIO.SetValue(RegConfigSubKey, "IsFolderNmWithoutPatientNm", string.IsNullOrEmpty(setting.IsFolderNmWithoutPatientNm) ? IsFolderNmWithoutPatientNm.ToString() : setting.IsFolderNmWithoutPatientNm);
				RegistryIO.SetValue(RegConfigSubKey, "SaveDatetimeSubFolder", string.IsNullOrEmpty(setting.SaveDatetimeSubFolder) ? IsSaveDatetimeSubFolder.ToString() : setting.SaveDatetimeSubFolder);
				RegistryIO.SetValue(RegConfigSubKey, "IsNotTransMIF", string.IsNullOrEmpty(setting.IsNotTransMIF) ? IsNotTransMIF.ToString() : setting.IsNotTransMIF);
				RegistryIO.SetValue(RegConfigSubKey, "IsNotTransNoIDPic", string.IsNullOrEmpty(setting.IsNotTransNoIDPic) ? IsNotTransNoIDPic.ToString() : setting.IsNotTransNoIDPic);
				RegistryIO.SetValue(RegConfigSubKey, "RemovePersonalInfo", string.IsNullOrEmpty(setting.RemovePersonalInfo) ? RemovePersonalInfo.ToString() : setting.RemovePersonalInfo);
				RegistryIO.SetValue(RegConfigSubKey, "IsOutputLog", string.IsNullOrEmpty(setting.IsOutputLog) ? IsOutputLog.ToString() : setting.IsOutputLog);
				RegistryIO.SetValue(RegConfigSubKey, "DttmFormat", string.IsNullOrEmpty(setting.DttmFormat) ? DttmFormat : setting.DttmFormat);
				// The file's AnnounceId is taken as a string that is already comma-joined.
				RegistryIO.SetValue(RegConfigSubKey, "AnnounceId", string.IsNullOrEmpty(setting.AnnounceId) ? AnnounceIdList2String(AnnounceIdList) : setting.AnnounceId);
				RegistryIO.SetValue(RegConfigSubKey, "DefLog", string.IsNullOrEmpty(setting.DefLog) ? DefaultLogDirectory : setting.DefLog);
				RegistryIO.SetValue(RegConfigSubKey, "DefTmp", string.IsNullOrEmpty(setting.DefTmp) ? DefaultTmpDirectory : setting.DefTmp);
				RegistryIO.SetValue(RegConfigSubKey, "DefImp", string.IsNullOrEmpty(setting.DefImp) ? DefaultImpDirectory : setting.DefImp);
				RegistryIO.SetValue(RegConfigSubKey, "AutoEject", string.IsNullOrEmpty(setting.AutoEject) ? IsAutoEject.ToString() : setting.AutoEject);
				RegistryIO.SetValue(RegConfigSubKey, "FolderCheckInterval", string.IsNullOrEmpty(setting.FolderCheckInterval) ? FolderCheckInterval : setting.FolderCheckInterval);
				RegistryIO.SetValue(RegConfigSubKey, "FileDetectionWaitTime", string.IsNullOrEmpty(setting.FileDetectionWaitTime) ? FileDetectionWaitTime.ToString() : setting.FileDetectionWaitTime);
				RegistryIO.SetValue(RegConfigSubKey, "FirstStartDelayTime", string.IsNullOrEmpty(setting.FirstStartDelayTime) ? FirstStartDelayTime : setting.FirstStartDelayTime);
				RegistryIO.SetValue(RegConfigSubKey, "LockFilePath", string.IsNullOrEmpty(setting.LockFilePath) ? LockFilePath : setting.LockFilePath);
				RegistryIO.SetValue(RegConfigSubKey, "IsLockFile", string.IsNullOrEmpty(setting.IsLockFile) ? IsLockFile.ToString() : setting.IsLockFile);
				RegistryIO.SetValue(RegConfigSubKey, "LockFileCheckInterval", string.IsNullOrEmpty(setting.LockFileCheckInterval) ? LockFileCheckInterval : setting.LockFileCheckInterval);
				RegistryIO.SetValue(RegConfigSubKey, "LogFileKeepDays", string.IsNullOrEmpty(setting.LogFileKeepDays) ? LogFileKeepDays : setting.LogFileKeepDays);
				RegistryIO.SetValue(RegConfigSubKey, "MoveToTrash", string.IsNullOrEmpty(setting.MoveToTrash) ? MoveToTrash.ToString() : setting.MoveToTrash);
				RegistryIO.SetValue(RegConfigSubKey, "FormatedFileCheckInterval", string.IsNullOrEmpty(setting.FormatedFileCheckInterval) ? FormatedFileCheckInterval : setting.FormatedFileCheckInterval);
				RegistryIO.SetValue(RegConfigSubKey, "FormatedFileCheckTimes", string.IsNullOrEmpty(setting.FormatedFileCheckTimes) ? FormatedFileCheckTimes : setting.FormatedFileCheckTimes);
				// DefSetting, written last, carries the settings folder that LoadRegistory assigns
				// to DefaultDocDirectory.
				RegistryIO.SetValue(RegConfigSubKey, "DefSetting", string.IsNullOrEmpty(setting.DefSetting) ? DefaultDocDirectory : setting.DefSetting);
				// DeleteSettingFile on the deserialized object is reached only after every
				// registry write has succeeded.
				setting.DeleteSettingFile();
				return true;
			}
			catch
			{
				// A failure partway through leaves the values already written in the registry;
				// false only tells the caller that the import did not finish.
				return false;
			}
		}
	}
}
