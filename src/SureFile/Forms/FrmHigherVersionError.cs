/*
 * Shows a fixed message about a failed update check, headed by the formatted application name. Its
 * link hides the dialog and opens the constant download-site address in the default browser, and
 * OK hides it with a Cancel result.
 */
using System;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using SureFile.Properties;
using SureFile.AppLogic;

namespace SureFile.Forms
{
    public partial class FrmHigherVersionError : Form
    {
        private const string DOWNLOAD_SITE_URL = "http://www.vendor.example/surefile/";

        #region 初期化＆リソース破棄
        public FrmHigherVersionError()
        {
            InitializeComponent();

            this.Text = FrmMain.formatFormTitleText(this.Text);

            lblAppName.Text = FrmMain.formatLblAppNameText();
        }
        #endregion

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // On a modally shown form, setting DialogResult ends ShowDialog with Cancel.
                DialogResult = DialogResult.Cancel;
                this.Hide();
            }
            catch
            {
            }
        }

        private void lnkDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Hiding first means the dialog goes away even if Process.Start throws into the
                // empty catch.
                this.Hide();

                Process.Start(DOWNLOAD_SITE_URL);
            }
            catch
            {
            }
        }
    }
}
