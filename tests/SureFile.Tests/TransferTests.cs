/*
 * Runs Transfer jobs on card folders that CameraPhoto.MakeCard writes, then checks which files
 * arrive and the folder and file names they get. The constructor snapshots every writable public
 * static field of CurrentConfig and Dispose restores them, so each test can change settings
 * freely. The constructor also installs UiContext as the current context. The jobs' finish events
 * are posted to it, and they run on the test thread whenever Pump drains the queue. Run pushes one
 * job, pumps until its finish count arrives, and checks that the event came on the test thread.
 * The xunit collection keeps these tests from running alongside the other tests in it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Camera;
using Lanvifen.Equipment.Config;
using SureFile.AppLogic;
using SureFile.Forms;
using SureFile.Model;
using Xunit;
using Job = SureFile.AppLogic.Transfer.TransferDetail;

namespace SureFile.Tests
{
    /// <summary>The transfer job (Transfer) on photos of the camera stand-in, with the settings it reads.</summary>
    [Collection("CurrentConfig")]
    public class TransferTests : IDisposable
    {
        readonly string _root = Path.Combine(Path.GetTempPath(), "transfer-" + Guid.NewGuid().ToString("N"));
        readonly object[] _saved;
        /// <summary>
        /// Constants and readonly fields are left out, because they cannot be set back with
        /// SetValue.
        /// </summary>
        readonly FieldInfo[] _fields = typeof(CurrentConfig).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
        /// <summary>
        /// The context in place before the test, put back by Dispose.
        /// </summary>
        readonly SynchronizationContext _context = SynchronizationContext.Current;
        readonly UiContext _ui = new UiContext();

        /// <summary>
        /// Stands for the UI thread's context: Post queues, Pump runs the queue on the test thread.
        /// Mono's WindowsFormsSynchronizationContext posts to the first thread that made one, and xunit
        /// may have run an earlier test class on another thread. So that a form the jobs show does not
        /// put it back, AutoInstall is off while these tests run.
        /// </summary>
        sealed class UiContext : SynchronizationContext
        {
            /// <summary>
            /// A concurrent queue, because posts come from worker threads while the test thread
            /// drains it.
            /// </summary>
            readonly System.Collections.Concurrent.ConcurrentQueue<Action> _posted = new System.Collections.Concurrent.ConcurrentQueue<Action>();
            /// <summary>
            /// Only Post is queued. Send keeps the base behaviour and runs the callback at once on
            /// the calling thread.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => _posted.Enqueue(() => d(state));
            public void RunPosted()
            {
                Action posted;
                while (_posted.TryDequeue(out posted)) posted();
            }
        }

        string Card => Path.Combine(_root, "card");
        string Out => Path.Combine(_root, "out");
        /// <summary>
        /// The capture day of the card's photos, and so the name of the date folder. DttmFormat
        /// below is yyyyMMdd.
        /// </summary>
        const string Day = "20261201";

        public TransferTests()
        {
            _saved = _fields.Select(f => f.GetValue(null)).ToArray();
            // With AutoInstall off, a control created later does not replace _ui with a
            // WindowsFormsSynchronizationContext.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(_ui);
            Directory.CreateDirectory(Out);
            CameraPhoto.MakeCard(Card);
            CurrentConfig.DefaultDocDirectory = _root;
            CurrentConfig.DefaultImpDirectory = Path.Combine(_root, "Import");
            Directory.CreateDirectory(CurrentConfig.DefaultImpDirectory);
            CurrentConfig.TransferFolderPath = Out;
            CurrentConfig.IsTransferMovFolder = false;
            CurrentConfig.IsSaveDatetimeSubFolder = true;
            CurrentConfig.DttmFormat = "yyyyMMdd";
            CurrentConfig.IsPaddingZero = true;
            // With padding on and six digits, patient ID 1001 becomes the folder prefix 001001.
            CurrentConfig.PaddingDigit = "6";
            CurrentConfig.IsDuplicateCaptureCheckEnable = true;
            CurrentConfig.FileDetectionWaitTime = "20000";
            // CapturedImage.ListItem is static, so it is cleared at both ends and no test sees
            // entries from another.
            CapturedImage.ListItem.Clear();
        }

        public void Dispose()
        {
            // Writes every saved value back by index, since _fields and _saved are in the same
            // order.
            for (int i = 0; i < _fields.Length; i++) _fields[i].SetValue(null, _saved[i]);
            SynchronizationContext.SetSynchronizationContext(_context);
            WindowsFormsSynchronizationContext.AutoInstall = true;
            CapturedImage.ListItem.Clear();
            Directory.Delete(_root, true);
        }

        void Pump(Func<bool> done)
        {
            // Each round runs the queued posts, processes pending Windows messages and sleeps 20
            // ms. After 30 s the test fails with "timed out".
            var sw = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(sw.ElapsedMilliseconds < 30000, "timed out");
                _ui.RunPosted();
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>Pushes one job and waits for its finish event, which must come back on this thread.</summary>
        int Run(Transfer transfer, string path, Job.TransferTypeEnum type = Job.TransferTypeEnum.InDirectoryFiles)
        {
            int? count = null;
            int thread = -1;
            // Records the thread and the count from the event's (sender, detail, count) arguments.
            // count stays null until the event arrives.
            Transfer.EventTransferFinish finish = (s, d, c) => { thread = Thread.CurrentThread.ManagedThreadId; count = c; };
            transfer.OnTransferFinish += finish;
            // Push returns false when it does not accept the job.
            Assert.True(transfer.Push(path, Job.FinishNoticeTypeEnum.None, type));
            Pump(() => count.HasValue);
            transfer.OnTransferFinish -= finish;
            // The finish on the test thread proves the event came through _ui rather than straight
            // from the worker.
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, thread);
            return count.Value;
        }

        /// <summary>
        /// Turns the forward slashes in expected paths into the platform's separator under Out.
        /// </summary>
        string Photo(string relative) => Path.Combine(Out, relative.Replace('/', Path.DirectorySeparatorChar));

        [Fact]
        public void PhotoCopiedIntoTheWatchedFolderArrivesInTheTransferFolder()
        {
            string watch = Path.Combine(_root, "watch");
            Directory.CreateDirectory(watch);
            CurrentConfig.IsMonitorFolder = true;
            CurrentConfig.MonitoringFolderPath = watch;
            CurrentConfig.FolderCheckInterval = "1";
            using (var frm = new FrmMain())
            {
                // The copy is followed by a direct call of the watcher handler, so the test does
                // not wait on the real FileSystemWatcher.
                File.Copy(Path.Combine(Card, "DCIM", "100CAMERA", "IMG_0001.JPG"), Path.Combine(watch, "IMG_0001.JPG"));
                // the finish is the job's last post; xunit waits for every post before the next test
                int? count = null;
                ((Transfer)typeof(FrmMain).GetField("_Transfer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm))
                    .OnTransferFinish += (s, d, c) => count = c;
                typeof(FrmMain).GetMethod("fileSystemWatcher_Created", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(frm, new object[] { null, new FileSystemEventArgs(WatcherChangeTypes.Created, watch, "IMG_0001.JPG") });

                Pump(() => count.HasValue);
                Assert.Equal(1, count);
                // The date folder, then the padded ID with the name, then the capture time with
                // _Std in the file name.
                Assert.True(File.Exists(Photo(Day + "/001001_山田 太郎/2026-12-01 100001_Std.JPG")));
            }
        }

        [Fact]
        public void ImportFolderIsWatchedWhenTheWatchedFolderIsMissing()
        {
            CurrentConfig.IsMonitorFolder = true;
            CurrentConfig.MonitoringFolderPath = Path.Combine(_root, "missing");
            // Closes the constructor's warning on the missing folder.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => f.Close());
            timer.Start();
            using (var frm = new FrmMain())
            {
                timer.Dispose();
                // Refreshes the tasks after the constructor. The import watcher must then watch
                // DefaultImpDirectory and raise events.
                typeof(FrmMain).GetMethod("_RefreshTasks", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, null);
                var imp = (FileSystemWatcher)typeof(FrmMain).GetField("impFileSystemWatcher", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm);
                Assert.Equal(CurrentConfig.DefaultImpDirectory, imp.Path);
                Assert.True(imp.EnableRaisingEvents);
            }
        }

        [Fact]
        public void DestinationFolderAndFileNameFollowTheSettings()
        {
            // a second photo with IMG_0001's capture time gets the same name: it must not overwrite
            new CameraPhoto { PatientId = "1001", PatientName = "山田 太郎", Captured = new DateTime(2026, 12, 1, 10, 0, 1), Color = System.Drawing.Color.Black }
                .Save(Path.Combine(Card, "DCIM", "100CAMERA", "IMG_0009.JPG"));
            CurrentConfig.IsXMLExport = true;
            CurrentConfig.IsTransferMovFolder = true;
            CurrentConfig.TransferMovFolderPath = Path.Combine(_root, "mov");

            // Seven transferred files. The same 7 is found below as .JPG plus .mif files under
            // Out.
            Assert.Equal(7, Run(new Transfer(), Card));

            Assert.True(File.Exists(Photo(Day + "/001001_山田 太郎/2026-12-01 100001_Std.JPG")));
            // The name collision is resolved with a (2) suffix instead of an overwrite.
            Assert.True(File.Exists(Photo(Day + "/001001_山田 太郎/2026-12-01 100001_Std(2).JPG")));
            Assert.NotEqual(File.ReadAllBytes(Photo(Day + "/001001_山田 太郎/2026-12-01 100001_Std.JPG")),
                File.ReadAllBytes(Photo(Day + "/001001_山田 太郎/2026-12-01 100001_Std(2).JPG")));
            Assert.True(File.Exists(Photo(Day + "/001001_山田 太郎/2026-12-01 100001_Std.xml")));
            Assert.Contains("<EyeSpecialC4", File.ReadAllText(Photo(Day + "/001001_山田 太郎/2026-12-01 100001_Std.xml")));
            Assert.Contains("<EyeSpecialC2", File.ReadAllText(Photo(Day + "/001002_SATO HANAKO/2026-12-01 100500_Std.xml")));
            Assert.True(File.Exists(Photo(Day + "/No Information/2026-12-01 101000_Std.JPG")));
            Assert.True(File.Exists(Photo(Day + "/001001_山田 太郎/2026-12-01 101500_Mov.mif")));
            // With IsTransferMovFolder, the movie goes to the mov folder under the same date and
            // patient folders, while its .mif stays under Out.
            Assert.True(File.Exists(Path.Combine(_root, "mov", Day, "001001_山田 太郎", "2026-12-01 101500_Mov.mov")));
            Assert.Equal(7, Directory.GetFiles(Out, "*.JPG", SearchOption.AllDirectories).Length + Directory.GetFiles(Out, "*.mif", SearchOption.AllDirectories).Length);

            // other settings: no date folder, no zero padding, ID only, one folder per camera, no .mif, no info photos
            CurrentConfig.TransferFolderPath = Path.Combine(_root, "out2");
            CurrentConfig.IsDuplicateCaptureCheckEnable = false;
            CurrentConfig.IsXMLExport = false;
            CurrentConfig.IsSaveDatetimeSubFolder = false;
            CurrentConfig.IsPaddingZero = false;
            CurrentConfig.IsFolderNmWithoutPatientNm = true;
            CurrentConfig.IsSerialNoDivide = true;
            CurrentConfig.IsNotTransMIF = true;
            CurrentConfig.IsNoTransInfoImage = true;
            // Patient 1003's photo; no folder may appear for it under out2.
            new CameraPhoto { PatientId = "1003", ShootingMode = 0xFF }.Save(Path.Combine(Card, "DCIM", "100CAMERA", "IMG_0010.JPG"));

            // Six files with these settings: IMG_0010 and the .mif files are not among them.
            Assert.Equal(6, Run(new Transfer(), Card));
            // The folder is the unpadded ID with no name, then one folder per camera.
            Assert.True(File.Exists(Path.Combine(_root, "out2", "1001", "C4A00123", "2026-12-01 100015_Srg.JPG")));
            Assert.True(File.Exists(Path.Combine(_root, "out2", "1002", "C3B00456", "2026-12-01 100520_Mirr.JPG")));
            Assert.False(Directory.Exists(Path.Combine(_root, "out2", "1003")));
            Assert.Empty(Directory.GetFiles(Path.Combine(_root, "out2"), "*.mif", SearchOption.AllDirectories));
        }

        [Fact]
        public void TransferredPhotosAreNotTransferredAgainAndOriginalsGoWhereSet()
        {
            var transfer = new Transfer();
            // The same Transfer runs twice: 6 files the first time and 0 the second, because
            // transferred files are remembered in the list file checked below.
            Assert.Equal(6, Run(transfer, Card));
            Assert.Equal(0, Run(transfer, Card));
            Assert.Equal(7, Directory.GetFiles(Out, "*", SearchOption.AllDirectories).Length);
            Assert.True(File.Exists(CurrentConfig.GetTransferredFileListPath()));

            // the import folder: a photo leaves it once transferred, another camera's photo is put away
            string imp = CurrentConfig.DefaultImpDirectory;
            new CameraPhoto { PatientId = "1004", Captured = new DateTime(2026, 12, 2, 9, 0, 0) }.Save(Path.Combine(imp, "IMG_0011.JPG"));
            File.Copy(Path.Combine(Card, "DCIM", "100CAMERA", "DSC00007.JPG"), Path.Combine(imp, "DSC00007.JPG"));
            Assert.Equal(1, Run(transfer, Path.Combine(imp, "IMG_0011.JPG"), Job.TransferTypeEnum.OneFile));
            Assert.Equal(0, Run(transfer, Path.Combine(imp, "DSC00007.JPG"), Job.TransferTypeEnum.OneFile));
            // Both files have left the import folder, the transferred one as well as the other
            // camera's photo.
            Assert.Empty(Directory.GetFiles(imp));
            Assert.True(File.Exists(Photo("20261202/001004/2026-12-02 090000_Std.JPG")));

            // with IsRemoveOrigin the originals of a transferred photo and its movie are gone
            CurrentConfig.IsRemoveOrigin = true;
            // With the duplicate check off, the six card files are transferred again. With
            // IsRemoveOrigin on, they are deleted from the card afterwards.
            CurrentConfig.IsDuplicateCaptureCheckEnable = false;
            Assert.Equal(6, Run(transfer, Card));
            // Only DSC00007.JPG is left in the camera folder.
            Assert.Equal(new[] { "DSC00007.JPG" }, Directory.GetFiles(Path.Combine(Card, "DCIM", "100CAMERA")).Select(Path.GetFileName));
        }

        [Fact]
        public void CancelWorkerStopsTheJobsOfThatDriveOnly()
        {
            string cwd = Environment.CurrentDirectory;
            // The working directory is process-wide, so it is set back in finally. Relative paths
            // such as "a" resolve under _root while it is changed.
            Environment.CurrentDirectory = _root;
            try
            {
                // "a" and "b" stand for drives A: and B:; a file still being written (empty) holds the worker
                Directory.Move(Card, Path.Combine(_root, "a"));
                CameraPhoto.MakeCard(Path.Combine(_root, "b"));
                // A zero-length file in "a" for the first job, pushed as a single file.
                File.WriteAllBytes(Path.Combine(_root, "a", "IMG_0012.JPG"), new byte[0]);
                var transfer = new Transfer();
                var finished = new System.Collections.Generic.List<string>();
                transfer.OnTransferFinish += (s, d, c) => finished.Add(d.Path + "=" + c);
                var sw = Stopwatch.StartNew();

                Assert.True(transfer.Push(Path.Combine("a", "IMG_0012.JPG"), Job.FinishNoticeTypeEnum.None, Job.TransferTypeEnum.OneFile));
                Assert.True(transfer.Push("a", Job.FinishNoticeTypeEnum.Message, Job.TransferTypeEnum.InDirectoryFiles));
                Assert.True(transfer.Push("b", Job.FinishNoticeTypeEnum.Message, Job.TransferTypeEnum.InDirectoryFiles));
                // Gives the worker time to start on the first job before the cancel.
                Thread.Sleep(500);
                // Cancels by drive letter. The expected list below shows the empty file's job
                // finishing with 0, no finish for the "a" folder job, and the "b" job still
                // finishing with 6.
                transfer.CancelWorker('A');
                Pump(() => finished.Contains("b=6"));

                Assert.Equal(new[] { Path.Combine("a", "IMG_0012.JPG") + "=0", "b=6" }, finished);
                // 15 s is below FileDetectionWaitTime's 20000, so the cancel has to end the wait
                // early.
                Assert.True(sw.ElapsedMilliseconds < 15000);
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        [Fact]
        public void PushIsRefusedWhenNoHiVisualTransferFolderIsChosen()
        {
            // With this setting and an existing transfer folder, the job still runs and transfers
            // 6 files.
            CurrentConfig.TransferForHiVisual = 2;
            Assert.Equal(6, Run(new Transfer(), Card));

            CurrentConfig.TransferFolderPath = Path.Combine(_root, "missing");
            // the warning is closed, then the folder choice is cancelled
            var closer = new System.Windows.Forms.Timer { Interval = 300 };
            int closed = 0;
            closer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    var cancel = f.Controls.Find("btnCancel", true);
                    if (cancel.Length > 0) ((Button)cancel[0]).PerformClick(); else f.Close();
                    closed++;
                }
            };
            closer.Start();
            // Push shows the modal forms itself, so the timer does its work while this call
            // blocks.
            bool taken = new Transfer().Push(Card, Job.FinishNoticeTypeEnum.None, Job.TransferTypeEnum.InDirectoryFiles);
            closer.Dispose();

            Assert.False(taken);
            // Two forms were closed: the warning and the folder choice.
            Assert.Equal(2, closed);
            // Cancelling the folder choice leaves the missing folder setting as it was.
            Assert.Equal(Path.Combine(_root, "missing"), CurrentConfig.TransferFolderPath);
        }
    }
}
