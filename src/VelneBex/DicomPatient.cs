/*
 * Wraps a native patient from a DicomInfo tree. The constructor reads its tags and builds one
 * DicomStudy per native study, and these build their series and images in turn. Disposal walks the
 * same tree downward, each level disposing its children before dropping its own native pointer.
 * The native memory itself stays with the DicomInfo.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace VelneBex
{
    public class DicomPatient : DicomBase, IDisposable
    {        
        unsafe private MelsaRenDicom.DicomPatient* native_patient;
        DicomInfo parent;
        DateTime? birthdate;

        public List<DicomStudy> Studies;

        /// <summary>
        /// Copies the native patient's tags and builds its studies. The patient reads its name
        /// from the native object, which its DicomInfo owns.
        /// </summary>
        internal unsafe DicomPatient(DicomInfo parent, MelsaRenDicom.DicomPatient* np)
            : base((MelsaRenDicom.DicomBase*)np)
        {
            native_patient = np;
            this.parent = parent;
            // Tag (0010,0030) is Patient's Birth Date.
            birthdate = ParseDateTime(GetTagValue(0x10, 0x30), null);
            // Studies keep the engine's order; a count of zero leaves the list empty.
            Studies = new List<DicomStudy>();
            int count = MelsaRenDicom.DicomPatient.get_study_count(np);
            for (int i = 0; i < count; i++)
                Studies.Add(new DicomStudy(this, MelsaRenDicom.DicomPatient.get_study(np, i)));
        }

        private void Dispose_()
        {
            foreach (var study in Studies)
                study.Dispose();
            Finalize_();
        }

        /// <summary>
        /// Lets go of the native patient (its DicomInfo frees it); the name then reads empty.
        /// </summary>
        private unsafe void Finalize_()
        {
            native_patient = null;
        }

        public DicomInfo Info
        {
            get {
                return parent;
            }
        }

        public void ReleaseAllVolumeData()
        {
            // The do-while over an enumerator behaves like foreach: an empty Studies list calls
            // nothing.
            var enumerator = Studies.GetEnumerator();

            if (enumerator.MoveNext()) do {
                enumerator.Current.ReleaseAllVolumeData();
            } while (enumerator.MoveNext());

            GC.KeepAlive(this);
        }

        public unsafe string PatientName
        {
            get
            {
                string retval =
                   new string(MelsaRenDicom.DicomPatient.get_patient_name(native_patient));
                // Keeps the patient reachable until the native name has been copied into the
                // managed string.
                GC.KeepAlive(this);
                return retval;
            }
        }

        public string ID
        {
            get {
                // Tag (0010,0020) is Patient ID; an absent tag reads as an empty string.
                var tag = GetTag(0x10, 0x20);
                var id = tag != null ? tag.Value : "";
                GC.KeepAlive(this);
                return id;
            }
        }

        public string Sex
        {
            get {
                // Tag (0010,0040) is Patient's Sex, empty when absent.
                var tag = GetTag(0x10, 0x40);
                var sex = tag != null ? tag.Value : "";
                GC.KeepAlive(this);
                return sex;
            }
        }

        public DateTime? BirthDate
        {
            get {
                return birthdate;
            }
        }

        public override string ToString()
        {
            return PatientName;
        }

        /// <summary>
        /// Only an explicit Dispose cascades to the studies. The finalizer path just drops the
        /// native pointer, as other managed objects may already have been finalized.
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
