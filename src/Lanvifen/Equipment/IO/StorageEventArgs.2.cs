/*
 * Carries a drive and the kind of storage event reported for it; the one-argument constructor sets
 * the kind to None.
 */
using System.IO;
using System.Windows.Forms;

namespace Lanvifen.Equipment.IO
{
	public class StorageEventArgs : System.EventArgs
	{
		public DriveInfo Drive { get; private set; }
		public StorageMonitor.StorageEventType EventType { get; private set; }

		public StorageEventArgs(DriveInfo drive)
		{
			this.Drive = drive;
			this.EventType = StorageMonitor.StorageEventType.None;
		}

		public StorageEventArgs(DriveInfo drive, StorageMonitor.StorageEventType evtType)
		{
			this.Drive = drive;
			this.EventType = evtType;
		}
	}
}
