/*
 * Builds the camera, shooting-condition, patient and operator records for a still image saved from
 * video, filling them from a parsed MakerNoteDetail. The constructor creates the four record
 * objects, and SetData then writes into them, so SetData relies on the constructor having
 * succeeded. SetData copies the camera and shooting-condition values for every note. It then
 * branches on the note's major version: 3 and above copies the patient and operator data, while
 * lower versions keep only patient ID and name and blank everything else. Exceptions in both
 * methods are caught and dropped without being reported.
 */
using System;
using System.Xml.Serialization;
using SureFile.AppLogic;
using SureFile.Model;
using System.Drawing.Drawing2D;
using Lanvifen.Equipment.Util;

namespace SureFile.Model
{
    /// <summary>
    /// EyeS特殊撮影C2
    /// 動画撮影からの静止画保存
    /// </summary>
    [Serializable()]
    public class EyeSpecialC2
    {
        #region メンバ

        // カメラ情報
        public XML_CameraInfo CameraInfo = null;

        // 撮影条件
        public XML_Conditions Conditions = null;

        // 患者情報
        public XML_PatientInfo PatientInfo = null;

        // 術者情報
        public XML_OperatorInfo OperatorInfo = null;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EyeSpecialC2()
        {
            // The records are created in order, so if one constructor throws, the records after it
            // stay null. A later SetData call would then throw on its first assignment into that
            // record, and the catch there would drop the error.
            try
            {
                // These instances are what SetData assigns into field by field. Replacing a record
                // after SetData has run would discard the values it copied.
                CameraInfo = new XML_CameraInfo();
                Conditions = new XML_Conditions();
                PatientInfo = new XML_PatientInfo();
                OperatorInfo = new XML_OperatorInfo();
            }
            catch
            {
                // バグなので例外処理無し
            }
        }

        #endregion

        #region メンバ関数

