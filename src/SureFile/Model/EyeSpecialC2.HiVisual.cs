/*
 * Holds one image's maker-note metadata as a serializable record in four sections: camera,
 * shooting conditions, patient and operator. The constructor creates the four section objects, and
 * SetData then copies a MakerNoteDetail into them. Most coded values go through
 * CommonUtil.HexPrefix, while versions, IDs, names and the magnification parts are copied in plain
 * form. Patient and operator details beyond the ID and name are copied only when the note's major
 * version is 3 or higher; for older notes they are cleared. Both methods swallow every exception,
 * so a failure leaves the record partly filled and never reaches the caller.
 */
using System.Xml.Serialization;
using Lanvifen.Equipment.Util;

namespace SureFile.Model
{
    /// <summary>
    /// The sections are public fields, so callers can read or replace them directly. SetData
    /// expects all four to be non-null, and a section set to null stops SetData at its first write
    /// into that section.
    /// </summary>
    [System.Serializable()]
    public class EyeSpecialC2
    {
        /// <summary>
        /// Camera version and serial, filled by SetData for every note version.
        /// </summary>
        public XML_CameraInfo CameraInfo;

        /// <summary>
        /// Shooting conditions, filled for every note version.
        /// </summary>
        public XML_Conditions Conditions;

        /// <summary>
        /// Patient section; for notes below major version 3, only the ID and name carry data.
        /// </summary>
        public XML_PatientInfo PatientInfo;

        /// <summary>
        /// Operator section; for notes below major version 3, every field is set to an empty
        /// string.
        /// </summary>
        public XML_OperatorInfo OperatorInfo;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EyeSpecialC2()
        {
            // If a section constructor throws, the exception is dropped and the sections after it
            // stay null. SetData then fails at its first write to a null section, and that failure
            // is swallowed too.
            try
            {
                this.CameraInfo = new XML_CameraInfo();
                this.Conditions = new XML_Conditions();
                this.PatientInfo = new XML_PatientInfo();
                this.OperatorInfo = new XML_OperatorInfo();
            }
            catch
            {
            }
        }

