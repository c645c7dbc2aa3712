/*
 * Reads the Exif MakerNote tag (id 37500) of an image, parses its plaintext header, decrypts the
 * rest in 16-byte blocks, and exposes the result as public string fields of hex codes, decimal
 * numbers and trimmed text. Decode drives the path: _GetUnEncryptInfo reads the header from the
 * raw bytes, _DecriptMakerNote builds the decrypted Notes buffer, and GetByByte, GetByString and
 * _GetBytes then slice Notes at fixed offsets chosen by MajorVersion. The raw MakerNotes and
 * decrypted Notes arrays are shared state, so the readers return empty or zero until Decode has
 * run. GetPriorityPatientId and GetPriorityPatientNm choose between plain and QR patient fields,
 * and GetMakerNoteByAnonymize returns a copy of the raw bytes with personal areas overwritten.
 */
using System;
using System.Text;

namespace SureFile.AppLogic
{
    /// <summary>
    /// Holds one decoded MakerNote and is meant to be filled by a Decode call. Fields that a
    /// version branch does not assign keep their earlier values. Examples are PatientExtraInfo when
    /// its 256-byte block is all zero, and every field when the version matches no case.
    /// </summary>
    public class MakerNoteDetail
    {
        #region メンバ変数
        /// <summary>
        /// Taken from raw byte 0. It selects the layout in Decode (2, 3, or 4 and 5 sharing one),
        /// in _Anonymize and in GetPriorityPatientNm. The catch in Decode resets it to 0.
        /// </summary>
        public int MajorVersion;
        /// <summary>
        /// Taken from raw byte 1. It is only stored, and no branch in this class depends on it.
        /// </summary>
        public int MinorVersion;
        /// <summary>
        /// Raw tag bytes as read from the Exif data, encrypted past the header. The decrypted block
        /// at raw position p is written to Notes[p], so an offset means the same place in both
        /// arrays.
        /// </summary>
        private byte[] MakerNotes;
        /// <summary>
        /// Decrypted buffer of 2048 bytes for versions 2 and 3, or 3072 bytes for versions 4 and 5.
        /// It is null until Decode reaches decryption, and while it is null every getter that reads
        /// it yields empty or zero.
        /// </summary>
        private byte[] Notes;
        #endregion

        #region Property変数
        /// <summary>
        /// Set true only at the end of a version branch. On a fresh instance it stays false after
        /// encrypt type FF or 01, after an unknown version (Decode still returns true then), and
        /// after any exception.
        /// </summary>
        public bool IsDecoded { get; private set; }
        #endregion

        #region 暗号化されていない領域(マスキング部以前)
        /// <summary>
        /// Filled by _GetUnEncryptInfo from raw bytes before any decryption. CameraOwner through
        /// SummerTime are read only for major versions 4 and 5; for other versions they are cleared
        /// to empty.
        /// </summary>
        public string SerialNo = string.Empty;
        public string SerialNoStr = string.Empty;
        public string EncryptType = string.Empty;
        public string CameraOwner = string.Empty;
        public string CameraIdentChar = string.Empty;
        public string Timezone = string.Empty;
        public string SummerTime = string.Empty;
        #endregion

        #region 暗号化されている領域
        /// <summary>
        /// Filled from the decrypted Notes. Single-byte codes are stored as two uppercase hex
        /// digits, so a byte of 10 becomes "0A", and the code elsewhere compares against strings
        /// such as "FF" rather than numbers.
        /// </summary>
        public string CustomMode = string.Empty;
        public string Magnification = string.Empty;
        /// <summary>
        /// ShootingMode starts as "00" and DrawingFlg as "0" rather than empty, so callers reading
        /// an undecoded instance see those values. A failed Decode clears both to empty.
        /// </summary>
        public string ShootingMode = "00";
        public string FlashMode = string.Empty;
        public string BrightnessCorrection = string.Empty;
        public string LED_LightMode = string.Empty;
        public string LED_Brightness = string.Empty;
        public string FocusMode = string.Empty;
        public string AF_FrameX = string.Empty;
        public string AF_FrameY = string.Empty;
        public string ColorMode_Hue = string.Empty;
        public string ColorMode_Chroma = string.Empty;
        public string Contrast = string.Empty;
        public string Sharpness = string.Empty;
        public string Dialing = string.Empty;
        public string AutoTrimming = string.Empty;
        public string RecordingDirection = string.Empty;
        public string MirrorImageType = string.Empty;
        public string ImageSize = string.Empty;
        public string ImageQuality = string.Empty;
        /// <summary>
        /// This default is one digit, while a decoded value always has two hex digits, for example
        /// "00".
        /// </summary>
        public string DrawingFlg = "0";
        public string DrawingFlg2 = string.Empty;
        /// <summary>
        /// Formatted with "D2" as decimal, not hex: 5 becomes "05" and 150 becomes "150".
        /// </summary>
        public string ActualRecMagNumerator = string.Empty;
        public string ActualRecMagDenominator = string.Empty;
        /// <summary>
        /// Only versions 4 and 5 fill these two fields, as the decimal text of a 4-byte and a
        /// 2-byte integer.
        /// </summary>
        public string TotalCount = string.Empty;
        public string WorkingDistance = string.Empty;
        /// <summary>
        /// Versions 2 and 3 read these from Notes 300..319 (20 bytes) and 320..439 (120 bytes).
        /// Versions 4 and 5 use 2576..2595 and 2596..2715, which are blocks of the same sizes.
        /// </summary>
        public string PatientId = string.Empty;
        public string PatientNm = string.Empty;
        public string PatientNameOrder = string.Empty;
        public string PatientInfoFlg1 = string.Empty;
        public string PatientInfoFlg2 = string.Empty;
        public string PatientInfoFlg3 = string.Empty;
        public string PatientInfoFlg4 = string.Empty;
        public string PatientInfoFlg5 = string.Empty;
        /// <summary>
        /// Filled from version 3 on, from the block 1030..1539.
        /// </summary>
        public string QR_PatientId = string.Empty;
        public string QR_PatientNameAlphabet = string.Empty;
        public string QR_PatientNameIdeograph = string.Empty;
        public string QR_PatientNamePhonetic = string.Empty;
        public string PatientGender = string.Empty;
        public string PatientBirthday = string.Empty;
        /// <summary>
        /// PatientAgeQR and the four PatientAge* fields read the same bytes 1519..1522: once as
        /// UTF-8 text, and once byte by byte as hex codes. QR_Reserve and QR_Reserve1..9 share
        /// 1531..1539 the same way.
        /// </summary>
        public string PatientAgeQR = string.Empty;
        public string PatientAgeDays = string.Empty;
        public string PatientAgeWeeks = string.Empty;
        public string PatientAgeMonths = string.Empty;
        public string PatientAgeYears = string.Empty;
        public string QR_Dt = string.Empty;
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
        public string PhotographerNameOrder = string.Empty;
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
        public string Reserve = string.Empty;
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
        /// <summary>
        /// Base64 text of 256-byte blocks, filled only for versions 4 and 5. Each is left unchanged
        /// when its block is all zero.
        /// </summary>
        public string PatientExtraInfo = string.Empty;
        public string OperatorExtraInfo = string.Empty;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// Only the flag needs setting here; the field initializers above give every other field
        /// its starting value.
        /// </summary>
        public MakerNoteDetail() => this.IsDecoded = false;
        #endregion

