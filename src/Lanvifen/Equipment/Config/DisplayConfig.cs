/*
 * Which controls of the settings windows are shown and which can be changed. CurrentConfig
 * persists every flag in the registry and the settings file; FrmMain and FrmSub apply them.
 */
namespace Lanvifen.Equipment.Config
{
    public static class DisplayConfig
    {
        public static bool Visible_cboTransferFolder = false;
        public static bool Visible_cboTransferMovFolder = false;
        public static bool Visible_btnImport = true;
        public static bool Visible_btnExport = true;
        public static bool Visible_btnDetailSet = true;
        public static bool Visible_MenuItemUpdate = true;
        public static bool Visible_MenuRemoteSupport = true;

        public static bool Enabled_chkMonitorRemovableDisk = true;
        public static bool Enabled_chkTransferMovFolder = true;
        public static bool Enabled_chkNotransInfoImage = true;
        public static bool Enabled_chkSaveDatetimeSubFolder = true;
        public static bool Enabled_chkInitialStart = true;
        public static bool Enabled_chkSerialNoDivide = true;
        public static bool Enabled_chkInFilesMax1000 = true;
        public static bool Enabled_chkDuplicateCaptureCheckEnable = true;
        public static bool Enabled_chkFolderNmWithoutPatientNm = true;
        public static bool Enabled_chkNotTransNoIDPic = true;

        public static bool Enabled_pnlTransfer = true;
        public static bool Enabled_pnlTransferMovFolder = true;
        public static bool Enabled_pnlDttmFormat = true;
    }
}
