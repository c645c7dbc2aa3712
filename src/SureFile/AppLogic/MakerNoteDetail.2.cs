/*
 * Reads the maker-note bytes from EXIF tag 0x927C, decrypts the encrypted part, and splits it into
 * public string fields for settings, patient and photographer data. Decode stores the raw bytes in
 * MakerNotes and parses the plain header with _GetUnEncryptInfo. It then stops on the
 * encryption-type codes "FF" and "01". Otherwise it picks a layout by major version, decrypts
 * 16-byte blocks into Notes with _DecriptMakerNote, and fills fields through GetByByte and
 * GetByString, which both read Notes. The getters that pick a patient ID or name only read fields
 * Decode filled, so Decode must run first; before that they return initial values, empty strings
 * or null. GetMakerNoteByAnonymize returns a copy of the raw bytes with personal regions
 * overwritten and byte 10 set to 0xFF.
 */
namespace SureFile.AppLogic
{
    using System;

    /// <summary>
    /// メーカーノート画像属性情報クラス
    /// </summary>
    public class MakerNoteDetail
    {
        #region プロパティ

        /// <summary>
        /// メーカーノートがデコード済であるか取得します。
        /// </summary>
        public bool IsDecoded { get; private set; }

        #endregion プロパティ

        #region メーカーノート情報フィールド

        // ファイルバージョン情報
        public int MajorVersion = 0;
        /// <summary>
        /// Set from byte 1 of the raw maker note by _GetUnEncryptInfo; the catch in Decode resets
        /// it, along with MajorVersion, to 0.
        /// </summary>
        public int MinorVersion = 0;
        /// <summary>
        /// Bytes 2 to 9 of the raw maker note decoded as ASCII, so always eight characters when
        /// parsing succeeds; no NUL or space trimming is applied.
        /// </summary>
        public string SerialNo = string.Empty;
        public string SerialNoStr = string.Empty;
        /// <summary>
        /// Byte 10 of the raw maker note as two uppercase hex digits. Decode stops on "FF" and
        /// "01", and _Anonymize writes 0xFF at byte 10, so an anonymized copy reads back as "FF".
        /// </summary>
        public string EncryptType = string.Empty;

        // 機器情報
        public string CameraOwner = string.Empty;
        /// <summary>
        /// Filled only for major versions 4 and 5, from raw byte 31 as hex; a zero byte gives an
        /// empty string rather than "00".
        /// </summary>
        public string CameraIdentChar = string.Empty;
        /// <summary>
        /// Raw bytes 32 to 35 as ASCII for versions 4 and 5, kept untrimmed; other versions set it
        /// empty.
        /// </summary>
        public string Timezone = string.Empty;
        /// <summary>
        /// Raw byte 36 as two hex digits for versions 4 and 5; other versions set it empty.
        /// </summary>
        public string SummerTime = string.Empty;

        // 撮影情報
        public string CustomMode = string.Empty;
        /// <summary>
        /// Single-byte settings from here on hold the decoded byte as two uppercase hex digits, so
        /// 0x1F becomes "1F" and 0x05 becomes "05".
        /// </summary>
        public string Magnification = string.Empty;
        /// <summary>
        /// Starts as "00" rather than empty, so before any decode it reads as "00"; a failing
        /// Decode sets it to an empty string instead.
        /// </summary>
        public string ShootingMode = "00";
        public string FlashMode = string.Empty;
        public string BrightnessCorrection = string.Empty;
        public string LED_LightMode = string.Empty;
        public string LED_Brightness = string.Empty;

        // 詳細情報
        public string FocusMode = string.Empty;
        public string AF_FrameX = string.Empty;
        public string AF_FrameY = string.Empty;
        public string ColorMode_Hue = string.Empty;
        public string ColorMode_Chroma = string.Empty;
        public string Contrast = string.Empty;
        public string Sharpness = string.Empty;
        public string Dialing = string.Empty;

        // 付属情報
        public string AutoTrimming = string.Empty;
        public string RecordingDirection = string.Empty;
        public string MirrorImageType = string.Empty;
        public string ImageSize = string.Empty;
        public string ImageQuality = string.Empty;

        // ドロー情報
        public string DrawingFlg = "0";
        /// <summary>
        /// Read from decoded byte 151 only for versions 4 and 5. DrawingFlg starts as the
        /// one-character "0", while Decode always writes two hex digits, such as "00".
        /// </summary>
        public string DrawingFlg2 = string.Empty;

        // 実撮影倍率項目
        public string ActualRecMagNumerator = string.Empty;
        /// <summary>
        /// Numerator and denominator use decimal "D2" formatting, not hex: byte 0x0A becomes "10",
        /// and byte 5 becomes "05".
        /// </summary>
        public string ActualRecMagDenominator = string.Empty;

        // 合計撮影枚数
        public string TotalCount = string.Empty;

        // 被写体との距離
        public string WorkingDistance = string.Empty;

        // 患者情報
        public string PatientId = string.Empty;
        /// <summary>
        /// PatientId and PatientNm come from different offsets by version: 300..319 and 320..439
        /// for versions 2 and 3, and 2576..2595 and 2596..2715 for versions 4 and 5.
        /// </summary>
        public string PatientNm = string.Empty;

        // 患者情報種別１～５、ID QR⇔氏名QR
        public string PatientNameOrder = string.Empty;
        /// <summary>
        /// These five flags and PatientNameOrder come from decoded bytes 1024..1029 in versions 3
        /// to 5 only. PatientNameOrder picks the name layout in _SortPatientName, and "FF" marks an
        /// unset name.
        /// </summary>
        public string PatientInfoFlg1 = string.Empty;
        public string PatientInfoFlg2 = string.Empty;
        public string PatientInfoFlg3 = string.Empty;
        public string PatientInfoFlg4 = string.Empty;
        public string PatientInfoFlg5 = string.Empty;

        // 患者情報ID QR
        public string QR_PatientId = string.Empty;

        // 患者情報氏名QR
        public string QR_PatientNameAlphabet = string.Empty;
        /// <summary>
        /// In versions 4 and 5 this is left untouched when PatientNameOrder is "FF". It then keeps
        /// its initial empty value or whatever an earlier Decode on the same instance stored.
        /// </summary>
        public string QR_PatientNameIdeograph = string.Empty;
        public string QR_PatientNamePhonetic = string.Empty;
        public string PatientGender = string.Empty;
        public string PatientBirthday = string.Empty;
        /// <summary>
        /// The four bytes 1519..1522 are stored twice: here as one UTF-8 string, and in the next
        /// four fields as the hex of each byte.
        /// </summary>
        public string PatientAgeQR = string.Empty;
        public string PatientAgeDays = string.Empty;
        public string PatientAgeWeeks = string.Empty;
        public string PatientAgeMonths = string.Empty;
        public string PatientAgeYears = string.Empty;
        public string QR_Dt = string.Empty;
        /// <summary>
        /// Bytes 1531..1539 are likewise stored twice: as one UTF-8 string here, and as nine
        /// per-byte hex values in QR_Reserve1..QR_Reserve9.
        /// </summary>
        public string QR_Reserve = string.Empty;
        public string QR_Reserve1 = string.Empty;
        public string QR_Reserve2 = string.Empty;
        public string QR_Reserve3 = string.Empty;
        public string QR_Reserve4 = string.Empty;
        public string QR_Reserve5 = string.Empty;
        public string QR_Reserve6 = string.Empty;
        public string QR_Reserve7 = string.Empty;
        public string QR_Reserve8 = string.Empty;
        public string QR_Reserve9 = string.Empty;

