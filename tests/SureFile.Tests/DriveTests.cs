/*
 * Tests how drive notifications reach the program. One test starts the whole program through
 * CardSlot.exe and inserts a card by writing commands to its standard input. The other two give
 * messages to StorageMonitor.HandleStorageEvent, either through a Poster delegate or directly.
 * SHChangeNotify in the shell32 library hands each notification to the registered windows by
 * calling the Poster last set with standin_set_poster. The end-to-end test runs in a fresh HOME
 * and working folder, polls the program's log and standard error, and then counts the files in the
 * transfer folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Lanvifen.Equipment.IO;
using Xunit;
using Camera;

namespace SureFile.Tests
{
    public class DriveTests
    {
        /// <summary>
        /// SHChangeNotify event IDs, passed as wEventId.
        /// </summary>
        private const int SHCNE_MEDIAINSERTED = 0x20, SHCNE_DRIVEREMOVED = 0x80, SHCNE_DRIVEADD = 0x100;

        // The shell32 stand-in (stubs/shell32) hands SHChangeNotify to the registered windows through this.
        private delegate void Poster(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);
        [DllImport("shell32")]
        private static extern void standin_set_poster(Poster poster);
        [DllImport("shell32")]
        private static extern void SHChangeNotify(int wEventId, uint uFlags, string dwItem1, string dwItem2);

        /// <summary>
        /// The real program under the card reader stand-in (stubs/CardSlot, run as the start command
        /// does): a card inserted in automatic mode ends in the transfer folder, and is then ejected.
        /// </summary>
        [Fact]
        public void InsertedCardIsTransferredAndEjected()
        {
            // Each folder is new: home becomes HOME, work the working folder, card the card's
            // contents, dest the transfer folder and mount the mount point.
            string home = NewDir(), work = NewDir(), card = NewDir(), dest = NewDir(), mount = NewDir();
            Directory.CreateDirectory(Path.Combine(work, @"GARRELIX\SureFile"));
            // The settings file is placed under the working folder: no start delay, automatic
            // transfer, FormatedMediaOnly off, eject after transfer, and dest as the transfer
            // folder.
            File.WriteAllText(Path.Combine(work, @"GARRELIX\SureFile", "defconf.sfst"),
                "<?xml version=\"1.0\"?><SureFileSetting><FirstStartDelayTime>0</FirstStartDelayTime><TransferMode>Auto</TransferMode>" +
                "<FormatedMediaOnly>False</FormatedMediaOnly><AutoEject>True</AutoEject><TransferFolderPath>" + dest +
                "</TransferFolderPath></SureFileSetting>");
            // Mono keeps the registry as files under HOME, and the current user's Run key folder
            // is created here before the program starts.
            Directory.CreateDirectory(Path.Combine(home, ".mono/registry/CurrentUser/software/microsoft/windows/currentversion/run"));
            // Points ALSA's default sound device at a null output, so any sound played goes
            // nowhere.
            File.WriteAllText(Path.Combine(home, ".asoundrc"), "pcm.!default { type null }");
            CameraPhoto.MakeCard(card);

            // CardSlot.exe passes its arguments, here /L, on to SureFile's Main.
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(ExeDir, "CardSlot.exe") + "\" /L")
            {
                WorkingDirectory = work,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardError = true,
            };
            // With HOME set to this folder, the log and the Mono registry both end up in the fresh
            // home.
            info.EnvironmentVariables["HOME"] = home;
            string errors = "";
            using (Process process = Process.Start(info))
            {
                // Error lines arrive on another thread, so each append takes the lock.
                process.ErrorDataReceived += (s, e) => { lock (info) errors += e.Data + "\n"; };
                process.BeginErrorReadLine();
                try
                {
                    // The log entry for the main form's load shows that the program is running; if
                    // the wait fails, the log becomes the failure message.
                    Assert.True(WaitFor(() => Log(home).Contains("イベント：メインフォームロード")), Log(home));
                    // CardSlot bind-mounts card at mount and then announces SHCNE_DRIVEADD for it.
                    process.StandardInput.WriteLine("insert " + card + " " + mount);
                    process.StandardInput.Flush();
                    // Waits for the program to write the eject line for this mount point to
                    // standard error; the files are counted only after that line appears.
                    Assert.True(WaitFor(() => errors.Contains("eject media of drive " + mount)), Log(home) + errors);
                }
                finally
                {
                    // Runs whether or not the waits passed: the program is stopped, and the lazy
                    // unmount frees mount even while files are still open.
                    if (!process.HasExited) process.Kill();
                    Process.Start("umount", "-l " + mount).WaitForExit();
                }
            }
            var copied = Directory.GetFiles(dest, "*", SearchOption.AllDirectories).Select(Path.GetExtension).ToList();
            // The card holds six .JPG files, and IMG_0001 to IMG_0005 carry this camera's maker
            // note. DSC00007.JPG has no maker note, so five are expected; the .mif and .mov files
            // are not counted.
            Assert.Equal(5, copied.Count(e => e == ".JPG"));
        }

        /// <summary>
        /// CardSlot.exe is looked for in the same folder as the SureFile assembly.
        /// </summary>
        private static readonly string ExeDir = Path.GetDirectoryName(typeof(SureFile.Forms.FrmMain).Assembly.Location);

        private static string NewDir()
        {
            // The GUID's "N" form is 32 hex digits, so separate tests and runs get separate
            // folders.
            string dir = Path.Combine(Path.GetTempPath(), "surefile-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static bool WaitFor(Func<bool> done)
        {
            // Polls at most 600 times, 100 ms apart, which is about 60 seconds; the final call
            // still counts a condition that became true after the last sleep.
            for (int i = 0; i < 600 && !done(); i++) System.Threading.Thread.Sleep(100);
            return done();
        }

        private static string Log(string home)
        {
            // Until the program creates its log folder, the log reads as empty.
            string dir = Path.Combine(home, ".local/share/SureFile/log");
            return !Directory.Exists(dir) ? "" : string.Concat(Directory.GetFiles(dir).Select(f =>
            {
                // FileShare.ReadWrite lets the test read the log while the running program still
                // has it open for writing.
                using (var reader = new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    return reader.ReadToEnd();
            }));
        }

        [Fact]
        public void ShellDriveNotificationsRaiseInsertedOnceAndRemoved()
        {
            using (var form = new Form())
            {
                var monitor = new StorageMonitor();
                var seen = new List<string>();
                // Holds HandleStorageEvent's return value for each message that is delivered.
                var consumed = new List<bool>();
                monitor.StorageInserted += (s, a) => seen.Add("in " + a.EventType + " " + a.Drive.Name);
                monitor.StorageRemoved += (s, a) => seen.Add("out " + a.EventType + " " + a.Drive.Name);
                Poster poster = (hwnd, msg, wParam, lParam) =>
                {
                    // The poster serves the whole process, so only messages for this form's handle
                    // are passed to the monitor.
                    if (hwnd != form.Handle) return;
                    Message m = Message.Create(hwnd, (int)msg, wParam, lParam);
                    consumed.Add(monitor.HandleStorageEvent(ref m));
                };
                standin_set_poster(poster);
                monitor.AtachForm(form);

                // The temp folder serves as the card, and drive is the name DriveInfo gives the
                // drive that holds it, which is the name the events report.
                string card = Path.GetTempPath(), drive = new DriveInfo(card).Name;
                SHChangeNotify(SHCNE_DRIVEADD, 1, card, null);
                // A media insert on a drive already added raises no second StorageInserted, yet
                // the message is still consumed: four messages give three events.
                SHChangeNotify(SHCNE_MEDIAINSERTED, 1, card, null); // the same drive again
                SHChangeNotify(SHCNE_DRIVEREMOVED, 1, card, null);
                // After the removal the drive counts as new again, so this insert raises
                // StorageInserted.
                SHChangeNotify(SHCNE_MEDIAINSERTED, 1, card, null);
                // Keeps the delegate reachable until the last native call, so it is not collected
                // while shell32 can still call it.
                GC.KeepAlive(poster);

                Assert.Equal(new[] { "in ShellNotification " + drive, "out ShellNotification " + drive,
                    "in ShellNotification " + drive }, seen);
                Assert.Equal(new[] { true, true, true, true }, consumed);
            }
        }

        [Fact]
        public void OtherMessagesAreNotConsumed()
        {
            var monitor = new StorageMonitor();
            bool raised = false;
            monitor.StorageInserted += (s, a) => raised = true;
            monitor.StorageRemoved += (s, a) => raised = true;
            // DEV_BROADCAST_DEVICEINTERFACE header: an arrival, but not of a volume.
            IntPtr deviceInterface = Marshal.AllocHGlobal(32);
            // Size 32 at offset 0 and device type 5 at offset 4, which marks a device interface; a
            // volume would be type 2.
            Marshal.WriteInt32(deviceInterface, 0, 32);
            Marshal.WriteInt32(deviceInterface, 4, 5);
            var messages = new[]
            {
                Message.Create(IntPtr.Zero, 0x0219, (IntPtr)0x0007, IntPtr.Zero),        // DBT_DEVNODES_CHANGED
                Message.Create(IntPtr.Zero, 0x0219, (IntPtr)0x8000, deviceInterface),    // DBT_DEVICEARRIVAL
                Message.Create(IntPtr.Zero, 0x000C, IntPtr.Zero, IntPtr.Zero),           // WM_SETTEXT
                Message.Create(IntPtr.Zero, 0x0401, deviceInterface, (IntPtr)1),        // Mono's WM_MOUSE_ENTER: no notification
            };
            for (int i = 0; i < messages.Length; i++)
            {
                // None of these is a volume arrival or a shell notification, so each one must
                // return false.
                Assert.False(monitor.HandleStorageEvent(ref messages[i]));
            }
            // Freed only after the loop, because two of the messages point at this memory.
            Marshal.FreeHGlobal(deviceInterface);
            Assert.False(raised);
        }
    }
}
