/*
 * Wraps a native series from a DicomInfo tree. The constructor copies its date and time, turns
 * each native window preset into a DicomWindow and builds one DicomImage per native image.
 * Properties read tags through DicomBase and return an empty string when a tag is absent, while
 * UID is read from the native object on each call. Disposal disposes the images before dropping
 * the native pointer, and property change notifications go through a synchronized event.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace VelneBex
{
    public class DicomSeries : DicomBase, System.ComponentModel.INotifyPropertyChanged,
       IDisposable
    {
        /// <summary>
        /// Flags for files skipped during loading; DicomInfo casts the engine's raw skip flags to
        /// this type.
        /// </summary>
        [Flags]
        public enum RecoverableErrorFlags : uint
        {
            WrongSOPClass              = 0x00000001,
            DICOMDIRInstanceUIDMismatch= 0x00000002,
            /// <summary>
            /// 0xFFFFFFFC sets every bit except the lowest two, so it never overlaps WrongSOPClass
            /// or DICOMDIRInstanceUIDMismatch.
            /// </summary>
            UnknownError               = 0xFFFFFFFC,
        }
        
        unsafe private MelsaRenDicom.DicomSeries* native_series;
        DicomStudy parent;
        List<DicomWindow> windows;
        string image_type;
        string volume_data_hash;
        DateTime? date_time;

        public List<DicomImage> Images;

        /// <summary>
        /// Copies the native series' tags, windows and images. Image Type comes from the first
        /// image, as the series holds only series-level tags.
        /// </summary>
        internal unsafe DicomSeries(DicomStudy parent, MelsaRenDicom.DicomSeries* ns)
            : base((MelsaRenDicom.DicomBase*)ns)
        {
            native_series = ns;
            this.parent = parent;
            // Tags (0008,0021) and (0008,0031) are Series Date and Series Time.
            date_time = ParseDateTime(GetTagValue(0x8, 0x21), GetTagValue(0x8, 0x31));

            windows = new List<DicomWindow>();
            // Each native preset is copied and its explanation turned into a managed string, so
            // the list stays readable after the native pointer is dropped.
            int count = MelsaRenDicom.DicomSeries.get_window_count(ns);
            for (int i = 0; i < count; i++) {
                MelsaRenDicom.DicomWindowPreset* w = MelsaRenDicom.DicomSeries.get_window(ns, i);
                windows.Add(new DicomWindow(w->center, w->width, new string(w->explanation)));
            }

            Images = new List<DicomImage>();
            // count is reused for the images. They keep the engine's order, which makes Images[0]
            // the source of ImageType below.
            count = MelsaRenDicom.DicomSeries.get_image_count(ns);
            for (int i = 0; i < count; i++)
                Images.Add(new DicomImage(this, MelsaRenDicom.DicomSeries.get_image(ns, i)));
            // Tag (0008,0008) is Image Type.
            image_type = Images.Count > 0 ? Images[0].GetTagValue(0x8, 0x8) : null;
        }

        /// <summary>
        /// Disposes every image first, then drops this series' pointer; the native objects are
        /// freed only by DicomInfo.
        /// </summary>
        private void Dispose_()
        {
            foreach (var image in Images)
                image.Dispose();
            Finalize_();
        }

        /// <summary>
        /// Lets go of the native series (its DicomInfo frees it); the UID then reads empty.
        /// </summary>
        private unsafe void Finalize_()
        {
            native_series = null;
        }

        /// <summary>
        /// Releases the series' volume. The loader reads no pixel data and nothing else builds a
        /// volume for a series yet, so a series holds no volume memory and this has nothing to
        /// free (VolumeDataHash stays null).
        /// </summary>
        public void ReleaseVolumeData()
        {
            GC.KeepAlive(this);
        }
        
        public DicomStudy Study
        {
            get {
                return parent;
            }
        }

        public List<DicomWindow> Windows
        {
            get {
                return windows;
            }
        }
        
        public DicomWindow FullRangeWindow
        {
            get {
                // The first preset is taken as the full range window; with no presets this returns
                // null.
                if (windows != null && windows.Count > 0) {
                    var full_range = windows[0];
                    GC.KeepAlive(this);
                    return full_range;
                } else {
                    GC.KeepAlive(this);
                    return null;
                }
            }
        }

        public DicomWindow DefaultWindow
        {
            get {
                if (windows != null && windows.Count > 0) {
                    // The second preset is the default when there are two or more. With exactly
                    // one, DefaultWindow and FullRangeWindow return the same object.
                    var default_window = windows.Count > 1 ? windows[1] : windows[0];
                    GC.KeepAlive(this);
                    return default_window;
                } else {
                    GC.KeepAlive(this);
                    return null;
                }
            }
        }

        public override string ToString()
        {
            // Shows the image count, e.g. "DicomSeries(12)" for twelve images, and 0 when Images
            // is null.
            var returnString
                = "DicomSeries(" + (Images != null ? Images.Count : 0) + ")";
            GC.KeepAlive(this);
            return returnString;
        }

        public int ImageCount
        {
            get {
                var retval = Images != null ? Images.Count : 0;
                GC.KeepAlive(this);
                return retval;
            }
        }

        public bool HasVolumeDataMediaStorageClass
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                // A flag already set on the series wins. Otherwise the first image decides, and a
                // series with no images answers false.
                if (has_volume_data_media_storage_class) {
                    return true;
                }
                else if (Images.Count == 0) {
                    GC.KeepAlive(this);
                    return false;
                }
                else {
                    var value = Images[0].HasVolumeDataMediaStorageClass;
                    GC.KeepAlive(this);
                    return value;
                }
            }
        }

        public string Description
        {
            get {
                // Tag (0008,103E) is Series Description.
                var tag = GetTag(0x8, 0x103E);
                var desc = tag != null ? tag.Value : "";
                GC.KeepAlive(this);
                return desc;
            }
        }
        
        public string Modality
        {
            get {
                // Tag (0008,0060) is Modality.
                var tag = GetTag(0x8, 0x60);
                var modality = tag != null ? tag.Value : "";
                GC.KeepAlive(this);
                return modality;
            }
        }

        public string ImageType
        {
            get {
                return image_type;
            }
        }
    
        public unsafe string UID
        {
            get {
                // Read from the native series on every call, not cached like the date or image
                // type.
                string result =
                   new string(MelsaRenDicom.DicomSeries.get_series_instance_uid(native_series));
                GC.KeepAlive(this);
                return result;
            }
        }

        public DateTime? DateTime
        {
            get {
                return date_time;
            }
        }
        
        public string VolumeDataHash
        {
            get {
                return volume_data_hash;
            }
        }
        
        public virtual event System.ComponentModel.PropertyChangedEventHandler
         PropertyChanged
        {
            // Synchronized add and remove lock on the series, so concurrent subscribers cannot
            // overwrite each other's Combine or Remove results.
            [MethodImpl(MethodImplOptions.Synchronized)] add
            {
                property_changed = (System.ComponentModel.PropertyChangedEventHandler)
                   Delegate.Combine(property_changed, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)] remove
            {
                property_changed = (System.ComponentModel.PropertyChangedEventHandler)
                   Delegate.Remove(property_changed, value);
                GC.KeepAlive(this);
            }
        }

        [SpecialName]
        protected virtual void raise_PropertyChanged(
           object value0, System.ComponentModel.PropertyChangedEventArgs value1)
        {
            // Copying the field to a local first means a handler removed on another thread between
            // the null check and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged =
               this.property_changed;
               
            if (propertyChanged != null) {
                propertyChanged(value0, value1);
            }
        }

        /// <summary>
        /// Raises PropertyChanged with this series as sender and info as the property name.
        /// </summary>
        public void RaisePropertyChanged(string info)
        {
            raise_PropertyChanged(this, new
               System.ComponentModel.PropertyChangedEventArgs(info));
        }

        /// <summary>
        /// Only an explicit Dispose reaches the images; the finalizer path only clears the native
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

        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler property_changed;
    }
}
