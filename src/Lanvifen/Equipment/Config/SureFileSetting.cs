/*
 * Holds every application setting as a string field and fills all of them from the registry
 * section App\Config, reading one registry value per field under the field's own name. Export
 * passes an empty string as the third argument to each RegistryIO.GetValue call and stores the
 * result unchanged, so nothing is parsed or checked here and callers convert numbers and flags
 * themselves. DeleteSettingFile removes the import settings file at
 * CurrentConfig.ImportSettingFilePath. Program.Main imports that same file whenever it has to
 * rebuild the registry, so if the file is deleted first, that startup logs an error and ends
 * before the main window opens.
 */
using System;
using System.IO;
using Lanvifen.Equipment.IO;
using Lanvifen.Equipment.Config;
using Lanvifen.Equipment.Log;
using SureFile.Properties;

namespace Lanvifen.Equipment.Config
{
    /// <summary>
    /// The state is exactly the set of public String fields below, with no properties or logic,
    /// which is why the whole instance can be marked Serializable. A new setting needs both a field
    /// here and a matching line in Export; without that line the field stays null after Export.
    /// </summary>
    [Serializable()]
    public class SureFileSetting
    {
        /// <summary>
        /// No field has an initializer, so each one is null until Export assigns it. After Export,
        /// each field holds the registry string or whatever RegistryIO.GetValue returns when it is
        /// given an empty third argument.
        /// </summary>
        public String AnnounceId;
        public String AutoEject;
        public String DefImp;
        public String DefLog;
        public String DefSetting;
        public String DefTmp;
        public String DepartmentFolder;
        public String DesktopNotice;
        public String DttmFormat;
        public String FileDetectionWaitTime;
        /// <summary>
        /// Settings such as FirstStartDelayTime, FolderCheckInterval and PaddingDigit look numeric
        /// but are stored as raw strings. Nothing here rejects a value like abc, so any failure
        /// appears only where a caller parses the value.
        /// </summary>
        public String FirstStartDelayTime;
        public String FolderCheckInterval;
        public String FormatedFileCheckInterval;
        public String FormatedFileCheckTimes;
        public String FormatedMediaOnly;
        public String InitialStart;
        /// <summary>
        /// Flag-style settings, such as InitialStart and the fields beginning with Is, are also
        /// plain strings, and this class does not define which strings mean on or off.
        /// </summary>
        public String IsDuplicateCaptureCheckEnable;
        public String IsFolderNmWithoutPatientNm;
        public String IsInFilesMax1000;
        public String IsLockFile;
        public String IsNotTransMIF;
        public String IsNotTransNoIDPic;
        public String LogLevel;
        public String IsPaddingZero;
        public String IsSerialNoDivide;
        public String IsXMLExport;
        public String LockFileCheckInterval;
        public String LockFilePath;
        public String LogFileKeepDays;
        public String MonitorFolder;
        public String MonitoringFolderPath;
        public String MonitorRemovableDisk;
        public String MoveToTrash;
        public String NoTransInfoImage;
        public String PaddingDigit;
        public String RemoveOrigin;
        public String RemovePersonalInfo;
        public String SaveDatetimeSubFolder;
        public String TransferFolderPath;
        public String TransferMode;
        public String TransferMovFolder;
        public String TransferMovFolderPath;
        /// <summary>
        /// Filling these two fields does not change the mutex name that Program.Main builds,
        /// because Main reads CurrentConfig.SystemNm_jp and CurrentConfig.SystemNm_en rather than
        /// this class.
        /// </summary>
        public String SystemNm_jp;
        public String SystemNm_en;
        public String TransferFileNm;
        public String IsUseComboboxTransferFolder;
        public String TransferForHiVisual;
        public String TransferMovAddSubFolder;
        public String DuplicateNumbering;
        public String IsDrawingFlgCheck;
        public String IsCreateDefTransferFolder;
        public String IsReturnActionGateFolderNW;
        public String DefTransferFolderPath;
        public String DefTransferMovFolderPath;
        public String IsCreateDefTransferMovFolder;
        public String IsTransferPathHasPatientInfo;
        /// <summary>
        /// These address fields are copied as text like the rest. Program.Main passes
        /// CurrentConfig.AppUpdateCheckURL, not this field, to RegistryIO.RegistOrganize.
        /// </summary>
        public String AppAnnounceCheckURL_EN;
        public String AppAnnounceCheckURL_JP;
        public String AppUpdateCheckURL;
        public String DefDocFolderNm;
        public String DefMovFolderNm;
        public String DefMovSubFolder;
        public String DefPicFolderNm;
        public String DefTransFolderNW;
        public String HIVISUAL_TRANSFER_DEF_PATH;
        public String NEOPREMIUM_TRANSFER_DEF_PATH;
        /// <summary>
        /// The fields beginning with Visible_ and Enabled_ follow the same pattern: one registry
        /// value per field, under the same name, kept as a string with no conversion.
        /// </summary>
        public String Visible_cboTransferFolder;
        public String Visible_cboTransferMovFolder;
        public String Visible_btnImport;
        public String Visible_btnExport;
        public String Visible_btnDetailSet;
        public String Enabled_chkMonitorRemovableDisk;
        public String Enabled_chkTransferMovFolder;
        public String Enabled_chkNotransInfoImage;
        public String Enabled_chkSaveDatetimeSubFolder;
        public String Enabled_chkInitialStart;
        public String Enabled_chkSerialNoDivide;
        public String Enabled_chkInFilesMax1000;
        public String Enabled_chkDuplicateCaptureCheckEnable;
        public String Enabled_chkFolderNmWithoutPatientNm;
        public String Enabled_chkNotTransNoIDPic;
        public String Visible_MenuItemUpdate;
        public String Visible_MenuRemoteSupport;
        public String Enabled_pnlTransfer;
        public String Enabled_pnlTransferMovFolder;
        public String Enabled_pnlDttmFormat;

