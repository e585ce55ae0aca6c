using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MelsaRenDicom
{
    /// <summary>
    /// The data elements of one level of the DICOM tree (patient, study, series or image): a
    /// sorted map from (group &lt;&lt; 16 | element) to the value as a native UTF-16 string. The
    /// node structs hold it as their first field, so a node pointer is a DicomBase pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct DicomBase
    {
        /// <summary>SortedList&lt;uint, IntPtr&gt;: tag to native string.</summary>
        internal GCHandle tags;

        internal static void construct(DicomBase* self)
        {
            self->tags = GCHandle.Alloc(new SortedList<uint, IntPtr>());
        }

        internal static void destruct(DicomBase* self)
        {
            foreach (IntPtr value in map(self).Values)
                free_string((char*)value);
            self->tags.Free();
        }

        static SortedList<uint, IntPtr> map(DicomBase* self)
        {
            return (SortedList<uint, IntPtr>)self->tags.Target;
        }

        internal static void set_tag(DicomBase* self, uint tag, string value)
        {
            var tags = map(self);
            IntPtr old;
            if (tags.TryGetValue(tag, out old))
                free_string((char*)old);
            tags[tag] = (IntPtr)new_string(value);
        }

        /// <summary>The value of (group, element), or null when the element is absent or self is null.</summary>
        internal static char* find_tag(DicomBase* self, ushort group, ushort element)
        {
            IntPtr value;
            if (self == null || !map(self).TryGetValue((uint)group << 16 | element, out value))
                return null;
            return (char*)value;
        }

        internal static int get_tag_count(DicomBase* self)
        {
            return map(self).Count;
        }

        /// <summary>The tag of the index-th element in ascending tag order.</summary>
        internal static uint get_tag_id(DicomBase* self, int index)
        {
            return map(self).Keys[index];
        }

        internal static char* get_tag_value(DicomBase* self, int index)
        {
            return (char*)map(self).Values[index];
        }

        /// <summary>The standard's name of the index-th element, null when the dictionary lacks it.</summary>
        internal static char* get_tag_description(DicomBase* self, int index)
        {
            return DicomDictionary.name(get_tag_id(self, index));
        }

        /// <summary>A NUL-terminated copy of s in memory from Module1.@new.</summary>
        internal static char* new_string(string s)
        {
            char* p = (char*)Module1.@new((ulong)(s.Length + 1) * sizeof(char));
            for (int i = 0; i < s.Length; i++)
                p[i] = s[i];
            p[s.Length] = '\0';
            return p;
        }

        internal static void free_string(char* p)
        {
            if (p == null)
                return;
            int length = 0;
            while (p[length] != '\0')
                length++;
            Module1.delete(p, (ulong)(length + 1) * sizeof(char));
        }
    }
}