        // 撮影者情報
        public string PhotographerNameOrder = string.Empty;
        /// <summary>
        /// Photographer flags, IDs, names and job category fill only in versions 3 to 5, from
        /// decoded bytes 1540..2026.
        /// </summary>
        public string PhotographerInfoFlg1 = string.Empty;
        public string PhotographerInfoFlg2 = string.Empty;
        public string PhotographerInfoFlg3 = string.Empty;
        public string PhotographerInfoFlg4 = string.Empty;
        public string PhotographerInfoFlg5 = string.Empty;
        public string PhotographerNameId = string.Empty;
        public string PhotographerNameAlphabet = string.Empty;
        public string PhotographerNameIdeograph = string.Empty;
        public string PhotographerNamePhonetic = string.Empty;
        public string PhotographerJobCategory = string.Empty;

        // 予約領域
        public string Reserve = string.Empty;
        /// <summary>
        /// Reserve and Reserve_2_01..Reserve_2_20 hold decoded bytes 2027..2047 in order, one hex
        /// byte each, in versions 3 to 5.
        /// </summary>
        public string Reserve_2_01 = string.Empty;
        public string Reserve_2_02 = string.Empty;
        public string Reserve_2_03 = string.Empty;
        public string Reserve_2_04 = string.Empty;
        public string Reserve_2_05 = string.Empty;
        public string Reserve_2_06 = string.Empty;
        public string Reserve_2_07 = string.Empty;
        public string Reserve_2_08 = string.Empty;
        public string Reserve_2_09 = string.Empty;
        public string Reserve_2_10 = string.Empty;
        public string Reserve_2_11 = string.Empty;
        public string Reserve_2_12 = string.Empty;
        public string Reserve_2_13 = string.Empty;
        public string Reserve_2_14 = string.Empty;
        public string Reserve_2_15 = string.Empty;
        public string Reserve_2_16 = string.Empty;
        public string Reserve_2_17 = string.Empty;
        public string Reserve_2_18 = string.Empty;
        public string Reserve_2_19 = string.Empty;
        public string Reserve_2_20 = string.Empty;

        // 患者追加情報（Base64形式で格納）
        public string PatientExtraInfo = string.Empty;

        // 撮影者追加情報（Base64形式で格納）
        public string OperatorExtraInfo = string.Empty;

        /// <summary>
        /// Raw tag bytes as returned by the EXIF reader. They are read by header parsing, block
        /// decryption, GetMakerNoteByString and anonymizing; _Anonymize works on a clone, so these
        /// bytes stay as read.
        /// </summary>
        private byte[] MakerNotes = null;
        /// <summary>
        /// Decrypted buffer of 2048 bytes (versions 2 and 3) or 3072 bytes (versions 4 and 5),
        /// allocated by _DecriptMakerNote. Every offset passed to GetByByte and GetByString indexes
        /// this array, at the same offset as in the raw maker note.
        /// </summary>
        private byte[] Notes = null;
        #endregion

        /// <summary>
        /// Only IsDecoded is set here; every other field keeps its declared initializer until
        /// Decode runs.
        /// </summary>
        public MakerNoteDetail()
            : base()
        {
            this.IsDecoded = false;
        }

