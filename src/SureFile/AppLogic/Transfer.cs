/*
 * The shared transfer queue. FrmMain pushes drive, folder and single-file jobs here from the UI
 * thread; Push only queues the job and returns, and one background worker takes the jobs in order.
 * Each job builds a new ImportList, copies every accepted photo (with its movie and XML) into the
 * folder that the settings give, records it in CapturedImage and removes the originals where the
 * settings say so. OnTransferFinish is posted back to the SynchronizationContext of the Push call,
 * that is the UI thread, with the number of photos transferred.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Lanvifen.Equipment.Config;
using Lanvifen.Equipment.Log;
using SureFile.Forms;
using SureFile.Model;

namespace SureFile.AppLogic
{
    /// <summary>
    /// 転送処理クラス
    /// </summary>
    public class Transfer
    {
        /// <summary>
        /// 転送ジョブの情報
        /// </summary>
        public class TransferDetail
        {
            /// <summary>
            /// Only carried through to the OnTransferFinish handler; this class does not act on it.
            /// </summary>
            public enum FinishNoticeTypeEnum
            {
                None,
                Message,
            }

            /// <summary>
            /// InDirectoryFiles scans a drive or folder and shows a progress form. OneFile first
            /// waits for the file and its movies to stop growing, then imports just that file.
            /// </summary>
            public enum TransferTypeEnum
            {
                InDirectoryFiles,
                OneFile,
            }

            /// <summary>転送完了時の通知方法</summary>
            public FinishNoticeTypeEnum FinishNoticeType;

            /// <summary>ドライブ・フォルダ単位かファイル単位か</summary>
            public TransferTypeEnum TransferType;

            /// <summary>転送元（ドライブ、フォルダまたはファイルのフルパス）</summary>
            public string Path = string.Empty;

            /// <summary>中断要求（CancelWorker）</summary>
            public bool IsCancel;

            /// <summary>Push を呼んだスレッド（UIスレッド）のコンテキスト</summary>
            internal SynchronizationContext Context;

            /// <summary>ドライブ取込の進捗フォーム（UIスレッドでのみ触る）</summary>
            internal FrmProgress Progress;
        }

        /// <summary>
        /// 1000件を超えないようにフォルダを分ける場合の上限
        /// </summary>
        private const int MAX_FILES_IN_FOLDER = 1000;

        /// <summary>
        /// 書き込み中ファイルの確認間隔（ミリ秒）
        /// </summary>
        private const int FILE_CHECK_INTERVAL = 500;

        /// <summary>
        /// transferCount counts only the photos actually copied. Skipped, duplicate and failed
        /// items are not included.
        /// </summary>
        public delegate void EventTransferFinish(Transfer sender, TransferDetail detail, int transferCount);
        /// <summary>
        /// Raised once per job on the context of its Push, after CapturedImage.Save.
        /// </summary>
        public event EventTransferFinish OnTransferFinish;

        /// <summary>
        /// 未処理のジョブ（_Queue のロックで _Current、_Worker も守る）
        /// </summary>
        private readonly Queue<TransferDetail> _Queue = new Queue<TransferDetail>();
        /// <summary>
        /// The job the worker is running. Push checks it for duplicates, and CancelWorker sets its
        /// IsCancel.
        /// </summary>
        private TransferDetail _Current;
        /// <summary>
        /// Non-null while a worker thread exists. The worker itself resets it under the lock when
        /// the queue runs dry, so the next Push starts a new thread.
        /// </summary>
        private Thread _Worker;
        /// <summary>
        /// Held open while the worker runs, so the Lock file cannot be deleted under it.
        /// </summary>
        private FileStream _LockFile;

        public Transfer()
        {
        }

        /// <summary>
        /// 転送ジョブを登録する（すぐに戻る）
        /// </summary>
        /// <returns>ジョブを受け付けられない場合（転送先が決まらない場合）は false</returns>
        public bool Push(string path, TransferDetail.FinishNoticeTypeEnum finishNoticeType, TransferDetail.TransferTypeEnum transferType)
        {
            // HiVisual連携：転送先がない場合は選択させる（選択しない場合はアプリケーション終了）
            if (!_CheckHiVisualTransferFolder()) return false;

            // A null context, from a thread without one, means no progress form and a finish event
            // raised on the worker thread.
            var detail = new TransferDetail();
            detail.Path = path;
            detail.FinishNoticeType = finishNoticeType;
            detail.TransferType = transferType;
            detail.Context = SynchronizationContext.Current;

            // The duplicate test, the enqueue and the worker check all run under the lock the
            // worker uses for its empty-queue exit. So a job can never be left queued after the
            // worker has decided to stop.
            lock (_Queue)
            {
                // 同じ対象が待ち・処理中の場合は登録しない（画像と動画の両方の検知、作成イベントの重複など）
                if (_Queue.Concat(new[] { _Current }).Any(q => q != null && q.Path == path && q.TransferType == transferType)) return true;

                _Queue.Enqueue(detail);
                LogWriter.WriteDebug(string.Format("転送ジョブ登録[{0}] 種別[{1}]", path, transferType));
                // Only one worker at a time, which keeps jobs in Push order. IsBackground means it
                // does not keep the process alive at exit.
                if (_Worker == null)
                {
                    _Worker = new Thread(_Work);
                    _Worker.IsBackground = true;
                    _Worker.Start();
                }
            }
            // A duplicate also returns true, because the same target is already queued or running.
            return true;
        }

        /// <summary>
        /// 指定ドライブの転送ジョブ（待ち・実行中）を中断する
        /// </summary>
        public void CancelWorker(char driveLetter)
        {
            lock (_Queue)
            {
                // Queue has no remove-by-condition, so it is rebuilt from the jobs whose path is
                // on another drive, keeping their order.
                var rest = _Queue.Where(q => !_IsOnDrive(q.Path, driveLetter)).ToList();
                if (rest.Count != _Queue.Count)
                {
                    LogWriter.Write(string.Format("ドライブ[{0}]の転送待ちジョブを取り消しました（{1}件）", driveLetter, _Queue.Count - rest.Count));
                }
                _Queue.Clear();
                rest.ForEach(_Queue.Enqueue);

                // The running job is only flagged. The worker checks IsCancel before each file and
                // while waiting for writes, so the file being copied still finishes.
                if (_Current != null && _IsOnDrive(_Current.Path, driveLetter))
                {
                    LogWriter.Write(string.Format("ドライブ[{0}]の転送処理を中断します", driveLetter));
                    _Current.IsCancel = true;
                }
            }
        }

        /// <summary>
        /// Compares only the first character, case-insensitively: "e:\DCIM" matches 'E'. An empty
        /// path never matches.
        /// </summary>
        private static bool _IsOnDrive(string path, char driveLetter)
        {
            return path.Length > 0 && char.ToUpperInvariant(path[0]) == char.ToUpperInvariant(driveLetter);
        }

        #region ワーカースレッド

        /// <summary>
        /// キューが空になるまでジョブを順に処理する
        /// </summary>
        private void _Work()
        {
            // One lock file per worker run; it is deleted when the queue is found empty.
            _CreateLockFile();
            while (true)
            {
                TransferDetail detail;
                lock (_Queue)
                {
                    // _Worker is cleared in the same lock as the empty check, so a racing Push
                    // either lands before the check or starts a new thread.
                    if (_Queue.Count == 0)
                    {
                        _Worker = null;
                        _DeleteLockFile();
                        return;
                    }
                    // The job becomes _Current as it is dequeued, so it never drops out of the
                    // duplicate check in between.
                    detail = _Current = _Queue.Dequeue();
                }

                int transferCount = 0;
                try
                {
                    // A failing job is logged and yields 0; the loop goes on to the next job.
                    transferCount = _TransferJob(detail);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteErr(string.Format("転送処理エラー[{0}] {1}", detail.Path, ex.Message));
                }
                lock (_Queue)
                {
                    // Cleared before saving and notifying, so a Push for the same path from the
                    // finish handler is accepted.
                    _Current = null;
                }

                // The captured list is saved after every job, even a failed or cancelled one; a
                // save error is ignored.
                try
                {
                    // 取込リストを保存する
                    CapturedImage.Save(CurrentConfig.GetTransferredFileListPath(), CurrentConfig.GetTransferredBackupFileListPath());
                }
                catch
                {
                }

                // The close (-1) is posted before the finish event, both to the same context.
                _ShowProgress(detail, -1);
                _NotifyFinish(detail, transferCount);
            }
        }

        /// <summary>
        /// 1件のジョブを処理し、転送したファイル数を返す
        /// </summary>
        private int _TransferJob(TransferDetail detail)
        {
            // A fresh ImportList per job, so nothing from an earlier job is carried over.
            ImportList importList = new ImportList();
            int transferCount = 0;
            long doneBytes = 0;
            int percent = 0;

            LogWriter.Write(string.Format("転送開始[{0}]", detail.Path));
            if (detail.TransferType == TransferDetail.TransferTypeEnum.InDirectoryFiles)
            {
                _ShowProgress(detail, 0);
                importList.SetTargetFilesInDirectory(detail.Path);
            }
            else
            {
                // 書き込み中のファイルは書き込みが終わるまで待つ
                _WaitFileWritten(detail, detail.Path);
                // Each configured movie extension beside the photo is waited for as well; a
                // missing one returns at once.
                foreach (var movieExt in CurrentConfig.MovieFileExt)
                {
                    _WaitFileWritten(detail, Path.ChangeExtension(detail.Path, movieExt));
                }
                importList.SetTargetFile(detail.Path);
            }

            // The cancel flag is checked before each item; items after the break are neither
            // copied nor counted.
            for (int i = 0; i < importList.Items.Count; i++)
            {
                if (detail.IsCancel)
                {
                    LogWriter.Write(string.Format("転送中断[{0}]", detail.Path));
                    break;
                }

                if (_TransferFile(importList.Items[i])) transferCount++;

                // Bytes are added for every item, transferred or not, so the bar still reaches 100
                // when items are skipped.
                doneBytes += importList.Items[i].FileBytes;
                // A post happens only when the whole percent changes. Example: TotalBytes 3000,
                // 1000 bytes done gives 33 and a post; 1010 bytes still gives 33 and no post. A
                // computed 0 is never posted, which would open a second form.
                if (importList.TotalBytes > 0 && (int)(doneBytes * 100 / importList.TotalBytes) != percent)
                {
                    percent = (int)(doneBytes * 100 / importList.TotalBytes);
                    _ShowProgress(detail, percent);
                }
            }

            LogWriter.Write(string.Format("転送終了[{0}] 対象：{1}件 転送：{2}件", detail.Path, importList.Items.Count, transferCount));
            return transferCount;
        }

        /// <summary>
        /// 1ファイル（画像・動画・XML）を転送する
        /// </summary>
        /// <returns>転送した場合 true</returns>
        private bool _TransferFile(ImportList.ListDetail item)
        {
            // インポートフォルダのファイルは転送後（対象外の場合も）フォルダから取り除く
            bool isImport = Path.GetDirectoryName(item.SrcPath).Contains(CurrentConfig.DefaultImpDirectory);
            MakerNoteDetail note = item.MakerNote;

            try
            {
                // An excluded item from the import folder is still moved to the trash; others stay
                // where they are.
                if (!_IsTransferTarget(item))
                {
                    if (isImport) _RemoveOrigin(item, true);
                    return false;
                }

                // 取込済みチェック
                if (CurrentConfig.IsDuplicateCaptureCheckEnable &&
                    CapturedImage.IsCaptured(item.TransferOriginalFileNm, note.SerialNo, item.SrcPath, note.MirrorImageType, note.DrawingFlg, note.ShootingMode, true))
                {
                    LogWriter.Write(string.Format("取込済みのため転送しません[{0}]", item.SrcPath));
                    if (isImport) _RemoveOrigin(item, true);
                    return false;
                }

                // 転送先フォルダ
                string dstDir = GetTransferDirectory(item, CurrentConfig.TransferFolderPath);
                // Movies can go under a separate root, built with the same subfolder rules as
                // photos.
                string dstMovieDir = (CurrentConfig.IsTransferMovFolder ? GetTransferDirectory(item, CurrentConfig.TransferMovFolderPath) : dstDir);
                // Only the photo folder is created here; the movie folder is created only when a
                // movie exists.
                Directory.CreateDirectory(dstDir);

                // 転送先ファイル名（同名ファイルは上書きしない）
                string fileNm = GetFreeFileName(item, dstDir, dstMovieDir);
                // The name is free at this moment. File.Copy without overwrite throws if a file
                // appears meanwhile, and the catch below counts the item as failed.
                item.DstPath = Path.Combine(dstDir, fileNm);

                // 画像
                if (CurrentConfig.RemovePersonalInfo)
                {
                    // On failure nothing more is written and the originals stay.
                    if (!item.WriteBMP())
                    {
                        LogWriter.WriteErr(string.Format("匿名化画像の出力に失敗しました[{0}]", item.DstPath));
                        return false;
                    }
                }
                else
                {
                    File.Copy(item.SrcPath, item.DstPath);
                }

                // 動画
                if (item.SrcMoviePath != string.Empty)
                {
                    Directory.CreateDirectory(dstMovieDir);
                    // The movie takes the photo's chosen name with its own extension: "IMG(2).jpg"
                    // with a ".mov" source becomes "IMG(2).mov".
                    item.DstMoviePath = Path.Combine(dstMovieDir, Path.ChangeExtension(fileNm, Path.GetExtension(item.SrcMoviePath)));
                    File.Copy(item.SrcMoviePath, item.DstMoviePath);
                }

                // XML（メジャーバージョン4以降はC4形式）
                if (CurrentConfig.IsXMLExport)
                {
                    string xmlPath = Path.ChangeExtension(item.DstPath, "xml");
                    // A failed XML write is only logged; the photo still counts as transferred.
                    bool isWritten = (note.MajorVersion >= 4 ? item.WriteXML_C4(xmlPath, false) : item.WriteXML(xmlPath, false));
                    if (!isWritten) LogWriter.WriteErr(string.Format("XMLの出力に失敗しました[{0}]", xmlPath));
                }

                LogWriter.Write(string.Format("転送しました[{0}]→[{1}]", item.SrcPath, item.DstPath));

                // 取込記録（元ファイルのハッシュを取るため、元ファイルの削除前に記録する）
                if (CurrentConfig.IsDuplicateCaptureCheckEnable)
                {
                    CapturedImage.AddCapturedFile(item.TransferOriginalFileNm, note.SerialNo, item.SrcPath, dstDir, note.MirrorImageType, note.DrawingFlg, note.ShootingMode);
                }

                // 元ファイルの削除（インポートフォルダのファイルはごみ箱へ）
                if (isImport && CurrentConfig.MoveToTrash)
                {
                    _RemoveOrigin(item, true);
                }
                else if (CurrentConfig.IsRemoveOrigin)
                {
                    // Import-folder files go to the trash only when MoveToTrash is on; otherwise,
                    // like any source, they are deleted only when IsRemoveOrigin is set.
                    _RemoveOrigin(item, false);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Files already written stay at the destination, the item is not counted, and
                // originals are kept unless their removal was the step that threw.
                LogWriter.WriteErr(string.Format("転送に失敗しました[{0}] {1}", item.SrcPath, ex.Message));
                return false;
            }
        }

        /// <summary>
        /// 設定による転送対象チェック
        /// </summary>
        private static bool _IsTransferTarget(ImportList.ListDetail item)
        {
            // 患者IDがないものは撮影対象外（ImportList で判定済み）
            if (!item.IsTransfer) return false;

            // MIF（AutoID画像）を転送しない
            if (CurrentConfig.IsNotTransMIF &&
                Path.GetExtension(item.SrcPath).Trim('.').ToLower().Equals(CurrentConfig.ImageFileExt[0])) return false;

            // 患者情報（ID・氏名）撮影画像を転送しない
            if (CurrentConfig.IsNoTransInfoImage &&
                (item.MakerNote.ShootingMode == "FE" || item.MakerNote.ShootingMode == CurrentConfig.PhotographyModeMedicalRecord)) return false;

            // Passes only items that ImportList marked for transfer and that no enabled exclusion
            // matches. The extension is lower-cased without its dot and compared with the first
            // entry of ImageFileExt.
            return true;
        }

        /// <summary>
        /// 元ファイル（画像と動画）を削除する。toTrash の場合はインポートフォルダからごみ箱に移動する
        /// </summary>
        private static void _RemoveOrigin(ImportList.ListDetail item, bool toTrash)
        {
            // Both paths are handled; an empty movie path or a missing file is skipped.
            foreach (var path in new string[] { item.SrcPath, item.SrcMoviePath })
            {
                if (path == string.Empty || !File.Exists(path)) continue;
                if (toTrash)
                {
                    CurrentConfig.MoveImageInImportToTrush(path);
                }
                else
                {
                    File.Delete(path);
                }
            }
        }

        #endregion

        #region 転送先

        /// <summary>
        /// 転送先フォルダ：ルート\[撮影日]\[患者]\[カメラシリアル]\[1000件ごとの連番]
        /// </summary>
        public static string GetTransferDirectory(ImportList.ListDetail item, string rootDir)
        {
            // Example with date and serial folders on: root\<date>\000123_NAME\SN1, and with the
            // 1000 limit possibly SN1_2.
            string dir = rootDir;

            // 日付フォルダ
            if (CurrentConfig.IsSaveDatetimeSubFolder)
            {
                // Needs ExifOriginalDateTime to have a value; otherwise .Value throws, and
                // _TransferFile logs the item as failed.
                dir = Path.Combine(dir, item.ExifOriginalDateTime.Value.ToString(CurrentConfig.DttmFormat));
            }

            // 患者フォルダ
            dir = Path.Combine(dir, GetPatientDirectoryName(item.MakerNote));

            // カメラのシリアル番号ごとに分ける
            if (CurrentConfig.IsSerialNoDivide)
            {
                dir = Path.Combine(dir, _ToFolderNm(item.MakerNote.SerialNo));
            }

            // 1フォルダ1000件まで（超える場合は 名前_2、名前_3…）
            if (CurrentConfig.IsInFilesMax1000)
            {
                string baseDir = dir;
                // The base folder is used if it is missing or holds fewer than 1000 files;
                // GetFiles counts files, not subfolders. Example: base and _2 each hold 1000 and
                // _3 does not exist, so _3 is returned.
                for (int i = 2; Directory.Exists(dir) && Directory.GetFiles(dir).Length >= MAX_FILES_IN_FOLDER; i++)
                {
                    dir = baseDir + "_" + i.ToString();
                }
            }
            return dir;
        }

        /// <summary>
        /// 患者フォルダ名：ID（ゼロ埋め）_氏名。IDがない場合は No Information
        /// </summary>
        public static string GetPatientDirectoryName(MakerNoteDetail note)
        {
            // Without an ID, the name is never appended and the fixed no-information folder is
            // used.
            string patientId = note.GetPriorityPatientId();
            if (patientId == string.Empty) return CurrentConfig.DirectoryName_NoInformation;

            if (CurrentConfig.IsPaddingZero)
            {
                // PadLeft only lengthens: "123" with PaddingDigit "6" gives "000123", and longer
                // IDs stay as they are. A non-numeric PaddingDigit makes int.Parse throw.
                patientId = patientId.PadLeft(int.Parse(CurrentConfig.PaddingDigit), '0');
            }

            string patientNm = note.GetPriorityPatientNm();
            if (!CurrentConfig.IsFolderNmWithoutPatientNm && patientNm != string.Empty)
            {
                patientId += "_" + patientNm;
            }
            // Invalid characters are stripped from the combined ID and name.
            return _ToFolderNm(patientId);
        }

        /// <summary>
        /// 転送先に同名ファイル（画像・動画・XML）がない名前を返す：名前.jpg、名前(2).jpg…
        /// </summary>
        public static string GetFreeFileName(ImportList.ListDetail item, string dstDir, string dstMovieDir)
        {
            string baseNm = Path.GetFileNameWithoutExtension(item.TransferOriginalFileNm);
            string ext = Path.GetExtension(item.TransferOriginalFileNm);
            string fileNm = item.TransferOriginalFileNm;

            // A name is free only if the photo, the XML (when exported) and the movie (when
            // present) are all free, so the three share one base name. Example: IMG.jpg taken
            // gives IMG(2).jpg, then IMG(3).jpg.
            for (int i = 2; File.Exists(Path.Combine(dstDir, fileNm))
                || (CurrentConfig.IsXMLExport && File.Exists(Path.Combine(dstDir, Path.ChangeExtension(fileNm, "xml"))))
                || (item.SrcMoviePath != string.Empty && File.Exists(Path.Combine(dstMovieDir, Path.ChangeExtension(fileNm, Path.GetExtension(item.SrcMoviePath))))); i++)
            {
                fileNm = string.Format("{0}({1}){2}", baseNm, i, ext);
            }
            return fileNm;
        }

        /// <summary>
        /// フォルダ名に使えない文字を取り除く
        /// </summary>
        private static string _ToFolderNm(string name)
        {
            // Splitting on every invalid character and joining the parts again removes those
            // characters. Trailing NULs and spaces are trimmed first: "A/B:C" becomes "ABC".
            return string.Concat(name.Trim('\0').Trim().Split(Path.GetInvalidFileNameChars().Concat(new char[] { '\\' }).ToArray()));
        }

        #endregion

        #region ファイル待ち・ロックファイル・HiVisual

        /// <summary>
        /// 書き込み中のファイルは、サイズが変わらなくなるまで最大 FileDetectionWaitTime ミリ秒待つ
        /// </summary>
        private static void _WaitFileWritten(TransferDetail detail, string path)
        {
            // A non-numeric FileDetectionWaitTime makes int.Parse throw, which ends the job in
            // _Work's catch.
            DateTime limit = DateTime.Now.AddMilliseconds(int.Parse(CurrentConfig.FileDetectionWaitTime));
            long lastLength = -1;

            // The wait ends silently when the file is gone, the job is cancelled or the limit
            // passes; the transfer goes ahead either way.
            while (File.Exists(path) && !detail.IsCancel && DateTime.Now < limit)
            {
                try
                {
                    // FileShare.None fails while a writer still holds the file. The file counts as
                    // done after two opens 500 ms apart show the same nonzero length: lengths 0,
                    // 2048, 2048 return at the third check.
                    using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        if (fs.Length > 0 && fs.Length == lastLength) return;
                        lastLength = fs.Length;
                    }
                }
                catch (IOException)
                {
                    // 他のプロセスが書き込み中
                    lastLength = -1;
                }
                Thread.Sleep(FILE_CHECK_INTERVAL);
            }
        }

        /// <summary>
        /// 転送中は Lock ファイルを置く
        /// </summary>
        private void _CreateLockFile()
        {
            // With the flag off, _LockFile stays null and _DeleteLockFile does nothing.
            if (!CurrentConfig.IsLockFile) return;
            try
            {
                // FileMode.Create truncates a lock file left from an earlier run; FileShare.Read
                // still lets other processes open it for reading.
                _LockFile = new FileStream(Path.Combine(CurrentConfig.VarLockFilePath, CurrentConfig.DefaultLockFileName),
                    FileMode.Create, FileAccess.Write, FileShare.Read);
            }
            catch (Exception ex)
            {
                LogWriter.WriteErr(string.Format("lockファイルを作成できません。({0}) {1}", CurrentConfig.VarLockFilePath, ex.Message));
            }
        }

        private void _DeleteLockFile()
        {
            if (_LockFile == null) return;
            try
            {
                _LockFile.Close();
                File.Delete(_LockFile.Name);
            }
            catch
            {
            }
            // Reset so the next worker run opens the file anew.
            _LockFile = null;
        }

        /// <summary>
        /// HiVisual連携時、転送先がない場合は選択させる
        /// </summary>
        /// <returns>転送先が決まらない場合 false</returns>
        private static bool _CheckHiVisualTransferFolder()
        {
            // Asks only in the mode tested here and only when the folder is missing; otherwise the
            // job is accepted as it is.
            if (CurrentConfig.TransferForHiVisual != 2 || Directory.Exists(CurrentConfig.TransferFolderPath)) return true;

            try
            {
                // Runs on the thread calling Push and blocks it with modal dialogs.
                MessageBox.Show(Properties.Resources.HiVisual_TransferRootDirectoryNoneMessageBoxMessage,
                    FrmMain.formatMessageText(Properties.Resources.HiVisual_TransferRootDirectoryNoneMessageBoxTitle),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                string folderPath;
                using (var frm = new FrmSelectTransFolder())
                {
                    frm.ShowDialog();
                    folderPath = frm.FolderPath;
                }
                // Closing the dialog without a folder makes Push reject the job.
                if (string.IsNullOrEmpty(folderPath)) return false;

                try
                {
                    Directory.CreateDirectory(folderPath);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteErr(string.Format("転送先フォルダを作成できません。({0}) {1}", folderPath, ex.Message));
                    MessageBox.Show(Properties.Resources.HiVisual_TransferPatientDirectoryNoneMessageBoxMessage,
                        FrmMain.formatMessageText(Properties.Resources.HiVisual_TransferPatientDirectoryNoneMessageBoxTitle),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Stored and saved to the registry so the next Push passes the check without
                // asking.
                CurrentConfig.TransferFolderPath = folderPath;
                CurrentConfig.SaveRegistry();
                return true;
            }
            catch (Exception ex)
            {
                LogWriter.WriteErr(ex.Message);
                return false;
            }
        }

        #endregion

        #region UIスレッドへの通知

        /// <summary>
        /// ドライブ取込の進捗を表示する（-1 で閉じる）
        /// </summary>
        private void _ShowProgress(TransferDetail detail, int percent)
        {
            // Only folder jobs pushed from a thread with a context get a progress form.
            if (detail.TransferType != TransferDetail.TransferTypeEnum.InDirectoryFiles || detail.Context == null) return;

            // Post is asynchronous; the worker never waits for the form, and percent is captured
            // per call.
            detail.Context.Post(delegate
            {
                try
                {
                    // The worker posts 0 only once, at the start of the job, so each job opens a
                    // single form, kept on the detail for later posts.
                    if (percent == 0)
                    {
                        // 取込開始時に表示する
                        var frm = new FrmProgress();
                        frm.InitProgress(Properties.Resources.ProgressMessage_Title, Properties.Resources.ProgressMessage_Transfer, 0);
                        frm.Show();
                        detail.Progress = frm;
                    }
                    else if (detail.Progress != null)
                    {
                        if (percent < 0)
                        {
                            detail.Progress.Close();
                            detail.Progress = null;
                        }
                        else
                        {
                            detail.Progress.SetCurrentValue(percent);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteErr(ex.Message);
                }
            }, null);
        }

        /// <summary>
        /// 転送完了イベントを Push したスレッドで発生させる
        /// </summary>
        private void _NotifyFinish(TransferDetail detail, int transferCount)
        {
            // Copied to a local so an unsubscribe between the null check and the call cannot leave
            // a null handler.
            EventTransferFinish handler = OnTransferFinish;
            if (handler == null) return;

            if (detail.Context != null)
            {
                // Posted without waiting, so the worker goes on to the next job while the handler
                // runs later.
                detail.Context.Post(delegate { handler(this, detail, transferCount); }, null);
            }
            else
            {
                // With no context the handler runs on the worker thread.
                handler(this, detail, transferCount);
            }
        }

        #endregion
    }
}
