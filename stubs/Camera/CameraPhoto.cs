/*
 * Stand-in for the dental camera that writes the photos SureFile imports.
 * It writes a JPEG whose Exif block carries what ImportList.GetListDetail and MakerNoteDetail.Decode
 * read: ImageDescription/Make/Model (270-272), DateTime (306), DateTimeOriginal (36867) and the
 * MakerNote (37500). The maker note has a plain header (major/minor version, 8-character serial,
 * encryption type, and for version 4 and up the owner, time zone and summer time) followed by a
 * body encrypted with AES-128 ECB from byte 16 (versions 2-3, 2048 bytes) or byte 48 (4 and up,
 * 3072 bytes); the key is the one ImportList.GetAESDecInfo derives from the serial and the capture date.
 * libgdiplus drops a maker note when it saves a Bitmap, so the Exif segment is written here by hand.
 * MakeCard writes a memory card of sample photos.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Lanvifen.Equipment.Images;
using SureFile.AppLogic;

namespace Camera
{
    public class CameraPhoto
    {
        public string Description = "SHOFU DENTAL DIGITAL CAMERA";
        public string Make = "SHOFU INC.";
        public string Model = "EyeSpecial C-IV";
        /// <summary>false: a photo of another camera (Exif without maker note).</summary>
        public bool HasMakerNote = true;
        public int MajorVersion = 4;
        public int MinorVersion = 1;
        public string Serial = "C4A00123";
        public string Owner = "Sample Dental Clinic";
        public DateTime Captured = new DateTime(2026, 12, 1, 10, 0, 0);
        public byte ShootingMode = 0x00, CustomMode = 0x00, MirrorImageType = 0x00, DrawingFlg = 0x00;
        public int TotalCount = 1;
        public string PatientId = string.Empty, PatientName = string.Empty;
        /// <summary>yyyyMMdd (version 3 and up)</summary>
        public string PatientBirthday = string.Empty, PatientGender = string.Empty;
        public Color Color = Color.SteelBlue;

        /// <summary>Writes the photo to path (any extension: .JPG, .mif).</summary>
        public void Save(string path)
        {
            byte[] note = HasMakerNote ? _MakerNote() : null;
            File.WriteAllBytes(path, _Jpeg(note));
            if (note == null) return;

            // The key comes from the photo as the importer reads it: serial and capture date.
            byte[] key = null, iv = null;
            if (!ImportList.GetAESDecInfo(new ExifInfo(path), ref key, ref iv)) throw new InvalidOperationException("maker note key: " + path);
            using (var aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                aes.Key = key;
                int start = MajorVersion <= 3 ? 16 : 48;
                using (var enc = aes.CreateEncryptor())
                {
                    enc.TransformBlock(note, start, note.Length - start, note, start);
                }
            }
            File.WriteAllBytes(path, _Jpeg(note));
        }

        /// <summary>Writes a card: DCIM/100CAMERA with two patients, a photo without ID, a .mif with its .mov and another camera's .JPG.</summary>
        public static void MakeCard(string dir)
        {
            string d = Path.Combine(dir, "DCIM", "100CAMERA");
            Directory.CreateDirectory(d);
            var day = new DateTime(2026, 12, 1, 10, 0, 0);
            new CameraPhoto { PatientId = "1001", PatientName = "山田 太郎", PatientBirthday = "19800115", PatientGender = "M", Captured = day.AddSeconds(1) }.Save(Path.Combine(d, "IMG_0001.JPG"));
            new CameraPhoto { PatientId = "1001", PatientName = "山田 太郎", PatientBirthday = "19800115", PatientGender = "M", Captured = day.AddSeconds(15), ShootingMode = 0x01, TotalCount = 2 }.Save(Path.Combine(d, "IMG_0002.JPG"));
            new CameraPhoto { PatientId = "1002", PatientName = "SATO HANAKO", PatientBirthday = "19921103", PatientGender = "F", Captured = day.AddMinutes(5), Model = "EyeSpecial C-III", MajorVersion = 3, Serial = "C3B00456", ShootingMode = 0x02, Color = Color.IndianRed }.Save(Path.Combine(d, "IMG_0003.JPG"));
            new CameraPhoto { PatientId = "1002", PatientName = "SATO HANAKO", PatientBirthday = "19921103", PatientGender = "F", Captured = day.AddMinutes(5).AddSeconds(20), Model = "EyeSpecial C-III", MajorVersion = 3, Serial = "C3B00456", ShootingMode = 0x04, Color = Color.IndianRed }.Save(Path.Combine(d, "IMG_0004.JPG"));
            new CameraPhoto { Captured = day.AddMinutes(10), TotalCount = 3, Color = Color.Gray }.Save(Path.Combine(d, "IMG_0005.JPG"));
            new CameraPhoto { PatientId = "1001", PatientName = "山田 太郎", PatientBirthday = "19800115", PatientGender = "M", Captured = day.AddMinutes(15), ShootingMode = 0x08, TotalCount = 4 }.Save(Path.Combine(d, "IMG_0006.mif"));
            // ImportList finds the movie as Path.ChangeExtension(photo, "mov"): lower case on a case-sensitive file system
            WriteMovie(Path.Combine(d, "IMG_0006.mov"));
            new CameraPhoto { HasMakerNote = false, Description = "", Make = "OTHER CAMERA CO.", Model = "OC-10", Captured = day.AddMinutes(20), Color = Color.OliveDrab }.Save(Path.Combine(d, "DSC00007.JPG"));
        }

        /// <summary>The movie beside a .mif: a bare QuickTime file type box (its content is only copied).</summary>
        public static void WriteMovie(string path)
        {
            File.WriteAllBytes(path, new byte[] { 0, 0, 0, 20, (byte)'f', (byte)'t', (byte)'y', (byte)'p', (byte)'q', (byte)'t', 32, 32, 0, 0, 2, 0, (byte)'q', (byte)'t', 32, 32 });
        }

        byte[] _MakerNote()
        {
            bool c4 = MajorVersion >= 4;
            var note = new byte[c4 ? 3072 : 2048];
            note[0] = (byte)MajorVersion;
            note[1] = (byte)MinorVersion;
            _Put(note, 2, 8, Encoding.ASCII.GetBytes(Serial));
            note[10] = 0x00;                                   // encrypted (01: plain, FF: anonymized)
            if (c4)
            {
                _Put(note, 11, 20, Encoding.ASCII.GetBytes(Owner));
                _Put(note, 32, 4, Encoding.ASCII.GetBytes("0900"));
                note[99] = CustomMode;
                _Put(note, 162, 4, BitConverter.GetBytes(TotalCount));
            }
            note[100] = 0x01;                                  // magnification
            note[101] = ShootingMode;
            note[116] = MirrorImageType;
            note[150] = DrawingFlg;
            if (MajorVersion >= 3)
            {
                _Put(note, 1510, 1, Encoding.UTF8.GetBytes(PatientGender));
                _Put(note, 1511, 8, Encoding.UTF8.GetBytes(PatientBirthday));
            }
            _Put(note, c4 ? 2576 : 300, 20, Encoding.UTF8.GetBytes(PatientId));
            _Put(note, c4 ? 2596 : 320, 120, Encoding.UTF8.GetBytes(PatientName));
            return note;
        }

        static void _Put(byte[] target, int offset, int max, byte[] value) => Array.Copy(value, 0, target, offset, Math.Min(max, value.Length));

        byte[] _Jpeg(byte[] makerNote)
        {
            byte[] jpeg;
            using (var bmp = new Bitmap(160, 120))
            using (var ms = new MemoryStream())
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(Color);
                bmp.Save(ms, ImageFormat.Jpeg);
                jpeg = ms.ToArray();
            }

            Func<string, byte[]> ascii = s => Encoding.ASCII.GetBytes(s + "\0");
            string date = Captured.ToString("yyyy:MM:dd HH:mm:ss");
            var ifd0 = new List<(ushort Tag, ushort Type, byte[] Value)> { (270, 2, ascii(Description)), (271, 2, ascii(Make)), (272, 2, ascii(Model)), (306, 2, ascii(date)) };
            var exif = new List<(ushort Tag, ushort Type, byte[] Value)> { (36867, 2, ascii(date)) };
            if (makerNote != null) exif.Add((37500, 7, makerNote));
            byte[] tiff = _Tiff(ifd0, exif);

            // APP1 "Exif" segment right after SOI
            int len = 2 + 6 + tiff.Length;
            var app1 = new byte[] { 0xFF, 0xE1, (byte)(len >> 8), (byte)len, (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0 };
            return jpeg.Take(2).Concat(app1).Concat(tiff).Concat(jpeg.Skip(2)).ToArray();
        }

        // Little-endian TIFF: header, IFD0 (with the Exif IFD pointer 34665), Exif IFD, then the values over 4 bytes.
        static byte[] _Tiff(List<(ushort Tag, ushort Type, byte[] Value)> ifd0, List<(ushort Tag, ushort Type, byte[] Value)> exif)
        {
            int exifAt = 8 + 2 + 12 * (ifd0.Count + 1) + 4;
            ifd0.Add((34665, 4, BitConverter.GetBytes(exifAt)));
            int dataAt = exifAt + 2 + 12 * exif.Count + 4;
            var ms = new MemoryStream();
            var data = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(new byte[] { (byte)'I', (byte)'I', 42, 0, 8, 0, 0, 0 });
            foreach (var ifd in new[] { ifd0, exif })
            {
                w.Write((ushort)ifd.Count);
                foreach (var e in ifd.OrderBy(x => x.Tag))
                {
                    w.Write(e.Tag);
                    w.Write(e.Type);
                    w.Write(e.Type == 4 ? e.Value.Length / 4 : e.Value.Length);
                    if (e.Value.Length <= 4)
                    {
                        w.Write(e.Value.Concat(new byte[4 - e.Value.Length]).ToArray());
                    }
                    else
                    {
                        w.Write((int)(dataAt + data.Length));
                        data.Write(e.Value, 0, e.Value.Length);
                        if (data.Length % 2 == 1) data.WriteByte(0);
                    }
                }
                w.Write(0);
            }
            w.Flush();
            data.WriteTo(ms);
            return ms.ToArray();
        }
    }
}
