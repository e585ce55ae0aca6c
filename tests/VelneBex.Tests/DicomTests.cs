using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    public class DicomTests : IDisposable
    {
        const string CT = "1.2.840.10008.5.1.4.1.1.2", Study = "1.2.3.4", SeriesA = "1.2.3.4.1", SeriesB = "1.2.3.4.2";
        readonly string dir = Path.Combine(Path.GetTempPath(), "dicomtests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        // A tiny Part-10 writer: preamble, "DICM", meta header (explicit VR LE), then the data set.
        static byte[] E(uint tag, string vr, byte[] value, bool explicitVR = true)
        {
            var b = new List<byte>(BitConverter.GetBytes((ushort)(tag >> 16)));
            b.AddRange(BitConverter.GetBytes((ushort)tag));
            bool longVR = "OB OW SQ UN UT".Contains(vr);
            if (explicitVR)
                b.AddRange(Encoding.ASCII.GetBytes(vr));
            if (explicitVR && !longVR)
                b.AddRange(BitConverter.GetBytes((ushort)value.Length));
            else
                b.AddRange((explicitVR ? new byte[2] : new byte[0]).Concat(BitConverter.GetBytes(value == null ? 0xFFFFFFFF : (uint)value.Length)));
            return b.Concat(value ?? new byte[0]).ToArray();
        }

        static byte[] T(uint tag, string vr, string text, bool explicitVR = true)
        {
            byte[] v = Encoding.UTF8.GetBytes(text);
            return E(tag, vr, v.Length % 2 == 0 ? v : v.Concat(new[] { vr == "UI" ? (byte)0 : (byte)' ' }).ToArray(), explicitVR);
        }

        static byte[] US(uint tag, ushort v, bool explicitVR = true) => E(tag, "US", BitConverter.GetBytes(v), explicitVR);

        // An undefined-length sequence with one undefined-length item holding one element.
        static byte[] Seq(uint tag, bool explicitVR) =>
            E(tag, "SQ", null, explicitVR).Concat(new byte[] { 0xFE, 0xFF, 0x00, 0xE0, 0xFF, 0xFF, 0xFF, 0xFF })
                .Concat(T(0x00081150, "UI", "9.9", explicitVR))
                .Concat(new byte[] { 0xFE, 0xFF, 0x0D, 0xE0, 0, 0, 0, 0, 0xFE, 0xFF, 0xDD, 0xE0, 0, 0, 0, 0 }).ToArray();

        string Write(string name, string sopClass, string syntax, params byte[][] dataSet)
        {
            string path = Path.Combine(dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var bytes = new byte[128].Concat(Encoding.ASCII.GetBytes("DICM"))
                .Concat(E(0x00020001, "OB", new byte[] { 0, 1 })).Concat(T(0x00020002, "UI", sopClass))
                .Concat(T(0x00020010, "UI", syntax)).Concat(dataSet.SelectMany(e => e));
            File.WriteAllBytes(path, bytes.ToArray());
            return path;
        }

        string WriteImage(string name, string series, string instance, bool explicitVR, params byte[][] more)
        {
            bool x = explicitVR;
            var set = new List<byte[]> {
                T(0x00080005, "CS", "ISO_IR 192", x), T(0x00080008, "CS", "ORIGINAL\\PRIMARY\\AXIAL", x),
                T(0x00080018, "UI", instance, x), T(0x00080020, "DA", "20240131", x), T(0x00080030, "TM", "101530.5", x),
                T(0x00080060, "CS", x ? "CT" : "MR", x), Seq(0x00081140, x),
                T(0x00100010, "PN", "Müller^Anna", x), T(0x00100020, "LO", "P1", x), T(0x00100030, "DA", "19800215", x),
                T(0x0020000D, "UI", Study, x), T(0x0020000E, "UI", series, x) };
            set.AddRange(more);
            set.Add(E(0x7FE00010, "OW", new byte[8], x));
            return Write(name, CT, x ? "1.2.840.10008.1.2.1" : "1.2.840.10008.1.2", set.ToArray());
        }

        DicomInfo LoadSet()
        {
            byte[][] pixels = { US(0x00280010, 2), US(0x00280011, 2), US(0x00280100, 16), US(0x00280101, 12), US(0x00280103, 0),
                T(0x00281050, "DS", "40\\400"), T(0x00281051, "DS", "400\\2000"), T(0x00281052, "DS", "-1024"), T(0x00281055, "LO", "SOFT\\BONE") };
            var files = new List<string> {
                WriteImage("root/a1.dcm", SeriesA, "1.2.3.4.1.1", true, pixels.Concat(new[] { T(0x0008103E, "LO", "Head"), T(0x00204000, "LT", "first") }).ToArray()),
                WriteImage("root/a2.dcm", SeriesA, "1.2.3.4.1.2", true, pixels),
                // Implicit VR, outside the root: the list holds it as "../other/b.dcm".
                WriteImage("other/b.dcm", SeriesB, "1.2.3.4.2.1", false, US(0x00280101, 8, false), T(0x00090010, "LO", "ACME", false)),
                Path.Combine(dir, "root", "notes.txt"),
                Write("root/dicomdir", "1.2.840.10008.1.3.10", "1.2.840.10008.1.2.1", T(0x00041130, "CS", "SET")) };
            File.WriteAllText(files[3], "no DICOM here, not even 132 bytes of it");
            return new DicomInfo(Path.Combine(dir, "root"), files);
        }

        [Fact]
        public void LoadsPatientStudySeriesImagesTagsAndWindows()
        {
            using (DicomInfo info = LoadSet())
            {
                Assert.Equal("../other/b.dcm", info.Filenames[2]);
                DicomPatient patient = Assert.Single(info.Patients);
                Assert.Equal("Müller^Anna", patient.PatientName);
                Assert.Equal("P1", patient.ID);
                Assert.Equal(new DateTime(1980, 2, 15), patient.BirthDate);
                DicomStudy study = Assert.Single(patient.Studies);
                Assert.Equal(Study, study.UID);
                Assert.Equal(new DateTime(2024, 1, 31, 10, 15, 30, 500), study.DateTime);
                Assert.Equal(2, study.Series.Count);

                DicomSeries a = info.FindSeriesByUID(SeriesA), b = info.FindSeriesByUID(SeriesB);
                Assert.Same(study.Series[0], a);
                Assert.Equal(2, a.ImageCount);
                Assert.Equal(1, b.ImageCount);
                Assert.True(info.ContainsSeries(b));
                Assert.Equal("Head", a.Description);
                Assert.Equal("CT", a.Modality);
                Assert.Equal("MR", b.Modality);
                Assert.Equal("ORIGINAL\\PRIMARY\\AXIAL", a.ImageType);
                Assert.Equal("1.2.3.4.1.2", a.Images[1].UID);
                Assert.Equal("first", a.Images[0].Comment);
                Assert.Equal("", a.Images[1].Comment);

                // Tags by group/element, with the standard's name; the sequence's nested element
                // and the pixel data are not among them.
                DicomTag rows = a.Images[0].GetTag(0x0028, 0x0010);
                Assert.Equal("2", rows.Value);
                Assert.Equal("Rows", rows.Description);
                Assert.Equal("8", b.Images[0].GetTag(0x0028, 0x0101).Value);
                Assert.Equal("ACME", b.Images[0].GetTag(0x0009, 0x0010).Value);
                var ids = a.Images[0].GetListOfDefinedTagIDs();
                Assert.Contains(ids, id => id.group == 0x0002 && id.element == 0x0010);
                Assert.DoesNotContain(ids, id => id.group == 0x7FE0 || id.element == 0x1150 || id.element == 0x1140);
                Assert.Null(a.GetTag(0x0028, 0x0010));

                // Full range of 12 unsigned bits through intercept -1024; the default is the
                // first preset. Series B has no presets, so its default is the full range.
                Assert.Equal(3, a.Windows.Count);
                Assert.Equal(-1024, a.FullRangeWindow.Min);
                Assert.Equal(3071, a.FullRangeWindow.Max);
                Assert.Equal(-160, a.DefaultWindow.Min);
                Assert.Equal(400, a.DefaultWindow.Width);
                Assert.Equal("SOFT", a.DefaultWindow.Explanation);
                Assert.Equal("BONE", a.Windows[2].Explanation);
                Assert.Same(b.FullRangeWindow, b.DefaultWindow);
                Assert.Equal(255, b.DefaultWindow.Max);

                info.Dispose();
                // The managed tree keeps its copies; the native strings are gone.
                Assert.Equal("", patient.PatientName);
                Assert.Equal("", a.UID);
                Assert.Equal("2", rows.Value);
            }
        }

        [Fact]
        public void SkipsFilesThatAreNoDicomImage()
        {
            using (DicomInfo info = LoadSet())
            {
                Assert.Equal(2, info.SkippedFiles.Count);
                Assert.Equal(DicomSeries.RecoverableErrorFlags.UnknownError, info.SkippedFiles["notes.txt"]);
                Assert.Equal(DicomSeries.RecoverableErrorFlags.WrongSOPClass, info.SkippedFiles["dicomdir"]);
                Assert.Contains("notes.txt: no DICOM Part-10 file", info.LoadErrors);
                Assert.Contains("dicomdir: no image (SOP class 1.2.840.10008.1.3.10)", info.LoadErrors);
                Assert.Equal(3, info.Patients.Sum(p => p.Studies.Sum(s => s.Series.Sum(x => x.ImageCount))));
            }
        }

        [Fact]
        public void BrokenOrUnsupportedFilesAreSkipped()
        {
            string big = Write("big.dcm", CT, "1.2.840.10008.1.2.2", T(0x00100020, "LO", "P1"));
            string cut = Write("cut.dcm", CT, "1.2.840.10008.1.2.1", T(0x00100020, "LO", "P1"));
            File.WriteAllBytes(cut, File.ReadAllBytes(cut).Take(150).ToArray());
            using (var info = new DicomInfo(dir, new[] { big, cut, Path.Combine(dir, "missing.dcm") }))
            {
                Assert.Empty(info.Patients);
                Assert.All(info.SkippedFiles.Values, f => Assert.Equal(DicomSeries.RecoverableErrorFlags.UnknownError, f));
                Assert.Equal(3, info.SkippedFiles.Count);
                Assert.Contains("unsupported transfer syntax 1.2.840.10008.1.2.2", info.LoadErrors);
            }
        }

        [Fact]
        public void RootWithTrailingOrDoubledSeparatorFindsTheSameFiles()
        {
            var files = new[] { WriteImage("root/a1.dcm", SeriesA, "1.2.3.4.1.1", true), WriteImage("other/b.dcm", SeriesB, "1.2.3.4.2.1", false) };
            string root = Path.Combine(dir, "root");
            foreach (string given in new[] { root, root + "/", dir + "//root" })
                using (var info = new DicomInfo(given, files))
                {
                    Assert.Empty(info.SkippedFiles);
                    Assert.Equal(2, Assert.Single(Assert.Single(info.Patients).Studies).Series.Count);
                    Assert.Equal("../other/b.dcm", info.Filenames[1]);
                }
        }

        [Fact]
        public void VolumeStorageClassIsFlaggedForCtButNotForSecondaryCapture()
        {
            string ct = WriteImage("ct.dcm", SeriesA, "1.2.3.4.1.1", true);
            string sc = Write("sc.dcm", "1.2.840.10008.5.1.4.1.1.7", "1.2.840.10008.1.2.1",
                T(0x00100020, "LO", "P1"), T(0x0020000E, "UI", SeriesB), E(0x7FE00010, "OW", new byte[8]));
            using (var info = new DicomInfo(dir, new[] { ct, sc }))
            {
                Assert.True(info.FindSeriesByUID(SeriesA).HasVolumeDataMediaStorageClass);
                Assert.True(info.FindSeriesByUID(SeriesA).Images[0].HasVolumeDataMediaStorageClass);
                Assert.False(info.FindSeriesByUID(SeriesB).HasVolumeDataMediaStorageClass);
            }
        }
    }
}
