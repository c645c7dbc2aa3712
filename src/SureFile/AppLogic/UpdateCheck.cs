/*
 * Runs an asynchronous check for newer releases. GetHigherVersion attaches two handlers to an
 * HttpDownload and requests the configured URL as UTF-8 text. When the download completes, the
 * handler splits the text into lines and keeps five-field comma rows whose major.minor number
 * exceeds the running assembly's, then raises OnFoundUpdateInfo with them. Download failures and
 * parse exceptions raise OnNotFoundUpdateInfo instead. Listeners must subscribe before calling
 * GetHigherVersion, because the handlers raise nothing when no one is attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lanvifen.Equipment.Web;
using Lanvifen.Equipment;
using Config = Lanvifen.Equipment.Config;
using Log = Lanvifen.Equipment.Log;
using Util = Lanvifen.Equipment.Util;

namespace SureFile.AppLogic
{
    /// <summary>
    /// アップデート確認クラス
    /// </summary>
    public class UpdateCheck
    {
        /// <summary>
        /// Raised with the newer releases; the list is empty when no row is newer.
        /// </summary>
        public event EventFoundUpdateInfo OnFoundUpdateInfo;
        /// <summary>
        /// Raised with the error text from the downloader or from a parse exception.
        /// </summary>
        public event EventNotFoundUpdateInfo OnNotFoundUpdateInfo;
        /// <summary>
        /// バージョンファイルの書式クラス
        /// </summary>
        public class VersionInfo
        {
            /// <summary>
            /// メジャーバージョン
            /// </summary>
            public string Major;
            /// <summary>
            /// マイナーバージョン
            /// </summary>
            public string Minor;
            /// <summary>
            /// 製品名
            /// </summary>
            public string ProductNm;
            /// <summary>
            /// リリース日
            /// </summary>
            public string ReleaseDt;
            /// <summary>
            /// 入手先URL
            /// </summary>
            public string Url;

            public VersionInfo()
            {
                Major = "0";
                Minor = "0";
                ProductNm = string.Empty;
                ReleaseDt = string.Empty;
                Url = string.Empty;
            }

            /// <summary>
            /// The parser passes every value already trimmed.
            /// </summary>
            public VersionInfo(string major, string minor, string productNm, string releaseDt, string url)
            {
                Major = major;
                Minor = minor;
                ProductNm = productNm;
                ReleaseDt = releaseDt;
                Url = url;
            }
        }

        public delegate void EventFoundUpdateInfo(object sender, List<VersionInfo> infoList);
        public delegate void EventNotFoundUpdateInfo(object sender, string innerErrorMessage);
        public UpdateCheck()
        {
            ;
        }

        /// <summary>
        /// ネット上のバージョンファイルを取得し、自分よりバージョンが上の情報をリストで返す
        /// </summary>
        /// <returns></returns>
        public List<VersionInfo> GetHigherVersion()
        {
            try
            {
                HttpDownload dl = new HttpDownload();
                dl.OnDownloadDataComplete += new HttpDownload.EventDownloadDataComplete(dl_OnDownloadDataComplete);
                dl.OnDownloadDataError += new HttpDownload.EventDownloadDataError(dl_OnDownloadDataError);
                Log.LogWriter.Write("Request:" + Config.CurrentConfig.AppUpdateCheckURL);
                dl.DownloadToTextStream(Config.CurrentConfig.AppUpdateCheckURL, System.Text.Encoding.UTF8, true);
                // Always returns null; the list arrives only later through OnFoundUpdateInfo.
                return null;
            }
            catch (Exception ex)
            {
                // A failure while starting the request is only logged, and no event is raised for
                // it.
                Log.LogWriter.WriteDebug(ex.Message);
                return null;
            }

        }

        private void dl_OnDownloadDataError(object sender, string innerErrorMessage)
        {
            try
            {
                // With no listener attached, the failure is neither logged nor reported.
                if (OnNotFoundUpdateInfo != null)
                {
                    Log.LogWriter.WriteErr("バージョンファイルダウンロード失敗");
                    Log.LogWriter.WriteErr(innerErrorMessage);
                    OnNotFoundUpdateInfo(this, innerErrorMessage);
                }
            }
            catch { ;}
        }

        private void dl_OnDownloadDataComplete(object sender, byte[] stream, bool isCancel)
        {
            try
            {
                string[] lines = null;
                string src = string.Empty;
                src = System.Text.Encoding.UTF8.GetString(stream);
                // Drops a leading byte-order mark so that the first row's major field parses as a
                // number.
                if (src.StartsWith("\uFEFF", StringComparison.Ordinal)) // バイトオーダーマーク
                    src = src.Substring(1);

                // When CRLF occurs, every LF is removed before splitting on CR, so mixed endings
                // still give one entry per line.
                if (src.Contains("\r\n"))  // Windowsの場合
                {
                    src = src.Replace("\n", string.Empty);
                    lines = src.Split('\r');
                }
                else if (src.Contains("\r") && !src.Contains("\n")) // Macの場合
                {
                    lines = src.Split('\r');
                }
                else if (!src.Contains("\r") && src.Contains("\n")) // unixの場合
                {
                    lines = src.Split('\n');
                }
                else // 一行のみ（改行なし）
                    lines = new string[] { src };

                string[] temp = null;
                Version version = null;
                List<VersionInfo> verList = new List<VersionInfo>();
                // Major 1 and minor 2 give 1.2, and rows compare major, then minor, as whole
                // numbers against it. For example, 1.10 is above 1.2.
                version = new Version(Util.CurrentAssembly.Major, Util.CurrentAssembly.Minor);

                foreach (string item in lines)
                {
                    if (item.Trim() == string.Empty)
                        continue;
                    temp = item.Split(',');
                    // A valid row has major, minor, product name, release date and URL; any other
                    // field count is skipped. A non-numeric major or minor throws and ends the
                    // whole check.
                    if (temp.Length != 5)
                        continue;
                    if (new Version(int.Parse(temp[0].Trim()), int.Parse(temp[1].Trim())) > version)
                        verList.Add(new VersionInfo(temp[0].Trim(), temp[1].Trim(), temp[2].Trim(), temp[3].Trim(), temp[4].Trim()));
                }

                if (OnFoundUpdateInfo != null)
                {
                    Log.LogWriter.Write("バージョンファイルダウンロード完了");
                    // The sender is the HttpDownload created in GetHigherVersion, so the cast
                    // holds.
                    Log.LogWriter.Trace(((HttpDownload)sender).ResponseHeader);
                    OnFoundUpdateInfo(this, verList);
                }
            }
            catch (Exception ex)
            {
                // Any exception during decoding or parsing is reported as a failure, and no
                // partial list is delivered.
                if (OnNotFoundUpdateInfo != null)
                {
                    Log.LogWriter.WriteErr("バージョンファイルダウンロードエラー");
                    Log.LogWriter.WriteErr(ex.Message);
                    OnNotFoundUpdateInfo(this, ex.Message);
                }
            }
        }
    }
}
