/*
 * Wraps a native study from a DicomInfo tree. The constructor copies its date and time and builds
 * one DicomSeries per native series, in the engine's order. Tags are read through DicomBase and
 * the UID from the native object. Disposal disposes every series before dropping the native
 * pointer and leaves the native memory to the DicomInfo.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace VelneBex
{
    public class DicomStudy : DicomBase, IDisposable
    {
        unsafe private MelsaRenDicom.DicomStudy* native_study;
        DicomPatient parent;
        DateTime? date_time;

        public List<DicomSeries> Series;

        /// <summary>
        /// Called by DicomPatient while it builds its studies; parent is kept only to answer
        /// Patient.
        /// </summary>
        internal unsafe DicomStudy(DicomPatient parent, MelsaRenDicom.DicomStudy* ns)
            : base((MelsaRenDicom.DicomBase*)ns)
        {
            native_study = ns;
            this.parent = parent;
            // Tags (0008,0020) and (0008,0030) are Study Date and Study Time.
            date_time = ParseDateTime(GetTagValue(0x8, 0x20), GetTagValue(0x8, 0x30));
            Series = new List<DicomSeries>();
            int count = MelsaRenDicom.DicomStudy.get_series_count(ns);
            for (int i = 0; i < count; i++)
                Series.Add(new DicomSeries(this, MelsaRenDicom.DicomStudy.get_series(ns, i)));
        }

        private void Dispose_()
        {
            foreach (var series in Series)
                series.Dispose();
            Finalize_();
        }

        /// <summary>
        /// Lets go of the native study (its DicomInfo frees it); the UID then reads empty.
        /// </summary>
        private unsafe void Finalize_()
        {
            native_study = null;
        }
        
        public void ReleaseAllVolumeData()
        {
            // Asks each series to release its volume; an empty Series list makes the do-while call
            // nothing.
            var enumerator = Series.GetEnumerator();
            if (enumerator.MoveNext()) do {
                enumerator.Current.ReleaseVolumeData();
            } while (enumerator.MoveNext());

            GC.KeepAlive(this);
        }

        public override string ToString()
        {
            // Shows the study description, an empty string when tag (0008,1030) is absent.
            return Description;
        }
        
        public DicomPatient Patient
        {
            get {
                return parent;
            }
        }

        public unsafe string UID
        {
            get {
                // Read from the native study on every call; KeepAlive holds the study until the
                // copy is made.
                string retval = new
                   string(MelsaRenDicom.DicomStudy.get_study_instance_uid(native_study));
                GC.KeepAlive(this);
                return retval;
            }
        }

        public string Description
        {
            get {
                // Tag (0008,1030) is Study Description.
                var tag = GetTag(0x8, 0x1030);
                var form = tag != null ? tag.Value : "";
                GC.KeepAlive(this);
                return form;
            }
        }

        public string AccessionNumber
        {
            get {
                // Tag (0008,0050) is Accession Number.
                var tag = GetTag(0x8, 0x50);
                var retval = tag != null ? tag.Value : "";
                GC.KeepAlive(this);
                return retval;
            }
        }

        public DateTime? DateTime
        {
            get {
                return date_time;
            }
        }

        /// <summary>
        /// The finalizer path skips the series, which may already be finalized, and only clears the
        /// pointer.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            if(disposing) {
                Dispose_();
                return;
            }
            Finalize_();
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
