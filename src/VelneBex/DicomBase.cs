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
            DicomTag match;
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

        /// <summary>
        /// Copies the native object's data elements into the tag dictionary (value and the
        /// standard's name as description); a null object gives an empty dictionary.
        /// </summary>
        private unsafe void setDicomBaseDataElements(MelsaRenDicom.DicomBase* nb)
        {
            tag_dict = new Dictionary<DicomTagID, DicomTag>();
            if (nb == null)
                return;
            int count = MelsaRenDicom.DicomBase.get_tag_count(nb);
            for (int i = 0; i < count; i++)
            {
                uint key = MelsaRenDicom.DicomBase.get_tag_id(nb, i);
                DicomTag tag = new DicomTag();
                tag.group = (ushort)(key >> 16);
                tag.element = (ushort)key;
                tag.Value = new string(MelsaRenDicom.DicomBase.get_tag_value(nb, i));
                tag.Description = new string(MelsaRenDicom.DicomBase.get_tag_description(nb, i));
                tag_dict[tag.id] = tag;
            }
        }

        /// <summary>
        /// The value of a tag, or null when it is absent.
        /// </summary>
        internal string GetTagValue(uint group, uint element)
        {
            DicomTag tag = GetTag(group, element);
            return tag != null ? tag.Value : null;
        }

        /// <summary>
        /// A DICOM date (DA "YYYYMMDD", or the old "YYYY.MM.DD") with an optional time (TM
        /// "HH[MM[SS[.F...]]]", or the old "HH:MM:SS"); null when the date is absent or no date.
        /// A time that does not parse is left out.
        /// </summary>
        protected static DateTime? ParseDateTime(string date, string time)
        {
            var invariant = System.Globalization.CultureInfo.InvariantCulture;
            var exact = System.Globalization.DateTimeStyles.None;
            DateTime day, clock;
            if (date == null || !DateTime.TryParseExact(date.Replace(".", ""), "yyyyMMdd", invariant, exact, out day))
                return null;
            string t = (time ?? "").Replace(":", "").Trim();
            int dot = t.IndexOf('.');
            if (!DateTime.TryParseExact((dot >= 0 ? t.Substring(0, dot) : t).PadRight(6, '0'), "HHmmss", invariant, exact, out clock))
                return day;
            double fraction;
            if (dot < 0 || !double.TryParse("0" + t.Substring(dot), System.Globalization.NumberStyles.AllowDecimalPoint, invariant, out fraction))
                fraction = 0;
            return day + clock.TimeOfDay + TimeSpan.FromTicks((long)Math.Round(fraction * TimeSpan.TicksPerSecond));
        }


    }
}
