/*
 * Starts an asynchronous download of a version list file and reports, through events, which listed
 * versions are newer than the running assembly. GetHigherVersion only attaches the downloader's
 * completion and error callbacks and starts the request, then returns null, so callers must
 * subscribe to OnFoundUpdateInfo and OnNotFoundUpdateInfo to get any result. On completion the
 * bytes are decoded as UTF-8 and split into lines. Each five-field comma-separated line is then
 * compared by major and minor number against the current version. Download failures and parsing
 * errors both end in OnNotFoundUpdateInfo.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Lanvifen;

namespace SureFile.AppLogic
{
    public class UpdateCheck
    {
        /// <summary>
        /// 新バージョンがあったときに発生するイベント定義
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="infoList">バージョンファイルの情報、現在バージョンより大きなバージョン情報のみ返却する</param>
        /// <seealso cref="UpdateCheck.VersionInfo"/>  
        public delegate void EventFoundUpdateInfo (Object sender, List<VersionInfo> infoList);
        /// <summary>
        /// Raised after a successful parse even when no newer version was found, in which case the
        /// list is empty.
        /// </summary>
        public event EventFoundUpdateInfo OnFoundUpdateInfo = null;

        /// <summary>
        /// 新バージョンがないときに発生するイベント定義
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="innerErrorMessage">エラーの場合に詳細を表すメッセージ</param>        
        public delegate void EventNotFoundUpdateInfo (Object sender, string innerErrorMessage);
        public event EventNotFoundUpdateInfo OnNotFoundUpdateInfo = null;

        /// <summary>
        /// One parsed line of the version file; each field holds trimmed text as read, so Major and
        /// Minor stay strings here.
        /// </summary>
        public class VersionInfo
        {
            public string Major;
            public string Minor;
            public string ProductNm;
            public string ReleaseDt;
            public string Url;

            public VersionInfo()
            {
                Major = "0";
                Minor = "0";
                ProductNm = "";
                ReleaseDt = "";
                Url = "";
            }

            public VersionInfo(string major, string minor, string productNm, string releaseDt, string url)
            {
                Major = major;
                Minor = minor;
                ProductNm = productNm;
                ReleaseDt = releaseDt;
                Url = url;
            }
        }       

        /// <summary>
        /// バージョンファイルから現在のバージョンより高いバージョンのみ取得する
        /// </summary>
        /// <seealso cref="VersionInfo"/>
        /// <returns>同期的にはnullが返却されます</returns>
        public List<VersionInfo> GetHigherVersion()
        {
            // Each call creates a new downloader with its own handlers, and its results arrive
            // only through the events, never through the return value.
            try
            {
                Lanvifen.Equipment.Web.HttpDownload dl = new Lanvifen.Equipment.Web.HttpDownload();
                dl.OnDownloadDataComplete += new Lanvifen.Equipment.Web.HttpDownload.EventDownloadDataComplete(dl_OnDownloadDataComplete);
                dl.OnDownloadDataError += new Lanvifen.Equipment.Web.HttpDownload.EventDownloadDataError(dl_OnDownloadDataError);
                Lanvifen.Equipment.Log.LogWriter.Write("Request:http://updates.example/product/Wversion.lst");
                dl.DownloadToTextStream("http://updates.example/product/Wversion.lst", System.Text.Encoding.UTF8, true);
                return null;
            }
            catch (Exception ex)
            {
                // Exceptions while starting the request are only logged; neither event is raised
                // for them.
                Lanvifen.Equipment.Log.LogWriter.WriteDebug(ex.Message);
                return null;
            }
        }

        void dl_OnDownloadDataError(object sender, string innerErrorMessage)
        {
            try
            {
                //バージョン情報が取得できない場合は何もしない（サイトが未公開状態で問い合わせするとこの処理になる）
                if (OnNotFoundUpdateInfo != null)
                {
                    // Both the logging and the notification happen only when someone has
                    // subscribed to OnNotFoundUpdateInfo.
                    Lanvifen.Equipment.Log.LogWriter.WriteErr("バージョンファイルダウンロード失敗");
                    Lanvifen.Equipment.Log.LogWriter.WriteErr(innerErrorMessage);
                    OnNotFoundUpdateInfo(this, innerErrorMessage);
                }
            }
            catch
            {
                //イベント発生でコケることもあるのでtryで防ぐ
            }
        }

        void dl_OnDownloadDataComplete(object sender, byte[] stream, bool isCancel)
        {
            try
            {
                string[] buf=null;
                string s = string.Empty;
                // Decoding can leave a leading U+FEFF character when the file has a byte order
                // mark; it is stripped next so the first field parses as a number.
                s = UTF8Encoding.UTF8.GetString(stream);

                //BOMが現れるからここで消しとく
                if (s.StartsWith("\xfeff", StringComparison.Ordinal))
                {
                    s = s.Substring(1);
                }

                // With CRLF endings every \n is removed, including any lone ones, and the text is
                // split on \r. A file with no line breaks at all becomes a single line.
                if (s.Contains("\r\n"))
                {
                    s = s.Replace("\n", "");
                    buf = s.Split('\r');
                }
                else if (s.Contains("\r") && s.Contains("\n") == false)
                {
                    buf = s.Split('\r');
                }
                else if (s.Contains("\r") == false && s.Contains("\n"))
                {
                    buf = s.Split('\n');
                }
                else
                {
                    buf = new string[] { s };
                }

                string[] infoBuf = null;
                Version cur = null, var = null; //バージョン情報
                // Version(major, minor) compares numerically, so 1.10 ranks above 1.9, which a
                // string comparison would not.
                cur = new Version(Lanvifen.Equipment.Util.CurrentAssembly.Major, Lanvifen.Equipment.Util.CurrentAssembly.Minor);

                List<VersionInfo> returnVal = new List<VersionInfo>();

                foreach (string tmpData in buf)
                {
                    // Blank lines are skipped, and lines without exactly five fields are ignored
                    // without any error.
                    if (tmpData.Trim() == "") continue;                    
                    infoBuf = tmpData.Split(',');
                    if (infoBuf.Length == 5)
                    {
                        //メジャーとマイナーを数値にして比較する
                        var = new Version(int.Parse(infoBuf[0].Trim()), int.Parse(infoBuf[1].Trim()));
                        // Example: running as 1.5, the line "2,0,Name,day,url" gives 2.0 > 1.5 and
                        // is added, while "1,5,..." equals the current version and is dropped. A
                        // non-numeric major or minor makes int.Parse throw, which abandons the
                        // whole file and goes to the catch below.
                        if (var > cur)
                        {
                            returnVal.Add(new VersionInfo(infoBuf[0].Trim(),
                                                          infoBuf[1].Trim(),
                                                          infoBuf[2].Trim(),
                                                          infoBuf[3].Trim(),
                                                          infoBuf[4].Trim()));
                        }
                    }
                }

                if (OnFoundUpdateInfo != null)
                {
                    Lanvifen.Equipment.Log.LogWriter.Write("バージョンファイルダウンロード完了");
                    // The sender is cast to the downloader so that its response header can be
                    // traced.
                    Lanvifen.Equipment.Log.LogWriter.Trace(((Lanvifen.Equipment.Web.HttpDownload)sender).ResponseHeader);
                    OnFoundUpdateInfo(this, returnVal);
                }
            }
            catch (Exception e)
            {
                // Any exception in parsing, including one thrown by an OnFoundUpdateInfo handler,
                // is reported as not found, carrying the exception message.
                if (OnNotFoundUpdateInfo != null)
                {
                    Lanvifen.Equipment.Log.LogWriter.WriteErr("バージョンファイルダウンロードエラー");
                    Lanvifen.Equipment.Log.LogWriter.WriteErr(e.Message);
                    OnNotFoundUpdateInfo(this, e.Message);
                }
            }
        }
    }
}
