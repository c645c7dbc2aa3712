/*
 * Loads the property items (Exif tags) of an image file once, at construction, and answers later
 * queries from that in-memory array. The constructor runs _Read to fill _TagValues and then _Bytes
 * to total the tag lengths. Each lookup method scans the array linearly for the first item whose
 * Id matches, and turns its bytes into a string, raw bytes, a date or the type code. Every public
 * method catches all exceptions and returns empty, null or false instead.
 */
using System;
using System.IO;
using System.Drawing;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing.Imaging;

namespace Lanvifen.Equipment.Images {
    /// <summary>
    /// Exif情報クラス
    /// </summary>
    public class ExifInfo {
        /// <summary>
        /// のデータソース先となるファイルパス
        /// </summary>
        public string FilePath { get; private set; }
        /// <summary>
        /// が有効であればTrue
        /// </summary>
        public bool HasExif { get; private set; }
        /// <summary>
        /// byte数を格納する
        /// </summary>
        public int TotalBytes { get; private set; }
        /// <summary>
        /// Stays null when the file is missing, unreadable or has no property items; the loops
        /// below then throw NullReferenceException, which their catch blocks turn into the empty
        /// result.
        /// </summary>
        private PropertyItem[] _TagValues = null;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ExifInfo(string filePath) {
            // Set before the try so a failed read still leaves a defined state: HasExif false and
            // TotalBytes 0.
            TotalBytes = 0;
            HasExif = false;
            try {
                FilePath = filePath;
                HasExif = _Read();
                // Must follow _Read, because it sums the lengths of the array that _Read stores.
                _Bytes();
            } catch { }
        }

        public string TraceValues() {
            try {
                // 値
                StringBuilder sb = new StringBuilder();
                string str = string.Empty;
                foreach (var item in _TagValues) {
                    str = GetValueByString(item.Id);
                    // For Id 271, Len 6 and Type 2 this writes "ID-00000271 (    6byte Type-02) :
                    // " followed by the decoded text.
                    sb.AppendLine(string.Format("ID-{0:00000000} ({1,5}byte Type-{2:00}) : {3}", item.Id, item.Len, item.Type, str));
                }
                return sb.ToString();
            } catch {
                return string.Empty;
            }
        }

        public string GetValueByString(int tagId) {
            try {
                foreach (var item in _TagValues) {
                    if (item.Id == tagId) {
                        // Type codes follow the TIFF/Exif field types: 1 byte, 2 ASCII, 3 short, 4
                        // long, 5 rational, 7 undefined, 9 signed long, 10 signed rational.
                        switch (item.Type) {
                            case 1:
                                return BitConverter.ToString(item.Value);
                            case 2:
                                return Encoding.ASCII.GetString(item.Value).Trim('\0');
                            case 3:
                                // Only the first element is read, so a tag holding several shorts
                                // shows just the first.
                                return BitConverter.ToUInt16(item.Value, 0).ToString();
                            case 4:
                                return BitConverter.ToUInt32(item.Value, 0).ToString();
                            case 5:
                                // A rational is two UInt32 values, numerator at offset 0 and
                                // denominator at offset 4; the bytes for 72 and 1 give "72".
                                return ((double)BitConverter.ToUInt32(item.Value, 0) / (double)BitConverter.ToUInt32(item.Value, 4)).ToString();
                            case 7:
                                return BitConverter.ToString(item.Value);
                            case 9:
                                return BitConverter.ToInt32(item.Value, 0).ToString();
                            case 10:
                                return ((double)BitConverter.ToInt32(item.Value, 0) / (double)BitConverter.ToInt32(item.Value, 4)).ToString();
                            default:
                                // Any other type code leaves the loop running, so the method ends
                                // with an empty string.
                                break;
                        }

                    }
                }
                return string.Empty;
            } catch {
                return string.Empty;
            }
        }

        /// <summary>
        /// 指定ExifIDより値を取得する
        /// </summary>
        public byte[] GetValueByByte(int tagId) {
            try {
                foreach (var item in _TagValues) {
                    if (item.Id == tagId) {
                        // Returns the item's own array, so changes made by the caller show up in
                        // later lookups.
                        return item.Value;
                    }
                }
                return null;
            } catch {
                return null;
            }
        }

