using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Lanvifen.Equipment.IO;
using Xunit;

namespace SureFile.Tests
{
    public class DriveTests
    {
        private const int SHCNE_MEDIAINSERTED = 0x20, SHCNE_DRIVEREMOVED = 0x80, SHCNE_DRIVEADD = 0x100;

        // The shell32 stand-in (stubs/shell32) hands SHChangeNotify to the registered windows through this.
        private delegate void Poster(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);
        [DllImport("shell32")]
        private static extern void standin_set_poster(Poster poster);
        [DllImport("shell32")]
        private static extern void SHChangeNotify(int wEventId, uint uFlags, string dwItem1, string dwItem2);

        [Fact]
        public void ShellDriveNotificationsRaiseInsertedOnceAndRemoved()
        {
            using (var form = new Form())
            {
                var monitor = new StorageMonitor();
                var seen = new List<string>();
                var consumed = new List<bool>();
                monitor.StorageInserted += (s, a) => seen.Add("in " + a.EventType + " " + a.Drive.Name);
                monitor.StorageRemoved += (s, a) => seen.Add("out " + a.EventType + " " + a.Drive.Name);
                Poster poster = (hwnd, msg, wParam, lParam) =>
                {
                    if (hwnd != form.Handle) return;
                    Message m = Message.Create(hwnd, (int)msg, wParam, lParam);
                    consumed.Add(monitor.HandleStorageEvent(ref m));
                };
                standin_set_poster(poster);
                monitor.AtachForm(form);

                string card = Path.GetTempPath(), drive = new DriveInfo(card).Name;
                SHChangeNotify(SHCNE_DRIVEADD, 1, card, null);
                SHChangeNotify(SHCNE_MEDIAINSERTED, 1, card, null); // the same drive again
                SHChangeNotify(SHCNE_DRIVEREMOVED, 1, card, null);
                SHChangeNotify(SHCNE_MEDIAINSERTED, 1, card, null);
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
            Marshal.WriteInt32(deviceInterface, 0, 32);
            Marshal.WriteInt32(deviceInterface, 4, 5);
            var messages = new[]
            {
                Message.Create(IntPtr.Zero, 0x0219, (IntPtr)0x0007, IntPtr.Zero),        // DBT_DEVNODES_CHANGED
                Message.Create(IntPtr.Zero, 0x0219, (IntPtr)0x8000, deviceInterface),    // DBT_DEVICEARRIVAL
                Message.Create(IntPtr.Zero, 0x000C, IntPtr.Zero, IntPtr.Zero),           // WM_SETTEXT
            };
            for (int i = 0; i < messages.Length; i++)
            {
                Assert.False(monitor.HandleStorageEvent(ref messages[i]));
            }
            Marshal.FreeHGlobal(deviceInterface);
            Assert.False(raised);
        }
    }
}
