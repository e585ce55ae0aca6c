using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace MelsaRenDicom
{
    /// <summary>
    /// Reads the data set of a DICOM Part-10 file: the 128-byte preamble, "DICM", the group 0002
    /// meta header in explicit VR little endian, then the data set in the transfer syntax the meta
    /// header names (explicit or implicit VR little endian). Values become strings: text as it
    /// stands (trimmed), binary numbers joined with '\'. Sequences, bulk binary values and
    /// everything from the pixel data on are skipped without being read.
    /// </summary>
    internal sealed class DicomFileReader
    {
        const uint UndefinedLength = 0xFFFFFFFF;
        const uint PixelData = 0x7FE00010;
        const string ImplicitVRLittleEndian = "1.2.840.10008.1.2";
        const string ExplicitVRBigEndian = "1.2.840.10008.1.2.2";
        const string DeflatedExplicitVRLittleEndian = "1.2.840.10008.1.2.1.99";
        /// <summary>An unknown implicit VR value longer than this is not looked at.</summary>
        const uint MaxUnknownTextLength = 1024;

        readonly Stream stream;
        readonly BinaryReader reader;
        Encoding text_encoding = Encoding.GetEncoding(28591);

        /// <summary>Elements of the meta header and the data set, by (group &lt;&lt; 16 | element).</summary>
        internal readonly SortedList<uint, string> Tags = new SortedList<uint, string>();
        /// <summary>Whether the data set holds pixel data (otherwise it is no image).</summary>
        internal bool HasPixelData;

        DicomFileReader(Stream stream)
        {
            this.stream = stream;
            reader = new BinaryReader(stream);
        }

        /// <summary>
        /// Reads one file. Throws InvalidDataException (not a Part-10 file, or a broken one),
        /// NotSupportedException (a transfer syntax other than little endian uncompressed data
        /// sets) or an IOException.
        /// </summary>
        internal static DicomFileReader Read(string path)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read)) {
                var file = new DicomFileReader(stream);
                file.ReadFile();
                return file;
            }
        }

        void ReadFile()
        {
            if (stream.Length < 132)
                throw new InvalidDataException("no DICOM Part-10 file (shorter than preamble and marker)");
            stream.Position = 128;
            if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "DICM")
                throw new InvalidDataException("no DICOM Part-10 file (no DICM marker)");

            ReadDataSet(Tags, true, 0x0002);

            string syntax;
            if (!Tags.TryGetValue(0x00020010, out syntax))
                throw new InvalidDataException("the meta header names no transfer syntax");
            if (syntax == ExplicitVRBigEndian || syntax == DeflatedExplicitVRLittleEndian)
                throw new NotSupportedException("unsupported transfer syntax " + syntax);

            // Every other transfer syntax (the compressed ones included) encodes the data set in
            // explicit VR little endian; only the pixel data differ, and they are not read.
            ReadDataSet(Tags, syntax != ImplicitVRLittleEndian, -1);
        }

        /// <summary>
        /// Reads elements up to the end of the stream. With tags null the elements are only
        /// skipped, and an item delimitation ends the (nested) data set. only_group >= 0 stops in
        /// front of the first element of another group.
        /// </summary>
        void ReadDataSet(SortedList<uint, string> tags, bool explicit_vr, int only_group)
        {
            while (stream.Position < stream.Length) {
                long start = stream.Position;
                ushort group = reader.ReadUInt16();
                ushort element = reader.ReadUInt16();
                uint tag = (uint)group << 16 | element;

                if (only_group >= 0 && group != only_group) {
                    stream.Position = start;
                    return;
                }
                if (group == 0xFFFE) {
                    reader.ReadUInt32();
                    if (element == 0xE00D && tags == null)
                        return;
                    throw new InvalidDataException("item tag outside a sequence at offset " + start);
                }

                string vr;
                uint length = ReadHeader(tag, explicit_vr, out vr);

                if (tags != null && (tag == PixelData || tag == 0x7FE00008 || tag == 0x7FE00009)) {
                    HasPixelData = true;
                    return;
                }
                if (length == UndefinedLength) {
                    // A sequence, or UN holding one (whose content is implicit VR), or
                    // encapsulated pixel data in a nested item.
                    SkipItems(explicit_vr && vr != "UN");
                    continue;
                }
                if (tags == null || !IsReadable(vr, length)) {
                    Skip(length);
                    continue;
                }

                CheckRemaining(length);
                string value = Decode(vr, reader.ReadBytes((int)length));
                if (value == null)
                    continue;
                tags[tag] = value;
                if (tag == 0x00080005)
                    text_encoding = CharacterSet(value);
            }
        }

        /// <summary>Reads VR and length after the tag; vr is null for an unknown implicit VR.</summary>
        uint ReadHeader(uint tag, bool explicit_vr, out string vr)
        {
            if (!explicit_vr) {
                vr = DicomDictionary.vr(tag);
                return reader.ReadUInt32();
            }
            byte[] code = reader.ReadBytes(2);
            if (code.Length < 2 || code[0] < 'A' || code[0] > 'Z' || code[1] < 'A' || code[1] > 'Z')
                throw new InvalidDataException(string.Format("no VR at element ({0:X4},{1:X4})", tag >> 16, tag & 0xFFFF));
            vr = Encoding.ASCII.GetString(code);
            switch (vr) {
            case "OB": case "OD": case "OF": case "OL": case "OV": case "OW": case "SQ":
            case "SV": case "UC": case "UN": case "UR": case "UT": case "UV":
                reader.ReadUInt16();
                return reader.ReadUInt32();
            default:
                return reader.ReadUInt16();
            }
        }

        /// <summary>Skips the items of an undefined-length value up to its sequence delimitation.</summary>
        void SkipItems(bool explicit_vr)
        {
            for (;;) {
                ushort group = reader.ReadUInt16();
                ushort element = reader.ReadUInt16();
                uint length = reader.ReadUInt32();
                if (group != 0xFFFE || (element != 0xE000 && element != 0xE0DD))
                    throw new InvalidDataException("broken sequence at offset " + (stream.Position - 8));
                if (element == 0xE0DD)
                    return;
                if (length == UndefinedLength)
                    ReadDataSet(null, explicit_vr, -1);
                else
                    Skip(length);
            }
        }

        void Skip(uint length)
        {
            CheckRemaining(length);
            stream.Position += length;
        }

        void CheckRemaining(uint length)
        {
            if (stream.Position + length > stream.Length)
                throw new EndOfStreamException("the file ends inside a value");
        }

        static bool IsReadable(string vr, uint length)
        {
            switch (vr) {
            case null:
                return length <= MaxUnknownTextLength;
            case "OB": case "OD": case "OF": case "OL": case "OV": case "OW": case "SQ": case "UN":
                return false;
            default:
                return true;
            }
        }

        string Decode(string vr, byte[] bytes)
        {
            switch (vr) {
            case "US": return Numbers(bytes, 2, i => BitConverter.ToUInt16(bytes, i).ToString(CultureInfo.InvariantCulture));
            case "SS": return Numbers(bytes, 2, i => BitConverter.ToInt16(bytes, i).ToString(CultureInfo.InvariantCulture));
            case "UL": return Numbers(bytes, 4, i => BitConverter.ToUInt32(bytes, i).ToString(CultureInfo.InvariantCulture));
            case "SL": return Numbers(bytes, 4, i => BitConverter.ToInt32(bytes, i).ToString(CultureInfo.InvariantCulture));
            case "UV": return Numbers(bytes, 8, i => BitConverter.ToUInt64(bytes, i).ToString(CultureInfo.InvariantCulture));
            case "SV": return Numbers(bytes, 8, i => BitConverter.ToInt64(bytes, i).ToString(CultureInfo.InvariantCulture));
            case "FL": return Numbers(bytes, 4, i => BitConverter.ToSingle(bytes, i).ToString("R", CultureInfo.InvariantCulture));
            case "FD": return Numbers(bytes, 8, i => BitConverter.ToDouble(bytes, i).ToString("R", CultureInfo.InvariantCulture));
            case "AT": return Numbers(bytes, 4, i => string.Format("({0:X4},{1:X4})", BitConverter.ToUInt16(bytes, i), BitConverter.ToUInt16(bytes, i + 2)));
            case null:
                // An element the dictionary does not know, in an implicit VR data set: kept when it
                // reads as text.
                foreach (byte b in bytes)
                    if (b < 0x20 && b != 0 && b != '\t' && b != '\r' && b != '\n' && b != 0x1B)
                        return null;
                break;
            }
            // UI values are padded with NUL, the other text with blanks; LT, ST and UT keep their
            // leading blanks.
            string text = (vr == "UI" ? Encoding.ASCII : text_encoding).GetString(bytes).TrimEnd(' ', '\0');
            return vr == "LT" || vr == "ST" || vr == "UT" ? text : text.TrimStart(' ');
        }

        static string Numbers(byte[] bytes, int size, Func<int, string> at)
        {
            var values = new string[bytes.Length / size];
            for (int i = 0; i < values.Length; i++)
                values[i] = at(i * size);
            return string.Join("\\", values);
        }

        /// <summary>
        /// Specific Character Set (0008,0005): ISO_IR 192 is UTF-8; the default repertoire and
        /// everything else is read as ISO 8859-1, a superset of the default.
        /// </summary>
        static Encoding CharacterSet(string value)
        {
            return value.Contains("ISO_IR 192") ? Encoding.UTF8 : Encoding.GetEncoding(28591);
        }
    }
}
