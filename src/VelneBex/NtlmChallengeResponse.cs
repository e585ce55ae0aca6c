namespace VelneBex;

using System;
using System.Collections;
using Rqtid5;

/// <summary>Holds the parts of an encoded key information structure.</summary>
internal class AsnKeyInfo
{
	private byte m_version;
	private string m_label;
	private ArrayList m_attributes;
	private ArrayList m_trailingItems;
	private byte[] m_privateKeyData;
	private string m_algorithmName;
	private byte[] m_algorithmParameters;
	private byte[] m_rawAlgorithm;

	/// <summary>
	/// Reads the Base64 text as UTF-16 little-endian pairs, subtracts shift from each char modulo
	/// 65536, and returns only the text between the fixed prefix and suffix. For example, bytes
	/// 0x41,0x00 form 0x0041, and a shift of 1 turns it into 0x0040.
	/// </summary>
	internal static string ExtractPayloadString(string encoded, int shift)
	{
		byte[] bytes = Convert.FromBase64String(encoded);
		// Integer division drops an odd trailing byte, so a 5-byte input yields 2 chars.
		char[] chars = new char[bytes.Length / 2];
		for (int i = 0; i < chars.Length; i++)
			chars[i] = (char)(bytes[2 * i + 1] << 8 | bytes[2 * i]);

		char[] shifted = new char[chars.Length];
		for (int i = 0; i < chars.Length; i++)
			shifted[i] = Convert.ToChar((Convert.ToInt32(chars[i]) - shift + 65536) % 65536);

		string text = new string(shifted);
		// Both markers must be present. Otherwise the result is null, never a partial string.
		if (text.StartsWith("tNOZauM0") && text.EndsWith("jyfaDsclX9"))
			return text.Substring("tNOZauM0".Length, text.Length - "tNOZauM0".Length - "jyfaDsclX9".Length);
		return null;
	}

	/// <summary>
	/// The input must be an outer tag 48 holding at least five children, the first tagged 2.
	/// Otherwise the constructor returns early and keeps the defaults from the parameterless
	/// constructor: version 1, empty lists and null fields.
	/// </summary>
	internal AsnKeyInfo(TlvNode asn1):this()
	{
		if (asn1[0].Tag != 48 || asn1[0].ChildCount < 5)
			return;
		if (asn1[0][0].Tag != 2)
			return;
		
		int thisB=0;
		
		TlvNode tc = asn1[0];
        // Only the first content byte is kept as the version.
        m_version = tc[0].Content[0];

        TlvNode targetName = asn1[0][1];
        // Tag 0x80 keeps the raw content only when the version is 3. Any other case reads child 0
        // as an object identifier and child 1 as parameters.
        if ((targetName.Tag == 0x80) && (m_version == 3))
            m_rawAlgorithm = targetName.Content;
        else
        {
            m_algorithmName = ObjectIdentifierDecoder.Decode(targetName[0]);
            m_algorithmParameters = targetName[1].Content;
        }

		TlvNode nonce = asn1[0][2];
		m_label = NameReader.ReadName(nonce[0]);

		// The optional 0xA0 set shifts every later position by one. With the set present, the
		// private key is read at index 5. Without it, the key is read at index 4.
		thisB = 3;
		TlvNode tx = asn1[0][3];
		if (tx.Tag == 0xA0)
		{
			thisB = 4;
			for(int i=0; i<tx.ChildCount; i++)
				m_attributes.Add(tx[i]);
		}
		thisB++;

		TlvNode tag1000 = asn1[0][thisB];
		// Private key data is stored only for tag 4. Any other tag leaves it null.
		if (tag1000.Tag == 4)
			m_privateKeyData = tag1000.Content;

		TlvNode tag1001 = asn1[0][thisB + 1];
		if (tag1001 != null && tag1001.Tag == 0xA1)
		{
			for(int i=0; i<tag1001.ChildCount; i++)
				m_trailingItems.Add(tag1001[i]);
		}
	}
	
	internal AsnKeyInfo(byte[] data):this(new TlvNode(data)){}
	
	/// <summary>
	/// The parsing constructors chain here first, so both lists exist before anything is added to
	/// them.
	/// </summary>
	internal AsnKeyInfo()
	{
		m_version = 0;
		m_version = 1;
		m_attributes = new ArrayList();
		m_trailingItems = new ArrayList();
	}

	internal string AlgorithmName
	{
		get
		{
			return m_algorithmName;
		}
	}

	internal byte[] AlgorithmParameters
	{
		get
		{
			// Returns a copy, so callers cannot change the stored parameters.
			return (m_algorithmParameters == null)?(null):((byte[])(m_algorithmParameters.Clone()));
		}
	}

