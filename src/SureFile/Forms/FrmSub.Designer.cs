namespace SureFile.Forms
{
    partial class FrmSub
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.chkXMLExport = new System.Windows.Forms.CheckBox();
            this.chkZeroPadding = new System.Windows.Forms.CheckBox();
            this.chkSerialNoDivide = new System.Windows.Forms.CheckBox();
            this.chkInFilesMax1000 = new System.Windows.Forms.CheckBox();
            this.chkDuplicateCaptureCheckEnable = new System.Windows.Forms.CheckBox();
            this.chkFolderNmWithoutPatientNm = new System.Windows.Forms.CheckBox();
            this.chkNotTransMIF = new System.Windows.Forms.CheckBox();
            this.chkNotTransNoIDPic = new System.Windows.Forms.CheckBox();
            this.chkRemovePersonalInfo = new System.Windows.Forms.CheckBox();
            this.chkMoveToTrash = new System.Windows.Forms.CheckBox();
            this.lblZeroPaddingDigit = new System.Windows.Forms.Label();
            this.txtZeroPaddingDigit = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chkXMLExport
            // 
            this.chkXMLExport.AutoSize = true;
            this.chkXMLExport.Location = new System.Drawing.Point(16, 12);
            this.chkXMLExport.Name = "chkXMLExport";
            this.chkXMLExport.Text = "XMLファイルを出力する";
            this.chkXMLExport.UseVisualStyleBackColor = true;
            // 
            // chkZeroPadding
            // 
            this.chkZeroPadding.AutoSize = true;
            this.chkZeroPadding.Location = new System.Drawing.Point(16, 40);
            this.chkZeroPadding.Name = "chkZeroPadding";
            this.chkZeroPadding.Text = "ファイル名の連番をゼロ埋めする";
            this.chkZeroPadding.UseVisualStyleBackColor = true;
            this.chkZeroPadding.CheckedChanged += new System.EventHandler(this.chkZeroPadding_CheckedChanged);
            // 
            // lblZeroPaddingDigit
            // 
            this.lblZeroPaddingDigit.AutoSize = true;
            this.lblZeroPaddingDigit.Location = new System.Drawing.Point(36, 71);
            this.lblZeroPaddingDigit.Name = "lblZeroPaddingDigit";
            this.lblZeroPaddingDigit.Text = "桁数";
            // 
            // txtZeroPaddingDigit
            // 
            this.txtZeroPaddingDigit.Enabled = false;
            this.txtZeroPaddingDigit.Location = new System.Drawing.Point(100, 68);
            this.txtZeroPaddingDigit.Name = "txtZeroPaddingDigit";
            this.txtZeroPaddingDigit.Size = new System.Drawing.Size(48, 19);
            // 
            // chkSerialNoDivide
            // 
            this.chkSerialNoDivide.AutoSize = true;
            this.chkSerialNoDivide.Location = new System.Drawing.Point(16, 96);
            this.chkSerialNoDivide.Name = "chkSerialNoDivide";
            this.chkSerialNoDivide.Text = "シリアル番号ごとにフォルダを分ける";
            this.chkSerialNoDivide.UseVisualStyleBackColor = true;
            // 
            // chkInFilesMax1000
            // 
            this.chkInFilesMax1000.AutoSize = true;
            this.chkInFilesMax1000.Location = new System.Drawing.Point(16, 124);
            this.chkInFilesMax1000.Name = "chkInFilesMax1000";
            this.chkInFilesMax1000.Text = "1フォルダのファイル数を1000までにする";
            this.chkInFilesMax1000.UseVisualStyleBackColor = true;
            // 
            // chkDuplicateCaptureCheckEnable
            // 
            this.chkDuplicateCaptureCheckEnable.AutoSize = true;
            this.chkDuplicateCaptureCheckEnable.Location = new System.Drawing.Point(16, 152);
            this.chkDuplicateCaptureCheckEnable.Name = "chkDuplicateCaptureCheckEnable";
            this.chkDuplicateCaptureCheckEnable.Text = "取込済みの画像を重複して取り込まない";
            this.chkDuplicateCaptureCheckEnable.UseVisualStyleBackColor = true;
            // 
            // chkFolderNmWithoutPatientNm
            // 
            this.chkFolderNmWithoutPatientNm.AutoSize = true;
            this.chkFolderNmWithoutPatientNm.Location = new System.Drawing.Point(16, 180);
            this.chkFolderNmWithoutPatientNm.Name = "chkFolderNmWithoutPatientNm";
            this.chkFolderNmWithoutPatientNm.Text = "フォルダ名に患者名を含めない";
            this.chkFolderNmWithoutPatientNm.UseVisualStyleBackColor = true;
            // 
            // chkNotTransMIF
            // 
            this.chkNotTransMIF.AutoSize = true;
            this.chkNotTransMIF.Location = new System.Drawing.Point(16, 208);
            this.chkNotTransMIF.Name = "chkNotTransMIF";
            this.chkNotTransMIF.Text = "MIFファイルを取り込まない";
            this.chkNotTransMIF.UseVisualStyleBackColor = true;
            // 
            // chkNotTransNoIDPic
            // 
            this.chkNotTransNoIDPic.AutoSize = true;
            this.chkNotTransNoIDPic.Location = new System.Drawing.Point(16, 236);
            this.chkNotTransNoIDPic.Name = "chkNotTransNoIDPic";
            this.chkNotTransNoIDPic.Text = "患者IDがない画像は取り込まない";
            this.chkNotTransNoIDPic.UseVisualStyleBackColor = true;
            // 
            // chkRemovePersonalInfo
            // 
            this.chkRemovePersonalInfo.AutoSize = true;
            this.chkRemovePersonalInfo.Location = new System.Drawing.Point(16, 264);
            this.chkRemovePersonalInfo.Name = "chkRemovePersonalInfo";
            this.chkRemovePersonalInfo.Text = "取り込んだ画像から個人情報を削除する";
            this.chkRemovePersonalInfo.UseVisualStyleBackColor = true;
            // 
            // chkMoveToTrash
            // 
            this.chkMoveToTrash.AutoSize = true;
            this.chkMoveToTrash.Location = new System.Drawing.Point(16, 292);
            this.chkMoveToTrash.Name = "chkMoveToTrash";
            this.chkMoveToTrash.Text = "取込フォルダの対象外ファイルをごみ箱へ移動する";
            this.chkMoveToTrash.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(294, 328);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(86, 26);
            this.btnClose.Text = "閉じる";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FrmSub
            // 
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(392, 366);
            this.Controls.Add(this.chkXMLExport);
            this.Controls.Add(this.chkZeroPadding);
            this.Controls.Add(this.chkSerialNoDivide);
            this.Controls.Add(this.chkInFilesMax1000);
            this.Controls.Add(this.chkDuplicateCaptureCheckEnable);
            this.Controls.Add(this.chkFolderNmWithoutPatientNm);
            this.Controls.Add(this.chkNotTransMIF);
            this.Controls.Add(this.chkNotTransNoIDPic);
            this.Controls.Add(this.chkRemovePersonalInfo);
            this.Controls.Add(this.chkMoveToTrash);
            this.Controls.Add(this.lblZeroPaddingDigit);
            this.Controls.Add(this.txtZeroPaddingDigit);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSub";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "詳細設定";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmSub_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.FrmSub_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox chkXMLExport;
        private System.Windows.Forms.CheckBox chkZeroPadding;
        private System.Windows.Forms.CheckBox chkSerialNoDivide;
        private System.Windows.Forms.CheckBox chkInFilesMax1000;
        private System.Windows.Forms.CheckBox chkDuplicateCaptureCheckEnable;
        private System.Windows.Forms.CheckBox chkFolderNmWithoutPatientNm;
        private System.Windows.Forms.CheckBox chkNotTransMIF;
        private System.Windows.Forms.CheckBox chkNotTransNoIDPic;
        private System.Windows.Forms.CheckBox chkRemovePersonalInfo;
        private System.Windows.Forms.CheckBox chkMoveToTrash;
        private System.Windows.Forms.Label lblZeroPaddingDigit;
        private System.Windows.Forms.TextBox txtZeroPaddingDigit;
        private System.Windows.Forms.Button btnClose;
    }
}
