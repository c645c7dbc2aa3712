/*
 * Holds the application's settings as a flat set of public string fields and fills them from the
 * current user's registry. Export reads each field through RegistryIO.GetValue from a value of the
 * same name under the App\Config\ subkey, with an empty string as the default. A missing key or
 * value therefore leaves the field as "" rather than null. Numbers, flags and paths all stay as
 * text, and whoever reads a field parses it. The class is marked Serializable, which
 * BinaryFormatter needs, and has a public parameterless constructor, which XmlSerializer needs.
 * DeleteSettingFile works apart from the registry and removes a file whose path comes from
 * CurrentConfig.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Lanvifen.Equipment.IO;

namespace Lanvifen.Equipment.Config
{	
	/// <summary>
	/// SureFileSettingクラスです。
	/// 設定情報をレジストリから読み込んで保持します。
	/// </summary>
	[Serializable()]
	public class SureFileSetting	
	{
		//------------------------------------
		// プロパティ
		//------------------------------------

		public string AnnounceId;
		/// <summary>
		/// Like AnnounceId above, each field is filled only by its matching GetValue call in
		/// Export, and nothing maps names automatically. A new setting needs both a field here and
		/// a read below using the same value name.
		/// </summary>
		public string AutoEject;
		public string DefImp;
		public string DefLog;
		public string DefSetting;
		public string DefTmp;
		public string DepartmentFolder;
		public string DesktopNotice;
		public string DttmFormat;
		public string FileDetectionWaitTime;
		public string FirstStartDelayTime;
		public string FolderCheckInterval;
		public string FormatedFileCheckInterval;
		public string FormatedFileCheckTimes;
		public string FormatedMediaOnly;
		public string InitialStart;
		public string IsDuplicateCaptureCheckEnable;
		public string IsFolderNmWithoutPatientNm;
		public string IsInFilesMax1000;
		public string IsLockFile;
		public string IsNotTransMIF;
		public string IsNotTransNoIDPic;
		public string IsOutputLog;
		public string IsPaddingZero;
		public string IsSerialNoDivide;
		public string IsXMLExport;
		public string LockFileCheckInterval;
		public string LockFilePath;
		public string LogFileKeepDays;
		public string MonitorFolder;
		public string MonitoringFolderPath;
		public string MonitorRemovableDisk;
		public string MoveToTrash;
		public string NoTransInfoImage;
		public string PaddingDigit;
		public string RemoveOrigin;
		public string RemovePersonalInfo;
		public string SaveDatetimeSubFolder;
		public string TransferFolderPath;
		public string TransferMode;
		public string TransferMovFolder;
		public string TransferMovFolderPath;
	
		#region "import / export"

		/// <summary>
		/// SureFileSettingにエクスポートします(レジストリからの読込）
		/// </summary>
		public void Export()
		{
			// レジストリのRegistryIOを直接呼び出す
			this.AnnounceId = RegistryIO.GetValue("App\\Config\\", "AnnounceId", "");
			// RegistryIO puts BaseKey, CompanyNameKey and AppNameKey in front of the subkey. With
			// their initial values this reads AutoEject from
			// HKEY_CURRENT_USER\Software\Company\App\App\Config\. The result is the stored
			// object's ToString text, so a DWORD holding 30 comes back as "30".
			this.AutoEject  = RegistryIO.GetValue("App\\Config\\", "AutoEject", "");
			this.DefImp = RegistryIO.GetValue("App\\Config\\", "DefImp", "");
			this.DefLog = RegistryIO.GetValue("App\\Config\\", "DefLog", "");
			this.DefTmp = RegistryIO.GetValue("App\\Config\\", "DefTmp", "");
			this.DefSetting = RegistryIO.GetValue("App\\Config\\", "DefSetting", "");
			this.DepartmentFolder = RegistryIO.GetValue("App\\Config\\", "DepartmentFolder", "");
			this.DesktopNotice = RegistryIO.GetValue("App\\Config\\", "DesktopNotice", "");
			this.DttmFormat = RegistryIO.GetValue("App\\Config\\", "DttmFormat", "");
			this.FileDetectionWaitTime = RegistryIO.GetValue("App\\Config\\", "FileDetectionWaitTime", "");
			this.FirstStartDelayTime = RegistryIO.GetValue("App\\Config\\", "FirstStartDelayTime", "");
			this.FolderCheckInterval = RegistryIO.GetValue("App\\Config\\", "FolderCheckInterval", "");
			this.FormatedFileCheckInterval = RegistryIO.GetValue("App\\Config\\", "FormatedFileCheckInterval", "");
			this.FormatedFileCheckTimes  = RegistryIO.GetValue("App\\Config\\", "FormatedFileCheckTimes", "");
			this.FormatedMediaOnly = RegistryIO.GetValue("App\\Config\\", "FormatedMediaOnly", "");
			this.InitialStart = RegistryIO.GetValue("App\\Config\\", "InitialStart", "");
			this.IsDuplicateCaptureCheckEnable = RegistryIO.GetValue("App\\Config\\", "IsDuplicateCaptureCheckEnable", "");
			this.IsFolderNmWithoutPatientNm = RegistryIO.GetValue("App\\Config\\", "IsFolderNmWithoutPatientNm", "");
			this.IsInFilesMax1000 = RegistryIO.GetValue("App\\Config\\", "IsInFilesMax1000", "");
			this.IsLockFile = RegistryIO.GetValue("App\\Config\\", "IsLockFile", "");
			this.IsNotTransMIF = RegistryIO.GetValue("App\\Config\\", "IsNotTransMIF", "");
			this.IsNotTransNoIDPic = RegistryIO.GetValue("App\\Config\\", "IsNotTransNoIDPic", "");
			this.IsOutputLog = RegistryIO.GetValue("App\\Config\\", "IsOutputLog", "");
			this.IsPaddingZero = RegistryIO.GetValue("App\\Config\\", "IsPaddingZero", "");
			this.IsSerialNoDivide = RegistryIO.GetValue("App\\Config\\", "IsSerialNoDivide", "");
			this.IsXMLExport = RegistryIO.GetValue("App\\Config\\", "IsXMLExport", "");
			this.LockFileCheckInterval = RegistryIO.GetValue("App\\Config\\", "LockFileCheckInterval", "");
			this.LockFilePath = RegistryIO.GetValue("App\\Config\\", "LockFilePath", "");
			this.LogFileKeepDays = RegistryIO.GetValue("App\\Config\\", "LogFileKeepDays", "");
			this.MonitorFolder = RegistryIO.GetValue("App\\Config\\", "MonitorFolder", "");
			this.MonitoringFolderPath = RegistryIO.GetValue("App\\Config\\", "MonitoringFolderPath", "");
			this.MonitorRemovableDisk = RegistryIO.GetValue("App\\Config\\", "MonitorRemovableDisk", "");
			this.MoveToTrash = RegistryIO.GetValue("App\\Config\\", "MoveToTrash", "");
			this.NoTransInfoImage = RegistryIO.GetValue("App\\Config\\", "NoTransInfoImage", "");
			this.PaddingDigit = RegistryIO.GetValue("App\\Config\\", "PaddingDigit", "");
			this.RemoveOrigin = RegistryIO.GetValue("App\\Config\\", "RemoveOrigin", "");
			this.RemovePersonalInfo = RegistryIO.GetValue("App\\Config\\", "RemovePersonalInfo", "");
			this.SaveDatetimeSubFolder = RegistryIO.GetValue("App\\Config\\", "SaveDatetimeSubFolder", "");
			this.TransferFolderPath = RegistryIO.GetValue("App\\Config\\", "TransferFolderPath", "");
			this.TransferMode = RegistryIO.GetValue("App\\Config\\", "TransferMode", "");
			this.TransferMovFolder = RegistryIO.GetValue("App\\Config\\", "TransferMovFolder", "");
			// Export writes nothing and reports no failure, because GetValue swallows registry
			// errors. Afterwards a field holding "" may mean an empty value, a missing value or an
			// unreadable key.
			this.TransferMovFolderPath = RegistryIO.GetValue("App\\Config\\", "TransferMovFolderPath", "");
		}

		#endregion

		/// <summary>
		/// 取込用の設定ファイルを削除します
		/// </summary>
		public void DeleteSettingFile()
		{
			// File.Delete does nothing when the file is absent. It still throws for a missing
			// directory or an invalid path, and nothing in this method catches that.
			File.Delete(CurrentConfig.ImportSettingFilePath);
		}

		/// <summary>
		/// Every field is null until Export runs. After Export no field is null, because GetValue
		/// falls back to its "" default whenever the read fails.
		/// </summary>
		public SureFileSetting()
		{}
	} // public class SureFileSetting
} // namespace Lanvifen.Equipment.Config