        public PropertyItem GetValueByProperty(int tagId) {
            try {
                foreach (var item in _TagValues) {
                    if (item.Id == tagId) {
                        return item;
                    }
                }
                return null;
            } catch {
                return null;
            }
        }

        /// <summary>
        /// 指定ExifIDの値を書き込む
        /// </summary>
        public bool SetValueByByte(int tagId, byte[] value) {
            try {
                // Updates every item with this Id, not only the first, and keeps Len in step with
                // the new array.
                foreach (var item in _TagValues) {
                    if (item.Id == tagId) {
                        item.Value = value;
                        item.Len = value.Length;
                    }
                }
                // Returns true even when no item matched; nothing in this class saves the change
                // back to FilePath.
                return true;
            } catch {
                return false;
            }
        }

        /// <summary>
        /// 指定ExifIDより値を取得する
        /// </summary>
        public DateTime? GetValueByDateTime(int tagId) {
            try {
                var str = string.Empty;
                foreach (var item in _TagValues) {
                    if (item.Id == tagId) {
                        str = Encoding.ASCII.GetString(item.Value).Trim('\0');
                        try {
                            // DateTime.Parse depends on the current culture, so the exact Exif
                            // pattern below is tried only if it fails.
                            return DateTime.Parse(str);
                        } catch {
                        }
                        try {
                            // Exif stores dates with colons in the date part, which is why this
                            // pattern is tried before the slash form.
                            return DateTime.ParseExact(str, "yyyy:MM:dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None);
                        }
                        catch {
                        }
                        try {
                            return DateTime.ParseExact(str, "yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None);
                        }
                        catch {
                        }
                    }
                }
                return null;
            } catch {
                return null;
            }
        }

        public byte[] GetMargedValue(int[] idList) {
            try {
                byte[] byteArray = null;
                byte[] byteArray1 = new byte[0];
                byte[] byteArray2 = new byte[0];

                // 格納されている値を見る
                this.TraceValues();

                // 値を結合する
                // マージ対象
                foreach (var item in idList) {
                    byteArray = this.GetValueByByte(item);
                    if (byteArray != null) {
                        // Each found value is put in front of the bytes gathered so far; for ids
                        // A=[1,2] then B=[3] the result is [3,1,2].
                        byteArray2 = new byte[byteArray.Length + byteArray1.Length];
                        byteArray.CopyTo(byteArray2, 0);
                        byteArray1.CopyTo(byteArray2, byteArray.Length);
                    }
                    // Ids that are not found leave the merged bytes unchanged.
                    byteArray1 = byteArray2;
                }
                return byteArray2;
            } catch {
                return null;
            }
        }

        public short? GetExifValueType(int tagId) {
            try {
                foreach (var item in _TagValues) {
                    if (item.Id == tagId) {
                        return item.Type;
                    }
                }
                return null;
            } catch {
                return null;
            }
        }

        private bool _Read() {
            Bitmap img = null;
            try {
                if (!File.Exists(this.FilePath)) {
                    return false;
                }

                // bitmap
                img = new Bitmap(this.FilePath);
                // A readable image with no property items also counts as having no Exif.
                if (img.PropertyItems.Length > 0) {
                    // The array is kept after the bitmap is disposed in finally, so later lookups
                    // never touch the file.
                    this._TagValues = img.PropertyItems;
                    return true;
                }
                return false;
            } catch {
                return false;
            } finally {
                if (img != null) {
                    img.Dispose();
                }
            }
        }

        /// <summary>
        /// 全体のByte数を格納する
        /// </summary>
        private void _Bytes() {
            try {
                // Resets the total before adding each item's Len; with no items read, the loop
                // throws and the total stays 0.
                this.TotalBytes = 0;
                foreach (var item in _TagValues) {
                    this.TotalBytes += item.Len;
                }
            } catch { }
        }
    }
}
