/*
 * Keeps the settings window and tray icon of the import tool running for the life of the process,
 * and sends new camera drives and new files in watched folders to one shared Transfer queue. The
 * constructor checks the configured folders, retrying each one, then starts the timers and, if
 * nothing failed, scans the watched folders once. FrmMain_Load connects the StorageMonitor, copies
 * the static CurrentConfig values into the controls and turns the file watchers on. WndProc hands
 * every window message to the storage monitor first; drive arrivals then pass through the checks
 * in _TransferStorage, and created files pass through _GetOneFilePath and _IsTargetExt before
 * Transfer.Push. OK and Apply run _InputCheck, _SaveConfig and _RefreshTasks in that order.
 * Closing the window only hides it while the tray icon is visible, and _Quit is the only path that
 * ends the process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;


using Lanvifen.Equipment.IO;
using Lanvifen.Equipment.Log;
using Lanvifen.Equipment.Xml;
using Lanvifen.Equipment.Config;
using Lanvifen.Equipment.Util;

using SureFile.AppLogic;

using Microsoft.Win32;
using System.Media;


namespace SureFile.Forms
{
    /// <exclude/>
    public partial class FrmMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// アップデートチェックを行う間隔（単位：ミリ秒）
        /// </summary>
        private const int CHECKING_WAIT_SECONDS = (1000 * 30); // 30秒

        // Windowdows messages: http://msdn2.microsoft.com/en-us/library/aa363480.aspx
        /// <exclude/>
        private enum WM : int
        {
            /// <summary>
            /// The values are the standard Win32 message numbers; WndProc compares m.Msg against
            /// WM_SYSCOMMAND, WM_QUIT and WM_QUERYENDSESSION.
            /// </summary>
            WM_SYSCOMMAND = 0x0112, // 274

            WM_DEVICECHANGE = 0x0219, // 537
            WM_SHNOTIFY = 0x0401, // 1025

            WM_QUERYENDSESSION = 0x11, // 17
            WM_QUIT = 0x12, // 18
        }

        // ストレージモニタ
        private StorageMonitor _StorageMon = new StorageMonitor();


        //WM_SYSCOMMANDメッセージのwParamに指定された項目を取得
        private const int SC_MINIMIZE = 0xF020;
       
        /// <summary>
        /// バージョン情報表示フォーム
        /// </summary>
        private FrmVersion _FrmVersion;
        /// <summary>
        /// 最新バージョン取得後にアップデート情報を表示するフォーム
        /// </summary>
        private FrmHigherVersion _FrmupdateList;
        /// <summary>
        /// Created once by _ShowNotFoundUpdateInfo and shown modally the first time; later calls
        /// only make the same instance visible again.
        /// </summary>
        private FrmHigherVersionError _FrmupdateListErr;
        /// <summary>
        /// 詳細設定フォーム
        /// </summary>
        private FrmSub _FrmSub;

        /// <summary>
        /// Set by the constructor when any startup folder check fails. When it is true,
        /// FrmMain_Load opens the settings window instead of staying in the tray, and the
        /// constructor skips the initial folder scan.
        /// </summary>
        private bool _IsOnLoadDisplay = false;

        /// <summary>
        /// One queue serves drives, the watched folder and the import folder. Its finish event is
        /// hooked once in the constructor, and the watcher paths treat a false return from Push as
        /// fatal and quit the application.
        /// </summary>
        private Transfer _Transfer = new Transfer();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FrmMain()
        {
            string sNotifyMessage = string.Empty;

            // Must come first, because every later line touches controls, timers or watchers that
            // the designer creates.
            InitializeComponent();

            // Adds the system name for the current culture to the designer title, for example
            // "Settings" becomes "Settings - <system name>".
            Text = FrmMain.formatFormTitleText(Text);

            // アプリケーション名（アイコンにマウスを重ねたときに表示される）
            string sAppNm = string.Empty;
            // The Japanese or English system name is chosen by CurrentCulture, which is the same
            // test used by the other formatting helpers in this class.
            if (System.Threading.Thread.CurrentThread.CurrentCulture.Name.Equals("ja-JP"))
            {
                sAppNm = string.Format("{0} Ver{1}", CurrentConfig.SystemNm_jp, CurrentAssembly.VersionShortStr);
            }
            else
            {
                sAppNm = string.Format("{0} Ver{1}", CurrentConfig.SystemNm_en, CurrentAssembly.VersionShortStr);
            }
            // The tooltip and the balloon title share one "<name> Ver<version>" string;
            // _ShowBoloon later replaces BalloonTipTitle with the name alone.
            notifyIcon.BalloonTipTitle = notifyIcon.Text = sAppNm;

            // 詳細設定フォームのインスタンスを取得（初回のみ）
            if (_FrmSub == null)
            {
                // Created here so that _LoadConfig, which runs during Load, can push values into
                // the sub form without a null check failing.
                _FrmSub = new FrmSub();
            }

            // 監視フォルダ存在チェック（FileSystemWatcherを生成できないパスを指定している場合を防止）
            try
            {
                // Setting FileSystemWatcher.Path throws when the directory does not exist or is
                // invalid, so both watchers sit in one try. If the first assignment throws, the
                // import watcher keeps its designer settings.
                fileSystemWatcher.Path = CurrentConfig.MonitoringFolderPath;
                fileSystemWatcher.IncludeSubdirectories = true;
                impFileSystemWatcher.Path = CurrentConfig.DefaultImpDirectory;
                impFileSystemWatcher.IncludeSubdirectories = true;
            }
            catch
            {
                // 「指定フォルダ監視」がチェックされている場合のみメッセージを出力する
                if (CurrentConfig.IsMonitorFolder)
                {
                    // The resource text carries '#' as the place for the path, and Replace puts
                    // the monitored path there.
                    string sMessageErr = Properties.Resources.Meesage_FileSystemWatcherExceptionErr.Replace("#", CurrentConfig.MonitoringFolderPath);
                    LogWriter.WriteErr(sMessageErr);
                    MessageBox.Show(sMessageErr, CurrentConfig.ErrMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // The warning appears only when folder monitoring is on, but this catch also
                    // handles a failure on the import folder path.
                    _IsOnLoadDisplay = true; // メインフォームは表示する
                }
            }

            // These flags feed the condition for the initial folder scan at the end of the
            // constructor.
            bool isTransferFldr = false;
            bool isTransferMovFldr = false;

            // 転送先フォルダの存在チェック
            if (!CurrentConfig.TransferFolderPath.Trim().Equals(string.Empty))
            {
                // Two tries, with a sleep of FolderCheckInterval milliseconds after each miss.
                // With an interval of 1000, a missing folder holds the UI thread for about 2000 ms
                // before the warning. int.Parse expects a plain integer string here.
                for (int i = 0; i < 2; i++)
                {
                    // 指定された時間を 2回まで確認する
                    if (Directory.Exists(CurrentConfig.TransferFolderPath))
                    {
                        isTransferFldr = true;
                        break;
                    }
                    else
                    {
                        // This sleep runs on the UI thread before the form exists, so it delays
                        // startup and nothing else.
                        Thread.Sleep(int.Parse(CurrentConfig.FolderCheckInterval));
                    }
                }

                // Reached only when both tries failed to find the folder, so the user is warned
                // and the window will be shown on Load.
                if (!isTransferFldr)
                {
                    // 起動時のフォルダが見つからないアラート
                    string sMessageErr = Properties.Resources.Meesage_TransferDirectoryNoneExceptionErr.Replace("#", CurrentConfig.TransferFolderPath);
                    LogWriter.WriteErr(sMessageErr);
                    MessageBox.Show(sMessageErr, CurrentConfig.ErrMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _IsOnLoadDisplay = true; // メインフォームは表示する
                }
            }

            // 動画のコピー先フォルダの存在チェック
            if(CurrentConfig.IsTransferMovFolder && !CurrentConfig.TransferMovFolderPath.Trim().Equals(string.Empty))
            {
                // Same two-try loop as for the image folder. It runs only when movie copying is on
                // and a movie path is set; otherwise the flag is set true, so the movie folder
                // never blocks the initial scan.
                for (int i = 0; i < 2; i++)
                {
                    // 指定された時間を 2回まで確認する
                    if (Directory.Exists(CurrentConfig.TransferMovFolderPath))
                    {
                        isTransferMovFldr = true;
                        break;
                    }
                    else
                    {
                        Thread.Sleep(int.Parse(CurrentConfig.FolderCheckInterval));
                    }
                }

                // A missing movie folder gives the same warning text as the image folder, with the
                // movie path in place of '#'.
                if (!isTransferMovFldr)
                {
                    // 起動時のフォルダが見つからないアラート
                    string sMessageErr = Properties.Resources.Meesage_TransferDirectoryNoneExceptionErr.Replace("#", CurrentConfig.TransferMovFolderPath);
                    LogWriter.WriteErr(sMessageErr);
                    MessageBox.Show(sMessageErr, CurrentConfig.ErrMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _IsOnLoadDisplay = true; // メインフォームは表示する
                }
            }
            else
            {
                // 動画のコピーがオフの時にはフラグをオンにしておく
                isTransferMovFldr = true;
            }

            // lock folder存在チェック
            if (CurrentConfig.IsLockFile)
            {
                // The flag is cleared so that it now records only whether the lock folder exists.
                // When IsLockFile is on, the initial scan condition below reads this value.
                isTransferFldr = false;
                for (int i = 0; i < 2; i++)
                {
                    // 指定された時間を 2回まで確認する
                    if (Directory.Exists(CurrentConfig.VarLockFilePath))
                    {
                        isTransferFldr = true;
                        break;
                    }
                    else
                    {
                        Thread.Sleep(int.Parse(CurrentConfig.FolderCheckInterval));
                    }
                }

                if (!isTransferFldr)
                {
                    // Uses the lock-folder message resource, with VarLockFilePath put in place of
                    // '#'.
                    string sMessageErr = Properties.Resources.Meesage_LockDirectoryNoneExceptionErr.Replace("#", CurrentConfig.VarLockFilePath);
                    LogWriter.WriteErr(sMessageErr);
                    MessageBox.Show(sMessageErr, CurrentConfig.ErrMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _IsOnLoadDisplay = true; // メインフォームは表示する
                }
            }

            // 1000 × 30 = 30000 ms. The tick runs _AutoUpdateCheck, which disables this timer in
            // its finally block, and nothing in this class turns it back on, so the automatic
            // check runs once, about 30 s after start.
            checkTimer.Interval = CHECKING_WAIT_SECONDS;
            checkTimer.Enabled = true;

            // ロックファイルタイマ間隔とカウンタ初期化
            lockCheckTimer.Interval = int.Parse(CurrentConfig.LockFileCheckInterval);
            // Each tick runs _UnnecessaryLockFileCheck, which deletes the lock file if it is
            // there. The transfer methods disable this timer around each Push.
            lockCheckTimer.Enabled = true;

            // Only pushes made with the Message notice type lead to a dialog in this handler;
            // folder pushes use None.
            _Transfer.OnTransferFinish += new Transfer.EventTransferFinish(_Transfer_OnTransferFinish);
            
            // This test reads CurrentUICulture, while _LoadFormDisplay reads CurrentCulture to
            // decide again whether the remote support item is visible.
            if(System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP")
            {
                MenuRemoteSupport.Visible = true;
                MenuRemoteSupport.Enabled = true;
                // The caution label gets an 8-point font in Japanese, keeping the current font
                // family.
                lblCautionAutoEject.Font = new Font(lblCautionAutoEject.Font.FontFamily, 8F); // font size of "*" required authorization to eject. 
            }

            // The initial scan is skipped whenever any startup warning was shown, so files that
            // arrived while the app was closed are picked up only on a clean start.
            if (!_IsOnLoadDisplay)
            {
                // 初期起動時のフォルダスキャン
                // 転送先フォルダ、動画のコピー先フォルダの確認がOKで、指定フォルダ監視が有効な場合
                if (isTransferFldr & isTransferMovFldr && CurrentConfig.IsMonitorFolder)
                {
                    // Calls the Created handler directly, with a null sender and an empty name, so
                    // e.FullPath is the watched folder itself. Directory.Exists then takes the
                    // recursive branch and every existing file is offered for transfer.
                    fileSystemWatcher_Created(null,
                        new FileSystemEventArgs(WatcherChangeTypes.All, CurrentConfig.MonitoringFolderPath, string.Empty));
                }
                // The import folder is scanned even when folder monitoring is off and whatever the
                // result of the transfer folder checks.
                impFileSystemWatcher_Created(null,
                        new FileSystemEventArgs(WatcherChangeTypes.All, CurrentConfig.DefaultImpDirectory, string.Empty));
            }
        }

        // オーバーライドしてストレージモニタイベント処理
        /// <exclude/>
        protected override void WndProc(ref Message m)
        {
            // Any exception is swallowed, so a failing handler cannot end the message loop.
            try
            {
                //アプリケーションの終了がリクエストされている
                if (m.Msg == (int)WM.WM_QUIT || m.Msg == (int)WM.WM_QUERYENDSESSION)
                {
                    // _Quit disposes the child forms and hides the tray icon first, so the default
                    // handling no longer cancels the close and the session end goes ahead; the
                    // message gets the default handling once.
                    _Quit();
                    base.WndProc(ref m);
                    return;
                }
                
                // ストレージ監視
                if (! _StorageMon.HandleStorageEvent(ref m))
                {
                    //最小化がクリックされた時
                    //タスクバーにアイコンを表示したままでウィンドウを折りたたむ
                    if (m.Msg == (int)WM.WM_SYSCOMMAND && (int)m.WParam == SC_MINIMIZE)
                    {
                         // SC_MINIMIZE is consumed here and never reaches the base class. The
                         // window is hidden, not minimized, so it can only be brought back from
                         // the tray icon.
                         this.Hide();
                    }
                    else
                    {
                        // Reached only when the storage monitor reports that it did not consume
                        // the message; messages it consumes never get default processing.
                        base.WndProc(ref m);
                    }
                }
                return;
            }
            catch
            {
            }

            return;
        }

        /// <summary>
        /// 日付書式変換（ToText ⇒ 表示があらたまる書式）
        /// </summary>
        /// <param name="value">変換したい日付書式</param>
        /// <param name="isFormatToText">true：表示用書式へ変換、false：日付書式へ変換</param>
        /// <returns>変換済み日付書式</returns>
        private string _ConvertDTFormat(string value, bool isFormatToText)
        {
            // Ordinal, case-sensitive swaps between the stored pattern and the display pattern.
            // For example "yyyy-MM-dd" becomes "YYYY-MM-DD" and back; "MM" passes through
            // unchanged both ways.
            if (isFormatToText)
            {
                // to text
                return value.Replace("yyyy", "YYYY").Replace("dd", "DD");
            }
            else
            {
                // to format
                return value.Replace("YYYY", "yyyy").Replace("DD", "dd");
            }
        }

        /// <summary>
        /// 設定値をフォームにロード
        /// </summary>
        private void _LoadConfig()
        {
            // Copies CurrentConfig into the controls and the sub form. Any exception leaves the
            // controls half filled, with no log entry.
            try
            {
                // comboboxの表示とcheckedlistboxの表示を切り替え
                if (CurrentConfig.IsUseComboboxTransferFolder == 1)
                {
                    // Mode 1 uses the read-only text boxes. Mode 2 uses the combo boxes, and any
                    // other value only logs, leaving both sets of controls as they were.
                    txtTransferFolder.Text = CurrentConfig.TransferFolderPath;
                    txtTransferMOVFolder.Text = CurrentConfig.TransferMovFolderPath;
                }
                else if (CurrentConfig.IsUseComboboxTransferFolder == 2)
                {
                    // In mode 2 each combo box offers just the default folder name, and Text is
                    // then set to the stored path, which need not be in the list.
                    cboTransferFolder.Items.Clear();
                    cboTransferFolder.Items.Add(CurrentConfig.DefPicFolderNm);

                    cboTransferMOVFolder.Items.Clear();
                    cboTransferMOVFolder.Items.Add(CurrentConfig.DefMovFolderNm);

                    cboTransferFolder.Text = CurrentConfig.TransferFolderPath;
                    cboTransferMOVFolder.Text = CurrentConfig.TransferMovFolderPath;
                }
                else
                {
                    Lanvifen.Equipment.Log.LogWriter.WriteErr("_LoadConfig：オプションに想定外の値が設定されています。IsUseComboboxTransferFolder：" + CurrentConfig.IsUseComboboxTransferFolder.ToString());
                }

                // 共通設定フォーム表示
                chkInitialStart.Checked = CurrentConfig.IsInitialStart;
                chkMonitorRemovableDisk.Checked = CurrentConfig.IsMonitorRemovableDisk;
                chkFormatedMediaOnly.Checked = CurrentConfig.IsFormatedMediaOnly;
                // The two radio buttons are set from the same enum, so exactly one is checked for
                // the two values the code compares.
                rdoAutoTransfer.Checked = (CurrentConfig.TransferMode == CurrentConfig.TransferModeEnum.Auto ? true : false);
                rdoManualTransfer.Checked = (CurrentConfig.TransferMode == CurrentConfig.TransferModeEnum.Manual ? true : false);
                chkAutoEject.Checked = CurrentConfig.IsAutoEject;
                chkMonitorFolder.Checked = CurrentConfig.IsMonitorFolder;
                txtMonitorFolder.Text = CurrentConfig.MonitoringFolderPath;
                chkTransferMOVFolder.Checked = CurrentConfig.IsTransferMovFolder;
                chkRemoveOrigin.Checked = CurrentConfig.IsRemoveOrigin;
                chkNotransInfoImage.Checked = CurrentConfig.IsNoTransInfoImage;
                chkSaveDatetimeSubFolder.Checked = CurrentConfig.IsSaveDatetimeSubFolder;
                // The stored pattern is turned into its display form so that it matches an entry
                // in the drop-down list.
                cboDateFormat.Text = _ConvertDTFormat(CurrentConfig.DttmFormat, true);

                // 共通設定フォーム連動専用の表示制御（モード選択フィールド）
                if (chkFormatedMediaOnly.Checked)
                {
                    // Automatic transfer is offered only while the formatted-media-only box is
                    // checked; otherwise Manual is forced and both radio buttons are locked.
                    rdoManualTransfer.Enabled = true;
                    rdoAutoTransfer.Enabled = true;
                }
                else
                {
                    // This changes the radio state on screen, so a later _SaveConfig stores Manual
                    // even if Automatic was stored before.
                    rdoManualTransfer.Checked = true;
                    rdoManualTransfer.Enabled = false;
                    rdoAutoTransfer.Enabled = false;
                }

                // サブフォームが閉じられている場合は再生成する
                if (_FrmSub == null)
                {
                    // _SaveAndHideMainForm closes the sub form and sets the field to null, so it
                    // is created again here before its properties are filled.
                    _FrmSub = new FrmSub();
                }

                // サブ設定フォーム表示
                _FrmSub.IsXMLExport = CurrentConfig.IsXMLExport;
                _FrmSub.IsZeroPadding = CurrentConfig.IsPaddingZero;
                _FrmSub.IsSerialNoDivide = CurrentConfig.IsSerialNoDivide;
                _FrmSub.IsInFilesMax1000 = CurrentConfig.IsInFilesMax1000;
                _FrmSub.IsDuplicateCaptureCheckEnable = CurrentConfig.IsDuplicateCaptureCheckEnable;
                _FrmSub.IsFolderNmWithoutPatientNm = CurrentConfig.IsFolderNmWithoutPatientNm;
                _FrmSub.IsNotTransMIF = CurrentConfig.IsNotTransMIF;
                _FrmSub.IsNotTransNoIDPic = CurrentConfig.IsNotTransNoIDPic;
                _FrmSub.RemovePersonalInfo = CurrentConfig.RemovePersonalInfo;
                _FrmSub.ZeroPaddingDigit = CurrentConfig.PaddingDigit;
                _FrmSub.MoveToTrash = CurrentConfig.MoveToTrash;

                // スタートアップに登録する場合
                if (CurrentConfig.IsInitialStart)
                {
                    // The startup entry is registered again or removed on every load, not only on
                    // save, so the registry follows the stored flag.
                    RegistryIO.RegistCurrentVersionRun(Application.ProductName, Application.ExecutablePath);
                }
                else
                {
                    RegistryIO.UnregistCurrentVersionRun(Application.ProductName);
                }

                // ロックファイルとセーブ先のフルパス
                CurrentConfig.VarLockFilePath = CurrentConfig._CreateLockFilePath(CurrentConfig.LockFilePath);
                // The derived full paths are rebuilt from the stored base paths; _TransferStorage
                // uses VarSettingFilePath for its Pause file test.
                CurrentConfig.VarSettingFilePath = CurrentConfig._CreateSettingFilePath(CurrentConfig.DefaultDocDirectory);

                LogWriter.WriteDebug(string.Format("設定値をフォームにロードしました"));
                // The full configuration is traced after each load.
                LogWriter.Trace(CurrentConfig.Trace());
            }
            catch
            {
            }
        }

        /// <summary>
        /// 個別設定表示を復元
        /// </summary>
        private void _LoadFormDisplay()
        {
            // Applies DisplayConfig in two stages: fixed visibility and enabled state first, then
            // panel states that depend on the current checkbox values. It must run after
            // _LoadConfig, because it reads those checkboxes, and it ends by saving to the
            // registry.
            try
            {
                /* 活性状態 */

                _setFormDisplay<Button>(DisplayConfig.Visible_btnImport, true, btnImport, this);
                _setFormDisplay<Button>(DisplayConfig.Visible_btnExport, true, btnExport, this);
                _setFormDisplay<Button>(DisplayConfig.Visible_btnDetailSet, true, btnDetailSet, this);
                _setFormDisplay<ToolStripMenuItem>(DisplayConfig.Visible_MenuItemUpdate, true, MenuItemUpdate, this);

                if (!System.Threading.Thread.CurrentThread.CurrentCulture.Name.Equals("ja-JP"))
                {
                    // Outside the Japanese culture the remote support item is always hidden,
                    // whatever DisplayConfig says.
                    _setFormDisplay<ToolStripMenuItem>(false, true, MenuRemoteSupport, this);
                }
                else
                {
                    _setFormDisplay<ToolStripMenuItem>(DisplayConfig.Visible_MenuRemoteSupport, true, MenuRemoteSupport, this);
                }
                // These checkboxes stay visible; DisplayConfig only decides whether the user may
                // change them.
                _setFormDisplay<CheckBox>(true, DisplayConfig.Enabled_chkInitialStart, chkInitialStart, this);
                
                _setFormDisplay<CheckBox>(true, DisplayConfig.Enabled_chkMonitorRemovableDisk, chkMonitorRemovableDisk, this);
 
                // comboboxとテキストボックスの制御
                if (DisplayConfig.Visible_cboTransferFolder)
                {
                    // Same default-item fill as _LoadConfig mode 2, but driven by DisplayConfig
                    // instead of IsUseComboboxTransferFolder.
                    cboTransferFolder.Items.Clear();
                    cboTransferFolder.Items.Add(CurrentConfig.DefPicFolderNm);
                    cboTransferFolder.Text = CurrentConfig.TransferFolderPath;
                }
                // Exactly one of the combo box and the text box is visible for the image folder.
                _setFormDisplay<ComboBox>(DisplayConfig.Visible_cboTransferFolder, true, cboTransferFolder, this);
                _setFormDisplay<TextBox>(!DisplayConfig.Visible_cboTransferFolder, true, txtTransferFolder, this);

                if (DisplayConfig.Visible_cboTransferMovFolder)
                {
                    cboTransferMOVFolder.Items.Clear();
                    cboTransferMOVFolder.Items.Add(CurrentConfig.DefMovFolderNm);
                    cboTransferMOVFolder.Text = CurrentConfig.TransferMovFolderPath;
                }
                _setFormDisplay<CheckBox>(true, DisplayConfig.Enabled_chkTransferMovFolder, chkTransferMOVFolder, this);
                // The movie folder controls are switched directly, without _setFormDisplay, so
                // their Enabled state is left unchanged.
                txtTransferMOVFolder.Visible = !DisplayConfig.Visible_cboTransferMovFolder;
                cboTransferMOVFolder.Visible = DisplayConfig.Visible_cboTransferMovFolder;

                _setFormDisplay<CheckBox>(true, DisplayConfig.Enabled_chkNotransInfoImage, chkNotransInfoImage, this);
                _setFormDisplay<CheckBox>(true, DisplayConfig.Enabled_chkSaveDatetimeSubFolder, chkSaveDatetimeSubFolder, this);

                /* 以下は各種設定から派生して活性状態を判定する必要がある制御 */

                // 活性状態をひとまず戻す（OnLoadイベントで呼び出されるため）
                DisplayConfig.Enabled_pnlTransfer = setPnlStatus(chkMonitorRemovableDisk.Checked, DisplayConfig.Enabled_chkMonitorRemovableDisk, DisplayConfig.Enabled_pnlTransfer);
                // setPnlStatus writes its result back into DisplayConfig before it is applied, so
                // the stored panel state follows the checkbox each time the form loads.
                _setFormDisplay<Panel>(true, DisplayConfig.Enabled_pnlTransfer, pnlTransfer, this);
                
                DisplayConfig.Enabled_pnlTransferMovFolder = setPnlStatus(chkTransferMOVFolder.Checked, DisplayConfig.Enabled_chkTransferMovFolder, DisplayConfig.Enabled_pnlTransferMovFolder);
                // The movie panel follows the movie checkbox by the same rules.
                _setFormDisplay<Panel>(true, DisplayConfig.Enabled_pnlTransferMovFolder, pnlTransfeMOVFolder, this);

                DisplayConfig.Enabled_pnlDttmFormat = setPnlStatus(chkSaveDatetimeSubFolder.Checked, DisplayConfig.Enabled_chkSaveDatetimeSubFolder, DisplayConfig.Enabled_pnlDttmFormat);
                // The date-format panel follows the date-subfolder checkbox; the SaveRegistry call
                // after it persists the panel states just computed.
                _setFormDisplay<Panel>(true, DisplayConfig.Enabled_pnlDttmFormat, pnlDatetimeFormat, this);

                // 設定値をレジストリに保存
                CurrentConfig.SaveRegistry();
            }
            catch (Exception e)
            {
                // The error is only logged, so the form still opens with whatever states were set
                // before the failure.
                Lanvifen.Equipment.Log.LogWriter.WriteErr("_LoadFormDisplay:FormMainフォームの表示状態を設定値からロードする処理エラー");
                Lanvifen.Equipment.Log.LogWriter.WriteErr(e.Message);
            }
        }

        /// <summary>
        /// Truth table: checked and enabled gives true, checked but locked keeps originStatus,
        /// unchecked gives false. For example, a checked box with Enabled false and a panel stored
        /// as true keeps the panel enabled.
        /// </summary>
        private bool setPnlStatus(bool checkedPrm, bool enablePrm, bool originStatus)
        {
            // 両方とも有効の時には有効にする
            if(checkedPrm && enablePrm)
            {
                return true;
            }

            // チェックが付いていて無効の時には現在のステータスを再設定する
            if(checkedPrm && !enablePrm)
            {
                return originStatus;
            }

            // チェックがついていない時は無効にする
            if(!checkedPrm)
            {
                return false;
            }

            return originStatus;
        }

        /// <summary>
        /// フォームを設定値にセーブ
        /// </summary>
        private void _SaveConfig()
        {
            // The mirror of _LoadConfig. Order: controls to CurrentConfig, then SaveRegistry, then
            // the startup entry, then the derived paths. Any exception stops the sequence with no
            // log entry.
            try
            {
                // comboboxの表示とcheckedlistboxの表示を切り替え
                if (CurrentConfig.IsUseComboboxTransferFolder == 1)
                {
                    // Trimmed here, so a path that is only spaces is stored empty; _InputCheck
                    // rejects that case before this runs.
                    CurrentConfig.TransferFolderPath = txtTransferFolder.Text.Trim();
                    CurrentConfig.TransferMovFolderPath = txtTransferMOVFolder.Text.Trim();
                }
                else if (CurrentConfig.IsUseComboboxTransferFolder == 2)
                {
                    CurrentConfig.TransferFolderPath = cboTransferFolder.Text.Trim();
                    CurrentConfig.TransferMovFolderPath = cboTransferMOVFolder.Text.Trim();
                }
                else
                {
                    Lanvifen.Equipment.Log.LogWriter.WriteErr("_SaveConfig：オプションに想定外の値が設定されています。IsUseComboboxTransferFolder：" + CurrentConfig.IsUseComboboxTransferFolder.ToString());
                }

                // 共通設定フォーム表示
                CurrentConfig.IsDesktopNotice = true;
                // The line above sets IsDesktopNotice to true on every save. That is the flag
                // _Transfer_OnTransferFinish tests before it uses the zero-count message.
                CurrentConfig.IsInitialStart = chkInitialStart.Checked;
                CurrentConfig.IsMonitorRemovableDisk =  chkMonitorRemovableDisk.Checked;
                CurrentConfig.IsFormatedMediaOnly =  chkFormatedMediaOnly.Checked;
                // Automatic only when its radio button is checked; every other state, including
                // neither checked, is stored as Manual.
                CurrentConfig.TransferMode = (rdoAutoTransfer.Checked ? CurrentConfig.TransferModeEnum.Auto :CurrentConfig.TransferModeEnum.Manual);
                CurrentConfig.IsAutoEject = chkAutoEject.Checked;
                CurrentConfig.IsMonitorFolder = chkMonitorFolder.Checked;
                CurrentConfig.MonitoringFolderPath =  txtMonitorFolder.Text.Trim();
                CurrentConfig.IsTransferMovFolder = chkTransferMOVFolder.Checked;
                CurrentConfig.IsRemoveOrigin = chkRemoveOrigin.Checked;
                CurrentConfig.IsNoTransInfoImage = chkNotransInfoImage.Checked;
                CurrentConfig.IsSaveDatetimeSubFolder = chkSaveDatetimeSubFolder.Checked;
                // The display pattern is turned back into the stored date pattern.
                CurrentConfig.DttmFormat = _ConvertDTFormat(cboDateFormat.Text, false);

                // サブ設定フォーム表示
                CurrentConfig.IsXMLExport = _FrmSub.IsXMLExport;
                // _FrmSub must be non-null here. A null reference would jump to the empty catch
                // and skip SaveRegistry and everything after it.
                CurrentConfig.IsPaddingZero = _FrmSub.IsZeroPadding;
                CurrentConfig.IsSerialNoDivide = _FrmSub.IsSerialNoDivide;
                CurrentConfig.IsInFilesMax1000 = _FrmSub.IsInFilesMax1000;
                CurrentConfig.IsDuplicateCaptureCheckEnable = _FrmSub.IsDuplicateCaptureCheckEnable;
                CurrentConfig.IsFolderNmWithoutPatientNm = _FrmSub.IsFolderNmWithoutPatientNm;
                CurrentConfig.IsNotTransMIF = _FrmSub.IsNotTransMIF;
                CurrentConfig.IsNotTransNoIDPic = _FrmSub.IsNotTransNoIDPic;
                CurrentConfig.RemovePersonalInfo = _FrmSub.RemovePersonalInfo;
                CurrentConfig.PaddingDigit = _FrmSub.ZeroPaddingDigit;
                CurrentConfig.MoveToTrash = _FrmSub.MoveToTrash;

                // レジストリに保存
                CurrentConfig.SaveRegistry();

                // スタートアップに登録する場合
                if (CurrentConfig.IsInitialStart)
                {
                    // The registry write uses the values just saved, so the startup entry matches
                    // the checkbox.
                    RegistryIO.RegistCurrentVersionRun(Application.ProductName, Application.ExecutablePath);
                }
                else
                {
                    RegistryIO.UnregistCurrentVersionRun(Application.ProductName);
                }

                // ロックファイルとセーブ先のフルパス
                CurrentConfig.VarLockFilePath = CurrentConfig._CreateLockFilePath(CurrentConfig.LockFilePath);
                // Rebuilt after the save so the lock timer and the Pause file test use the new
                // locations.
                CurrentConfig.VarSettingFilePath = CurrentConfig._CreateSettingFilePath(CurrentConfig.DefaultDocDirectory);

                LogWriter.WriteDebug(string.Format("フォーム指示内容を設定値にセーブしました"));
                // The full configuration is traced after each save.
                LogWriter.Trace(CurrentConfig.Trace());
            }
            catch
            {
            }
        }

        /// <summary>
        /// 設定更新を起動中プロセスに反映
        /// </summary>
        private void _RefreshTasks()
        {
            // Pushes the saved settings into the running watchers and the tray menu, so it must
            // run after _SaveConfig.
            try
            {
                // 監視フォルダの変更
                if (CurrentConfig.IsMonitorFolder &&
                    CurrentConfig.MonitoringFolderPath != string.Empty &&
                    Directory.Exists(CurrentConfig.MonitoringFolderPath))
                {
                    // The path is set before events are turned on. An unchecked box or an empty
                    // path only stops events and leaves the old path in place.
                    fileSystemWatcher.Path = CurrentConfig.MonitoringFolderPath;
                    fileSystemWatcher.EnableRaisingEvents = true;
                }
                else
                {
                    fileSystemWatcher.EnableRaisingEvents = false;
                }

                // The import watcher is always turned on, whatever the monitoring flags say.
                impFileSystemWatcher.Path = CurrentConfig.DefaultImpDirectory;
                impFileSystemWatcher.EnableRaisingEvents = true;

                // Changes which "open folder" menu items are shown, to match the movie-folder
                // flag.
                _ChangeContextMenuTransferFolder();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 入力チェック
        /// </summary>
        /// <returns></returns>
        private bool _InputCheck()
        {
            // Runs the checks in a fixed order. The first failure shows its warning and returns
            // false; any exception also returns false, which blocks the save.
            try
            {
                string sMessage = string.Empty;

                string sTransferFolderPath = string.Empty;
                string sTransferMOVFolderPath = string.Empty;

                // comboboxの表示とcheckedlistboxの表示を切り替え
                if (CurrentConfig.IsUseComboboxTransferFolder == 1)
                {
                    // The raw text is read without trimming; each check below trims only where it
                    // compares with an empty string.
                    sTransferFolderPath = txtTransferFolder.Text;
                    sTransferMOVFolderPath = txtTransferMOVFolder.Text;
                }
                else if (CurrentConfig.IsUseComboboxTransferFolder == 2)
                {
                    sTransferFolderPath = cboTransferFolder.Text;
                    sTransferMOVFolderPath = cboTransferMOVFolder.Text;
                }
                else
                {
                    // For any other mode both paths stay empty, so the transfer-folder check below
                    // always fails.
                    Lanvifen.Equipment.Log.LogWriter.WriteErr("_InputCheck：オプションに想定外の値が設定されています。IsUseComboboxTransferFolder：" + CurrentConfig.IsUseComboboxTransferFolder.ToString());
                }

                // ドライブ監視にチェックが入ってる時は、AUTO/Manual何れかの選択必須
                if (chkMonitorRemovableDisk.Checked & !rdoAutoTransfer.Checked && !rdoManualTransfer.Checked)
                {
                    // Drive monitoring needs a mode, and this condition is true only when neither
                    // radio button is checked.
                    MessageBox.Show(Properties.Resources.ErrMessage_InputCheckErr0001,
                        formatMessageText(Properties.Resources.MessageBoxCaptionErr),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // フォルダ監視にチェックが入ってる時
                if (chkMonitorFolder.Checked && txtMonitorFolder.Text.Trim() == string.Empty)
                {
                    // Folder monitoring needs a folder; a path that is only spaces counts as
                    // empty.
                    MessageBox.Show(Properties.Resources.ErrMessage_InputCheckErr0002,
                        formatMessageText(Properties.Resources.MessageBoxCaptionErr),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // 保存日付フォルダにチェック、かつ書式が選択されていない時
                if(chkSaveDatetimeSubFolder.Checked && cboDateFormat.SelectedItem == null)
                {
                    // The combo box is a DropDownList, so SelectedItem is null only when nothing
                    // has been chosen.
                    MessageBox.Show(Properties.Resources.ErrMessage_InputCheckErr0003,
                        formatMessageText(Properties.Resources.MessageBoxCaptionErr),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // 取込先が空白である時
                if(sTransferFolderPath.Trim() == string.Empty)
                {
                    // The image transfer folder is required in every configuration.
                    MessageBox.Show(Properties.Resources.ErrMessage_InputCheckErr0004,
                        formatMessageText(Properties.Resources.MessageBoxCaptionErr),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // 動画取込先がオンの時に、入力が空白である時
                if(chkTransferMOVFolder.Checked && sTransferMOVFolderPath.Trim() == string.Empty)
                {
                    // The movie folder is required only while movie copying is on.
                    MessageBox.Show(Properties.Resources.ErrMessage_InputCheckErr0007,
                        formatMessageText(Properties.Resources.MessageBoxCaptionErr),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // ドライブ監視、フォルダ監視両方とも OFF
                if (!chkMonitorRemovableDisk.Checked && !chkMonitorFolder.Checked)
                {
                    // At least one source, a drive or a folder, must be watched.
                    MessageBox.Show(Properties.Resources.ErrMessage_InputCheckErr0005,
                        formatMessageText(Properties.Resources.MessageBoxCaptionErr),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // 無限ループ制御
                if (chkMonitorFolder.Checked && (sTransferFolderPath.Trim().TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar)
                    .StartsWith(txtMonitorFolder.Text.Trim().TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    // A monitored "C:\Photos" rejects the transfer folder "C:\Photos" or
                    // "C:\Photos\Out", not "C:\Photos2". This keeps copied files from landing in
                    // the watched tree and raising Created again.
                    MessageBox.Show(Properties.Resources.ErrMessage_InputCheckErr0006,
                        formatMessageText(Properties.Resources.MessageBoxCaptionErr),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // All checks passed; only now may _SaveConfig run.
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// メインフォーム表示
        /// </summary>
        private void _ShowMainForm()
        {
            try
            {
                // Reloading from CurrentConfig drops any edits left on the controls by Cancel.
                _LoadConfig();
                _LoadFormDisplay();

                // The designer starts the form Minimized and out of the taskbar, so Normal is set
                // before Show.
                WindowState = FormWindowState.Normal;
                Show();
                // Activate brings the window to the front when it is opened from the tray.
                this.Activate();
            }
            catch
            {
            }
        }

        /// <summary>
        /// メインフォーム非表示（コールド状態）
        /// </summary>
        private void _HideMainForm()
        {
            try
            {
                // Hides only while the tray icon is visible, so the window can be reopened from
                // it.
                if (notifyIcon.Visible)
                {
                    Hide();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// サブフォーム表示
        /// </summary>
        private void _OpenSubForm()
        {
            try
            {
                // サブフォームのインスタンスがない場合は再生成する
                if (_FrmSub == null)
                {
                    _FrmSub = new FrmSub();
                }

                // サブフォームが表示されていない場合はセンタリング表示後アクティベートする
                if (!_FrmSub.Visible)
                {
                    // Made visible first, then centred on the main window. For example, a main
                    // form with Left 100 and Width 500, and a sub form of Width 300, gives a Left
                    // of 100 + (500 − 300) / 2 = 200.
                    _FrmSub.Visible = true;
                    _FrmSub.Left = this.Left + (this.Width - _FrmSub.Width) / 2;
                    _FrmSub.Top = this.Top + (this.Height - _FrmSub.Height) / 2;
                }
                // Runs even when the sub form was already open, so a second click brings it
                // forward.
                _FrmSub.BringToFront();
            }
            catch
            {
            }
        }

        /// <summary>
        /// チェックした後にメインフォームを非表示する
        /// </summary>
        /// <param name="isHide"></param>
        private void _SaveAndHideMainForm(bool isHide)
        {
            // The order matters: validate, copy to CurrentConfig, then apply to the watchers.
            // Nothing is saved when _InputCheck fails.
            try
            {
                // 入力チェック
                if (_InputCheck())
                {
                    // フォームの入力内容をセーブする
                    _SaveConfig();

                    // 各種プロセスへ変更内容を反映する
                    _RefreshTasks();

                    // メインフォームを非表示にする
                    if (isHide)
                    {
                        // OK hides the window; Apply leaves it open.
                        _HideMainForm();
                        // サブフォームを閉じる
                        if (_FrmSub != null && _FrmSub.Visible)
                        {
                            // Closed and set to null; the next _LoadConfig or _OpenSubForm creates
                            // it again.
                            _FrmSub.Close();
                            _FrmSub = null;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// ストレージの内容をディレクトリに取り込む
        /// </summary>
        private void _TransferStorage(StorageEventArgs args)
        {
            // Set once the hidden marker file is seen during the formatted-media check.
            bool bFoundHiddenFile = false;

            try
            {
                // 「リムーバブルディスク監視」設定でない場合
                if (! CurrentConfig.IsMonitorRemovableDisk)
                {
                    // Gates run in this order: drive monitoring off, Pause file present, marker
                    // file missing, user declined. Each gate returns without queuing anything.
                    Lanvifen.Equipment.Log.LogWriter.WriteDebug("「リムーバブルディスク監視」は無効に設定されているため取込は行われません");
                    return;
                }

                // 主に起動制御目的のファイルが存在している場合
                if (File.Exists(Path.Combine(CurrentConfig.VarSettingFilePath, CurrentConfig.DefaultSettingFileName)))
                {
                    // A file named Pause in VarSettingFilePath blocks drive imports only; the
                    // folder paths do not look for it.
                    Lanvifen.Equipment.Log.LogWriter.WriteDebug("他のシステムで使用しているため、リムーバブルディスクからの取込は行われません");
                    return;
                }

                // 「カメラがフォーマットしたメディアを監視する」設定の場合
                if (CurrentConfig.IsFormatedMediaOnly)
                {
                    Lanvifen.Equipment.Log.LogWriter.WriteDebug("「カメラでフォーマットされたＳＤカードのみ監視対象とする」がチェックされています");

                    // ドライブに隠しファイルがあるか確認する
                    for (int i = 0; i < int.Parse(CurrentConfig.FormatedFileCheckTimes); i++)
                    {
                        // Polls the drive root for the marker file up to FormatedFileCheckTimes
                        // times, sleeping FormatedFileCheckInterval ms after each miss, the last
                        // one included. For example 3 × 500 holds the UI thread for up to 1500 ms.
                        if (File.Exists(Path.Combine(args.Drive.Name, CurrentConfig.SD_CARD_FORMATED_FILE)))
                        {
                            bFoundHiddenFile = true;
                            break;
                        }

                        Thread.Sleep(int.Parse(CurrentConfig.FormatedFileCheckInterval));
                    }

                    // 隠しファイルが見つからない場合
                    if (!bFoundHiddenFile)
                    {
                        Lanvifen.Equipment.Log.LogWriter.WriteDebug(string.Format("隠しファイル「{0}」が見つからないため取込は行われません", CurrentConfig.SD_CARD_FORMATED_FILE));
                        return;
                    }
                }

                // The default is Yes, so automatic mode queues the drive without asking.
                DialogResult result = DialogResult.Yes;
                // In manual mode the user is asked, with the drive letter in the message.
                // ServiceNotification with DefaultDesktopOnly shows the box on the active desktop
                // even while this form is hidden.
                if (CurrentConfig.TransferMode.Equals(CurrentConfig.TransferModeEnum.Manual))
                {
                    // 確認を促す
                    result = MessageBox.Show(
                        string.Format(Properties.Resources.Message_AskImport, args.Drive.Name[0]),
                        formatMessageText(Properties.Resources.MessageBoxCaption_AskImport),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification | MessageBoxOptions.DefaultDesktopOnly);
                }

                if (result == DialogResult.Yes)
                {
                    //　取込中はロックファイルチェックを止める
                    lockCheckTimer.Enabled = false;

                    // The whole drive root is queued with the Message notice type, so
                    // _Transfer_OnTransferFinish shows the completion dialog and plays the sound.
                    _Transfer.Push(args.Drive.Name, Transfer.TransferDetail.FinishNoticeTypeEnum.Message,
                        Transfer.TransferDetail.TransferTypeEnum.InDirectoryFiles);
                }

                // The lock timer is turned back on as soon as Push returns, whether the user
                // answered Yes or No.
                lockCheckTimer.Enabled = true;
            }
            catch
            {
            }

            return;
        }

        /// <summary>
        /// ディレクトリの内容を別のディレクトリに取り込む
        /// </summary>
        /// <param name="filePath"></param>
        private void _TransferDirectory(String filePath)
        {
            try
            {
                // 「指定フォルダ監視」設定でない場合
                if (!CurrentConfig.IsMonitorFolder)
                {
                    // Files from the watched folder are ignored while folder monitoring is off,
                    // even when the watcher still raises events.
                    Lanvifen.Equipment.Log.LogWriter.WriteDebug("「指定フォルダ監視」は無効に設定されているため取込は行われません");
                    return;
                }

                // The lock timer pauses around Push so that the lock file is not deleted while the
                // job is being queued.
                lockCheckTimer.Enabled = false;
                // Each file is queued on its own, with no completion notice. A false return ends
                // the whole application after the error box.
                if(! _Transfer.Push(filePath, Transfer.TransferDetail.FinishNoticeTypeEnum.None, Transfer.TransferDetail.TransferTypeEnum.OneFile))
                {
                    MessageBox.Show(Properties.Resources.Message_ErrorEndApplication, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    _Quit();
                }
                lockCheckTimer.Enabled = true;
            }
            catch
            {
            }

            return;
        }

        /// <summary>
        /// Same as _TransferDirectory but with no IsMonitorFolder gate, so import-folder files are
        /// always queued.
        /// </summary>
        private void _TransferImpDirectory(String filePath)
        {
            try
            {
                lockCheckTimer.Enabled = false;
                if (!_Transfer.Push(filePath, Transfer.TransferDetail.FinishNoticeTypeEnum.None, Transfer.TransferDetail.TransferTypeEnum.OneFile))
                {
                    MessageBox.Show(Properties.Resources.Message_ErrorEndApplication, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    _Quit();
                }
                lockCheckTimer.Enabled = true;
            }
            catch
            {
            }

            return;
        }
        /// <summary>
        /// ドライブの取り外しを行った時、転送処理を中断する
        /// </summary>
        /// <param name="args"></param>
        private void _RemovedStorage(StorageEventArgs args)
        {
            // 当該ドライブに対する転送処理を終了させる
            try
            {
                // Jobs are cancelled by drive letter, the first character of the drive name, for
                // example 'E' from "E:\".
                _Transfer.CancelWorker(args.Drive.Name[0]);
            }
            catch
            {
            }
        }

        /// <summary>
        /// モニタフォルダの選択
        /// </summary>
        private void _SelectMonitorFolder()
        {
            try
            {
                // 既存のパスが存在するか確認
                try
                {
                    // Substring throws for paths shorter than two characters, which the inner
                    // catch absorbs, leaving the dialog's previous SelectedPath. UNC paths
                    // starting with two backslashes open at the Desktop instead.
                    if (CurrentConfig.MonitoringFolderPath.Substring(0, 2) == "\\\\")
                    {
                        // ネットワーク上フォルダを指定している場合
                        folderBrowserDlg.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    }
                    else
                    {
                        folderBrowserDlg.SelectedPath = CurrentConfig.MonitoringFolderPath;
                    }
                }
                catch
                {
                    // パスが取得できない場合は初期値のまま（エラー終了防止）
                }

                if (folderBrowserDlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Only the text box takes the choice; OK or Apply stores it in CurrentConfig.
                    txtMonitorFolder.Text = folderBrowserDlg.SelectedPath;
                }
            }
            catch
            {
            }

            return;
        }

        /// <summary>
        /// 転送先フォルダの選択
        /// </summary>
        private void _SelectTransferFolder()
        {
            try
            {
                // 既存のパスが存在するか確認
                try
                {
                    // Same starting-folder rule as the monitor folder: UNC paths open at the
                    // Desktop, and short or failing paths keep the previous selection.
                    if (CurrentConfig.TransferFolderPath.Substring(0, 2) == "\\\\")
                    {
                        // ネットワーク上フォルダを指定している場合
                        folderBrowserDlg.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    }
                    else
                    {
                        folderBrowserDlg.SelectedPath = CurrentConfig.TransferFolderPath;
                    }
                }
                catch { }

                if (folderBrowserDlg.ShowDialog(this) == DialogResult.OK)
                {
                    // comboboxの表示とcheckedlistboxの表示を切り替え
                    if (CurrentConfig.IsUseComboboxTransferFolder == 1)
                    {
                        // The control that receives the path depends on the mode; OK or Apply
                        // stores it in CurrentConfig.
                        txtTransferFolder.Text = folderBrowserDlg.SelectedPath;
                    }
                    else if (CurrentConfig.IsUseComboboxTransferFolder == 2)
                    {
                        cboTransferFolder.Text = folderBrowserDlg.SelectedPath;
                    }
                    else
                    {
                        Lanvifen.Equipment.Log.LogWriter.WriteErr("_SelectTransferFolder：オプションに想定外の値が設定されています。IsUseComboboxTransferFolder：" + CurrentConfig.IsUseComboboxTransferFolder.ToString());
                    }
                }
            }
            catch
            {
            }

            return;
        }

        /// <summary>
        /// 転送先フォルダ（動画）の選択
        /// </summary>
        private void _SelectTransferMOVFolder()
        {
            try
            {
                // 既存のパスが存在するか確認
                try
                {
                    // Same starting-folder rule, applied to the movie folder path.
                    if (CurrentConfig.TransferMovFolderPath.Substring(0, 2) == "\\\\")
                    {
                        // ネットワーク上フォルダを指定している場合
                        folderBrowserDlg.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    }
                    else
                    {
                        folderBrowserDlg.SelectedPath = CurrentConfig.TransferMovFolderPath;
                    }
                }
                catch { }

                if (folderBrowserDlg.ShowDialog(this) == DialogResult.OK)
                {
                    // comboboxの表示とcheckedlistboxの表示を切り替え
                    if (CurrentConfig.IsUseComboboxTransferFolder == 1)
                    {
                        // As for the image folder, OK or Apply stores the chosen movie path.
                        txtTransferMOVFolder.Text = folderBrowserDlg.SelectedPath;
                    }
                    else if (CurrentConfig.IsUseComboboxTransferFolder == 2)
                    {
                        cboTransferMOVFolder.Text = folderBrowserDlg.SelectedPath;
                    }
                    else
                    {
                        Lanvifen.Equipment.Log.LogWriter.WriteErr("_SelectTransferMOVFolder：オプションに想定外の値が設定されています。IsUseComboboxTransferFolder：" + CurrentConfig.IsUseComboboxTransferFolder.ToString());
                    }
                }
            }
            catch
            {
            }

            return;
        }

        /// <summary>
        /// コンテキストメニューの転送先フォルダを、動画も含めるかどうかで開き先を変更する
        /// </summary>
        private void _ChangeContextMenuTransferFolder()
        {
            try
            {
                // With movie copying on, the single folder item is swapped for separate image and
                // movie items.
                if(CurrentConfig.IsTransferMovFolder)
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
            catch
            {
            }
        }

        /// <summary>
        /// アップデートをチェックする
        /// </summary>
        private void _UpdateCheck()
        {
            try
            {
                // The manual check hooks both outcomes, so a failure opens the error form; the
                // timed check in _AutoUpdateCheck hooks only the found case.
                UpdateCheck chk = new UpdateCheck();

                // 最新バージョンの情報通知
                chk.OnFoundUpdateInfo += new UpdateCheck.EventFoundUpdateInfo(chk_OnFoundUpdateInfo);
                chk.OnNotFoundUpdateInfo += new UpdateCheck.EventNotFoundUpdateInfo(chk_OnNotFoundUpdateInfo);
                chk.GetHigherVersion();
            }
            catch
            {
            }

            return;
        }

        /// <summary>
        /// Only the found event is hooked, so a failed or empty announcement check does nothing on
        /// screen.
        /// </summary>
        private void _AnnounceCheck()
        {
            try
            {
                AnnounceCheck chk = new AnnounceCheck();

                // お知らせ情報の通知
                chk.OnFoundAnnounceInfo += new AnnounceCheck.EventFoundAnnounceInfo(AnnounceInfo_OnFoundAnnounceInfo);
                chk.GetAnnounce();
            }
            catch
            {

            }

            return;
        }


        /// <summary>
        /// バージョン通知フォームを表示
        /// </summary>
        private void _ShowVersionForm()
        {
            try
            {
                // The first call shows the form modally and keeps the instance. Later calls set
                // Visible on that instance, which then opens it modelessly.
                if (_FrmVersion == null)
                {
                    _FrmVersion = new FrmVersion();
                    _FrmVersion.WindowState = FormWindowState.Normal;
                    _FrmVersion.ShowDialog();
                }
                else
                {
                    _FrmVersion.Visible=true;
                    _FrmVersion.Select();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same create-once, reuse-later pattern as _ShowVersionForm.
        /// </summary>
        private void _ShowNotFoundUpdateInfo()
        {
            try
            {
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
            catch
            {
            }
        }


        /// <summary>
        /// ヘルプを表示
        /// </summary>
        private void _ShowHelp()
        {
            try
            {
                // ヘルプファイルのパスを生成
                string sHelpPath = Application.StartupPath + "\\" + Properties.Resources.HelpFileName;

                // The help file is looked for next to the executable and opened with its
                // associated program; if it is missing, nothing happens.
                if (File.Exists(sHelpPath))
                {
                    System.Diagnostics.Process.Start(sHelpPath);
                }
            }
            catch
            {
            }

            return;
        }

        /// <summary>
        /// タスクトレイのバルーン通知を表示
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="message"></param>
        /// <param name="timeoutMillisec"></param>
        private void _ShowBoloon(ToolTipIcon icon, String message, int timeoutMillisec)
        {
            // Fills the balloon fields before showing it, so each call replaces the previous
            // title, text and icon.
            try
            {
                // アプリケーション名（アイコンにマウスを重ねたときに表示される）
                string sAppNm = string.Empty;
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name.Equals("ja-JP"))
                {
                    sAppNm = CurrentConfig.SystemNm_jp;
                }
                else
                {
                    sAppNm = CurrentConfig.SystemNm_en;
                }

                notifyIcon.BalloonTipIcon = icon;
                // The title is the system name without a version, unlike the constructor's
                // tooltip.
                notifyIcon.BalloonTipTitle = sAppNm;
                notifyIcon.BalloonTipText = message;
                // The timeout is given in milliseconds; every call in this class passes 500.
                notifyIcon.ShowBalloonTip(timeoutMillisec);
            }
            catch
            {
            }

            return;
        }

        /// <summary>
        /// 「ドライブ監視」と「自動的にコピーしたファイルを削除する」の両方がチェックされたら警告を表示する
        /// </summary>
        private void _ShowWriteProtectCaution()
        {
            try
            {
                // 「ドライブ監視」と「自動的にコピーしたファイルを削除する」の両方がチェックされたら警告を表示する
                if (chkMonitorRemovableDisk.Checked && chkRemoveOrigin.Checked)
                {
                    // The label is shown only while both drive monitoring and delete-after-copy
                    // are checked; both checkboxes call this method when they change.
                    lblCautionSDCartProtection.Visible = true;
                }
                else
                {
                    lblCautionSDCartProtection.Visible = false;
                }
            }
            catch
            {
            }

            return;
        }

        /// <summary>
        /// 設定画面上の「アップデートの確認」とは別に、タイマーにより自動的にアップデートを確認する
        /// </summary>
        private void _AutoUpdateCheck()
        {
            try
            {
                // Only the found event is hooked, so when no update information can be fetched the
                // timed check stays silent.
                UpdateCheck chk = new UpdateCheck();
                chk.OnFoundUpdateInfo += new UpdateCheck.EventFoundUpdateInfo(chk_OnFoundUpdateInfo);
                // The finally block below disables the timer whether this succeeds or throws.
                chk.GetHigherVersion();
            }
            catch
            {
            }
            finally
            {
                // タイマを止めて、経過時間をリセットする
                checkTimer.Enabled = false;
            }
        }

        /// <summary>
        /// 不必要なロックファイルが残っている場合削除する
        /// </summary>
        private void _UnnecessaryLockFileCheck()
        {
            try
            {
                // Deletes the Lock file in the VarLockFilePath folder on every tick if it exists;
                // errors such as the file being in use are swallowed until the next tick.
                string sLockFilePath = Path.Combine(CurrentConfig.VarLockFilePath, CurrentConfig.DefaultLockFileName);

                if (File.Exists(sLockFilePath))
                {
                    File.Delete(sLockFilePath);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 設定ファイル選択
        /// </summary>
        private void _SelectSettingFile()
        {
            try
            {
                string sSettingFilePath = string.Empty;

                // The dialog opens in the configured import folder and is filtered to settings
                // files.
                OpenFileDialog openFileDlg = new OpenFileDialog();

                // ダイアログの初期フォルダとフィルタの設定
                openFileDlg.InitialDirectory =
                    CurrentConfig.ImportSettingFolderPath;
                openFileDlg.Filter = Properties.Resources.SaveFileDialogFilter_SFST;
                openFileDlg.RestoreDirectory = true;

                if (openFileDlg.ShowDialog() == DialogResult.OK)
                {
                    // Only a successful import hides the window, reloads CurrentConfig from the
                    // registry and shows it again, which reruns _LoadConfig and _LoadFormDisplay.
                    if (CurrentConfig.ImportSettingFile(openFileDlg.FileName))
                    {
                        _HideMainForm();
                        // 設定内容の再読み込み
                        CurrentConfig.LoadRegistory();
                        _ShowMainForm();
                    }
                }
                openFileDlg.Dispose();
            }
            catch
            {
            }

            return;
        }

        /// <summary>
        /// 設定ファイルの出力
        /// </summary>
        private void _SaveSettingFile()
        {
            try
            {
                SaveFileDialog saveFileDlg = new SaveFileDialog();
                saveFileDlg.InitialDirectory = CurrentConfig.ExportSettingFolderPath;
                // Suggests a default file name in the export folder.
                saveFileDlg.FileName = CurrentConfig.SUREFILE_SETTING_FILE_NM;
                saveFileDlg.Filter = Properties.Resources.SaveFileDialogFilter_SFST;
                saveFileDlg.FilterIndex = 1;

                if (saveFileDlg.ShowDialog() == DialogResult.OK)
                {
                    // レジストリからコンフィグファイルを呼び出す
                    SureFileSetting config = new SureFileSetting();
                    // Export fills the setting object from the stored configuration before it is
                    // serialized to XML.
                    config.Export();

                    // 呼び出したコンフィグファイルをエクスポート
                    string sExportPath = saveFileDlg.FileName;
                    Serializer serializer = new Serializer();
                    // The result is only logged; the user gets no message on success or failure.
                    if (serializer.SerializeToXmlFile<SureFileSetting>(config, sExportPath))
                    {
                        LogWriter.Write(string.Format("設定情報をセーブしました（ファイル：{0}）。", sExportPath));
                    }
                    else
                    {
                        LogWriter.Write("設定情報のセーブに失敗しました。");
                    }
                }
                saveFileDlg.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// アプリケーションを終了する
        /// </summary>
        private void _Quit()
        {
            // Each form is closed or disposed in its own try, so one failure cannot stop the rest
            // of the shutdown.
            try
            {
                // サブフォームのリソースを解放
                try
                {
                    if (_FrmSub != null)
                    {
                        _FrmSub.Dispose();
                    }
                }
                catch (Exception e)
                {
                    Lanvifen.Equipment.Log.LogWriter.WriteErr("詳細設定フォームのリソース解放処理でエラーが発生しました。");
                    Lanvifen.Equipment.Log.LogWriter.WriteErr(e.Message);
                }

                // バージョン表示フォームを終了
                try
                {
                    if (_FrmVersion != null)
                    {
                        _FrmVersion.Close();
                    }
                }
                catch (Exception e)
                {
                    Lanvifen.Equipment.Log.LogWriter.WriteErr("バージョンフォームのクローズ処理でエラーが発生しました。");
                    Lanvifen.Equipment.Log.LogWriter.WriteErr(e.Message);
                }
                // バージョン表示フォームのリソースを解放
                try
                {
                    if (_FrmVersion != null)
                    {
                        _FrmVersion.Dispose();
                    }
                }
                catch (Exception e)
                {
                    Lanvifen.Equipment.Log.LogWriter.WriteErr("バージョンフォームのリソース解放処理でエラーが発生しました。");
                    Lanvifen.Equipment.Log.LogWriter.WriteErr(e.Message);
                }

                // アップデート情報表示用フォームを終了
                try
                {
                    if (_FrmupdateList != null)
                    {
                        _FrmupdateList.Close();
                    }

                }
                catch (Exception e)
                {
                    Lanvifen.Equipment.Log.LogWriter.WriteErr("アップデート情報表示用フォームのリクローズ処理でエラーが発生しました。");
                    Lanvifen.Equipment.Log.LogWriter.WriteErr(e.Message);
                }
                // アップデート情報表示用フォームのリソースを解放
                try
                {
                    if (_FrmupdateList != null)
                    {
                        _FrmupdateList.Dispose();
                    }

                }
                catch (Exception e)
                {
                    Lanvifen.Equipment.Log.LogWriter.WriteErr("アップデート情報表示用フォームのリソース解放処理でエラーが発生しました。");
                    Lanvifen.Equipment.Log.LogWriter.WriteErr(e.Message);
                }
                
                // 終了時の各種制御
                notifyIcon.Visible = false;
                // Hiding the icon before disposing it removes it from the tray at once. It also
                // makes FrmMain_FormClosing stop cancelling, so the main form can close.
                notifyIcon.Dispose();

                // When Application.AllowQuit is false, the process is ended with
                // Environment.Exit(0) instead of Application.Exit.
                if (Application.AllowQuit)
                {
                    // 通常の終了プロセス
                    Application.Exit();
                }
                else
                {
                    // shutdown対応
                    Environment.Exit(0);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// FormMainの要素の表示状態をセットする
        /// </summary>
        /// <typeparam name="T">Control、ToolStripItemを継承するクラス</typeparam>
        /// <param name="displayParam">Visible属性</param>
        /// <param name="enableParam">Enabled属性</param>
        /// <param name="trgElement">対象の要素（btnImport、btnExport等）</param>
        /// <param name="currentForm">thisて渡す</param>
        public static void _setFormDisplay<T>(bool displayParam, bool enableParam, T trgElement, FrmMain currentForm) where T : Component
        {
            // Component is the common base, but Visible and Enabled are declared separately on
            // Control and ToolStripItem, so each type has its own branch.
            try
            {
                string sLogStr = string.Empty;

                // A null element is logged here, and because "is" is false for null it is logged
                // again by the last branch.
                if (trgElement == null)
                {
                    LogWriter.WriteErr("_setFormDisplay：FormMainで指定された要素が存在しません。指定された要素：" + trgElement?.ToString());
                }

                // Controlを継承しているか
                if (trgElement is Control)
                {
                    // Menu items fall through to the ToolStripItem branch; other component types
                    // are only logged.
                    var elem = trgElement as Control;
                    elem.Visible = displayParam;
                    elem.Enabled = enableParam;
                }
                // ToolStripItemを継承しているか
                else if (trgElement is ToolStripItem)
                {
                    var elem = trgElement as ToolStripItem;
                    elem.Visible = displayParam;
                    elem.Enabled = enableParam;
                }
                else
                {
                    LogWriter.WriteErr("_setFormDisplay：FormMainで想定されたない型の要素が指定されています。指定された要素：" + trgElement?.ToString());
                }
            }
            catch (Exception e)
            {
                Lanvifen.Equipment.Log.LogWriter.WriteErr("_setFormDisplay：FormMainメニューアイテムの表示状態をセットする処理エラー");
                Lanvifen.Equipment.Log.LogWriter.WriteErr(e.Message);
            }
        }

        /// <summary>
        /// Form.Textのフォーマット
        /// </summary>
        /// <param name="originalText"></param>
        /// <returns></returns>
        public static string formatFormTitleText(string originalText)
        {
            // Adds " - <system name>" for the current culture. On any exception it returns an
            // empty string, which would leave the caller with a blank title.
            try
            {
                string sFormTitleText = string.Empty;
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name.Equals("ja-JP"))
                {
                    sFormTitleText = string.Format("{0} - {1}", originalText, CurrentConfig.SystemNm_jp);
                }
                else
                {
                    sFormTitleText = string.Format("{0} - {1}", originalText, CurrentConfig.SystemNm_en);
                }
                return sFormTitleText;                
            }
            catch (Exception e)
            {
                LogWriter.WriteErr("formatFormTitleText：フォームタイトルのフォーマット処理に失敗しました: " + originalText);
                LogWriter.WriteErr(e.Message);
                return string.Empty;
            }
        }
        /// <summary>
        /// lblApp.Textのフォーマット
        /// </summary>
        /// <returns></returns>
        public static string formatLblAppNameText()
        {
            try
            {
                string sFormTitleText = string.Empty;
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name.Equals("ja-JP"))
                {
                    // Gives "<system name> <Major>.<Minor>", without the later version parts.
                    sFormTitleText = string.Format("{0} {1}.{2}", CurrentConfig.SystemNm_jp, CurrentAssembly.Major, CurrentAssembly.Minor);
                }
                else
                {
                    sFormTitleText = string.Format("{0} {1}.{2}", CurrentConfig.SystemNm_en, CurrentAssembly.Major, CurrentAssembly.Minor);
                }
                return sFormTitleText;
            }
            catch (Exception e)
            {
                LogWriter.WriteErr("formatLblAppNameText：アプリケーション名のフォーマット処理に失敗しました");
                LogWriter.WriteErr(e.Message);
                return string.Empty;
            }
        }
        /// <summary>
        /// リソースファイルから取得したメッセージ文字列をフォーマットする
        /// </summary>
        /// <param name="messageProperty"></param>
        /// <returns></returns>
        public static string formatMessageText(string messageProperty)
        {
            // Used for every MessageBox caption in this class, so captions read "<caption> -
            // <system name>". An empty string is returned on failure.
            try
            {
                string sLabelText = string.Empty;
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name.Equals("ja-JP"))
                {
                    sLabelText = string.Format("{0} - {1}", messageProperty, CurrentConfig.SystemNm_jp);
                }
                else
                {
                    sLabelText = string.Format("{0} - {1}", messageProperty, CurrentConfig.SystemNm_en);
                }
                return sLabelText;
            }
            catch (Exception e)
            {
                LogWriter.WriteErr("formatMessageText：メッセージのフォーマット処理に失敗しました: " + messageProperty);
                LogWriter.WriteErr(e.Message);
                return string.Empty;
            }
        }


        /// <summary>
        /// The menu is attached only for this call so that NotifyIcon's own right-click handling
        /// does not open it a second time. Calling the non-public ShowContextMenu through
        /// reflection opens the menu for any mouse button.
        /// </summary>
        private void notifyIcon_MouseUp(object sender, MouseEventArgs e)
        {
            // クリックされたときにコンテキストメニューを表示する
            notifyIcon.ContextMenuStrip = notifiIconContextMenu;
            System.Reflection.MethodInfo showContextMenu = typeof(NotifyIcon).GetMethod("ShowContextMenu",
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.NonPublic);
            // Mono's NotifyIcon has no ShowContextMenu: the same menu opens at the cursor.
            if (showContextMenu != null) showContextMenu.Invoke(notifyIcon, null);
            else notifiIconContextMenu.Show(Cursor.Position);
            notifyIcon.ContextMenuStrip = null;
        }

        /// <summary>
        /// A double click opens the window with settings freshly reloaded.
        /// </summary>
        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            _ShowMainForm();
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            try
            {
                // Runs once when the form is first loaded.
                LogWriter.WriteDebug(string.Format("イベント：メインフォームロード"));

                // The monitor is attached before its events are hooked, and WndProc sends it every
                // message from then on.
                _StorageMon.AtachForm(this);
                _StorageMon.StorageInserted += new StorageEventHandler(_StorageMon_StorageInserted);
                _StorageMon.StorageRemoved += new StorageEventHandler(_StorageMon_StorageRemoved);

                // ファイルシステムイベント
                _StorageMon.StorageFSChanged += new FileSystemEventHandler(_StorageMon_StorageFSChanged);
                _StorageMon.StorageFSCreated += new FileSystemEventHandler(_StorageMon_StorageFSCreated);
                _StorageMon.StorageFSDeleted += new FileSystemEventHandler(_StorageMon_StorageFSDeleted);
                _StorageMon.StorageFSRenamed += new RenamedEventHandler(_StorageMon_StorageFSRenamed);

                // Load, then display state, then refresh: the watchers are turned on from
                // CurrentConfig only after the controls and DisplayConfig are set.
                _LoadConfig();
                _LoadFormDisplay();

                _RefreshTasks();

                // A short startup balloon tells the user the tool is running in the tray.
                _ShowBoloon(ToolTipIcon.Info, Properties.Resources.Message_StartupBaloon, 500);

                // シャットダウン等の終了を検知するイベント
                SystemEvents.SessionEnding += new SessionEndingEventHandler(SystemEvents_SessionEnding);

                // The window opens automatically only when a startup folder check failed;
                // otherwise the app stays in the tray.
                if (_IsOnLoadDisplay)
                {
                    _ShowMainForm();
                }

                // Announcements are fetched on every start; IDs already in AnnounceIdList are
                // recorded by frm_OnWatched.
                _AnnounceCheck();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only logoff and system shutdown end the app; other session-end reasons are ignored here.
        /// </summary>
        private void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
            // 終了の原因がログオフかシャットダウンの場合、アプリケーションを終了する
            if (e.Reason == SessionEndReasons.Logoff || e.Reason == SessionEndReasons.SystemShutdown)
            {
                _Quit();
            }
        }

        /// <summary>
        /// While the tray icon is visible, closing only hides the window. After _Quit hides the
        /// icon, closing goes ahead.
        /// </summary>
        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // アイコン含めアプリを終了させたければこのif文は外しても良い
            if (notifyIcon.Visible)
            {
                // 閉じるボタン等でアプリが終了するのをキャンセルする
                e.Cancel = true;
                this.Hide();
            }
        }

        /// <summary>
        /// 設定情報を外部設定ファイルから読み込む
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnImport_Click(object sender, EventArgs e)
        {
            // Imports a settings file and reloads the window on success.
            _SelectSettingFile();
        }

        /// <summary>
        /// 設定情報を外部設定ファイルへ保存する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExport_Click(object sender, EventArgs e)
        {
            // Writes the stored settings to a file the user picks.
            _SaveSettingFile();
        }

        /// <summary>
        /// サブフォームを表示する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDetailSet_Click(object sender, EventArgs e)
        {
            _OpenSubForm();
        }

        /// <summary>
        /// 設定をセーブしてメインフォームを非表示にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // OK and Apply differ only in whether the window and sub form are closed after a
            // successful save.
            _SaveAndHideMainForm(true);
        }

        /// <summary>
        /// メインフォームを編集せずに非表示にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Nothing is saved; the next _ShowMainForm reloads the controls from CurrentConfig.
            _HideMainForm();
        }

        /// <summary>
        /// 設定をセーブする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnApply_Click(object sender, EventArgs e)
        {
            _SaveAndHideMainForm(false);
        }

        /// <summary>
        /// 監視フォルダパス変更
        /// </summary>
        private void btnChangeMonitorFolder_Click(object sender, EventArgs e)
        {
            _SelectMonitorFolder();
        }

        /// <summary>
        /// 転送フォルダパス変更
        /// </summary>
        private void btnChangeTransferFolder_Click(object sender, EventArgs e)
        {
            _SelectTransferFolder();
        }

        /// <summary>
        /// 転送フォルダパス(動画）変更
        /// </summary>
        private void btnChangeTransferMOVFolder_Click(object sender, EventArgs e)
        {
            _SelectTransferMOVFolder();
        }

        /// <summary>
        /// ドライブ監視のチェック状態による制御
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkMonitorRemovableDisk_CheckedChanged(object sender, EventArgs e)
        {
            // The panel follows the checkbox only when DisplayConfig allows the checkbox to be
            // changed; otherwise it keeps the state set in _LoadFormDisplay.
            if (DisplayConfig.Enabled_chkMonitorRemovableDisk)
            {
                pnlTransfer.Enabled = chkMonitorRemovableDisk.Checked;
            }
            // The write-protect caution depends on this checkbox as well as on delete-after-copy.
            _ShowWriteProtectCaution();
        }

        /// <summary>
        /// フォーマット済みメディアのみ監視のチェック状態による制御
        /// </summary>
        private void chkFormatedMediaOnly_CheckedChanged(object sender, EventArgs e)
        {
            // Same rule as in _LoadConfig: unchecking forces Manual and locks both radio buttons.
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

        /// <summary>
        /// フォルダ監視設定
        /// </summary>
        private void chkMonitorFolder_CheckedChanged(object sender, EventArgs e)
        {
            // The folder path and browse button are usable only while folder monitoring is
            // checked.
            pnlMonitorFolder.Enabled = chkMonitorFolder.Checked;
        }

        private void chkTransferMOVFolder_CheckedChanged(object sender, EventArgs e)
        {
            // As with the drive panel, the movie panel is linked only when DisplayConfig allows
            // the checkbox to change.
            if(DisplayConfig.Enabled_chkTransferMovFolder)
            {
                pnlTransfeMOVFolder.Enabled = chkTransferMOVFolder.Checked;
            }
        }

        private void chkSaveDatetimeSubFolder_CheckedChanged(object sender, EventArgs e)
        {
            // The date-format panel follows its checkbox under the same DisplayConfig condition.
            if(DisplayConfig.Enabled_chkSaveDatetimeSubFolder)
            {
                pnlDatetimeFormat.Enabled = chkSaveDatetimeSubFolder.Checked;
            }
        }

        private void chkRemoveOrigin_CheckedChanged(object sender, EventArgs e)
        {
            // 自動的にコピーしたファイルを削除するのチェック状態を確認して注意喚起を促す
            _ShowWriteProtectCaution();
        }

        /// <summary>
        /// タイマーイベント、アップデートを確認する
        /// </summary>
        private void checkTimer_Tick(object sender, EventArgs e)
        {
            // Fires once, 30 s after start, because _AutoUpdateCheck disables the timer.
            _AutoUpdateCheck();
        }

        private void lockCheckTimer_Tick(object sender, EventArgs e)
        {
            // Runs every LockFileCheckInterval ms while the timer is enabled.
            _UnnecessaryLockFileCheck();
        }

        private void frm_OnWatched(FrmAnnounce sender, AnnounceCheck.AnnounceInfo announceInfo)
        {
            try
            {
                // 既読になったお知らせIDを設定に追加して保存
                if (!CurrentConfig.AnnounceIdList.Contains(announceInfo.AnounceId))
                {
                    // The ID is added only if it is not already in the list, then saved to the
                    // registry at once.
                    CurrentConfig.AnnounceIdList.Add(announceInfo.AnounceId);
                    CurrentConfig.SaveRegistry();
                    LogWriter.Write(string.Format("お知らせ情報が既読になりました（ID{0}）", announceInfo.AnounceId));
                }
            }
            catch
            {
            }

        }

        private void frm_OnLater(FrmAnnounce sender, AnnounceCheck.AnnounceInfo announceInfo)
        {
            try
            {
                // Only logs that the notice will be shown again on the next start.
                LogWriter.Write(string.Format("お知らせ情報は次回起動時に再表示されます（ID{0}）", announceInfo.AnounceId));
            }
            catch
            {

            }
        }

        /// <summary>
        /// お知らせ情報取得イベント・お知らせがあるとき
        /// </summary>
        private void AnnounceInfo_OnFoundAnnounceInfo(Object sender, List<AnnounceCheck.AnnounceInfo> infoList)
        {
            try
            {
                // The dialog is modal, so this handler waits until the user closes it.
                FrmAnnounce frm = new FrmAnnounce();

                // フォームにお知らせ既読処理用イベントハンドラを挿し込む
                frm.OnWatched += new FrmAnnounce.EventOnWatched(frm_OnWatched);
                frm.OnLater += new FrmAnnounce.EventOnLater(frm_OnLater);

                frm.SetAnnounce(infoList);
                frm.ShowDialog();
                frm.Dispose();

            }
            catch
            {
                
            }
        }

        /// <summary>
        /// 監視フォルダのファイル作成検知（取り込み機能）
        /// </summary>
        private void fileSystemWatcher_Created(object sender, FileSystemEventArgs e)
        {
            String[] sFilePathArray = null;
            String sFilePath = String.Empty;
            // Two callers: the watcher's Created event and the constructor's startup scan. A
            // directory yields all of its files recursively; a single file goes through
            // _GetOneFilePath, which may pick a different file or none.
            if (Directory.Exists(e.FullPath))
            {
                sFilePathArray = Directory.GetFiles(e.FullPath, "*",SearchOption.AllDirectories);
                LogWriter.WriteDebug(string.Format("イベント：ディレクトリ新規作成検知[{0}]　ファイル数：{1}", e.FullPath, sFilePathArray.Length));
            }
            else
            { 
                // 拡張子絞り込みで対象ファイルを取得
                sFilePathArray = _GetOneFilePath(e.FullPath, Path.GetExtension(e.FullPath));
            }
            // The array from _GetOneFilePath always has one element, which may be null;
            // File.Exists returns false for null, so that entry is skipped.
            for (int i = 0; i < sFilePathArray.Length; i++)
            {
                sFilePath = sFilePathArray[i];

                // ファイルが存在している場合のみ処理を行う（ディレクトリ名.jpgにて誤検知する場合防止
                if (File.Exists(sFilePath))
                {
                    // 対象ファイルかどうかを判定する
                    if (_IsTargetExt(Path.GetExtension(sFilePath)))
                    {
                        LogWriter.WriteDebug(string.Format("イベント：ファイル変更検知[{0}]", sFilePath));
                        // Each accepted file is queued on its own through the monitored-folder
                        // path.
                        _TransferDirectory(sFilePath);
                    }
                }
            }
        }

        private void fileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
        {
        }

        /// <summary>
        /// Same discovery as the monitored-folder handler, but every file that is missing or has a
        /// non-target extension is passed to MoveImageInImportToTrush instead of being skipped.
        /// </summary>
        private void impFileSystemWatcher_Created(object sender, FileSystemEventArgs e)
        {
            String[] sFilePathArray = null;
            String sFilePath = String.Empty;
            if (Directory.Exists(e.FullPath))
            {
                sFilePathArray = Directory.GetFiles(e.FullPath, "*", SearchOption.AllDirectories);
                LogWriter.WriteDebug(string.Format("イベント：ディレクトリ新規作成検知[{0}]　ファイル数：{1}", e.FullPath, sFilePathArray.Length));
            }
            else
            {
                // 拡張子絞り込みで対象ファイルを取得
                sFilePathArray = _GetOneFilePath(e.FullPath, Path.GetExtension(e.FullPath));
            }
            for (int i = 0; i < sFilePathArray.Length; i++)
            {
                sFilePath = sFilePathArray[i];
                // ファイルが存在し、対象ファイルである場合のみ取込を行う
                if (File.Exists(sFilePath) && _IsTargetExt(Path.GetExtension(sFilePath)))
                {
                    LogWriter.WriteDebug(string.Format("イベント：ファイル変更検知[{0}]", sFilePath));
                    _TransferImpDirectory(sFilePath);
                }
                else
                {
                    LogWriter.WriteDebug(string.Format("イベント：対象外ファイル削除[{0}]", sFilePath));
                    // This also runs for the null element _GetOneFilePath leaves when it does not
                    // choose a file.
                    CurrentConfig.MoveImageInImportToTrush(sFilePath);
                }
            }
        }

        private void impFileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
        {
        }

        /// <summary>
        /// 対象の拡張子か判定する
        /// </summary>
        /// <param name="self">検索する拡張子文字列</param>
        /// <returns></returns>
        private bool _IsTargetExt(String self)
        {
            // 対象と、文字列を比較する
            if(Array.IndexOf(CurrentConfig.ImageFileExt, self.Trim(new char[] {'.'}).ToLower()) == -1)
            {
                // 対象外拡張子だった場合
                return false;
            }
            // The extension is stripped of dots and lowercased, so ".JPG" is looked up as "jpg".
            // Array.IndexOf uses plain string equality, so ImageFileExt entries need to be
            // lowercase and without a dot.
            return true;
        }

        /// <summary>
        /// Picks which file, if any, a single created path stands for, and returns a one-element
        /// array whose element stays null when nothing is chosen.
        /// </summary>
        private string[] _GetOneFilePath(String fullPath, String self)
        {
            string sMovieFilePath = string.Empty;

            string[] result = new string[1];

            // i and j are the positions of the normalized extension in the image list and the
            // movie list, or −1 when absent.
            int i = Array.IndexOf(CurrentConfig.ImageFileExt, self.Trim(new char[] { '.' }).ToLower());
            int j = Array.IndexOf(CurrentConfig.MovieFileExt, self.Trim(new char[] { '.' }).ToLower());

            // 先頭以外の画像拡張子の場合はそのまま対象とする
            if (i > 0)
            {
                // Any image extension except the first in ImageFileExt is taken as it is.
                result[0] = fullPath;
            }
            // 先頭の画像拡張子の場合は、同名の動画ファイルが存在する時のみ対象とする
            else if (i == 0)
            {
                String sJpgFilePath = String.Empty;

                // For the first image extension, the file is kept only if a file with the same
                // base name and some movie extension exists. If ImageFileExt[0] were "jpg" and
                // MovieFileExt held "mov", then A.jpg would be kept only when A.mov exists.
                foreach (string movieExt in CurrentConfig.MovieFileExt)
                {
                    sMovieFilePath = Path.ChangeExtension(fullPath, movieExt);
                    if (File.Exists(sMovieFilePath))
                    {
                        result[0] = fullPath;                        
                        break;
                    }
                }
            }
            // 動画拡張子の場合は、同名の画像ファイルを対象とする
            else if (j >= 0)
            {
                sMovieFilePath = fullPath;

                // A movie file is swapped for its same-name image with the first image extension.
                // For example A.mov becomes A.mif, the path checked here, when that image exists,
                // and the movie path itself is never returned.
                if (File.Exists(Path.ChangeExtension(sMovieFilePath, CurrentConfig.ImageFileExt[0])))
                {
                    result[0] = Path.ChangeExtension(sMovieFilePath, CurrentConfig.ImageFileExt[0]);
                }
            }
            // 対象外の拡張子はゴミ箱フォルダに移動する
            else
            {
                // Any other extension is passed to MoveImageInImportToTrush, and the result stays
                // null. This runs from both watcher handlers.
                CurrentConfig.MoveImageInImportToTrush(fullPath);
            }

            // Callers must handle a null element in the array.
            return result;
        }

        #region コンテキストメニュー
        private void MenuItemConfig_Click(object sender, EventArgs e)
        {
            _ShowMainForm();
        }

        /// <summary>
        /// Explorer is opened on the image transfer folder only if that folder exists.
        /// </summary>
        private void MenuItemOpenForwardingFolder_Click(object sender, EventArgs e)
        {
            // 転送先フォルダが存在する場合は
            if (Directory.Exists(CurrentConfig.TransferFolderPath))
            {
                // フォルダ表示
                Process.Start("EXPLORER.EXE", "/e, \"" + CurrentConfig.TransferFolderPath + "\"");
            }
        }

        /// <summary>
        /// Opens the same folder as the single item; the menu shows this one only while movie
        /// copying is on.
        /// </summary>
        private void MenuItemOpenForwardingImageFolder_Click(object sender, EventArgs e)
        {
            // 転送先フォルダが存在する場合は
            if (Directory.Exists(CurrentConfig.TransferFolderPath))
            {
                // フォルダ表示
                Process.Start("EXPLORER.EXE", "/e, \"" + CurrentConfig.TransferFolderPath + "\"");
            }
        }
        /// <summary>
        /// Opens the movie transfer folder, again only if it exists.
        /// </summary>
        private void MenuItemOpenForwardingMovieFolder_Click(object sender, EventArgs e)
        {
            // 転送先フォルダが存在する場合は
            if (Directory.Exists(CurrentConfig.TransferMovFolderPath))
            {
                // フォルダ表示
                Process.Start("EXPLORER.EXE", "/e, \"" + CurrentConfig.TransferMovFolderPath + "\"");
            }
        }

        private void MenuItemUpdate_Click(object sender, EventArgs e)
        {
            LogWriter.WriteDebug("イベント：アップデートチェック");
            // The manual check reports both outcomes, unlike the timed one.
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
            // Opens the support page in the default browser; the item is shown only in the
            // Japanese culture.
            System.Diagnostics.Process.Start(@"https://support.example/product/contact/remote/");
        }

        private void MenuItem_Quit_Click(object sender, EventArgs e)
        {
            // The menu's Quit is the normal way to exit, since closing the window only hides it.
            _Quit();
        }
        #endregion

        #region イベント（Transfer）
        /// <summary>
        /// Only jobs queued with the Message notice type, that is drive transfers, produce a
        /// dialog; folder jobs finish silently.
        /// </summary>
        private void _Transfer_OnTransferFinish(AppLogic.Transfer sender,
                                                AppLogic.Transfer.TransferDetail detail, int transferCount)
        {
            // 転送完了時の処理
            // ダイアログボックスを表示する
            if(detail.FinishNoticeType == AppLogic.Transfer.TransferDetail.FinishNoticeTypeEnum.Message)
            {
                // The drive job is over: with auto-eject the card can then be pulled safely.
                if (CurrentConfig.IsAutoEject && !detail.IsCancel)
                {
                    StorageMonitor.Eject(detail.Path);
                }

                string sNotifyMessage = string.Empty;

                // The zero-count text is used only when IsDesktopNotice is on and nothing was
                // copied. Otherwise the count fills the format, so 12 files gives
                // Message_NoticeTransfer with {0} replaced by 12.
                if (CurrentConfig.IsDesktopNotice && transferCount == 0)
                {
                    // 取り込みが 0件 の時
                    sNotifyMessage = Properties.Resources.Message_NoticeTransferZero;
                }
                else
                {
                    sNotifyMessage = String.Format(Properties.Resources.Message_NoticeTransfer, transferCount);
                }

                var frm = new FrmMessageBox(formatMessageText(Properties.Resources.MessageBoxCaption_NoticeTransfer), sNotifyMessage);
                frm.StartPosition = FormStartPosition.CenterScreen;
                // The completion sound from the resources starts before the modal dialog appears.
                using (var player = new SoundPlayer(Properties.Resources.CompleteSound))
                {
                    player.Play();
                }
                frm.ShowDialog();
                frm.Dispose();
            }
        }

        #endregion

        #region イベント(StorageMonitorイベント)
        private void _StorageMon_StorageInserted(object sender, StorageEventArgs args)
        {
            // ODDのドライブが lock の可能性がある
            LogWriter.WriteDebug(
                string.Format("イベント：ドライブ挿入検知[{0}] イベントタイプ[{1}]"
                    , args.Drive.Name[0], args.EventType.ToString()));

            // Only shell-notification and device-event arrivals lead to a transfer; other event
            // types are only logged.
            if (args.EventType == StorageMonitor.StorageEventType.ShellNotification
                || args.EventType == StorageMonitor.StorageEventType.DeviceEvent)
            {
                // 転送
                _TransferStorage(args);
            }
        }

        private void _StorageMon_StorageRemoved(object sender, StorageEventArgs args)
        {
            // ドライブの取り外しを行った時、転送処理を中断する
            LogWriter.WriteDebug(
                string.Format("イベント：ドライブリムーブ検知[{0}] イベントタイプ[{1}]", 
                    args.Drive.Name[0], args.EventType.ToString()));

            // Only shell-notification removals cancel jobs for the drive.
            if (args.EventType == StorageMonitor.StorageEventType.ShellNotification)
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
        #endregion

        #region イベント(UpdateCheck)
        /// <summary>
        /// Called by both the manual and the timed update checks. A non-empty list opens the update
        /// window, and an empty list only shows a balloon.
        /// </summary>
        private void chk_OnFoundUpdateInfo(Object sender, List<UpdateCheck.VersionInfo> infoList)
        {
            try
            {
                LogWriter.WriteDebug("イベント：アップデート情報を取得しました");
                if (infoList.Count > 0)
                {
                    // 最新バージョンがあったら通知を表示する
                    _ShowBoloon(ToolTipIcon.Info, Properties.Resources.Message_UpdateCheck_FoundHigherVersion, 500);

                    // フォームに伝達
                    Cursor.Current = Cursors.WaitCursor;
                    // The window is created once and reused; later calls refresh its list before
                    // showing it again.
                    if (_FrmupdateList == null)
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
                        // Shown modelessly, unlike the version and error forms.
                        _FrmupdateList.Show();

                    LogWriter.WriteDebug("最新バージョンがあります。");
                }
                else
                {
                    _ShowBoloon(ToolTipIcon.Info, Properties.Resources.Message_UpdateCheck_CurAppHighestVersion, 500);

                    LogWriter.WriteDebug("最新バージョンはありません。");
                }
            }
            catch
            {
            }
            finally
            {
                // Resets the cursor even when showing the window throws.
                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// 最新バージョン取得イベント・アップデート情報が取得できないことの通知
        /// </summary>
        private void chk_OnNotFoundUpdateInfo(Object sender, String innerErrorMessage)
        {
            // Hooked only by the manual check, so this error form never appears from the timer.
            _ShowNotFoundUpdateInfo();
            LogWriter.WriteDebug("アップデート情報が取得できません。");
            LogWriter.WriteDebug("内部エラー：" + innerErrorMessage);
        }
        #endregion


    }
}
