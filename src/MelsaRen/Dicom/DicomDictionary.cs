using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MelsaRenDicom
{
    /// <summary>
    /// The part of the DICOM data dictionary the loader knows: value representation (needed to read
    /// implicit VR data sets) and the standard's name of each element (the tag description).
    /// </summary>
    internal static unsafe class DicomDictionary
    {
        struct Entry
        {
            public string vr;
            public string name;
            public char* native_name;
        }

        static readonly Dictionary<uint, Entry> entries = new Dictionary<uint, Entry>();

        static DicomDictionary()
        {
            Add(0x00020000, "UL", "File Meta Information Group Length");
            Add(0x00020001, "OB", "File Meta Information Version");
            Add(0x00020002, "UI", "Media Storage SOP Class UID");
            Add(0x00020003, "UI", "Media Storage SOP Instance UID");
            Add(0x00020010, "UI", "Transfer Syntax UID");
            Add(0x00020012, "UI", "Implementation Class UID");
            Add(0x00020013, "SH", "Implementation Version Name");
            Add(0x00080005, "CS", "Specific Character Set");
            Add(0x00080008, "CS", "Image Type");
            Add(0x00080016, "UI", "SOP Class UID");
            Add(0x00080018, "UI", "SOP Instance UID");
            Add(0x00080020, "DA", "Study Date");
            Add(0x00080021, "DA", "Series Date");
            Add(0x00080022, "DA", "Acquisition Date");
            Add(0x00080023, "DA", "Content Date");
            Add(0x00080030, "TM", "Study Time");
            Add(0x00080031, "TM", "Series Time");
            Add(0x00080032, "TM", "Acquisition Time");
            Add(0x00080033, "TM", "Content Time");
            Add(0x00080050, "SH", "Accession Number");
            Add(0x00080060, "CS", "Modality");
            Add(0x00080070, "LO", "Manufacturer");
            Add(0x00080080, "LO", "Institution Name");
            Add(0x00080090, "PN", "Referring Physician's Name");
            Add(0x00081030, "LO", "Study Description");
            Add(0x0008103E, "LO", "Series Description");
            Add(0x00081090, "LO", "Manufacturer's Model Name");
            Add(0x00100010, "PN", "Patient's Name");
            Add(0x00100020, "LO", "Patient ID");
            Add(0x00100030, "DA", "Patient's Birth Date");
            Add(0x00100040, "CS", "Patient's Sex");
            Add(0x00101010, "AS", "Patient's Age");
            Add(0x00180015, "CS", "Body Part Examined");
            Add(0x00180050, "DS", "Slice Thickness");
            Add(0x00180060, "DS", "KVP");
            Add(0x0020000D, "UI", "Study Instance UID");
            Add(0x0020000E, "UI", "Series Instance UID");
            Add(0x00200010, "SH", "Study ID");
            Add(0x00200011, "IS", "Series Number");
            Add(0x00200013, "IS", "Instance Number");
            Add(0x00200032, "DS", "Image Position (Patient)");
            Add(0x00200037, "DS", "Image Orientation (Patient)");
            Add(0x00200052, "UI", "Frame of Reference UID");
            Add(0x00201041, "DS", "Slice Location");
            Add(0x00204000, "LT", "Image Comments");
            Add(0x00280002, "US", "Samples per Pixel");
            Add(0x00280004, "CS", "Photometric Interpretation");
            Add(0x00280008, "IS", "Number of Frames");
            Add(0x00280010, "US", "Rows");
            Add(0x00280011, "US", "Columns");
            Add(0x00280030, "DS", "Pixel Spacing");
            Add(0x00280100, "US", "Bits Allocated");
            Add(0x00280101, "US", "Bits Stored");
            Add(0x00280102, "US", "High Bit");
            Add(0x00280103, "US", "Pixel Representation");
            Add(0x00281050, "DS", "Window Center");
            Add(0x00281051, "DS", "Window Width");
            Add(0x00281052, "DS", "Rescale Intercept");
            Add(0x00281053, "DS", "Rescale Slope");
            Add(0x00281055, "LO", "Window Center & Width Explanation");
            Add(0x7FE00008, "OF", "Float Pixel Data");
            Add(0x7FE00009, "OD", "Double Float Pixel Data");
            Add(0x7FE00010, "OW", "Pixel Data");
        }

        static void Add(uint tag, string vr, string name)
        {
            entries.Add(tag, new Entry { vr = vr, name = name });
        }

        /// <summary>
        /// The VR of a known element; group lengths (element 0000) are UL; null when unknown.
        /// </summary>
        internal static string vr(uint tag)
        {
            Entry e;
            if (entries.TryGetValue(tag, out e))
                return e.vr;
            return (tag & 0xFFFF) == 0 ? "UL" : null;
        }

        /// <summary>
        /// The element's name as a native string that lives as long as the process (a static table
        /// in the engine), or null for an element the dictionary does not hold.
        /// </summary>
        internal static char* name(uint tag)
        {
            lock (entries) {
                Entry e;
                if (!entries.TryGetValue(tag, out e))
                    return null;
                if (e.native_name == null) {
                    e.native_name = (char*)Marshal.StringToHGlobalUni(e.name);
                    entries[tag] = e;
                }
                return e.native_name;
            }
        }
    }
}
