/*
 * Shows the first announcement of a list and reports the user's choice back to the caller.
 * SetAnnounce must run before the form is shown, because it fills the labels and stores the list
 * and index that _CurInfo later reads when a button fires. Japanese text is chosen only when both
 * the culture and the UI culture are ja-JP. OK raises OnWatched and Later raises OnLater, each
 * with the shown item, and then the form closes. The link label's own text is the URL that gets
 * opened.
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
    public partial class FrmAnnounce : Form
    {
        #region イベント
        /// <summary>
        /// Raised by the OK button with the shown item, before the form closes.
        /// </summary>
        public delegate void EventOnWatched(FrmAnnounce sender, AnnounceCheck.AnnounceInfo announceInfo);
        public event FrmAnnounce.EventOnWatched OnWatched;
        /// <summary>
        /// Raised by the Later button. Handlers get the same item that OnWatched would get.
        /// </summary>
        public delegate void EventOnLater(FrmAnnounce sender, AnnounceCheck.AnnounceInfo announceInfo);
        public event FrmAnnounce.EventOnLater OnLater;
        #endregion

        #region 初期化＆リソース破棄
        public FrmAnnounce()
        {
            InitializeComponent();

            this.Text = FrmMain.formatFormTitleText(this.Text);
        }
        #endregion

        /// <summary>
        /// Set only by SetAnnounce. _CurInfoIdx is only ever set to 0, so only the first entry is
        /// displayed.
        /// </summary>
        private List<AnnounceCheck.AnnounceInfo> _AnnounceInfo;
        private int _CurInfoIdx;

        public void SetAnnounce(List<AnnounceCheck.AnnounceInfo> info)
        {
            try
            {
                //表示するお知らせがない場合、処理を終了する
                if (info == null)
                {
                    // A null or empty list throws into the empty catch. The labels then keep their
                    // designer text, and _AnnounceInfo keeps its earlier value, which may be null.
                    throw new Exception();
                }
                if (info.Count == 0)
                {
                    throw new Exception();
                }

                //パラメータを格納する
                _AnnounceInfo = info;
                _CurInfoIdx = 0;
                AnnounceCheck.AnnounceInfo curInfo = _CurInfo();

                // Both cultures must match. For example, culture ja-JP with UI culture en-US gets
                // the EN_ fields.
                if ((System.Threading.Thread.CurrentThread.CurrentCulture.Name == "ja-JP") &&
                    (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP"))
                {
                    lblTitle.Text = curInfo.JP_Title;
                    lblAnnounce.Text = curInfo.JP_Announce;
                    lnkUrl.Text = curInfo.JP_Url;
                }
                else
                {
                    lblTitle.Text = curInfo.EN_Title;
                    lblAnnounce.Text = curInfo.EN_Announce;
                    lnkUrl.Text = curInfo.EN_Url;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the list is unset or the index is out of range, so
        /// event handlers can receive null.
        /// </summary>
        private AnnounceCheck.AnnounceInfo _CurInfo()
        {
            try
            {
                return this._AnnounceInfo[this._CurInfoIdx];
            }
            catch
            {
                return null;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The handler runs before Close. If it throws, Close is skipped and the form stays
                // open.
                if (this.OnWatched != null) this.OnWatched.Invoke(this, this._CurInfo());
                this.Close();
            }
            catch
            {
            }
        }

        private void btnLater_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.OnLater != null) this.OnLater.Invoke(this, this._CurInfo());
                this.Close();
            }
            catch
            {
            }
        }

        private void lnkDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The URL is the link's displayed text as set by SetAnnounce, trimmed of
                // surrounding whitespace.
                string url = lnkUrl.Text.Trim();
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
    }
}
