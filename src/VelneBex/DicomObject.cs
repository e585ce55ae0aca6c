/*
 * A viewer object for DICOM data that can only be built for a viewer reporting DICOM support. It
 * tracks the UID of a loaded series, and its disposal runs its own empty cleanup before the base
 * class's.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace VelneBex
{
    [Serializable()]
    public class DicomObject : VoxelationObject
    {
        /// <summary>
        /// Kept out of serialization, so after deserialization only cur_series_uid survives and
        /// this reads null.
        /// </summary>
        [NonSerialized()]
        DicomSeries cur_series;
        string cur_series_uid;

        public DicomObject(Viewer viewer)
           : base(viewer)
        {
            bool ok = false;

            try {
                if (!viewer.DicomSupported) {
                    throw new Exception("Error: DICOM is not Supported in current viewer!");
                }

                cur_series = null;
                cur_series_uid = null;

                ok = true;

            }  finally {
                // When the support check throws, the base part built by base(viewer) is disposed
                // before the exception leaves the constructor.
                if (!ok) {
                    base.Dispose(true);
                }
            }
        }

        private void Finalize_()
        {
        }

        private void Dispose_()
        {
            Finalize_(); 
        }

        public string LoadedSeriesUID
        {
            get {
                return cur_series_uid;
            }
            set {
                cur_series_uid = value;
            }
        }

        public DicomSeries LoadedSeries
        {
            get {
                return cur_series;
            }
        }

        protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            if( disposing ) {              
                try {
                    Dispose_();
                } finally {
                    // Runs in finally so the base is disposed even when this class's cleanup
                    // throws.
                    base.Dispose(true);
                }
            } else {
                try {
                    Finalize_();
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }
}