        /// <summary>
        /// The constructor sets nothing, so an instance made with it alone has only null fields,
        /// not empty strings, until Export fills them.
        /// </summary>
        public SureFileSetting() { }

        /// <summary>
        /// Reads rather than writes: it copies the current registry values into this object and
        /// overwrites every field, so calling it twice gives the latest registry state without
        /// keeping any earlier values. Every call uses the section App\Config and the field's own
        /// name as the value name, so a serialized copy of this object lines up one-to-one with the
        /// registry values.
        /// </summary>
        public void Export()
        {
            // Each call passes the section, the value name and an empty string. The section text
            // ends in a backslash and is repeated on every line, so changing the section means
            // editing all of these calls.
            AnnounceId = RegistryIO.GetValue("App\\Config\\", "AnnounceId", "");
            AutoEject = RegistryIO.GetValue("App\\Config\\", "AutoEject", "");
            DefImp = RegistryIO.GetValue("App\\Config\\", "DefImp", "");
            DefLog = RegistryIO.GetValue("App\\Config\\", "DefLog", "");
            DefTmp = RegistryIO.GetValue("App\\Config\\", "DefTmp", "");
            // DefSetting is read after DefTmp, unlike the order of the field declarations above.
            // The calls do not depend on each other, so their order has no effect on the result.
            DefSetting = RegistryIO.GetValue("App\\Config\\", "DefSetting", "");
            DepartmentFolder = RegistryIO.GetValue("App\\Config\\", "DepartmentFolder", "");
            DesktopNotice = RegistryIO.GetValue("App\\Config\\", "DesktopNotice", "");
            DttmFormat = RegistryIO.GetValue("App\\Config\\", "DttmFormat", "");
            FileDetectionWaitTime = RegistryIO.GetValue("App\\Config\\", "FileDetectionWaitTime", "");
            FirstStartDelayTime = RegistryIO.GetValue("App\\Config\\", "FirstStartDelayTime", "");
            FolderCheckInterval = RegistryIO.GetValue("App\\Config\\", "FolderCheckInterval", "");
            FormatedFileCheckInterval = RegistryIO.GetValue("App\\Config\\", "FormatedFileCheckInterval", "");
            FormatedFileCheckTimes = RegistryIO.GetValue("App\\Config\\", "FormatedFileCheckTimes", "");
            FormatedMediaOnly = RegistryIO.GetValue("App\\Config\\", "FormatedMediaOnly", "");
            InitialStart = RegistryIO.GetValue("App\\Config\\", "InitialStart", "");
            IsDuplicateCaptureCheckEnable = RegistryIO.GetValue("App\\Config\\", "IsDuplicateCaptureCheckEnable", "");
            IsFolderNmWithoutPatientNm = RegistryIO.GetValue("App\\Config\\", "IsFolderNmWithoutPatientNm", "");
            IsInFilesMax1000 = RegistryIO.GetValue("App\\Config\\", "IsInFilesMax1000", "");
            IsLockFile = RegistryIO.GetValue("App\\Config\\", "IsLockFile", "");
            IsNotTransMIF = RegistryIO.GetValue("App\\Config\\", "IsNotTransMIF", "");
            IsNotTransNoIDPic = RegistryIO.GetValue("App\\Config\\", "IsNotTransNoIDPic", "");
            LogLevel = RegistryIO.GetValue("App\\Config\\", "LogLevel", "");
            IsPaddingZero = RegistryIO.GetValue("App\\Config\\", "IsPaddingZero", "");
            IsSerialNoDivide = RegistryIO.GetValue("App\\Config\\", "IsSerialNoDivide", "");
            IsXMLExport = RegistryIO.GetValue("App\\Config\\", "IsXMLExport", "");
            LockFileCheckInterval = RegistryIO.GetValue("App\\Config\\", "LockFileCheckInterval", "");
            LockFilePath = RegistryIO.GetValue("App\\Config\\", "LockFilePath", "");
            LogFileKeepDays = RegistryIO.GetValue("App\\Config\\", "LogFileKeepDays", "");
            MonitorFolder = RegistryIO.GetValue("App\\Config\\", "MonitorFolder", "");
            MonitoringFolderPath = RegistryIO.GetValue("App\\Config\\", "MonitoringFolderPath", "");
            MonitorRemovableDisk = RegistryIO.GetValue("App\\Config\\", "MonitorRemovableDisk", "");
            MoveToTrash = RegistryIO.GetValue("App\\Config\\", "MoveToTrash", "");
            NoTransInfoImage = RegistryIO.GetValue("App\\Config\\", "NoTransInfoImage", "");
            PaddingDigit = RegistryIO.GetValue("App\\Config\\", "PaddingDigit", "");
            RemoveOrigin = RegistryIO.GetValue("App\\Config\\", "RemoveOrigin", "");
            RemovePersonalInfo = RegistryIO.GetValue("App\\Config\\", "RemovePersonalInfo", "");
            SaveDatetimeSubFolder = RegistryIO.GetValue("App\\Config\\", "SaveDatetimeSubFolder", "");
            TransferFolderPath = RegistryIO.GetValue("App\\Config\\", "TransferFolderPath", "");
            TransferMode = RegistryIO.GetValue("App\\Config\\", "TransferMode", "");
            TransferMovFolder = RegistryIO.GetValue("App\\Config\\", "TransferMovFolder", "");
            TransferMovFolderPath = RegistryIO.GetValue("App\\Config\\", "TransferMovFolderPath", "");
            SystemNm_jp = RegistryIO.GetValue("App\\Config\\", "SystemNm_jp", "");
            SystemNm_en = RegistryIO.GetValue("App\\Config\\", "SystemNm_en", "");
            TransferFileNm = RegistryIO.GetValue("App\\Config\\", "TransferFileNm", "");
            IsUseComboboxTransferFolder = RegistryIO.GetValue("App\\Config\\", "IsUseComboboxTransferFolder", "");
            TransferForHiVisual = RegistryIO.GetValue("App\\Config\\", "TransferForHiVisual", "");
            TransferMovAddSubFolder = RegistryIO.GetValue("App\\Config\\", "TransferMovAddSubFolder", "");
            DuplicateNumbering = RegistryIO.GetValue("App\\Config\\", "DuplicateNumbering", "");
            IsDrawingFlgCheck = RegistryIO.GetValue("App\\Config\\", "IsDrawingFlgCheck", "");
            IsCreateDefTransferFolder = RegistryIO.GetValue("App\\Config\\", "IsCreateDefTransferFolder", "");
            IsReturnActionGateFolderNW = RegistryIO.GetValue("App\\Config\\", "IsReturnActionGateFolderNW", "");
            DefTransferFolderPath = RegistryIO.GetValue("App\\Config\\", "DefTransferFolderPath", "");
            DefTransferMovFolderPath = RegistryIO.GetValue("App\\Config\\", "DefTransferMovFolderPath", "");
            IsCreateDefTransferMovFolder = RegistryIO.GetValue("App\\Config\\", "IsCreateDefTransferMovFolder", "");
            IsTransferPathHasPatientInfo = RegistryIO.GetValue("App\\Config\\", "IsTransferPathHasPatientInfo", "");
            AppAnnounceCheckURL_EN = RegistryIO.GetValue("App\\Config\\", "AppAnnounceCheckURL_EN", "");
            AppAnnounceCheckURL_JP = RegistryIO.GetValue("App\\Config\\", "AppAnnounceCheckURL_JP", "");
            AppUpdateCheckURL = RegistryIO.GetValue("App\\Config\\", "AppUpdateCheckURL", "");
            DefDocFolderNm = RegistryIO.GetValue("App\\Config\\", "DefDocFolderNm", "");
            DefMovFolderNm = RegistryIO.GetValue("App\\Config\\", "DefMovFolderNm", "");
            DefMovSubFolder = RegistryIO.GetValue("App\\Config\\", "DefMovSubFolder", "");
            DefPicFolderNm = RegistryIO.GetValue("App\\Config\\", "DefPicFolderNm", "");
            DefTransFolderNW = RegistryIO.GetValue("App\\Config\\", "DefTransFolderNW", "");
            HIVISUAL_TRANSFER_DEF_PATH = RegistryIO.GetValue("App\\Config\\", "HIVISUAL_TRANSFER_DEF_PATH", "");
            NEOPREMIUM_TRANSFER_DEF_PATH = RegistryIO.GetValue("App\\Config\\", "NEOPREMIUM_TRANSFER_DEF_PATH", "");
            Visible_cboTransferFolder = RegistryIO.GetValue("App\\Config\\", "Visible_cboTransferFolder", "");
            Visible_cboTransferMovFolder = RegistryIO.GetValue("App\\Config\\", "Visible_cboTransferMovFolder", "");
            Visible_btnImport = RegistryIO.GetValue("App\\Config\\", "Visible_btnImport", "");
            Visible_btnExport = RegistryIO.GetValue("App\\Config\\", "Visible_btnExport", "");
            Visible_btnDetailSet = RegistryIO.GetValue("App\\Config\\", "Visible_btnDetailSet", "");
            Enabled_chkMonitorRemovableDisk = RegistryIO.GetValue("App\\Config\\", "Enabled_chkMonitorRemovableDisk", "");
            Enabled_chkTransferMovFolder = RegistryIO.GetValue("App\\Config\\", "Enabled_chkTransferMovFolder", "");
            Enabled_chkNotransInfoImage = RegistryIO.GetValue("App\\Config\\", "Enabled_chkNotransInfoImage", "");
            Enabled_chkSaveDatetimeSubFolder = RegistryIO.GetValue("App\\Config\\", "Enabled_chkSaveDatetimeSubFolder", "");
            Enabled_chkInitialStart = RegistryIO.GetValue("App\\Config\\", "Enabled_chkInitialStart", "");
            Enabled_chkSerialNoDivide = RegistryIO.GetValue("App\\Config\\", "Enabled_chkSerialNoDivide", "");
            Enabled_chkInFilesMax1000 = RegistryIO.GetValue("App\\Config\\", "Enabled_chkInFilesMax1000", "");
            Enabled_chkDuplicateCaptureCheckEnable = RegistryIO.GetValue("App\\Config\\", "Enabled_chkDuplicateCaptureCheckEnable", "");
            Enabled_chkFolderNmWithoutPatientNm = RegistryIO.GetValue("App\\Config\\", "Enabled_chkFolderNmWithoutPatientNm", "");
            Enabled_chkNotTransNoIDPic = RegistryIO.GetValue("App\\Config\\", "Enabled_chkNotTransNoIDPic", "");
            Visible_MenuItemUpdate = RegistryIO.GetValue("App\\Config\\", "Visible_MenuItemUpdate", "");
            Visible_MenuRemoteSupport = RegistryIO.GetValue("App\\Config\\", "Visible_MenuRemoteSupport", "");
            Enabled_pnlTransfer = RegistryIO.GetValue("App\\Config\\", "Enabled_pnlTransfer", "");
            Enabled_pnlTransferMovFolder = RegistryIO.GetValue("App\\Config\\", "Enabled_pnlTransferMovFolder", "");
            Enabled_pnlDttmFormat = RegistryIO.GetValue("App\\Config\\", "Enabled_pnlDttmFormat", "");
        }

        /// <summary>
        /// Deletes the file that Program.Main checks with File.Exists before it imports settings
        /// into a rebuilt registry. File.Delete does not throw when the file is already absent. It
        /// does throw when the directory is missing, the path is invalid, or the file is in use or
        /// read-only, and this method passes those exceptions on to the caller.
        /// </summary>
        public void DeleteSettingFile()
        {
            File.Delete(CurrentConfig.ImportSettingFilePath);
        }
    }
}
