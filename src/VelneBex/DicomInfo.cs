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
            parts_rootdir = PathSegments(root_directory);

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

            Load();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Reads the file set (each entry taken relative to the root directory) through the
        /// engine into Patients; files that are no DICOM image go into SkippedFiles.
        /// </summary>
        private unsafe void Load()
        {
            int count = filenames.Count;
            char** names = (char**)Marshal.AllocHGlobal(Math.Max(count, 1) * IntPtr.Size);
            sbyte* errors = stackalloc sbyte[Module1.DicomErrorBufferSize];
            errors[0] = 0;
            for (int i = 0; i < count; ++i)
                names[i] = null;
            try {
                for (int i = 0; i < count; ++i)
                    names[i] = (char*)Marshal.StringToHGlobalUni(FullPath(filenames[i]));
                native_info = Module1.LoadDicomInfo(names, count, errors);
            } finally {
                for (int i = 0; i < count; ++i)
                    Marshal.FreeHGlobal((IntPtr)names[i]);
                Marshal.FreeHGlobal((IntPtr)names);
            }

            int length = 0;
            while (errors[length] != 0)
                ++length;
            load_errors = new string(errors, 0, length, System.Text.Encoding.UTF8);

            skipped_files = new Dictionary<string, DicomSeries.RecoverableErrorFlags>();
            int skipped = MelsaRenDicom.DicomInfo.get_skipped_count(native_info);
            for (int i = 0; i < skipped; ++i) {
                int file;
                uint flags = MelsaRenDicom.DicomInfo.get_skipped(native_info, i, out file);
                skipped_files[filenames[file]] = (DicomSeries.RecoverableErrorFlags)flags;
            }

            Patients = new List<DicomPatient>();
            int patients = MelsaRenDicom.DicomInfo.get_patient_count(native_info);
            for (int i = 0; i < patients; ++i)
                Patients.Add(new DicomPatient(this, MelsaRenDicom.DicomInfo.get_patient(native_info, i)));
        }

        /// <summary>
        /// An entry of the file list as a full path: relative entries (also the "../" ones the
        /// constructor writes) are taken from the root directory.
        /// </summary>
        private string FullPath(string filename)
        {
            try {
                return Path.GetFullPath(Path.Combine(root_directory ?? "", filename));
            } catch (Exception e) when (e is ArgumentException || e is NotSupportedException ||
                                        e is PathTooLongException || e is System.Security.SecurityException) {
                // Passed on as it is; the engine reports it as unreadable.
                return filename;
            }
        }

        /// <summary>
        /// The segments of a path split at either separator. An empty segment after the first (of
        /// a trailing or doubled separator) names no folder and is left out; the first stays, so a
        /// rooted path keeps its empty leading segment.
        /// </summary>
        private static string[] PathSegments(string path)
        {
            List<string> segments = new List<string>();
            foreach (string segment in path.Split(new char[]{'/', '\\'})) {
                if (segments.Count == 0 || segment.Length > 0)
                    segments.Add(segment);
            }
            return segments.ToArray();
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
            // The patients, studies, series and images let go of their native objects before
            // these are freed.
            if (Patients != null) {
                foreach (var patient in Patients)
                    patient.Dispose();
            }
            Finalize_(); 
        }

        /// <summary>
        /// Frees the native file set (the tree of all patients down to the images).
        /// </summary>
        private unsafe void Finalize_()
        {
            if (native_info != null) {
                MelsaRenDicom.DicomInfo.destroy(native_info);
                native_info = null;
            }
        }

        ~DicomInfo()
        {
            Dispose(false);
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
        
        /// <summary>
        /// The files of the list that were skipped while loading (keyed as in Filenames):
        /// WrongSOPClass for a DICOM file that is no image, UnknownError for one that is missing
        /// or cannot be read as DICOM. Null when nothing was loaded (a deserialized file set).
        /// </summary>
        public Dictionary<string, DicomSeries.RecoverableErrorFlags> SkippedFiles
        {
            get {
                return skipped_files;
            }
        }

        /// <summary>
        /// The engine's report on the skipped files, a line "path: reason" each.
        /// </summary>
        public string LoadErrors
        {
            get {
                return load_errors;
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
        Dictionary<string, DicomSeries.RecoverableErrorFlags> skipped_files;
        string load_errors;

        private static bool? _PreloadDependencyDLLsResult = null;
    }
}
