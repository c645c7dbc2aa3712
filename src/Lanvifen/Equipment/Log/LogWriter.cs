/*
 * Static logger that appends timestamped lines to a text file in a configured directory. SetPath
 * or SetInitPath must run first: until _OutputPath is set, _Output returns without writing
 * anything. The public write methods filter by the shared Level, format a line and pass it to
 * _Output, which picks the file name from Term, appends the text and may also show it in a message
 * box. Those paths swallow every exception, so logging does not throw to the caller. CleanLog has
 * no outer catch and deletes old files by their last write time.
 */
using System.Windows.Forms;
using System.IO;
using Lanvifen.Equipment.Config;
using System;
using System.Security.Principal;
using System.Threading;

namespace Lanvifen.Equipment.Log
{
    /// <summary>
    /// ログ出力モジュール
    /// </summary>
    public static class LogWriter
    {
        /// <summary>出力タイプ（通常）</summary>
        public const string LOGTYPE_INF = "INF";
        /// <summary>出力タイプ（エラー）</summary>
        public const string LOGTYPE_ERR = "ERR";
        /// <summary>出力タイプ（デバッグ）</summary>
        public const string LOGTYPE_DGB = "DBG";

        /// <summary>ログファイル出力パス</summary>
        private static string _OutputPath;
        /// <summary>ログをデバッグ画面表示するかどうか</summary>
        public static bool IsDisplayContent;
        /// <summary>ログの出力詳細レベル</summary>
        public static OutputLevel Level;
        /// <summary>ログ出力の終端ルール</summary>
        public static OutputTerm Term;

        /// <summary>
        /// Defaults are full Debug output, one file per day, no message boxes and no path, so
        /// nothing is written until a path is set.
        /// </summary>
        static LogWriter() {
            IsDisplayContent = false;
            Level = OutputLevel.Debug;
            Term = OutputTerm.Daily;
            _OutputPath = string.Empty;
        }

