/*
 * Detail settings window (btnDetailSet). FrmMain's _LoadConfig puts CurrentConfig into these
 * properties and its OK/Apply read them back; the properties are the check boxes and the digit
 * box themselves. DisplayConfig.Enabled_chk* decide which check boxes can be changed. Closing
 * only hides the window.
 */
using System;
using System.Windows.Forms;

using Lanvifen.Equipment.Config;

namespace SureFile.Forms
{
    /// <summary>
    /// 詳細設定フォーム
    /// </summary>
    public partial class FrmSub : Form
    {
        public bool IsXMLExport { get { return chkXMLExport.Checked; } set { chkXMLExport.Checked = value; } }
        public bool IsZeroPadding { get { return chkZeroPadding.Checked; } set { chkZeroPadding.Checked = value; } }
        public bool IsSerialNoDivide { get { return chkSerialNoDivide.Checked; } set { chkSerialNoDivide.Checked = value; } }
        public bool IsInFilesMax1000 { get { return chkInFilesMax1000.Checked; } set { chkInFilesMax1000.Checked = value; } }
        public bool IsDuplicateCaptureCheckEnable { get { return chkDuplicateCaptureCheckEnable.Checked; } set { chkDuplicateCaptureCheckEnable.Checked = value; } }
        public bool IsFolderNmWithoutPatientNm { get { return chkFolderNmWithoutPatientNm.Checked; } set { chkFolderNmWithoutPatientNm.Checked = value; } }
        public bool IsNotTransMIF { get { return chkNotTransMIF.Checked; } set { chkNotTransMIF.Checked = value; } }
        public bool IsNotTransNoIDPic { get { return chkNotTransNoIDPic.Checked; } set { chkNotTransNoIDPic.Checked = value; } }
        public bool RemovePersonalInfo { get { return chkRemovePersonalInfo.Checked; } set { chkRemovePersonalInfo.Checked = value; } }
        public bool MoveToTrash { get { return chkMoveToTrash.Checked; } set { chkMoveToTrash.Checked = value; } }
        public string ZeroPaddingDigit { get { return txtZeroPaddingDigit.Text.Trim(); } set { txtZeroPaddingDigit.Text = value; } }

        public FrmSub()
        {
            InitializeComponent();

            this.Text = FrmMain.formatFormTitleText(this.Text);
        }

        /// <summary>
        /// 個別設定表示を復元（表示されるたびに DisplayConfig を反映）
        /// </summary>
        private void FrmSub_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
            {
                return;
            }
            chkSerialNoDivide.Enabled = DisplayConfig.Enabled_chkSerialNoDivide;
            chkInFilesMax1000.Enabled = DisplayConfig.Enabled_chkInFilesMax1000;
            chkDuplicateCaptureCheckEnable.Enabled = DisplayConfig.Enabled_chkDuplicateCaptureCheckEnable;
            chkFolderNmWithoutPatientNm.Enabled = DisplayConfig.Enabled_chkFolderNmWithoutPatientNm;
            chkNotTransNoIDPic.Enabled = DisplayConfig.Enabled_chkNotTransNoIDPic;
        }

        private void chkZeroPadding_CheckedChanged(object sender, EventArgs e)
        {
            // The digit count is used only with zero padding.
            txtZeroPaddingDigit.Enabled = chkZeroPadding.Checked;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void FrmSub_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The close box hides the window; its values stay for FrmMain's OK/Apply.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
