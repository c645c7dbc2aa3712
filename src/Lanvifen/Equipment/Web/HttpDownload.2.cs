/*
 * Wraps one WebClient that fetches a URL's body as bytes in the background and passes progress,
 * completion and errors on through its own events. The handlers are attached once in the
 * constructor, so repeated downloads reuse them. Callers subscribe to the events before calling
 * DownloadToTextStream. Completion hands over raw bytes, not text, so decoding is up to the
 * subscriber.
 */
using System;
using System.Net;
using System.Text;

namespace Lanvifen.Equipment.Web
{
	/// <summary>
	/// ダウンロード処理を担当するクラス
	/// </summary>
	public class HttpDownload
	{
		#region "Event, Delegate members"

		/// <summary>
		/// ダウンロードの進捗を通知するイベント
		/// </summary>
		public event EventDownloadProgress OnDownloadProgress = null;

		/// <summary>
		/// ファイルのダウンロード完了を通知するデリゲート
		/// </summary>
		public delegate void EventDownloadDataComplete(object sender, byte[] stream, bool isCancel);

		public event EventDownloadDataComplete OnDownloadDataComplete = null;

		/// <summary>
		/// ファイルのダウンロードエラーを通知するデリゲート
		/// </summary>
		public delegate void EventDownloadDataError(object sender, string innerErrMessage);

		public event EventDownloadDataError OnDownloadDataError = null;

		/// <summary>
		///	ダウンロードの進捗を通知するデリゲート
		/// </summary>
		public delegate void EventDownloadProgress(object sender, long BytesReceived, long TotalBytesToReceive, int ProgressPercentage); 

		#endregion

		/// <summary>
		/// ダウンロードのメインオブジェクト
		/// </summary>
		private WebClient _Web = new WebClient();
		
		public HttpDownload()
		{
			// イベントはここで一度だけ登録する（ダウンロードの度に重複しない）
			_Web.DownloadDataCompleted += new DownloadDataCompletedEventHandler(web_DownloadDataCompleted);
			_Web.DownloadProgressChanged += new DownloadProgressChangedEventHandler(web_DownloadProgressChanged);
			try
			{
				// GetSystemWebProxy picks up the user's system proxy settings. If it fails,
				// WebClient keeps its default proxy.
				_Web.Proxy = WebRequest.GetSystemWebProxy();
			}
			catch
			{}
		}

		public string ResponseHeader
		{
			get
			{
				try
				{
					// ResponseHeaders is null before any response arrives, so the catch turns that
					// case into an empty string.
					return _Web.ResponseHeaders.ToString();
				}
				catch
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// 指定したURLからドキュメント文字列（Text）をダウンロードする
		/// </summary>
		/// <param name="url">URL文字列</param>
		/// <param name="enc">エンコーディング</param>
		/// <param name="isRaiseException">例外をthrowするかどうか</param>
		public void DownloadToTextStream(string url, Encoding enc, bool isRaiseException)
		{
			try
			{
				_Web.Encoding = enc;
				// Encoding affects only WebClient's string methods, not the bytes from
				// DownloadDataAsync. WebClient runs one operation at a time, so a call made while
				// one is in progress throws. A malformed URL also throws, and either error is
				// swallowed unless isRaiseException is true.
				_Web.DownloadDataAsync(new Uri(url));	// ダウンロードを非同期で実行
			}
			catch(Exception err)
			{
				if(isRaiseException)
					throw err;
			}
		}

		/// <summary>
		/// 通信のレスポンスヘッダをそのまま返す
		/// </summary>
		/// <returns>レスポンスヘッダのテキスト</returns>
		public string TraceResponse()
		{
			try
			{
				return _Web.ResponseHeaders.ToString();
			}
			catch
			{
				return string.Empty;
			}
		}

		#region "ハンドラ"

		/// <summary>
		/// ダウンロード中に発生するイベントです
		/// </summary>
		void web_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			try
			{
				// Exceptions from progress subscribers are swallowed here, unlike in the
				// completion handler below.
				if(OnDownloadProgress != null)
					OnDownloadProgress.Invoke(this, e.BytesReceived, e.TotalBytesToReceive, e.ProgressPercentage);
			}
			catch
			{
			}
		}
    
		/// <summary>
		/// ダウンロードが完了した時に発生するイベント
		/// </summary>
		private void web_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
		{
			// e.Result is read only when no error occurred; on an error, subscribers receive only
			// the message text. WebClient raises these events on the synchronization context
			// captured when the download started.
			if (e.Error == null)
			{
				// 完了した場合は、
				if(OnDownloadDataComplete != null)
					OnDownloadDataComplete.Invoke(this, e.Result, e.Cancelled);
			}
			else
			{	// Error発生
				if(OnDownloadDataError != null)
					OnDownloadDataError.Invoke(this, e.Error.Message);
			}
		}

		#endregion
	}
}
