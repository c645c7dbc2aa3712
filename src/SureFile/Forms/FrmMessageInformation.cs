/*
 * Tells the user, on the first start, that the installed WLSDMonitor is older than version 3.
 * Captioned like the program's other information boxes; OK only closes it.
 */
using System;
using System.Windows.Forms;
using Lanvifen.Equipment.Config;

namespace SureFile.Forms
{
    /// <summary>
    /// WLSDMonitorバージョン確認結果の通知画面.
    /// </summary>
    public partial class FrmMessageInformation : Form
    {
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public FrmMessageInformation()
        {
            this.InitializeComponent();

            this.Text = CurrentConfig.InformationMessageBoxCaption;
        }

        /// <summary>
        /// OKボタン押下イベント.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