        #region パブリックメソッド
        /// <summary>
        /// メーカーノート属性情報を復号化します。
        /// </summary>
        public bool Decode(Lanvifen.Equipment.Images.ExifInfo exif, byte[] key, byte[] iv)
        {
            // Returns false when the header cannot be parsed, when the data is anonymized or
            // unencrypted, when a block fails to decrypt, or on any exception. It returns true
            // after a known version decodes fully, and also for an unknown major version, where
            // IsDecoded is left as it was.
            try
            {
                // If this yields null, or too few bytes for the header, _GetUnEncryptInfo fails
                // inside its own try block and Decode returns false.
                MakerNotes = exif.GetValueByByte(0x927C);

                // メーカーノートを分解する（暗号化されていない部分を取り出す）
                if (!this._GetUnEncryptInfo())
                {
                    // Returns here without the field reset done in the catch block, so header
                    // fields may hold values from this partial parse.
                    return false;
                }

                // 暗号化状態の判定
                if (this.EncryptType.Equals("FF"))
                {
                    // 個人情報匿名化済みメーカーノート
                    return false;
                }

                // Both "FF" and "01" return false before any decryption, so Notes and the decoded
                // fields keep their earlier contents, and the return value alone does not separate
                // these cases from a failure.
                if (this.EncryptType.Equals("01"))
                {
                    // メーカーノートの暗号化をしないで出力されたデータ
                    return false;
                }

                // MakerNoteバージョン情報により復号先Byte配列を作成
                switch (this.MajorVersion)
                {
                    // Versions 2 and 3 use a 2048-byte buffer decrypted in blocks from offset 16.
                    // Version 2 fills only the settings at 100..161 and the patient ID and name at
                    // 300..439.
                    case 2: // IRIS PLUS

                        // 暗号化されていない先頭15バイトをコピーする
                        this.Notes = new byte[2048];
                        Array.Copy(MakerNotes, 0, this.Notes, 0, 15);

                        // 暗号化された部分を復号化し、Notesに格納する
                        if (!this._DecriptMakerNote(16, 2048, key, iv)) return false;  // 必ず16バイト間隔で区切られている

                        // 復号化したメーカーノートを領域ごとに分解する
                        this.CustomMode = string.Empty;       // ファイルバージョン2ではカスタムモード未設定
                        // Offsets 100..118 are one byte per setting. GetByByte returns 0 for an
                        // unreadable offset, which formats as "00".
                        this.Magnification = this.GetByByte(100).ToString("X2");
                        this.ShootingMode = this.GetByByte(101).ToString("X2");
                        this.FlashMode = this.GetByByte(102).ToString("X2");
                        this.BrightnessCorrection = this.GetByByte(103).ToString("X2");
                        this.LED_LightMode = this.GetByByte(104).ToString("X2");
                        this.LED_Brightness = this.GetByByte(105).ToString("X2");
                        this.FocusMode = this.GetByByte(106).ToString("X2");
                        this.AF_FrameX = this.GetByByte(107).ToString("X2");
                        this.AF_FrameY = this.GetByByte(108).ToString("X2");
                        this.ColorMode_Hue = this.GetByByte(109).ToString("X2");
                        this.ColorMode_Chroma = this.GetByByte(110).ToString("X2");
                        this.Contrast = this.GetByByte(111).ToString("X2");
                        this.Sharpness = this.GetByByte(112).ToString("X2");
                        this.Dialing = this.GetByByte(113).ToString("X2");
                        this.AutoTrimming = this.GetByByte(114).ToString("X2");
                        this.RecordingDirection = this.GetByByte(115).ToString("X2");
                        this.MirrorImageType = this.GetByByte(116).ToString("X2");
                        this.ImageSize = this.GetByByte(117).ToString("X2");
                        this.ImageQuality = this.GetByByte(118).ToString("X2");
                        this.DrawingFlg = this.GetByByte(150).ToString("X2");
                        this.DrawingFlg2 = string.Empty;      // ファイルバージョン2では設定なし
                        // Decimal rather than hex: a decoded 0x0C becomes "12".
                        this.ActualRecMagNumerator = this.GetByByte(160).ToString("D2");
                        this.ActualRecMagDenominator = this.GetByByte(161).ToString("D2");
                        // Fields this version does not carry are set empty explicitly, so a reused
                        // instance does not show values from an earlier decode of another version.
                        this.TotalCount = string.Empty;       // ファイルバージョン2では合計撮影枚数未設定
                        this.WorkingDistance = string.Empty;  // ファイルバージョン2では被写体距離未設定

                        // 患者情報(ファイルバージョン2ではUTF-8で固定となる）
                        this.PatientId = this.GetByString(System.Text.Encoding.UTF8, 300, 319).Trim('\0').Trim();
                        // Trim('\0') strips NULs only at the ends. Unlike versions 3 to 5, there
                        // is no cut at the first NUL, so "AB\0CD" stays "AB\0CD" instead of
                        // becoming "AB".
                        this.PatientNm = this.GetByString(System.Text.Encoding.UTF8, 320, 439).Trim('\0').Trim();

                        // 患者情報種別１～５、ID QR⇔氏名QR（ファイルバージョン2では設定なし）
                        this.PatientNameOrder = string.Empty;
                        this.PatientInfoFlg1 = string.Empty;
                        this.PatientInfoFlg2 = string.Empty;
                        this.PatientInfoFlg3 = string.Empty;
                        this.PatientInfoFlg4 = string.Empty;
                        this.PatientInfoFlg5 = string.Empty;

                        // 患者情報ID QR（ファイルバージョン2では設定なし）
                        this.QR_PatientId = string.Empty;

                        // 患者情報氏名QR（ファイルバージョン2では設定なし）
                        this.QR_PatientNameAlphabet = string.Empty;
                        this.QR_PatientNameIdeograph = string.Empty;
                        this.QR_PatientNamePhonetic = string.Empty;
                        this.PatientGender = string.Empty;
                        this.PatientBirthday = string.Empty;
                        this.PatientAgeQR = string.Empty;
                        this.PatientAgeDays = string.Empty;
                        this.PatientAgeWeeks = string.Empty;
                        this.PatientAgeMonths = string.Empty;
                        this.PatientAgeYears = string.Empty;
                        this.QR_Dt = string.Empty;
                        this.QR_Reserve = string.Empty;
                        this.QR_Reserve1 = string.Empty;
                        this.QR_Reserve2 = string.Empty;
                        this.QR_Reserve3 = string.Empty;
                        this.QR_Reserve4 = string.Empty;
                        this.QR_Reserve5 = string.Empty;
                        this.QR_Reserve6 = string.Empty;
                        this.QR_Reserve7 = string.Empty;
                        this.QR_Reserve8 = string.Empty;
                        this.QR_Reserve9 = string.Empty;

                        // 撮影者情報（ファイルバージョン2では設定なし）
                        this.PhotographerNameOrder = string.Empty;
                        this.PhotographerInfoFlg1 = string.Empty;
                        this.PhotographerInfoFlg2 = string.Empty;
                        this.PhotographerInfoFlg3 = string.Empty;
                        this.PhotographerInfoFlg4 = string.Empty;
                        this.PhotographerInfoFlg5 = string.Empty;
                        this.PhotographerNameId = string.Empty;
                        this.PhotographerNameAlphabet = string.Empty;
                        this.PhotographerNameIdeograph = string.Empty;
                        this.PhotographerNamePhonetic = string.Empty;
                        this.PhotographerJobCategory = string.Empty;

                        // 予約領域（ファイルバージョン2では設定なし）
                        this.Reserve = string.Empty;
                        this.Reserve_2_01 = string.Empty;
                        this.Reserve_2_02 = string.Empty;
                        this.Reserve_2_03 = string.Empty;
                        this.Reserve_2_04 = string.Empty;
                        this.Reserve_2_05 = string.Empty;
                        this.Reserve_2_06 = string.Empty;
                        this.Reserve_2_07 = string.Empty;
                        this.Reserve_2_08 = string.Empty;
                        this.Reserve_2_09 = string.Empty;
                        this.Reserve_2_10 = string.Empty;
                        this.Reserve_2_11 = string.Empty;
                        this.Reserve_2_12 = string.Empty;
                        this.Reserve_2_13 = string.Empty;
                        this.Reserve_2_14 = string.Empty;
                        this.Reserve_2_15 = string.Empty;
                        this.Reserve_2_16 = string.Empty;
                        this.Reserve_2_17 = string.Empty;
                        this.Reserve_2_18 = string.Empty;
                        this.Reserve_2_19 = string.Empty;
                        this.Reserve_2_20 = string.Empty;

                        // 患者追加情報（ファイルバージョン2では設定なし）
                        this.PatientExtraInfo = string.Empty;

                        // 撮影者追加情報（ファイルバージョン2では設定なし）
                        this.OperatorExtraInfo = string.Empty;

                        // Set only after every field for this version has been assigned; an
                        // exception earlier goes to the catch block, which sets it false.
                        this.IsDecoded = true;

                        break;
                    // Same 2048-byte buffer and settings layout as version 2, plus the QR patient
                    // block and photographer block at 1024..2047.
                    case 3: // IRIS PLUS SUPPORTオプション
                        // 暗号化されていない先頭15バイトをコピーする
                        this.Notes = new byte[2048];
                        Array.Copy(MakerNotes, 0, this.Notes, 0, 15);

                        // 暗号化された部分を復号化し、Notesに格納する
                        if (!this._DecriptMakerNote(16, 2048, key, iv)) return false;  // 必ず16バイト間隔で区切られている

                        // 復号化したメーカーノートを領域ごとに分解する
                        this.CustomMode = string.Empty;       // ファイルバージョン3ではカスタムモード未設定
                        this.Magnification = GetByByte(100).ToString("X2");
                        this.ShootingMode = GetByByte(101).ToString("X2");
                        this.FlashMode = GetByByte(102).ToString("X2");
                        this.BrightnessCorrection = GetByByte(103).ToString("X2");
                        this.LED_LightMode = GetByByte(104).ToString("X2");
                        this.LED_Brightness = GetByByte(105).ToString("X2");
                        this.FocusMode = GetByByte(106).ToString("X2");
                        this.AF_FrameX = GetByByte(107).ToString("X2");
                        this.AF_FrameY = GetByByte(108).ToString("X2");
                        this.ColorMode_Hue = GetByByte(109).ToString("X2");
                        this.ColorMode_Chroma = GetByByte(110).ToString("X2");
                        this.Contrast = GetByByte(111).ToString("X2");
                        this.Sharpness = GetByByte(112).ToString("X2");
                        this.Dialing = GetByByte(113).ToString("X2");
                        this.AutoTrimming = GetByByte(114).ToString("X2");
                        this.RecordingDirection = GetByByte(115).ToString("X2");
                        this.MirrorImageType = GetByByte(116).ToString("X2");
                        this.ImageSize = GetByByte(117).ToString("X2");
                        this.ImageQuality = GetByByte(118).ToString("X2");
                        this.DrawingFlg = GetByByte(150).ToString("X2");
                        this.DrawingFlg2 = string.Empty;      // ファイルバージョン3では設定なし
                        this.ActualRecMagNumerator = GetByByte(160).ToString("D2");
                        this.ActualRecMagDenominator = GetByByte(161).ToString("D2");
                        this.TotalCount = string.Empty;       // ファイルバージョン3では合計撮影枚数未設定
                        this.WorkingDistance = string.Empty;  // ファイルバージョン3では被写体距離未設定

                        // 患者情報
                        this.PatientId = this._TruncateStr(this.GetByString(System.Text.Encoding.UTF8, 300, 319), "\0").Trim('\0').Trim();
                        // _TruncateStr cuts at the first NUL before trimming, so a 120-byte region
                        // holding "AB\0CD\0..." yields "AB".
                        this.PatientNm = this._TruncateStr(this.GetByString(System.Text.Encoding.UTF8, 320, 439), "\0").Trim('\0').Trim();

                        // 患者情報種別１～５、ID QR⇔氏名QR
                        this.PatientNameOrder = GetByByte(1024).ToString("X2");
                        // Decoded bytes 1024..1029: the name-order code followed by the five
                        // patient info flags, each as hex.
                        this.PatientInfoFlg1 = GetByByte(1025).ToString("X2");
                        this.PatientInfoFlg2 = GetByByte(1026).ToString("X2");
                        this.PatientInfoFlg3 = GetByByte(1027).ToString("X2");
                        this.PatientInfoFlg4 = GetByByte(1028).ToString("X2");
                        this.PatientInfoFlg5 = GetByByte(1029).ToString("X2");

                        // 患者情報ID QR
                        this.QR_PatientId = this._TruncateStr(this.GetByString(System.Text.Encoding.UTF8, 1030, 1049), "\0").Trim('\0').Trim();

                        // 患者情報氏名QR
                        this.QR_PatientNameAlphabet = this._TruncateStr(this.GetByString(System.Text.Encoding.UTF8, 1050, 1117), "\0").Trim('\0').Trim();
                        // Name regions are 68 bytes at 1050..1117 (alphabet), then 196 bytes at
                        // 1118..1313 (ideograph) and 196 bytes at 1314..1509 (phonetic), each cut
                        // at the first NUL.
                        this.QR_PatientNameIdeograph = this._TruncateStr(this.GetByString(System.Text.Encoding.UTF8, 1118, 1313), "\0").Trim('\0').Trim();
                        this.QR_PatientNamePhonetic = this._TruncateStr(this.GetByString(System.Text.Encoding.UTF8, 1314, 1509), "\0").Trim('\0').Trim();
                        // GetByString ranges are inclusive, so 1510..1510 reads exactly one byte;
                        // birthday and QR date are eight bytes each.
                        this.PatientGender = this.GetByString(System.Text.Encoding.UTF8, 1510, 1510).Trim('\0').Trim();
                        this.PatientBirthday = this.GetByString(System.Text.Encoding.UTF8, 1511, 1518).Trim('\0').Trim();
                        this.PatientAgeQR = this.GetByString(System.Text.Encoding.UTF8, 1519, 1522).Trim('\0').Trim();
                        // These reread bytes 1519..1522, already read as a string for
                        // PatientAgeQR, one hex byte per field.
                        this.PatientAgeDays = this.GetByByte(1519).ToString("X2");
                        this.PatientAgeWeeks = this.GetByByte(1520).ToString("X2");
                        this.PatientAgeMonths = this.GetByByte(1521).ToString("X2");
                        this.PatientAgeYears = this.GetByByte(1522).ToString("X2");
                        this.QR_Dt = this.GetByString(System.Text.Encoding.UTF8, 1523, 1530).Trim('\0').Trim();
                        this.QR_Reserve = this.GetByString(System.Text.Encoding.UTF8, 1531, 1539).Trim('\0').Trim();
                        // Per-byte hex of the same 1531..1539 range that QR_Reserve holds as a
                        // string.
                        this.QR_Reserve1 = this.GetByByte(1531).ToString("X2");
                        this.QR_Reserve2 = this.GetByByte(1532).ToString("X2");
                        this.QR_Reserve3 = this.GetByByte(1533).ToString("X2");
                        this.QR_Reserve4 = this.GetByByte(1534).ToString("X2");
                        this.QR_Reserve5 = this.GetByByte(1535).ToString("X2");
                        this.QR_Reserve6 = this.GetByByte(1536).ToString("X2");
                        this.QR_Reserve7 = this.GetByByte(1537).ToString("X2");
                        this.QR_Reserve8 = this.GetByByte(1538).ToString("X2");
                        this.QR_Reserve9 = this.GetByByte(1539).ToString("X2");

                        // 撮影者情報
                        this.PhotographerNameOrder = GetByByte(1540).ToString("X2");
                        this.PhotographerInfoFlg1 = GetByByte(1541).ToString("X2");
                        this.PhotographerInfoFlg2 = GetByByte(1542).ToString("X2");
                        this.PhotographerInfoFlg3 = GetByByte(1543).ToString("X2");
                        this.PhotographerInfoFlg4 = GetByByte(1544).ToString("X2");
                        this.PhotographerInfoFlg5 = GetByByte(1545).ToString("X2");
                        // Photographer names are only trimmed at the ends, not cut at the first
                        // NUL: ID 20 bytes, alphabet 68, ideograph 196 and phonetic 196, ending at
                        // 2025.
                        this.PhotographerNameId = this.GetByString(System.Text.Encoding.UTF8, 1546, 1565).Trim('\0').Trim();
                        this.PhotographerNameAlphabet = this.GetByString(System.Text.Encoding.UTF8, 1566, 1633).Trim('\0').Trim();
                        this.PhotographerNameIdeograph = this.GetByString(System.Text.Encoding.UTF8, 1634, 1829).Trim('\0').Trim();
                        this.PhotographerNamePhonetic = this.GetByString(System.Text.Encoding.UTF8, 1830, 2025).Trim('\0').Trim();
                        // Byte 2026 is the last field before the reserved bytes 2027..2047.
                        this.PhotographerJobCategory = GetByByte(2026).ToString("X2");

                        // 予約領域
                        this.Reserve = GetByByte(2027).ToString("X2");
                        // Together with Reserve, these 21 fields cover bytes 2027..2047, the final
                        // bytes of the 2048-byte buffer.
                        this.Reserve_2_01 = GetByByte(2028).ToString("X2");
                        this.Reserve_2_02 = GetByByte(2029).ToString("X2");
                        this.Reserve_2_03 = GetByByte(2030).ToString("X2");
                        this.Reserve_2_04 = GetByByte(2031).ToString("X2");
                        this.Reserve_2_05 = GetByByte(2032).ToString("X2");
                        this.Reserve_2_06 = GetByByte(2033).ToString("X2");
                        this.Reserve_2_07 = GetByByte(2034).ToString("X2");
                        this.Reserve_2_08 = GetByByte(2035).ToString("X2");
                        this.Reserve_2_09 = GetByByte(2036).ToString("X2");
                        this.Reserve_2_10 = GetByByte(2037).ToString("X2");
                        this.Reserve_2_11 = GetByByte(2038).ToString("X2");
                        this.Reserve_2_12 = GetByByte(2039).ToString("X2");
                        this.Reserve_2_13 = GetByByte(2040).ToString("X2");
                        this.Reserve_2_14 = GetByByte(2041).ToString("X2");
                        this.Reserve_2_15 = GetByByte(2042).ToString("X2");
                        this.Reserve_2_16 = GetByByte(2043).ToString("X2");
                        this.Reserve_2_17 = GetByByte(2044).ToString("X2");
                        this.Reserve_2_18 = GetByByte(2045).ToString("X2");
                        this.Reserve_2_19 = GetByByte(2046).ToString("X2");
                        this.Reserve_2_20 = GetByByte(2047).ToString("X2");

                        // 患者追加情報（ファイルバージョン3では設定なし）
                        this.PatientExtraInfo = string.Empty;

                        // 撮影者追加情報（ファイルバージョン3では設定なし）
                        this.OperatorExtraInfo = string.Empty;

                        // Reached only after all version 3 fields are assigned.
                        this.IsDecoded = true;
                        break;
                    // Versions 4 and 5 share a 3072-byte layout decrypted from offset 48; the raw
                    // bytes up to 36 are the header already parsed by _GetUnEncryptInfo. Only this
                    // branch fills CustomMode (byte 99), DrawingFlg2, TotalCount, WorkingDistance
                    // and the extra-info fields.
                    case 4: // IRIS ADVANCEオプション 3.1:装置情報最上位バージョン(カメラオーナーが記録されている）
                    case 5: // IRIS ADVANCEオプション 3.2:裏面観察ユニットが接続できる機器に対応している機器情報最上位バージョン
                        
                        // 暗号化されていない先頭47バイトをコピーする
                        this.Notes = new byte[3072];
                        Array.Copy(MakerNotes, 0, this.Notes, 0, 47);

                        // 暗号化された部分を復号化し、Notesに格納する
                        if (!this._DecriptMakerNote(48, 3072, key, iv)) return false;  // 必ず16バイト間隔で区切られている

                        // 復号化したメーカーノートを領域ごとに分解する
                        this.CustomMode = this.GetByByte(99).ToString("X2");
                        this.Magnification = this.GetByByte(100).ToString("X2");
                        this.ShootingMode = this.GetByByte(101).ToString("X2");
                        this.FlashMode = this.GetByByte(102).ToString("X2");
                        this.BrightnessCorrection = this.GetByByte(103).ToString("X2");
                        this.LED_LightMode = this.GetByByte(104).ToString("X2");
                        this.LED_Brightness = this.GetByByte(105).ToString("X2");
                        this.FocusMode = this.GetByByte(106).ToString("X2");
                        this.AF_FrameX = this.GetByByte(107).ToString("X2");
                        this.AF_FrameY = this.GetByByte(108).ToString("X2");
                        this.ColorMode_Hue = this.GetByByte(109).ToString("X2");
                        this.ColorMode_Chroma = this.GetByByte(110).ToString("X2");
                        this.Contrast = this.GetByByte(111).ToString("X2");
                        this.Sharpness = this.GetByByte(112).ToString("X2");
                        this.Dialing = this.GetByByte(113).ToString("X2");
                        this.AutoTrimming = this.GetByByte(114).ToString("X2");
                        this.RecordingDirection = this.GetByByte(115).ToString("X2");
                        this.MirrorImageType = this.GetByByte(116).ToString("X2");
                        this.ImageSize = this.GetByByte(117).ToString("X2");
                        this.ImageQuality = this.GetByByte(118).ToString("X2");
                        this.DrawingFlg = this.GetByByte(150).ToString("X2");
                        // Byte 151 is read only in this branch; versions 2 and 3 set DrawingFlg2
                        // empty.
                        this.DrawingFlg2 = this.GetByByte(151).ToString("X2");
                        this.ActualRecMagNumerator = this.GetByByte(160).ToString("D2");
                        this.ActualRecMagDenominator = this.GetByByte(161).ToString("D2");
                        // BitConverter uses the machine byte order. On a little-endian machine,
                        // bytes 10 27 00 00 at 162..165 give 10000, written in plain decimal
                        // without padding.
                        this.TotalCount = BitConverter.ToInt32(this._GetBytes(162, 165), 0).ToString();
                        // Two bytes at 166..167 read as a signed 16-bit value: on little-endian,
                        // E8 03 gives "1000" and FF FF gives "-1".
                        this.WorkingDistance = BitConverter.ToInt16(this._GetBytes(166, 167), 0).ToString();

                        // 患者情報種別１～５、ID QR⇔氏名QR
                        this.PatientNameOrder = this.GetByByte(1024).ToString("X2");
                        this.PatientInfoFlg1 = this.GetByByte(1025).ToString("X2");
                        this.PatientInfoFlg2 = this.GetByByte(1026).ToString("X2");
                        this.PatientInfoFlg3 = this.GetByByte(1027).ToString("X2");
                        this.PatientInfoFlg4 = this.GetByByte(1028).ToString("X2");
                        this.PatientInfoFlg5 = this.GetByByte(1029).ToString("X2");

                        // 患者情報ID QR
                        this.QR_PatientId = this._TruncateStr(this.GetByString(System.Text.Encoding.UTF8, 1030, 1049), "\0").Trim('\0').Trim();

                        // 患者情報氏名QR
                        this.QR_PatientNameAlphabet = this._TruncateStr(this.GetByString(System.Text.Encoding.UTF8, 1050, 1117), "\0").Trim('\0').Trim();
                        // PatientNameOrder must be read before this check. When it is "FF", the
                        // ideograph field is not overwritten, and GetSortProcessPatientName
                        // rereads the raw region itself instead.
                        if (!this.PatientNameOrder.Equals("FF"))
                        {
                            // 値設定がFF（氏名未設定）ならば何もしない（デフォルト値のままとする）
                            this.QR_PatientNameIdeograph = this._TruncateStr(this.GetByString(System.Text.Encoding.UTF8, 1118, 1313), "\0").Trim('\0').Trim();
                        }

                        // The phonetic and alphabet names are read whatever the name-order code
                        // is; only the ideograph name is skipped for "FF".
                        this.QR_PatientNamePhonetic = this._TruncateStr(this.GetByString(System.Text.Encoding.UTF8, 1314, 1509), "\0").Trim('\0').Trim();
                        this.PatientGender = this.GetByString(System.Text.Encoding.UTF8, 1510, 1510).Trim('\0').Trim();
                        this.PatientBirthday = this.GetByString(System.Text.Encoding.UTF8, 1511, 1518).Trim('\0').Trim();
                        this.PatientAgeQR = this.GetByString(System.Text.Encoding.UTF8, 1519, 1522).Trim('\0').Trim();
                        this.PatientAgeDays = this.GetByByte(1519).ToString("X2");
                        this.PatientAgeWeeks = this.GetByByte(1520).ToString("X2");
                        this.PatientAgeMonths = this.GetByByte(1521).ToString("X2");
                        this.PatientAgeYears = this.GetByByte(1522).ToString("X2");
                        this.QR_Dt = this.GetByString(System.Text.Encoding.UTF8, 1523, 1530).Trim('\0').Trim();
                        this.QR_Reserve = this.GetByString(System.Text.Encoding.UTF8, 1531, 1539).Trim('\0').Trim();
                        this.QR_Reserve1 = this.GetByByte(1531).ToString("X2");
                        this.QR_Reserve2 = this.GetByByte(1532).ToString("X2");
                        this.QR_Reserve3 = this.GetByByte(1533).ToString("X2");
                        this.QR_Reserve4 = this.GetByByte(1534).ToString("X2");
                        this.QR_Reserve5 = this.GetByByte(1535).ToString("X2");
                        this.QR_Reserve6 = this.GetByByte(1536).ToString("X2");
                        this.QR_Reserve7 = this.GetByByte(1537).ToString("X2");
                        this.QR_Reserve8 = this.GetByByte(1538).ToString("X2");
                        this.QR_Reserve9 = this.GetByByte(1539).ToString("X2");

                        // 撮影者情報
                        this.PhotographerNameOrder = this.GetByByte(1540).ToString("X2");
                        this.PhotographerInfoFlg1 = this.GetByByte(1541).ToString("X2");
                        this.PhotographerInfoFlg2 = this.GetByByte(1542).ToString("X2");
                        this.PhotographerInfoFlg3 = this.GetByByte(1543).ToString("X2");
                        this.PhotographerInfoFlg4 = this.GetByByte(1544).ToString("X2");
                        this.PhotographerInfoFlg5 = this.GetByByte(1545).ToString("X2");
                        this.PhotographerNameId = this.GetByString(System.Text.Encoding.UTF8, 1546, 1565).Trim('\0').Trim();
                        this.PhotographerNameAlphabet = this.GetByString(System.Text.Encoding.UTF8, 1566, 1633).Trim('\0').Trim();
                        this.PhotographerNameIdeograph = this.GetByString(System.Text.Encoding.UTF8, 1634, 1829).Trim('\0').Trim();
                        this.PhotographerNamePhonetic = this.GetByString(System.Text.Encoding.UTF8, 1830, 2025).Trim('\0').Trim();
                        this.PhotographerJobCategory = this.GetByByte(2026).ToString("X2");

                        // 予約領域
                        this.Reserve = this.GetByByte(2027).ToString("X2");
                        this.Reserve_2_01 = this.GetByByte(2028).ToString("X2");
                        this.Reserve_2_02 = this.GetByByte(2029).ToString("X2");
                        this.Reserve_2_03 = this.GetByByte(2030).ToString("X2");
                        this.Reserve_2_04 = this.GetByByte(2031).ToString("X2");
                        this.Reserve_2_05 = this.GetByByte(2032).ToString("X2");
                        this.Reserve_2_06 = this.GetByByte(2033).ToString("X2");
                        this.Reserve_2_07 = this.GetByByte(2034).ToString("X2");
                        this.Reserve_2_08 = this.GetByByte(2035).ToString("X2");
                        this.Reserve_2_09 = this.GetByByte(2036).ToString("X2");
                        this.Reserve_2_10 = this.GetByByte(2037).ToString("X2");
                        this.Reserve_2_11 = this.GetByByte(2038).ToString("X2");
                        this.Reserve_2_12 = this.GetByByte(2039).ToString("X2");
                        this.Reserve_2_13 = this.GetByByte(2040).ToString("X2");
                        this.Reserve_2_14 = this.GetByByte(2041).ToString("X2");
                        this.Reserve_2_15 = this.GetByByte(2042).ToString("X2");
                        this.Reserve_2_16 = this.GetByByte(2043).ToString("X2");
                        this.Reserve_2_17 = this.GetByByte(2044).ToString("X2");
                        this.Reserve_2_18 = this.GetByByte(2045).ToString("X2");
                        this.Reserve_2_19 = this.GetByByte(2046).ToString("X2");
                        this.Reserve_2_20 = this.GetByByte(2047).ToString("X2");

                        // 患者追加情報（Base64形式で取得）
                        byte[] temp_patientextrainfo = this._GetBytes(2064, 2319);
                        // 256 bytes at 2064..2319, Base64-encoded only when at least one byte is
                        // nonzero; 256 bytes become a 344-character string. When all are zero, the
                        // field keeps its prior value.
                        if (!this._CheckAllZero(temp_patientextrainfo))
                        {
                            this.PatientExtraInfo = Convert.ToBase64String(this._GetBytes(2064, 2319));
                        }

                        // 撮影者追加情報（Base64形式で取得）
                        byte[] temp_operatorextrainfo = this._GetBytes(2320, 2575);
                        // Same rule for the 256 bytes at 2320..2575: encoded only if some byte is
                        // nonzero, otherwise the field is left as it was.
                        if (!this._CheckAllZero(temp_operatorextrainfo))
                        {
                            this.OperatorExtraInfo = Convert.ToBase64String(this._GetBytes(2320, 2575));
                        }

                        // 患者ID・患者氏名
                        this.PatientId = this.GetByString(System.Text.Encoding.UTF8, 2576, 2595).Trim('\0').Trim();
                        // In this layout the patient ID (20 bytes at 2576) and name (120 bytes at
                        // 2596) follow the extra-info blocks, and are not cut at the first NUL.
                        this.PatientNm = this.GetByString(System.Text.Encoding.UTF8, 2596, 2715).Trim('\0').Trim();

                        // Set only after all version 4 and 5 fields are assigned.
                        this.IsDecoded = true;

                        break;

                    // Any other major version, such as 0, 1 or 6, decrypts nothing and sets no
                    // field beyond the header. Decode still returns true but leaves IsDecoded
                    // unchanged, so callers need IsDecoded to know fields were filled.
                    default:
                        // 他はないものとみなす
                        break;
                }

                // Reached for a completed known version and for the unknown-version fall-through
                // alike.
                return true;
            }
            catch
            {
                // Only these header and key fields are reset; other fields keep whatever this
                // attempt assigned before the exception.
                this.MajorVersion = 0;
                this.MinorVersion = 0;
                this.EncryptType = string.Empty;
                this.ShootingMode = string.Empty;
                this.MirrorImageType = string.Empty;
                this.DrawingFlg = string.Empty;
                this.PatientId = string.Empty;
                this.PatientNm = string.Empty;

                this.IsDecoded = false;
                return false;
            }

        }

