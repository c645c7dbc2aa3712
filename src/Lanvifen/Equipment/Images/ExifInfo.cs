/*
 * Loads the metadata items of an image file once and answers lookups on them by tag id. The
 * constructor records the path, then _Read copies the bitmap's PropertyItems into _TagValues and
 * _Bytes totals their lengths; both run only there, so later changes to the file are not seen.
 * Each lookup does a linear search of _TagValues by Id. Every public method catches its own
 * exceptions and returns an empty string, null or false instead. When the file has no items,
 * _TagValues stays null, and the lookups then fail inside their try and return those same
 * fallbacks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Lanvifen.Equipment.Log;
using System.Drawing;
using System.Drawing.Imaging;

namespace Lanvifen.Equipment.Images
{
    /// <summary>
    /// EXIF情報のアクセッサクラス
    /// </summary>
    public class ExifInfo
    {
        #region プロパティ
        /// <summary>
        /// EXIF情報のタグリスト
        /// </summary>
        private PropertyItem[] _TagValues;

        /// <summary>
        /// ファイルパス
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// EXIF情報が存在するか操作するプロパティ
        /// </summary>
        public bool HasExif { get; private set; }

        /// <summary>
        /// EXIFの合計バイトサイズを取得する
        /// </summary>
        public int TotalBytes { get; private set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// 画像ファイルを指定して、EXIF情報の格納クラスのインスタンスを生成する
        /// <param name="filePath">EXIF情報を取得してくるファイルパス</param>
        /// </summary>
        public ExifInfo(string filePath)
        {
            // These defaults remain if reading fails: HasExif false and TotalBytes 0.
            this.TotalBytes = 0;
            this.HasExif = false;
            try
            {
                // FilePath must be set first because _Read opens the file through it.
                FilePath = filePath;
                HasExif = _Read();
                _Bytes();
            }
            catch
            {
                // Swallow exceptions
            }
        }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// Exifの情報を文字列で取得して取得する
        /// </summary>
        /// <returns></returns>
        public string TraceValues()
        {
            try
            {
                var ret = new StringBuilder();
                var tmp = string.Empty;
                foreach (PropertyItem x in this._TagValues)
                {
                    tmp = this.GetValueByString(x.Id);
                    // Example: an item with Id 271, Len 4 and Type 2 holding "ABC" and a NUL
                    // prints as ID-00000271 (    4byte Type-02) : ABC.
                    ret.AppendLine(string.Format("ID-{0:00000000} ({1,5}byte Type-{2:00}) : {3}", x.Id, x.Len, x.Type, tmp));
                }
                return ret.ToString();
            }
            catch
            {
                // With no items loaded, the foreach throws on null and the result is an empty
                // string.
                return string.Empty;
            }
        }

        /// <summary>
        /// Exifの情報を文字列で取得する
        /// </summary>
        /// <param name="tagId">取得するExifタグ</param>
        /// <returns>取得したExif文字列情報</returns>
        public string GetValueByString(int tagId)
        {
            try
            {
                foreach (PropertyItem x in this._TagValues)
                {
                    if (x.Id == tagId)
                    {
                        // Type is the EXIF/TIFF field type code. Only the first element of a
                        // multi-valued item is converted. Unlisted codes such as 6 or 8 fall
                        // through, so the search goes on and usually ends in an empty string.
                        switch (x.Type)
                        {
                            // バイト型
                            case 1:
                                // Byte and undefined data come out as dash-separated hex; for
                                // example, bytes 01 0A give "01-0A".
                                return BitConverter.ToString(x.Value);
                            // 文字列型
                            case 2:
                                // Trim removes the terminating NUL bytes that EXIF strings carry.
                                return System.Text.Encoding.ASCII.GetString(x.Value).Trim('\0');
                            // Short型
                            case 3:
                                return BitConverter.ToUInt16(x.Value, 0).ToString();
                            // Long型
                            case 4:
                                return BitConverter.ToUInt32(x.Value, 0).ToString();
                            // Unsigned Rational型
                            case 5:
                                // A rational is two 4-byte integers, numerator then denominator:
                                // 72 and 1 give "72", and 1 and 3 give about 0.3333. A zero
                                // denominator gives an infinity or NaN string rather than an
                                // exception.
                                return ((double)BitConverter.ToUInt32(x.Value, 0) /
                                        (double)BitConverter.ToUInt32(x.Value, 4)).ToString();
                            // Undefined型
                            case 7:
                                return BitConverter.ToString(x.Value);
                            // Slong型
                            case 9:
                                return BitConverter.ToInt32(x.Value, 0).ToString();
                            // Srational型
                            case 10:
                                // Same layout as type 5 but signed, so -1 and 3 give about
                                // -0.3333.
                                return ((double)BitConverter.ToInt32(x.Value, 0) /
                                        (double)BitConverter.ToInt32(x.Value, 4)).ToString();
                        }
                    }
                }
                // Reached when no item has this id, or when the matching item has an unhandled
                // type.
                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Exifの情報をデータ変換せずにByte型配列で取得する
        /// </summary>
        /// <param name="tagId">Exifタグ</param>
        /// <returns>Exif情報のByte配列</returns>
        public byte[] GetValueByByte(int tagId)
        {
            try
            {
                foreach (PropertyItem x in this._TagValues)
                {
                    if (x.Id == tagId)
                    {
                        // Returns the item's own array, so changes the caller makes to it show up
                        // in later lookups.
                        return x.Value;
                    }
                }
                // null means the tag is absent or nothing was loaded.
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Exifの情報をデータ変換せずにPropertyItemで取得する
        /// </summary>
        /// <param name="tagId">Exifタグ</param>
        /// <returns>Exif情報のPropertyItem</returns>
        public PropertyItem GetValueByProperty(int tagId)
        {
            try
            {
                foreach (PropertyItem x in this._TagValues)
                {
                    if (x.Id == tagId)
                    {
                        return x;
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Exifの情報をByte型配列で設定する
        /// </summary>
        /// <param name="tagId">Exifタグ</param>
        /// <returns>設定できたかどうか</returns>
        public bool SetValueByByte(int tagId, byte[] value)
        {
            try
            {
                // Every item with the id is updated, and Len is kept in step with the new array.
                // The change stays in memory: it is not written to the image file, and TotalBytes
                // is not recalculated.
                foreach (PropertyItem x in this._TagValues)
                {
                    if (x.Id == tagId)
                    {
                        x.Value = value;
                        x.Len = value.Length;
                    }
                }
                // Returns true even when no item matched, so true does not mean the tag exists. A
                // null value throws on Length and yields false.
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Exifの情報を日付型で取得する
        /// </summary>
        /// <param name="tagId">Exifタグ</param>
        /// <returns>Exif日付情報</returns>
        public DateTime? GetValueByDateTime(int tagId)
        {
            string str;
            try
            {
                str = string.Empty;
                foreach (PropertyItem x in this._TagValues)
                {
                    if (x.Id == tagId)
                    {
                        str = System.Text.Encoding.ASCII.GetString(x.Value).Trim('\0');

                        // DateTime.Parse with the current culture is tried first. The
                        // colon-separated EXIF form and a slash-separated form are then tried with
                        // the invariant culture.
                        try { return DateTime.Parse(str); }
                        catch { }
                        try { return DateTime.ParseExact(str, "yyyy:MM:dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.None); }
                        catch { }
                        try { return DateTime.ParseExact(str, "yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.None); }
                        catch { }
                    }
                }
                // null when the tag is absent or none of the three parses succeed.
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 指定されたTagIDが持つExif情報を元データのまま取得して、隙間なく繋げてByte型配列にして返す
        /// </summary>
        /// <param name="idList">Exif情報のキー値</param>
        /// <returns>繋げたExif情報のByte配列</returns>
        public byte[] GetMargedValue(int[] idList)
        {
            try
            {
                byte[] tmp;
                byte[] value = new byte[] { };
                byte[] ret = new byte[] { };
                this.TraceValues();
                for (int i = 0; i < idList.Length; i++)
                {
                    tmp = this.GetValueByByte(idList[i]);
                    if (tmp != null)
                    {
                        // Each found value is placed before the bytes gathered so far, so the last
                        // id in idList comes first. Example: ids [A, B] with a 2-byte a and a
                        // 3-byte b give 5 bytes, b then a.
                        ret = new byte[tmp.Length + value.Length];
                        tmp.CopyTo(ret, 0);
                        value.CopyTo(ret, tmp.Length);
                    }
                    // For a missing id, ret is unchanged, so value keeps the previous result. With
                    // no matches at all, the result is an empty array.
                    value = ret;
                }
                return ret;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 指定したExif情報の型番号を取得する
        /// </summary>
        /// <param name="tagId"></param>
        /// <returns></returns>
        public short? GetExifValueType(int tagId)
        {
            try
            {
                foreach (PropertyItem x in this._TagValues)
                {
                    if (x.Id == tagId)
                    {
                        // This is the same code GetValueByString switches on, for example 2 for
                        // ASCII text.
                        return x.Type;
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        #endregion

        #region プライベートメソッド
        private bool _Read()
        {
            Bitmap img = null;
            try
            {
                // A missing file is not an error here; HasExif simply ends up false.
                if (!System.IO.File.Exists(this.FilePath))
                {
                    return false;
                }
                img = new Bitmap(this.FilePath);
                // _TagValues is left null when the image has no items, which makes every later
                // lookup fail inside its try and return its fallback value.
                if (img.PropertyItems.Length != 0)
                {
                    // The array is taken before the finally block disposes the bitmap, so the
                    // items outlive the image.
                    this._TagValues = img.PropertyItems;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                if (img != null)
                {
                    // Disposing releases the file handle, so the image is not kept open after
                    // construction.
                    img.Dispose();
                }
            }
        }

        private void _Bytes()
        {
            try
            {
                this.TotalBytes = 0;
                if (this._TagValues != null)
                {
                    foreach (PropertyItem x in _TagValues)
                    {
                        // Sums the declared byte lengths; for example, items with Len 6 and 20
                        // give 26.
                        this.TotalBytes = this.TotalBytes + x.Len;
                    }
                }
            }
            catch
            {
                // The failure is logged, and TotalBytes keeps whatever partial sum it had reached.
                LogWriter.WriteErr("Exif情報のサイズ数の取得処理エラー");
            }
        }
        #endregion
    }
}