        /// <summary>
        /// MakerNoteからの情報を取得・設定します
        /// </summary>
        /// <param name="makerNote">MakerNote情報</param>
        public void SetData(MakerNoteDetail makerNote)
        {
            // When makerNote is null, the first property read throws a NullReferenceException,
            // which the catch below drops, so no record changes. An exception partway through
            // stops the copy at that field: earlier fields keep their new values and later ones
            // keep their previous values.
            try
            {
                // カメラ情報
                this.CameraInfo.MajorVersion = makerNote.MajorVersion.ToString();
                // Version numbers become strings through ToString rather than
                // CommonUtil.HexPrefix. MajorVersion is also compared numerically below to choose
                // the patient and operator branch.
                this.CameraInfo.MinorVersion = makerNote.MinorVersion.ToString();
                this.CameraInfo.Serial = makerNote.SerialNo;

                // 撮影条件
                this.Conditions.SelectedMag = CommonUtil.HexPrefix(makerNote.Magnification);
                // Each coded condition value goes through CommonUtil.HexPrefix before it is
                // stored. Several target names differ from their sources: Hue_AB comes from
                // ColorMode_Hue, Hue_MG from ColorMode_Chroma, AutoCropping from AutoTrimming,
                // CameraPosition from RecordingDirection, FlipDirection from MirrorImageType, and
                // DialFunction from Dialing.
                this.Conditions.ShootingMode = CommonUtil.HexPrefix(makerNote.ShootingMode);
                this.Conditions.FlashMode = CommonUtil.HexPrefix(makerNote.FlashMode);
                this.Conditions.Brightness = CommonUtil.HexPrefix(makerNote.BrightnessCorrection);
                this.Conditions.LED = CommonUtil.HexPrefix(makerNote.LED_LightMode);
                this.Conditions.LEDLighting = CommonUtil.HexPrefix(makerNote.LED_Brightness);
                this.Conditions.FocusMode = CommonUtil.HexPrefix(makerNote.FocusMode);
                this.Conditions.AFSpot_X = CommonUtil.HexPrefix(makerNote.AF_FrameX);
                this.Conditions.AFSpot_Y = CommonUtil.HexPrefix(makerNote.AF_FrameY);
                this.Conditions.Hue_AB = CommonUtil.HexPrefix(makerNote.ColorMode_Hue);
                this.Conditions.Hue_MG = CommonUtil.HexPrefix(makerNote.ColorMode_Chroma);
                this.Conditions.Contrast = CommonUtil.HexPrefix(makerNote.Contrast);
                this.Conditions.Sharpness = CommonUtil.HexPrefix(makerNote.Sharpness);
                this.Conditions.DialFunction = CommonUtil.HexPrefix(makerNote.Dialing);
                this.Conditions.AutoCropping = CommonUtil.HexPrefix(makerNote.AutoTrimming);
                this.Conditions.CameraPosition = CommonUtil.HexPrefix(makerNote.RecordingDirection);
                this.Conditions.FlipDirection = CommonUtil.HexPrefix(makerNote.MirrorImageType);
                this.Conditions.DrawingFlag = CommonUtil.HexPrefix(makerNote.DrawingFlg);
                // The magnification numerator and denominator are copied directly, unlike the
                // other conditions, so the two parts of the ratio keep the note's own form.
                this.Conditions.Magnification_U = makerNote.ActualRecMagNumerator;
                this.Conditions.Magnification_L = makerNote.ActualRecMagDenominator;

                // The version decides which branch runs. A note with MajorVersion 3 or 4 takes
                // this branch and copies the QR patient fields and the operator fields, while
                // MajorVersion 2 takes the else branch. Both branches assign the same set of
                // patient and operator fields, so calling SetData again with an older note leaves
                // no stale values from a newer one.
                if (makerNote.MajorVersion >= 3)
                {
                    // 患者情報
                    this.PatientInfo.PatientID = makerNote.PatientId;
                    // Names, sex, birth date, QR age and QR date are copied as the note gives
                    // them, without CommonUtil.HexPrefix.
                    this.PatientInfo.PatientName = makerNote.PatientNm;
                    this.PatientInfo.PatientName_A = makerNote.QR_PatientNameAlphabet;
                    this.PatientInfo.PatientName_I = makerNote.QR_PatientNameIdeograph;
                    this.PatientInfo.PatientName_P = makerNote.QR_PatientNamePhonetic;
                    this.PatientInfo.PatientSex = makerNote.PatientGender;
                    this.PatientInfo.PatientBirthDate = makerNote.PatientBirthday;
                    this.PatientInfo.PatientAge_QR = makerNote.PatientAgeQR;
                    this.PatientInfo.Date_QR = makerNote.QR_Dt;
                    // Flags 1 to 9 map one to one onto QR_Reserve1 to QR_Reserve9, each passed
                    // through CommonUtil.HexPrefix.
                    this.PatientInfo.PatientInfoFlag_1 = CommonUtil.HexPrefix(makerNote.QR_Reserve1);
                    this.PatientInfo.PatientInfoFlag_2 = CommonUtil.HexPrefix(makerNote.QR_Reserve2);
                    this.PatientInfo.PatientInfoFlag_3 = CommonUtil.HexPrefix(makerNote.QR_Reserve3);
                    this.PatientInfo.PatientInfoFlag_4 = CommonUtil.HexPrefix(makerNote.QR_Reserve4);
                    this.PatientInfo.PatientInfoFlag_5 = CommonUtil.HexPrefix(makerNote.QR_Reserve5);
                    this.PatientInfo.PatientInfoFlag_6 = CommonUtil.HexPrefix(makerNote.QR_Reserve6);
                    this.PatientInfo.PatientInfoFlag_7 = CommonUtil.HexPrefix(makerNote.QR_Reserve7);
                    this.PatientInfo.PatientInfoFlag_8 = CommonUtil.HexPrefix(makerNote.QR_Reserve8);
                    this.PatientInfo.PatientInfoFlag_9 = CommonUtil.HexPrefix(makerNote.QR_Reserve9);
                    this.PatientInfo.PatientNameOrder = CommonUtil.HexPrefix(makerNote.PatientNameOrder);
                    // PatientInfoFlag_0 takes its value from PatientInfoFlg5, not from a reserve
                    // field, so it is set apart from flags 1 to 9.
                    this.PatientInfo.PatientInfoFlag_0 = CommonUtil.HexPrefix(makerNote.PatientInfoFlg5);

                    //術者情報
                    this.OperatorInfo.OperatorsNameOrder = CommonUtil.HexPrefix(makerNote.PhotographerNameOrder);
                    // OperatorInfoFlag_0 likewise comes from PhotographerInfoFlg5.
                    this.OperatorInfo.OperatorInfoFlag_0 = CommonUtil.HexPrefix(makerNote.PhotographerInfoFlg5);
                    // The operator ID is copied directly. The job category goes through
                    // CommonUtil.HexPrefix into OperatorsGroup.
                    this.OperatorInfo.OperatorsID = makerNote.PhotographerNameId;
                    this.OperatorInfo.OperatorsGroup = CommonUtil.HexPrefix(makerNote.PhotographerJobCategory);
                    // The reserve mapping is offset by one. OperatorInfoFlag_1 takes Reserve, and
                    // OperatorInfoFlag_2 to OperatorInfoFlag_21 take Reserve_2_01 to Reserve_2_20.
                    // For example, flag 10 reads Reserve_2_09, so a new reserve field must be
                    // added with the offset preserved.
                    this.OperatorInfo.OperatorInfoFlag_1 = CommonUtil.HexPrefix(makerNote.Reserve);
                    this.OperatorInfo.OperatorInfoFlag_2 = CommonUtil.HexPrefix(makerNote.Reserve_2_01);
                    this.OperatorInfo.OperatorInfoFlag_3 = CommonUtil.HexPrefix(makerNote.Reserve_2_02);
                    this.OperatorInfo.OperatorInfoFlag_4 = CommonUtil.HexPrefix(makerNote.Reserve_2_03);
                    this.OperatorInfo.OperatorInfoFlag_5 = CommonUtil.HexPrefix(makerNote.Reserve_2_04);
                    this.OperatorInfo.OperatorInfoFlag_6 = CommonUtil.HexPrefix(makerNote.Reserve_2_05);
                    this.OperatorInfo.OperatorInfoFlag_7 = CommonUtil.HexPrefix(makerNote.Reserve_2_06);
                    this.OperatorInfo.OperatorInfoFlag_8 = CommonUtil.HexPrefix(makerNote.Reserve_2_07);
                    this.OperatorInfo.OperatorInfoFlag_9 = CommonUtil.HexPrefix(makerNote.Reserve_2_08);
                    this.OperatorInfo.OperatorInfoFlag_10 = CommonUtil.HexPrefix(makerNote.Reserve_2_09);
                    this.OperatorInfo.OperatorInfoFlag_11 = CommonUtil.HexPrefix(makerNote.Reserve_2_10);
                    this.OperatorInfo.OperatorInfoFlag_12 = CommonUtil.HexPrefix(makerNote.Reserve_2_11);
                    this.OperatorInfo.OperatorInfoFlag_13 = CommonUtil.HexPrefix(makerNote.Reserve_2_12);
                    this.OperatorInfo.OperatorInfoFlag_14 = CommonUtil.HexPrefix(makerNote.Reserve_2_13);
                    this.OperatorInfo.OperatorInfoFlag_15 = CommonUtil.HexPrefix(makerNote.Reserve_2_14);
                    this.OperatorInfo.OperatorInfoFlag_16 = CommonUtil.HexPrefix(makerNote.Reserve_2_15);
                    this.OperatorInfo.OperatorInfoFlag_17 = CommonUtil.HexPrefix(makerNote.Reserve_2_16);
                    this.OperatorInfo.OperatorInfoFlag_18 = CommonUtil.HexPrefix(makerNote.Reserve_2_17);
                    this.OperatorInfo.OperatorInfoFlag_19 = CommonUtil.HexPrefix(makerNote.Reserve_2_18);
                    this.OperatorInfo.OperatorInfoFlag_20 = CommonUtil.HexPrefix(makerNote.Reserve_2_19);
                    this.OperatorInfo.OperatorInfoFlag_21 = CommonUtil.HexPrefix(makerNote.Reserve_2_20);
                    // The operator names in the three scripts are copied directly, the same way as
                    // the patient names.
                    this.OperatorInfo.OperatorsName_A = makerNote.PhotographerNameAlphabet;
                    this.OperatorInfo.OperatorsName_I = makerNote.PhotographerNameIdeograph;
                    this.OperatorInfo.OperatorsName_P = makerNote.PhotographerNamePhonetic;
                }
                else
                {
                    // 患者情報
                    this.PatientInfo.PatientID = makerNote.PatientId;
                    // Even for notes below version 3, the patient ID and name still come from the
                    // note. Only these two patient fields carry data on this branch.
                    this.PatientInfo.PatientName = makerNote.PatientNm;
                    // Every other patient field is set to an empty string rather than left alone.
                    // This clears any values a previous SetData call with a newer note may have
                    // written.
                    this.PatientInfo.PatientName_A = string.Empty;
                    this.PatientInfo.PatientName_I = string.Empty;
                    this.PatientInfo.PatientName_P = string.Empty;
                    this.PatientInfo.PatientSex = string.Empty;
                    this.PatientInfo.PatientBirthDate = string.Empty;
                    this.PatientInfo.PatientAge_QR = string.Empty;
                    this.PatientInfo.Date_QR = string.Empty;
                    // The flag fields are also set to empty strings here, rather than to a
                    // HexPrefix result, so on this branch they stay empty.
                    this.PatientInfo.PatientInfoFlag_1 = string.Empty;
                    this.PatientInfo.PatientInfoFlag_2 = string.Empty;
                    this.PatientInfo.PatientInfoFlag_3 = string.Empty;
                    this.PatientInfo.PatientInfoFlag_4 = string.Empty;
                    this.PatientInfo.PatientInfoFlag_5 = string.Empty;
                    this.PatientInfo.PatientInfoFlag_6 = string.Empty;
                    this.PatientInfo.PatientInfoFlag_7 = string.Empty;
                    this.PatientInfo.PatientInfoFlag_8 = string.Empty;
                    this.PatientInfo.PatientInfoFlag_9 = string.Empty;
                    this.PatientInfo.PatientNameOrder = string.Empty;
                    this.PatientInfo.PatientInfoFlag_0 = string.Empty;

                    //術者情報
                    this.OperatorInfo.OperatorsNameOrder = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_0 = string.Empty;
                    // The operator ID is emptied here, whereas the patient ID above is kept.
                    this.OperatorInfo.OperatorsID = string.Empty;
                    this.OperatorInfo.OperatorsGroup = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_1 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_2 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_3 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_4 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_5 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_6 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_7 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_8 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_9 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_10 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_11 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_12 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_13 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_14 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_15 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_16 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_17 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_18 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_19 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_20 = string.Empty;
                    this.OperatorInfo.OperatorInfoFlag_21 = string.Empty;
                    // The three operator name fields end the list of cleared fields, matching the
                    // order in which the version 3 branch fills them.
                    this.OperatorInfo.OperatorsName_A = string.Empty;
                    this.OperatorInfo.OperatorsName_I = string.Empty;
                    this.OperatorInfo.OperatorsName_P = string.Empty;
                }
            }
            catch
            {
                // バグなので例外処理無し
            }
        }
        #endregion
    }
}
