/*
 * Keeps a record of captured image files in the shared static list ListItem, saves it as XML next
 * to a backup copy, and reports whether a given capture was already recorded. Load fills ListItem
 * from the main file. It falls back to the backup copy when the main file is missing, too small or
 * unreadable, or when its entry count differs from the backup's. AddCapturedFile drops the oldest
 * entries until the list is below MAX_LIST_COUNT, then appends a new CapturedImageDetail.
 * IsCaptured looks for a matching entry, and Save writes the list, reads it back to verify it,
 * then refreshes the backup. Matching uses a SHA-1 of the original file's current content, so a
 * file with the same name but changed content does not match.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

using Lanvifen.Equipment.Log;
using Lanvifen.Equipment.Xml;

using SureFile.Properties;

namespace SureFile.Model
{
	/// <summary>
	/// C4の取込情報を扱う
	/// </summary>
	public static class CapturedImage
	{
		/// <summary>
		/// 取込リスト
		/// </summary>
		public static List<CapturedImageDetail> ListItem = new List<CapturedImageDetail>();
		/// <summary>
		/// リストの最大保持件数
		/// </summary>
		public const int MAX_LIST_COUNT = 100000;
		/// <summary>
		/// 保存エラーフラグ
		/// </summary>
		private static bool ErrFlg = false;

		/// <summary>
		/// 取込チェック
		/// </summary>
		/// <param name="fileNm"></param>
		/// <returns></returns>
		private static CapturedImageDetail isExistsList(string fileNm, string serialNo, string originalFileNm, string mirrorImageType, string drawingFlg, string mode)
		{
			try
			{
				// The hash comes from the file's content as it is now, so the file is read on
				// every check. If the file cannot be read, createHash returns an empty string,
				// which matches only entries whose stored Hash is also empty.
				string hash = createHash(originalFileNm);
				// Linear scan over up to MAX_LIST_COUNT entries; the first entry equal in all six
				// fields is returned, so among duplicates the earliest-added one wins.
				for (int i = 0; i < ListItem.Count; i++)
				{
					if ((ListItem[i].FileNm == fileNm) && (ListItem[i].SerialNo == serialNo)
						&& (ListItem[i].MirrorImageType == mirrorImageType) && (ListItem[i].DrawingFlg == drawingFlg)
						&& (ListItem[i].Mode == mode) && (ListItem[i].Hash == hash))
						return ListItem[i];
				}

				return null;
			}
			catch
			{
				// Any exception during the scan is reported as no match, the same result as an
				// empty list.
				return null;
			}
		}

		/// <summary>
		/// 取込チェック
		/// </summary>
		/// <param name="fileNm"></param>
		/// <param name="mode"></param>
		/// <returns></returns>
		public static bool IsCaptured(string fileNm, string serialNo, string originalFileNm, string mirrorImageType, string drawingFlg, string mode, bool logFlg)
		{
			try
			{
				CapturedImageDetail capturedImageDetail = isExistsList(fileNm, serialNo, originalFileNm, mirrorImageType, drawingFlg, mode);
				// A non-null entry means all six keys matched; logFlg only decides whether a debug
				// line with the matched entry and its capture time is written.
				if (capturedImageDetail != null)
				{
					if (logFlg)
						LogWriter.WriteDebug(string.Format("指定ファイルの取込記録が確認されました。(FileNm={0} CapturedDttm={1})"
							, capturedImageDetail.FileNm, capturedImageDetail.CapturedDttm.ToString()));

					return true;
				}
				return false;
			}
			catch
			{
				// Failures inside the lookup are also swallowed, so false means either not
				// captured or the check could not be made.
				return false;
			}
		}

		/// <summary>
		/// 記録追加
		/// </summary>
		/// <param name="fileNm"></param>
		/// <param name="mode"></param>
		/// <returns></returns>
		public static bool AddCapturedFile(string fileNm, string serialNo, string originalFileNm, string transferredFolder, string mirrorImageType, string drawingFlg, string mode)
		{
			try
			{
				//古い要素が無くなるまで削除
				RemoveOld();

				// RemoveOld runs before the append, so a list at the 100000 limit first drops to
				// 99999 and the new entry brings it back to 100000. The new entry takes
				// DateTime.Now as its capture time and hashes the original file at this moment.
				CapturedImageDetail capturedImageDetail = new CapturedImageDetail(fileNm, serialNo, originalFileNm, transferredFolder, mirrorImageType, drawingFlg, mode);

				// No duplicate check is made here; an entry identical to an existing one is
				// appended as a separate item.
				ListItem.Add(capturedImageDetail);

				LogWriter.Write(string.Format("取込リストに情報を追加しました。(FileNm={0} CapturedDttm={1})"
					, capturedImageDetail.FileNm, capturedImageDetail.CapturedDttm.ToString()));

				return true;
			}
			catch
			{
				// Any exception is turned into false for the caller.
				return false;
			}
		}

		/// <summary>
		/// 日付で比較する場合のIComparer
		/// </summary>
		public class DatetimeComparer : IComparer<CapturedImageDetail>
		{
			#region IComparer メンバー
			/// <summary>
			/// 比較
			/// </summary>
			/// <param name="x">比較対象１</param>
			/// <param name="y">比較対象２</param>
			/// <returns></returns>
			public int Compare(CapturedImageDetail x, CapturedImageDetail y)
			{
				//xがyの前に来るときは-1を返す
				return 
					x.CapturedDttm < y.CapturedDttm ? -1 : (x.CapturedDttm > y.CapturedDttm ? 1 : 0);
			}
			#endregion
		}

		/// <summary>
		/// 古い要素を削除する
		/// </summary>
		public static void RemoveOld()
		{
			// Each pass scans the whole list for the smallest CapturedDttm and removes it. The
			// test is strict less-than, so among equal times the entry nearest the front is
			// chosen. With the list at 100000, one pass brings it to 99999 and the loop ends.
			try
			{
				//上限件数に達したら古い要素から1件削除する操作を上限件数未満になるまで繰り返す。
				while (ListItem.Count >= MAX_LIST_COUNT)
				{
					//最も古いデータを探す
					CapturedImageDetail oldestDetail = ListItem[0];
					for (int i = 1; i < ListItem.Count; i++)
					{
						if (ListItem[i].CapturedDttm < oldestDetail.CapturedDttm)
							oldestDetail = ListItem[i];
					}

					LogWriter.Write(string.Format("取込リストが上限に達しました（最大{0}件）。古い情報を削除します（FileNm={1} CapturedDttm={2}）。"
						, MAX_LIST_COUNT, oldestDetail.FileNm, oldestDetail.CapturedDttm.ToString()));

					// Remove finds the entry by equality, and CapturedImageDetail does not
					// override Equals, so the exact object found by the scan is the one removed.
					ListItem.Remove(oldestDetail);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// リストをロード
		/// </summary>
		public static void Load(string path, string copyPath)
		{
			// Load replaces ListItem outright rather than merging. On any exception it logs, shows
			// an error dialog and throws FileLoadException, so the caller must handle a failed
			// load.
			try
			{
				if (System.IO.File.Exists(path))
				{
					Serializer serializer = new Serializer();
					// A main file of 170 bytes or less is deleted and treated as unusable; setting
					// ListItem to null sends the flow into the backup-recovery branch below.
					System.IO.FileInfo fi = new System.IO.FileInfo(path);
					//サイズが170バイト以下だった場合は削除
					if (fi.Length <= 170)
					{
						System.IO.File.Delete(path);
						LogWriter.Write(string.Format("ファイルサイズが0バイトの為、取込リストを削除しました。（ファイル：{0}）。", path));
						ListItem = null;
					}
					else
					{
						// Clear empties the previous list object before the field is pointed at
						// the newly deserialized list.
						ListItem.Clear();
						ListItem = serializer.XmlFileToSerialize<List<CapturedImageDetail>>(path);
					}

					if (ListItem != null)
					{
						// When the main file has loaded, a backup is created from it if none
						// exists, so the comparison below has a second copy to read.
						if (System.IO.File.Exists(copyPath) == false)
							createBackup(path, copyPath);

						List<CapturedImageDetail> wkCapturedList = new List<CapturedImageDetail>();
						wkCapturedList.Clear();
						wkCapturedList = serializer.XmlFileToSerialize<List<CapturedImageDetail>>(copyPath);
						// An unreadable backup is overwritten from the main file and read again.
						// If that second read still gives null, the Count access below throws and
						// ends in the catch.
						if (wkCapturedList == null)
						{
							createBackup(path, copyPath);
							wkCapturedList = new List<CapturedImageDetail>();
							wkCapturedList.Clear();
							wkCapturedList = serializer.XmlFileToSerialize<List<CapturedImageDetail>>(copyPath);
						}

						// Only entry counts are compared. For example, 120 entries in the main
						// file against 118 in the backup means the backup's 118 are used,
						// whichever count is larger.
						if (ListItem.Count != wkCapturedList.Count)
						{
							ListItem = new List<CapturedImageDetail>(wkCapturedList);
							LogWriter.Write(string.Format("取込リストに異常を検知した為、バックアップファイルからデータを取得しました（ファイル：{0}）。", path));
						}
							
						LogWriter.Write(string.Format("取込リストをロードしました（ファイル：{0} リスト件数：{1}）。", path, ListItem.Count));
					}
					else
					{
						// The main file is unusable here: the backup becomes the list if it
						// exists, otherwise the list starts empty.
						ListItem = new List<CapturedImageDetail>();
						if (System.IO.File.Exists(copyPath))
						{
							ListItem.Clear();
							ListItem = serializer.XmlFileToSerialize<List<CapturedImageDetail>>(copyPath);
							LogWriter.Write(string.Format("取込リストに異常を検知した為、バックアップファイルからデータを取得しました（ファイル：{0}）。", path));
						}
						else
						{
							LogWriter.Write(string.Format("取込リストに異常があり、バックアップファイルも存在しない為、取込リストを再構築します。"));
						}
					}
				}
				else
				{
					// There is no main file: the backup is used when it exists, otherwise ListItem
					// keeps its current in-memory contents.
					if (System.IO.File.Exists(copyPath))
					{
						Serializer serializer = new Serializer();
						ListItem.Clear();
						ListItem = serializer.XmlFileToSerialize<List<CapturedImageDetail>>(copyPath);
						LogWriter.Write(string.Format("取込リストが存在しない為、バックアップファイルからデータを取得しました（ファイル：{0}）。", copyPath));
					}
					else
					{
						LogWriter.Write(string.Format("取込リスト及びバックアップファイルが存在しない為、取込リストを再構築します。"));
					}
				}

				// Covers a null result from any backup deserialization above, so ListItem is not
				// left null after Load returns normally.
				if (ListItem == null)
				{
					ListItem = new List<CapturedImageDetail>();
					LogWriter.Write(string.Format("取込リスト及びバックアップファイルに異常があった為、取込リストを再構築します。"));
				}
			}
			catch
			{
				LogWriter.Write(string.Format("取込リストのロードに失敗しました（ファイル：{0}）。", path));
				MessageBox.Show(Properties.Resources.Meesage_CupturedNotReadExceptionErr, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Stop);

				throw new System.IO.FileLoadException();
			}
		}

		/// <summary>
		/// リストをセーブ
		/// </summary>
		public static void Save(string path, string copyPath)
		{
			// Once a save has failed all its retries, ErrFlg stays true and every later call
			// returns at once without writing or raising anything.
			if (ErrFlg == true)
				return;

			if (ListItem != null)
			{
				#region 取込リスト処理
				int loopMax = 10;
				// Up to 10 attempts with a 3-second pause before each retry, so a save that never
				// verifies sleeps about 27 seconds in total before giving up.
				for (int i = 0; i < loopMax; i++)
				{
					if (i > 0)
						Thread.Sleep(3000);

					Serializer serializer = new Serializer();

					bool result = serializer.SerializeToXmlFile<List<CapturedImageDetail>>(ListItem, path);
					if (result == true)
						LogWriter.Write(string.Format("取込リストをセーブしました（ファイル：{0} リスト件数：{1}）。", path, ListItem.Count));
					else
						LogWriter.Write(string.Format("取込リストのセーブに失敗しました。"));

					// Success is decided by reading the written file back, not by the serializer's
					// result, so a write reported as failed can still pass if the file on disk
					// checks out.
					if (checkCaptureList(path, copyPath))
					{
						// The backup is refreshed only after verification, so it is never copied
						// from a file that failed the check.
						createBackup(path, copyPath);
						return;
					}
				}
				#endregion
			}

			// Reached when ListItem is null or all attempts failed: the user sees an error, ErrFlg
			// is set and a plain Exception propagates to the caller.
			MessageBox.Show(Properties.Resources.Meesage_CupturedNotWriteExceptionErr, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			ErrFlg = true;
			throw new System.Exception();
		}

		/// <summary>
		/// 取込リスト保存状態チェック
		/// </summary>
		public static bool checkCaptureList(string path,string copyPath)
		{
			// Passes when the saved file has exactly as many entries as ListItem and, if a
			// readable backup exists, at least as many as the backup. A missing or unreadable
			// backup does not block success.
			try
			{
				List<CapturedImageDetail> wkCapturedList = new List<CapturedImageDetail>();
				Serializer serializer = new Serializer();

				wkCapturedList.Clear();
				wkCapturedList = serializer.XmlFileToSerialize<List<CapturedImageDetail>>(path);

				// If the saved file could not be deserialized, the Count access throws and the
				// catch turns it into false.
				if (wkCapturedList.Count != ListItem.Count)
					return false;

				if (System.IO.File.Exists(copyPath) == false)
					return true;

				List<CapturedImageDetail> copyCapturedList = new List<CapturedImageDetail>();
				copyCapturedList.Clear();
				copyCapturedList = serializer.XmlFileToSerialize<List<CapturedImageDetail>>(copyPath);
				if (copyCapturedList == null)
					return true;

				// For example, a saved file of 90 entries against a backup of 100 fails, so
				// createBackup does not copy a shorter list over the backup.
				if (wkCapturedList.Count < copyCapturedList.Count)
					return false;

				return true;
			}
			catch
			{
				LogWriter.Write(string.Format("取込リストの保存に失敗しています。（ファイル：{0}）。", path));
				return false;
			}
		}

		/// <summary>
		/// 取込リストバックアップファイル作成
		/// </summary>
		public static void createBackup(string path, string copyPath)
		{
			try
			{
				// Overwrites any existing copy; a failed copy is silently ignored and the old
				// backup stays in place.
				System.IO.File.Copy(path, copyPath, true);
				LogWriter.Write(string.Format("取込リストのバックアップファイルを作成しました。（ファイル：{0}）。", path));
			}
			catch { }
		}

        public static string createHash(string path)
        {
			// Opens the file read-only while letting others keep writing, hashes it with SHA-1,
			// and formats the 20 bytes as 40 lowercase hex digits without separators, e.g.
			// "AB-01-..." becomes "ab01...". A missing or locked file, or any other failure,
			// yields an empty string.
			try
			{
				string hashString = string.Empty;
				using (System.IO.FileStream fstream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
				{
					HashAlgorithm hashAlgorithm = new SHA1CryptoServiceProvider();
					byte[] hash = hashAlgorithm.ComputeHash(fstream);
					hashAlgorithm.Dispose();
					hashString = BitConverter.ToString(hash).ToLower().Replace("-", ""); 
				}

				return hashString;
			}
			catch
			{
				return string.Empty;
			}
		}
	}

	/// <summary>
	/// 取込リストの情報（SureEyeHubモード用）
	/// </summary>
	[Serializable]
	public class CapturedImageDetail
	{
		/// <summary>
		/// Each field is written as an XML attribute, so every list entry is one element; on load,
		/// the stored values replace what the parameterless constructor set.
		/// </summary>
		[XmlAttribute]
		public DateTime CapturedDttm;
		[XmlAttribute]
		public string FileNm;
		[XmlAttribute]
		public string SerialNo;
		[XmlAttribute]
		public string OriginalFileNm;
		[XmlAttribute]
		public string TransferredFolder;
		[XmlAttribute]
		public string MirrorImageType;
		[XmlAttribute]
		public string DrawingFlg;
		[XmlAttribute]
		public string Mode;
		[XmlAttribute]
		public string Hash;

		/// <summary>
		/// XmlSerializer needs this parameterless constructor to rebuild entries from the file.
		/// </summary>
		public CapturedImageDetail()
		{
			this.CapturedDttm = DateTime.Now;
			this.FileNm = string.Empty;
			this.SerialNo = string.Empty;
			this.OriginalFileNm = string.Empty;
			this.TransferredFolder = string.Empty;
			this.MirrorImageType = string.Empty;
			this.DrawingFlg = string.Empty;
			this.Mode = string.Empty;
			this.Hash = string.Empty;
		}

		public CapturedImageDetail(string fileNm, string serialNo, string originalFileNm, string transferredFolder, string mirrorImageType, string drawingFlg, string mode)
		{
			this.CapturedDttm = DateTime.Now;
			this.FileNm = fileNm;
			this.SerialNo = serialNo;
			this.OriginalFileNm = originalFileNm;
			this.TransferredFolder = transferredFolder;
			this.MirrorImageType = mirrorImageType;
			this.DrawingFlg = drawingFlg;
			this.Mode = mode;
			// Hash is fixed at creation from the original file's content, and later lookups
			// compare it against a fresh hash of that file.
			this.Hash = CapturedImage.createHash(originalFileNm);
		}
	}
}
