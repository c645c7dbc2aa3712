/*
 * Builds the list of camera photos to import, either by scanning a folder tree or from a single
 * dropped file, and describes each accepted photo for transfer. A file is kept only if all of
 * these hold: its extension is configured; its Exif description, maker and model match fixed
 * strings; it has a companion movie when it uses the first configured image extension; both Exif
 * timestamps are present; and its maker note decrypts. GetListDetail does that per-file work and
 * fills a ListDetail with paths, size, timestamps, the decoded maker note and a generated transfer
 * file name. Each ListDetail can later write XML metadata and an anonymized image copy. Items and
 * TotalBytes are shared state and are refreshed together after every add.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using Lanvifen.Equipment.Config;
using Lanvifen.Equipment.Images;                          // 12/10 Exifを取得する
using Lanvifen.Equipment.Log;
using Lanvifen.Equipment.Xml;
using SureFile.Model;
using Config = Lanvifen.Equipment.Config;
using Log = Lanvifen.Equipment.Log;


namespace SureFile.AppLogic
{
    /// <summary>
    /// 転送元ファイルの一覧
    /// </summary>
    public class ImportList
    {

        #region プロパティ

        /// <summary>
        /// Keys are the insertion order 0, 1, 2 and so on with no gaps. _GetTotalFileBytes reads
        /// Items[0] through Items[Count-1] and throws on a missing key, so entries may only be
        /// added under the next sequential index.
        /// </summary>
        public Dictionary<int, ListDetail> Items;                                // 転送元情報

        /// <summary>
        /// Sum of FileBytes over all Items, recomputed from scratch after each add rather than
        /// updated incrementally.
        /// </summary>
        public long TotalBytes { get; private set; }                             // 処理対象ファイルバイト

        /// <summary>
        /// Set only by SetTargetFile. It is reset to false at the start of each call and becomes
        /// true when a file passed the extension check but held no Exif block.
        /// </summary>
        public bool IsBreakFile { get; private set; } = false;                   // マジックナンバー不正

        #endregion


        public ImportList()
        {

            this.Items = new Dictionary<int, ListDetail>();
        }

        #region 転送元情報をセットする

        /// <summary>
        /// 転送元情報をセットする
        /// </summary>
        /// <param name="baseDir"></param>
        /// <returns></returns>
        public int SetTargetFilesInDirectory(string baseDir)
        {
            // Walks baseDir and every readable subfolder (one it may not read is logged and
            // skipped) and adds each qualifying photo, returning Items.Count. A file needs a
            // configured extension, and it must either sit under the import folder or have no
            // hidden attribute on itself or any parent folder. Because the condition uses ||,
            // import-folder files skip the hidden check entirely. Any exception returns 0, but
            // entries added before the failure stay in Items and TotalBytes is then not
            // recomputed.
            try
            {
                ListDetail detail = null;
                // Keys start at 0, so Items must be empty on entry. An existing key 0 makes Add
                // throw, and the catch then returns 0.
                int index = 0;

                // 処理対象ディレクトリの存在チェック
                if (!Directory.Exists(baseDir)) return (0);


                // ディレクトリ配下のファイル取得（再帰的）
                foreach (var fileFullPath in _GetFilesInDirectory(baseDir))
                {
                    // 拡張子取得（拡張子にドット(.)が入らないように置換え）
                    string ext = Path.GetExtension(fileFullPath).Replace(".", "");
                    // The extension is stripped of its dot and lowercased, so "IMG.JPG" matches
                    // only if the configured list holds lowercase "jpg".
                    if (Config.CurrentConfig.ImageFileExt.Contains(ext.ToLower()))
                    {

                        // インポートディレクトリ以下のファイルは処理対象
                        if (Path.GetDirectoryName(fileFullPath).Contains(Config.CurrentConfig.DefaultImpDirectory) || _IsHiddenAttribute(fileFullPath) == false)
                        {
                            // 対象ファイルの詳細情報をItemsに加える（条件を満たしていない場合はnull）
                            if ((detail = GetListDetail(fileFullPath)) != null) Items.Add(index++, detail);
                        }
                    }
                }

                // バイト数
                TotalBytes = _GetTotalFileBytes();

                // 処理対象ファイル件数（フォルダ単位で取得する場合は、Itemsの数で件数カウント）
                return Items.Count;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// ディレクトリ配下のファイルを再帰的に取得する（読み込めないフォルダはログに残して飛ばす）
        /// </summary>
        private static List<string> _GetFilesInDirectory(string dir)
        {
            var files = new List<string>();
            try
            {
                files.AddRange(Directory.GetFiles(dir));
                foreach (var subDir in Directory.GetDirectories(dir))
                {
                    files.AddRange(_GetFilesInDirectory(subDir));
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                LogWriter.WriteErr(string.Format("フォルダを読み込めません。({0}) {1}", dir, ex.Message));
            }
            return files;
        }

        public int SetTargetFile(string filePath)
        {

            // Handles one file, such as a dropped one, and appends it to whatever Items already
            // holds. It returns the new count, or 0 when the file is missing, hidden outside the
            // import folder, rejected, or an exception occurs. Unlike the folder scan, it tests
            // Exif presence itself so it can raise IsBreakFile.
            try
            {
                IsBreakFile = false;
                ListDetail detail = null;

                // The new key continues the 0-based sequence, so _GetTotalFileBytes can still walk
                // 0 to Count-1.
                int index = this.Items.Count;

                bool isSet = false;

                // ファイルの存在チェック
                if (File.Exists(filePath) == false) return (0);

                // インポートディレクトリ以下のファイル以外で、Hiddenが指定されている場合は処理対象外
                if (Path.GetDirectoryName(filePath).Contains(Config.CurrentConfig.DefaultImpDirectory) == false && _IsHiddenAttribute(filePath)) return (0);

                // 拡張子チェック
                if (_IsTargetExt(Path.GetExtension(filePath)))
                {

                    // 1217 マジックナンバーチェック
                    var exif = new ExifInfo(filePath);
                    // A file with a matching extension but no Exif block is flagged and not added,
                    // then falls through to the trash move below.
                    if (exif.HasExif == false)
                    {
                        IsBreakFile = true;
                    }
                    else
                    {
                        // 単一ファイルの情報をセットする
                        if ((detail = GetListDetail(filePath)) != null)
                        {
                            this.Items.Add(index, detail);
                            isSet = true;
                        }

                        // バイト数
                        this.TotalBytes = _GetTotalFileBytes();
                    }
                }

                // Every file that reached this point without being added is moved out of the
                // import folder to the trash by the configured helper. This covers a wrong
                // extension, no Exif, or rejection by GetListDetail. The result is 0 even when
                // Items holds earlier entries. The early returns for a missing or hidden file
                // above move nothing.
                if (isSet == false)
                {
                    // インポートフォルダからごみ箱に移動する
                    Config.CurrentConfig.MoveImageInImportToTrush(filePath);
                    // 移動対象外でゴミ箱に移動したファイルは、取込件数に含めない
                    return 0;
                }

                // 処理対象ファイル件数（ハンドルドロップで取得する場合は処理要件で取込件数を変更する可能性があるため、条件を満たした数を返す）
                return Items.Count;
            }
            catch
            {
                return 0;
            }
        }

        // 転送対象拡張子かを判定
        bool _IsTargetExt(string self)
        {
            // Trim('.') removes the dot that Path.GetExtension keeps, so ".JPG" becomes "jpg"
            // before the exact array lookup.
            if (Array.IndexOf(Config.CurrentConfig.ImageFileExt, self.Trim('.').ToLower()) == -1)
            {
                return(false);
            }
            return(true);
        }

        // フォルダまたは親も含むHidden属性か？
        bool _IsHiddenAttribute(string path)
        {

            // ディレクトリ情報取得
            var info = new DirectoryInfo(path);

            // ルートフォルダの場合は除外（Telyの場合に写真単体ファイルが隠しファイル扱い）
            if (info.FullName == Path.GetPathRoot(path))
            {
                // The recursion climbs from the path to its drive root, and reaching the root ends
                // it with false. Only the item itself or a folder below the root can therefore
                // make the result true.
                return false;
            }

            // 属性に隠し属性が含まれているか
            if ((info.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
            {
                // A hidden item under the import folder is sent to the recycle bin, with the
                // shell's dialogs, before true is reported. DirectoryInfo reads attributes of
                // files as well, so the Directory flag chooses between the folder and file delete
                // calls.
                if (path.Contains(Config.CurrentConfig.DefaultImpDirectory))
                {
                    // インポートフォルダから移動した場合（隠し属性になる）は、完全に削除する
                    if ((info.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        // ディレクトリの場合
                        Microsoft.VisualBasic.FileIO.FileSystem.DeleteDirectory(path, Microsoft.VisualBasic.FileIO.UIOption.AllDialogs, Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin);
                    }
                    else
                    {
                        // ファイルの場合
                        Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(path, Microsoft.VisualBasic.FileIO.UIOption.AllDialogs, Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin);
                    }

                    // ファイル：拡張子はAutoID画像"jpg"に限定、存在チェック
                    if (Path.GetExtension(path).Trim('.').ToLower().Equals(Config.CurrentConfig.ImageFileExt[0]))
                    {
                        // When the recycled item has the first configured image extension, files
                        // with the same base name and each configured movie extension are recycled
                        // too.
                        string movieFileRemoveTmp = string.Empty;
                        foreach (var item in Config.CurrentConfig.MovieFileExt)
                        {
                            movieFileRemoveTmp = Path.ChangeExtension(path, item);
                            // 動画ファイルの存在チェック
                            if (File.Exists(movieFileRemoveTmp))  
                            {
                                // 動画ファイルをごみ箱に移動
                                Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(movieFileRemoveTmp, Microsoft.VisualBasic.FileIO.UIOption.AllDialogs, Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin);
                            }
                        }
                    }
                }
                // True is reported for any hidden item, whether or not something was deleted.
                return true;
            }
            else
            {
                // 親のディレクトリを確認
                var parentPath = Directory.GetParent(path);
                // For a visible item the parent is checked next. For example, C:\a\b\x.jpg goes to
                // C:\a\b, then C:\a, then C:\, where the root check returns false.
                return _IsHiddenAttribute(parentPath.FullName);
            }
        }

        #endregion


        #region 詳細情報を取得する
        /// <summary>
        /// 詳細情報を取得する
        /// 条件外の場合はnullを返す
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static ListDetail GetListDetail(string filePath)
        {
            // Returns null for every rejection and for any exception. The checks run in a fixed
            // order: Exif and model match, companion movie, DateTimeOriginal, DateTime, key
            // derivation and maker note decode. Only then are the fields filled. The order matters
            // because the name builder reads values set by the earlier steps.
            try
            {
                // リスト詳細を初期化
                ListDetail listDetail = null;

                // Exif情報取得
                var exif = new ExifInfo(filePath);

                // 0617 暗号化データが混入している場合の対応
                byte[] makerKey = null;
                // Both stay null until GetAESDecInfo fills them through ref.
                byte[] makerIv = null;

                DateTime? exifOriginalDate = null;
                DateTime? writeDate = null;

                // Exif情報が含まれている場合
                if (exif.HasExif && ImportList.IsTargetExif(exif))
                {
                    // リスト詳細インスタンス
                    listDetail = new ListDetail();

                    // IsExistMovie also writes the found movie path into listDetail, which is why
                    // the detail is created before this call and passed by ref.
                    if (ImportList.IsExistMovie(filePath, ref listDetail) == false)
                    {
                        // AutoIDに動画ファイルが見つからない場合
                        return(null);
                    }

                    // Exif撮影情報タグ：36867［オリジナルデータ生成日時 (DateTimeOriginal)］取得（撮影日時）
                    exifOriginalDate = exif.GetValueByDateTime(36867);
                    // A missing DateTimeOriginal rejects the photo, because the transfer file name
                    // is built from it.
                    if (exifOriginalDate.HasValue == false) return (null);

                    // Exifファイル情報タグ：306［ファイル更新日時 (DateTime)］取得（ファイル更新日時）
                    writeDate = exif.GetValueByDateTime(306);
                    if (writeDate.HasValue == false) return (null);

                    // Exifタグ：37500［メーカーノート (MakerNote)］を複合化したものを取得
                    if (GetAESDecInfo(exif, ref makerKey, ref makerIv) == false)
                    {
                        // エラーの場合は処理をスキップ
                        return (null);
                    }
                    // Decode fills the MakerNote fields, such as patient ID, birthday and the mode
                    // codes, that the naming and the IsTransfer rule below depend on.
                    if (listDetail.MakerNote.Decode(exif, makerKey, makerIv) == false)
                    {
                        // エラーの場合は処理をスキップ
                        return (null);
                    }

                    // ファイル時情報
                    var fileInfo = new FileInfo(filePath);

                    listDetail.SrcPath = filePath;
                    listDetail.FileBytes = fileInfo.Length;
                    listDetail.ExifOriginalDateTime = exifOriginalDate;
                    listDetail.ExifFileUpdateDateTime = writeDate;
                    listDetail.ExifInfo = exif;
                    // This must follow the SrcPath, ExifOriginalDateTime and MakerNote
                    // assignments, since CreateTransferOriginalFileName reads all three.
                    listDetail.TransferOriginalFileNm = ImportList.CreateTransferOriginalFileName(listDetail);
                    // 1217 個別設定：ID未入力データのリスト除外
                    listDetail.IsTransfer = (Config.CurrentConfig.IsNotTransNoIDPic &&
                        listDetail.MakerNote.PatientId == string.Empty) ? false : true;

                    // A photo with an empty patient ID is still returned when the config flag is
                    // set. It is only marked IsTransfer = false, not dropped from the list.
                    return listDetail;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                // Any exception, such as an unreadable file or a failing Exif read, is treated
                // like a rejection.
                return null;
            }
        }

        // Exif情報に"Shofu"と"EyeSpecial"が含まれているか
        public static bool IsTargetExif(ExifInfo exif)
        {
            try
            {
                // Tags 270, 271 and 272 are the standard Exif ImageDescription, Make and Model.
                // Each value is trimmed and compared exactly and case-sensitively, and the model
                // must equal one of five accepted strings. A read that throws is caught and gives
                // false.
                return exif.GetValueByString(270).Trim() == "SHOFU DENTAL DIGITAL CAMERA" &&
                    exif.GetValueByString(271).Trim() == "SHOFU INC." &&
                        (exif.GetValueByString(272).Trim() == "EyeSpecial C-II"
                            || exif.GetValueByString(272).Trim() == "EyeSpecial C-III"
                            || exif.GetValueByString(272).Trim() == "EyeSpecial C-IV"
                            || exif.GetValueByString(272).Trim() == "EyeSpecial C-V"
                            || exif.GetValueByString(272).Trim() == "EyeSpecial C-VI");
            }
            catch
            {
                return(false);
            }
        }

        // 転送先オリジナルファイル名の生成
        public static string CreateTransferOriginalFileName(ListDetail listDetail)
        {

            // リスト詳細情報の撮影時間
            DateTime orgDateTime = listDetail.ExifOriginalDateTime.Value;
            // 戻り値
            string newFileName = string.Empty;
            // 患者生年月日
            string patientBriths = string.Empty;
            // \を除く
            string strDate = orgDateTime.ToString(Config.CurrentConfig.TransferFileNmFormat);
            // ExifOriginalDateTime.Value throws when it is null, so the caller must set it first,
            // as GetListDetail does.
            string strExt = string.Empty;

            // TransferFileNm selects the naming scheme. Scheme 1 starts from the shooting time as
            // "yyyy-MM-dd HHmmss" and appends, when non-empty, "_" plus the mode, "-" plus the
            // custom mode, "_" plus the mirror type, and "_D" when DrawingFlg is "01".
            // Path.ChangeExtension then appends the source extension, because the date text has no
            // dot. For example, mode Std, custom C1, mirror FLP and a drawing give "yyyy-MM-dd
            // HHmmss_Std-C1_FLP_D" plus the source extension.
            if (Config.CurrentConfig.TransferFileNm == 1)
            {
                // 撮影モード
                var shootingMode = GetRecordingMode(listDetail);
                if (shootingMode.Length > 0)
                {
                    strDate += "_" + shootingMode;
                }

                //カスタムモード
                var customMode = GetCustomMode(listDetail);
                if (customMode.Length > 0) strDate += "-" + customMode;

                // 鏡？
                var mirrorImageType = GetMirrorImageType(listDetail);
                {   // 正像&&意味なし
                    if (mirrorImageType.Length > 0)
                        strDate += "_" + mirrorImageType;
                }

                if (listDetail.MakerNote.DrawingFlg == "01")
                {
                    strDate += "_" + "D";
                }

                // 拡張子を設定する
                strExt = Path.GetExtension(listDetail.SrcPath);

                // 戻り値=日時・撮影モード・カスタムモード
                newFileName = Path.ChangeExtension(strDate, strExt);
            }
            else if (Config.CurrentConfig.TransferFileNm == 2)
            {
                // Scheme 2 uses "99999999" when the birthday is blank. For example, ID "123" with
                // no birthday gives "XC_123_99999999_yyyyMMddHHmmss" followed by the source
                // extension, dot included.
                patientBriths = listDetail.MakerNote.PatientBirthday.Trim() == string.Empty ? "99999999" : listDetail.MakerNote.PatientBirthday.Trim();
                var date = orgDateTime.ToString("yyyyMMddHHmmss");
                newFileName = string.Format("XC_{0}_{1}_{2}{3}", listDetail.MakerNote.PatientId, patientBriths, date, Path.GetExtension(listDetail.SrcPath));
            }
            else if (Config.CurrentConfig.TransferFileNm == 3)
            {
                // Scheme 3 adds milliseconds, "fff", to the timestamp and puts the patient ID
                // first with no prefix.
                var date = orgDateTime.ToString("yyyyMMddHHmmssfff");
                newFileName = string.Format("{0}_{1}{2}", listDetail.MakerNote.PatientId, date, Path.GetExtension(listDetail.SrcPath));
            }
            else
            {
                // Any other setting is logged, and an empty string comes back as the transfer
                // name.
                Log.LogWriter.WriteErr("CreateTransferOriginalFileName：オプションに想定外の値が設定されています。TransferFileNm：" + Config.CurrentConfig.TransferFileNm.ToString());
            }
            return newFileName;
        }

        // 撮影モード取得
        public static string GetRecordingMode(ListDetail listDetail)
        {
            // 戻り値
            var strShootingMode = string.Empty;

            // 1バイト目の値をもとに、メジャーバージョンが0～3 か4 以降かを判断する
            if (listDetail.MakerNote.MajorVersion <= 3)
            {
                // The same code means different modes depending on MajorVersion. For example, "01"
                // is Face for versions 0–3 but Srg for 4 and later, and "03" is Srg versus Face.
                // Auto switching and unknown codes return "", so the name builder adds no mode
                // suffix.
                switch (listDetail.MakerNote.ShootingMode)
                {
                    case "01":
                        // 顔
                        strShootingMode = "Face";
                        break;
                    case "02":
                        // 標準
                        strShootingMode = "Std";
                        break;
                    case "03":
                        // 歯列
                        strShootingMode = "Srg";
                        break;
                    case "04":
                        // 鏡面
                        strShootingMode = "Mirr";
                        break;
                    case "05":
                        // 肉眼
                        strShootingMode = "LowG";
                        break;
                    case "06":
                        // ｗｈｉｔｅ
                        strShootingMode = "Whit";
                        break;
                    case "07":
                        // 自動切り替え
                        // 2014/02/25：自動切り替えは顔と模型
                        strShootingMode = "";
                        break;
                    case "08":
                        // 単独孤立歯
                        strShootingMode = "Isol";
                        break;
                    case "09":
                        // Tマッチ
                        strShootingMode = "Tmac";
                        break;
                    case "FE":
                        // 患者ＩＤ
                        strShootingMode = "ID";
                        break;
                    case "FF":
                        // 氏名
                        strShootingMode = "Name";
                        break;
                    default:
                        strShootingMode = "";
                        break;
                }
            }
            else
            {
                // The version 4 and later table adds "08" for movie mode and moves auto switching
                // to "0D".
                switch (listDetail.MakerNote.ShootingMode)
                {
                    case "00":
                        // 標準
                        strShootingMode = "Std";
                        break;
                    case "01":
                        // 歯列
                        strShootingMode = "Srg";
                        break;
                    case "02":
                        // 鏡面
                        strShootingMode = "Mirr";
                        break;
                    case "03":
                        // 顔
                        strShootingMode = "Face";
                        break;
                    case "04":
                        // 肉眼
                        strShootingMode = "LowG";
                        break;
                    case "05":
                        // white
                        strShootingMode = "Whit";
                        break;
                    case "06":
                        // Tマッチ
                        strShootingMode = "Tmac";
                        break;
                    case "07":
                        // 単独孤立歯
                        strShootingMode = "Isol";
                        break;
                    case "08":
                        // 動画
                        strShootingMode = "Mov";
                        break;
                    case "0D":
                        // 自動切り替え
                        // 2014/02/25：自動切り替えは顔と模型
                        strShootingMode = "";
                        break;
                    case "FE":
                        // 患者ＩＤ
                        strShootingMode = "ID";
                        break;
                    case "FF":
                        // 氏名
                        strShootingMode = "Name";
                        break;
                    default:
                        strShootingMode = "";
                        break;
                }
            }
            return strShootingMode;
        }

        // 鏡像？
        public static string GetMirrorImageType(ListDetail listDetail)
        {
            // 戻り値
            var strMirrorImageType = string.Empty;

            // Vertical and horizontal flips, "01" and "02", both map to "FLP", so the file name
            // does not tell them apart. "00" and unknown codes give "" and no suffix.
            switch (listDetail.MakerNote.MirrorImageType)
            {
                case "00":
                    // 正像（鏡面以外はなし）
                    strMirrorImageType = "";
                    break;
                case "01":
                    // 垂直反転
                    strMirrorImageType = "FLP";
                    break;
                case "02":
                    // 水平反転
                    strMirrorImageType = "FLP";
                    break;
                case "03":
                    // 色覚反転
                    strMirrorImageType = "COL";
                    break;
                case "04":
                    // 白黒反転
                    strMirrorImageType = "BW";
                    break;
                default:
                    strMirrorImageType = "";
                    break;
            }
            return strMirrorImageType;
        }

        // カスタムモード？
        public static string GetCustomMode(ListDetail listDetail)
        {
            // 戻り値
            var strCustomMode = string.Empty;

            // Codes "01" to "03" map to C1–C3, which the name builder appends after the shooting
            // mode with "-". Anything else adds nothing.
            switch (listDetail.MakerNote.CustomMode)
            {
                case "00":
                    // アウト（カスタムモード以外はなにもしない）
                    strCustomMode = "";
                    break;
                case "01":
                    // カスタム領域①
                    strCustomMode = "C1";
                    break;
                case "02":
                    // カスタム領域②
                    strCustomMode = "C2";
                    break;
                case "03":
                    // カスタム領域③
                    strCustomMode = "C3";
                    break;
                default:
                    strCustomMode = "";                            // 想定外（なにもしない）
                    break;
            }
            return strCustomMode;
        }

        #endregion


        #region 全ファイルバイト数を取得する

        /// <summary>
        /// 全ファイルサイズを取得する
        /// </summary>
        /// <returns></returns>
        long _GetTotalFileBytes()
        {
            long total = 0;

            // Indexes Items by key, so it relies on keys being exactly 0 to Count-1. The long
            // accumulator allows totals beyond the int range.
            for(int i = 0; i < Items.Count; i++)
            {
                total += Items[i].FileBytes;
            }
            return total;
        }

        #endregion


        #region AutoIDデーターの動画ファイルが存在するのか？
        /// <summary>
        /// Only images with the first configured image extension need a movie. Any other image
        /// returns true and leaves SrcMoviePath empty.
        /// </summary>
        public static bool IsExistMovie(string filePath, ref ListDetail detail)
        {
            // 拡張子はAutoID画像"jpg"に限定
            if(!Path.GetExtension(filePath).Trim('.').ToLower().Equals(Config.CurrentConfig.ImageFileExt[0])) return true;

            // 動画ファイル名（フルパス）
            // マイドキュメント/シロクX（旧イービステレネクス）/JpgData/YYYYMMDD/Movie

            string srcMoviePath = string.Empty;
            // Movie extensions are tried in configured order, and the first existing file with the
            // same folder and base name wins and is stored in detail. For example, D:\p\a.jpg is
            // tested as D:\p\a with each movie extension in turn. No match rejects the photo.
            foreach (var item in Config.CurrentConfig.MovieFileExt)
            {

                srcMoviePath = Path.ChangeExtension(filePath, item);
                // 存在チェック
                if (File.Exists(srcMoviePath))
                {
                    detail.SrcMoviePath = srcMoviePath;
                    return true;
                }
            }
            return false;
        }
        #endregion


        #region 暗号複合化メソッド
        /// <summary>
        /// AES暗号複合化に必要になるDecryptionKey、InitializeVector
        /// データがない場合（0x0はあり）はEmpty
        /// </summary>
        /// <param name="exif"></param>
        /// <param name="key"></param>
        /// <param name="iv"></param>
        /// <returns></returns>
        public static bool GetAESDecInfo(ExifInfo exif, ref byte[] key, ref byte[] iv)
        {
            // Builds a 16-byte AES-128 key from two sources. The first 8 bytes come from maker
            // note bytes 2–9. The next 8 come from the raw DateTimeOriginal value, tag 36867,
            // which the Exif standard stores as "YYYY:MM:DD HH:MM:SS". Indexes 2,3,5,6,8,9,11,12
            // therefore skip the ':' and ' ' separators and take the last two year digits, the
            // month, the day and the hour.
            try
            {
                // header情報のみのバイナリ情報
                byte[] makerHeaderBinary = exif.GetValueByByte(36867);
                // 40バイトの複合化イメージ
                byte[] makerNote = exif.GetValueByByte(37500);

                // AES 128Bit複合化キー
                key = new byte[16];

                // AES複合化キー作成 0x00000002から
                key[0] = makerNote[2];
                key[1] = makerNote[3];
                key[2] = makerNote[4];
                key[3] = makerNote[5];
                key[4] = makerNote[6];
                key[5] = makerNote[7];
                key[6] = makerNote[8];
                key[7] = makerNote[9];
                key[8] = makerHeaderBinary[2];
                key[9] = makerHeaderBinary[3];
                key[10] = makerHeaderBinary[5];
                key[11] = makerHeaderBinary[6];
                key[12] = makerHeaderBinary[8];
                key[13] = makerHeaderBinary[9];
                key[14] = makerHeaderBinary[11];
                key[15] = makerHeaderBinary[12];

                // AES 128Bit初期化ベクトル
                iv = new byte[16];

                return (true);
            }
            catch
            {
                // A missing tag, or a value too short for these indexes, throws here and is
                // reported as false, so GetListDetail drops the photo.
                return (false);
            }
        }
        #endregion


        #region 一時にItemsに加えたデーターの構造
        /// <summary>
        /// 一時にItemsに加えたデーターの構造
        /// </summary>
        public class ListDetail
        {

            /// <summary>転送対象なのか判定する</summary>
            public bool IsTransfer;

            /// <summary>Src(元)ファイル名</summary>
            public string SrcPath = string.Empty;                              // src(元)オリジナルファイルフルパス名

            /// <summary>Dst(転送先)ファイル名</summary>
            public string DstPath = string.Empty;                              // dst(転送先)オリジナルファイルフルパス名

            /// <summary>
            /// Filled by IsExistMovie and stays empty for images that need no movie. The
            /// destination paths below also start empty and must be assigned before WriteBMP runs.
            /// </summary>
            public string SrcMoviePath = string.Empty;                         // src(元)Movieファイルフルパス名

            public string DstMoviePath = string.Empty;                         // dst(転送先)Movieファイルフルパス名

            /// <summary>Originalファイル名</summary>
            public string TransferOriginalFileNm = string.Empty;

            /// <summary>ファイルのバイト数</summary>
            public long FileBytes;                                             // ファイルの全体ファイルバイト数

            /// <summary>撮影開始時間</summary>
            public DateTime? ExifOriginalDateTime;

            /// <summary>ファイルの更新時間</summary>
            public DateTime? ExifFileUpdateDateTime;

            /// <summary>Exifクラスのインスタンス</summary>
            public ExifInfo ExifInfo;                                          // EXIF情報

            /// <summary>撮影者情報インスタンス</summary>
            public MakerNoteDetail MakerNote = new MakerNoteDetail();          // Makernote

            /// <summary>
            /// XMLファイルを作成する
            /// </summary>
            /// <returns></returns>
            public bool WriteXML(string xmlFilePath, bool isHidden)
            {
                // Never overwrites. An existing file returns false, just like a serialization
                // failure, so false alone does not tell a skip from an error. The C2 model is
                // built from the decoded MakerNote.
                try
                {
                    if (File.Exists(xmlFilePath))
                    {
                        // XMLファイルが既にある場合はスキップ
                        return (false);
                    }
                    // C2
                    SureFile.Model.EyeSpecialC2 dataSet = new SureFile.Model.EyeSpecialC2();
                    dataSet.SetData(MakerNote);
                    if (new Serializer().SerializeToXmlFile<EyeSpecialC2>(dataSet, xmlFilePath) == false)
                    {
                        return (false);
                    }
                    // The hidden flag is applied only after the file has been written, and OR-ing
                    // keeps the attributes already set.
                    if (isHidden)
                    {
                        System.IO.FileInfo fi = new System.IO.FileInfo(xmlFilePath);
                        fi.Attributes |= System.IO.FileAttributes.Hidden;
                    }
                    return (true);
                }
                catch
                {
                    return (false);
                }
            }

            /// <summary>
            /// XMLファイルを作成する
            /// </summary>
            /// <returns></returns>
            public bool WriteXML_C4(string xmlFilePath, bool isHidden)
            {
                // Same flow as WriteXML, but serializes the C4 model from the same MakerNote.
                try
                {
                    if (File.Exists(xmlFilePath))
                    {
                        // XMLファイルが既にある場合はスキップ
                        return (false);
                    }
                    // C4
                    SureFile.Model.EyeSpecialC4 dataSet = new SureFile.Model.EyeSpecialC4();
                    dataSet.SetData(MakerNote);
                    if (new Serializer().SerializeToXmlFile<EyeSpecialC4>(dataSet, xmlFilePath) == false)
                    {
                        return (false);
                    }
                    if (isHidden)
                    {
                        System.IO.FileInfo fi = new System.IO.FileInfo(xmlFilePath);
                        fi.Attributes |= System.IO.FileAttributes.Hidden;
                    }
                    return (true);
                }
                catch
                {
                    return (false);
                }
            }

            /// <summary>
            /// BMPを作成する
            /// </summary>
            public bool WriteBMP()
            {
                // 画像を表示するクラス
                Bitmap bmp = null;

                // Re-saves the source image with an anonymized maker note. The steps run in order:
                // load the bitmap, remember the last-write time, replace tag 37500 in ExifInfo
                // with the anonymized bytes, copy that property onto the bitmap, and save to
                // DstPath. Finally the remembered time is written onto the copy so both files
                // share it.
                try
                {

                    // GDI+ keeps the source file open while bmp is alive, so DstPath must differ
                    // from SrcPath. The lock is released by the Dispose in finally.
                    bmp = new Bitmap(SrcPath);

                    // 転送元ファイルを読むとファイルの更新日時が変更されてしまう為、一時変数に格納
                    System.DateTime updateDate = File.GetLastWriteTime(SrcPath);
                    Log.LogWriter.WriteDebug(string.Format("転送元ファイルの匿名化前の更新日時を保持: {0}", updateDate));

                    // 0x927cに匿名化したバイナリをぶち込む
                    if (this.ExifInfo.SetValueByByte(37500, MakerNote.GetMakerNoteByAnonymize()) == false) return false;

                    // バイナリをプロパティに格納
                    bmp.SetPropertyItem(this.ExifInfo.GetValueByProperty(37500));

                    // Dstフォルダに出力
                    bmp.Save(this.DstPath);

                    // 保持していた更新日時を上書く
                    File.SetLastWriteTime(DstPath, updateDate);
                    // Reads the time back from the destination, so the log shows what was actually
                    // stored.
                    Log.LogWriter.WriteDebug(string.Format("保持していた更新日時を、転送先のファイルの更新日時に上書きました: {0}", File.GetLastWriteTime(DstPath)));

                    return (true);
                }
                catch
                {
                    // Any failure returns false, including a load, property or save error.
                    return (false);
                }
                finally
                {
                    // Runs on every path, so the source file is released even after a failed save.
                    if (bmp != null) bmp.Dispose();
                }

            }
        }
        #endregion
    }
}