        #region メソッド
        /// <summary>
        /// MakerNoteをデコード
        /// </summary>
        /// <param name="exif">ExifInfo</param>
        /// <param name="key">暗号化キー</param>
        /// <param name="iv">ベクトル値</param>
        /// <returns></returns>
        public bool Decode(Lanvifen.Equipment.Images.ExifInfo exif, byte[] key, byte[] iv)
        {
            // An exception anywhere below lands in the catch, which clears the version and key
            // fields and returns false.
            try
            {
                // 37500 is the Exif tag id of MakerNote. If this yields null, reading byte 0 in
                // _GetUnEncryptInfo throws and Decode returns false.
                this.MakerNotes = exif.GetValueByByte(37500);

                // The header must be parsed first, because MajorVersion and EncryptType decide
                // every later step.
                if (!_GetUnEncryptInfo()) return false;

                // 暗号化されていない時とFときそれ以外はマスキングされている
                if (EncryptType.Equals("FF")) return false;
                // "FF" is also the code _Anonymize writes into byte 10. An anonymized copy fed
                // back through Decode therefore stops at that check with false, and IsDecoded is
                // left unchanged.
                if (EncryptType.Equals("01")) return false;

                // Versions other than 2 to 5 match no case. Nothing below is decoded and IsDecoded
                // is not set, but the method still returns true with only the header fields
                // filled.
                switch (this.MajorVersion)
                {
                    case 2:
                        #region Ver2.X
                        Notes = new byte[2048];
                        Array.Copy(MakerNotes, 0, Notes, 0, 15);
                        // Decrypts raw bytes 16..2047 into Notes as 127 blocks of 16. Any
                        // exception inside that step becomes false here.
                        if (!_DecriptMakerNote(16, 2048, key, iv)) return false;

                        // Version 2 defines only the settings bytes 100..161 and the patient text
                        // at 300..439. This branch therefore sets CustomMode and every field from
                        // offset 1024 on to empty, so no value is left over from an earlier
                        // decode.
                        CustomMode = string.Empty;
                        // The settings bytes 100..118 sit at the same offsets in every version,
                        // and each is stored as two hex digits.
                        Magnification = GetByByte(100).ToString("X2");
                        ShootingMode = GetByByte(101).ToString("X2");
                        FlashMode = GetByByte(102).ToString("X2");
                        BrightnessCorrection = GetByByte(103).ToString("X2");
                        LED_LightMode = GetByByte(104).ToString("X2");
                        LED_Brightness = GetByByte(105).ToString("X2");
                        FocusMode = GetByByte(106).ToString("X2");
                        AF_FrameX = GetByByte(107).ToString("X2");
                        AF_FrameY = GetByByte(108).ToString("X2");
                        ColorMode_Hue = GetByByte(109).ToString("X2");
                        ColorMode_Chroma = GetByByte(110).ToString("X2");
                        Contrast = GetByByte(111).ToString("X2");
                        Sharpness = GetByByte(112).ToString("X2");
                        Dialing = GetByByte(113).ToString("X2");
                        AutoTrimming = GetByByte(114).ToString("X2");
                        RecordingDirection = GetByByte(115).ToString("X2");
                        MirrorImageType = GetByByte(116).ToString("X2");
                        ImageSize = GetByByte(117).ToString("X2");
                        ImageQuality = GetByByte(118).ToString("X2");
                        DrawingFlg = GetByByte(150).ToString("X2");
                        DrawingFlg2 = string.Empty;
                        ActualRecMagNumerator = GetByByte(160).ToString("D2");
                        ActualRecMagDenominator = GetByByte(161).ToString("D2");
                        TotalCount = string.Empty;
                        WorkingDistance = string.Empty;
                        // Version 2 only trims NULs and whitespace at the ends. For a field
                        // holding "AB\0XY\0\0" this gives "AB\0XY", whereas version 3 first keeps
                        // only the text before the first NUL through _TruncateStr and gets "AB".
                        PatientId = GetByString(Encoding.UTF8, 300, 319).Trim('\0').Trim();
                        PatientNm = GetByString(Encoding.UTF8, 320, 439).Trim('\0').Trim();
                        PatientNameOrder = string.Empty;
                        PatientInfoFlg1 = string.Empty;
                        PatientInfoFlg2 = string.Empty;
                        PatientInfoFlg3 = string.Empty;
                        PatientInfoFlg4 = string.Empty;
                        PatientInfoFlg5 = string.Empty;
                        QR_PatientId = string.Empty;
                        QR_PatientNameAlphabet = string.Empty;
                        QR_PatientNameIdeograph = string.Empty;
                        QR_PatientNamePhonetic = string.Empty;
                        PatientGender = string.Empty;
                        PatientBirthday = string.Empty;
                        PatientAgeQR = string.Empty;
                        PatientAgeDays = string.Empty;
                        PatientAgeWeeks = string.Empty;
                        PatientAgeMonths = string.Empty;
                        PatientAgeYears = string.Empty;
                        QR_Dt = string.Empty;
                        QR_Reserve = string.Empty;
                        QR_Reserve1 = string.Empty;
                        QR_Reserve2 = string.Empty;
                        QR_Reserve3 = string.Empty;
                        QR_Reserve4 = string.Empty;
                        QR_Reserve5 = string.Empty;
                        QR_Reserve6 = string.Empty;
                        QR_Reserve7 = string.Empty;
                        QR_Reserve8 = string.Empty;
                        QR_Reserve9 = string.Empty;
                        PhotographerNameOrder = string.Empty;
                        PhotographerInfoFlg1 = string.Empty;
                        PhotographerInfoFlg2 = string.Empty;
                        PhotographerInfoFlg3 = string.Empty;
                        PhotographerInfoFlg4 = string.Empty;
                        PhotographerInfoFlg5 = string.Empty;
                        PhotographerNameId = string.Empty;
                        PhotographerNameAlphabet = string.Empty;
                        PhotographerNameIdeograph = string.Empty;
                        PhotographerNamePhonetic = string.Empty;
                        PhotographerJobCategory = string.Empty;
                        Reserve = string.Empty;
                        Reserve_2_01 = string.Empty;
                        Reserve_2_02 = string.Empty;
                        Reserve_2_03 = string.Empty;
                        Reserve_2_04 = string.Empty;
                        Reserve_2_05 = string.Empty;
                        Reserve_2_06 = string.Empty;
                        Reserve_2_07 = string.Empty;
                        Reserve_2_08 = string.Empty;
                        Reserve_2_09 = string.Empty;
                        Reserve_2_10 = string.Empty;
                        Reserve_2_11 = string.Empty;
                        Reserve_2_12 = string.Empty;
                        Reserve_2_13 = string.Empty;
                        Reserve_2_14 = string.Empty;
                        Reserve_2_15 = string.Empty;
                        Reserve_2_16 = string.Empty;
                        Reserve_2_17 = string.Empty;
                        Reserve_2_18 = string.Empty;
                        Reserve_2_19 = string.Empty;
                        Reserve_2_20 = string.Empty;
                        PatientExtraInfo = string.Empty;
                        OperatorExtraInfo = string.Empty;

                        // The flag is set only after every field read above has succeeded. An
                        // exception midway goes to the catch, which sets it false.
                        this.IsDecoded = true;
                        #endregion
                        break;
                    // Same 2048-byte buffer and the same offsets 100..439 as version 2, plus the
                    // QR patient and photographer block 1024..2047.
                    case 3:
                        #region Ver3.X
                        Notes = new byte[2048];
                        Array.Copy(MakerNotes, 0, Notes, 0, 15);
                        if (!_DecriptMakerNote(16, 2048, key, iv)) return false;

                        CustomMode = string.Empty;
                        Magnification = GetByByte(100).ToString("X2");
                        ShootingMode = GetByByte(101).ToString("X2");
                        FlashMode = GetByByte(102).ToString("X2");
                        BrightnessCorrection = GetByByte(103).ToString("X2");
                        LED_LightMode = GetByByte(104).ToString("X2");
                        LED_Brightness = GetByByte(105).ToString("X2");
                        FocusMode = GetByByte(106).ToString("X2");
                        AF_FrameX = GetByByte(107).ToString("X2");
                        AF_FrameY = GetByByte(108).ToString("X2");
                        ColorMode_Hue = GetByByte(109).ToString("X2");
                        ColorMode_Chroma = GetByByte(110).ToString("X2");
                        Contrast = GetByByte(111).ToString("X2");
                        Sharpness = GetByByte(112).ToString("X2");
                        Dialing = GetByByte(113).ToString("X2");
                        AutoTrimming = GetByByte(114).ToString("X2");
                        RecordingDirection = GetByByte(115).ToString("X2");
                        MirrorImageType = GetByByte(116).ToString("X2");
                        ImageSize = GetByByte(117).ToString("X2");
                        ImageQuality = GetByByte(118).ToString("X2");
                        DrawingFlg = GetByByte(150).ToString("X2");
                        DrawingFlg2 = string.Empty;
                        ActualRecMagNumerator = GetByByte(160).ToString("D2");
                        ActualRecMagDenominator = GetByByte(161).ToString("D2");
                        TotalCount = string.Empty;
                        WorkingDistance = string.Empty;
                        PatientId = _TruncateStr(GetByString(Encoding.UTF8, 300, 319), "\0").Trim('\0').Trim();
                        PatientNm = _TruncateStr(GetByString(Encoding.UTF8, 320, 439), "\0").Trim('\0').Trim();
                        // Byte 1024 gives the name-order code that _SortPatientName switches on.
                        PatientNameOrder = GetByByte(1024).ToString("X2");
                        PatientInfoFlg1 = GetByByte(1025).ToString("X2");
                        PatientInfoFlg2 = GetByByte(1026).ToString("X2");
                        PatientInfoFlg3 = GetByByte(1027).ToString("X2");
                        PatientInfoFlg4 = GetByByte(1028).ToString("X2");
                        PatientInfoFlg5 = GetByByte(1029).ToString("X2");
                        QR_PatientId = _TruncateStr(GetByString(Encoding.UTF8, 1030, 1049), "\0").Trim('\0').Trim();
                        QR_PatientNameAlphabet = _TruncateStr(GetByString(Encoding.UTF8, 1050, 1117), "\0").Trim('\0').Trim();
                        QR_PatientNameIdeograph = _TruncateStr(GetByString(Encoding.UTF8, 1118, 1313), "\0").Trim('\0').Trim();
                        QR_PatientNamePhonetic = _TruncateStr(GetByString(Encoding.UTF8, 1314, 1509), "\0").Trim('\0').Trim();
                        // A range of one byte, read as a single UTF-8 character.
                        PatientGender = GetByString(Encoding.UTF8, 1510, 1510).Trim('\0').Trim();
                        PatientBirthday = GetByString(Encoding.UTF8, 1511, 1518).Trim('\0').Trim();
                        PatientAgeQR = GetByString(Encoding.UTF8, 1519, 1522).Trim('\0').Trim();
                        // Each age byte is shown as hex: a byte of 0x12 becomes "12", not its
                        // decimal value 18.
                        PatientAgeDays = GetByByte(1519).ToString("X2");
                        PatientAgeWeeks = GetByByte(1520).ToString("X2");
                        PatientAgeMonths = GetByByte(1521).ToString("X2");
                        PatientAgeYears = GetByByte(1522).ToString("X2");
                        QR_Dt = GetByString(Encoding.UTF8, 1523, 1530).Trim('\0').Trim();
                        QR_Reserve = GetByString(Encoding.UTF8, 1531, 1539).Trim('\0').Trim();
                        QR_Reserve1 = GetByByte(1531).ToString("X2");
                        QR_Reserve2 = GetByByte(1532).ToString("X2");
                        QR_Reserve3 = GetByByte(1533).ToString("X2");
                        QR_Reserve4 = GetByByte(1534).ToString("X2");
                        QR_Reserve5 = GetByByte(1535).ToString("X2");
                        QR_Reserve6 = GetByByte(1536).ToString("X2");
                        QR_Reserve7 = GetByByte(1537).ToString("X2");
                        QR_Reserve8 = GetByByte(1538).ToString("X2");
                        QR_Reserve9 = GetByByte(1539).ToString("X2");
                        PhotographerNameOrder = GetByByte(1540).ToString("X2");
                        PhotographerInfoFlg1 = GetByByte(1541).ToString("X2");
                        PhotographerInfoFlg2 = GetByByte(1542).ToString("X2");
                        PhotographerInfoFlg3 = GetByByte(1543).ToString("X2");
                        PhotographerInfoFlg4 = GetByByte(1544).ToString("X2");
                        PhotographerInfoFlg5 = GetByByte(1545).ToString("X2");
                        // Photographer strings are not cut at the first NUL; they are only trimmed
                        // at the ends.
                        PhotographerNameId = GetByString(Encoding.UTF8, 1546, 1565).Trim('\0').Trim();
                        PhotographerNameAlphabet = GetByString(Encoding.UTF8, 1566, 1633).Trim('\0').Trim();
                        PhotographerNameIdeograph = GetByString(Encoding.UTF8, 1634, 1829).Trim('\0').Trim();
                        PhotographerNamePhonetic = GetByString(Encoding.UTF8, 1830, 2025).Trim('\0').Trim();
                        // The single-byte fields run from 2026 to 2047, and 2047 is the last byte
                        // of the 2048-byte buffer.
                        PhotographerJobCategory = GetByByte(2026).ToString("X2");
                        Reserve = GetByByte(2027).ToString("X2");
                        Reserve_2_01 = GetByByte(2028).ToString("X2");
                        Reserve_2_02 = GetByByte(2029).ToString("X2");
                        Reserve_2_03 = GetByByte(2030).ToString("X2");
                        Reserve_2_04 = GetByByte(2031).ToString("X2");
                        Reserve_2_05 = GetByByte(2032).ToString("X2");
                        Reserve_2_06 = GetByByte(2033).ToString("X2");
                        Reserve_2_07 = GetByByte(2034).ToString("X2");
                        Reserve_2_08 = GetByByte(2035).ToString("X2");
                        Reserve_2_09 = GetByByte(2036).ToString("X2");
                        Reserve_2_10 = GetByByte(2037).ToString("X2");
                        Reserve_2_11 = GetByByte(2038).ToString("X2");
                        Reserve_2_12 = GetByByte(2039).ToString("X2");
                        Reserve_2_13 = GetByByte(2040).ToString("X2");
                        Reserve_2_14 = GetByByte(2041).ToString("X2");
                        Reserve_2_15 = GetByByte(2042).ToString("X2");
                        Reserve_2_16 = GetByByte(2043).ToString("X2");
                        Reserve_2_17 = GetByByte(2044).ToString("X2");
                        Reserve_2_18 = GetByByte(2045).ToString("X2");
                        Reserve_2_19 = GetByByte(2046).ToString("X2");
                        Reserve_2_20 = GetByByte(2047).ToString("X2");
                        // Version 3 has no extra-info blocks, so both fields are cleared.
                        PatientExtraInfo = string.Empty;
                        OperatorExtraInfo = string.Empty;

                        this.IsDecoded = true;
                        #endregion
                        break;
                    // Versions 4 and 5 share one layout. The header extends to byte 47, so
                    // decryption starts at 48, and the buffer grows to 3072 bytes.
                    case 4:
                    case 5:
                        #region Ver4.X
                        Notes = new byte[3072];
                        Array.Copy(MakerNotes, 0, Notes, 0, 47);
                        // (3072 - 48) / 16 gives 189 blocks, the last written to 3056..3071.
                        if (!_DecriptMakerNote(48, 3072, key, iv)) return false;

                        // Only this layout defines CustomMode, at byte 99.
                        CustomMode = GetByByte(99).ToString("X2");
                        Magnification = GetByByte(100).ToString("X2");
                        ShootingMode = GetByByte(101).ToString("X2");
                        FlashMode = GetByByte(102).ToString("X2");
                        BrightnessCorrection = GetByByte(103).ToString("X2");
                        LED_LightMode = GetByByte(104).ToString("X2");
                        LED_Brightness = GetByByte(105).ToString("X2");
                        FocusMode = GetByByte(106).ToString("X2");
                        AF_FrameX = GetByByte(107).ToString("X2");
                        AF_FrameY = GetByByte(108).ToString("X2");
                        ColorMode_Hue = GetByByte(109).ToString("X2");
                        ColorMode_Chroma = GetByByte(110).ToString("X2");
                        Contrast = GetByByte(111).ToString("X2");
                        Sharpness = GetByByte(112).ToString("X2");
                        Dialing = GetByByte(113).ToString("X2");
                        AutoTrimming = GetByByte(114).ToString("X2");
                        RecordingDirection = GetByByte(115).ToString("X2");
                        MirrorImageType = GetByByte(116).ToString("X2");
                        ImageSize = GetByByte(117).ToString("X2");
                        ImageQuality = GetByByte(118).ToString("X2");
                        DrawingFlg = GetByByte(150).ToString("X2");
                        DrawingFlg2 = GetByByte(151).ToString("X2");
                        ActualRecMagNumerator = GetByByte(160).ToString("D2");
                        ActualRecMagDenominator = GetByByte(161).ToString("D2");
                        // BitConverter uses the machine's byte order. On a little-endian machine,
                        // bytes 0A 00 00 00 give "10". WorkingDistance is a signed Int16, so FF FF
                        // gives "-1".
                        TotalCount = BitConverter.ToInt32(_GetBytes(162, 165), 0).ToString();
                        WorkingDistance = BitConverter.ToInt16(_GetBytes(166, 167), 0).ToString();
                        // PatientId and PatientNm are not read here. This layout stores them after
                        // the extra-info blocks, at 2576 onward.
                        PatientNameOrder = GetByByte(1024).ToString("X2");
                        PatientInfoFlg1 = GetByByte(1025).ToString("X2");
                        PatientInfoFlg2 = GetByByte(1026).ToString("X2");
                        PatientInfoFlg3 = GetByByte(1027).ToString("X2");
                        PatientInfoFlg4 = GetByByte(1028).ToString("X2");
                        PatientInfoFlg5 = GetByByte(1029).ToString("X2");
                        QR_PatientId = _TruncateStr(GetByString(Encoding.UTF8, 1030, 1049), "\0").Trim('\0').Trim();
                        QR_PatientNameAlphabet = _TruncateStr(GetByString(Encoding.UTF8, 1050, 1117), "\0").Trim('\0').Trim();
                        // When the order code is "FF", this field is not assigned and keeps its
                        // prior value (empty on a fresh instance). GetSortProcessPatientName reads
                        // bytes 1118..1313 itself in that case.
                        if (!PatientNameOrder.Equals("FF")) QR_PatientNameIdeograph = _TruncateStr(GetByString(Encoding.UTF8, 1118, 1313), "\0").Trim('\0').Trim();
                        QR_PatientNamePhonetic = _TruncateStr(GetByString(Encoding.UTF8, 1314, 1509), "\0").Trim('\0').Trim();
                        PatientGender = GetByString(Encoding.UTF8, 1510, 1510).Trim('\0').Trim();
                        PatientBirthday = GetByString(Encoding.UTF8, 1511, 1518).Trim('\0').Trim();
                        PatientAgeQR = GetByString(Encoding.UTF8, 1519, 1522).Trim('\0').Trim();
                        PatientAgeDays = GetByByte(1519).ToString("X2");
                        PatientAgeWeeks = GetByByte(1520).ToString("X2");
                        PatientAgeMonths = GetByByte(1521).ToString("X2");
                        PatientAgeYears = GetByByte(1522).ToString("X2");
                        QR_Dt = GetByString(Encoding.UTF8, 1523, 1530).Trim('\0').Trim();
                        QR_Reserve = GetByString(Encoding.UTF8, 1531, 1539).Trim('\0').Trim();
                        QR_Reserve1 = GetByByte(1531).ToString("X2");
                        QR_Reserve2 = GetByByte(1532).ToString("X2");
                        QR_Reserve3 = GetByByte(1533).ToString("X2");
                        QR_Reserve4 = GetByByte(1534).ToString("X2");
                        QR_Reserve5 = GetByByte(1535).ToString("X2");
                        QR_Reserve6 = GetByByte(1536).ToString("X2");
                        QR_Reserve7 = GetByByte(1537).ToString("X2");
                        QR_Reserve8 = GetByByte(1538).ToString("X2");
                        QR_Reserve9 = GetByByte(1539).ToString("X2");
                        PhotographerNameOrder = GetByByte(1540).ToString("X2");
                        PhotographerInfoFlg1 = GetByByte(1541).ToString("X2");
                        PhotographerInfoFlg2 = GetByByte(1542).ToString("X2");
                        PhotographerInfoFlg3 = GetByByte(1543).ToString("X2");
                        PhotographerInfoFlg4 = GetByByte(1544).ToString("X2");
                        PhotographerInfoFlg5 = GetByByte(1545).ToString("X2");
                        PhotographerNameId = GetByString(Encoding.UTF8, 1546, 1565).Trim('\0').Trim();
                        PhotographerNameAlphabet = GetByString(Encoding.UTF8, 1566, 1633).Trim('\0').Trim();
                        PhotographerNameIdeograph = GetByString(Encoding.UTF8, 1634, 1829).Trim('\0').Trim();
                        PhotographerNamePhonetic = GetByString(Encoding.UTF8, 1830, 2025).Trim('\0').Trim();
                        PhotographerJobCategory = GetByByte(2026).ToString("X2");
                        Reserve = GetByByte(2027).ToString("X2");
                        Reserve_2_01 = GetByByte(2028).ToString("X2");
                        Reserve_2_02 = GetByByte(2029).ToString("X2");
                        Reserve_2_03 = GetByByte(2030).ToString("X2");
                        Reserve_2_04 = GetByByte(2031).ToString("X2");
                        Reserve_2_05 = GetByByte(2032).ToString("X2");
                        Reserve_2_06 = GetByByte(2033).ToString("X2");
                        Reserve_2_07 = GetByByte(2034).ToString("X2");
                        Reserve_2_08 = GetByByte(2035).ToString("X2");
                        Reserve_2_09 = GetByByte(2036).ToString("X2");
                        Reserve_2_10 = GetByByte(2037).ToString("X2");
                        Reserve_2_11 = GetByByte(2038).ToString("X2");
                        Reserve_2_12 = GetByByte(2039).ToString("X2");
                        Reserve_2_13 = GetByByte(2040).ToString("X2");
                        Reserve_2_14 = GetByByte(2041).ToString("X2");
                        Reserve_2_15 = GetByByte(2042).ToString("X2");
                        Reserve_2_16 = GetByByte(2043).ToString("X2");
                        Reserve_2_17 = GetByByte(2044).ToString("X2");
                        Reserve_2_18 = GetByByte(2045).ToString("X2");
                        Reserve_2_19 = GetByByte(2046).ToString("X2");
                        Reserve_2_20 = GetByByte(2047).ToString("X2");

                        // Two 256-byte blocks, 2064..2319 and 2320..2575. Base64 of 256 bytes is
                        // 86 groups of 4, which is 344 characters. Each block is sliced again for
                        // the conversion, which reads the same bytes.
                        byte[] patientExtraInfo = _GetBytes(2064, 2319);
                        if (!_CheckAllZero(patientExtraInfo)) PatientExtraInfo = Convert.ToBase64String(_GetBytes(2064, 2319));
                        byte[] operatorExtraInfo = _GetBytes(2320, 2575);
                        if (!_CheckAllZero(operatorExtraInfo)) OperatorExtraInfo = Convert.ToBase64String(_GetBytes(2320, 2575));

                        // Both are cut only at the ends, with no truncation at the first NUL.
                        PatientId = GetByString(Encoding.UTF8, 2576, 2595).Trim('\0').Trim();
                        PatientNm = GetByString(Encoding.UTF8, 2596, 2715).Trim('\0').Trim();
                        this.IsDecoded = true;
                        #endregion
                        break;
                }

                // Reached after a version branch completes, and also for unknown versions where
                // nothing was decoded.
                return true;
            }
            catch
            {
                // Only these fields are cleared. Others keep whatever the failed branch had
                // already assigned, so IsDecoded is the value to check.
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

        /// <summary>
        /// デコード内容を文字列として取得
        /// </summary>
        /// <param name="encode">Encodeオブジェクト</param>
        /// <param name="idx_s">開始Indexの位置</param>
        /// <param name="idx_e">終了Indexの位置</param>
        /// <returns></returns>
        public string GetByString(Encoding encode, int idx_s, int idx_e)
        {
            try
            {
                // Indices are inclusive, so 1510..1510 reads one byte. A start past the end gives
                // empty. An out-of-range slice, or a call before decryption, makes _GetBytes
                // return null, and the catch then returns empty.
                return idx_s <= idx_e ? encode.GetString(_GetBytes(idx_s, idx_e)) : string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// デコード内容をByte型として取得
        /// </summary>
        /// <param name="idx">Indexの位置</param>
        /// <returns></returns>
        public byte GetByByte(int idx)
        {
            try
            {
                // _GetBytes returns null for an out-of-range index. Indexing that null throws, and
                // the catch returns 0, so a 0 here can mean either a real zero byte or a failed
                // read.
                return _GetBytes(idx, idx)[0];
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// MakerNoteを文字列として取得
        /// </summary>
        /// <param name="encode">Encodeオブジェクト</param>
        /// <returns></returns>
        public string GetMakerNoteByString(Encoding encode)
        {
            try
            {
                // This decodes the decrypted Notes buffer over the raw tag's length. If the raw
                // tag is longer than Notes, or Decode has not run, the slice fails and the result
                // is empty.
                return GetByString(encode, 0, this.MakerNotes.Length - 1);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// disguiseNotesを取得
        /// </summary>
        /// <returns></returns>
        public byte[] GetMakerNoteByAnonymize()
        {
            try
            {
                // The result is null when MakerNotes is null or any overwrite step fails.
                return _Anonymize(this.MakerNotes);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// PatientIDの優先パターンを取得
        /// </summary>
        /// <returns></returns>
        public string GetPriorityPatientId()
        {
            try
            {
                // A non-blank QR id wins. Otherwise the plain PatientId is returned. Both are
                // trimmed.
                if (this.QR_PatientId.Trim().Equals(string.Empty)) return this.PatientId.Trim();
                return this.QR_PatientId.Trim();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// PatientNameの優先パターンを取得
        /// </summary>
        /// <returns></returns>
        public string GetPriorityPatientNm()
        {
            try
            {
                // Only the QR id being blank decides this. When it is blank, the plain name is
                // used even if the QR name fields hold text.
                if (this.QR_PatientId.Trim().Equals(string.Empty)) return this.PatientNm.Trim();
                // Versions up to 3 sort only the ideograph name, with no fallback to phonetic or
                // alphabet. An empty ideograph field gives empty.
                if (this.MajorVersion <= 3) return _SortPatientName(QR_PatientNameIdeograph);
                return GetSortProcessPatientName();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// PatientNameを優先パターンで整列する（基底）
        /// </summary>
        /// <returns></returns>
        public string GetSortProcessPatientName()
        {
            try
            {
                // For order code "FF", the raw ideograph bytes are returned without reordering.
                // Otherwise the first non-empty name among ideograph, phonetic and alphabet is
                // reordered by PatientNameOrder.
                if (PatientNameOrder.Equals("FF")) return _TruncateStr(GetByString(Encoding.UTF8, 1118, 1313), "\0").Trim('\0').Trim();
                if (QR_PatientNameIdeograph.Length > 0) return _SortPatientName(QR_PatientNameIdeograph);
                if (QR_PatientNamePhonetic.Length > 0) return _SortPatientName(QR_PatientNamePhonetic);
                if (QR_PatientNameAlphabet.Length > 0) return _SortPatientName(QR_PatientNameAlphabet);
                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 暗号化部以前の、平文情報をデコードして格納
        /// </summary>
        /// <returns></returns>
        private bool _GetUnEncryptInfo()
        {
            try
            {
                // ToString followed by int.Parse yields the byte's decimal value, so 0x04 gives 4.
                MajorVersion = int.Parse(MakerNotes[0].ToString());
                MinorVersion = int.Parse(MakerNotes[1].ToString());
                // Bytes 2..9 are eight ASCII characters, kept without trimming.
                SerialNo = Encoding.ASCII.GetString(_GetBytes(MakerNotes, 2, 9));
                // Byte 10 is stored as two hex digits, which Decode compares against "FF" and
                // "01".
                EncryptType = MakerNotes[10].ToString("X2");

                if (this.MajorVersion == 4 || this.MajorVersion == 5)
                {
                    // The owner is 20 ASCII bytes, 11..30, cut at the first NUL.
                    CameraOwner = _TruncateStr(Encoding.ASCII.GetString(_GetBytes(MakerNotes, 11, 30)), "\0").Trim('\0').Trim();
                    // A zero byte means no identifier and gives empty. Any other value is stored
                    // as hex.
                    if (MakerNotes[31].ToString("X2").Equals("00")) CameraIdentChar = string.Empty;
                    else CameraIdentChar = _GetBytes(MakerNotes, 31, 31)[0].ToString("X2");
                    // The timezone is four ASCII characters at 32..35. The summer-time byte 36 is
                    // stored as hex.
                    Timezone = Encoding.ASCII.GetString(_GetBytes(MakerNotes, 32, 35));
                    SummerTime = _GetBytes(MakerNotes, 36, 36)[0].ToString("X2");
                }
                else CameraOwner = CameraIdentChar = Timezone = SummerTime = string.Empty;

                return true;
            }
            catch
            {
                // A null or too-short raw array ends up here. Fields already assigned above keep
                // their values.
                return false;
            }

        }

        /// <summary>
        /// Fills Notes by decrypting raw MakerNotes from startIndex up to dataLength in 16-byte
        /// blocks, and returns false on any exception.
        /// </summary>
        private bool _DecriptMakerNote(int startIndex, int dataLength, byte[] key, byte[] iv)
        {
            try
            {
                // A fresh zeroed buffer is created, so bytes below startIndex stay zero and only
                // decrypted blocks are filled.
                Notes = new byte[dataLength];
                byte[] result;
                int size = 16;

                // Blocks start at startIndex, startIndex+16, and so on while below dataLength.
                // With 16 and 2048, the last block starts at 2032 and fills 2032..2047. The gap
                // dataLength - startIndex must be a multiple of 16, or the last copy runs past the
                // buffer. Both callers meet this, with gaps of 2032 and 3024.
                for (int currPosition = startIndex; currPosition < dataLength; currPosition += size)
                {
                    // Each call decrypts 16 raw bytes at currPosition in ECB mode with zero
                    // padding. In ECB every block decrypts independently of its neighbours, which
                    // is why _CopyPaste can place a copied block anywhere on a 16-byte boundary.
                    result = Lanvifen.Equipment.Encrypt.AES.Decrypt(this.MakerNotes, key, iv,
                        currPosition, size, System.Security.Cryptography.CipherMode.ECB, System.Security.Cryptography.PaddingMode.Zeros);

                    // Results are copied to the same offset they came from, keeping Notes offsets
                    // equal to raw offsets.
                    for (int idx = 0; idx < size; idx++) this.Notes[currPosition + idx] = result[idx];
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 抽出調整済みのbyte列を取得
        /// </summary>
        /// <param name="idx_s">開始Indexの位置</param>
        /// <param name="idx_e">終了Index位置</param>
        /// <returns></returns>
        private byte[] _GetBytes(int idx_s, int idx_e) => _GetBytes(this.Notes, idx_s, idx_e);

        /// <summary>
        /// 抽出調整済みのbyte列を取得
        /// </summary>
        /// <param name="target">変換対象のbyte配列</param>
        /// <param name="idx_s">開始Indexの位置</param>
        /// <param name="idx_e">終了Indexの位置</param>
        /// <returns></returns>
        private byte[] _GetBytes(byte[] target, int idx_s, int idx_e)
        {
            // Takes an inclusive range of length idx_e - idx_s + 1, so 162..165 gives 4 bytes.
            // idx_s equal to idx_e + 1 gives an empty array. A null target or an out-of-range
            // index gives null.
            try
            {
                var result = new byte[idx_e - idx_s + 1];
                int loopIdx = 0;

                for (int idx = idx_s; idx <= idx_e; idx++)
                {
                    result[loopIdx] = target[idx];
                    loopIdx++;
                }

                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// エンディアンを反映した値を取得
        /// </summary>
        /// <param name="idx_s">開始Indexの位置</param>
        /// <param name="idx_e">終了Indexの位置</param>
        /// <param name="reverseFlg">エンディアン変換有無</param>
        /// <returns></returns>
        private byte[] _GetByBytesEndian(int idx_s, int idx_e, bool reverseFlg)
        {
            // The slice is reversed in place when the flag is set. A null slice makes
            // Array.Reverse throw, and the catch returns null.
            try
            {
                var buf = _GetBytes(idx_s, idx_e);
                if (reverseFlg) Array.Reverse(buf);
                return buf;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 途中の文字を抽出
        /// </summary>
        /// <param name="s">変換対象文字列</param>
        /// <param name="endPoint">始点から終点までを変換する時の終点の指標</param>
        /// <returns></returns>
        private string _TruncateStr(string s, string endPoint)
        {
            try
            {
                // IndexOf finds the first occurrence of endPoint, and the text before it is kept.
                // When endPoint is absent, the whole string is returned, and a null input is
                // returned as is by the catch.
                int len = s.IndexOf(endPoint);
                return len == -1 ? s : s.Substring(0, len);
            }
            catch
            {
                return s;
            }
        }

        /// <summary>
        /// PatientNameを優先パターンで整列する
        /// </summary>
        /// <param name="patientName">変換対象文字列</param>
        /// <returns></returns>
        private string _SortPatientName(string patientName)
        {
            try
            {
                // Returns empty at once for an empty name, so no order code is applied.
                if (patientName.Length == 0) return string.Empty;
                char[] ch = { '^' };
                // Name parts are separated by '^'. "A^B^C" with code "00" gives "A C B". Too few
                // parts for the chosen pattern throws IndexOutOfRange, and the catch returns
                // empty: "A^B" with "00" gives empty, but with "04" gives "A B".
                string[] buf = patientName.Split(ch);
                string result = string.Empty;

                // An unknown code, including "FF", hits default and leaves the result empty.
                switch (PatientNameOrder)
                {
                    case "00": // 姓MID 名
                        result = string.Format("{0} {1} {2}", buf[0], buf[2], buf[1]);
                        break;
                    case "01": // 名MID 姓
                        result = string.Format("{0} {1} {2}", buf[1], buf[2], buf[0]);
                        break;
                    case "02": // 姓 名MID
                        result = string.Format("{0} {1} {2}", buf[0], buf[1], buf[2]);
                        break;
                    case "03": // 名 姓MID
                        result = string.Format("{0} {1} {2}", buf[1], buf[0], buf[2]);
                        break;
                    case "04": // 姓 名
                        result = string.Format("{0} {1}", buf[0], buf[1]);
                        break;
                    case "05": // 名 姓
                        result = string.Format("{0} {1}", buf[1], buf[0]);
                        break;
                    default:
                        break;

                }

                // An empty middle part leaves two spaces, which are collapsed here: "A^^B" with
                // "02" first formats as "A  B" and ends as "A B".
                result = result.Replace("  ", " ").Trim();

                return result;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 個人情報を匿名化
        /// </summary>
        /// <param name="target">元データ配列</param>
        /// <returns></returns>
        private byte[] _Anonymize(byte[] target)
        {
            try
            {
                // The raw array is cloned so MakerNotes itself is never changed.
                byte[] buf = (byte[])target.Clone();

                if (this.MajorVersion <= 3)
                {
                    // 288 + 10*16 = 448, so bytes 288..447 are overwritten, enclosing the patient
                    // id and name at 300..439. The second call covers 1024 + 64*16, which is
                    // 1024..2047. Both starts are multiples of 16, so every pasted copy lines up
                    // with a cipher block.
                    if (!_CopyPaste(ref buf, 288, 10)) return null;
                    if (!_CopyPaste(ref buf, 1024, 64)) return null;
                }
                // Version4
                else
                {
                    // Zeroes from 1024 to the end of the array. This covers the QR and
                    // photographer block, the extra info at 2064..2575 and the patient fields at
                    // 2576..2715. An array of 1024 bytes or fewer leaves the loop body unrun.
                    if (!_PaddingZero(ref buf, 1024, MakerNotes.Length - 1)) return null;
                }

                // Byte 10 is the encrypt-type byte. Setting it to 0xFF makes Decode stop early
                // with false on this copy.
                buf[10] = 0xFF;

                return buf;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Writes zero over the inclusive range idx_s..idx_e. An index past the end throws, and
        /// false is returned with the earlier bytes already zeroed.
        /// </summary>
        private bool _PaddingZero(ref byte[] target, int idx_s, int idx_e)
        {
            try
            {
                for (int idx = idx_s; idx <= idx_e; idx++) target[idx] = 0;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 個人情報に特定のデータをコピーペースト
        /// </summary>
        /// <param name="target">変換対象のbyte配列</param>
        /// <param name="indexNo">コピー先のIndex番号</param>
        /// <param name="maxRow">KeyとIVの16Byteのコピーペーストを繰り返す回数</param>
        /// <returns></returns>
        private bool _CopyPaste(ref byte[] target, int indexNo, int maxRow)
        {
            try
            {
                // The source is the 16-byte block at 272..287, just before the first paste target
                // at 288.
                var srcCopy = _GetBytes(target, 272, 287);

                for (int idx = 0; idx < maxRow; idx++)
                {
                    for (int data = 0; data < 16; data++)
                    {
                        // indexNo keeps advancing across rows, so maxRow*16 bytes are written in
                        // sequence. Running past the end returns false, leaving the clone partly
                        // overwritten.
                        target[indexNo] = srcCopy[data];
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
        /// Reports whether every byte is zero. A null array lands in the catch and counts as all
        /// zero, so Decode then leaves the extra-info field unchanged.
        /// </summary>
        private bool _CheckAllZero(byte[] target)
        {
            try
            {
                for (int idx = 0; idx < target.Length; idx++) if (!target[idx].ToString("X2").Equals("00")) return false;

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
