/*
 * Sets the handler signature that raisers and subscribers of any storage event must share.
 */
namespace Lanvifen.Equipment.IO {
  public delegate void StorageEventHandler(object sender, StorageEventArgs args);
}
