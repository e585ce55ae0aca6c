using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace MelsaRenDicom
{
    /// <summary>
    /// A loaded file set: its patients (by Patient ID), each with its studies (by Study Instance
    /// UID), series (by Series Instance UID) and images, in the order the files first name them;
    /// and the files that were skipped, with the reason as RecoverableErrorFlags bits.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct DicomInfo
    {
        /// <summary>List&lt;IntPtr&gt; of DicomPatient*.</summary>
        internal GCHandle patients;
        /// <summary>List&lt;KeyValuePair&lt;int, uint&gt;&gt;: index in the file list, error flags.</summary>
        internal GCHandle skipped;

        /// <summary>The file is DICOM but no image (no pixel data: a DICOMDIR, a report, ...).</summary>
        internal const uint WrongSOPClass = 0x00000001;
        /// <summary>The file cannot be read as DICOM (missing, no Part-10 file, broken, unsupported).</summary>
        internal const uint UnknownError = 0xFFFFFFFC;

        /// <summary>
        /// Reads the files; one that cannot be read or is no image is skipped, and one line
        /// "file: reason" per skipped file goes into out_errorbuffer (UTF-8, NUL-terminated, as many
        /// whole lines as fit in Module1.DicomErrorBufferSize bytes; null for none).
        /// </summary>
        internal static DicomInfo* load(char** filenames, int numfilenames, sbyte* out_errorbuffer)
        {
            var self = (DicomInfo*)Module1.@new((ulong)sizeof(DicomInfo));
            var patients = new List<IntPtr>();
            var skipped = new List<KeyValuePair<int, uint>>();
            self->patients = GCHandle.Alloc(patients);
            self->skipped = GCHandle.Alloc(skipped);

            // Nodes by key: patient ID, then study and series UID appended with '\' (which no
            // UID or LO value holds).
            var nodes = new Dictionary<string, IntPtr>();
            var errors = new StringBuilder();

            for (int i = 0; i < numfilenames; i++) {
                string path = new string(filenames[i]);
                DicomFileReader file = null;
                uint error = 0;
                string reason;
                try {
                    file = DicomFileReader.Read(path);
                    string sop_class;
                    file.Tags.TryGetValue(0x00020002, out sop_class);
                    reason = "no image (SOP class " + sop_class + ")";
                    if (!file.HasPixelData)
                        error = WrongSOPClass;
                } catch (Exception e) when (e is IOException || e is InvalidDataException ||
                    e is NotSupportedException || e is UnauthorizedAccessException || e is ArgumentException) {
                    reason = e.Message;
                    error = UnknownError;
                }
                if (error != 0) {
                    skipped.Add(new KeyValuePair<int, uint>(i, error));
                    errors.Append(path).Append(": ").Append(reason).Append('\n');
                    continue;
                }
                add_image(patients, nodes, file.Tags);
            }

            write_errors(errors.ToString(), out_errorbuffer);
            return self;
        }

        static void add_image(List<IntPtr> patients, Dictionary<string, IntPtr> nodes, SortedList<uint, string> tags)
        {
            string key = tag(tags, 0x00100020);
            IntPtr patient;
            if (!nodes.TryGetValue(key, out patient)) {
                nodes.Add(key, patient = (IntPtr)DicomPatient.create(tags));
                patients.Add(patient);
            }

            key += "\\" + tag(tags, 0x0020000D);
            IntPtr study;
            if (!nodes.TryGetValue(key, out study)) {
                nodes.Add(key, study = (IntPtr)DicomStudy.create(tags));
                DicomNode.children(((DicomPatient*)patient)->studies).Add(study);
            }

            key += "\\" + tag(tags, 0x0020000E);
            IntPtr series;
            if (!nodes.TryGetValue(key, out series)) {
                nodes.Add(key, series = (IntPtr)DicomSeries.create(tags));
                DicomNode.children(((DicomStudy*)study)->series).Add(series);
            }

            DicomNode.children(((DicomSeries*)series)->images).Add((IntPtr)DicomImage.create(tags));
        }

        static string tag(SortedList<uint, string> tags, uint id)
        {
            string value;
            return tags.TryGetValue(id, out value) ? value : "";
        }

        static void write_errors(string text, sbyte* buffer)
        {
            if (buffer == null)
                return;
            int used = 0;
            foreach (string line in text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)) {
                byte[] bytes = Encoding.UTF8.GetBytes(line + "\n");
                if (used + bytes.Length >= Module1.DicomErrorBufferSize)
                    break;
                foreach (byte b in bytes)
                    buffer[used++] = (sbyte)b;
            }
            buffer[used] = 0;
        }

        internal static void destroy(DicomInfo* self)
        {
            foreach (IntPtr patient in DicomNode.children(self->patients))
                DicomPatient.destroy((DicomPatient*)patient);
            self->patients.Free();
            self->skipped.Free();
            Module1.delete(self, (ulong)sizeof(DicomInfo));
        }

        internal static int get_patient_count(DicomInfo* self)
        {
            return DicomNode.children(self->patients).Count;
        }

        internal static DicomPatient* get_patient(DicomInfo* self, int index)
        {
            return (DicomPatient*)DicomNode.children(self->patients)[index];
        }

        internal static int get_skipped_count(DicomInfo* self)
        {
            return ((List<KeyValuePair<int, uint>>)self->skipped.Target).Count;
        }

        /// <summary>The index-th skipped file: its index in the file list, and the error flags.</summary>
        internal static uint get_skipped(DicomInfo* self, int index, out int file_index)
        {
            var entry = ((List<KeyValuePair<int, uint>>)self->skipped.Target)[index];
            file_index = entry.Key;
            return entry.Value;
        }
    }
}