        // 復号化後のバイト配列から指定した範囲のデータをエンコードに応じて文字列で取得する
        public string GetByString(System.Text.Encoding encode, int idx_s, int idx_e)
        {
            // The range is inclusive, so (1511, 1518) reads eight bytes, and idx_s greater than
            // idx_e gives an empty string. An out-of-range request makes _GetBytes return null,
            // GetString then throws, and the catch returns an empty string.
            try
            {
                return idx_s <= idx_e ? encode.GetString(this._GetBytes(idx_s, idx_e)) : string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }
        // 復号化後のバイト配列から指定したインデックスのデータをバイトデータで取得する
        public byte GetByByte(int idx)
        {
            try
            {
                // Returns 0 when Notes is null or idx is out of range, so a missing byte cannot be
                // told apart from a real zero byte, and both format as "00".
                return this._GetBytes(idx, idx)[0];
            }
            catch
            {
                return 0;
            }
        }

        // メーカーノートから文字列を取得する
        public string GetMakerNoteByString(System.Text.Encoding encode)
        {
            try
            {
                // The length comes from the raw maker note, but the bytes are read from the
                // decoded buffer through GetByString. If the raw note is longer than Notes, or
                // Decode has not run, the result is an empty string.
                return this.GetByString(encode, 0, MakerNotes.Length - 1);
            }
            catch
            {
                return string.Empty;
            }
        }

        // 匿名化したメーカーノートを取得する
        public byte[] GetMakerNoteByAnonymize()
        {
            try
            {
                // Returns a modified clone, or null if MakerNotes is null or any overwrite goes
                // past the end of the array.
                return this._Anonymize(MakerNotes);
            }
            catch
            {
                return null;
            }
        }
        // 優先順位を考慮して該当する患者ＩＤを取得する
        public string GetPriorityPatientId()
        {
            try
            {
                // A non-blank QR patient ID wins; otherwise the ID from the patient-info region is
                // used, both trimmed.
                if (this.QR_PatientId.Trim() == string.Empty)
                {
                    return this.PatientId.Trim();
                }
                else
                {
                    return this.QR_PatientId.Trim();
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        // 優先順位を考慮して該当する患者氏名を姓・名順になるように並び替えて取得する
        public string GetPriorityPatientNm()
        {
            try
            {
                // The choice depends on whether the QR patient ID is blank, not on the QR name
                // fields. With a blank QR ID, PatientNm is returned even when QR names are
                // present.
                if (this.QR_PatientId.Trim() == string.Empty)
                {
                    return this.PatientNm.Trim();
                }
                else
                {
                    // Versions up to 3 reorder only the ideograph name; later versions go through
                    // the ideograph, phonetic and alphabet fallback in GetSortProcessPatientName.
                    return (this.MajorVersion <= 3) ? this._SortPatientName(this.QR_PatientNameIdeograph) :
                        this.GetSortProcessPatientName();
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        // 氏名情報の表示整形は通常の氏名情報をベースにして、複数の項目を優先順位で表示するように変更したが、
        // この処理では通常の氏名情報を無視し、複数の項目を優先順位で（優先順位は既存と同等）氏名未設定の場合は
        // 空欄を出力する処理とする
        public string GetSortProcessPatientName()
        {
            try
            {
                // 氏名順序がFFの場合は漢字氏名領域をそのまま返す
                if (this.PatientNameOrder.Equals("FF"))
                {
                    // For "FF", Decode leaves QR_PatientNameIdeograph unset in versions 4 and 5,
                    // so the raw region at 1118..1313 is reread here and returned without
                    // reordering.
                    return this._TruncateStr(this.GetByString(System.Text.Encoding.UTF8, 1118, 1313), "\0").Trim('\0').Trim();
                }

                // The first non-empty name wins, in the order ideograph, phonetic, alphabet. For
                // example, an empty ideograph and a phonetic "S^G^M" return the reordered phonetic
                // name.
                if (this.QR_PatientNameIdeograph.Length > 0)
                {
                    // 漢字氏名は「姓^名」の並びで格納されている
                    return this._SortPatientName(this.QR_PatientNameIdeograph);
                }

                if (this.QR_PatientNamePhonetic.Length > 0)
                {
                    // カナ氏名は「姓^名」の並びで格納されている
                    return this._SortPatientName(this.QR_PatientNamePhonetic);
                }

                if (this.QR_PatientNameAlphabet.Length > 0)
                {
                    // アルファベット氏名は「姓^名」の並びで格納されている
                    return this._SortPatientName(this.QR_PatientNameAlphabet);
                }

                return string.Empty;   // 優先順位の高いものが無かったため、空欄出力する
            }
            catch
            {
                return string.Empty;
            }

        }
        #endregion
        #region プライベートメソッド
        /// <summary>
        /// メーカーノートから復号化不要情報を取得する
        /// </summary>
        private bool _GetUnEncryptInfo()
        {
            // Parses the plain header: bytes 0 and 1 are the version, 2..9 the serial, 10 the
            // encryption type, and for versions 4 and 5 also 11..36. A note shorter than 11 bytes,
            // or shorter than 37 for versions 4 and 5, throws and makes this return false.
            try
            {
                // 復号化不要部分（最初の11バイト）を取得
                this.MajorVersion = int.Parse(MakerNotes[0].ToString());                    // ファイルバージョン（最上位メジャー）
                // int.Parse of the byte's decimal text returns the byte itself, e.g. 5 → "5" → 5,
                // so both versions fall in 0..255.
                this.MinorVersion = int.Parse(MakerNotes[1].ToString());                    // ファイルバージョン（下位マイナー）
                // Uses the overload that reads the raw array, since Notes does not exist yet at
                // this point.
                this.SerialNo = System.Text.Encoding.ASCII.GetString(this._GetBytes(MakerNotes, 2, 9));   // システムシリアル番号
                // Formatted as hex so Decode can compare it with "FF" and "01".
                this.EncryptType = MakerNotes[10].ToString("X2");                           // 暗号化方式

                // バージョン情報による追加取得
                if (MajorVersion == 4 || MajorVersion == 5)
                {
                    // 撮影装置情報
                    this.CameraOwner = this._TruncateStr(System.Text.Encoding.ASCII.GetString(this._GetBytes(MakerNotes, 11, 30)), "\0").Trim('\0').Trim();   // カメラオーナー
                    // The owner is 20 bytes at 11..30, cut at the first NUL. The ident byte at 31
                    // is left empty when zero and otherwise stored as hex.
                    if (MakerNotes[31].ToString("X2").Equals("00"))
                    {
                        // データが設定されていないケースは空欄とする
                        this.CameraIdentChar = string.Empty;                                               // カメラオーナー識別字
                    }
                    else
                    {
                        this.CameraIdentChar = this._GetBytes(MakerNotes, 31, 31)[0].ToString("X2");
                    }
                    // Four ASCII bytes kept as is; a NUL inside stays in the string.
                    this.Timezone = System.Text.Encoding.ASCII.GetString(this._GetBytes(MakerNotes, 32, 35));  // タイムゾーン
                    // If the note ends before byte 36, _GetBytes returns null, the index throws,
                    // and the method returns false.
                    this.SummerTime = this._GetBytes(MakerNotes, 36, 36)[0].ToString("X2");                               // サマータイム
                }
                else
                {
                    // 撮影装置情報
                    this.CameraOwner = this.CameraIdentChar = this.Timezone = this.SummerTime = string.Empty;
                }

                // Reached only when every header read above succeeded.
                return true;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// メーカーノートの暗号化領域を復号化する
        /// </summary>
        private bool _DecriptMakerNote(int startIndex, int dataLength, byte[] key, byte[] iv)
        {
            // Replaces Notes with a fresh zeroed array of dataLength bytes, then decrypts each
            // 16-byte block from startIndex and stores it at the same offset.
            try
            {
                this.Notes = new byte[dataLength];
                byte[] wkBuffer;
                // 16 bytes is the AES block size, and each block is decrypted on its own.
                int byteArraySize = 16;     // １６バイト毎に暗号化されているため

                // For (16, 2048) this runs 127 blocks at 16, 32, …, 2032; for (48, 3072) it runs
                // 189 blocks ending at 3056..3071. startIndex and dataLength must differ by a
                // multiple of 16, or the last copy runs past Notes and the method returns false.
                for (int idx = startIndex; idx < dataLength; idx += byteArraySize)
                {
                    // In ECB mode each block decrypts independently and the IV plays no part. Zero
                    // padding is passed to the helper, and an exception from it, such as one
                    // raised for a raw note too short for the requested offset, makes the method
                    // return false.
                    wkBuffer = Lanvifen.Equipment.Encrypt.AES.Decrypt(this.MakerNotes, key, iv, idx, byteArraySize, System.Security.Cryptography.CipherMode.ECB, System.Security.Cryptography.PaddingMode.Zeros);
                    for (int jdx = 0; jdx < byteArraySize; jdx++)
                    {
                        // Written at the same offset as in the raw note, so field offsets are
                        // shared by the raw and decoded layouts.
                        this.Notes[idx + jdx] = wkBuffer[jdx];
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 復号化バイト配列から指定した部分を取り出す
        /// </summary>
        private byte[] _GetBytes(int idx_s, int idx_e)
        {
            // All field reads go through this overload, so they see only the decrypted buffer.
            return this._GetBytes(this.Notes, idx_s, idx_e);
        }

        /// <summary>
        /// 指定した配列から指定した部分を取り出す
        /// </summary>
        private byte[] _GetBytes(byte[] target, int idx_s, int idx_e)
        {
            try
            {
                // The length is inclusive: (2, 9) gives 8 bytes, and idx_e = idx_s − 1 gives an
                // empty array. A smaller idx_e, a null target or an out-of-range index throws, and
                // the method returns null.
                byte[] bt = new byte[idx_e - idx_s + 1];
                int j = 0;
                for (int i = idx_s; i <= idx_e; i++, j++)
                {
                    bt[j] = target[i];
                }
                return bt;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 指定した範囲のBYTE配列からBITCONVERT用にBYTE配列を取り出す
        /// </summary>
        private byte[] _GetByBytesEndian(int idx_s, int idx_e, bool reverseFlg)
        {
            try
            {
                // With reverseFlg set, the bytes are reversed before conversion: 00 00 27 10
                // becomes 10 27 00 00, which BitConverter.ToInt32 reads as 10000 on a
                // little-endian machine. Returns null when the range is unreadable.
                byte[] bt = this._GetBytes(idx_s, idx_e);
                if (reverseFlg) { Array.Reverse(bt); }
                return bt;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 指定した終端記号以降をトランケイトする
        /// </summary>
        private string _TruncateStr(string s, string endPoint)
        {
            try
            {
                // Cuts at the first occurrence only, so "AB\0CD\0" with "\0" gives "AB". A string
                // without the marker comes back unchanged, and so does a null input, through the
                // catch.
                int idx = s.IndexOf(endPoint);
                if (idx == -1) { return s; }   // $00がない場合はトランケートしない
                return s.Substring(0, idx);
            }
            catch
            {
                return s;
            }
        }

        /// <summary>
        /// 氏名情報を適切な局面に表示するために並び変える
        /// </summary>
        private string _SortPatientName(string patientName)
        {
            try
            {
                // An empty name returns early, without depending on PatientNameOrder.
                if (patientName.Length == 0)
                {
                    return string.Empty;
                }

                char[] delimiter = new char[] { '^' };
                // Names are stored as parts joined by '^'; the name-order code decides which part
                // is printed where.
                string[] arrayName = patientName.Split(delimiter);

                string ret = string.Empty;
                // A code other than "00" to "05", such as "FF", matches no case and yields an
                // empty string.
                switch (this.PatientNameOrder)
                {
                    case "00":// 姓⇔名^姓be,名be 
                        // For "00", "S^G^M" becomes "S M G". Codes "00" to "03" need at least
                        // three parts; fewer throw an index error, and the catch returns an empty
                        // string.
                        ret = string.Format("{0} {1} {2}", arrayName[0], arrayName[2], arrayName[1]);
                        break;

                    case "01":// 姓⇔名^姓be,名af
                        // For "01", "S^G^M" becomes "G M S".
                        ret = string.Format("{0} {1} {2}", arrayName[1], arrayName[2], arrayName[0]);
                        break;

                    case "02": //姓⇔名^姓af,名af
                        // For "02", the parts keep their stored order: "S^G^M" becomes "S G M".
                        ret = string.Format("{0} {1} {2}", arrayName[0], arrayName[1], arrayName[2]);
                        break;

                    case "03":   //姓⇔名^姓af,名be
                        // For "03", "S^G^M" becomes "G S M".
                        ret = string.Format("{0} {1} {2}", arrayName[1], arrayName[0], arrayName[2]);
                        break;

                    case "04":  // 水平配置で漢字：姓⇔名
                        // Codes "04" and "05" use only two parts, so "S^G" works here, and any
                        // third part is ignored.
                        ret = string.Format("{0} {1}", arrayName[0], arrayName[1]);
                        break;

                    case "05":  // 水平配置で漢字：名⇔姓
                        // For "05", "S^G" becomes "G S".
                        ret = string.Format("{0} {1}", arrayName[1], arrayName[0]);
                        break;
                }

                // 不要な部分を削除する
                ret = ret.Replace("  ", " ").Trim();

                // The result has already had a double space from an empty part collapsed and its
                // edges trimmed. For example, "02" with "S^^M" first gives "S  M", then "S M".
                return ret;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Works on a clone of the raw maker note, blanks personal regions by layout, and marks the
        /// copy as anonymized at byte 10; any failure gives null.
        /// </summary>
        private byte[] _Anonymize(byte[] target)
        {
            try
            {
                // Cloning keeps MakerNotes unchanged, so decoded fields and later calls still see
                // the original bytes.
                byte[] wk = (byte[])target.Clone();

                // For versions up to 3, the 16-byte block at 272..287 is copied over 10 blocks
                // from 288 (288..447) and 64 blocks from 1024 (1024..2047). Since blocks decrypt
                // independently in ECB mode, each overwritten block decrypts to the same content
                // as block 272..287.
                if (this.MajorVersion <= 3)
                {
                    // 患者ID
                    if (!this._CopyPaste(ref wk, 288, 10)) return null;
                    // 患者氏名
                    if (!this._CopyPaste(ref wk, 1024, 64)) return null;
                }
                else
                {
                    // For later versions, everything from 1024 to the last byte is zeroed; the
                    // clone has the same length as MakerNotes.
                    if (!this._PaddingZero(ref wk, 1024, MakerNotes.Length - 1)) return null;
                }

                // Byte 10 is the encryption-type byte, so Decode on this copy reads "FF" and
                // returns false before decrypting.
                wk[10] = 0xFF;
                return wk;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 指定した範囲を'0'(0x0)で埋める
        /// </summary>
        private bool _PaddingZero(ref byte[] target, int idx_s, int idx_e)
        {
            try
            {
                // Zeroes idx_s..idx_e inclusive; an index past the array throws, and the method
                // returns false.
                for (int i = idx_s; i <= idx_e; i++) target[i] = 0;

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the 16 bytes at 272..287 maxRow times in a row, starting at indexNo: (288, 10)
        /// fills 288..447. Only the local copy of indexNo advances.
        /// </summary>
        private bool _CopyPaste(ref byte[] target, int indexNo, int maxRow)
        {
            try
            {
                // The source block is copied out first, so later writes cannot change it. A target
                // shorter than 288 bytes gives null here, the loop then throws, and the method
                // returns false.
                byte[] original = this._GetBytes(target, 272, 287);

                for (int i = 0; i < maxRow; i++)
                {
                    for (int j = 0; j < 16; j++)
                    {
                        target[indexNo] = original[j];
                        indexNo++;
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 内容がオール'0'パディングされている値か検査する
        /// </summary>
        private bool _CheckAllZero(byte[] target)
        {
            // True only when every byte is zero; an empty array counts as all zero. A null array
            // also returns true through the catch, so Decode then leaves the extra-info field
            // unset.
            try
            {
                for (int i = 0; i < target.Length; i++)
                {
                    if (!target[i].ToString("X2").Equals("00"))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                return true;
            }
        }
        #endregion

    }
}
