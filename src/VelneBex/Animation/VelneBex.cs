/*
 * Holds two unrelated pieces: an animation track that copies matrix keyframes onto a viewer
 * object, and a small BER/DER reader and writer that parses a PKCS#7-style SignerInfo. Asn1Node
 * turns raw bytes into a tree of tag/length/value nodes, descending into constructed tags, and can
 * encode a tree back to bytes. SignerInfo reads fields out of that tree by position. DecodeString
 * is a standalone helper that turns an encoded string back into text, or returns null if it fails
 * its marker check.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace VelneBex.Animation
{
    public class ViewerFrame : Frame
    {
        public override bool PremultiplyViewMatrix(Matrix4 viewMatToPremultiply)
        {
            Matrix4 matrix = viewMatToPremultiply;
            Matrix4 rhs = this.viewMatrix;
            // Matrix products are not commutative, so the incoming matrix goes on the left;
            // swapping the operands would apply the new transform after the stored view instead of
            // before it.
            Matrix4 matrix2 = matrix * rhs;
            this.viewMatrix = matrix2;
            // The result is true on every call.
            return true;
        }

        private Matrix4 viewMatrix;

        private double zoom;
    }

    public class ViewerObjectMatrixTrack : Track
    {
        /// <summary>
        /// The viewer object reference is shared, not duplicated, so the original and its clone
        /// both drive the same object.
        /// </summary>
        public ViewerObjectMatrixTrack(ViewerObjectMatrixTrack clone) : base(clone)
        {
            this._viewerObject = clone._viewerObject;
        }

        public ViewerObjectMatrixTrack(ViewerObject viewerObject)
        {
            this._viewerObject = viewerObject;
        }

        public override Track Clone()
        {
            return new ViewerObjectMatrixTrack(this);
        }

        /// <summary>
        /// Looks up the frame for the given time, with looping if asked, and writes its matrix to
        /// the viewer object's world matrix. The frame is cast to MatrixFrame, so this track
        /// expects only matrix frames. The render event is raised even when no viewer object is
        /// attached.
        /// </summary>
        public override void RenderFrame(int time, [MarshalAs(UnmanagedType.U1)] bool loop, int loopTime)
        {
            Frame frame = base.FrameAt(time, loop, loopTime);
            ViewerObject viewerObject = this._viewerObject;
            if (viewerObject != null)
            {
                viewerObject.MatrixToWorld = ((MatrixFrame)frame).matrix;
            }
            base.raise_RenderFrameEvent(this, frame);
        }

        private void ReleaseViewerObject()
        {
            this._viewerObject = null;
        }

        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // When disposing, the return inside try still runs the finally, so base.Dispose(true)
            // runs and base.Dispose(false) is skipped. The base class is disposed exactly once on
            // either path.
            if (disposing)
            {
                try
                {
                    this._viewerObject = null;
                    return;
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            base.Dispose(false);
        }

        private ViewerObject _viewerObject;
    }
}

namespace VelneBex
{
    internal class SignerInfo
    {
        /// <summary>
        /// Convert.FromBase64String throws FormatException on input that is not valid base64.
        /// </summary>
        internal static string DecodeString(string encoded, int shift)
        {
            // Decode base64 + Caesar shift + verify prefix/suffix
            byte[] array = Convert.FromBase64String(encoded);
            // Bytes are paired low byte first into UTF-16 chars, so the bytes 0x41 0x00 become the
            // char 0x0041. An odd trailing byte is dropped because the length division rounds
            // down.
            char[] array2 = new char[array.Length / 2];
            int i = 0;
            if (0 < array2.Length)
            {
                int num = 0;
                do
                {
                    array2[i] = (char)((int)array[num + 1] << 8 | (int)array[num]);
                    i++;
                    num += 2;
                }
                while (i < array2.Length);
            }
            int num2 = array2.Length;
            char[] array3 = new char[num2];
            int num3 = 0;
            int num4 = -shift;

            if (0 < num2)
            {
                do
                {
                    // Subtracts the shift and wraps modulo 65536, so the result stays a valid
                    // char. For example, char 0x0001 with shift 3 gives (1 - 3 + 65536) % 65536 =
                    // 65534.
                    ushort value = Convert.ToChar((Convert.ToInt32(array2[num3]) + num4 + 65536) % 65536);
                    array3[num3] = (char)value;
                    num3++;
                }
                while (num3 < array2.Length);
            }

            string text = new string(array3);
            // The decoded text must start and end with fixed markers. Only the text between them
            // is returned. Anything that fails the check gives null.
            if (text.StartsWith("tNOZauM0") && text.EndsWith("jyfaDsclX9"))
            {
                int prefixLen = "tNOZauM0".Length;
                int total = text.Length;
                int suffixLen = "jyfaDsclX9".Length;
                int length = total - prefixLen - suffixLen;
                int startIndex = "tNOZauM0".Length;
                return text.Substring(startIndex, length);
            }
            return null;
        }

        /// <summary>
        /// Fields are read by position in the order version, issuer-and-serial or key identifier,
        /// digest algorithm, optional [0] attributes, signature algorithm, signature, and optional
        /// [1] attributes. If the outer element is not a SEQUENCE (tag 48) with at least five
        /// children, or its first child is not an INTEGER (tag 2), parsing stops. The object then
        /// keeps the defaults set by the parameterless constructor.
        /// </summary>
        internal SignerInfo(Asn1Node asn1) : this()
        {
            if (asn1[0].Tag != 48 || asn1[0].Count < 5)
            {
                GC.KeepAlive(this);
                return;
            }
            if (asn1[0][0].Tag != 2)
            {
                GC.KeepAlive(this);
                return;
            }
            
            Asn1Node ntlv = asn1[0];
            // Only the first content byte of the version INTEGER is kept.
            this.version = ntlv[0].Value[0];
            Asn1Node child = ntlv[1];
            // Tag 128 is the primitive context tag [0]. It is read as a subject key identifier
            // only when the version is 3. Any other case expects a node with issuer name and
            // serial number children.
            if (child.Tag == 128 && this.version == 3)
            {
                this.subjectKeyIdentifier = child.Value;
            }
            else
            {
                this.issuer = Asn1Helpers.DistinguishedName.ToText(child[0]);
                this.serial = child[1].Value;
            }
            Asn1Node ntlv2 = asn1[0][2];
            this.hashAlgorithm = Asn1Helpers.Asn1Convert.ToOid(ntlv2[0]);
            // The index moves past the authenticated attributes only when they are present, then
            // always moves past the signature algorithm. Without attributes the signature is child
            // 4 and the optional unsigned set is child 5. With attributes they are children 5 and
            // 6.
            int num = 3;
            Asn1Node ntlv3 = asn1[0][num];
            // Tag 160 is the constructed context tag [0], which holds the authenticated
            // attributes.
            if (ntlv3.Tag == 160)
            {
                num++;
                for (int i = 0; i < ntlv3.Count; i++)
                {
                    this.authenticatedAttributes.Add(ntlv3[i]);
                }
            }
            num++;
            Asn1Node ntlv4 = asn1[0][num++];
            // The signature is taken only from an OCTET STRING (tag 4). Otherwise it stays null.
            if (ntlv4.Tag == 4)
            {
                this.signature = ntlv4.Value;
            }
            Asn1Node ntlv5 = asn1[0][num];
            // Tag 161 is the constructed context tag [1], which holds the unauthenticated
            // attributes. The null test covers the case where the indexer yields null for a
            // missing trailing child.
            if (ntlv5 != null && ntlv5.Tag == 161)
            {
                for (int j = 0; j < ntlv5.Count; j++)
                {
                    this.unauthenticatedAttributes.Add(ntlv5[j]);
                }
            }
            GC.KeepAlive(this);
        }

        internal SignerInfo(byte[] data) : this(new Asn1Node(data))
        {
        }

        /// <summary>
        /// Version defaults to 1 and both attribute lists start empty, so a SignerInfo that parsing
        /// abandons early still has usable lists.
        /// </summary>
        internal SignerInfo()
        {
            this.version = 0;
            this.version = 1;
            this.authenticatedAttributes = new ArrayList();
            this.unauthenticatedAttributes = new ArrayList();
        }

        internal string IssuerName
        {
            get { return this.issuer; }
        }

        /// <summary>
        /// Returns a copy so callers cannot change the stored serial. It returns null when no
        /// serial was parsed.
        /// </summary>
        internal byte[] SerialNumber
        {
            get
            {
                byte[] array = this.serial;
                byte[] result;
                if (array == null)
                {
                    result = null;
                }
                else
                {
                    byte[] array2 = (byte[])array.Clone();
                    GC.KeepAlive(this);
                    result = array2;
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so changes made by callers are seen by this
        /// object.
        /// </summary>
        internal ArrayList AuthenticatedAttributes
        {
            get { return this.authenticatedAttributes; }
        }

        internal string HashName
        {
            get { return this.hashAlgorithm; }
            set { this.hashAlgorithm = value; }
        }

        internal byte[] Signature
        {
            get
            {
                byte[] array = this.signature;
                byte[] result;
                if (array == null)
                {
                    result = null;
                }
                else
                {
                    byte[] array2 = (byte[])array.Clone();
                    GC.KeepAlive(this);
                    result = array2;
                }
                return result;
            }
            // A null value is ignored and the old signature is kept. Other values are copied
            // before they are stored.
            set
            {
                if (value != null)
                {
                    this.signature = (byte[])value.Clone();
                }
                GC.KeepAlive(this);
            }
        }

        private byte version;

        private string hashAlgorithm;

        private ArrayList authenticatedAttributes;

        private ArrayList unauthenticatedAttributes;

        private byte[] signature;

        private string issuer;

        private byte[] serial;

        private byte[] subjectKeyIdentifier;
    }

    internal sealed partial class Asn1Node
    {
        /// <summary>
        /// The first byte is the tag and the second the length. A length byte above 128 is long
        /// form, whose low bits give the count of big-endian length bytes that follow. For example,
        /// 0x82 0x01 0x00 gives count 2 and length 0x01 * 256 + 0x00 = 256. A length byte of
        /// exactly 128 means indefinite length, and the node is left with no payload or children.
        /// </summary>
        internal Asn1Node(byte[] data)
        {
            this.tag = 0;
            this.tag = data[0];
            byte[] array = data;
            int num = 1;
            int i = (int)array[num];
            int num2 = 0;
            if (i > 128)
            {
                num2 = i - 128;
                if (num2 > 4 || num2 > data.Length - 2)
                {
                    throw new ArgumentException("Invalid ASN.1 length encoding.", "data");
                }
                i = 0;
                int num3 = 0;
                if (0 < num2)
                {
                    do
                    {
                        i = (int)data[num3 + 2] + i * 256;
                        num3++;
                    }
                    while (num3 < num2);
                }
            }
            else if (i == 128)
            {
                return;
            }
            // Four length bytes can overflow int into a negative value, which the i < 0 test
            // rejects. The upper bound stops the copy from reading past the end of data.
            if (i < 0 || i > data.Length - (num2 + 2))
            {
                throw new ArgumentException("Invalid ASN.1 length.", "data");
            }
            byte[] array2 = new byte[i];
            this.payload = array2;
            int num4 = num2 + 2;
            Buffer.BlockCopy(data, num4, array2, 0, i);
            // Bit 0x20 marks a constructed encoding, whose content is parsed again as a list of
            // child nodes starting just after the header.
            if ((this.tag & 32) != 0)
            {
                int num5 = num4;
                this.Decode(data, ref num5, data.Length);
            }
        }

        /// <summary>
        /// Stores the given array reference without copying it. Decode passes a freshly allocated
        /// content array.
        /// </summary>
        internal Asn1Node(byte tag, byte[] data)
        {
            this.tag = 0;
            this.tag = tag;
            this.payload = data;
        }

        internal Asn1Node(byte tag)
        {
            this.tag = 0;
            this.tag = tag;
            this.payload = null;
        }

        internal Asn1Node()
        {
            this.tag = 0;
            this.tag = 0;
            this.payload = null;
        }

        internal int Count
        {
            get
            {
                ArrayList arrayList = this.children;
                int result;
                if (arrayList == null)
                {
                    result = 0;
                }
                else
                {
                    int count = arrayList.Count;
                    GC.KeepAlive(this);
                    result = count;
                }
                return result;
            }
        }

        internal byte Tag
        {
            get { return this.tag; }
        }

        internal int Length
        {
            get
            {
                byte[] cys = this.payload;
                int result;
                if (cys != null)
                {
                    result = cys.Length;
                }
                else
                {
                    result = 0;
                }
                return result;
            }
        }

        /// <summary>
        /// When no payload is stored, GetBytes is called first because it caches the content built
        /// from the children. A copy is always returned.
        /// </summary>
        internal byte[] Value
        {
            get
            {
                if (this.payload == null)
                {
                    this.GetBytes();
                }
                byte[] array = (byte[])this.payload.Clone();
                GC.KeepAlive(this);
                return array;
            }
            set
            {
                // A null value is ignored and the existing payload is kept.
                if (value != null)
                {
                    this.payload = (byte[])value.Clone();
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Arrays with different lengths are unequal. Equal-length arrays are compared byte by
        /// byte, stopping at the first mismatch.
        /// </summary>
        private static bool CompareArray(byte[] first, byte[] second)
        {
            int num = first.Length;
            bool flag = num == second.Length;
            bool result;
            if (flag)
            {
                int i = 0;
                int num2 = num;
                if (0 < num2)
                {
                    do
                    {
                        if (first[i] != second[i])
                        {
                            return false;
                        }
                        i++;
                    }
                    while (i < num2);
                }
            }
            result = flag;
            return result;
        }

        internal bool CompareValue(byte[] other)
        {
            bool result = Asn1Node.CompareArray(this.payload, other);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Null nodes are ignored. The children list is created on first use, and the node is
        /// returned so callers can keep working with it.
        /// </summary>
        internal Asn1Node Add(Asn1Node node)
        {
            if (node != null)
            {
                bool flag = this.children == null;
                if (flag)
                {
                    this.children = new ArrayList();
                }
                this.children.Add(node);
            }
            GC.KeepAlive(this);
            return node;
        }

        /// <summary>
        /// Content is the concatenation of the children's own encodings, found by recursion, or the
        /// raw payload for a leaf. It is then prefixed with the tag and a DER length. Lengths up to
        /// 127 use one byte. Longer lengths use 0x81 to 0x84 followed by 1 to 4 big-endian bytes.
        /// For example, 300 bytes of content give 0x82 0x01 0x2C, 304 bytes in all.
        /// </summary>
        internal byte[] GetBytes()
        {
            byte[] array5;
            int num;
            byte[] array = null;
            if (this.Count > 0)
            {
                num = 0;
                ArrayList arrayList = new ArrayList();
                foreach (Asn1Node child in this.children)
                {
                    byte[] array2 = child.GetBytes();
                    arrayList.Add(array2);
                    num += array2.Length;
                }
                array = new byte[num];
                int num2 = 0;
                int i = 0;
                int count = this.children.Count;
                if (0 < count)
                {
                    do
                    {
                        byte[] array3 = (byte[])arrayList[i];
                        byte[] array4 = array3;
                        Buffer.BlockCopy(array4, 0, array, num2, array3.Length);
                        num2 += array3.Length;
                        i++;
                    }
                    while (i < this.children.Count);
                }
            } 
            else
            {
                byte[] cys = this.payload;
                if (cys != null)
                {
                    array = cys;
                }
            } 
  
            int num3 = 0;
            if (array != null)
            {
                num = array.Length;
                if (num > 127)
                {
                    byte[] array6;
                    if (num <= 255)
                    {
                        array6 = new byte[num + 3];
                        Buffer.BlockCopy(array, 0, array6, 3, num);
                        num3 = 129;
                        array6[2] = (byte)num;
                    }
                    else if (num <= 65535)
                    {
                        array6 = new byte[num + 4];
                        Buffer.BlockCopy(array, 0, array6, 4, num);
                        num3 = 130;
                        array6[2] = (byte)(num >> 8);
                        array6[3] = (byte)num;
                    }
                    else if (num <= 16777215)
                    {
                        array6 = new byte[num + 5];
                        Buffer.BlockCopy(array, 0, array6, 5, num);
                        num3 = 131;
                        array6[2] = (byte)(num >> 16);
                        array6[3] = (byte)(num >> 8);
                        array6[4] = (byte)num;
                    }
                    else
                    {
                        array6 = new byte[num + 6];
                        Buffer.BlockCopy(array, 0, array6, 6, num);
                        num3 = 132;
                        array6[2] = (byte)(num >> 24);
                        array6[3] = (byte)(num >> 16);
                        array6[4] = (byte)(num >> 8);
                        array6[5] = (byte)num;
                    }
                    array5 = array6;
                }
                else
                {
                    byte[] array7 = new byte[num + 2];
                    Buffer.BlockCopy(array, 0, array7, 2, num);
                    num3 = num;
                    array5 = array7;
                }
                // Side effect: a node built only from children caches its concatenated content as
                // payload on the first call. A payload that is already set is not replaced, even
                // if the children change later.
                bool flag = this.payload == null;
                if (flag)
                {
                    this.payload = array;
                }
            }
            else
            {
                // With neither children nor payload, the node encodes as just the tag and a zero
                // length.
                array5 = new byte[2];
            }
            array5[0] = this.tag;
            array5[1] = (byte)num3;
            return array5;
        }

        /// <summary>
        /// The loop needs at least two bytes left for a tag and a length. DecodeTlv leaves position
        /// at the start of the content, so after each element the content length is added here. A
        /// constructed child is decoded recursively over exactly its own content range.
        /// </summary>
        private void Decode(byte[] data, ref int position, int end)
        {
            bool flag = position < end - 1;
            if (flag)
            {
                byte b = default(byte);
                int num = default(int);
                byte[] array = null;
                do
                {
                    Asn1Node.DecodeTlv(data, ref position, ref b, ref num, ref array);
                    // A zero tag adds no node, and its content is not skipped.
                    bool flag2 = b != 0;
                    if (flag2)
                    {
                        Asn1Node ntlv = this.Add(new Asn1Node(b, array));
                        bool flag3 = (b & 32) != 0;
                        if (flag3)
                        {
                            int num2 = position;
                            ntlv.Decode(data, ref num2, num2 + num);
                        }
                        position += num;
                    }
                }
                while (position < end - 1);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Reads one tag and length using the same short and long forms as the byte-array
        /// constructor, and copies the content. The position is left at the first content byte
        /// rather than past the content, so the caller must advance it.
        /// </summary>
        private static void DecodeTlv(byte[] data, ref int position, ref byte tag, ref int length, ref byte[] content)
        {
            int num = position;
            byte b = data[num];
            position = num + 1;
            tag = b;
            int i = position;
            byte b2 = data[i];
            position = i + 1;
            length = (int)b2;
            bool flag = (b2 & 128) != 0;
            if (flag)
            {
                int num2 = (int)(b2 & 127);
                if (num2 > 4 || num2 > data.Length - position)
                {
                    throw new ArgumentException("Invalid ASN.1 length encoding.", "data");
                }
                length = 0;
                if (0 < num2)
                {
                    int num4 = num2;
                    do
                    {
                        int num5 = position;
                        int num6 = (int)data[num5] + length * 256;
                        position = num5 + 1;
                        length = num6;
                        num4--;
                    }
                    while (num4 != 0);
                }
            }
            // The negative check catches four-byte lengths that overflow int. The upper bound
            // keeps the copy inside data.
            if (length < 0 || length > data.Length - position)
            {
                throw new ArgumentException("Invalid ASN.1 length.", "data");
            }
            byte[] array = new byte[length];
            content = array;
            Buffer.BlockCopy(data, position, array, 0, length);
        }

        private byte tag;

        /// <summary>
        /// Holds the content bytes without tag or length. A node built only from children gets it
        /// lazily from GetBytes.
        /// </summary>
        private byte[] payload;

        private ArrayList children;
    }
}
