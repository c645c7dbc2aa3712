namespace SureFile.Forms
{
    partial class FrmMain
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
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
            this.cboTransferFolder = new System.Windows.Forms.ComboBox();
            this.chkTransferMOVFolder = new System.Windows.Forms.CheckBox();
            this.lblCautionSDCartProtection = new System.Windows.Forms.Label();
            this.chkNotransInfoImage = new System.Windows.Forms.CheckBox();
            this.pnlDatetimeFormat = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.cboDateFormat = new System.Windows.Forms.ComboBox();
            this.pnlTransfeMOVFolder = new System.Windows.Forms.Panel();
            this.cboTransferMOVFolder = new System.Windows.Forms.ComboBox();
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
            this.grpTransfer.Controls.Add(this.cboTransferFolder);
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
            // cboTransferFolder
            // 
            resources.ApplyResources(this.cboTransferFolder, "cboTransferFolder");
            this.cboTransferFolder.FormattingEnabled = true;
            this.cboTransferFolder.Name = "cboTransferFolder";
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
            this.pnlTransfeMOVFolder.Controls.Add(this.cboTransferMOVFolder);
            this.pnlTransfeMOVFolder.Controls.Add(this.txtTransferMOVFolder);
            this.pnlTransfeMOVFolder.Controls.Add(this.btnChangeTransferMOVFolder);
            this.pnlTransfeMOVFolder.Name = "pnlTransfeMOVFolder";
            // 
            // cboTransferMOVFolder
            // 
            resources.ApplyResources(this.cboTransferMOVFolder, "cboTransferMOVFolder");
            this.cboTransferMOVFolder.FormattingEnabled = true;
            this.cboTransferMOVFolder.Name = "cboTransferMOVFolder";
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

        #endregion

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
        private System.Windows.Forms.Timer lockCheckTimer;
        private System.IO.FileSystemWatcher impFileSystemWatcher;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.ComboBox cboTransferFolder;
        private System.Windows.Forms.ComboBox cboTransferMOVFolder;
    }
}