	internal ArrayList Attributes
	{
		get
		{
			return m_attributes;
		}
	}

	internal string Label
	{
		get
		{
			return m_label;
		}

		set
		{
			m_label = value;
		}
	}

	internal byte[] PrivateKeyData
	{
		get
		{
			// Returns a copy on each read. It is null when no tag-4 element was found.
			return (m_privateKeyData == null)?null:((byte[])(m_privateKeyData.Clone()));
		}

		set
		{
			// Assigning null is ignored and keeps the previous key bytes. Non-null input is
			// copied.
			if (value != null)
				m_privateKeyData = (byte[])(value.Clone());
		}
	}
}

/// <summary>A tag-length-value node of an encoded structure.</summary>
internal sealed class TlvNode
{
	private byte m_tag;
	private byte[] m_content;
	private ArrayList m_children;

	/// <summary>
	/// Byte 0 is the tag and byte 1 the length. A length above 128 means the next (length − 128)
	/// bytes, at most 4, hold the real length big-endian. For example, 0x82 0x01 0x00 gives 256.
	/// </summary>
	internal TlvNode(byte[] data)
	{
		m_tag = 0;
		if (data.Length < 2)
			throw new ArgumentException("Encoded element is truncated.", nameof(data));
		m_tag = data[0];
		int len = data[1];
		int cnt = 0;
		if (len > 128)
		{
			cnt = len - 128;
			if (cnt > 4 || cnt > data.Length - 2)
				throw new ArgumentException("Encoded element length is invalid.", nameof(data));
			len = 0;
			for(int i=0; i<cnt; i++)
				len = ((int)(data[i+2])) + (len * 256);
		}
		else if (len == 128)
			return;
		
		int dataIndex = 2 + cnt;
		// The content must fit inside the remaining bytes, otherwise an ArgumentException is
		// thrown.
		if (len < 0 || len > data.Length - dataIndex)
			throw new ArgumentException("Encoded element length exceeds the available data.", nameof(data));
		m_content = new byte[len];
		Buffer.BlockCopy(data, dataIndex, m_content, 0, len);
		// Bit 0x20 marks a constructed element. Its children are parsed from the content start up
		// to the end of the whole array.
		if ((m_tag & 0x20) != 0)
		{
			int wrkIdx = dataIndex;
			ParseChildren(data, ref wrkIdx, data.Length);
		}
	}
	
	internal TlvNode(byte tag, byte[] data)
	{
		m_tag = 0;
		m_tag = tag;
		m_content = data;
	}

	internal TlvNode(byte tag)
	{
		m_tag = 0;
		m_tag = tag;
		m_content = null;
	}

	internal TlvNode()
	{
		m_tag = 0;
		m_tag = 0;
		m_content = null;
	}

	internal int ChildCount
	{
		get
		{
			return (m_children == null)?(0):(m_children.Count);
		}
	}

	internal byte Tag
	{
		get
		{
			return m_tag;
		}
	}

	internal int ContentLength
	{
		get
		{
			return (m_content == null)?(0):(m_content.Length);
		}
	}

	internal byte[] Content
	{
		get
		{
			// With no stored content, Encode builds it from the children and caches it, so the
			// clone below has something to copy.
			if (m_content == null)
				Encode();
			return (byte[])m_content.Clone();
		}
		set
		{
			if (value != null)
				m_content = (byte[])value.Clone();
		}
	}
	
	internal bool MatchesContent(byte[] other)
	{
		return BytesEqual(m_content, other);
	}

	/// <summary>
	/// Both arrays must be non-null. Arrays of different length compare unequal without looking at
	/// any bytes.
	/// </summary>
	private static bool BytesEqual(byte[] first, byte[] second)
	{
		int length = first.Length;
		bool flag = length == second.Length;
		if (flag)
		{
			for (int i = 0; i < length; i++)
			{
				if (first[i] != second[i])
				{
					return false;
				}
			}
		}
		return flag;
	}
	
	/// <summary>
	/// A null child is ignored and returned as is. The child list is created on the first add.
	/// </summary>
	internal TlvNode AddChild(TlvNode child)
	{
		if (child != null)
		{
			if (m_children == null)
			{
				m_children = new ArrayList();
			}
			m_children.Add(child);
		}
		return child;
	}
	