        #region 公開メンバメソッド
        /// <summary>
        /// ログの出力先のパスを指定する
        /// </summary>
        /// <param name="path"></param>
        public static void SetPath(string path) {
            // A path that does not exist is ignored silently, and the previous path stays in
            // effect.
            if (System.IO.Directory.Exists(path)) {
                _OutputPath = path;
            }
        }
        public static string SetInitPath() {
            try {
                // Setting the principal policy makes Thread.CurrentPrincipal a WindowsPrincipal,
                // which the cast below depends on.
                AppDomain.CurrentDomain.SetPrincipalPolicy(System.Security.Principal.PrincipalPolicy.WindowsPrincipal);
                bool isAdmin =
                    ((System.Security.Principal.WindowsPrincipal)System.Threading.Thread.CurrentPrincipal).IsInRole(
                        System.Security.Principal.WindowsBuiltInRole.Administrator);
                // Administrators log next to the executable; other users get
                // CurrentConfig.DefaultLogDirectory unchanged.
                if (isAdmin) {
                    _OutputPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), CurrentConfig.DefaultLogDirectory);
                } else {
                    _OutputPath = CurrentConfig.DefaultLogDirectory;
                }
            } catch { }
            // If anything above fails, the previous path, possibly empty, is returned.
            return _OutputPath;
        }


        /// <summary>
        /// 空行を出力する
        /// </summary>
        public static void EmptyLine() {
            _WriteEmptyLine();
        }

        /// <summary>
        /// ログに記録する
        /// </summary>
        /// <param name="content">ログの内容</param>
        public static void Write(string content) {
            _WriteLog(content, LineOutputType.Information);
        }

        /// <summary>
        /// ログに記録する
        /// </summary>
        /// <param name="content">ログの内容</param>
        public static void WriteErr(string content) {
            _WriteLog(content, LineOutputType.Error);
        }

        /// <summary>
        /// ログに記録(デバッグ出力)
        /// </summary>
        /// <param name="content">ログの内容</param>
        public static void WriteDebug(string content) {
            _WriteLog(content, LineOutputType.Debug);
        }

        /// <summary>
        /// ログに履歴を記録する
        /// </summary>
        /// <param name="content">ログの内容</param>
        public static void Trace(string content) {
            _Trace(content);
        }

        /// <summary>
        /// ログを削除する
        /// </summary>
        /// <param name="content">削除日</param>
        public static void CleanLog(string content) {
            _CleanLog(content);
        }
        #endregion


        #region プライベートメソッド
        /// <summary>
        /// ログフォーマット
        /// </summary>
        private static void _WriteLog(string content, LineOutputType outputType) {
            try {
                // Level None drops everything, Release drops only Debug lines, and Debug writes
                // all three kinds.
                if (Level == OutputLevel.None) {
                    return;
                }
                if (Level == OutputLevel.Release && outputType == LineOutputType.Debug) {
                    return;
                }
                // Each line reads like <time to milliseconds> [ERR]:disk full followed by a
                // newline. The message is not escaped, so embedded newlines start new physical
                // lines.
                _Output(string.Format("{0} {1}:{2}\n", DateTime.Now.ToString( "yyyy/MM/dd HH:mm:ss.fff" ), _GetLineOutputTypeName(outputType), content));
            }
            catch { }
        }

        /// <summary>
        /// Traceフォーマット
        /// </summary>
        private static void _Trace(string content) {
            try {
                // Trace blocks appear only at Debug level, framed by marker lines and followed by
                // a blank line.
                if (Level != OutputLevel.Debug) {
                    return;
                }
                _Output(string.Format("\n-------- Trace ({0})--------\n{1}\n-------- Trace End -----------------------------\n\n", DateTime.Now.ToString( "yyyy/MM/dd HH:mm:ss.fff" ), content));
            }
            catch { }
        }

        /// <summary>
        /// 空行出力
        /// </summary>
        private static void _WriteEmptyLine() {
            try {
                // Blank lines are written at Release level too; only None suppresses them.
                if (Level == OutputLevel.None) {
                    return;
                }
                _Output("\n");
            }
            catch { }
        }

        /// <summary>
        /// ログの出力処理
        /// </summary>
        /// <param name="content"></param>
        private static void _Output(string content) {
            try {
                // テキストファイルの名前を指定する
                if (_OutputPath == string.Empty) {
                    // With no path set, the text is dropped.
                    return;
                }
                string fileNameDate = string.Empty;
                // The file name encodes the period, so a new file starts when the period changes:
                // Daily gives yyyyMMdd.log, Monthly gives yyyyMM.log, and None keeps everything in
                // app.log.
                switch (Term) {
                    // 全期間1ファイル
                    case OutputTerm.None:
                        fileNameDate = "app";
                        break;
                    // デイリー
                    case OutputTerm.Daily:
                        fileNameDate = DateTime.Now.ToString("yyyyMMdd");
                        break;
                    // マンスリー
                    case OutputTerm.Monthly:
                        fileNameDate = DateTime.Now.ToString("yyyyMM");
                        break;
                    // イヤリー
                    case OutputTerm.Yearly:
                        fileNameDate = DateTime.Now.ToString("yyyy");
                        break;
                }

                string fileName = Path.Combine( _OutputPath, fileNameDate + @".log" );

                // The directory is recreated if it was removed after the path was set.
                if (!Directory.Exists(_OutputPath)) {
                    Directory.CreateDirectory( _OutputPath );
                }
                if (File.Exists(fileName)) {
                    File.AppendAllText(fileName, content);
                }
                else {
                    File.WriteAllText(fileName, content);
                }
                // 表示
                _Display(content);
            }
            catch { }
        }

        /// <summary>
        /// デバッグ画面表示
        /// </summary>
        /// <param name="content"></param>
        private static void _Display(string content) {
            // Whitespace-only text, such as the blank line from EmptyLine, is never shown.
            if (content.Trim() == string.Empty) {
                return;
            }
            if (!IsDisplayContent) {
                return;
            }

            // MessageBox.Show is modal, so with IsDisplayContent on, every logged line blocks the
            // calling thread until the box is dismissed.
            MessageBox.Show(content, @"LogWriter", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 出力タイプ名を返す
        /// </summary>
        /// <param name="outputType"></param>
        /// <returns></returns>
        private static string _GetLineOutputTypeName(LineOutputType outputType) {
            // unknown
            string ret = @"[---]";
            // None, or any other value, falls back to [---].
            switch (outputType) {
                // info
                case LineOutputType.Information:
                    ret = @"[INF]";
                    break;
                // error
                case LineOutputType.Error:
                    ret = @"[ERR]";
                    break;
                // debug
                case LineOutputType.Debug:
                    ret = @"[DBG]";
                    break;
            }
            return ret;
        }

        /// <summary>
        /// 入力値の日数まえのログの削除
        /// </summary>
        /// <param name="days"></param>
        /// <returns></returns>
        private static void _CleanLog(string days) {
            // "0" disables cleanup. The text is parsed with int.Parse, so a non-number throws to
            // the caller.
            if (days.Equals(@"0")) {
                return;
            }
            //入力値の指定日数まえのログ対象日を作る
            DateTime recentDate = DateTime.Now.AddDays( (0 - int.Parse( days ) ) );

            // Only *.log files directly in the log directory are scanned. An empty or missing path
            // makes GetFiles throw to the caller.
            foreach (string fileName in Directory.GetFiles( _OutputPath, @"*.log", SearchOption.TopDirectoryOnly)) {
                //ファイル内容は指定しない
                DateTime delDate = File.GetLastWriteTime( fileName);
                try {
                    // Whole dates are compared, and the file's last write time is used rather than
                    // its name. With days "7", a file last written exactly seven days ago is kept,
                    // and one written eight days ago is deleted.
                    if (delDate.Date < recentDate.Date) {
                        File.Delete(fileName);
                    }
                }
                catch (Exception e) {
                    // A failed delete is logged through the normal log file, and the loop moves on
                    // to the next file.
                    WriteErr( @"ログファイルの削除に削除に失敗しました: " + fileName );
                    WriteErr( e.Message );
                }
            }
        }
        #endregion

        #region パブリックenum
        /// <summary>
        /// ログの出力レベル
        /// </summary>
        public enum OutputLevel {
            /// <summary>なしの場合</summary>
            None = 0,
            /// <summary>リリース版の場合</summary>
            Release,
            /// <summary>デバッグの詳細版の場合</summary>
            Debug
        }

        /// <summary>
        /// ログの出力終端ルール
        /// </summary>
        public enum OutputTerm {
            /// <summary>なしの場合</summary>
            None = 0,
            /// <summary>デイリーの場合</summary>
            Daily,
            /// <summary>マンスリーの場合</summary>
            Monthly,
            /// <summary>イヤリーの場合</summary>
            Yearly
        }

        /// <summary>
        /// ログ出力のタイプ
        /// </summary>
        public enum LineOutputType {
            /// <summary>なし場合</summary>
            None = 0,
            /// <summary>通常の場合</summary>
            Information = 1,
            /// <summary>エラーの場合</summary>
            Error = 2,
            /// <summary>詳細内容詳細の場合</summary>
            Debug = 3
        }
        #endregion
    }
}
