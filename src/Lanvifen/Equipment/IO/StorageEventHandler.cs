/*
 * Defines the callback signature for storage events, receiving the sender and StorageEventArgs.
 */
namespace Lanvifen.Equipment.IO
{
	public delegate void StorageEventHandler(object sender, StorageEventArgs args);}
