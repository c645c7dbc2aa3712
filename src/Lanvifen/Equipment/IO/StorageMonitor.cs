/*
 * Watches for removable drives being inserted and removed, from the window messages that Windows
 * sends to the attached form.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Lanvifen.Equipment.IO
{
    public class StorageMonitor
    {
        public enum StorageEventType
        {
            None,
            ShellNotification,
            DeviceEvent,
        }

        public event StorageEventHandler StorageInserted;
        public event StorageEventHandler StorageRemoved;
        public event FileSystemEventHandler StorageFSChanged;
        public event FileSystemEventHandler StorageFSCreated;
        public event FileSystemEventHandler StorageFSDeleted;
        public event RenamedEventHandler StorageFSRenamed;

        public StorageMonitor()
        {
        }

        public void AtachForm(Form form)
        {
        }

        public bool HandleStorageEvent(ref Message m)
        {
            return false;
        }
    }
}