        /// <summary>
        /// データを格納します。
        /// </summary>
        /// <param name="makerNote"></param>
        public void SetData(AppLogic.MakerNoteDetail makerNote)
        {
            // Both branches below write every patient and operator field, so reusing an instance
            // never keeps values from an earlier note. For example, a version 3 note followed by a
            // version 2 note leaves PatientSex empty, not the old value. A null makerNote throws
            // on the first read and is caught before anything changes.
            try
            {

                // カメラ情報
                CameraInfo.MajorVersion = makerNote.MajorVersion.ToString();
                // Version numbers are stored as their ToString text rather than through HexPrefix,
                // so they read differently from the coded fields below.
                CameraInfo.MinorVersion = makerNote.MinorVersion.ToString();
                CameraInfo.Serial = makerNote.SerialNo;

                // 各操作条件情報
                Conditions.SelectedMag = CommonUtil.HexPrefix(makerNote.Magnification); // 選択倍率
                Conditions.ShootingMode = CommonUtil.HexPrefix(makerNote.ShootingMode); // 撮影モード
                Conditions.FlashMode = CommonUtil.HexPrefix(makerNote.FlashMode); // フラッシュモード
                Conditions.Brightness = CommonUtil.HexPrefix(makerNote.BrightnessCorrection); // 明るさ補正
                Conditions.LED = CommonUtil.HexPrefix(makerNote.LED_LightMode); // LEDライトモード
                Conditions.LEDLighting = CommonUtil.HexPrefix(makerNote.LED_Brightness); // LEDの明るさ
                Conditions.FocusMode = CommonUtil.HexPrefix(makerNote.FocusMode); // フォーカスモード
                Conditions.AFSpot_X = CommonUtil.HexPrefix(makerNote.AF_FrameX); // AFスポットポジション_X
                Conditions.AFSpot_Y = CommonUtil.HexPrefix(makerNote.AF_FrameY); // AFスポットポジション_Y
                Conditions.Hue_AB = CommonUtil.HexPrefix(makerNote.ColorMode_Hue); // 色調(色相)
                Conditions.Hue_MG = CommonUtil.HexPrefix(makerNote.ColorMode_Chroma); // 色調(彩度)
                Conditions.Contrast = CommonUtil.HexPrefix(makerNote.Contrast); // コントラスト
                Conditions.Sharpness = CommonUtil.HexPrefix(makerNote.Sharpness); // シャープネス
                Conditions.DialFunction = CommonUtil.HexPrefix(makerNote.Dialing); // ダイヤル動作
                Conditions.AutoCropping = CommonUtil.HexPrefix(makerNote.AutoTrimming); // 自動トリミング
                Conditions.CameraPosition = CommonUtil.HexPrefix(makerNote.RecordingDirection); // 撮影方向
                Conditions.FlipDirection = CommonUtil.HexPrefix(makerNote.MirrorImageType); // 画像反転情報
                Conditions.DrawingFlag = CommonUtil.HexPrefix(makerNote.DrawingFlg); // 描画フラグ
                // The two magnification parts are copied unchanged rather than through HexPrefix.
                // Read together as numerator over denominator, values of 3 and 2 would mean 3/2.
                Conditions.Magnification_U = makerNote.ActualRecMagNumerator; // 実際の撮影倍率(分子)
                Conditions.Magnification_L = makerNote.ActualRecMagDenominator; // 実際の撮影倍率(分母)


                // 患者情報
                if(makerNote.MajorVersion >= 3)
                {
                    // Only notes with major version 3 or above reach this branch. A version 2 note
                    // goes to the else branch, which keeps only the ID and name.
                    PatientInfo.PatientID = makerNote.PatientId;
                    PatientInfo.PatientName = makerNote.PatientNm;
                    PatientInfo.PatientName_A = makerNote.QR_PatientNameAlphabet;
                    PatientInfo.PatientName_I = makerNote.QR_PatientNameIdeograph;
                    PatientInfo.PatientName_P = makerNote.QR_PatientNamePhonetic;
                    PatientInfo.PatientSex = makerNote.PatientGender;
                    PatientInfo.PatientBirthDate = makerNote.PatientBirthday;
                    PatientInfo.PatientAge_QR = makerNote.PatientAgeQR;
                    PatientInfo.Date_QR = makerNote.QR_Dt;
                    // Flags 1 to 9 take QR_Reserve1 to QR_Reserve9 in the same order.
                    PatientInfo.PatientInfoFlag_1 = CommonUtil.HexPrefix(makerNote.QR_Reserve1);
                    PatientInfo.PatientInfoFlag_2 = CommonUtil.HexPrefix(makerNote.QR_Reserve2);
                    PatientInfo.PatientInfoFlag_3 = CommonUtil.HexPrefix(makerNote.QR_Reserve3);
                    PatientInfo.PatientInfoFlag_4 = CommonUtil.HexPrefix(makerNote.QR_Reserve4);
                    PatientInfo.PatientInfoFlag_5 = CommonUtil.HexPrefix(makerNote.QR_Reserve5);
                    PatientInfo.PatientInfoFlag_6 = CommonUtil.HexPrefix(makerNote.QR_Reserve6);
                    PatientInfo.PatientInfoFlag_7 = CommonUtil.HexPrefix(makerNote.QR_Reserve7);
                    PatientInfo.PatientInfoFlag_8 = CommonUtil.HexPrefix(makerNote.QR_Reserve8);
                    PatientInfo.PatientInfoFlag_9 = CommonUtil.HexPrefix(makerNote.QR_Reserve9);
                    PatientInfo.PatientNameOrder = CommonUtil.HexPrefix(makerNote.PatientNameOrder);
                    // Flag 0 is filled last, from PatientInfoFlg5 rather than from a QR reserve
                    // value.
                    PatientInfo.PatientInfoFlag_0 = CommonUtil.HexPrefix(makerNote.PatientInfoFlg5);

                    // 操作者情報
                    OperatorInfo.OperatorsNameOrder = CommonUtil.HexPrefix(makerNote.PhotographerNameOrder);
                    OperatorInfo.OperatorInfoFlag_0 = CommonUtil.HexPrefix(makerNote.PhotographerInfoFlg5);
                    // The ID is copied unchanged, while the job category goes through HexPrefix
                    // like the flags.
                    OperatorInfo.OperatorsID = makerNote.PhotographerNameId;
                    OperatorInfo.OperatorsGroup = CommonUtil.HexPrefix(makerNote.PhotographerJobCategory);
                    // Flag numbers are shifted by one against the source names. Flag 1 takes
                    // Reserve, and flag n for n from 2 to 21 takes Reserve_2_(n-1), so flag 21
                    // takes Reserve_2_20.
                    OperatorInfo.OperatorInfoFlag_1 = CommonUtil.HexPrefix(makerNote.Reserve);
                    OperatorInfo.OperatorInfoFlag_2 = CommonUtil.HexPrefix(makerNote.Reserve_2_01);
                    OperatorInfo.OperatorInfoFlag_3 = CommonUtil.HexPrefix(makerNote.Reserve_2_02);
                    OperatorInfo.OperatorInfoFlag_4 = CommonUtil.HexPrefix(makerNote.Reserve_2_03);
                    OperatorInfo.OperatorInfoFlag_5 = CommonUtil.HexPrefix(makerNote.Reserve_2_04);
                    OperatorInfo.OperatorInfoFlag_6 = CommonUtil.HexPrefix(makerNote.Reserve_2_05);
                    OperatorInfo.OperatorInfoFlag_7 = CommonUtil.HexPrefix(makerNote.Reserve_2_06);
                    OperatorInfo.OperatorInfoFlag_8 = CommonUtil.HexPrefix(makerNote.Reserve_2_07);
                    OperatorInfo.OperatorInfoFlag_9 = CommonUtil.HexPrefix(makerNote.Reserve_2_08);
                    OperatorInfo.OperatorInfoFlag_10 = CommonUtil.HexPrefix(makerNote.Reserve_2_09);
                    OperatorInfo.OperatorInfoFlag_11 = CommonUtil.HexPrefix(makerNote.Reserve_2_10);
                    OperatorInfo.OperatorInfoFlag_12 = CommonUtil.HexPrefix(makerNote.Reserve_2_11);
                    OperatorInfo.OperatorInfoFlag_13 = CommonUtil.HexPrefix(makerNote.Reserve_2_12);
                    OperatorInfo.OperatorInfoFlag_14 = CommonUtil.HexPrefix(makerNote.Reserve_2_13);
                    OperatorInfo.OperatorInfoFlag_15 = CommonUtil.HexPrefix(makerNote.Reserve_2_14);
                    OperatorInfo.OperatorInfoFlag_16 = CommonUtil.HexPrefix(makerNote.Reserve_2_15);
                    OperatorInfo.OperatorInfoFlag_17 = CommonUtil.HexPrefix(makerNote.Reserve_2_16);
                    OperatorInfo.OperatorInfoFlag_18 = CommonUtil.HexPrefix(makerNote.Reserve_2_17);
                    OperatorInfo.OperatorInfoFlag_19 = CommonUtil.HexPrefix(makerNote.Reserve_2_18);
                    OperatorInfo.OperatorInfoFlag_20 = CommonUtil.HexPrefix(makerNote.Reserve_2_19);
                    OperatorInfo.OperatorInfoFlag_21 = CommonUtil.HexPrefix(makerNote.Reserve_2_20);
                    // The three operator name forms are copied unchanged, like the patient name
                    // forms above.
                    OperatorInfo.OperatorsName_A = makerNote.PhotographerNameAlphabet;
                    OperatorInfo.OperatorsName_I = makerNote.PhotographerNameIdeograph;
                    OperatorInfo.OperatorsName_P = makerNote.PhotographerNamePhonetic;
                }
                else
                {
                   
                    // Older notes still supply the ID and name, so only these two are copied and
                    // every other patient field is cleared.
                    PatientInfo.PatientID = makerNote.PatientId;
                    PatientInfo.PatientName = makerNote.PatientNm;
                    // The chained assignment gives every listed field the same string.Empty value,
                    // evaluated from right to left. Every target must therefore stay string-typed,
                    // or this line will not compile.
                    PatientInfo.PatientName_A = 
                        PatientInfo.PatientName_I = 
                        PatientInfo.PatientName_P = 
                        PatientInfo.PatientSex = 
                        PatientInfo.PatientBirthDate = 
                        PatientInfo.PatientAge_QR = 
                        PatientInfo.Date_QR = 
                        PatientInfo.PatientInfoFlag_1 = 
                        PatientInfo.PatientInfoFlag_2 = 
                        PatientInfo.PatientInfoFlag_3 = 
                        PatientInfo.PatientInfoFlag_4 = 
                        PatientInfo.PatientInfoFlag_5 = 
                        PatientInfo.PatientInfoFlag_6 = 
                        PatientInfo.PatientInfoFlag_7 = 
                        PatientInfo.PatientInfoFlag_8 = 
                        PatientInfo.PatientInfoFlag_9 = 
                        PatientInfo.PatientNameOrder = 
                        PatientInfo.PatientInfoFlag_0 = string.Empty;

                    // 操作者情報
                    OperatorInfo.OperatorsNameOrder = 
                        OperatorInfo.OperatorInfoFlag_0 = 
                        OperatorInfo.OperatorsID = 
                        OperatorInfo.OperatorsGroup = 
                        OperatorInfo.OperatorInfoFlag_1 =
                        OperatorInfo.OperatorInfoFlag_2 =
                        OperatorInfo.OperatorInfoFlag_3 =
                        OperatorInfo.OperatorInfoFlag_4 =
                        OperatorInfo.OperatorInfoFlag_5 =
                        OperatorInfo.OperatorInfoFlag_6 =
                        OperatorInfo.OperatorInfoFlag_7 =
                        OperatorInfo.OperatorInfoFlag_8 =
                        OperatorInfo.OperatorInfoFlag_9 =
                        OperatorInfo.OperatorInfoFlag_10 =
                        OperatorInfo.OperatorInfoFlag_11 =
                        OperatorInfo.OperatorInfoFlag_12 =
                        OperatorInfo.OperatorInfoFlag_13 =
                        OperatorInfo.OperatorInfoFlag_14 =
                        OperatorInfo.OperatorInfoFlag_15 =
                        OperatorInfo.OperatorInfoFlag_16 =
                        OperatorInfo.OperatorInfoFlag_17 =
                        OperatorInfo.OperatorInfoFlag_18 =
                        OperatorInfo.OperatorInfoFlag_19 =
                        OperatorInfo.OperatorInfoFlag_20 =
                        OperatorInfo.OperatorInfoFlag_21 =
                        OperatorInfo.OperatorsName_A =
                        OperatorInfo.OperatorsName_I =
                        OperatorInfo.OperatorsName_P = string.Empty;
                }
            }
            catch { }
        }
    }
}