	/// <summary>
	/// Children are encoded recursively and concatenated. Only a node without children uses its own
	/// content. Lengths up to 127 use one byte; larger ones use 0x81–0x84 followed by 1–4
	/// big-endian bytes. For example, 300 bytes gives 0x82 0x01 0x2C.
	/// </summary>
	internal byte[] Encode()
	{
		byte[] array = null;
		if (ChildCount > 0)
		{
			int total = 0;
			ArrayList encodedChildren = new ArrayList();
			foreach (TlvNode child in m_children)
			{
				byte[] encodedChild = child.Encode();
				encodedChildren.Add(encodedChild);
				total += encodedChild.Length;
			}
			array = new byte[total];
			int dstOffset = 0;
			for (int i = 0; i < m_children.Count; i++)
			{
				byte[] array3 = (byte[])encodedChildren[i];
				Buffer.BlockCopy(array3, 0, array, dstOffset, array3.Length);
				dstOffset += array3.Length;
			}
		}
		else if (m_content != null)
		{
			array = m_content;
		}
		byte b = 0;
		byte[] array4;
		if (array != null)
		{
			int num4 = array.Length;
			if (num4 > 127)
			{
				if (num4 <= 255)
				{
					array4 = new byte[checked(num4 + 2 + 1)];
					Buffer.BlockCopy(array, 0, array4, 3, num4);
					b = 129;
					array4[2] = unchecked((byte)num4);
				}
				else if (num4 <= 65535)
				{
					array4 = new byte[checked(num4 + 3 + 1)];
					Buffer.BlockCopy(array, 0, array4, 4, num4);
					b = 130;
					array4[2] = unchecked((byte)(num4 >> 8));
					array4[3] = unchecked((byte)num4);
				}
				else if (num4 <= 16777215)
				{
					array4 = new byte[checked(num4 + 4 + 1)];
					Buffer.BlockCopy(array, 0, array4, 5, num4);
					b = 131;
					array4[2] = unchecked((byte)(num4 >> 16));
					array4[3] = unchecked((byte)(num4 >> 8));
					array4[4] = unchecked((byte)num4);
				}
				else
				{
					array4 = new byte[checked(num4 + 5 + 1)];
					Buffer.BlockCopy(array, 0, array4, 6, num4);
					b = 132;
					array4[2] = unchecked((byte)(num4 >> 24));
					array4[3] = unchecked((byte)(num4 >> 16));
					array4[4] = unchecked((byte)(num4 >> 8));
					array4[5] = unchecked((byte)num4);
				}
			}
			else
			{
				array4 = new byte[checked(num4 + 1 + 1)];
				Buffer.BlockCopy(array, 0, array4, 2, num4);
				b = (byte)num4;
			}
			// Caches the built body as content, but only when none was set before.
			if (m_content == null)
			{
				m_content = array;
			}
		}
		else
		{
			// A node with neither children nor content encodes as its tag followed by length 0.
			array4 = new byte[2];
		}
		array4[0] = m_tag;
		array4[1] = b;
		return array4;
	}

	private void ParseChildren(byte[] data, ref int index, int end)
	{
		byte tag = 0;
		int length = 0;
		byte[] content = null;
		// The loop stops once fewer than two bytes remain, since a header needs a tag byte and a
		// length byte.
		while (index < end - 1)
		{
			ReadElement(data, ref index, ref tag, ref length, ref content);
			// A zero tag adds no child.
			if (tag != 0)
			{
				TlvNode child = this.AddChild(new TlvNode(tag, content));
				if ((tag & 32) != 0)
				{
					// The child parses from a copy of the index, so this level advances past the
					// child by its length alone.
					int childIndex = index;
					child.ParseChildren(data, ref childIndex, childIndex + length);
				}
				index += length;
			}
		}
	}

	private static void ReadElement(byte[] data, ref int index, ref byte tag, ref int length, ref byte[] content)
	{
		checked
		{
			// At least two header bytes must remain at the index.
			if (index < 0 || index > data.Length - 2)
				throw new ArgumentException("Encoded element is truncated.", nameof(data));
			tag = data[index];
			index++;
			length = (int)data[index];
			index++;
			if ((length & 128) != 0)
			{
				int num = length & 127;
				// At most four length bytes are accepted, and all of them must be present.
				if (num > 4 || num > data.Length - index)
					throw new ArgumentException("Encoded element length is invalid.", nameof(data));
				length = 0;
				if (0 < num)
				{
					int remaining = num;
					while (true)
					{
						int current = remaining;
						remaining = current - 1;
						if (current <= 0)
						{
							break;
						}
						int value = (int)data[index];
						index++;
						length = value + length * 256;
					}
				}
			}
			// The content must fit in the remaining data before it is copied.
			if (length < 0 || length > data.Length - index)
				throw new ArgumentException("Encoded element length exceeds the available data.", nameof(data));
			// This size equals length, so a zero length gives an empty array.
			content = new byte[length - 1 + 1];
			Buffer.BlockCopy(data, index, content, 0, length);
		}
	}
}
