/*
 * Shows one announcement from a list of AnnounceInfo and reports the user's choice through events.
 * SetAnnounce stores the list and fills the title, text and link in Japanese or English. The OK
 * and Later buttons each raise their event with that same entry, then close the form. The link
 * opens only when it is an absolute http or https address, and every step ignores its own
 * exceptions.
 */
using System;
using System.Windows.Forms;

using System.Collections.Generic;
using SureFile.AppLogic.AnnounceCheck;
using Lanvifen.Equipment;

namespace SureFile.Forms
{
    /// <summary>
    /// アナウンスフォーム.
    /// </summary>
    public partial class FrmAnnounce : Form
    {
        /// <summary>
        /// アナウンス情報リスト.
        /// </summary>
        private List<AnnounceInfo> _AnnounceInfo;

        /// <summary>
        /// アナウンス情報の位置.
        /// </summary>
        private int _CurInfoIdx = 0;

        /// <summary>
        /// 「見たよボタン」を押した時のイベント.
        /// </summary>
        /// <param name="sender">送信者.</param>
        /// <param name="announceInfo">表示したメッセージ情報.</param>
        public delegate void EventOnWatched(FrmAnnounce sender, AnnounceInfo announceInfo);

        /// <summary>
        /// 「見たよボタン」を押した時のイベント.
        /// </summary>
        public event EventOnWatched OnWatched = null;

        /// <summary>
        /// 「後で見ますボタン」を押した時のイベント.
        /// </summary>
        /// <param name="sender">送信者.</param>
        /// <param name="announceInfo">表示したメッセージ情報.</param>
        public delegate void EventOnLater(FrmAnnounce sender, AnnounceInfo announceInfo);

        /// <summary>
        /// 「後で見ますボタン」を押した時のイベント.
        /// </summary>
        public event EventOnLater OnLater = null;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public FrmAnnounce()
        {
            this.InitializeComponent();

            // タイトルを作る.
            this.Text = string.Format("{0} - {1}", this.Text, Util.CurrentAssembly.Product);
        }

        /// <summary>
        /// アナウンスセットメソッド.
        /// </summary>
        /// <param name="info">表示するアナウンス情報.</param>
        public void SetAnnounce(List<AnnounceInfo> info)
        {
            try
            {
                string id = string.Empty;
                string appId = string.Empty;
                string cDate = string.Empty;
                string md5 = string.Empty;
                string[] langList = new string[4];

                // nullチェック.
                if (info == null)
                {
                    // Null and empty lists both throw into the catch below, so the labels keep
                    // their designer text and any list stored earlier stays in place.
                    throw new Exception();
                }

                if (info.Count == 0)
                {
                    throw new Exception();
                }

                this._AnnounceInfo = info;
                // _CurInfoIdx is only ever set to 0 in this class, so the first entry is the one
                // shown and reported.
                this._CurInfoIdx = 0;

                // The index cannot be out of range here because Count is at least 1, but a null
                // first entry makes the next line throw, leaving the labels unchanged.
                var i = this._CurInfo();
                id = i.AnounceDt;

                // カルチャ情報を元に、言語UI反映.
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name == "ja-JP" &&
                    System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP")
                {
                    // Japanese text is used only when both CurrentCulture and CurrentUICulture are
                    // ja-JP; for example, ja-JP formatting with an en-US UI takes the English
                    // branch.
                    this.lblTitle.Text = i.JP_Title;
                    this.lblAnnounce.Text = i.JP_Announce;
                    // This text is also the address that lnkDownload_LinkClicked opens.
                    this.lnkUrl.Text = i.JP_Url;
                }
                else
                {
                    this.lblTitle.Text = i.EN_Title;
                    this.lblAnnounce.Text = i.EN_Announce;
                    this.lnkUrl.Text = i.EN_Url;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 指定位置のアナウンス情報が有れば返す.
        /// </summary>
        /// <returns>指定した位置のアナウンス情報.</returns>
        private AnnounceInfo _CurInfo()
        {
            try
            {
                // Returns null instead of throwing when no list has been stored or the index is
                // past its end.
                return this._AnnounceInfo[this._CurInfoIdx];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// OKボタン押下.
        /// </summary>
        /// <param name="sender">送信元.</param>
        /// <param name="e">パラメータ.</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Handlers may receive null if SetAnnounce never stored a list.
                if (this.OnWatched != null)
                {
                    // 「見たよボタンを押してアナウンスが終わる時」に発生するイベント.
                    this.OnWatched(this, this._CurInfo());
                }

                // Closing comes after the event, so a handler that throws leaves the form open.
                this.Close();
            }
            catch
            {
                // 何もしない.
            }
        }

        /// <summary>
        /// あとでボタン押下.
        /// </summary>
        /// <param name="sender">送信元.</param>
        /// <param name="e">パラメータ.</param>
        private void btnLater_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.OnLater != null)
                {
                    // 「後で見ますボタンを押してアナウンスが終わる時」に発生するイベント.
                    this.OnLater(this, this._CurInfo());
                }

                this.Close();
            }
            catch
            {
                // 何もしない.
            }
        }

        /// <summary>
        /// ダウンロードリンク押下.
        /// </summary>
        /// <param name="sender">送信元.</param>
        /// <param name="e">パラメータ.</param>
        private void lnkDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string url = this.lnkUrl.Text.Trim();
                Uri uri;

                // Only absolute http or https addresses pass; a relative text such as "news/1" or
                // an ftp address is ignored without a message.
                if (url != string.Empty &&
                    Uri.TryCreate(url, UriKind.Absolute, out uri) &&
                    (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    // Process.Start with a URL hands it to the shell, which opens the default
                    // browser.
                    System.Diagnostics.Process.Start(uri.AbsoluteUri);
                }
            }
            catch
            {
            }
        }
    }
}
