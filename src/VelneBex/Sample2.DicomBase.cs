using System;
using System.Collections.Generic;

namespace VelneBex
{
    /// An instance of DicomBase represents a number of data elements, for details see the DICOM standard.
    /// Use the TAGS of the Data Elements to retrieve the associated values of the Data Elements

    public partial class DicomBase
    {
        /// <summary>
        /// Tags are keyed by their group/element id, so each id holds one tag.
        /// </summary>
        protected Dictionary<DicomTagID, DicomTag> tag_dict;
        protected bool has_volume_data_media_storage_class;



        /// <summary>
        /// The tag dictionary is filled from the native object at construction.
        /// </summary>
        public unsafe DicomBase(MelsaRenDicom.DicomBase* nb)
        {
            has_volume_data_media_storage_class = false;
            setDicomBaseDataElements(nb);
        }

        /// <summary>
        /// Get a tag by its id.
        /// </summary>
        /// <param name="id">ID of the tag</param>
        /// <returns>A pointer to the DicomTag instance or NULL if no such instance exists.</returns>
        public DicomTag GetTag(DicomTagID id)
        {
            DicomTag match = null;
            // Returns null for an unknown id rather than throwing.
            if (tag_dict.TryGetValue(id, out match))
            {
                GC.KeepAlive(this);
                return match;
            }
            else
                return null;
        }


        /// <summary>
        /// Get a tag by group/element combination.
        /// </summary>
        /// <param name="group">group of the tag</param>
        /// <param name="element">element of the tag</param>
        /// <returns>A pointer to the DicomTag instance or NULL if no such instance exists.</returns>
        public DicomTag GetTag(uint group, uint element)
        {
            DicomTagID dummy = default(DicomTagID);
            // Group and element are cut to 16 bits; for example 0x10020 becomes 0x0020.
            dummy.group = (ushort)group;
            dummy.element = (ushort)element;
            return GetTag(dummy);
        }

        /// <summary>
        /// Retrieve a list of all maintained tag IDs.
        /// </summary>
        public List<DicomTagID> GetListOfDefinedTagIDs()
        {
            // Returns a copy of the keys, so the caller may change it without touching the
            // dictionary.
            List<DicomTagID> IDs = new List<DicomTagID>(tag_dict.Keys);
            GC.KeepAlive(this);
            return IDs;
        }


    }
}
