/*
 * Defines the data shapes written out as XML for a capture. EyeSpecialC4 is the root: its
 * constructor creates empty camera, shooting-condition, patient, operator and extra sections. Its
 * SetData fills all five from one AppLogic.MakerNoteDetail, copying IDs, names, counts and texts
 * directly and passing flag and mode values through CommonUtil.HexPrefix. Every field is a public
 * string that starts empty, so a field never filled is written as an empty value rather than left
 * out. The other classes are simpler layouts or name holders that split a caret-separated name
 * into five parts.
 */
using System;

namespace SureFile.Model
{
	#region SureEyeHub用XMLの項目
	/// <summary>
	/// Eye Special４専用XML
	/// </summary>
	[Serializable]
	public class EyeSpecialC4
	{
		/// <summary>
		/// All five sections are created in the constructor, so SetData assigns into them without
		/// null checks.
		/// </summary>
		public XML_CameraInfo_C4 CameraInfo = null;
		public XML_Conditions_C4 Conditions = null;
		public XML_PatientInfo PatientInfo = null;
		public XML_OperatorInfo OperatorInfo = null;
		public XML_ExtraInfo ExtraInfo = null;

		public EyeSpecialC4()
		{
			try
			{
				this.CameraInfo = new XML_CameraInfo_C4();
				this.Conditions = new XML_Conditions_C4();
				this.PatientInfo = new XML_PatientInfo();
				this.OperatorInfo = new XML_OperatorInfo();
				this.ExtraInfo = new XML_ExtraInfo();
			}
			catch { }
		}

