using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace VelneBex
{
    [Serializable()]
    public sealed partial class DicomInfo : System.Runtime.Serialization.ISerializable,
       System.IDisposable
    {
        unsafe private MelsaRenDicom.DicomInfo* native_info;

        /// <summary>
        /// Copies the caller's list, so rewriting entries to relative form never touches the
        /// caller's list. Only rooted paths that share at least two leading segments with the root
        /// are rewritten; all others are kept as given.
        /// </summary>
        public unsafe DicomInfo(string rootdir, IList<string> filenames)
        {
            this.filenames = new List<string>(filenames);

            native_info = null;
            string[] parts_rootdir;
            int i;
            string[] parts_file;
            int j;
            int parts_sizediff;
            string[] newpath;
            int parts_root_i;
            int parts_file_i;
            int s;

            // A null root is treated as empty. Splitting an empty string gives one empty segment,
            // so a match can then only reach one segment and no path is rewritten.
            root_directory = rootdir ?? "";
            parts_rootdir = root_directory.Split(new char[]{'/', '\\'});

            for (i = 0; i < this.filenames.Count; ++i) {
                if (!Path.IsPathRooted(this.filenames[i]))
                    continue;

                // Both separators are accepted so mixed Windows and Unix paths split into the same
                // segments.
                parts_file = this.filenames[i].Split(new char[]{'/', '\\'});
                j = 0;

                if (0 < parts_rootdir.Length) {
                    // Counts the leading segments shared by root and file, stopping once the whole
                    // root has matched. Comparison is case-sensitive and ordinal.
                    while (j < parts_file.Length &&
                           parts_rootdir[j] == parts_file[j]) {
                        ++j;
                        if (j >= parts_rootdir.Length)
                            break;
                    }

                    // At least two shared segments are required; a shared drive or an empty
                    // leading segment alone does not make a relative path.
                    if (j >= 2) {
                        s = parts_rootdir.Length;
                        // One ".." per unmatched root segment, then the unmatched file segments.
                        // Example: root "C:/data/a" (s=3) and file "C:/data/b/x.dcm" (4 parts),
                        // j=2: size 4+3-4 = 3, result "../b/x.dcm".
                        parts_sizediff = parts_file.Length +
                                          (s - j * 2);
                        newpath = new string[parts_sizediff];

                        for (parts_root_i = j; parts_root_i < s;
                               ++parts_root_i)
                            newpath[parts_root_i - j] = "..";

                        // The target index s-2j+i equals (s-j) + (i-j), placing file segments
                        // right after the ".." entries.
                        for (parts_file_i = j; parts_file_i < parts_file.Length;
                               ++parts_file_i)
                            newpath[s + parts_file_i - j * 2] =
                                    parts_file[parts_file_i];

                        // Rewritten paths always use "/" whatever separator the input used.
                        this.filenames[i] = string.Join("/", newpath);
                    }
                }
            }

            GC.KeepAlive(this);
        }

        private unsafe DicomInfo(
              System.Runtime.Serialization.SerializationInfo info
           ,  System.Runtime.Serialization.StreamingContext context)
        {
            native_info = null;
            // Only the file list is restored; the root directory and native data are not
            // serialized and stay null.
            filenames = (List<string>)info.GetValue("DICOM_FileSet"
                     , typeof(List<string>));
            root_directory = null;
        }

        private void Dispose_()
        {
            Finalize_(); 
        }

        public void ReleaseAllVolumeData()
        {
            if (Patients != null) {
                var enumerator = Patients.GetEnumerator();

                // The do/while runs the body only when the first MoveNext succeeded, so an empty
                // list is handled.
                if (enumerator.MoveNext()) do {
                    enumerator.Current.ReleaseAllVolumeData();
                } while (enumerator.MoveNext());
            }

            GC.KeepAlive(this);
        }

        public DicomSeries FindSeriesByUID(string find_uid)
        {
            if (Patients == null) {
                return null;
            }

            foreach (var patient in Patients) {
                foreach (var study in patient.Studies) {
                    foreach (var series in study.Series) {
                        if (series.UID == find_uid) {
                            GC.KeepAlive(this);
                            return series;
                        }
                    }
                }
            }

            return null;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool ContainsSeries(DicomSeries series)
        {
            if (series == null || Patients == null) {
                return false;
            }

            foreach (var patient in Patients) {
                foreach (var study in patient.Studies) {
                    foreach (var current_series in study.Series) {
                        // The UID match is checked first; Equals must also hold, so a different
                        // object with the same UID only counts if Equals accepts it.
                        if (current_series.UID == series.UID &&
                            current_series.Equals(series)) {
                            GC.KeepAlive(this);
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public void GetObjectData(
              System.Runtime.Serialization.SerializationInfo info
           ,  System.Runtime.Serialization.StreamingContext context)
        {
            // The key must match the one read in the deserializing constructor.
            info.AddValue("DICOM_FileSet", filenames, typeof(List<string>));
            GC.KeepAlive(this);
        }

        public List<string> Filenames
        {
            get {
                return filenames;
            }
        }
        
        public string RootDirectory
        {
            set {
                root_directory = value;
            }
            get {
                return root_directory;
            }
        }
        
        protected void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            if(disposing) {
                Dispose_();
            } else {
                Finalize_();
            }
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        public List<DicomPatient> Patients;
        List<string> filenames;
        string root_directory;

        private static bool? _PreloadDependencyDLLsResult = null;
    }
}
