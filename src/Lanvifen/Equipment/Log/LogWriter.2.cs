/*
 * Writes timestamped log lines to text files in a chosen directory, using one file per day, month
 * or year, or a single file. Each public write goes through a private method that filters by Level
 * and hands a formatted string to _Output. _Output picks the file name from Term, creates the
 * directory if needed, appends the text, echoes it to debug output and may show it in a message
 * box. Nothing is written until SetPath or SetInitPath sets a path, because _Output returns early
 * while the path is empty. The writing methods swallow their exceptions, but CleanLog catches
 * nothing.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Security.Principal;
using System.Threading;

using Lanvifen.Equipment.Config;

namespace Lanvifen.Equipment.Log
{
	/// <summary>
	/// 任意のアプリケーションに属するパスにログを出力します
	/// </summary>
	public static class LogWriter
	{
		#region ログ出力の設定オプション

		#region enum列挙（ログ出力のステータス）

		/// <summary>
		/// ログ出力情報の種類を表します
		/// </summary>
		public enum LineOutputType : int
		{
			/// <summary>
			/// 未定義
			/// </summary>
			None = 0,

			/// <summary>
			/// 通知
			/// </summary>
			Information = 1,

			/// <summary>
			/// エラー通知
			/// </summary>
			Error = 2,

			/// <summary>
			/// デバッグ出力
			/// </summary>
			Debug = 3
		}

		#endregion ログ出力情報の種類 / 出力レベル

		#region enum列挙（出力レベル）

		/// <summary>
		/// 出力レベルを表します
		/// </summary>
		public enum OutputLevel : int
		{
			/// <summary>
			/// ログ出力を行わない
			/// </summary>
			None = 0,

			/// <summary>
			/// 製品出力に近くどまるために、Debug情報を示すトレースをログに表示しない
			/// </summary>
			Release = 1,

			/// <summary>
			/// デバッグ情報を示すトレースをログに表示
			/// </summary>
			Debug = 2
		}

		#endregion

		#region enum列挙(ファイルを保存量を示すタイプ)

		/// <summary>
		/// ログファイルを保存する方法を表します
		/// </summary>
		public enum OutputTerm : int
		{
			/// <summary>
			/// 一つのファイルに保存
			/// </summary>
			None = 0,

			/// <summary>
			/// 日ごと
			/// </summary>
			Daily = 1,

			/// <summary>
			/// 月ごと
			/// </summary>
			Monthly = 2,

			/// <summary>
			/// 年ごと
			/// </summary>
			Yearly = 3
		}

		#endregion




		#endregion


		//---------------------------------------------
		// Publicクラス共有メンバー
		//---------------------------------------------

		/// <summary>
		/// それぞれのログをMessageboxでポップアップして出力確認したいときのみTrueにする
		/// </summary>
		public static bool IsDisplayContent;
		
		#region "ログの定数メンバー"

		/// <summary>
		/// ログ出力情報の種類(プログラミングの取り決め条件)をString型で示している。
		/// </summary>
		public const string LOGTYPE_INF = "INF";

		/// <summary>
		/// ログ出力情報の種類(プログラミングの取り決め条件)をString型で示している。
		/// </summary>
		public const string LOGTYPE_ERR = "ERR";

		/// <summary>
		/// ログ出力情報の種類(プログラミングの取り決め条件)をString型で示している。
		/// </summary>
		public const string LOGTYPE_DGB = "DBG";		

		#endregion

		//----------------------------
		// 外部からのプロパティ
		//----------------------------

		/// <summary>
		/// ログの出力レベル
		/// </summary>
		public static OutputLevel Level;
		
		/// <summary>
		/// ログファイルの保存単位
		/// </summary>
		public static OutputTerm Term;

		//----------------------------
		// クラスフィールド
		//----------------------------

		/// <summary>
		/// ログの出力先パス
		/// </summary>
		private static string _OutputPath = string.Empty;


		#region コンストラクタ

		/// <summary>
		/// The defaults are: Release level, which drops debug lines; Daily files; no message boxes;
		/// and an empty path, which keeps logging off until a path is set.
		/// </summary>
		static LogWriter()
		{
			IsDisplayContent = false;
			Level = OutputLevel.Release;
			Term = OutputTerm.Daily;
			_OutputPath = string.Empty;
		}
		#endregion

		/// <summary>
		/// ログ出力先を任意のパスにする場合に設定する。
		/// </summary>
		public static void SetPath(string path)
		{
			// A directory that does not exist is ignored and the earlier path stays in effect.
			// SetPath therefore cannot point at a directory for _Output to create.
			if(Directory.Exists(path))
				_OutputPath = path;
		}

		public static string SetInitPath()
		{
			try
			{
				// Setting the AppDomain's principal policy makes Thread.CurrentPrincipal a
				// WindowsPrincipal, which the cast and role check need. Administrators log under
				// DefaultLogDirectory beside the executable; other users get DefaultLogDirectory
				// as given. Path.Combine returns DefaultLogDirectory unchanged if it is rooted.
				AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);
				WindowsPrincipal principal = (WindowsPrincipal)Thread.CurrentPrincipal;
				if(principal.IsInRole(WindowsBuiltInRole.Administrator))
				{	// インストールされているフォルダに書込み権限がある場合
					_OutputPath =
						Path.Combine(
							Path.GetDirectoryName(Application.ExecutablePath),
							CurrentConfig.DefaultLogDirectory);
				}
				else
				{	// インストールされているフォルダに書込み権限がない場合
					_OutputPath = CurrentConfig.DefaultLogDirectory;
				}
			}
			catch
			{}// 書込み権限がない場合例外が発生する場合があるが、無視する
			// After an exception this returns whatever path was set before, which may be empty.
			return _OutputPath;
		}

		/// <summary>
		/// ログファイルに空行を書き込みます。
		/// </summary>
		public static void EmptyLine()
		{
			_WriteEmptyLine();
		}

		/// <summary>
		/// 標準ログ出力
		/// </summary>
		public static void Write(string content)
		{
			_WriteLog(content, LineOutputType.Information);
		}

		/// <summary>
		/// ログエラー出力
		/// </summary>
		public static void WriteErr(string content)
		{
			_WriteLog(content, LineOutputType.Error);
		}

		/// <summary>
		/// デバッグ出力
		/// </summary>
		public static void WriteDebug(string content)
		{
			_WriteLog(content, LineOutputType.Debug);
		}

		/// <summary>
		/// ログ出力トレース
		/// </summary>
		/// <param name="content">ログメッセージ文字列</param>
		/// <remarks>
		/// 間隔線引きトレースモード
		/// </remarks>
		public static void Trace(string content)
		{
			_Trace(content);
		}


		/// <summary>
		/// 指定された時間が経過したログファイルを削除する
		/// </summary>
		public static void CleanLog(string content)
		{
			_CleanLog(content);
		}

		//-----------------------------
		// 非公開

		/// <summary>
		/// デバッグリリースモードによって、ログ出力
		/// </summary>
		/// <param name="content">ログのメッセージ</param>
		/// <param name="outputType">ログ出力情報の種類</param>
		private static void _WriteLog(string content, LineOutputType outputType)
		{
			try
			{
				// None drops everything, Release drops only Debug lines, and Debug passes
				// everything. For example, under the default Release level WriteDebug writes
				// nothing.
				if(Level == OutputLevel.None)
					return;
				if(Level == OutputLevel.Release && outputType == LineOutputType.Debug)
					return;

				// For WriteErr("x") the line is a yyyy/MM/dd HH:mm:ss.fff timestamp, a space,
				// "[ERR]:x" and a bare \n, not \r\n.
				string contentLog = string.Format("{0} {1}:{2}\n",
					DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff"),
					_GetLineOutputTypeName(outputType),
					content);
				_Output(contentLog);
			}
			catch
			{}
		}

		/// <summary>
		/// 出力レベルがDebugの場合のみ、区切り線付きでトレースをログに書き込みます。
		/// </summary>
		private static void _Trace(string content)
		{
			try
			{
				// Trace blocks are written only at Debug level, so the default Release level
				// discards them.
				if(Level != OutputLevel.Debug)
					return;

				string contentLog = string.Format(
					"\n-------- Trace ({0})--------\n{1}\n-------- Trace End -----------------------------\n\n",
					DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff"),
					content);
				_Output(contentLog);
			}
			catch
			{}
		}

		/// <summary>
		/// ログに空行を書き込みます。
		/// </summary>
		private static void _WriteEmptyLine()
		{
			try
			{
				// Blank lines are skipped only at None and pass at both Release and Debug.
				if(Level == OutputLevel.None)
					return;
				_Output("\n");
			}
			catch
			{}
		}


		/// <summary>
		/// ログ内容を任意の場所に書き込む
		/// </summary>
		/// <param name="content">ログのメッセージ</param>
		private static void _Output(string content)
		{
			try
			{
				if(_OutputPath == string.Empty)
					return;

				#region 出力ファイル名を決定

				string termFileName = string.Empty;
				// Daily gives yyyyMMdd.log, Monthly gives yyyyMM.log, Yearly gives yyyy.log and
				// None gives app.log. A Term outside the enum leaves the name empty, so the text
				// goes to ".log".
				switch(Term)
				{
					case OutputTerm.None:
						termFileName = "app";
						break;
					case OutputTerm.Daily:
						termFileName = DateTime.Now.ToString("yyyyMMdd");
						break;
					case OutputTerm.Monthly:
						termFileName = DateTime.Now.ToString("yyyyMM");
						break;
					case OutputTerm.Yearly:
						termFileName = DateTime.Now.ToString("yyyy");
						break;
				}

				string fileName = Path.Combine(_OutputPath, termFileName + ".log");

				#endregion

				#region ディレクトリが存在しない場合は作成
				// This creates a path set by SetInitPath that does not exist yet; SetPath already
				// requires an existing directory.
				if(!Directory.Exists(_OutputPath))
					Directory.CreateDirectory(_OutputPath);
				#endregion

				#region メッセージ生成

				// Both File calls write UTF-8 without a byte-order mark, and each call opens and
				// closes the file.
				if(File.Exists(fileName))
					File.AppendAllText(fileName, content);
				else
					File.WriteAllText(fileName, content);

				#endregion

				// Debug.Print does anything only in builds with DEBUG defined. _Display then
				// decides separately whether to show a box.
				Debug.Print(content);
				_Display(content);
			}
			catch
			{}
		}
		
		private static void _Display(string content)
		{
			// Whitespace-only text, such as EmptyLine's "\n", never opens a box. When a box does
			// open, MessageBox.Show blocks the logging thread until it is dismissed.
			if(content.Trim() == string.Empty)
				return;
			if(!IsDisplayContent)
				return;

			// オプションがOKの場合（ログの出力モードによって）
			// ログを流す
			MessageBox.Show(
				content,
				"LogWriter",
				MessageBoxButtons.OK,
				MessageBoxIcon.Asterisk);
		}


		private static string _GetLineOutputTypeName(LineOutputType outputType)
		{
			// "[---]" appears only for None or a value outside the enum.
			string typeName = "[---]";
			switch(outputType)
			{
				case LineOutputType.Information:
					typeName = "[" + LOGTYPE_INF + "]";
					break;
				case LineOutputType.Error:
					typeName = "[" + LOGTYPE_ERR + "]";
					break;
				case LineOutputType.Debug:
					typeName = "[" + LOGTYPE_DGB + "]";
					break;
			}
			return typeName;
		}


    /// <summary>
    /// 指定された時間が経過したログファイルを削除する
    /// </summary>
    private static void _CleanLog(string days)
    {
      // "0" turns cleanup off. Any other text must parse as an int, or int.Parse throws to the
      // caller. With "7", a file named for eight days ago is deleted, while one named for exactly
      // seven days ago is kept, because only strictly earlier dates go. A negative number moves
      // the cut-off into the future.
      if (days.Equals("0")) return;

      // 消去対象
      DateTime targetDate = System.DateTime.Now.AddDays(0 - int.Parse(days));

      // 全ログファイル
      string[] files = System.IO.Directory.GetFiles(
        _OutputPath, "*.log", System.IO.SearchOption.TopDirectoryOnly);
      foreach (string f in files)
      {
        string nameOnly = System.IO.Path.GetFileNameWithoutExtension(f);
        // targetDate以前のデータで、削除
        // ファイル名：yyyyMMdd、それ以外の名前のファイルは対象外
         DateTime filedate;
         // Only yyyyMMdd names parse, so app.log and the monthly or yearly files are skipped and
         // only Daily-term logs are ever removed. A null provider means the current culture. The
         // output path must already be set, because GetFiles throws on an empty path.
         if (!System.DateTime.TryParseExact(nameOnly, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out filedate)) continue;
         if (filedate.Date < targetDate.Date) System.IO.File.Delete(f);
      }
    }
  }
}
