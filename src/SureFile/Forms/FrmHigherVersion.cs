/*
 * Reports the result of an update check. A non-empty list shows the first entry's name, version,
 * release date and download URL. An empty list shows the "already newest" messages with a blank
 * version and link. Closing only hides the form, so one instance can be refilled with
 * SetHigherVersion and shown again.
 */
using System;
using System.Collections.Generic;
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
    public partial class FrmHigherVersion : Form
    {
        #region 初期化＆リソース破棄
        public FrmHigherVersion()
        {
            InitializeComponent();

            this.Text = FrmMain.formatFormTitleText(this.Text);
        }
        #endregion

        /// <summary>
        /// Only infoList[0] is read. A null list throws into the empty catch after lblAppName has
        /// been set, leaving the other labels unchanged.
        /// </summary>
        public void SetHigherVersion(List<UpdateCheck.VersionInfo> infoList)
        {
            try
            {
                lblAppName.Text = FrmMain.formatLblAppNameText();

                if (infoList.Count > 0)
                {
                    lblMessage1.Text = Resources.Message_UpdateCheck_NewReleaseMessage1;
                    lblMessage2.Text = Resources.Message_UpdateCheck_NewReleaseMessage2;
                    // Product name X, Major 2, Minor 1 and release value R give "X Ver2.1 (R)".
                    lblHigherVersion.Text = string.Format("{0} Ver{1}.{2} ({3})", infoList[0].ProductNm, infoList[0].Major, infoList[0].Minor, infoList[0].ReleaseDt);
                    lnkDownload.Text = infoList[0].Url;
                }
                else
                {
                    lblMessage1.Text = Resources.Message_UpdateCheck_CurAppHighestVersionMessage1;
                    lblMessage2.Text = Resources.Message_UpdateCheck_CurAppHighestVersionMessage2;
                    // Cleared so that text from an earlier call on this reused instance does not
                    // remain. An empty link text also makes the link handler do nothing.
                    lblHigherVersion.Text = string.Empty;
                    lnkDownload.Text = string.Empty;
                }
            }
            catch
            {
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void lnkDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string url = lnkDownload.Text.Trim();
                // Opens the link only when it is an absolute http or https URI. Failures from
                // Process.Start are swallowed.
                if (url != string.Empty && IsWebUrl(url)) Process.Start(url);
            }
            catch
            {
            }
        }

        private static bool IsWebUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri) &&
                (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        private void FrmHigherVersion_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the user's close and hiding instead keeps the instance and its controls
            // alive for the next SetHigherVersion call; an exit or shutdown goes ahead.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
