using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace MelsaRenDicom
{
    /// <summary>One image: every element its file holds (meta header included).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct DicomImage
    {
        internal DicomBase @base;

        internal static DicomImage* create(SortedList<uint, string> tags)
        {
            var self = (DicomImage*)Module1.@new((ulong)sizeof(DicomImage));
            DicomBase.construct(&self->@base);
            foreach (var tag in tags)
                DicomBase.set_tag(&self->@base, tag.Key, tag.Value);
            return self;
        }

        internal static void destroy(DicomImage* self)
        {
            DicomBase.destruct(&self->@base);
            Module1.delete(self, (ulong)sizeof(DicomImage));
        }

        /// <summary>
        /// The storage SOP classes of images that are slices of a volume: CT, MR, PET and nuclear
        /// medicine with their enhanced and legacy converted forms, the 3D X-ray classes
        /// (angiographic, craniofacial, breast tomosynthesis) and the enhanced ultrasound volume.
        /// </summary>
        static readonly HashSet<string> VolumeStorageClasses = new HashSet<string> {
            "1.2.840.10008.5.1.4.1.1.2", "1.2.840.10008.5.1.4.1.1.2.1", "1.2.840.10008.5.1.4.1.1.2.2",
            "1.2.840.10008.5.1.4.1.1.4", "1.2.840.10008.5.1.4.1.1.4.1", "1.2.840.10008.5.1.4.1.1.4.4",
            "1.2.840.10008.5.1.4.1.1.128", "1.2.840.10008.5.1.4.1.1.128.1", "1.2.840.10008.5.1.4.1.1.130",
            "1.2.840.10008.5.1.4.1.1.20", "1.2.840.10008.5.1.4.1.1.13.1.1", "1.2.840.10008.5.1.4.1.1.13.1.2",
            "1.2.840.10008.5.1.4.1.1.13.1.3", "1.2.840.10008.5.1.4.1.1.6.2" };

        /// <summary>Whether the image's media storage SOP class (0002,0002) is a volume class.</summary>
        internal static bool has_volume_storage_class(DicomImage* self)
        {
            char* sop_class = DicomBase.find_tag((DicomBase*)self, 0x0002, 0x0002);
            return sop_class != null && VolumeStorageClasses.Contains(new string(sop_class));
        }
    }

    /// <summary>A window preset: centre and width in output units, and its explanation.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct DicomWindowPreset
    {
        internal double center;
        internal double width;
        internal char* explanation;
    }

    /// <summary>
    /// One series: its series-level elements, its images, and its window presets (the full range
    /// of the stored pixel values first, then the presets of the first image's window centre and
    /// width).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct DicomSeries
    {
        internal DicomBase @base;
        /// <summary>List&lt;IntPtr&gt; of DicomImage*.</summary>
        internal GCHandle images;
        internal DicomWindowPreset* windows;
        internal int window_count;

        internal static readonly uint[] LevelTags = {
            0x00080021, 0x00080031, 0x00080060, 0x0008103E, 0x00180015, 0x0020000E, 0x00200011, 0x00200052 };

        internal static DicomSeries* create(SortedList<uint, string> first_image_tags)
        {
            var self = (DicomSeries*)Module1.@new((ulong)sizeof(DicomSeries));
            DicomNode.construct(&self->@base, first_image_tags, LevelTags);
            self->images = GCHandle.Alloc(new List<IntPtr>());
            set_windows(self, first_image_tags);
            return self;
        }

        internal static void destroy(DicomSeries* self)
        {
            foreach (IntPtr image in DicomNode.children(self->images))
                DicomImage.destroy((DicomImage*)image);
            self->images.Free();
            for (int i = 0; i < self->window_count; i++)
                DicomBase.free_string(self->windows[i].explanation);
            if (self->windows != null)
                Module1.delete(self->windows, (ulong)(self->window_count * sizeof(DicomWindowPreset)));
            DicomBase.destruct(&self->@base);
            Module1.delete(self, (ulong)sizeof(DicomSeries));
        }

        internal static char* get_series_instance_uid(DicomSeries* self)
        {
            return DicomBase.find_tag((DicomBase*)self, 0x0020, 0x000E);
        }

        internal static int get_image_count(DicomSeries* self)
        {
            return DicomNode.children(self->images).Count;
        }

        internal static DicomImage* get_image(DicomSeries* self, int index)
        {
            return (DicomImage*)DicomNode.children(self->images)[index];
        }

        internal static int get_window_count(DicomSeries* self)
        {
            return self->window_count;
        }

        internal static DicomWindowPreset* get_window(DicomSeries* self, int index)
        {
            return self->windows + index;
        }

        /// <summary>
        /// The full range spans the stored values that Bits Stored (else Bits Allocated) and Pixel
        /// Representation allow, through Rescale Slope and Intercept: Min is the lowest value and
        /// Max (= centre + width/2 - 1) the highest. A data set without either bits element gets no
        /// windows. Presets whose centre or width is no number, or whose width is below 1, are
        /// left out.
        /// </summary>
        static void set_windows(DicomSeries* self, SortedList<uint, string> tags)
        {
            self->windows = null;
            self->window_count = 0;
            double? bits = number(tags, 0x00280101, 0) ?? number(tags, 0x00280100, 0);
            if (bits == null || bits < 1 || bits > 32)
                return;

            var presets = new List<KeyValuePair<double, double>>();
            bool signed = number(tags, 0x00280103, 0) == 1;
            double low = signed ? -Math.Pow(2, bits.Value - 1) : 0;
            double high = signed ? Math.Pow(2, bits.Value - 1) - 1 : Math.Pow(2, bits.Value) - 1;
            double slope = number(tags, 0x00281053, 0) ?? 1, intercept = number(tags, 0x00281052, 0) ?? 0;
            low = low * slope + intercept;
            high = high * slope + intercept;
            double full_width = Math.Abs(high - low) + 1;
            presets.Add(new KeyValuePair<double, double>(Math.Min(low, high) + full_width / 2, full_width));
            var explanations = new List<string> { "Full range" };

            for (int i = 0; ; i++) {
                double? center = number(tags, 0x00281050, i), width = number(tags, 0x00281051, i);
                if (center == null || width == null)
                    break;
                if (width >= 1) {
                    presets.Add(new KeyValuePair<double, double>(center.Value, width.Value));
                    explanations.Add(value(tags, 0x00281055, i) ?? "");
                }
            }

            self->windows = (DicomWindowPreset*)Module1.@new((ulong)(presets.Count * sizeof(DicomWindowPreset)));
            self->window_count = presets.Count;
            for (int i = 0; i < presets.Count; i++) {
                self->windows[i].center = presets[i].Key;
                self->windows[i].width = presets[i].Value;
                self->windows[i].explanation = DicomBase.new_string(explanations[i]);
            }
        }

        /// <summary>The index-th of the '\'-separated values of tag, null when there are fewer.</summary>
        static string value(SortedList<uint, string> tags, uint tag, int index)
        {
            string text;
            if (!tags.TryGetValue(tag, out text))
                return null;
            string[] values = text.Split('\\');
            return index < values.Length ? values[index].Trim() : null;
        }

        static double? number(SortedList<uint, string> tags, uint tag, int index)
        {
            double result;
            string text = value(tags, tag, index);
            return text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : null;
        }
    }

    /// <summary>One study: its study-level elements and its series.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct DicomStudy
    {
        internal DicomBase @base;
        /// <summary>List&lt;IntPtr&gt; of DicomSeries*.</summary>
        internal GCHandle series;

        internal static readonly uint[] LevelTags = {
            0x00080020, 0x00080030, 0x00080050, 0x00080090, 0x00081030, 0x0020000D, 0x00200010 };

        internal static DicomStudy* create(SortedList<uint, string> first_image_tags)
        {
            var self = (DicomStudy*)Module1.@new((ulong)sizeof(DicomStudy));
            DicomNode.construct(&self->@base, first_image_tags, LevelTags);
            self->series = GCHandle.Alloc(new List<IntPtr>());
            return self;
        }

        internal static void destroy(DicomStudy* self)
        {
            foreach (IntPtr series in DicomNode.children(self->series))
                DicomSeries.destroy((DicomSeries*)series);
            self->series.Free();
            DicomBase.destruct(&self->@base);
            Module1.delete(self, (ulong)sizeof(DicomStudy));
        }

        internal static char* get_study_instance_uid(DicomStudy* self)
        {
            return DicomBase.find_tag((DicomBase*)self, 0x0020, 0x000D);
        }

        internal static int get_series_count(DicomStudy* self)
        {
            return DicomNode.children(self->series).Count;
        }

        internal static DicomSeries* get_series(DicomStudy* self, int index)
        {
            return (DicomSeries*)DicomNode.children(self->series)[index];
        }
    }

    /// <summary>One patient: the patient group (0010) of its first file, and its studies.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct DicomPatient
    {
        internal DicomBase @base;
        /// <summary>List&lt;IntPtr&gt; of DicomStudy*.</summary>
        internal GCHandle studies;

        internal static DicomPatient* create(SortedList<uint, string> first_image_tags)
        {
            var self = (DicomPatient*)Module1.@new((ulong)sizeof(DicomPatient));
            DicomBase.construct(&self->@base);
            foreach (var tag in first_image_tags)
                if (tag.Key >> 16 == 0x0010)
                    DicomBase.set_tag(&self->@base, tag.Key, tag.Value);
            self->studies = GCHandle.Alloc(new List<IntPtr>());
            return self;
        }

        internal static void destroy(DicomPatient* self)
        {
            foreach (IntPtr study in DicomNode.children(self->studies))
                DicomStudy.destroy((DicomStudy*)study);
            self->studies.Free();
            DicomBase.destruct(&self->@base);
            Module1.delete(self, (ulong)sizeof(DicomPatient));
        }

        internal static char* get_patient_name(DicomPatient* self)
        {
            return DicomBase.find_tag((DicomBase*)self, 0x0010, 0x0010);
        }

        internal static int get_study_count(DicomPatient* self)
        {
            return DicomNode.children(self->studies).Count;
        }

        internal static DicomStudy* get_study(DicomPatient* self, int index)
        {
            return (DicomStudy*)DicomNode.children(self->studies)[index];
        }
    }

    /// <summary>What the node structs share: their child lists and their level's elements.</summary>
    internal static unsafe class DicomNode
    {
        internal static List<IntPtr> children(GCHandle list)
        {
            return (List<IntPtr>)list.Target;
        }

        internal static void construct(DicomBase* self, SortedList<uint, string> tags, uint[] level_tags)
        {
            DicomBase.construct(self);
            foreach (uint tag in level_tags) {
                string value;
                if (tags.TryGetValue(tag, out value))
                    DicomBase.set_tag(self, tag, value);
            }
        }
    }
}
