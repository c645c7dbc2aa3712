namespace SureFile.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが
    // ResGen または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスが使用するキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SureFile.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての resource lookup のスレッドの
        ///   CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   System.IO.UnmanagedMemoryStream に類似した型 System.IO.UnmanagedMemoryStream のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.IO.UnmanagedMemoryStream CompleteSound {
            get {
                return ResourceManager.GetStream("CompleteSound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   読み取るファイルがSettingファイルではありません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string ErrMessage_ImportError {
            get {
                return ResourceManager.GetString("ErrMessage_ImportError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   項目{0}が入力されていません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string ErrMessage_InputCheckErr0001 {
            get {
                return ResourceManager.GetString("ErrMessage_InputCheckErr0001", resourceCulture);
            }
        }
        
        /// <summary>
        ///   項目{0}には数値を入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string ErrMessage_InputCheckErr0002 {
            get {
                return ResourceManager.GetString("ErrMessage_InputCheckErr0002", resourceCulture);
            }
        }
        
        /// <summary>
        ///   項目{0}は1から{1}までの数値を入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string ErrMessage_InputCheckErr0003 {
            get {
                return ResourceManager.GetString("ErrMessage_InputCheckErr0003", resourceCulture);
            }
        }
        
        /// <summary>
        ///   項目{0}は半角英数で入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string ErrMessage_InputCheckErr0004 {
            get {
                return ResourceManager.GetString("ErrMessage_InputCheckErr0004", resourceCulture);
            }
        }
        
        /// <summary>
        ///   項目{0}に使用可能な文字は{1}です。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string ErrMessage_InputCheckErr0005 {
            get {
                return ResourceManager.GetString("ErrMessage_InputCheckErr0005", resourceCulture);
            }
        }
        
        /// <summary>
        ///   項目{0}の入力数値を正しい順序にしてください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string ErrMessage_InputCheckErr0006 {
            get {
                return ResourceManager.GetString("ErrMessage_InputCheckErr0006", resourceCulture);
            }
        }
        
        /// <summary>
        ///   項目{0}に{1}は使用不可です。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string ErrMessage_InputCheckErr0007 {
            get {
                return ResourceManager.GetString("ErrMessage_InputCheckErr0007", resourceCulture);
            }
        }
        
        /// <summary>
        ///   動作設定 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string FormCaption_Settings {
            get {
                return ResourceManager.GetString("FormCaption_Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ヘルプファイル名のローカライズされた文字列を検索します。
        /// </summary>
        internal static string HelpFileName {
            get {
                return ResourceManager.GetString("HelpFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ移動先を指定してください。
        ///
        ///指定されていない場合、アプリケーションを終了します。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string HiVisual_TransferPatientDirectoryNoneMessageBoxMessage {
            get {
                return ResourceManager.GetString("HiVisual_TransferPatientDirectoryNoneMessageBoxMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ移動未設定エラー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string HiVisual_TransferPatientDirectoryNoneMessageBoxTitle {
            get {
                return ResourceManager.GetString("HiVisual_TransferPatientDirectoryNoneMessageBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データー自動転送先を指定してください。
        ///
        ///指定されていない場合、アプリケーションを終了します。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string HiVisual_TransferRootDirectoryNoneMessageBoxMessage {
            get {
                return ResourceManager.GetString("HiVisual_TransferRootDirectoryNoneMessageBoxMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   設定未設定エラー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string HiVisual_TransferRootDirectoryNoneMessageBoxTitle {
            get {
                return ResourceManager.GetString("HiVisual_TransferRootDirectoryNoneMessageBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap IconImg78 {
            get {
                object obj = ResourceManager.GetObject("IconImg78", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   ファイルの読み取りに失敗しました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Meesage_CupturedNotReadExceptionErr {
            get {
                return ResourceManager.GetString("Meesage_CupturedNotReadExceptionErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルの書き込みに失敗しました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Meesage_CupturedNotWriteExceptionErr {
            get {
                return ResourceManager.GetString("Meesage_CupturedNotWriteExceptionErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileSystemWatcherで例外が発生しました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Meesage_FileSystemWatcherExceptionErr {
            get {
                return ResourceManager.GetString("Meesage_FileSystemWatcherExceptionErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フォルダが存在しません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Meesage_LockDirectoryNoneExceptionErr {
            get {
                return ResourceManager.GetString("Meesage_LockDirectoryNoneExceptionErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルが存在しません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Meesage_LockFileNoneExceptionErr {
            get {
                return ResourceManager.GetString("Meesage_LockFileNoneExceptionErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ移動先が存在しません。 保存先フォルダを確認してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Meesage_TransferDirectoryNoneExceptionErr {
            get {
                return ResourceManager.GetString("Meesage_TransferDirectoryNoneExceptionErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Dataフォルダへの移動に失敗しました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Meesage_TransferExceptionErr {
            get {
                return ResourceManager.GetString("Meesage_TransferExceptionErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルをインポートしますか？
        ///
        ///※インポート中はアプリケーションが終了します。
        ///※以前の設定は復元できません。
        ///
        ///※インポート先：{0} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Message_AskImport {
            get {
                return ResourceManager.GetString("Message_AskImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動起動を現在のフォルダに変更しますか？
        ///    に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Message_AskImportDirectory {
            get {
                return ResourceManager.GetString("Message_AskImportDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   すでにアプリケーションが起動しています。
        ///
        ///アプリケーションを終了します。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Message_DoubleBoot {
            get {
                return ResourceManager.GetString("Message_DoubleBoot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   致命的なエラーが発生しました。
        ///
        ///アプリケーションを終了します。
        /// に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Message_ErrorEndApplication {
            get {
                return ResourceManager.GetString("Message_ErrorEndApplication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Settingファイルをインポートしますか？
        ///
        ///※インポート中はアプリケーションが終了します。
        ///※以前の設定は復元できません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Message_ImportSureFileSetting {
            get {
                return ResourceManager.GetString("Message_ImportSureFileSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0}件のファイルをデータフォルダに転送しました。
        /// </summary>
        internal static string Message_NoticeTransfer {
            get {
                return ResourceManager.GetString("Message_NoticeTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   新着ファイルがありません。
        /// </summary>
        internal static string Message_NoticeTransferZero {
            get {
                return ResourceManager.GetString("Message_NoticeTransferZero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   起動時のバルーン通知のローカライズされた文字列を検索します。
        /// </summary>
        internal static string Message_StartupBaloon {
            get {
                return ResourceManager.GetString("Message_StartupBaloon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現在のバージョンが最新です。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Message_UpdateCheck_CurAppHighestVersion {
            get {
                return ResourceManager.GetString("Message_UpdateCheck_CurAppHighestVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現在ご利用中のソフトウェアは、最新バージョンです。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Message_UpdateCheck_CurAppHighestVersionMessage1 {
            get {
                return ResourceManager.GetString("Message_UpdateCheck_CurAppHighestVersionMessage1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   引き続きソフトウェアを安全にご利用ください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Message_UpdateCheck_CurAppHighestVersionMessage2 {
            get {
                return ResourceManager.GetString("Message_UpdateCheck_CurAppHighestVersionMessage2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   新バージョンが利用可能です。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Message_UpdateCheck_FoundHigherVersion {
            get {
                return ResourceManager.GetString("Message_UpdateCheck_FoundHigherVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   お使いのソフトウェアは、最新バージョンではありません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Message_UpdateCheck_NewReleaseMessage1 {
            get {
                return ResourceManager.GetString("Message_UpdateCheck_NewReleaseMessage1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ダウンロードページを開きますか? に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Message_UpdateCheck_NewReleaseMessage2 {
            get {
                return ResourceManager.GetString("Message_UpdateCheck_NewReleaseMessage2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ソフトウェアバージョン情報が見つかりません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string Message_UpdateCheck_NotFoundVersionInfo {
            get {
                return ResourceManager.GetString("Message_UpdateCheck_NotFoundVersionInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   インポートの確認 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxCaption_AskImport {
            get {
                return ResourceManager.GetString("MessageBoxCaption_AskImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   インポートの確認 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxCaption_AskImportDirectory {
            get {
                return ResourceManager.GetString("MessageBoxCaption_AskImportDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ転送情報 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxCaption_NoticeTransfer {
            get {
                return ResourceManager.GetString("MessageBoxCaption_NoticeTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラー用メッセージボックスのキャプションを検索します。
        /// </summary>
        internal static string MessageBoxCaptionErr {
            get {
                return ResourceManager.GetString("MessageBoxCaptionErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   情報用メッセージボックスのキャプションを検索します。
        /// </summary>
        internal static string MessageBoxCaptionInformation {
            get {
                return ResourceManager.GetString("MessageBoxCaptionInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Title に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string ProgressMessage_Title {
            get {
                return ResourceManager.GetString("ProgressMessage_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Message に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string ProgressMessage_Transfer {
            get {
                return ResourceManager.GetString("ProgressMessage_Transfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SaveFileDialogフィルター に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string SaveFileDialogFilter_SFST {
            get {
                return ResourceManager.GetString("SaveFileDialogFilter_SFST", resourceCulture);
            }
        }
    }
}
