/*
 * Downloads the announcement list and reports the announcements not yet read. GetAnnounce picks
 * the Japanese list when both the culture and the UI culture are ja-JP (the rule FrmAnnounce
 * uses to show the JP_ fields), else the English one, and requests it as UTF-8 text through
 * HttpDownload. Each line of the list is one announcement of five comma-separated fields:
 * ID, date, title, text, URL. The fields fill the JP_ or EN_ members of the list's language.
 * Lines with another field count and IDs already in CurrentConfig.AnnounceIdList are skipped.
 * OnFoundAnnounceInfo is raised only when one remains; a failed download is only logged.
 */
using System;
using System.Collections.Generic;
using Lanvifen.Equipment.Web;
using Config = Lanvifen.Equipment.Config;
using Log = Lanvifen.Equipment.Log;

namespace SureFile.AppLogic
{
    /// <summary>
    /// お知らせ確認クラス
    /// </summary>
    public class AnnounceCheck
    {
        /// <summary>
        /// お知らせファイルの書式クラス
        /// </summary>
        public class AnnounceInfo
        {
            public string AnounceId;
            public string AnounceDt;
            public string JP_Title;
            public string JP_Announce;
            public string JP_Url;
            public string EN_Title;
            public string EN_Announce;
            public string EN_Url;
        }

        public delegate void EventFoundAnnounceInfo(object sender, List<AnnounceInfo> infoList);
        /// <summary>
        /// Raised with the unread announcements; never with an empty list.
        /// </summary>
        public event EventFoundAnnounceInfo OnFoundAnnounceInfo;

        /// <summary>
        /// Set by GetAnnounce on the caller's thread, read when the download completes.
        /// </summary>
        private bool _IsJP;

        public AnnounceCheck()
        {
            ;
        }

        /// <summary>
        /// ネット上のお知らせファイルを取得し、未読のお知らせをイベントで通知する
        /// </summary>
        public void GetAnnounce()
        {
            try
            {
                _IsJP = (System.Threading.Thread.CurrentThread.CurrentCulture.Name == "ja-JP") &&
                    (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP");
                string url = _IsJP ? Config.CurrentConfig.AppAnnounceCheckURL_JP : Config.CurrentConfig.AppAnnounceCheckURL_EN;

                HttpDownload dl = new HttpDownload();
                dl.OnDownloadDataComplete += new HttpDownload.EventDownloadDataComplete(dl_OnDownloadDataComplete);
                dl.OnDownloadDataError += new HttpDownload.EventDownloadDataError(dl_OnDownloadDataError);
                Log.LogWriter.Write("Request:" + url);
                dl.DownloadToTextStream(url, System.Text.Encoding.UTF8, true);
            }
            catch (Exception ex)
            {
                Log.LogWriter.WriteDebug(ex.Message);
            }
        }

        private void dl_OnDownloadDataError(object sender, string innerErrorMessage)
        {
            try
            {
                Log.LogWriter.WriteErr("お知らせファイルダウンロード失敗");
                Log.LogWriter.WriteErr(innerErrorMessage);
            }
            catch { ;}
        }

        private void dl_OnDownloadDataComplete(object sender, byte[] stream, bool isCancel)
        {
            try
            {
                string src = System.Text.Encoding.UTF8.GetString(stream);
                if (src.StartsWith("\uFEFF", StringComparison.Ordinal)) // バイトオーダーマーク
                    src = src.Substring(1);

                // Windows, Mac and unix line ends alike
                string[] lines = src.Replace("\r\n", "\n").Split('\r', '\n');

                string[] temp = null;
                List<AnnounceInfo> infoList = new List<AnnounceInfo>();
                foreach (string item in lines)
                {
                    if (item.Trim() == string.Empty)
                        continue;
                    temp = item.Split(',');
                    // ID, date, title, text, URL; any other field count is skipped
                    if (temp.Length != 5)
                        continue;
                    AnnounceInfo info = new AnnounceInfo();
                    info.AnounceId = temp[0].Trim();
                    info.AnounceDt = temp[1].Trim();
                    // 既読のお知らせは除く
                    if (info.AnounceId == string.Empty || Config.CurrentConfig.AnnounceIdList.Contains(info.AnounceId))
                        continue;
                    if (_IsJP)
                    {
                        info.JP_Title = temp[2].Trim();
                        info.JP_Announce = temp[3].Trim();
                        info.JP_Url = temp[4].Trim();
                    }
                    else
                    {
                        info.EN_Title = temp[2].Trim();
                        info.EN_Announce = temp[3].Trim();
                        info.EN_Url = temp[4].Trim();
                    }
                    infoList.Add(info);
                }

                Log.LogWriter.Write("お知らせファイルダウンロード完了");
                Log.LogWriter.Trace(((HttpDownload)sender).ResponseHeader);
                if (infoList.Count > 0 && OnFoundAnnounceInfo != null)
                {
                    OnFoundAnnounceInfo(this, infoList);
                }
            }
            catch (Exception ex)
            {
                Log.LogWriter.WriteErr("お知らせファイルダウンロードエラー");
                Log.LogWriter.WriteErr(ex.Message);
            }
        }
    }
}
