/*
 * Runs as a tray-resident settings window that imports image and movie files from removable drives
 * and from a watched folder into transfer folders. The constructor and the Load handler read the
 * shared Config.CurrentConfig, check that the configured folders exist, start two timers and the
 * storage monitor, and scan the watched folder and the re-import folder once. Drive insertions
 * arrive through WndProc and StorageMonitor, and file creations arrive through two
 * FileSystemWatchers; both routes end in Transfer.Push, whose finish event may show a completion
 * dialog. The settings controls are filled from Config.CurrentConfig and written back to it, and
 * _InputCheck gates every save. Closing the window only hides it; _Quit removes the tray icon and
 * ends the process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using Lanvifen.Equipment.IO;
using Lanvifen.Equipment.Config;
using Lanvifen.Equipment.Log;
using Lanvifen.Equipment.Util;
using SureFile.AppLogic;
using Microsoft.Win32;


namespace SureFile.Forms
{
    public class FrmMain : Form
    {
        /// <summary>
        /// 30 * 1000 = 30000 milliseconds, which is 30 seconds. It is assigned directly to
        /// checkTimer.Interval, so the one-shot automatic update check fires 30 seconds after
        /// construction.
        /// </summary>
        private const int CHECKING_WAIT_SECONDS = 30 * 1000;        //自動アップデートチェック(起動30[sec]後)

        /// <summary>
        /// ↓WM_DEVICECHANGEイベントのうち必要なもの ( ← リムーバブルディスク挿抜検知に使用)
        /// </summary>
        private enum WM : int
        {
            /// <summary>
            /// Only these message values are compared in WndProc. Any other message is passed first
            /// to StorageMonitor and then to the base window procedure.
            /// </summary>
            WM_SYSCOMMAND = 0x0112,
            WM_DEVICECHANGE = 0x0219,       //DEV_BROADCAST_HDRイベント用メッセージ※DBT_DEVICEARRIVAL,DBT_DEVICEREMOVECOMPLETEは処理しない
            WM_SHNOTIFY = 0x0401,           //SHNOTIFYSTRUCTイベント用メッセージ※使っていません
            WM_QUERYENDSESSION = 0x0011,    //ログオフ、またはシャットダウン
            WM_QUIT = 0x0012,
        }
        /// <summary>
        /// WndProc compares this against the WParam of WM_SYSCOMMAND so that a minimize request
        /// hides the window instead of minimizing it.
        /// </summary>
        IntPtr SC_MINIMIZE = (IntPtr)0xF020;

        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ContextMenuStrip notifiIconContextMenu;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Quit;
        private System.Windows.Forms.ToolStripMenuItem MenuItemConfig;
        private System.Windows.Forms.ToolStripMenuItem MenuItemUpdate;
        private System.Windows.Forms.ToolStripMenuItem MenuItemVersion;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

        private System.Windows.Forms.GroupBox grpMonitoring;

        private System.Windows.Forms.GroupBox grpTransfer;
        private System.Windows.Forms.Button btnChangeMonitorFolder;
        private System.Windows.Forms.TextBox txtMonitorFolder;

        private System.Windows.Forms.RadioButton rdoAutoTransfer;
        private System.Windows.Forms.RadioButton rdoManualTransfer;
        private System.Windows.Forms.CheckBox chkMonitorRemovableDisk;
                
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboDateFormat;
        private System.Windows.Forms.CheckBox chkSaveDatetimeSubFolder;
        private System.Windows.Forms.CheckBox chkRemoveOrigin;
        private System.Windows.Forms.Button btnChangeTransferFolder;
        private System.Windows.Forms.TextBox txtTransferFolder;
        private System.Windows.Forms.Panel pnlTransfer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel pnlMonitorFolder;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDlg;
        private System.Windows.Forms.GroupBox grpGeneral;
        private System.Windows.Forms.CheckBox chkInitialStart;
        private System.Windows.Forms.ToolStripMenuItem MenuItemHelp;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.IO.FileSystemWatcher fileSystemWatcher;
        private System.Windows.Forms.CheckBox chkFormatedMediaOnly;
        private System.Windows.Forms.CheckBox chkNotransInfoImage;
        private System.Windows.Forms.Panel pnlDatetimeFormat;
        private System.Windows.Forms.Label lblCautionSDCartProtection;
        private System.Windows.Forms.ToolStripMenuItem MenuItemOpenForwardingFolder;
        private System.Windows.Forms.Button btnDetailSet;
        private System.Windows.Forms.Timer checkTimer;
        private System.Windows.Forms.ToolStripMenuItem MenuRemoteSupport;
        private System.Windows.Forms.CheckBox chkMonitorFolder;
        private System.Windows.Forms.CheckBox chkAutoEject;
        private System.Windows.Forms.Label lblCautionAutoEject;
        private System.Windows.Forms.CheckBox chkTransferMOVFolder;
        private System.Windows.Forms.Panel pnlTransfeMOVFolder;
        private System.Windows.Forms.TextBox txtTransferMOVFolder;
        private System.Windows.Forms.Button btnChangeTransferMOVFolder;
        private System.Windows.Forms.ToolStripMenuItem MenuItemOpenForwardingImageFolder;
        private System.Windows.Forms.ToolStripMenuItem MenuItemOpenForwardingMovieFolder;
        /// <summary>
        /// Receives the window messages forwarded from WndProc and raises the insert and remove
        /// events. It is bound to this form in FrmMain_Load.
        /// </summary>
        private StorageMonitor _StorageMon = new StorageMonitor(); //デバイス挿抜イベントを監視

        /// <summary>
        /// Import queue shared by the drive path and both folder watchers. Its OnTransferFinish
        /// event is wired in the constructor.
        /// </summary>
        private Transfer _Transfer = new Transfer();
        private Timer lockCheckTimer;
        private System.IO.FileSystemWatcher impFileSystemWatcher;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnImport;
        /// <summary>
        /// Child forms are created on first use and kept in these fields. A null value means the
        /// form does not exist yet. _FrmSub is set back to null after an OK close so that the next
        /// _LoadConfig builds it again.
        /// </summary>
        private FrmVersion _FrmVersion = null;
        private FrmHigherVersion _FrmupdateList = null;
        private FrmHigherVersionError _FrmupdateListErr = null;
        private FrmSub _FrmSub = null;

        /// <summary>
        /// Set by the constructor when a folder problem was reported. FrmMain_Load then opens the
        /// settings window so the user can correct the path.
        /// </summary>
        private bool _IsOnLoadDisplay = false;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The order matters here. The watcher paths and folder checks must run before the timers
        /// start and before the startup scan, because the scan depends on IsFind.
        /// </summary>
        public FrmMain()
        {
            string msg = String.Empty;

            //必須コンポーネント化
            InitializeComponent();

            //フォーム表示値
            this.Text = string.Format("{0} - {1}", this.Text, CurrentAssembly.Product);
            // Used as both the tray tooltip text and the default balloon title, in the form
            // "Product VerX".
            string popUpMessage = String.Format("{0} Ver{1}", CurrentAssembly.Product, CurrentAssembly.VersionShortStr);
            notifyIcon.BalloonTipTitle = notifyIcon.Text = popUpMessage;

            //現行の設定取得
            Config cfg = Config.CurrentConfig;
            // Setting FileSystemWatcher.Path to a missing or empty directory throws. The error is
            // reported only when folder monitoring is enabled; otherwise it passes silently.
            try
            {
                //ファイルシステム監視ディレクトリセット
                fileSystemWatcher.Path = cfg.MonitoringFolderPath;
                fileSystemWatcher.IncludeSubdirectories = true;

                impFileSystemWatcher.Path = cfg.DefaultImpDirectory;
                impFileSystemWatcher.IncludeSubdirectories = true;
            }
            catch
            {
                if (cfg.IsMonitorFolder)
                {
                    //指定フォルダ監視、例外
                    msg = Properties.Resources.Meesage_FileSystemWatcherExceptionErr.Replace("#", cfg.MonitoringFolderPath);
                    LogWriter.WriteErr(msg);
                    MessageBox.Show(msg, cfg.ErrMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    _IsOnLoadDisplay = true;
                }
            }

            //転送先ディレクトリ
            Boolean IsFind = false;
            // A blank transfer path skips the existence check entirely, so IsFind stays false.
            if (cfg.TransferFolderPath.Trim() != String.Empty)
            {
                // Makes two attempts, and sleeps FolderCheckInterval milliseconds after each
                // failed one. With an interval of 1000, a missing folder delays startup by about 2
                // seconds before the error is shown.
                for (int i = 0, j = 2; i < j; i++) //ネットワーク周りのトラブルの対処
                {
                    if (Directory.Exists(cfg.TransferFolderPath))
                    {
                        IsFind = true;
                        break;
                    }
                    // int.Parse throws on a non-numeric setting, and nothing here catches that
                    // exception.
                    System.Threading.Thread.Sleep(int.Parse(cfg.FolderCheckInterval));
                }
                if (!IsFind)
                {
                    msg = SureFile.Properties.Resources.Meesage_TransferDirectoryNoneExceptionErr.Replace("#", cfg.TransferFolderPath);
                    LogWriter.WriteErr(msg);
                    MessageBox.Show(msg, cfg.ErrMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    _IsOnLoadDisplay = true;
                }
            }

            //転送先MOVディレクトリ
            if (cfg.IsTransferMovFolder && cfg.TransferMovFolderPath.Trim() != String.Empty)
            {
                IsFind = false;
                for (int i = 0, j = 2; i < j; i++) //ネットワーク周りのトラブルの対処
                {
                    if (Directory.Exists(cfg.TransferMovFolderPath))
                    {
                        IsFind = true;
                        break;
                    }
                    System.Threading.Thread.Sleep(int.Parse(cfg.FolderCheckInterval));
                }
                if (!IsFind)
                {
                    msg = SureFile.Properties.Resources.Meesage_TransferDirectoryNoneExceptionErr.Replace("#", cfg.TransferMovFolderPath);
                    LogWriter.WriteErr(msg);
                    MessageBox.Show(msg, cfg.ErrMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    _IsOnLoadDisplay = true;
                }
            }

            //自動アップデート用タイマー
            checkTimer.Interval = CHECKING_WAIT_SECONDS;
            // Runs once. _AutoUpdateCheck disables the timer in its finally block.
            checkTimer.Enabled = true;

            //ロックファイル削除タイマー
            lockCheckTimer.Interval = int.Parse(cfg.LockFileCheckInterval);
            // Each tick deletes the lock file at VarLockFilePath. The transfer methods switch this
            // timer off around their Push calls.
            lockCheckTimer.Enabled = true;

            _Transfer.OnTransferFinish += new Transfer.EventTransferFinish(_Transfer_OnTransferFinish);

            // Created early because _SaveConfig reads the detail settings from this form.
            if (_FrmSub == null) _FrmSub = new FrmSub();

            // The remote-support menu entry appears only under a Japanese UI culture. The
            // auto-eject caution label is also reduced to 8 point.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP")
            {
                MenuRemoteSupport.Visible = true;
                MenuRemoteSupport.Enabled = true;
                lblCautionAutoEject.Font = new Font(lblCautionAutoEject.Font.FontFamily, 8);
            }

            //起動時取り込み
            if (IsFind && cfg.IsMonitorFolder) fileSystemWatcher_Created(null, new FileSystemEventArgs(WatcherChangeTypes.All, cfg.MonitoringFolderPath, String.Empty));
            // The re-import folder is always scanned at startup, whatever the monitoring settings
            // are.
            impFileSystemWatcher_Created(null, new FileSystemEventArgs(WatcherChangeTypes.All, cfg.DefaultImpDirectory, String.Empty));
        }

        /// <summary>
        /// ウィンドウプロシージャ
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // On log-off, shutdown or quit, the tray icon is removed through _Quit before the
            // default handling runs.
            try
            {
                //ログオフ、およびシャットダウン
                if (m.Msg == (int)WM.WM_QUERYENDSESSION || m.Msg == (int)WM.WM_QUIT)
                {
                    //終了処理（アイコンを消してから既定の処理）
                    _Quit();
                    // Forwarded after the cleanup so the system still gets the default reply to
                    // the message.
                    base.WndProc(ref m);
                    return;
                }
                //ストレージ挿抜イベント
                if (!_StorageMon.HandleStorageEvent(ref m))
                {
                    //最小化
                    //上位に通知
                    if (m.Msg == (int)WM.WM_SYSCOMMAND && m.WParam == (IntPtr)SC_MINIMIZE) this.Hide();
                    else base.WndProc(ref m);
                }
            }
            catch { }
        }

        #region "プライベートメソッド"
        /// <summary>
        /// Maps between the lowercase .NET tokens and the uppercase tokens shown in the combo box.
        /// For example, "yyyyMMdd" becomes "YYYYMMDD" for display, and "YYYYMMDD" becomes
        /// "yyyyMMdd" again on save. "MM" is left unchanged in both directions.
        /// </summary>
        private string _ConvertDTFormat(String value,Boolean isFormatToText)
        {
            if (isFormatToText) return value.Replace("yyyy", "YYYY").Replace("dd", "DD");
            else return value.Replace("YYYY", "yyyy").Replace("DD", "dd");
        }
        /// <summary>
        /// 設定をロードする
        /// </summary>
        private void _LoadConfig()
        {
            // Copies every setting into the controls. It is called on each show, so edits that
            // were never applied are thrown away. Any exception leaves the controls partly filled.
            try
            {
                chkInitialStart.Checked =               Config.CurrentConfig.IsInitialStart;
                chkMonitorRemovableDisk.Checked =       Config.CurrentConfig.IsMonitorRemovableDisk;
                chkFormatedMediaOnly.Checked =          Config.CurrentConfig.IsFormatedMediaOnly;
                rdoAutoTransfer.Checked =               (Config.CurrentConfig.TransferMode == Config.TransferModeEnum.Atuto ? true : false);
                rdoManualTransfer.Checked =             (Config.CurrentConfig.TransferMode == Config.TransferModeEnum.Manual ? true : false);
                chkAutoEject.Checked =                  Config.CurrentConfig.IsAutoEject;
                chkMonitorFolder.Checked =              Config.CurrentConfig.IsMonitorFolder;
                txtMonitorFolder.Text =                 Config.CurrentConfig.MonitoringFolderPath;
                txtTransferFolder.Text =                Config.CurrentConfig.TransferFolderPath;
                chkTransferMOVFolder.Checked =          Config.CurrentConfig.IsTransferMovFolder;
                txtTransferMOVFolder.Text =             Config.CurrentConfig.TransferMovFolderPath;
                chkRemoveOrigin.Checked =               Config.CurrentConfig.IsRemoveOrigin;
                chkNotransInfoImage.Checked =           Config.CurrentConfig.IsNoTransInfoImage;
                chkSaveDatetimeSubFolder.Checked =      Config.CurrentConfig.IsSaveDatetimeSubFolder;
                cboDateFormat.Text =                    _ConvertDTFormat(Config.CurrentConfig.DttmFormat,true);

                // Repeats the rule from chkFormatedMediaOnly_CheckedChanged, because that handler
                // fires only when the check state actually changes. Without the formatted-media
                // restriction, the mode is forced to manual and cannot be changed.
                if (chkFormatedMediaOnly.Checked)
                {
                    rdoManualTransfer.Enabled = true;
                    rdoAutoTransfer.Enabled = true;
                }
                else
                {
                    rdoManualTransfer.Checked = true;
                    rdoManualTransfer.Enabled = false;
                    rdoAutoTransfer.Enabled = false;
                }

                //OKで閉じたサブフォームを再生成
                if (_FrmSub == null) _FrmSub = new FrmSub();
                //詳細設定画面
                _FrmSub.IsXMLExport = Config.CurrentConfig.IsXMLExport;
                _FrmSub.IsZeroPadding = Config.CurrentConfig.IsPaddingZero;
                _FrmSub.IsSerialNoDivide = Config.CurrentConfig.IsSerialNoDivide;
                _FrmSub.IsInFilesMax1000 = Config.CurrentConfig.IsInFilesMax1000;
                _FrmSub.IsDuplicateCaptureCheckEnable = Config.CurrentConfig.IsDuplicateCaptureCheckEnable;
                _FrmSub.IsFolderNmWithoutPatientNm = Config.CurrentConfig.IsFolderNmWithoutPatientNm;
                _FrmSub.IsNotTransMIF = Config.CurrentConfig.IsNotTransMIF;
                _FrmSub.IsNotTransNoIDPic = Config.CurrentConfig.IsNotTransNoIDPic;
                _FrmSub.RemovePersonalInfo = Config.CurrentConfig.RemovePersonalInfo;
                _FrmSub.IsOutputLog = Config.CurrentConfig.IsOutputLog;
                _FrmSub.ZeroPaddingDigit = Config.CurrentConfig.PaddingDigit;
                _FrmSub.MoveToTrash = Config.CurrentConfig.MoveToTrash;

                //起動時実行登録
                if (Config.CurrentConfig.IsInitialStart) RegistryIO.RegistCurrentVersionRun(Application.ProductName, Application.ExecutablePath);
                else RegistryIO.UnregistCurrentVersionRun(Application.ProductName);

                //ロックファイル用ディレクトリ
                Config.CurrentConfig.VarLockFilePath = Config.CurrentConfig._CreateLockFilePath(Config.CurrentConfig.LockFilePath);
                //設定・シーケンスファイル用ディレクトリ
                Config.CurrentConfig.VarSettingFilePath = Config.CurrentConfig._CreateSettingFilePath(Config.CurrentConfig.DefaultDocDirectory);

                LogWriter.WriteDebug(String.Format("設定値をフォームにロードしました"));
                LogWriter.Trace(Config.CurrentConfig.Trace());
            }
            catch { }
        }

        /// <summary>
        /// 設定をセーブする
        /// </summary>
        private void _SaveConfig()
        {
            // Precondition: _FrmSub must exist. If it is null, the exception is swallowed after
            // the main-form values have been copied into CurrentConfig and before SaveRegistry
            // runs.
            try
            {
                // Always forced on. This makes _Transfer_OnTransferFinish show the "zero files"
                // message when a card import moves nothing.
                Config.CurrentConfig.IsDesktopNotice        = true;
                Config.CurrentConfig.IsInitialStart         = chkInitialStart.Checked;
                Config.CurrentConfig.IsMonitorRemovableDisk = chkMonitorRemovableDisk.Checked;
                Config.CurrentConfig.IsFormatedMediaOnly    = chkFormatedMediaOnly.Checked;
                Config.CurrentConfig.TransferMode           = (rdoAutoTransfer.Checked ? Config.TransferModeEnum.Atuto : Config.TransferModeEnum.Manual);
                Config.CurrentConfig.IsAutoEject            = chkAutoEject.Checked;
                Config.CurrentConfig.IsMonitorFolder        = chkMonitorFolder.Checked;
                // Paths are trimmed before they are stored. _InputCheck compares the trimmed text
                // with the same rule.
                Config.CurrentConfig.MonitoringFolderPath   = txtMonitorFolder.Text.Trim();
                Config.CurrentConfig.TransferFolderPath     = txtTransferFolder.Text.Trim();
                Config.CurrentConfig.IsTransferMovFolder    = chkTransferMOVFolder.Checked;
                Config.CurrentConfig.TransferMovFolderPath  = txtTransferMOVFolder.Text.Trim();
                Config.CurrentConfig.IsRemoveOrigin         = chkRemoveOrigin.Checked;
                Config.CurrentConfig.IsNoTransInfoImage     = chkNotransInfoImage.Checked;
                Config.CurrentConfig.IsSaveDatetimeSubFolder= chkSaveDatetimeSubFolder.Checked;
                // Converts the displayed uppercase tokens back into .NET format tokens before
                // storing.
                Config.CurrentConfig.DttmFormat             = _ConvertDTFormat(cboDateFormat.Text,false);

                //詳細設定画面
                Config.CurrentConfig.IsXMLExport                = _FrmSub.IsXMLExport;          ;
                Config.CurrentConfig.IsPaddingZero              = _FrmSub.IsZeroPadding;        ;
                Config.CurrentConfig.IsSerialNoDivide           = _FrmSub.IsSerialNoDivide;     ;
                Config.CurrentConfig.IsInFilesMax1000           = _FrmSub.IsInFilesMax1000;     ;
                Config.CurrentConfig.IsDuplicateCaptureCheckEnable     = _FrmSub.IsDuplicateCaptureCheckEnable;     ;
                Config.CurrentConfig.IsFolderNmWithoutPatientNm = _FrmSub.IsFolderNmWithoutPatientNm;;
                Config.CurrentConfig.IsNotTransMIF              = _FrmSub.IsNotTransMIF;        ;
                Config.CurrentConfig.IsNotTransNoIDPic          = _FrmSub.IsNotTransNoIDPic;    ;
                Config.CurrentConfig.RemovePersonalInfo         = _FrmSub.RemovePersonalInfo;   ;
                Config.CurrentConfig.IsOutputLog                = _FrmSub.IsOutputLog;          ;
                Config.CurrentConfig.PaddingDigit               = _FrmSub.ZeroPaddingDigit;     ;
                Config.CurrentConfig.MoveToTrash                = _FrmSub.MoveToTrash;       ;

                // Persists the values first. The Run registration and the path derivation below
                // then read the updated settings.
                Config.CurrentConfig.SaveRegistry();

                //起動時実行登録
                if (Config.CurrentConfig.IsInitialStart) RegistryIO.RegistCurrentVersionRun(Application.ProductName, Application.ExecutablePath);
                else RegistryIO.UnregistCurrentVersionRun(Application.ProductName);

                //ロックファイル用ディレクトリ
                Config.CurrentConfig.VarLockFilePath = Config.CurrentConfig._CreateLockFilePath(Config.CurrentConfig.LockFilePath);
                //設定・シーケンスファイル用ディレクトリ
                Config.CurrentConfig.VarSettingFilePath = Config.CurrentConfig._CreateSettingFilePath(Config.CurrentConfig.DefaultDocDirectory);

                LogWriter.WriteDebug(String.Format("フォーム指示内容を設定値にセーブしました"));
                LogWriter.Trace(Config.CurrentConfig.Trace());
            }
            catch { }
        }

        /// <summary>
        /// Applies the stored settings to the watchers. It must run after _SaveConfig, because it
        /// reads CurrentConfig and not the controls.
        /// </summary>
        private void _RefreshTasks()
        {
            //ファイルシステム監視
            try
            {
                // The folder watcher is enabled only when monitoring is on and the path is
                // non-empty and exists. Otherwise it is turned off, so a missing folder does not
                // raise an exception.
                if (Config.CurrentConfig.IsMonitorFolder && Config.CurrentConfig.MonitoringFolderPath != String.Empty && Directory.Exists(Config.CurrentConfig.MonitoringFolderPath))
                {
                    fileSystemWatcher.Path = Config.CurrentConfig.MonitoringFolderPath;
                    fileSystemWatcher.EnableRaisingEvents = true;
                }
                else
                {
                    fileSystemWatcher.EnableRaisingEvents = false;
                }

                //指定フォルダからの再取り込み監視は常に有効
                impFileSystemWatcher.Path = Config.CurrentConfig.DefaultImpDirectory;
                // Setting Path throws if DefaultImpDirectory is missing. The catch then also skips
                // the menu switch below.
                impFileSystemWatcher.EnableRaisingEvents = true;

                //メニュー切り替え
                _ChangeContextMenuTransferFolder();
            }
            catch { }
        }
        /// <summary>
        /// 入力チェック
        /// </summary>
        /// <returns></returns>
        private bool _InputCheck()
        {
            // Checks run in a fixed order. The first one that fails shows its message and returns
            // false, so at most one error is shown per attempt.
            try
            {
                string errMsg = String.Empty;

                //リムーバブル自動
                if (chkMonitorRemovableDisk.Checked)
                {
                    // Applies only when removable-disk monitoring is on. At least one transfer
                    // mode must be selected.
                    if (!rdoAutoTransfer.Checked && !rdoManualTransfer.Checked)
                    {
                        MessageBox.Show(
                              Properties.Resources.ErrMessage_InputCheckErr0001
                            , String.Format("{0} - {1}", Properties.Resources.MessageBoxCaptionErr, CurrentAssembly.Product)
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Exclamation
                            );
                        return false;
                    }
                }
                //指定フォルダ有効
                if (chkMonitorFolder.Checked)
                {
                    if (txtMonitorFolder.Text.Trim() == String.Empty)
                    {
                        MessageBox.Show(
                              Properties.Resources.ErrMessage_InputCheckErr0002
                            , String.Format("{0} - {1}", Properties.Resources.MessageBoxCaptionErr, CurrentAssembly.Product)
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Exclamation
                            );
                        return false;
                    }
                }
                //転送先ディレクトリ次フォルダフォーマット
                if (chkSaveDatetimeSubFolder.Checked)
                {
                    // The combo box is a DropDownList, so SelectedItem is null only when nothing
                    // has been picked.
                    if (cboDateFormat.SelectedItem == null)
                    {
                        MessageBox.Show(
                              Properties.Resources.ErrMessage_InputCheckErr0003
                            , String.Format("{0} - {1}", Properties.Resources.MessageBoxCaptionErr, CurrentAssembly.Product)
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Exclamation
                            );
                        return false;
                    }
                }
                //転送先ディレクトリ
                if (txtTransferFolder.Text.Trim() == String.Empty)
                {
                    MessageBox.Show(
                          Properties.Resources.ErrMessage_InputCheckErr0004
                        , String.Format("{0} - {1}", Properties.Resources.MessageBoxCaptionErr, CurrentAssembly.Product)
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Exclamation
                        );
                    return false;
                }

                //転送先ディレクトリ
                if (chkTransferMOVFolder.Checked && txtTransferMOVFolder.Text.Trim() == String.Empty)
                {
                    MessageBox.Show(
                          Properties.Resources.ErrMessage_InputCheckErr0007
                        , String.Format("{0} - {1}", Properties.Resources.MessageBoxCaptionErr, CurrentAssembly.Product)
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Exclamation
                        );
                    return false;
                }


                //リムーバブル・指定フォルダ非設定
                if (!chkMonitorRemovableDisk.Checked && !chkMonitorFolder.Checked)
                {
                    MessageBox.Show(
                          Properties.Resources.ErrMessage_InputCheckErr0005
                        , String.Format("{0} - {1}", Properties.Resources.MessageBoxCaptionErr, CurrentAssembly.Product)
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Exclamation
                        );
                    return false;
                }
               
                //転送先フォルダが監視対象フォルダと同一ディレクトリにある
                if (chkMonitorFolder.Checked)
                {
                    // Both paths are normalized to end in one separator, so that a folder is not
                    // matched by a sibling whose name shares a prefix. With a monitor folder of
                    // C:\In, the transfer folder C:\In\Out gives "C:\In\Out\", which starts with
                    // "C:\In\" and is rejected. C:\Inbox gives "C:\Inbox\", which does not match
                    // and is allowed.
                    if ((txtTransferFolder.Text.Trim().TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar)
                        .StartsWith(txtMonitorFolder.Text.Trim().TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                    {
                        MessageBox.Show(
                              Properties.Resources.ErrMessage_InputCheckErr0006
                            , String.Format("{0} - {1}", Properties.Resources.MessageBoxCaptionErr, CurrentAssembly.Product)
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Exclamation
                            );
                        return false;
                    }
                }

                return true;
            }
            catch { return false; }

        }
        
        /// <summary>
        /// Reloads the settings before showing, so the window always reflects the stored values
        /// rather than earlier unsaved edits.
        /// </summary>
        private void _ShowMainForm()
        {
            try
            {
                _LoadConfig();
                // The designer starts the form minimized, so the state is reset before Show.
                WindowState = FormWindowState.Normal;

                Show();
                Activate();
            }
            catch { }
        }
        
        private void _HideMainForm()
        {
            try
            {
                // The window is hidden only while the tray icon exists. After _Quit hides the
                // icon, this does nothing.
                if (notifyIcon.Visible)
                {
                    this.Hide();
                }
            }
            catch { }
        }

        /// <summary>
        /// Opens the detail-settings form, or brings an existing one to the front. The values it
        /// holds are read back by _SaveConfig.
        /// </summary>
        private void _OpenSubForm()
        {
            try
            {
                if (_FrmSub == null)
                {
                    _FrmSub = new FrmSub();
                }
                if (!_FrmSub.Visible)
                {
                    _FrmSub.Visible = true;
                    // Centers the sub form over the main form, but only when it becomes visible. A
                    // form that is already open keeps its position.
                    _FrmSub.Left = Left + ((Width - _FrmSub.Width) / 2);
                    _FrmSub.Top = Top + ((Height - _FrmSub.Height) / 2);
                }
                _FrmSub.BringToFront();
            }
            catch { }
        }

        /// <summary>
        /// Shared by OK and Apply. It validates, saves, then reapplies the watchers. Only OK, with
        /// isHide true, hides the window and closes the detail form.
        /// </summary>
        private void _SaveAndHideMainForm(Boolean isHide)
        {
            try
            {
                if (_InputCheck())
                {
                    _SaveConfig();
                    _RefreshTasks();

                    if (isHide)
                    {
                        _HideMainForm();

                        //開かれているサブフォーム画面も閉じる
                        if (_FrmSub != null)
                        {
                            if (_FrmSub.Visible)
                            {
                                _FrmSub.Close();
                                // Discarded after closing. The next _LoadConfig recreates it from
                                // the saved configuration.
                                _FrmSub = null;
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Decides whether an inserted drive is imported. It returns early when removable
        /// monitoring is off, when the Pause file exists, or when the required marker file never
        /// appears.
        /// </summary>
        private void _TransferStorage(StorageEventArgs args)
        {
            Boolean IsFileExistent = false;
            try
            {
                //リムーバブル監視無効
                if (!Config.CurrentConfig.IsMonitorRemovableDisk)
                {
                    LogWriter.WriteDebug(String.Format("「リムーバブルディスク監視」は無効に設定されているため取込は行われません"));
                    return;
                }

                //他システムで同一のSDカードを使用している場合はスルー
                string fileNm = System.IO.Path.Combine(Config.CurrentConfig.VarSettingFilePath, "Pause");
                if ( System.IO.File.Exists(fileNm))
                {
                    LogWriter.WriteDebug(String.Format("他のシステムで使用しているため、リムーバブルディスクからの取込は行われません"));
                    return;
                }
				
                //フォーマットされたカードのみ監視対象とする
                if (Config.CurrentConfig.IsFormatedMediaOnly)
                {
                    LogWriter.WriteDebug(String.Format("「カメラでフォーマットされたＳＤカードのみ監視対象とする」がチェックされています"));
                    // Polls for the ESP_SD file at the drive root up to FormatedFileCheckTimes
                    // times, sleeping FormatedFileCheckInterval milliseconds after each miss. With
                    // 5 tries at 200 ms, an unmarked card blocks this thread for about 1 second
                    // before it is skipped.
                    for (int i = 0; i < int.Parse(Config.CurrentConfig.FormatedFileCheckTimes); i++)
                    {
                        if (System.IO.File.Exists(System.IO.Path.Combine(args.Drive.Name, "ESP_SD")))
                        {
                            IsFileExistent = true;
                            break;
                        }
                        System.Threading.Thread.Sleep(int.Parse(Config.CurrentConfig.FormatedFileCheckInterval));

                    }
                    //隠しファイルが見つからなければスルー
                    if (!IsFileExistent)
                    {
                        LogWriter.WriteDebug(String.Format("隠しファイル「{0}」が見つからないため取込は行われません", "ESP_SD"));
                        return;
                    }
                }

                // Defaults to Yes, so automatic mode queues the drive without asking.
                DialogResult retd= DialogResult.Yes;
                //手動取込モードなら、認証画面で判断
                if (Config.CurrentConfig.TransferMode == Config.TransferModeEnum.Manual)
                {
                    // Shows the drive letter, args.Drive.Name[0]. The ServiceNotification and
                    // DefaultDesktopOnly options display the question even though the settings
                    // window is hidden.
                    retd = MessageBox.Show(
                               String.Format(Properties.Resources.Message_AskImport, args.Drive.Name[0])
                             , String.Format("{0} - {1}", Properties.Resources.MessageBoxCaption_AskImport, CurrentAssembly.Product)
                             , MessageBoxButtons.YesNo
                             , MessageBoxIcon.Question
                             , MessageBoxDefaultButton.Button1
                             , MessageBoxOptions.ServiceNotification | MessageBoxOptions.DefaultDesktopOnly
                             );
                }
                if (retd == DialogResult.Yes)
                {
                    //ロックファイル削除タイマー停止
                    lockCheckTimer.Enabled = false;

                    //転送キューに登録
                    _Transfer.Push(
                              args.Drive.Name
                            , Transfer.TransferDetail.FinishNoticeTypeEnum.Message
                            , Transfer.TransferDetail.TransferTypeEnum.InDirectoryFiles
                            );
                }

                //ロックファイル削除タイマー開始
                lockCheckTimer.Enabled = true;
            }
            catch { }
        }

        /// <summary>
        /// Queues one file found in the watched folder. It does nothing when folder monitoring is
        /// disabled.
        /// </summary>
        private void _TransferDirectory(string filePath)
        {
            try
            {
                //指定フォルダ監視無効
                if (!Config.CurrentConfig.IsMonitorFolder)
                {
                    LogWriter.WriteDebug(String.Format("「指定フォルダ監視」は無効に設定されているため取込は行われません"));
                    return;
                }

                //ロックファイル削除タイマー停止
                lockCheckTimer.Enabled = false;
				
                //単一ファイルを転送キューに登録
                if (!_Transfer.Push(
                               filePath
                             , Transfer.TransferDetail.FinishNoticeTypeEnum.None
                             , Transfer.TransferDetail.TransferTypeEnum.OneFile
                           ))
                {
                    MessageBox.Show(
                        Properties.Resources.Message_ErrorEndApplication,
                        "エラー",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    _Quit();
                }
                //ロックファイル削除タイマー開始
                lockCheckTimer.Enabled = true;
            }
            catch { }

        }

        /// <summary>
        /// Same as _TransferDirectory but without the monitoring switch, so files in the re-import
        /// folder are always queued.
        /// </summary>
        private void _TransferImpDirectory(string filePath)
        {
            try
            {
                //ロックファイル削除タイマー停止
                lockCheckTimer.Enabled = false;

                //再取り込みディレクトリにあるファイルのみ
                if (!_Transfer.Push(
                          filePath
                        , Transfer.TransferDetail.FinishNoticeTypeEnum.None
                        , Transfer.TransferDetail.TransferTypeEnum.OneFile
                        ))
                {
                    MessageBox.Show(
                        Properties.Resources.Message_ErrorEndApplication,
                        "エラー",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    _Quit();
                }

                //ロックファイル削除タイマー開始
                lockCheckTimer.Enabled = true;
            }
            catch { }

        }

        /// <summary>
        /// Cancels queued work for the removed drive, keyed by its letter alone.
        /// </summary>
        private void _RemovedStorage(StorageEventArgs args)
        {
            try
            {
                //キューの登録を中止する
                _Transfer.CancelWorker(args.Drive.Name[0]);
            }
            catch { }
        }

        private void _SelectMonitorFolder()
        {
            try
            {
                //前回の設定で、選択状態にする
                try
                {
                    // A UNC path, starting with two backslashes, opens the dialog at the desktop
                    // instead. A path shorter than 2 characters throws in Substring; the inner
                    // catch then leaves the dialog's previous selection in place.
                    if (Config.CurrentConfig.MonitoringFolderPath.Substring(0,2)== @"\\") folderBrowserDlg.SelectedPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                    else folderBrowserDlg.SelectedPath = Config.CurrentConfig.MonitoringFolderPath;
                }
                catch { }
                // The one FolderBrowserDialog is shared by the three folder pickers. Its
                // SelectedPath is set again before each use.
                if (folderBrowserDlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Only the text box changes here. The value reaches the configuration when OK
                    // or Apply saves it.
                    txtMonitorFolder.Text = folderBrowserDlg.SelectedPath;
                }
            }
            catch { }
        }

        private void _SelectTransferFolder()
        {
            try
            {
                //前回の設定で、選択状態にする
                try
                {
                    // Same UNC rule and short-path fallback as the monitor-folder picker.
                    if (Config.CurrentConfig.TransferFolderPath.Substring(0, 2) == @"\\") folderBrowserDlg.SelectedPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                    else folderBrowserDlg.SelectedPath = Config.CurrentConfig.TransferFolderPath;
                }
                catch { }
                if (folderBrowserDlg.ShowDialog(this) == DialogResult.OK)
                {
                    txtTransferFolder.Text = folderBrowserDlg.SelectedPath;
                }
            }
            catch { }
        }
        private void _SelectTransferMOVFolder()
        {
            try
            {
                //前回の設定で、選択状態にする
                try
                {
                    // Same UNC rule and short-path fallback as the other two pickers.
                    if (Config.CurrentConfig.TransferMovFolderPath.Substring(0, 2) == @"\\") folderBrowserDlg.SelectedPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                    else folderBrowserDlg.SelectedPath = Config.CurrentConfig.TransferMovFolderPath;
                }
                catch { }
                if (folderBrowserDlg.ShowDialog(this) == DialogResult.OK)
                {
                    txtTransferMOVFolder.Text = folderBrowserDlg.SelectedPath;
                }
            }
            catch { }

        }

        /// <summary>
        /// 静止画用転送先メニュー切り替え
        /// </summary>
        private void _ChangeContextMenuTransferFolder()
        {
            try
            {
                // With a separate movie folder, the single "open folder" entry is replaced by
                // separate image and movie entries. Otherwise only the single entry is shown.
                if (Config.CurrentConfig.IsTransferMovFolder)
                {
                    MenuItemOpenForwardingFolder.Visible = false;
                    MenuItemOpenForwardingImageFolder.Visible = true;
                    MenuItemOpenForwardingMovieFolder.Visible = true;
                }
                else
                {
                    MenuItemOpenForwardingFolder.Visible = true;
                    MenuItemOpenForwardingImageFolder.Visible = false; 
                    MenuItemOpenForwardingMovieFolder.Visible = false;
                }
            }
            catch { }
        }
        /// <summary>
        /// Webアップデートの確認をする
        /// </summary>
        private void _UpdateCheck()
        {
            // Manual check. It subscribes to both the found and the not-found events, so a failed
            // lookup opens the error form. The automatic check does not.
            try
            {
                UpdateCheck clsVersion = new UpdateCheck();
                clsVersion.OnFoundUpdateInfo += new UpdateCheck.EventFoundUpdateInfo(chk_OnFoundUpdateInfo);
                clsVersion.OnNotFoundUpdateInfo += new UpdateCheck.EventNotFoundUpdateInfo(chk_OnNotFoundUpdateInfo);

                clsVersion.GetHigherVersion();
            }
            catch { }
        }

        /// <summary>
        /// アナウンス情報を確認表示する
        /// </summary>
        private void _AnnounceCheck()
        {
            try
            {
                // The found event opens FrmAnnounce. Nothing is shown when no announcement event
                // is raised.
                AnnounceCheck clsAnounce = new AnnounceCheck();
                clsAnounce.OnFoundAnnounceInfo += new AnnounceCheck.EventFoundAnnounceInfo(AnnounceInfo_OnFoundAnnounceInfo);

                clsAnounce.GetAnnounce();
            }
            catch { }
        }
        private void _ShowVersionForm()
        {
            try
            {
                // The first call shows the form modally. Later calls reuse the same instance by
                // making it visible again, because the field is never reset.
                if (_FrmVersion == null)
                {
                    _FrmVersion = new FrmVersion();
                    _FrmVersion.WindowState = FormWindowState.Normal;
                    _FrmVersion.ShowDialog();
                }
                else
                {
                    _FrmVersion.Visible = true;
                    _FrmVersion.Select();
                }
            }
            catch { }
        }
        private void _ShowNotFoundUpdateInfo()
        {
            try
            {
                // Created once and shown modally. Later failures make the kept instance visible
                // again.
                if (_FrmupdateListErr == null)
                {
                    _FrmupdateListErr = new FrmHigherVersionError();
                    _FrmupdateListErr.ShowDialog();
                }
                else
                {
                    _FrmupdateListErr.Visible = true;
                    _FrmupdateListErr.Select();
                }
            }
            catch { }
        }

        /// <summary>
        /// ユーザーマニュアルを参照する
        /// </summary>
        private void _ShowHelp()
        {
            try
            {
                // The help file is expected next to the executable. It is opened through its shell
                // association, and nothing happens when it is missing.
                string filePath = System.Windows.Forms.Application.StartupPath + "\\" + Properties.Resources.HelpFileName;
                if (File.Exists(filePath)) Process.Start(filePath);
            }
            catch { }

        }
        /// <summary>
        /// バルーンを表示する
        /// </summary>
        private void _ShowBoloon(ToolTipIcon icon, String title, String message, int timeoutMillisec)
        {
            try
            {
                // Overwrites the balloon title set in the constructor. Any title passed here stays
                // for later balloons.
                notifyIcon.BalloonTipIcon = icon;
                notifyIcon.BalloonTipTitle = title;
                notifyIcon.BalloonTipText = message;
                notifyIcon.ShowBalloonTip(timeoutMillisec);
            }
            catch { }
        }
        /// <summary>
        /// SDカード書込禁止にするよう促す
        /// </summary>
        private void _ShowWriteProtectCaution()
        {
            try
            {
                // The warning label shows only when removable monitoring and removal of the
                // originals are both selected.
                if (chkMonitorRemovableDisk.Checked && chkRemoveOrigin.Checked)
                    lblCautionSDCartProtection.Visible = true;
                else lblCautionSDCartProtection.Visible = false;
            }
            catch { }
        }
        /// <summary>
        /// Silent update check run by checkTimer. Only the found event is handled, so a failed
        /// lookup shows nothing.
        /// </summary>
        private void _AutoUpdateCheck()
        {
            try
            {
                //自動更新チェック
                try
                {
                    UpdateCheck clsVersion = new UpdateCheck();
                    clsVersion.OnFoundUpdateInfo += new UpdateCheck.EventFoundUpdateInfo(chk_OnFoundUpdateInfo);

                    clsVersion.GetHigherVersion();
                }
                catch { }
            }
            finally
            {
                // Disabling the timer in finally makes the check run once, even if the lookup
                // throws.
                checkTimer.Enabled = false;
            }
        }

        private void _UnnecessaryLockFileCheck()
        {
            try
            {
                // Deleted on every lockCheckTimer tick when present. The transfer methods pause
                // the timer so it does not act while they queue work.
                String fillPath = Config.CurrentConfig.VarLockFilePath;

                if (File.Exists(fillPath))
                {
                    File.Delete(fillPath);
                }
            }
            catch { }
        }

        /// <summary>
        /// Imports a settings file. It then hides the window, reloads the registry, and shows the
        /// window again so the controls display the imported values.
        /// </summary>
        private void _SelectSettingFile()
        {
            try
            {
                String fileNm = String.Empty;

                OpenFileDialog ofd = new OpenFileDialog();
                ofd.InitialDirectory = Config.CurrentConfig.ImportSettingFolderPath;
                ofd.Filter = Properties.Resources.SaveFileDialogFilter_SFST;
                ofd.RestoreDirectory = true;

                DialogResult dr = ofd.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    //ファイル名を取得する
                    fileNm = ofd.FileName;

                    // On failure, nothing is reloaded and the window stays as it is.
                    if( Config.CurrentConfig.ImportSettingFile(fileNm))
                    { 
                        //メインフォームを閉じて
                        _HideMainForm();
                        //Registoryからリロードして
                        Config.CurrentConfig.LoadRegistory();
                        //メインフォームを開く
                        _ShowMainForm();
                    }
                }
                // Not reached if an exception is thrown earlier; the outer catch swallows it.
                ofd.Dispose();
            }
            catch { }
        }

        /// <summary>
        /// Exports the current settings to an XML file chosen by the user. The result is logged
        /// either way.
        /// </summary>
        private void _SaveSettingFile()
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.InitialDirectory = Config.CurrentConfig.ExportSettingFolderPath;
                sfd.FileName = "SureFileSetting.sfst";
                sfd.Filter = Properties.Resources.SaveFileDialogFilter_SFST;
                sfd.FilterIndex = 1;

                DialogResult dr = sfd.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    // Export fills the new setting object, which is then serialized to the chosen
                    // file.
                    var set= new Lanvifen.Equipment.Config.SureFileSetting();
                    set.Export();

                    //ファイル名を取得する
                    string selectedFileName = sfd.FileName;
                    Lanvifen.Equipment.Xml.Serializer serializer = new Lanvifen.Equipment.Xml.Serializer();
                    if (serializer.SerializeToXmlFile<Lanvifen.Equipment.Config.SureFileSetting>(set, selectedFileName))
                        LogWriter.Write(String.Format("設定情報をセーブしました（ファイル：{0}）。", selectedFileName)); 
                    else LogWriter.Write("設定情報のセーブに失敗しました。");
                }
                sfd.Dispose();
            }
            catch { }
        }
        
        /// <summary>
        /// Each cleanup step has its own try, so a child form that was never created, and so throws
        /// NullReferenceException, does not stop the rest.
        /// </summary>
        private void _Quit()
        {
            try
            {
                try { _FrmSub.Dispose(); }catch { }
                try {_FrmVersion.Close(); }catch { }
                try {_FrmVersion.Dispose(); }catch { }
                try {_FrmupdateList.Close(); }catch { }
                try {_FrmupdateList.Dispose(); }catch { }

                // The icon is hidden before exit. This also lets FrmMain_FormClosing stop
                // cancelling the close.
                notifyIcon.Visible = false;
                notifyIcon.Dispose();
                // Environment.Exit(0) is the fallback when Application.Exit is not permitted.
                if (Application.AllowQuit) Application.Exit();
                else Environment.Exit(0);
            }
            catch { }
        }
        #endregion "プライベートメソッド"

        #region "コンポーネントイベント"

        /// <summary>
        /// Any mouse button opens the menu. The strip is attached only for the reflective call to
        /// NotifyIcon's non-public ShowContextMenu, then detached, so the menu appears only through
        /// this handler.
        /// </summary>
        private void notifyIcon_MouseUp(object sender, MouseEventArgs e)
        {
                //コンテキストメニューを設定して
                notifyIcon.ContextMenuStrip = notifiIconContextMenu;

                //右クリックメニューを強制表示します
                var t = typeof(NotifyIcon).GetMethod("ShowContextMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                t.Invoke(notifyIcon, null);

                notifyIcon.ContextMenuStrip = null;
        }

        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicking the tray icon opens the settings window with freshly loaded values.
            _ShowMainForm();
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            try
            {
                // The monitor must be attached before messages reach WndProc. The handlers are
                // added before any drive event can be raised.
                LogWriter.WriteDebug(String.Format("イベント：メインフォームロード"));

                //ストレージ監視オブジェクトにハンドルをセット
                _StorageMon.AtachForm(this);

                //ストレージ挿抜イベントにハンドラを追加
                _StorageMon.StorageInserted += _StorageMon_StorageInserted;
                _StorageMon.StorageRemoved += _StorageMon_StorageRemoved;
                _StorageMon.StorageFSChanged += _StorageMon_StorageFSChanged;
                _StorageMon.StorageFSCreated += _StorageMon_StorageFSCreated;
                _StorageMon.StorageFSDeleted += _StorageMon_StorageFSDeleted;
                _StorageMon.StorageFSRenamed += _StorageMon_StorageFSRenamed;

                //フォームの初期化
                _LoadConfig();
                //タスクの更新
                 _RefreshTasks();

                #region メッセージ表示
                //起動要件メッセージ
                _ShowBoloon(
                              ToolTipIcon.Info
                            , CurrentAssembly.Product
                            , SureFile.Properties.Resources.Message_StartupBaloon
                            , 500
                            );

                //WindowsOSのセッションの終了時に発生するイベントを作成
                SystemEvents.SessionEnding += SystemEvents_SessionEnding;
                #endregion

                // Opens the settings window when the constructor reported a folder problem.
                if (_IsOnLoadDisplay) _ShowMainForm();
                    
                //アナウンス情報確認
                _AnnounceCheck();
            }
            catch { }
        }

        /// <summary>
        /// Only log-off and shutdown end the application here. Other session-end reasons are
        /// ignored.
        /// </summary>
        private void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
            if (e.Reason == SessionEndReasons.Logoff || e.Reason == SessionEndReasons.SystemShutdown)
            {
                _Quit();
            }
        }


        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While the tray icon is visible, the close is turned into a hide. After _Quit hides
            // the icon, the close proceeds.
            if (notifyIcon.Visible)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
        private void btnImport_Click(object sender, EventArgs e)
        {
            //設定ファイルを開く
            _SelectSettingFile();
        }
        private void btnExport_Click(object sender, EventArgs e)
        {
            //設定ファイルをセーブ
            _SaveSettingFile();
        }

        private void btnDetailSet_Click(object sender, EventArgs e)
        {
            _OpenSubForm();
        }

        /// <summary>
        /// OK saves, applies and hides. Apply saves and applies but leaves the window open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            _SaveAndHideMainForm(true);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel only hides. Unsaved edits are discarded, because the next show reloads the
            // configuration.
            _HideMainForm();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            _SaveAndHideMainForm(false);
        }
        
        private void btnChangeMonitorFolder_Click(object sender, EventArgs e)
        {
            _SelectMonitorFolder();
        }

        private void btnChangeTransferFolder_Click(object sender, EventArgs e)
        {
            _SelectTransferFolder();
        }
        private void btnChangeTransferMOVFolder_Click(object sender, EventArgs e)
        {
            _SelectTransferMOVFolder();
        }
        private void chkMonitorRemovableDisk_CheckedChanged(object sender, EventArgs e)
        {
            // The transfer-mode panel is usable only while removable monitoring is on.
            pnlTransfer.Enabled = chkMonitorRemovableDisk.Checked;
            //書き込み禁止を確認
            _ShowWriteProtectCaution();
        }
        private void chkFormatedMediaOnly_CheckedChanged(object sender, EventArgs e)
        {
            // Without the formatted-media restriction, the mode is forced to manual and locked.
            // _LoadConfig applies the same rule.
            if (((CheckBox)sender).Checked)
            {
                rdoManualTransfer.Enabled = true;
                rdoAutoTransfer.Enabled = true;
            }
            else
            {
                rdoManualTransfer.Checked = true;
                rdoManualTransfer.Enabled = false;
                rdoAutoTransfer.Enabled = false;
            }
        }
        private void chkMonitorFolder_CheckedChanged(object sender, EventArgs e)
        {
            pnlMonitorFolder.Enabled = chkMonitorFolder.Checked;
        }
        private void chkTransferMOVFolder_CheckedChanged(object sender, System.EventArgs e)
        {
            pnlTransfeMOVFolder.Enabled = chkTransferMOVFolder.Checked;
        }

        private void chkSaveDatetimeSubFolder_CheckedChanged(object sender, EventArgs e)
        {
            pnlDatetimeFormat.Enabled = chkSaveDatetimeSubFolder.Checked;
        }

        private void chkRemoveOrigin_CheckedChanged(object sender, EventArgs e)
        {
            //書き込み禁止を確認
            _ShowWriteProtectCaution();
        }

        private void checkTimer_Tick(object sender, EventArgs e)
        {
            _AutoUpdateCheck();
        }


        private void lockCheckTimer_Tick(object sender, EventArgs e)
        { 
            _UnnecessaryLockFileCheck();
        }
        
        #endregion "コンポーネントイベント"

        #region "インスタンスイベント"

        /// <summary>
        /// Marks an announcement as read. An ID is stored and saved to the registry only once, so
        /// duplicates are skipped.
        /// </summary>
        private void frm_OnWatched(FrmAnnounce sender, AnnounceCheck.AnnounceInfo announceInfo)
        {
            try
            {
                if (!Config.CurrentConfig.AnnounceIdList.Contains(announceInfo.AnounceId))
                {
                    Config.CurrentConfig.AnnounceIdList.Add(announceInfo.AnounceId);
                    Config.CurrentConfig.SaveRegistry();

                    LogWriter.Write(
                          String.Format(
                                  "お知らせ情報が既読になりました（ID{0}）"
                                , announceInfo.AnounceId
                            )
                        );
                }
            }
            catch { }
        }

        /// <summary>
        /// Only logs the postponement; nothing is stored.
        /// </summary>
        private void frm_OnLater(FrmAnnounce sender, AnnounceCheck.AnnounceInfo announceInfo)
        {
            try
            {
                LogWriter.Write(
                          String.Format(
                                  "お知らせ情報は次回起動時に再表示されます（ID{0}）"
                                , announceInfo.AnounceId
                            )
                        );

            }
            catch { }
        }

        private void AnnounceInfo_OnFoundAnnounceInfo(object sender, List<AnnounceCheck.AnnounceInfo> infoList)
        {
            try
            {
                // The dialog is modal and disposed after it closes. Only OnWatched is wired, so
                // each read ID is recorded.
                FrmAnnounce frm = new FrmAnnounce();
                frm.OnWatched += new FrmAnnounce.EventOnWatched(frm_OnWatched);
                frm.SetAnnounce(infoList);
                frm.ShowDialog();
                frm.Dispose();
            }
            catch { }
        }

        /// <summary>
        /// Handles creation events from the watched folder and the startup scan. A directory is
        /// expanded into all files beneath it; a single file goes through _GetOneFilePath. Every
        /// existing file with an image extension is queued.
        /// </summary>
        private void fileSystemWatcher_Created(object sender, FileSystemEventArgs e)
        {
            String[] fileList=null;
            String tmpFile = String.Empty;

            //ディレクトリの場合
            if (Directory.Exists(e.FullPath))
            {
                fileList = Directory.GetFiles(e.FullPath, "*", SearchOption.AllDirectories);
                LogWriter.WriteDebug(String.Format("イベント：ディレクトリ新規作成検知[{0}]　ファイル数：{1}", e.FullPath,fileList.Length));
            }
            else
            {
                //単一ファイルの場合(拡張子はイベント実行時はとれないので)
                fileList = _GetOneFilePath(e.FullPath, Path.GetExtension(e.FullPath));
            }

            //対象ファイルを取り込み
            for (int i = 0; i < fileList.Length; i++)
            {
                tmpFile = fileList[i];
                // File.Exists returns false for the null entry, so unmatched files are skipped
                // here.
                if (File.Exists(tmpFile) && _IsTargetExt(Path.GetExtension(tmpFile)))
                {
                    LogWriter.WriteDebug(String.Format("イベント：ファイル変更検知[{0}]", tmpFile));
                    _TransferDirectory(tmpFile);
                }
            }
        }

        private void fileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
        {
        }

        /// <summary>
        /// Same logic as fileSystemWatcher_Created, but it queues through _TransferImpDirectory,
        /// which ignores the folder-monitoring switch.
        /// </summary>
        private void impFileSystemWatcher_Created(object sender, FileSystemEventArgs e)
        {
            String[] fileList = null;
            String tmpFile = String.Empty;

            //ディレクトリの場合
            if (Directory.Exists(e.FullPath))
            {
                fileList = Directory.GetFiles(e.FullPath, "*", SearchOption.AllDirectories);
                LogWriter.WriteDebug(String.Format("イベント：ディレクトリ新規作成検知[{0}]　ファイル数：{1}", e.FullPath, fileList.Length));
            }
            else
            {
                //単一ファイルの場合(拡張子はイベント実行時はとれないので)
                fileList = _GetOneFilePath(e.FullPath, Path.GetExtension(e.FullPath));
            }

            //対象ファイルを取り込み
            for (int i = 0; i < fileList.Length; i++)
            {
                tmpFile = fileList[i];
                // Only existing files whose extension is in ImageFileExt are queued.
                if (File.Exists(tmpFile) && _IsTargetExt(Path.GetExtension(tmpFile)))
                {
                    LogWriter.WriteDebug(String.Format("イベント：ファイル変更検知[{0}]", tmpFile));
                    _TransferImpDirectory(tmpFile);
                }
            }
        }

        private void impFileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
        {
        }


        /// <summary>
        /// 対象外の拡張子検知の対策
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        private Boolean _IsTargetExt(String self)
        {
            // The extension is trimmed of dots and lowercased before the lookup, so ".JPG" is
            // looked up as "jpg". Any position in ImageFileExt, including index 0, counts as a
            // target.
            int tgtIndex= Array.IndexOf(Config.CurrentConfig.ImageFileExt, self.Trim(new char[] { '.' }).ToLower());
            //静止画ファイルでないなら対象外
            if (tgtIndex == -1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// ドライブを挿入された場合のファイルシステムの処理で発生する取りこぼし対策
        /// </summary>
        /// <param name="fullPath">移動先のフルパス</param>
        /// <param name="self">変更対象のフルパスの拡張子</param>
        /// <returns></returns>
        private string [] _GetOneFilePath(String fullPath,String self)
        {
            // Returns one element: the path to import, or null.
            string[] ret = new string[1];

            // Classifies the extension by its position in the two lists. Index 0 of ImageFileExt
            // is handled separately from the other image extensions.
            int tgtIndex1 = Array.IndexOf(Config.CurrentConfig.ImageFileExt, self.Trim(new char[] { '.' }).ToLower());
            int tgtIndex2 = Array.IndexOf(Config.CurrentConfig.MovieFileExt, self.Trim(new char[] { '.' }).ToLower());
            //静止画ファイル
            if (tgtIndex1 > 0)
            {
                ret[0] = fullPath;
            }
            //静止画ファイル(TMPファイル)
            else if (tgtIndex1 == 0)
            {
                //対象の動画記録形式
                foreach (string ext in Config.CurrentConfig.MovieFileExt)
                {
                    string tmpImgPath = Path.ChangeExtension(fullPath, ext);

                    //画像記録形式に存在すれば対象
                    //付帯するTmpファイルなので拡張子はなくてもよい(ドライブを挿入された場合のファイルシステムの処理で発生する取りこぼし対策)
                    if (File.Exists(tmpImgPath))
                    {
                        ret[0] = fullPath;
                        break;
                    }
                }
                //見つからなければスルー
            }
            //動画記録形式に変更された時
            else if (tgtIndex2 >= 0)
            {
                //取得した拡張子で画像記録形式が比較的早く見つかるはず
                string tmpImgPath = Path.ChangeExtension(fullPath, Config.CurrentConfig.ImageFileExt[0]);
                if( File.Exists(tmpImgPath)) ret[0] = Path.ChangeExtension(fullPath, Config.CurrentConfig.ImageFileExt[0].ToUpper());
                //見つからなければスルー
            }
            //静止画、記録形式以外ならTMPも含め、ごみ箱へ。
            else
            {
                // Any extension in neither list, including none at all, is handed to
                // MoveImageInImportToTrush, and null is returned.
                Config.CurrentConfig.MoveImageInImportToTrush(fullPath);
            }
        
            return ret;
        }

        private void MenuItemConfig_Click(object sender, EventArgs e)
        {
            _ShowMainForm();
        }

        private void MenuItemOpenForwardingFolder_Click(object sender, EventArgs e)
        {
            // Opens Explorer at the transfer folder, only if it exists. The image-folder entry
            // opens this same path.
            if (Directory.Exists(Config.CurrentConfig.TransferFolderPath))
                Process.Start("EXPLORER.EXE", "/e, \"" + Config.CurrentConfig.TransferFolderPath + "\""); 
        }

        private void MenuItemOpenForwardingImageFolder_Click(object sender, EventArgs e)
        {
            if (Directory.Exists(Config.CurrentConfig.TransferFolderPath))
                Process.Start("EXPLORER.EXE", "/e, \"" + Config.CurrentConfig.TransferFolderPath + "\"");
        }

        private void MenuItemOpenForwardingMovieFolder_Click(object sender, EventArgs e)
        {
            // The movie entry opens the separate movie transfer folder.
            if (Directory.Exists(Config.CurrentConfig.TransferMovFolderPath))
                Process.Start("EXPLORER.EXE", "/e, \"" + Config.CurrentConfig.TransferMovFolderPath + "\""); 
        }

        private void MenuItemUpdate_Click(object sender, EventArgs e)
        {
            LogWriter.WriteDebug("イベント：アップデートチェック");
            // Manual update check, which also reports lookup failures.
            _UpdateCheck();
        }

        private void MenuItemVersion_Click(object sender, EventArgs e)
        {
            LogWriter.WriteDebug("イベント：バージョン情報表示");
            _ShowVersionForm();
        }

        private void MenuItemHelp_Click(object sender, EventArgs e)
        {
            LogWriter.WriteDebug("イベント：ヘルプ表示");
            _ShowHelp();
        }

        private void MenuRemoteSupport_Click(object sender, EventArgs e)
        {
            LogWriter.WriteDebug("イベント：リモートサポート");
            // Opens a fixed support web page with the default handler. The constructor makes this
            // entry visible only under a Japanese UI culture.
            Process.Start("http://www.remote-support.example/product/contents/hp1990/index.php?No=1867&CNo=1990");
        }
        
        private void MenuItem_Quit_Click(object sender, EventArgs e)
        {
            _Quit();
        }

        #endregion "インスタンスイベント"

        #region "インスタンス・デリゲート"
        /// <summary>
        /// 取り込み完了通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="detail"></param>
        /// <param name="transferCount"></param>
        private void _Transfer_OnTransferFinish(Transfer sender, Transfer.TransferDetail detail, int transferCount)
        {
            // Only jobs queued with the Message notice type, that is drive imports, produce this
            // dialog. Folder and re-import jobs use None.
            if (detail.FinishNoticeType == Transfer.TransferDetail.FinishNoticeTypeEnum.Message)
            {
                //デフォルトの動作をパスして独自の動作をするのでメッセージを生成
                String msg = String.Empty;
                // _SaveConfig always sets IsDesktopNotice, so a count of 0 gives the zero-files
                // text. Any other count is formatted into the normal text.
                if (Config.CurrentConfig.IsDesktopNotice && transferCount == 0)
                    msg = Properties.Resources.Message_NoticeTransferZero;
                else msg = String.Format(Properties.Resources.Message_NoticeTransfer, transferCount);

                // The title follows the same "Caption - Product" pattern as the other message
                // boxes.
                FrmMessageBox frm = new FrmMessageBox(String.Format("{0} - {1}"
                    , Properties.Resources.MessageBoxCaption_NoticeTransfer, CurrentAssembly.Product), msg);

                //画面中央に表示
                frm.StartPosition = FormStartPosition.CenterScreen;

                //取り込み完成音を再生
                using (System.Media.SoundPlayer player = new System.Media.SoundPlayer(Properties.Resources.CompleteSound))
                {
                    // The sound starts before the modal dialog is shown.
                    player.Play();
                }

                //メッセージボックス表示
                frm.ShowDialog();
                frm.Dispose();
            }
        }
        /// <summary>
        /// ストレージ挿入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void _StorageMon_StorageInserted(object sender, StorageEventArgs args)
        {
            // Logs the drive letter and the event type before filtering.
            LogWriter.WriteDebug(String.Format("イベント：ドライブ挿入検知[{0}] イベントタイプ[{1}]",args.Drive.Name[0], args.EventType.ToString()));

            //ストレージ挿抜イベント
            if (args.EventType == StorageMonitor.StorageEventType.ShellNotification ||
                args.EventType == StorageMonitor.StorageEventType.DeviceEvent)
            {
                _TransferStorage(args);
            }
        }
        /// <summary>
        /// ストレージ削除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void _StorageMon_StorageRemoved(object sender, StorageEventArgs args)
        {
            LogWriter.WriteDebug(String.Format("イベント：ドライブリムーブ検知[{0}] イベントタイプ[{1}]", args.Drive.Name[0], args.EventType.ToString()));
            //ストレージ挿抜イベント
            if (args.EventType == StorageMonitor.StorageEventType.ShellNotification )
            {
                _RemovedStorage(args);
            }
        }

        private void _StorageMon_StorageFSChanged(object sender, FileSystemEventArgs args)
        {
        }
        private void _StorageMon_StorageFSCreated(object sender, FileSystemEventArgs args)
        {
        }
        private void _StorageMon_StorageFSDeleted(object sender, FileSystemEventArgs args)
        {
        }
        private void _StorageMon_StorageFSRenamed(object sender, RenamedEventArgs args)
        {
        }

        /// <summary>
        /// Called with the list of newer versions. An empty list means the current version is the
        /// newest, and only a balloon is shown.
        /// </summary>
        private void chk_OnFoundUpdateInfo(object sender, List<UpdateCheck.VersionInfo> infoList)
        {
            try
            {
                LogWriter.WriteDebug(String.Format("イベント：アップデート情報を取得しました"));
                if (infoList.Count > 0)
                {
                    //ベルーン表示起動要件
                    _ShowBoloon(
                              ToolTipIcon.Info
                            , CurrentAssembly.Product
                            , SureFile.Properties.Resources.Message_UpdateCheck_FoundHigherVersion
                            , 500
                            );

                    //カーソルを砂時計にする
                    Cursor.Current = Cursors.WaitCursor;

                    // Created once and then reused. Each call replaces its list, and Show keeps it
                    // modeless.
                    if( _FrmupdateList == null)
                    {
                        _FrmupdateList = new FrmHigherVersion();
                        _FrmupdateList.SetHigherVersion(infoList);
                    }
                    else
                    {
                        _FrmupdateList.Select();
                        _FrmupdateList.SetHigherVersion(infoList);
                    }

                    Cursor.Current = Cursors.Default;

                    //フォームの表示
                    _FrmupdateList.Show();
                    LogWriter.WriteDebug(String.Format("最新バージョンがあります。"));
                }
                else
                {
                    //ベルーン表示起動要件
                    _ShowBoloon(
                              ToolTipIcon.Info
                            , CurrentAssembly.Product
                            , SureFile.Properties.Resources.Message_UpdateCheck_CurAppHighestVersion
                            , 500
                            );

                    LogWriter.WriteDebug(String.Format("最新バージョンはありません。"));
                }
            }
            catch { }
            finally
            {
                // The cursor is reset here again, so an exception in the branch above does not
                // leave the wait cursor showing.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Raised only for the manual check. It opens the error form and logs the inner message.
        /// </summary>
        private void chk_OnNotFoundUpdateInfo(object sender, string innerErrorMessage)
        {
            _ShowNotFoundUpdateInfo();

            LogWriter.WriteDebug(String.Format("アップデート情報が取得できません。"));
            LogWriter.WriteDebug("内部エラー：" + innerErrorMessage);
        }

        #endregion "インスタンス・デリゲート"

        #region "フォームデザイナ"

        /// <summary>
        /// Disposes the components registered in the container, which are the tray icon, its
        /// context menu and both timers. The base class then disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and applies the localized text and layout from the resources. Both
        /// watchers raise events on the UI thread through SynchronizingObject. The form starts
        /// minimized, hidden from the taskbar, with no minimize or maximize box.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.notifiIconContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuItemConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemOpenForwardingFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemOpenForwardingImageFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemOpenForwardingMovieFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemVersion = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuRemoteSupport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Quit = new System.Windows.Forms.ToolStripMenuItem();
            this.grpMonitoring = new System.Windows.Forms.GroupBox();
            this.pnlMonitorFolder = new System.Windows.Forms.Panel();
            this.txtMonitorFolder = new System.Windows.Forms.TextBox();
            this.btnChangeMonitorFolder = new System.Windows.Forms.Button();
            this.pnlTransfer = new System.Windows.Forms.Panel();
            this.lblCautionAutoEject = new System.Windows.Forms.Label();
            this.chkAutoEject = new System.Windows.Forms.CheckBox();
            this.rdoManualTransfer = new System.Windows.Forms.RadioButton();
            this.rdoAutoTransfer = new System.Windows.Forms.RadioButton();
            this.chkFormatedMediaOnly = new System.Windows.Forms.CheckBox();
            this.chkMonitorFolder = new System.Windows.Forms.CheckBox();
            this.chkMonitorRemovableDisk = new System.Windows.Forms.CheckBox();
            this.grpTransfer = new System.Windows.Forms.GroupBox();
            this.chkTransferMOVFolder = new System.Windows.Forms.CheckBox();
            this.lblCautionSDCartProtection = new System.Windows.Forms.Label();
            this.chkNotransInfoImage = new System.Windows.Forms.CheckBox();
            this.pnlDatetimeFormat = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.cboDateFormat = new System.Windows.Forms.ComboBox();
            this.pnlTransfeMOVFolder = new System.Windows.Forms.Panel();
            this.txtTransferMOVFolder = new System.Windows.Forms.TextBox();
            this.btnChangeTransferMOVFolder = new System.Windows.Forms.Button();
            this.chkSaveDatetimeSubFolder = new System.Windows.Forms.CheckBox();
            this.chkRemoveOrigin = new System.Windows.Forms.CheckBox();
            this.btnChangeTransferFolder = new System.Windows.Forms.Button();
            this.txtTransferFolder = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.folderBrowserDlg = new System.Windows.Forms.FolderBrowserDialog();
            this.grpGeneral = new System.Windows.Forms.GroupBox();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.chkInitialStart = new System.Windows.Forms.CheckBox();
            this.fileSystemWatcher = new System.IO.FileSystemWatcher();
            this.btnDetailSet = new System.Windows.Forms.Button();
            this.checkTimer = new System.Windows.Forms.Timer(this.components);
            this.lockCheckTimer = new System.Windows.Forms.Timer(this.components);
            this.impFileSystemWatcher = new System.IO.FileSystemWatcher();
            this.notifiIconContextMenu.SuspendLayout();
            this.grpMonitoring.SuspendLayout();
            this.pnlMonitorFolder.SuspendLayout();
            this.pnlTransfer.SuspendLayout();
            this.grpTransfer.SuspendLayout();
            this.pnlDatetimeFormat.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlTransfeMOVFolder.SuspendLayout();
            this.grpGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.impFileSystemWatcher)).BeginInit();
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            resources.ApplyResources(this.notifyIcon, "notifyIcon");
            this.notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDoubleClick);
            this.notifyIcon.MouseUp += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseUp);
            // 
            // notifiIconContextMenu
            // 
            resources.ApplyResources(this.notifiIconContextMenu, "notifiIconContextMenu");
            this.notifiIconContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemConfig,
            this.MenuItemOpenForwardingFolder,
            this.MenuItemOpenForwardingImageFolder,
            this.MenuItemOpenForwardingMovieFolder,
            this.MenuItemUpdate,
            this.MenuItemVersion,
            this.toolStripSeparator1,
            this.MenuItemHelp,
            this.MenuRemoteSupport,
            this.toolStripSeparator2,
            this.MenuItem_Quit});
            this.notifiIconContextMenu.Name = "notifiIconContextMenu";
            // 
            // MenuItemConfig
            // 
            resources.ApplyResources(this.MenuItemConfig, "MenuItemConfig");
            this.MenuItemConfig.Name = "MenuItemConfig";
            this.MenuItemConfig.Click += new System.EventHandler(this.MenuItemConfig_Click);
            // 
            // MenuItemOpenForwardingFolder
            // 
            resources.ApplyResources(this.MenuItemOpenForwardingFolder, "MenuItemOpenForwardingFolder");
            this.MenuItemOpenForwardingFolder.Name = "MenuItemOpenForwardingFolder";
            this.MenuItemOpenForwardingFolder.Click += new System.EventHandler(this.MenuItemOpenForwardingFolder_Click);
            // 
            // MenuItemOpenForwardingImageFolder
            // 
            resources.ApplyResources(this.MenuItemOpenForwardingImageFolder, "MenuItemOpenForwardingImageFolder");
            this.MenuItemOpenForwardingImageFolder.Name = "MenuItemOpenForwardingImageFolder";
            this.MenuItemOpenForwardingImageFolder.Click += new System.EventHandler(this.MenuItemOpenForwardingImageFolder_Click);
            // 
            // MenuItemOpenForwardingMovieFolder
            // 
            resources.ApplyResources(this.MenuItemOpenForwardingMovieFolder, "MenuItemOpenForwardingMovieFolder");
            this.MenuItemOpenForwardingMovieFolder.Name = "MenuItemOpenForwardingMovieFolder";
            this.MenuItemOpenForwardingMovieFolder.Click += new System.EventHandler(this.MenuItemOpenForwardingMovieFolder_Click);
            // 
            // MenuItemUpdate
            // 
            resources.ApplyResources(this.MenuItemUpdate, "MenuItemUpdate");
            this.MenuItemUpdate.Name = "MenuItemUpdate";
            this.MenuItemUpdate.Click += new System.EventHandler(this.MenuItemUpdate_Click);
            // 
            // MenuItemVersion
            // 
            resources.ApplyResources(this.MenuItemVersion, "MenuItemVersion");
            this.MenuItemVersion.Name = "MenuItemVersion";
            this.MenuItemVersion.Click += new System.EventHandler(this.MenuItemVersion_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // MenuItemHelp
            // 
            resources.ApplyResources(this.MenuItemHelp, "MenuItemHelp");
            this.MenuItemHelp.Name = "MenuItemHelp";
            this.MenuItemHelp.Click += new System.EventHandler(this.MenuItemHelp_Click);
            // 
            // MenuRemoteSupport
            // 
            resources.ApplyResources(this.MenuRemoteSupport, "MenuRemoteSupport");
            this.MenuRemoteSupport.Name = "MenuRemoteSupport";
            this.MenuRemoteSupport.Click += new System.EventHandler(this.MenuRemoteSupport_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // MenuItem_Quit
            // 
            resources.ApplyResources(this.MenuItem_Quit, "MenuItem_Quit");
            this.MenuItem_Quit.Name = "MenuItem_Quit";
            this.MenuItem_Quit.Click += new System.EventHandler(this.MenuItem_Quit_Click);
            // 
            // grpMonitoring
            // 
            resources.ApplyResources(this.grpMonitoring, "grpMonitoring");
            this.grpMonitoring.Controls.Add(this.pnlMonitorFolder);
            this.grpMonitoring.Controls.Add(this.pnlTransfer);
            this.grpMonitoring.Controls.Add(this.chkMonitorFolder);
            this.grpMonitoring.Controls.Add(this.chkMonitorRemovableDisk);
            this.grpMonitoring.Name = "grpMonitoring";
            this.grpMonitoring.TabStop = false;
            // 
            // pnlMonitorFolder
            // 
            resources.ApplyResources(this.pnlMonitorFolder, "pnlMonitorFolder");
            this.pnlMonitorFolder.Controls.Add(this.txtMonitorFolder);
            this.pnlMonitorFolder.Controls.Add(this.btnChangeMonitorFolder);
            this.pnlMonitorFolder.Name = "pnlMonitorFolder";
            // 
            // txtMonitorFolder
            // 
            resources.ApplyResources(this.txtMonitorFolder, "txtMonitorFolder");
            this.txtMonitorFolder.Name = "txtMonitorFolder";
            this.txtMonitorFolder.ReadOnly = true;
            // 
            // btnChangeMonitorFolder
            // 
            resources.ApplyResources(this.btnChangeMonitorFolder, "btnChangeMonitorFolder");
            this.btnChangeMonitorFolder.Name = "btnChangeMonitorFolder";
            this.btnChangeMonitorFolder.UseVisualStyleBackColor = true;
            this.btnChangeMonitorFolder.Click += new System.EventHandler(this.btnChangeMonitorFolder_Click);
            // 
            // pnlTransfer
            // 
            resources.ApplyResources(this.pnlTransfer, "pnlTransfer");
            this.pnlTransfer.Controls.Add(this.lblCautionAutoEject);
            this.pnlTransfer.Controls.Add(this.chkAutoEject);
            this.pnlTransfer.Controls.Add(this.rdoManualTransfer);
            this.pnlTransfer.Controls.Add(this.rdoAutoTransfer);
            this.pnlTransfer.Controls.Add(this.chkFormatedMediaOnly);
            this.pnlTransfer.Name = "pnlTransfer";
            // 
            // lblCautionAutoEject
            // 
            resources.ApplyResources(this.lblCautionAutoEject, "lblCautionAutoEject");
            this.lblCautionAutoEject.ForeColor = System.Drawing.Color.Red;
            this.lblCautionAutoEject.Name = "lblCautionAutoEject";
            // 
            // chkAutoEject
            // 
            resources.ApplyResources(this.chkAutoEject, "chkAutoEject");
            this.chkAutoEject.ForeColor = System.Drawing.Color.Black;
            this.chkAutoEject.Name = "chkAutoEject";
            this.chkAutoEject.UseVisualStyleBackColor = true;
            // 
            // rdoManualTransfer
            // 
            resources.ApplyResources(this.rdoManualTransfer, "rdoManualTransfer");
            this.rdoManualTransfer.Name = "rdoManualTransfer";
            this.rdoManualTransfer.TabStop = true;
            this.rdoManualTransfer.UseVisualStyleBackColor = true;
            // 
            // rdoAutoTransfer
            // 
            resources.ApplyResources(this.rdoAutoTransfer, "rdoAutoTransfer");
            this.rdoAutoTransfer.Name = "rdoAutoTransfer";
            this.rdoAutoTransfer.TabStop = true;
            this.rdoAutoTransfer.UseVisualStyleBackColor = true;
            // 
            // chkFormatedMediaOnly
            // 
            resources.ApplyResources(this.chkFormatedMediaOnly, "chkFormatedMediaOnly");
            this.chkFormatedMediaOnly.Name = "chkFormatedMediaOnly";
            this.chkFormatedMediaOnly.UseVisualStyleBackColor = true;
            this.chkFormatedMediaOnly.CheckedChanged += new System.EventHandler(this.chkFormatedMediaOnly_CheckedChanged);
            // 
            // chkMonitorFolder
            // 
            resources.ApplyResources(this.chkMonitorFolder, "chkMonitorFolder");
            this.chkMonitorFolder.Name = "chkMonitorFolder";
            this.chkMonitorFolder.UseVisualStyleBackColor = true;
            this.chkMonitorFolder.CheckedChanged += new System.EventHandler(this.chkMonitorFolder_CheckedChanged);
            // 
            // chkMonitorRemovableDisk
            // 
            resources.ApplyResources(this.chkMonitorRemovableDisk, "chkMonitorRemovableDisk");
            this.chkMonitorRemovableDisk.Name = "chkMonitorRemovableDisk";
            this.chkMonitorRemovableDisk.UseVisualStyleBackColor = true;
            this.chkMonitorRemovableDisk.CheckedChanged += new System.EventHandler(this.chkMonitorRemovableDisk_CheckedChanged);
            // 
            // grpTransfer
            // 
            resources.ApplyResources(this.grpTransfer, "grpTransfer");
            this.grpTransfer.Controls.Add(this.chkTransferMOVFolder);
            this.grpTransfer.Controls.Add(this.lblCautionSDCartProtection);
            this.grpTransfer.Controls.Add(this.chkNotransInfoImage);
            this.grpTransfer.Controls.Add(this.pnlDatetimeFormat);
            this.grpTransfer.Controls.Add(this.pnlTransfeMOVFolder);
            this.grpTransfer.Controls.Add(this.chkSaveDatetimeSubFolder);
            this.grpTransfer.Controls.Add(this.chkRemoveOrigin);
            this.grpTransfer.Controls.Add(this.btnChangeTransferFolder);
            this.grpTransfer.Controls.Add(this.txtTransferFolder);
            this.grpTransfer.Name = "grpTransfer";
            this.grpTransfer.TabStop = false;
            // 
            // chkTransferMOVFolder
            // 
            resources.ApplyResources(this.chkTransferMOVFolder, "chkTransferMOVFolder");
            this.chkTransferMOVFolder.Name = "chkTransferMOVFolder";
            this.chkTransferMOVFolder.UseVisualStyleBackColor = true;
            this.chkTransferMOVFolder.CheckedChanged += new System.EventHandler(this.chkTransferMOVFolder_CheckedChanged);
            // 
            // lblCautionSDCartProtection
            // 
            resources.ApplyResources(this.lblCautionSDCartProtection, "lblCautionSDCartProtection");
            this.lblCautionSDCartProtection.ForeColor = System.Drawing.Color.Red;
            this.lblCautionSDCartProtection.Name = "lblCautionSDCartProtection";
            // 
            // chkNotransInfoImage
            // 
            resources.ApplyResources(this.chkNotransInfoImage, "chkNotransInfoImage");
            this.chkNotransInfoImage.Name = "chkNotransInfoImage";
            this.chkNotransInfoImage.UseVisualStyleBackColor = true;
            // 
            // pnlDatetimeFormat
            // 
            resources.ApplyResources(this.pnlDatetimeFormat, "pnlDatetimeFormat");
            this.pnlDatetimeFormat.Controls.Add(this.tableLayoutPanel1);
            this.pnlDatetimeFormat.Name = "pnlDatetimeFormat";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cboDateFormat, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cboDateFormat
            // 
            resources.ApplyResources(this.cboDateFormat, "cboDateFormat");
            this.cboDateFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDateFormat.FormattingEnabled = true;
            this.cboDateFormat.Items.AddRange(new object[] {
            resources.GetString("cboDateFormat.Items"),
            resources.GetString("cboDateFormat.Items1"),
            resources.GetString("cboDateFormat.Items2"),
            resources.GetString("cboDateFormat.Items3"),
            resources.GetString("cboDateFormat.Items4"),
            resources.GetString("cboDateFormat.Items5"),
            resources.GetString("cboDateFormat.Items6"),
            resources.GetString("cboDateFormat.Items7"),
            resources.GetString("cboDateFormat.Items8"),
            resources.GetString("cboDateFormat.Items9"),
            resources.GetString("cboDateFormat.Items10"),
            resources.GetString("cboDateFormat.Items11")});
            this.cboDateFormat.Name = "cboDateFormat";
            // 
            // pnlTransfeMOVFolder
            // 
            resources.ApplyResources(this.pnlTransfeMOVFolder, "pnlTransfeMOVFolder");
            this.pnlTransfeMOVFolder.Controls.Add(this.txtTransferMOVFolder);
            this.pnlTransfeMOVFolder.Controls.Add(this.btnChangeTransferMOVFolder);
            this.pnlTransfeMOVFolder.Name = "pnlTransfeMOVFolder";
            // 
            // txtTransferMOVFolder
            // 
            resources.ApplyResources(this.txtTransferMOVFolder, "txtTransferMOVFolder");
            this.txtTransferMOVFolder.Name = "txtTransferMOVFolder";
            this.txtTransferMOVFolder.ReadOnly = true;
            // 
            // btnChangeTransferMOVFolder
            // 
            resources.ApplyResources(this.btnChangeTransferMOVFolder, "btnChangeTransferMOVFolder");
            this.btnChangeTransferMOVFolder.Name = "btnChangeTransferMOVFolder";
            this.btnChangeTransferMOVFolder.UseVisualStyleBackColor = true;
            this.btnChangeTransferMOVFolder.Click += new System.EventHandler(this.btnChangeTransferMOVFolder_Click);
            // 
            // chkSaveDatetimeSubFolder
            // 
            resources.ApplyResources(this.chkSaveDatetimeSubFolder, "chkSaveDatetimeSubFolder");
            this.chkSaveDatetimeSubFolder.Name = "chkSaveDatetimeSubFolder";
            this.chkSaveDatetimeSubFolder.UseVisualStyleBackColor = true;
            this.chkSaveDatetimeSubFolder.CheckedChanged += new System.EventHandler(this.chkSaveDatetimeSubFolder_CheckedChanged);
            // 
            // chkRemoveOrigin
            // 
            resources.ApplyResources(this.chkRemoveOrigin, "chkRemoveOrigin");
            this.chkRemoveOrigin.Name = "chkRemoveOrigin";
            this.chkRemoveOrigin.UseVisualStyleBackColor = true;
            this.chkRemoveOrigin.CheckedChanged += new System.EventHandler(this.chkRemoveOrigin_CheckedChanged);
            // 
            // btnChangeTransferFolder
            // 
            resources.ApplyResources(this.btnChangeTransferFolder, "btnChangeTransferFolder");
            this.btnChangeTransferFolder.Name = "btnChangeTransferFolder";
            this.btnChangeTransferFolder.UseVisualStyleBackColor = true;
            this.btnChangeTransferFolder.Click += new System.EventHandler(this.btnChangeTransferFolder_Click);
            // 
            // txtTransferFolder
            // 
            resources.ApplyResources(this.txtTransferFolder, "txtTransferFolder");
            this.txtTransferFolder.Name = "txtTransferFolder";
            this.txtTransferFolder.ReadOnly = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // folderBrowserDlg
            // 
            resources.ApplyResources(this.folderBrowserDlg, "folderBrowserDlg");
            // 
            // grpGeneral
            // 
            resources.ApplyResources(this.grpGeneral, "grpGeneral");
            this.grpGeneral.Controls.Add(this.btnImport);
            this.grpGeneral.Controls.Add(this.btnExport);
            this.grpGeneral.Controls.Add(this.chkInitialStart);
            this.grpGeneral.Name = "grpGeneral";
            this.grpGeneral.TabStop = false;
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Name = "btnExport";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // chkInitialStart
            // 
            resources.ApplyResources(this.chkInitialStart, "chkInitialStart");
            this.chkInitialStart.Name = "chkInitialStart";
            this.chkInitialStart.UseVisualStyleBackColor = true;
            // 
            // fileSystemWatcher
            // 
            this.fileSystemWatcher.EnableRaisingEvents = true;
            this.fileSystemWatcher.IncludeSubdirectories = true;
            this.fileSystemWatcher.SynchronizingObject = this;
            this.fileSystemWatcher.Changed += new System.IO.FileSystemEventHandler(this.fileSystemWatcher_Changed);
            this.fileSystemWatcher.Created += new System.IO.FileSystemEventHandler(this.fileSystemWatcher_Created);
            // 
            // btnDetailSet
            // 
            resources.ApplyResources(this.btnDetailSet, "btnDetailSet");
            this.btnDetailSet.Name = "btnDetailSet";
            this.btnDetailSet.UseVisualStyleBackColor = true;
            this.btnDetailSet.Click += new System.EventHandler(this.btnDetailSet_Click);
            // 
            // checkTimer
            // 
            this.checkTimer.Tick += new System.EventHandler(this.checkTimer_Tick);
            // 
            // lockCheckTimer
            // 
            this.lockCheckTimer.Tick += new System.EventHandler(this.lockCheckTimer_Tick);
            // 
            // impFileSystemWatcher
            // 
            this.impFileSystemWatcher.EnableRaisingEvents = true;
            this.impFileSystemWatcher.IncludeSubdirectories = true;
            this.impFileSystemWatcher.SynchronizingObject = this;
            this.impFileSystemWatcher.Changed += new System.IO.FileSystemEventHandler(this.impFileSystemWatcher_Changed);
            this.impFileSystemWatcher.Created += new System.IO.FileSystemEventHandler(this.impFileSystemWatcher_Created);
            // 
            // FrmMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnDetailSet);
            this.Controls.Add(this.grpGeneral);
            this.Controls.Add(this.grpTransfer);
            this.Controls.Add(this.grpMonitoring);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmMain";
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.notifiIconContextMenu.ResumeLayout(false);
            this.grpMonitoring.ResumeLayout(false);
            this.grpMonitoring.PerformLayout();
            this.pnlMonitorFolder.ResumeLayout(false);
            this.pnlMonitorFolder.PerformLayout();
            this.pnlTransfer.ResumeLayout(false);
            this.pnlTransfer.PerformLayout();
            this.grpTransfer.ResumeLayout(false);
            this.grpTransfer.PerformLayout();
            this.pnlDatetimeFormat.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.pnlTransfeMOVFolder.ResumeLayout(false);
            this.pnlTransfeMOVFolder.PerformLayout();
            this.grpGeneral.ResumeLayout(false);
            this.grpGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.impFileSystemWatcher)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion "フォームデザイナ"

    }
}
