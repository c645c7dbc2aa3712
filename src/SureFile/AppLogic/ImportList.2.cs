/*
 * Builds an integer-keyed list of camera images that pass EXIF checks and have a decoded maker
 * note, ready for transfer. Files arrive either through a folder-tree scan
 * (SetTargetFilesInDirectory) or one at a time (SetTargetFile). Both paths filter by configured
 * image extension and hidden attribute, then call GetListDetail. GetListDetail checks the camera
 * EXIF, pairs a same-named movie, derives a key from EXIF bytes, decodes the maker note and builds
 * the transfer file name. TotalBytes is recomputed from Items after additions, and each ListDetail
 * can later write its maker note as XML or save an image copy with an anonymized maker note.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using Lanvifen.Equipment.Images;
using Lanvifen.Equipment.Xml;
using Lanvifen.Equipment.Config;
using SureFile.Model;
using Microsoft.VisualBasic.FileIO;

namespace SureFile.AppLogic
{
	//**************************************************
	// リストに関するクラスです
	//**************************************************
	public class ImportList
	{
		/// <summary>
		/// Sum of FileBytes over Items, recomputed in full by _GetTotalFileBytes after a scan or a
		/// successful addition rather than updated incrementally.
		/// </summary>
		public long TotalBytes { get; private set; } = 0;
		/// <summary>
		/// Set by SetTargetFile when a file has a target image extension but no EXIF; it is reset
		/// to false at the start of every SetTargetFile call, so it reflects only the last file
		/// offered.
		/// </summary>
		public bool IsBreakFile { get; private set; } = false;

		/// <summary>
		/// Keys are meant to run consecutively from 0, because _GetTotalFileBytes reads Items[0]
		/// through Items[Count-1] by key; SetTargetFile keeps this by using Count as the next key.
		/// </summary>
		public Dictionary<int, ListDetail> Items = null;

		public ImportList()
		{
			Items = new Dictionary<int, ListDetail>();
		}

		//--------------------------------------------------
		// 指定ディレクトリ内のすべてのファイルをリスト化
		//--------------------------------------------------
		public int SetTargetFilesInDirectory(string baseDir)
		{
			// Any exception is caught and 0 is returned, while items added before the failure stay
			// in the list.
			try
			{
				ListDetail detail = null;
				// 現在の読み込み件数
				int i = 0;

				if (!Directory.Exists(baseDir))
					return 0;

				// 指定ディレクトリ以下のファイルを順次読み込む
				foreach (string path in Directory.GetFiles(baseDir, "*", System.IO.SearchOption.AllDirectories))
				{
					// The dot is stripped and the result lowercased before matching, so "IMG.JPG"
					// is compared as "jpg" against the configured extensions.
					string ext = Path.GetExtension(path).Replace( ".", "");
					// 対象の画像拡張子以外はコンティニュー
					if (!CurrentConfig.ImageFileExt.Contains( ext.ToLower( )))
						continue;
					// 非表示でディレクトリ構成に含まれるものはコンティニュー
					if (!Path.GetDirectoryName(path).Contains(CurrentConfig.DefaultImpDirectory) && _IsHiddenAttribute(path))
						continue;
					// Because of the && short circuit above, the hidden-attribute walk runs only
					// for files whose folder path does not contain the import directory string.
					// Files that GetListDetail rejects yield null and are skipped.
					detail = GetListDetail(path);
					if (detail == null)
						continue;
					// The counter advances only on success, so the keys stay gap-free.
					this.Items.Add(i++, detail);
				}

				// すべてのファイルサイズを取得
				this.TotalBytes = _GetTotalFileBytes();

				return this.Items.Count;
			}
			catch
			{
				return 0;
			}
		}

		//--------------------------------------------------
		// 指定のファイルをリストに追加
		// 指定のパスのフォルダ内にすでに認識したファイルが
		// ある場合はそのファイルを追加対象とする
		//--------------------------------------------------
		public int SetTargetFile(string filePath)
		{
			try
			{
				this.IsBreakFile = false;
				ListDetail detail = null;
				int i = this.Items.Count;
				bool isDetail = false;

				if (!File.Exists(filePath))
					return 0;

				// 非表示でディレクトリ構成に含まれるものはコンティニュー
				if (!Path.GetDirectoryName(filePath).Contains(CurrentConfig.DefaultImpDirectory) &&
					_IsHiddenAttribute(filePath))
					return 0;

				// 対象の画像拡張子
				if (_IsTargetExt(Path.GetExtension(filePath)))
				{
					// EXIF is read here only to tell an incomplete file (no EXIF, so IsBreakFile)
					// from a complete one; GetListDetail reads it again itself.
					ExifInfo exif = new ExifInfo(filePath);
					if (!exif.HasExif)
					{
						// Exifがない場合はファイルが中途データと認識し注意喚起
						this.IsBreakFile = true;
					}
					else
					{
						detail = GetListDetail(filePath);
						if (detail != null)
						{
							this.Items.Add(i, detail);
							isDetail = true;
						}

						// すべてのファイルサイズを取得
						this.TotalBytes = _GetTotalFileBytes();
					}
				}

				// ここにきたらゴミなので、ImportDir以下にある場合は削除
				if (!isDetail)
				{
					// This point is reached for a non-target extension, a file without EXIF, or a
					// file rejected by GetListDetail. All of these are handed to
					// CurrentConfig.MoveImageInImportToTrush, and 0 is returned. Hidden files
					// already returned earlier and are not passed on.
					CurrentConfig.MoveImageInImportToTrush(filePath);
					return 0;
				}

				// Returns the new item count, for example 3 after the third file is added.
				return this.Items.Count;
			}
			catch
			{
				return 0;
			}
		}

		//--------------------------------------------------
		// 対象ファイルの拡張子であればTrue
		//--------------------------------------------------
		private bool _IsTargetExt(string self)
		{
			// 拡張子は設定ファイルの中で指定する
			int index = Array.IndexOf(CurrentConfig.ImageFileExt, self.Trim('.').ToLower());

			// The match is exact after trimming dots at both ends and lowercasing, so ".PNG" is
			// looked up as "png".
			if (index == -1)
				return false;
			else
				return true;
		}

		//--------------------------------------------------
		// 自身または親フォルダに隠し属性が付いている場合は
		// Trueを返します（取込フォルダ内の場合は削除します）
		//--------------------------------------------------
		private bool _IsHiddenAttribute(string path)
		{
			DirectoryInfo parent;

			// DirectoryInfo is used for both files and folders here; the Directory flag checked
			// below tells them apart.
			DirectoryInfo self = new DirectoryInfo(path);
			// Recursion stops at the drive root, which counts as not hidden, so a walk that finds
			// no hidden level ends there with false.
			if (self.FullName == Path.GetPathRoot(path))
				return false;

			if ((self.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
			{
				// Deletion happens only when the hidden path string contains the import directory.
				// Items go to the recycle bin, and UIOption.AllDialogs lets the shell show its
				// dialogs.
				if (path.Contains(CurrentConfig.DefaultImpDirectory))
				{
					if ((self.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
						FileSystem.DeleteDirectory(path, UIOption.AllDialogs, RecycleOption.SendToRecycleBin);
					else
						FileSystem.DeleteFile(path, UIOption.AllDialogs, RecycleOption.SendToRecycleBin);

					// 拡張子から判断して、静止画だったらちゃんと関連した動画を消す
					if (Path.GetExtension(path).Trim('.').ToLower().Equals(CurrentConfig.ImageFileExt[0]))
					{
						// For a still image with the first configured image extension, every
						// same-named file with a configured movie extension is recycled too.
						string moviePath = string.Empty;
						foreach(string ext in CurrentConfig.MovieFileExt)
						{
							moviePath = Path.ChangeExtension(path, ext);
							if (File.Exists(moviePath))
							{
								FileSystem.DeleteFile(moviePath, UIOption.AllDialogs, RecycleOption.SendToRecycleBin);
							}
						}
					}
				}

				return true;
			}
			else
			{
				// This level is not hidden, so the parent is checked next; the first hidden
				// ancestor decides the result.
				parent = Directory.GetParent(path);
				return _IsHiddenAttribute(parent.FullName);
			}
		}


		//--------------------------------------------------
		// 処理対象のリストアイテムを取得
		//--------------------------------------------------
		public static ListDetail GetListDetail(string filePath)
		{
			try
			{
				// Each failed step returns null. A ListDetail comes back only when the file has
				// EXIF, passes IsTargetExif, has its movie where one is required, carries both
				// date tags, yields a key, and its maker note decodes.
				ListDetail listDetail = null;
				ExifInfo exif = new ExifInfo(filePath);
				byte[] key = null;
				byte[] iv = null;

				DateTime? original = null;
				DateTime? updateTime = null;
				if (exif.HasExif)
				{
					// カメラ名称などを検査し、公式画像のExifならば
					if (IsTargetExif(exif))
					{
						listDetail = new ListDetail();

						// 動画ファイルマージ
						if (!IsExistMovie(filePath, ref listDetail))
							return null;
						// 撮影日時（元画像生成時）
						original = exif.GetValueByDateTime((int)eExifTag.ExifDateTimeOriginal);
						if (original == null)
							return null;
						// 撮影日時（ファイル更新日時）
						updateTime = exif.GetValueByDateTime((int)eExifTag.ExifDateTime);
						if (updateTime == null)
							return null;
						// AES復号化に使用するIVとKeyを取得
						if (!GetAESDecInfo(exif, ref key, ref iv))
							return null;

						// The file name built below reads MakerNote fields, so decoding must
						// succeed first.
						if (!listDetail.MakerNote.Decode(exif, key, iv))
							return null;

						FileInfo fi = new FileInfo(filePath);
						listDetail.SrcPath = filePath;
						listDetail.FileBytes = fi.Length;
						listDetail.ExifOriginalDateTime = original;
						listDetail.ExifFileUpdateDateTime = updateTime;
						listDetail.ExifInfo = exif;
						// Needs SrcPath and ExifOriginalDateTime set just above; SrcPath supplies
						// the extension.
						listDetail.TransferOriginalFileNm = CreateTransferOriginalFileName(listDetail);
						// An item is excluded from transfer only when the config option is on and
						// the decoded patient ID is empty.
						listDetail.IsTransfer = (CurrentConfig.IsNotTransNoIDPic && listDetail.MakerNote.PatientId == string.Empty ) ? false : true;

						return listDetail;

					}
				}
				return null;
			}
			catch
			{
				return null;
			}
		}

		//--------------------------------------------------
		// 正規のExif情報かどうか
		//--------------------------------------------------
		public static bool IsTargetExif(ExifInfo exif)
		{
			try
			{
				// All three must match after trimming: the tag 270 string, the Make string, and
				// one of four accepted Model strings. Any exception while reading them yields
				// false.
				return (exif.GetValueByString(270).Trim() == "GARRELIX DENTAL DIGITAL CAMERA" &&
				   exif.GetValueByString((int)eExifTag.Make).Trim() == "GARRELIX INC." &&
				   (exif.GetValueByString((int)eExifTag.Model).Trim() == "EyeSpecial C-II" || exif.GetValueByString((int)eExifTag.Model).Trim() == "EyeSpecial C-III" || exif.GetValueByString((int)eExifTag.Model).Trim() == "EyeSpecial C-IV" || exif.GetValueByString((int)eExifTag.Model).Trim() == "EyeSpecial C-V"));
			}
			catch
			{
				return false;
			}
		}

		//--------------------------------------------------
		// ファイル転送用のオリジナルファイル名を名称を生成する
		// yyyy-MM-dd HHmmss_撮影モード-カスタムモード_鏡像タイプ（_D：描画あり）
		// 撮影モードと鏡像タイプはアンダーバー区切り、
		// カスタムモードは-区切りとする
		//--------------------------------------------------
		public static string CreateTransferOriginalFileName(ListDetail listDetail)
		{
			// .Value throws on null; GetListDetail calls this only after checking that the
			// original time is present.
			DateTime original = listDetail.ExifOriginalDateTime.Value;
			// 0000.00.00のようにドットだと、拡張子に見えてしまうため、ドットは使わない
			string retFileName = original.ToString("yyyy-MM-dd HHmmss");
			string retFilePath = string.Empty;
			string oldExt = string.Empty;

			// ファイル名を作成
			string recordingMode = GetRecordingMode(listDetail);
			if(recordingMode.Length >0 )
				retFileName += ("_" + recordingMode);

			string customMode = GetCustomMode(listDetail);
			if(customMode.Length > 0)
				retFileName += ("-" + customMode);

			string mirrorImageType = GetMirrorImageType(listDetail);
			if(mirrorImageType.Length > 0)
				retFileName += ("_" + mirrorImageType);

			// Example: mode Std, custom C1, mirror FLP, drawing flag "01" and a .jpg source give
			// "<yyyy-MM-dd HHmmss>_Std-C1_FLP_D.jpg". An empty part adds no separator.
			if( listDetail.MakerNote.DrawingFlg == "01" )
				retFileName += "_D";

			// 拡張子をオリジナルに合わせる
			oldExt = Path.GetExtension(listDetail.SrcPath);
			// The built name holds no dot, so ChangeExtension simply appends the source extension.
			retFilePath = Path.ChangeExtension(retFileName, oldExt);

			return retFilePath;
		}

		/// <summary>
		/// Maps the two-character shooting mode code to a name token, and the same code differs
		/// between tables: "01" gives Face when MajorVersion is 3 or lower but Srg above it.
		/// Unlisted codes and the custom codes ("07" and "0D") give an empty string, which the name
		/// builder omits.
		/// </summary>
		public static string GetRecordingMode(ListDetail listDetail)
		{
			string ret = string.Empty;
			// C-IIの場合
			if (listDetail.MakerNote.MajorVersion <= 3)
			{
				switch (listDetail.MakerNote.ShootingMode)
				{
					case "01":
						ret = "Face";
						break;
					case "02":
						ret = "Std"; // 通常撮像
						break;
					case "03":
						ret = "Srg";
						break;
					case "04":
						ret = "Mirr"; // ミラー撮像
						break;
					case "05":
						ret = "LowG";
						break;
					case "06":
						ret = "Whit";
						break;
					case "07":
						ret = ""; // カスタム撮像
						break;
					case "08":
						ret = "Isol";
						break;
					case "09":
						ret = "Tmac";
						break;
					case "FE":
						ret = "ID";
						break;
					case "FF":
						ret = "Name";
						break;
				}
			}
			else
			{
				switch (listDetail.MakerNote.ShootingMode)
				{
					case "00":
						ret = "Std";
						break;
					case "01":
						ret = "Srg";
						break;
					case "02":
						ret = "Mirr";
						break;
					case "03":
						ret = "Face";
						break;
					case "04":
						ret = "LowG";
						break;
					case "05":
						ret = "Whit";
						break;
					case "06":
						ret = "Tmac";
						break;
					case "07":
						ret = "Isol";
						break;
					case "08":
						ret = "Mov";
						break;
					case "0D":
						ret = "";
						break;
					case "FE":
						ret = "ID";
						break;
					case "FF":
						ret = "Name";
						break;
				}
			}

			return ret;
		}

		/// <summary>
		/// "01" and "02" both map to FLP, while "00" and unknown codes give no token.
		/// </summary>
		public static string GetMirrorImageType(ListDetail listDetail)
		{
			string ret = string.Empty;
			switch (listDetail.MakerNote.MirrorImageType)
			{
				case "00":
					ret = "";
					break;
				case "01":
					ret = "FLP";
					break;
				case "02":
					ret = "FLP";
					break;
				case "03":
					ret = "COL";
					break;
				case "04":
					ret = "BW"; // 白黒
					break;
				default:
					ret = "";
					break;
			}


			return ret;
		}

		/// <summary>
		/// Only "01" to "03" produce a token (C1 to C3); any other code is empty, so no "-" part is
		/// added.
		/// </summary>
		public static string GetCustomMode(ListDetail listDetail)
		{
			string ret = string.Empty;
			switch (listDetail.MakerNote.CustomMode)
			{
				case "00":
					ret = "";
					break;
				case "01":
					ret = "C1";
					break;
				case "02":
					ret = "C2";
					break;
				case "03":
					ret = "C3";
					break;
				default:
					ret = "";
					break;
			}

			return ret;
		}

		//--------------------------------------------------
		// リスト内すべてのファイルの合計バイト数を取得する
		//--------------------------------------------------
		private long _GetTotalFileBytes()
		{
			long bytesTotal = 0;

			// Indexes by key, relying on every key from 0 to Count-1 being present.
			for (int i = 0; i < this.Items.Count; i++)
				bytesTotal += this.Items[i].FileBytes;

			return bytesTotal;
		}

		//--------------------------------------------------
		// 指定のファイルに関連する動画ファイルがあれば、
		// Refで返す
		//--------------------------------------------------
		public static bool IsExistMovie(string filePath, ref ListDetail detail )
		{
			// Only files with the first configured image extension need a movie; others pass with
			// SrcMoviePath left empty.
			if( Path.GetExtension( filePath).Trim( '.' ).ToLower( ).Equals( CurrentConfig.ImageFileExt[0]))
			{
				string moviePath = string.Empty;
				// Movie extensions are tried in configured order and the first existing file wins;
				// if none exists, false makes GetListDetail reject the image.
				foreach (string ext in CurrentConfig.MovieFileExt)
				{
					moviePath = Path.ChangeExtension( filePath, ext);
					if(File.Exists( moviePath))
					{
						detail.SrcMoviePath = moviePath;
						return true;
					}
				}
				return false;
			}
			else
			{
				return true;
			}
		} 
		#region [ Exifから IV / Key の生成 ]
		public static bool GetAESDecInfo(ExifInfo exif, ref byte[] key, ref byte[] iv)
		{
			try
			{
				// If either value is null or too short for the indices used below, the exception
				// is caught and false is returned.
				byte[] expo = exif.GetValueByByte(36867);
				byte[] mn = exif.GetValueByByte((int)eExifTag.MakerNote);

				// Key:16バイト
				key = new byte[16];
				key[0] = mn[2];
				key[1] = mn[3];
				key[2] = mn[4];
				key[3] = mn[5];
				key[4] = mn[6];
				key[5] = mn[7];
				key[6] = mn[8];
				key[7] = mn[9];

				key[8] = expo[2];
				key[9] = expo[3];
				key[10] = expo[5];
				key[11] = expo[6];
				key[12] = expo[8];
				key[13] = expo[9];
				key[14] = expo[11];
				key[15] = expo[12];

				// IV:16バイト
				iv = new byte[16];
				return true;
			}
			catch
			{
				return false;
			}
		}
		#endregion

		//--------------------------------------------------
		// リストアイテムの詳細情報
		//--------------------------------------------------
		public class ListDetail
		{
			public string SrcPath = string.Empty;
			/// <summary>
			/// Destination for WriteBMP, which the caller must set before saving.
			/// </summary>
			public string DstPath = string.Empty;
			public string SrcMoviePath = string.Empty;
			public string DstMoviePath = string.Empty;
			public string TransferOriginalFileNm = string.Empty;
			public long FileBytes = 0;
			public bool IsTransfer = false;
			public DateTime? ExifOriginalDateTime = null;
			public DateTime? ExifFileUpdateDateTime = null;
			/// <summary>
			/// Starts empty and is passed to Decode in GetListDetail; the XML writers and WriteBMP
			/// read it.
			/// </summary>
			public MakerNoteDetail MakerNote = new MakerNoteDetail();
			public ExifInfo ExifInfo = null;
			
			//***********************************
			// MakerNoteをXmlに書き込む
			//***********************************
			public bool WriteXML(string xmlFilePath, bool isHidden)
			{
				try
				{
					// An existing file is never overwritten; the method returns false without
					// writing.
					if (File.Exists(xmlFilePath))
						return false;

					EyeSpecialC2 craa = new EyeSpecialC2();
					craa.SetData(this.MakerNote);

					Serializer ser = new Serializer();
					if (!ser.SerializeToXmlFile<EyeSpecialC2>(craa, xmlFilePath))
						return false;

					if(isHidden)
					{
						// 生成したXMLファイルを隠しファイルの属性を付与する
						FileInfo fi = new FileInfo(xmlFilePath);
						// The attribute is added after serialization, once the file exists.
						fi.Attributes = fi.Attributes | FileAttributes.Hidden;
					}

					return true;
				}
				catch
				{
					return false;
				}
			}

			/// <summary>
			/// Same steps as WriteXML, but serializes through the other data type, with the same
			/// no-overwrite and hidden rules.
			/// </summary>
			public bool WriteXML_C4(string xmlFilePath, bool isHidden)
			{
				try
				{
					if (File.Exists(xmlFilePath))
						return false;
					EyeSpecialC4 craa = new EyeSpecialC4();
					craa.SetData(this.MakerNote);
					Serializer ser = new Serializer();
					if (!ser.SerializeToXmlFile<EyeSpecialC4>(craa, xmlFilePath))
						return false;
					if (isHidden)
					{
						// 生成したXMLファイルを隠しファイルの属性を付与する
						FileInfo fi = new FileInfo(xmlFilePath);
						fi.Attributes = fi.Attributes | FileAttributes.Hidden;
					}
					return true;
				}
				catch
				{
					return false;
				}
			}

			//***********************************
			// Bitmapを書き込む
			//***********************************
			public bool WriteBMP()
			{
				Bitmap bmp = null;
				try
				{
					// The bitmap is loaded from SrcPath and saved to DstPath; the finally block
					// disposes it on every exit, including the early false return.
					bmp = new Bitmap(this.SrcPath);
					bool isSuccess = false;
					// Tag 37500 in the stored ExifInfo is overwritten with the anonymized maker
					// note. That property item is then copied onto the bitmap, so the saved copy
					// carries the anonymized bytes.
					isSuccess = ExifInfo.SetValueByByte(37500, this.MakerNote.GetMakerNoteByAnonymize());
					if (!isSuccess)
						return false;
					bmp.SetPropertyItem(ExifInfo.GetValueByProperty(37500));
					bmp.Save(DstPath);
					return true;
				}
				catch
				{
					return false;
				}
				finally
				{
					if (bmp != null )
						bmp.Dispose( );
				}
			}
		}
	}
}
