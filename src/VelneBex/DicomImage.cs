/*
 * DICOM image record built on DicomBase. The base constructor receives the native image pointer
 * and copies its data elements into the tag dictionary, so Comment and the other tag lookups read
 * only that copy. The UID, by contrast, is fetched from the native image on each access through
 * the retained pointer. The record also keeps its parent series. Disposing only drops the native
 * pointer; nothing is freed here.
 */
using System;

namespace VelneBex
{
    public class DicomImage : DicomBase, IDisposable
    {
        private unsafe MelsaRenDicom.DicomImage* native_image;
        private DicomSeries parent;

        internal unsafe DicomImage(DicomSeries parent, MelsaRenDicom.DicomImage* ni)
            : base((MelsaRenDicom.DicomBase*)ni)
        {
            native_image = ni;
            this.parent = parent;
            // Stored once at construction in the base-class field that
            // HasVolumeDataMediaStorageClass returns.
            has_volume_data_media_storage_class = MelsaRenDicom.DicomImage.has_volume_storage_class(ni);
        }

        public unsafe MelsaRenDicom.DicomImage* get_native()
        {
            return native_image;
        }

        public DicomSeries Series
        {
            get
            {
                return parent;
            }
        }

        public string Comment
        {
            get
            {
                // Tag (0020,4000) is the DICOM Image Comments element; when it is absent the
                // property returns an empty string, not null.
                DicomTag tag = GetTag(0x0020, 0x4000);
                if (tag != null)
                    return tag.Value;
                else
                    return "";
            }
        }

        public bool HasVolumeDataMediaStorageClass
        {
            get
            {
                return has_volume_data_media_storage_class;
            }
        }

        public override string ToString()
        {
            string id = UID;

            String myString = "Image(" + id + ")";

            GC.KeepAlive(this);

            return myString;
        }

        public unsafe string UID
        {
            get
            {
                // Built from the native image on every read, so it depends on native_image still
                // being set.
                string verystrangename = new string(Module1.DicomImage_getUID(native_image));

                GC.KeepAlive(this);
                return verystrangename;
            }
        }


        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                @this__finalizer();
            }
            else
            {
                @__private__finalizer();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        private void @this__finalizer()
        {
            @__private__finalizer();
        }

        /// <summary>
        /// Lets go of the native image (its DicomInfo frees it); the UID then reads empty.
        /// </summary>
        private unsafe void @__private__finalizer()
        {
            native_image = null;
        }
    }
}