		/// <summary>
		/// Copies values in a fixed order inside one try. An exception on any line, such as a null
		/// makerNote, stops the copy there, leaves later fields at their previous values and
		/// reports nothing to the caller.
		/// </summary>
		public void SetData(AppLogic.MakerNoteDetail makerNote)
		{
			try
			{
				//カメラ情報
				this.CameraInfo.MajorVersion = makerNote.MajorVersion.ToString();
				// Version numbers become decimal strings through ToString, while serial, owner,
				// identifier and time zone are copied unchanged.
				this.CameraInfo.MinorVersion = makerNote.MinorVersion.ToString();
				this.CameraInfo.Serial = makerNote.SerialNo;
				this.CameraInfo.Owner = makerNote.CameraOwner;
				this.CameraInfo.Identifier = makerNote.CameraIdentChar;
				this.CameraInfo.TimeZone = makerNote.Timezone;
				// SummerTime is the only camera field passed through HexPrefix.
				this.CameraInfo.SummerTime = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.SummerTime);
				//撮影条件
				this.Conditions.CustomMode = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.CustomMode);
				// Several target names differ from the source properties: SelectedMag takes
				// Magnification, Brightness takes BrightnessCorrection, and LED and LEDLighting
				// take the LED light mode and brightness.
				this.Conditions.SelectedMag = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Magnification);
				this.Conditions.ShootingMode = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.ShootingMode);
				this.Conditions.FlashMode = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.FlashMode);
				this.Conditions.Brightness = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.BrightnessCorrection);
				this.Conditions.LED = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.LED_LightMode);
				this.Conditions.LEDLighting = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.LED_Brightness);
				this.Conditions.FocusMode = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.FocusMode);
				// AFSpot_X and AFSpot_Y take the autofocus frame coordinates.
				this.Conditions.AFSpot_X = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.AF_FrameX);
				this.Conditions.AFSpot_Y = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.AF_FrameY);
				this.Conditions.ColorMode_Hue = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.ColorMode_Hue);
				this.Conditions.ColorMode_Chroma = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.ColorMode_Chroma);
				this.Conditions.Contrast = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Contrast);
				this.Conditions.Sharpness = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Sharpness);
				// DialFunction, AutoCropping, CameraPosition and FlipDirection take Dialing,
				// AutoTrimming, RecordingDirection and MirrorImageType respectively.
				this.Conditions.DialFunction = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Dialing);
				this.Conditions.AutoCropping = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.AutoTrimming);
				this.Conditions.CameraPosition = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.RecordingDirection);
				this.Conditions.FlipDirection = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.MirrorImageType);
				this.Conditions.DrawingFlag = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.DrawingFlg);
				this.Conditions.DrawingFlag2 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.DrawingFlg2);
				// The recording magnification is kept as two strings, numerator in Magnification_U
				// and denominator in Magnification_L, with no division done here.
				this.Conditions.Magnification_U = makerNote.ActualRecMagNumerator;
				this.Conditions.Magnification_L = makerNote.ActualRecMagDenominator;
				// TotalCount and WorkingDistance are copied without HexPrefix.
				this.Conditions.TotalCount = makerNote.TotalCount;
				this.Conditions.WorkingDistance = makerNote.WorkingDistance;
				//患者情報
				this.PatientInfo.PatientID = makerNote.PatientId;
				// PatientName comes from GetSortProcessPatientName rather than a stored property,
				// while the alphabet, ideograph and phonetic forms come from the QR fields.
				this.PatientInfo.PatientName = makerNote.GetSortProcessPatientName();
				this.PatientInfo.PatientName_A = makerNote.QR_PatientNameAlphabet;
				this.PatientInfo.PatientName_I = makerNote.QR_PatientNameIdeograph;
				this.PatientInfo.PatientName_P = makerNote.QR_PatientNamePhonetic;
				this.PatientInfo.PatientSex = makerNote.PatientGender;
				this.PatientInfo.PatientBirthDate = makerNote.PatientBirthday;
				this.PatientInfo.PatientAge_QR = makerNote.PatientAgeQR;
				this.PatientInfo.Date_QR = makerNote.QR_Dt;
				// QR_Reserve1 to QR_Reserve9 map one-to-one onto PatientInfoFlag_1 to
				// PatientInfoFlag_9.
				this.PatientInfo.PatientInfoFlag_1 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.QR_Reserve1);
				this.PatientInfo.PatientInfoFlag_2 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.QR_Reserve2);
				this.PatientInfo.PatientInfoFlag_3 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.QR_Reserve3);
				this.PatientInfo.PatientInfoFlag_4 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.QR_Reserve4);
				this.PatientInfo.PatientInfoFlag_5 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.QR_Reserve5);
				this.PatientInfo.PatientInfoFlag_6 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.QR_Reserve6);
				this.PatientInfo.PatientInfoFlag_7 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.QR_Reserve7);
				this.PatientInfo.PatientInfoFlag_8 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.QR_Reserve8);
				this.PatientInfo.PatientInfoFlag_9 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.QR_Reserve9);
				this.PatientInfo.PatientNameOrder = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.PatientNameOrder);
				// PatientInfoFlag_0 is filled from PatientInfoFlg5, not from a reserve field.
				this.PatientInfo.PatientInfoFlag_0 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.PatientInfoFlg5);
				//術者情報
				this.OperatorInfo.OperatorsNameOrder = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.PhotographerNameOrder);
				this.OperatorInfo.OperatorInfoFlag_0 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.PhotographerInfoFlg5);
				this.OperatorInfo.OperatorsID = makerNote.PhotographerNameId;
				this.OperatorInfo.OperatorsGroup = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.PhotographerJobCategory);
				// OperatorInfoFlag_1 takes Reserve, and flags 2 to 21 take Reserve_2_01 to
				// Reserve_2_20. Each flag number is therefore one above its source suffix, e.g.
				// OperatorInfoFlag_9 comes from Reserve_2_08.
				this.OperatorInfo.OperatorInfoFlag_1 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve);
				this.OperatorInfo.OperatorInfoFlag_2 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_01);
				this.OperatorInfo.OperatorInfoFlag_3 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_02);
				this.OperatorInfo.OperatorInfoFlag_4 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_03);
				this.OperatorInfo.OperatorInfoFlag_5 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_04);
				this.OperatorInfo.OperatorInfoFlag_6 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_05);
				this.OperatorInfo.OperatorInfoFlag_7 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_06);
				this.OperatorInfo.OperatorInfoFlag_8 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_07);
				this.OperatorInfo.OperatorInfoFlag_9 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_08);
				this.OperatorInfo.OperatorInfoFlag_10 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_09);
				this.OperatorInfo.OperatorInfoFlag_11 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_10);
				this.OperatorInfo.OperatorInfoFlag_12 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_11);
				this.OperatorInfo.OperatorInfoFlag_13 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_12);
				this.OperatorInfo.OperatorInfoFlag_14 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_13);
				this.OperatorInfo.OperatorInfoFlag_15 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_14);
				this.OperatorInfo.OperatorInfoFlag_16 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_15);
				this.OperatorInfo.OperatorInfoFlag_17 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_16);
				this.OperatorInfo.OperatorInfoFlag_18 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_17);
				this.OperatorInfo.OperatorInfoFlag_19 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_18);
				this.OperatorInfo.OperatorInfoFlag_20 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_19);
				this.OperatorInfo.OperatorInfoFlag_21 = Lanvifen.Equipment.Util.CommonUtil.HexPrefix(makerNote.Reserve_2_20);
				// The three operator name forms are copied as plain strings, with no splitting
				// into name parts.
				this.OperatorInfo.OperatorsName_A = makerNote.PhotographerNameAlphabet;
				this.OperatorInfo.OperatorsName_I = makerNote.PhotographerNameIdeograph;
				this.OperatorInfo.OperatorsName_P = makerNote.PhotographerNamePhonetic;
				//拡張情報
				this.ExtraInfo.PatientExtraInfo = makerNote.PatientExtraInfo;
				this.ExtraInfo.OperatorExtraInfo = makerNote.OperatorExtraInfo;
			}
			catch { }
		}
	}

	/// <summary>
	/// カメラ情報
	/// </summary>
	[Serializable]
	public class XML_CameraInfo
	{
		/// <summary>
		/// A smaller camera record than XML_CameraInfo_C4, holding only version and serial;
		/// EyeSpecialC4 uses the C4 form instead.
		/// </summary>
		public string MajorVersion = string.Empty;
		public string MinorVersion = string.Empty;
		public string Serial = string.Empty;
	}

	/// <summary>
	/// カメラ情報
	/// </summary>
	[Serializable]
	public class XML_CameraInfo_C4
	{
		/// <summary>
		/// Declares every field SetData assigns in CameraInfo; XmlSerializer writes public fields
		/// as child elements in declaration order.
		/// </summary>
		public string MajorVersion = string.Empty;
		public string MinorVersion = string.Empty;
		public string Serial = string.Empty;
		public string Owner = string.Empty;
		public string Identifier = string.Empty;
		public string TimeZone = string.Empty;
		public string SummerTime = string.Empty;
	}

	/// <summary>
	/// 撮影条件
	/// </summary>
	[Serializable]
	public class XML_Conditions
	{
		/// <summary>
		/// An older condition layout: it has Hue_AB and Hue_MG where the C4 form has ColorMode_Hue
		/// and ColorMode_Chroma, and it lacks CustomMode, DrawingFlag2, TotalCount and
		/// WorkingDistance.
		/// </summary>
		public string SelectedMag = string.Empty;
		public string ShootingMode = string.Empty;
		public string FlashMode = string.Empty;
		public string Brightness = string.Empty;
		public string LED = string.Empty;
		public string LEDLighting = string.Empty;
		public string FocusMode = string.Empty;
		public string AFSpot_X = string.Empty;
		public string AFSpot_Y = string.Empty;
		public string Hue_AB = string.Empty;
		public string Hue_MG = string.Empty;
		public string Contrast = string.Empty;
		public string Sharpness = string.Empty;
		public string DialFunction = string.Empty;
		public string AutoCropping = string.Empty;
		public string CameraPosition = string.Empty;
		public string FlipDirection = string.Empty;
		public string DrawingFlag = string.Empty;
		public string Magnification_U = string.Empty;
		public string Magnification_L = string.Empty;
	}

	/// <summary>
	/// 撮影条件
	/// </summary>
	[Serializable]
	public class XML_Conditions_C4
	{
		/// <summary>
		/// Field order here sets element order in the written XML, so reordering changes the output
		/// even though SetData assigns by name.
		/// </summary>
		public string CustomMode = string.Empty;
		public string SelectedMag = string.Empty;
		public string ShootingMode = string.Empty;
		public string FlashMode = string.Empty;
		public string Brightness = string.Empty;
		public string LED = string.Empty;
		public string LEDLighting = string.Empty;
		public string FocusMode = string.Empty;
		public string AFSpot_X = string.Empty;
		public string AFSpot_Y = string.Empty;
		public string ColorMode_Hue = string.Empty;
		public string ColorMode_Chroma = string.Empty;
		public string Contrast = string.Empty;
		public string Sharpness = string.Empty;
		public string DialFunction = string.Empty;
		public string AutoCropping = string.Empty;
		public string CameraPosition = string.Empty;
		public string FlipDirection = string.Empty;
		public string DrawingFlag = string.Empty;
		public string DrawingFlag2 = string.Empty;
		public string Magnification_U = string.Empty;
		public string Magnification_L = string.Empty;
		/// <summary>
		/// TotalCount and WorkingDistance receive maker-note values copied straight across, unlike
		/// most fields here, which receive HexPrefix output.
		/// </summary>
		public string TotalCount = string.Empty;
		public string WorkingDistance = string.Empty;
	}

	/// <summary>
	/// 患者情報
	/// </summary>
	[Serializable]
	public class XML_PatientInfo
	{
		/// <summary>
		/// The order and flag fields are declared ahead of the ID and names, which puts them first
		/// in the XML even though SetData fills them last.
		/// </summary>
		public string PatientNameOrder = string.Empty;
		public string PatientInfoFlag_0 = string.Empty;
		public string PatientID = string.Empty;
		public string PatientName = string.Empty;
		public string PatientName_A = string.Empty;
		public string PatientName_I = string.Empty;
		public string PatientName_P = string.Empty;
		public string PatientSex = string.Empty;
		public string PatientBirthDate = string.Empty;
		public string PatientAge_QR = string.Empty;
		/// <summary>
		/// Date_QR and PatientAge_QR hold the QR date and age exactly as the maker note supplies
		/// them.
		/// </summary>
		public string Date_QR = string.Empty;
		public string PatientInfoFlag_1 = string.Empty;
		public string PatientInfoFlag_2 = string.Empty;
		public string PatientInfoFlag_3 = string.Empty;
		public string PatientInfoFlag_4 = string.Empty;
		public string PatientInfoFlag_5 = string.Empty;
		public string PatientInfoFlag_6 = string.Empty;
		public string PatientInfoFlag_7 = string.Empty;
		public string PatientInfoFlag_8 = string.Empty;
		public string PatientInfoFlag_9 = string.Empty;
	}

	/// <summary>
	/// 患者名情報
	/// </summary>
	[Serializable]
	public class XML_PatientName
	{
		/// <summary>
		/// 患者名情報の登録
		/// </summary>
		/// <param name="data"></param>
		public void SetData(string data)
		{
			try
			{
				// Splits on '^' into family, given, middle, prefix and suffix; an input like
				// "A^B^C^D^E" fills all five, and any parts past the fifth are ignored.
				string[] name = data.Split('^');
				this.FamilyName = name[0];
				// With fewer than five parts the indexing throws. For example, "A^B" sets
				// FamilyName and GivenName, then the catch skips the rest, which keep their
				// previous values; a null input changes nothing.
				this.GivenName = name[1];
				this.MiddleName = name[2];
				this.Prefix = name[3];
				this.Suffix = name[4];
			}
			catch { }
		}
		/// <summary>
		/// Declared after SetData but initialised before any constructor body runs, so a fresh
		/// instance starts with five empty strings.
		/// </summary>
		public string FamilyName = string.Empty;
		public string GivenName = string.Empty;
		public string MiddleName = string.Empty;
		public string Prefix = string.Empty;
		public string Suffix = string.Empty;
	}

	/// <summary>
	/// 術者情報
	/// </summary>
	[Serializable]
	public class XML_OperatorInfo
	{
		/// <summary>
		/// Same order-flag-then-ID layout as the patient record, with 22 numbered flags matching
		/// the Reserve mapping in SetData.
		/// </summary>
		public string OperatorsNameOrder = string.Empty;
		public string OperatorInfoFlag_0 = string.Empty;
		public string OperatorsID = string.Empty;
		public string OperatorsName_A = string.Empty;
		public string OperatorsName_I = string.Empty;
		public string OperatorsName_P = string.Empty;
		public string OperatorsGroup = string.Empty;
		public string OperatorInfoFlag_1 = string.Empty;
		public string OperatorInfoFlag_2 = string.Empty;
		public string OperatorInfoFlag_3 = string.Empty;
		public string OperatorInfoFlag_4 = string.Empty;
		public string OperatorInfoFlag_5 = string.Empty;
		public string OperatorInfoFlag_6 = string.Empty;
		public string OperatorInfoFlag_7 = string.Empty;
		public string OperatorInfoFlag_8 = string.Empty;
		public string OperatorInfoFlag_9 = string.Empty;
		public string OperatorInfoFlag_10 = string.Empty;
		public string OperatorInfoFlag_11 = string.Empty;
		public string OperatorInfoFlag_12 = string.Empty;
		public string OperatorInfoFlag_13 = string.Empty;
		public string OperatorInfoFlag_14 = string.Empty;
		public string OperatorInfoFlag_15 = string.Empty;
		public string OperatorInfoFlag_16 = string.Empty;
		public string OperatorInfoFlag_17 = string.Empty;
		public string OperatorInfoFlag_18 = string.Empty;
		public string OperatorInfoFlag_19 = string.Empty;
		public string OperatorInfoFlag_20 = string.Empty;
		public string OperatorInfoFlag_21 = string.Empty;
	}

	/// <summary>
	/// 術者名情報
	/// </summary>
	[Serializable]
	public class XML_OperatorsName
	{
		/// <summary>
		/// 術者名情報の登録
		/// </summary>
		/// <param name="data"></param>
		public void SetData(string data)
		{
			try
			{
				// Same five-part '^' split as XML_PatientName.SetData, with the same partial fill
				// on short input and no change on null input.
				string[] name = data.Split('^');
				this.FamilyName = name[0];
				this.GivenName = name[1];
				this.MiddleName = name[2];
				this.Prefix = name[3];
				this.Suffix = name[4];
			}
			catch { }
		}
		public string FamilyName = string.Empty;
		public string GivenName = string.Empty;
		public string MiddleName = string.Empty;
		public string Prefix = string.Empty;
		public string Suffix = string.Empty;
	}

	/// <summary>
	/// 拡張情報
	/// </summary>
	[Serializable]
	public class XML_ExtraInfo
	{
		/// <summary>
		/// Holds free text for the patient and the operator, both copied from the maker note
		/// without conversion.
		/// </summary>
		public string PatientExtraInfo = string.Empty;
		public string OperatorExtraInfo = string.Empty;
	}
	#endregion
}
