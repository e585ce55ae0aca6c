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

        private void Dispose_()
        {
        }

        private void Finalize_()
        {
        }

        public DicomInfo Info
        {
            get {
                return parent;
            }
        }

        public void ReleaseAllVolumeData()
        {
            // Studies must not be null here; an empty list does nothing.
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
                // Copies the native string into a managed one; KeepAlive keeps this object, and so
                // the native pointer's owner, reachable until the copy is done.
                string retval =
                   new string(MelsaRenDicom.DicomPatient.get_patient_name(native_patient));
                GC.KeepAlive(this);
                return retval;
            }
        }

        public string ID
        {
            get {
                // Tag (0010,0020) is Patient ID; an absent tag gives an empty string, never null.
                var tag = GetTag(0x10, 0x20);
                var id = tag != null ? tag.Value : "";
                GC.KeepAlive(this);
                return id;
            }
        }

        public string Sex
        {
            get {
                // Tag (0010,0040) is Patient's Sex; empty when absent.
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
