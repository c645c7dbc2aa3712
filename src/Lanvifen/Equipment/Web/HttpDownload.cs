/*
 * Downloads a URL as raw bytes through a single WebClient and re-raises its events as this class's
 * own. The constructor hooks the progress and completion handlers and applies the system proxy;
 * DownloadToTextStream only starts the asynchronous request. WebClient then calls the handlers,
 * which forward byte counts, the result bytes or the error message to subscribers.
 */
using System;
using System.Text;
using System.Net;

namespace Lanvifen.Equipment.Web
{
    /// <summary>
    /// HTTPダウンロードクラス
    /// </summary>
    public class HttpDownload
    {
        #region 変数宣言
        /// <summary>
        /// ダウンロードに使用するClientです
        /// </summary>
        private WebClient _Web = new WebClient();
        #endregion

        #region イベント
        /// <summary>
        /// ダウンロード処理のデリゲート
        /// </summary>
        /// <param name="BytesReceived">送られてきたバイト数</param>
        /// <param name="TotalBytesToReceive">合計バイト数</param>
        /// <param name="ProgressPercentage">送信割合</param>
        public delegate void EventDownloadProgress(object sender, long BytesReceived, long TotalBytesToReceive, int ProgressPercentage);
        /// <summary>
        /// ダウンロード処理のイベント
        /// </summary>
        public event EventDownloadProgress OnDownloadProgress;

        /// <summary>
        /// ダウンロード完了時のデリゲート
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="isCancel"></param>
        public delegate void EventDownloadDataComplete(object sender,byte[] stream, bool isCancel);
        /// <summary>
        /// ダウンロード完了時のイベント
        /// </summary>
        public event EventDownloadDataComplete OnDownloadDataComplete;

        /// <summary>
        /// ダウンロード処理のデリゲート
        /// </summary>
        /// <param name="innerErrMessage">内部エラー</param>
        public delegate void EventDownloadDataError(object sender, string innerErrMessage);
        /// <summary>
        /// ダウンロード処理イベント
        /// </summary>
        public event EventDownloadDataError OnDownloadDataError;
        #endregion

        #region プロパティ
        /// <summary>
        /// 取得するResponseのヘッダ情報を取得します
        /// </summary>
        public string ResponseHeader
        {
            get {
                try {
                    // ResponseHeaders is null until a response arrives, so the property returns an
                    // empty string before then.
                    return _Web.ResponseHeaders.ToString();
                }
                catch {
                    return string.Empty;
                }
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public HttpDownload()
        {
            // Hooked once here, so each download raises its events once however often it runs.
            _Web.DownloadDataCompleted += new DownloadDataCompletedEventHandler(web_DownloadDataCompleted);
            _Web.DownloadProgressChanged += new DownloadProgressChangedEventHandler(web_DownloadProgressChanged);
            try {
                // A failure to read the system proxy is ignored, and WebClient keeps its default
                // proxy.
                _Web.Proxy = System.Net.WebRequest.GetSystemWebProxy();
            }
            catch { }
        }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// ダウンロードを開始します
        /// </summary>
        /// <param name="url">ダウンロード先のURLを指定します</param>
        /// <param name="enc">テキストデータの文字エンコードを指定します</param>
        /// <param name="isRaiseException">エラーを受け流しするかを指定します</param>
        public void DownloadToTextStream(string url, Encoding enc, bool isRaiseException) {
            try {
                // Encoding affects only WebClient's string methods; the completed event still
                // delivers raw bytes.
                _Web.Encoding = enc;
                // Returns at once. A second call while a download is still running makes WebClient
                // throw; that exception, like one from a malformed URL, reaches the caller only
                // when isRaiseException is true.
                _Web.DownloadDataAsync(new Uri(url));
            }
            catch ( Exception err) {
                if (isRaiseException) throw err;
            }
        }

        /// <summary>
        /// 取得したResponseのヘッダ情報を取得します
        /// </summary>
        /// <returns></returns>
        public string TraceResponse() {
            try {
                // Gives the same result as ResponseHeader: the headers as name: value lines, or an
                // empty string before any response.
                return _Web.ResponseHeaders.ToString();
            }
            catch {
                return string.Empty;
            }
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// プログレス表示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void web_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            try
            {
                if (this.OnDownloadProgress != null)
                {
                    // TotalBytesToReceive is -1 when the server does not send a length.
                    this.OnDownloadProgress( this, e.BytesReceived, e.TotalBytesToReceive, e.ProgressPercentage);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// ダウンロード完了
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void web_DownloadDataCompleted(object sender, System.Net.DownloadDataCompletedEventArgs e)
        {
            // For one download, subscribers get either the completion event or the error event,
            // not both. On error, only the message text is passed on.
            if (e.Error == null)
            {
                this.OnDownloadDataComplete?.Invoke( this, e.Result, e.Cancelled );
            }
            else 
            {
                this.OnDownloadDataError?.Invoke( this, e.Error.Message );
            }
        }
        #endregion
    }
}
