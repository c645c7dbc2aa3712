/*
 * Each test writes a photo with CameraPhoto.Save into its own folder and reads it back with
 * ImportList.GetListDetail. The tests check the decoded maker note, the capture time, the transfer
 * file name, and whether the photo is listed at all. The "CurrentConfig" collection keeps these
 * tests from running in parallel with the other tests in that collection, because one test here
 * changes the static CurrentConfig.
 */
using System;
using System.IO;
using Camera;
using Lanvifen.Equipment.Config;
using SureFile.AppLogic;
using Xunit;

namespace SureFile.Tests
{
    /// <summary>Photos of the camera stand-in (stubs/Camera) read through ImportList.GetListDetail.</summary>
    [Collection("CurrentConfig")]
    public class MakerNoteTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets a fresh folder, which
        /// Dispose deletes with its contents.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "makernote-" + Guid.NewGuid().ToString("N"));

        public MakerNoteTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        string Shoot(CameraPhoto photo, string name)
        {
            string path = Path.Combine(_dir, name);
            photo.Save(path);
            return path;
        }

        [Fact]
        public void CameraPhotoDecodesToPatientDateAndTransferName()
        {
            string path = Shoot(new CameraPhoto
            {
                PatientId = "1001", PatientName = "山田 太郎", PatientBirthday = "19800115", PatientGender = "M",
                Captured = new DateTime(2026, 12, 1, 10, 0, 1), ShootingMode = 0x01, CustomMode = 0x02, MirrorImageType = 0x01, DrawingFlg = 0x01, TotalCount = 7,
            }, "IMG_0001.JPG");

            var detail = ImportList.GetListDetail(path);

            Assert.NotNull(detail);
            Assert.Equal("1001", detail.MakerNote.PatientId);
            Assert.Equal("山田 太郎", detail.MakerNote.PatientNm);
            Assert.Equal("19800115", detail.MakerNote.PatientBirthday);
            Assert.Equal("C4A00123", detail.MakerNote.SerialNo);
            Assert.Equal("Sample Dental Clinic", detail.MakerNote.CameraOwner);
            Assert.Equal(4, detail.MakerNote.MajorVersion);
            // TotalCount is written as a 4-byte integer in the version 4 layout and comes back as
            // the string "7".
            Assert.Equal("7", detail.MakerNote.TotalCount);
            Assert.Equal(new DateTime(2026, 12, 1, 10, 0, 1), detail.ExifOriginalDateTime);
            // The expected name is the capture time followed by codes that match the fields set
            // here: Srg for ShootingMode 0x01 on version 4, C2 for CustomMode 0x02, FLP for
            // MirrorImageType 0x01 and D for DrawingFlg 0x01.
            Assert.Equal("2026-12-01 100001_Srg-C2_FLP_D.JPG", detail.TransferOriginalFileNm);
            Assert.Equal(new FileInfo(path).Length, detail.FileBytes);
            Assert.True(detail.IsTransfer);
        }

        [Theory]
        [InlineData(2, "EyeSpecial C-II", 0x02, "Std")]
        [InlineData(3, "EyeSpecial C-III", 0x01, "Face")]
        [InlineData(5, "EyeSpecial C-V", 0x01, "Srg")]
        public void EachMajorVersionHasItsLayoutAndModeCodes(int major, string model, byte mode, string modeName)
        {
            string path = Shoot(new CameraPhoto { MajorVersion = major, Model = model, PatientId = "1002", PatientName = "SATO HANAKO", ShootingMode = mode }, "IMG_0003.JPG");

            var detail = ImportList.GetListDetail(path);

            Assert.Equal("1002", detail.MakerNote.PatientId);
            Assert.Equal("SATO HANAKO", detail.MakerNote.PatientNm);
            // Only the header of version 4 and up has an owner field, so versions 2 and 3 give an
            // empty owner.
            Assert.Equal(major >= 4 ? "Sample Dental Clinic" : "", detail.MakerNote.CameraOwner);
            // The same mode byte maps to different names by version: 0x01 is Face on version 3 but
            // Srg on version 5. The default capture time gives 100000.
            Assert.Equal("2026-12-01 100000_" + modeName + ".JPG", detail.TransferOriginalFileNm);
        }

        [Fact]
        public void OnlyThisCamerasPhotosWithAReadableMakerNoteAreListed()
        {
            // A photo from another maker, with no maker note.
            Assert.Null(ImportList.GetListDetail(Shoot(new CameraPhoto { HasMakerNote = false, Description = "", Make = "OTHER CAMERA CO.", Model = "OC-10" }, "DSC00007.JPG")));
            // A readable maker note is not enough on its own: a model it doesn't know is not
            // listed either.
            Assert.Null(ImportList.GetListDetail(Shoot(new CameraPhoto { Model = "EyeSpecial C-VII" }, "IMG_0008.JPG")));
            // This camera's Exif fields, but no maker note.
            Assert.Null(ImportList.GetListDetail(Shoot(new CameraPhoto { HasMakerNote = false }, "IMG_0009.JPG")));
        }

        [Fact]
        public void MifPhotoIsListedOnlyWithItsMovie()
        {
            string mif = Shoot(new CameraPhoto { PatientId = "1001", ShootingMode = 0x08 }, "IMG_0006.mif");
            // A .mif file is listed only when its movie sits beside it.
            Assert.Null(ImportList.GetListDetail(mif));

            // The movie gets the name that Path.ChangeExtension(photo, "mov") gives.
            CameraPhoto.WriteMovie(Path.Combine(_dir, "IMG_0006.mov"));
            var detail = ImportList.GetListDetail(mif);

            Assert.Equal(Path.Combine(_dir, "IMG_0006.mov"), detail.SrcMoviePath);
            // ShootingMode 0x08 gives the name Mov, and the .mif extension is kept.
            Assert.Equal("2026-12-01 100000_Mov.mif", detail.TransferOriginalFileNm);
        }

        [Fact]
        public void PhotoWithoutPatientIdIsNotTransferredWhenSetSo()
        {
            // No PatientId is set, so the photo keeps the default empty ID.
            string noId = Shoot(new CameraPhoto(), "IMG_0005.JPG");
            string withId = Shoot(new CameraPhoto { PatientId = "1001" }, "IMG_0001.JPG");
            try
            {
                // By default a photo without an ID is still transferred.
                Assert.True(ImportList.GetListDetail(noId).IsTransfer);
                CurrentConfig.IsNotTransNoIDPic = true;
                Assert.False(ImportList.GetListDetail(noId).IsTransfer);
                Assert.True(ImportList.GetListDetail(withId).IsTransfer);
            }
            finally
            {
                // CurrentConfig is static, so the setting is restored even when an assertion
                // fails.
                CurrentConfig.IsNotTransNoIDPic = false;
            }
        }
    }
}
