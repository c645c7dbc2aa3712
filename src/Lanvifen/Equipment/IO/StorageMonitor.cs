/*
 * Watches for removable drives being inserted and removed, from the window messages that Windows
 * sends to the attached form: the shell's change notifications (registered with
 * SHChangeNotifyRegister to arrive as WM_SHNOTIFY) and the WM_DEVICECHANGE volume broadcasts.
 * A drive that one source has already reported as inserted is not reported again by the other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Lanvifen.Equipment.Log;

namespace Lanvifen.Equipment.IO
{
    /// <summary>
    /// Turns window messages into StorageInserted and StorageRemoved events. AtachForm registers
    /// the form for shell notifications, and each message the form receives is expected to be
    /// passed to HandleStorageEvent. Handlers run on the thread that calls HandleStorageEvent.
    /// </summary>
    public class StorageMonitor
    {
        /// <summary>
        /// Passed in StorageEventArgs so a handler can tell which message source reported the
        /// drive.
        /// </summary>
        public enum StorageEventType
        {
            None,
            ShellNotification,
            DeviceEvent,
        }

        // FrmMain.WM の WM_SHNOTIFY / WM_DEVICECHANGE
        private const int WM_SHNOTIFY = 0x0401;
        private const int WM_DEVICECHANGE = 0x0219;

        /// <summary>
        /// These event flags are ORed into the registration mask in AtachForm, and
        /// HandleStorageEvent compares each of them with the event that SHChangeNotification_Lock
        /// returns.
        /// </summary>
        private const int SHCNE_MEDIAINSERTED = 0x00000020;
        private const int SHCNE_MEDIAREMOVED = 0x00000040;
        private const int SHCNE_DRIVEREMOVED = 0x00000080;
        private const int SHCNE_DRIVEADD = 0x00000100;
        private const int SHCNRF_InterruptLevel = 0x0001;
        private const int SHCNRF_ShellLevel = 0x0002;
        /// <summary>
        /// With SHCNRF_NewDelivery the shell sends a notification handle in wParam and a process id
        /// in lParam, not the item IDs themselves. HandleStorageEvent must lock that handle to read
        /// the items.
        /// </summary>
        private const int SHCNRF_NewDelivery = 0x8000;
        /// <summary>
        /// Watching the desktop root recursively makes drive and media events on any drive match
        /// the registration.
        /// </summary>
        private const int CSIDL_DESKTOP = 0x0000;

        /// <summary>
        /// The DBT_DEVICE values are compared with wParam of WM_DEVICECHANGE. DBT_DEVTYP_VOLUME is
        /// compared with the device type in the structure that lParam points to.
        /// </summary>
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private const int DBT_DEVTYP_VOLUME = 0x00000002;

        /// <summary>
        /// Access, share and control codes used only by Eject. The volume is dismounted first, and
        /// its media is ejected after that.
        /// </summary>
        private const uint GENERIC_READ = 0x80000000;
        private const uint GENERIC_WRITE = 0x40000000;
        private const uint FILE_SHARE_READ_WRITE = 0x00000003;
        private const uint OPEN_EXISTING = 3;
        private const uint FSCTL_DISMOUNT_VOLUME = 0x00090020;
        private const uint IOCTL_STORAGE_EJECT_MEDIA = 0x002D4808;

        /// <summary>
        /// Sequential layout that matches the shell's SHChangeNotifyEntry; the bool is marshalled
        /// as a 4-byte Win32 BOOL.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SHChangeNotifyEntry
        {
            public IntPtr pIdl;
            [MarshalAs(UnmanagedType.Bool)]
            public bool Recursively;
        }

        /// <summary>
        /// The first three fields form the common broadcast header, so dbcv_devicetype can be
        /// checked before dbcv_unitmask is used.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DEV_BROADCAST_VOLUME
        {
            public int dbcv_size;
            public int dbcv_devicetype;
            public int dbcv_reserved;
            public int dbcv_unitmask;
            public short dbcv_flags;
        }

        [DllImport("shell32.dll")]
        private static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, int nFolder, out IntPtr ppidl);

        [DllImport("shell32.dll")]
        private static extern uint SHChangeNotifyRegister(IntPtr hwnd, int fSources, int fEvents, int wMsg,
            int cEntries, ref SHChangeNotifyEntry pshcne);

        // WM_SHNOTIFY の wParam（通知のハンドル）と lParam（プロセスID）から2つのアイテムIDとイベントを得る
        [DllImport("shell32.dll")]
        private static extern IntPtr SHChangeNotification_Lock(IntPtr hChange, int dwProcId, out IntPtr pppidl, out int plEvent);

        /// <summary>
        /// Each successful Lock must be paired with one Unlock; HandleStorageEvent does this in a
        /// finally block.
        /// </summary>
        [DllImport("shell32.dll")]
        private static extern bool SHChangeNotification_Unlock(IntPtr hLock);

        /// <summary>
        /// The function writes up to MAX_PATH characters, so the caller passes a buffer of 260.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern bool SHGetPathFromIDList(IntPtr pidl, StringBuilder pszPath);

        /// <summary>
        /// SetLastError lets Eject report Marshal.GetLastWin32Error when the volume cannot be
        /// opened.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        private static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode,
            IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32", SetLastError = true)]
        private static extern bool DeviceIoControl(IntPtr hDevice, uint dwIoControlCode, IntPtr lpInBuffer, uint nInBufferSize,
            IntPtr lpOutBuffer, uint nOutBufferSize, out uint lpBytesReturned, IntPtr lpOverlapped);

        [DllImport("kernel32", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        public event StorageEventHandler StorageInserted;
        public event StorageEventHandler StorageRemoved;
        public event FileSystemEventHandler StorageFSChanged;
        public event FileSystemEventHandler StorageFSCreated;
        public event FileSystemEventHandler StorageFSDeleted;
        public event RenamedEventHandler StorageFSRenamed;

        // 挿入を通知済みのドライブ（ルートパス）
        private HashSet<string> _InsertedDrives = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public StorageMonitor()
        {
        }

        /// <summary>
        /// フォームのウィンドウにシェルの変更通知（ドライブ・メディアの追加と削除）を登録する
        /// </summary>
        public void AtachForm(Form form)
        {
            IntPtr pidlDesktop;
            // A nonzero HRESULT means no desktop ID, so nothing is registered and only
            // WM_DEVICECHANGE broadcasts are seen.
            if (SHGetSpecialFolderLocation(form.Handle, CSIDL_DESKTOP, out pidlDesktop) != 0)
            {
                LogWriter.WriteErr("デスクトップのアイテムIDが取得できません");
                return;
            }
            SHChangeNotifyEntry entry = new SHChangeNotifyEntry();
            entry.pIdl = pidlDesktop;
            entry.Recursively = true;
            // The returned id is only logged; a zero id means the registration failed, and only
            // the log shows it.
            uint notifyId = SHChangeNotifyRegister(form.Handle, SHCNRF_InterruptLevel | SHCNRF_ShellLevel | SHCNRF_NewDelivery,
                SHCNE_DRIVEADD | SHCNE_DRIVEREMOVED | SHCNE_MEDIAINSERTED | SHCNE_MEDIAREMOVED,
                WM_SHNOTIFY, 1, ref entry);
            LogWriter.WriteDebug(string.Format("シェル変更通知登録 ID[{0}]", notifyId));
        }

        /// <summary>
        /// ドライブの挿入・取り外しのメッセージならイベントを発生させて true を返す
        /// </summary>
        public bool HandleStorageEvent(ref Message m)
        {
            // Any exception is logged and false is returned, the same result as a message that is
            // not a storage event.
            try
            {
                if (m.Msg == WM_SHNOTIFY)
                {
                    // 同じ番号の他のメッセージは通知のハンドルを持たない
                    IntPtr pidls;
                    int shEvent;
                    // When the lock succeeds, pidls points to a pair of item IDs, and shEvent
                    // holds the single event this notification carries.
                    IntPtr hLock = SHChangeNotification_Lock(m.WParam, (int)m.LParam, out pidls, out shEvent);
                    if (hLock == IntPtr.Zero)
                    {
                        return false;
                    }
                    try
                    {
                        StringBuilder path = new StringBuilder(260);
                        // The first item of the pair is the drive, and its path is the drive root,
                        // for example E:\.
                        if (!SHGetPathFromIDList(Marshal.ReadIntPtr(pidls), path))
                        {
                            return false;
                        }
                        // Any other event leaves the switch without raising anything; the finally
                        // block unlocks, and false is returned.
                        switch (shEvent)
                        {
                            case SHCNE_DRIVEADD:
                            case SHCNE_MEDIAINSERTED:
                                _Inserted(path.ToString(), StorageEventType.ShellNotification);
                                return true;
                            case SHCNE_DRIVEREMOVED:
                            case SHCNE_MEDIAREMOVED:
                                _Removed(path.ToString(), StorageEventType.ShellNotification);
                                return true;
                        }
                    }
                    finally
                    {
                        SHChangeNotification_Unlock(hLock);
                    }
                }
                else if (m.Msg == WM_DEVICECHANGE && m.LParam != IntPtr.Zero
                    && ((int)m.WParam == DBT_DEVICEARRIVAL || (int)m.WParam == DBT_DEVICEREMOVECOMPLETE))
                {
                    // lParam was checked for zero above, so the header can be read before its type
                    // is trusted.
                    DEV_BROADCAST_VOLUME vol = (DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(m.LParam, typeof(DEV_BROADCAST_VOLUME));
                    if (vol.dbcv_devicetype != DBT_DEVTYP_VOLUME)
                    {
                        return false;
                    }
                    // ユニットマスクのビット0がA:、1がB:…
                    for (int i = 0; i < 26; i++)
                    {
                        // One message can name several drives, and each is raised separately.
                        // Example: unitmask 0x10 has only bit 4 set, 'A' + 4 is 'E', and so the
                        // root is "E:\".
                        if ((vol.dbcv_unitmask & (1 << i)) == 0) continue;
                        string root = (char)('A' + i) + @":\";
                        if ((int)m.WParam == DBT_DEVICEARRIVAL)
                            _Inserted(root, StorageEventType.DeviceEvent);
                        else
                            _Removed(root, StorageEventType.DeviceEvent);
                    }
                    // Any volume arrival or removal counts as handled, even if no mask bit was
                    // set.
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteErr(string.Format("ストレージイベント処理エラー[{0}]", ex.Message));
            }
            return false;
        }

        /// <summary>
        /// ドライブのメディアを取り出す（ボリュームを開くには管理者権限が必要）
        /// </summary>
        /// <param name="driveName">ドライブのルート（例 E:\）</param>
        public static void Eject(string driveName)
        {
            // The drive root becomes a volume device path: "E:\" has its separator trimmed and
            // turns into \\.\E:.
            IntPtr hVolume = CreateFile(@"\\.\" + driveName.TrimEnd(Path.DirectorySeparatorChar), GENERIC_READ | GENERIC_WRITE,
                FILE_SHARE_READ_WRITE, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
            if (hVolume == new IntPtr(-1))
            {
                LogWriter.WriteErr(string.Format("ドライブ[{0}]が開けません エラー[{1}]", driveName, Marshal.GetLastWin32Error()));
                return;
            }
            try
            {
                uint bytes;
                // && short-circuits, so ejecting is tried only after the dismount succeeds. A
                // failure of either call is only logged as false and throws nothing.
                bool result = DeviceIoControl(hVolume, FSCTL_DISMOUNT_VOLUME, IntPtr.Zero, 0, IntPtr.Zero, 0, out bytes, IntPtr.Zero)
                    && DeviceIoControl(hVolume, IOCTL_STORAGE_EJECT_MEDIA, IntPtr.Zero, 0, IntPtr.Zero, 0, out bytes, IntPtr.Zero);
                LogWriter.WriteDebug(string.Format("ドライブ[{0}]の取り出し 結果[{1}]", driveName, result));
            }
            finally
            {
                // The handle is closed on every path once it has been opened.
                CloseHandle(hVolume);
            }
        }

        private void _Inserted(string root, StorageEventType type)
        {
            DriveInfo drive = new DriveInfo(root);
            // HashSet.Add returns false for a root already reported. This suppresses the second
            // source and repeated messages until _Removed clears the root.
            if (_InsertedDrives.Add(root) && StorageInserted != null)
            {
                StorageInserted(this, new StorageEventArgs(drive, type));
            }
        }

        private void _Removed(string root, StorageEventType type)
        {
            DriveInfo drive = new DriveInfo(root);
            // Removal is raised without checking the set, so a drive reported by both sources can
            // raise StorageRemoved twice.
            _InsertedDrives.Remove(root);
            if (StorageRemoved != null)
            {
                StorageRemoved(this, new StorageEventArgs(drive, type));
            }
        }
    }
}
