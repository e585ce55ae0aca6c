/*
 * Checks the embedded signature of a PE file. OpenFile opens the file read-only through
 * CreateFile, and PeReader parses the DOS and PE headers to find the certificate table, returns
 * the table's contents and digests the file while leaving out the checksum field, the certificate
 * directory entry and any trailing certificate or symbol data. VerifySignature takes a digest like
 * that as expectedDigest, checks it against the signed attributes, and then tries each candidate
 * signer. A signer must pass the optional subject, issuer and key filters and the RSA hash check;
 * a signer that passes has its chain judged by SignatureVerifier.
 */
using Microsoft.Win32.SafeHandles;
using Rqtid5;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace VelneBex
{
	internal static partial class SignatureChecker
	{
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, EntryPoint = "CreateFile", SetLastError = true)]
		[MethodImpl(MethodImplOptions.ForwardRef)]
		private static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, UIntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void VerifyFileThreadProc(object fileName)
		{
			VerifyFile((string)fileName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[return: MarshalAs(UnmanagedType.U1)]
		private static bool MatchesSigner(string issuer, byte[] serialNumber, SignerInfo signer)
		{
			if (issuer != signer.Issuer)
			{
				return false;
			}
			// The serial numbers are compared in reverse byte order: serialNumber[i] must equal
			// a[len-1-i], so {1,2,3} matches a signer serial of {3,2,1}. Two empty serials with
			// equal issuers match.
			byte[] a = signer.SerialNumber;
			int num = serialNumber.Length;
			if (num != a.Length)
			{
				return false;
			}
			int num2 = num;
			int num3 = 0;
			int num4 = num;
			if (num3 < num4)
			{
				while (true)
				{
					num2--;
					if (serialNumber[num3] == a[num2])
					{
						num3++;
						if (num3 >= num4)
						{
							break;
						}
						continue;
					}
					return false;
				}
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[return: MarshalAs(UnmanagedType.U1)]
		private static bool VerifySignature(SignatureBlob signatureBlob, byte[] expectedDigest, HashAlgorithm hashAlgorithm, List<SignerInfo> signers)
		{
			// Each expected value that comes back empty or whitespace turns off its filter in the
			// signer loop below.
			string expectedSubject = AsnKeyInfo.ExtractPayloadString("5AG+Ab8BygHRAeUBvQGgAbMBrQG0AbUBnAGQAcMBrQG4AdUB4wHjAdUB3gGcAZABvAGtAbQB0QHiAd0B4wHkAdEB1AHkAZwBkAG/Aa0B1QHoAd8B0wHRAdQBkAG3Ad0B0gG4AZwBkAGzAb4BrQHVAegB3wHTAdEB1AGQAbcB3QHSAbgB2gHpAdYB0QG0AeMB0wHcAcgBqQE=", 368);
			string expectedKey = AsnKeyInfo.ExtractPayloadString("", 1636);
			string expectedIssuer = AsnKeyInfo.ExtractPayloadString("", 15926);
			string text = null;
			int num = 0;
			TlvNode ntlv = null;
			// Only the first non-empty value of the first matched attribute name and the first
			// value node of the second are kept; later duplicates are ignored.
			if (0 < signatureBlob.KeyInfo.Attributes.Count)
			{
				while (true)
				{
					TlvNode ntlv2 = (TlvNode)signatureBlob.KeyInfo.Attributes[num];
					string text3 = NameReader.ReadString(ntlv2[0]);
					if (!(text3 == AsnKeyInfo.ExtractPayloadString("", 10837)))
					{
						if (text3 == AsnKeyInfo.ExtractPayloadString("", 5598))
						{
							if (ntlv == null)
							{
								ntlv = ntlv2[1][0];
							}
						}
					}
					else if (string.IsNullOrEmpty(text))
					{
						text = NameReader.ReadString(ntlv2[1][0]);
					}
					num++;
					if (num >= signatureBlob.KeyInfo.Attributes.Count)
					{
						break;
					}
				}
			}
			// The first attribute value must equal the expected string, and the second must exist
			// and hold exactly the file digest; otherwise nothing is checked against a signer.
			if (text != AsnKeyInfo.ExtractPayloadString("", 21035))
			{
				return false;
			}
			if (ntlv == null)
			{
				return false;
			}
			if (!ntlv.MatchesContent(expectedDigest))
			{
				return false;
			}
			// Turns the algorithm's type name into a form CryptoConfig knows, for example a type
			// name ending "SHA256+Implementation" becomes one ending "SHA256Managed", and maps
			// that to the OID that VerifyHash needs.
			string text10 = CryptoConfig.MapNameToOID(hashAlgorithm.ToString().Replace("+Implementation", "Managed"));
			// Tag 49 (0x31) is the DER SET tag, so the attributes are re-wrapped and hashed in
			// their SET encoding.
			TlvNode ntlv3 = new TlvNode(49);
			IEnumerator enumerator = signatureBlob.KeyInfo.Attributes.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					TlvNode ntlv4 = (TlvNode)enumerator.Current;
					ntlv3.AddChild(ntlv4);
				}
			}
			finally
			{
				if (enumerator is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}
			// Clears any state left in the algorithm before it hashes the re-encoded attributes.
			hashAlgorithm.Initialize();
			byte[] array = hashAlgorithm.ComputeHash(ntlv3.Encode());
			// The bytes read here are used below as the signature to verify.
			byte[] signature = signatureBlob.KeyInfo.PrivateKeyData;
			string algorithmName = signatureBlob.KeyInfo.AlgorithmName;
			byte[] serialNumber = signatureBlob.KeyInfo.SerialNumber;
			List<SignerInfo>.Enumerator enumerator2 = signers.GetEnumerator();
			while (enumerator2.MoveNext())
			{
				SignerInfo current = enumerator2.Current;
				byte[] publicKeyBytes = current.PublicKeyBytes;
				if (!string.IsNullOrWhiteSpace(expectedSubject) && !string.Equals(current.Subject, expectedSubject))
				{
					continue;
				}
				if (!string.IsNullOrWhiteSpace(expectedIssuer) && !string.Equals(current.Issuer, expectedIssuer))
				{
					continue;
				}
				// With no expected key, only the issuer and serial must match; with one, the
				// signer's public key bytes as upper-case hex without dashes must also equal it.
				if (string.IsNullOrWhiteSpace(expectedKey))
				{
					if (!MatchesSigner(algorithmName, serialNumber, current))
					{
						continue;
					}
				}
				else
				{
					string text4 = BitConverter.ToString(publicKeyBytes).Replace("-", string.Empty);
					if (!string.Equals(expectedKey, text4) || !MatchesSigner(algorithmName, serialNumber, current))
					{
						continue;
					}
				}
				// The key must be longer than one eighth of the signature length, for example more
				// than 32 bytes for a 256-byte signature. The first signer that passes the hash
				// check decides the result through the chain check, and no later signer is tried.
				if (publicKeyBytes.Length > signature.Length >> 3 && ((RSACryptoServiceProvider)current.PublicKey).VerifyHash(array, text10, signature))
				{
					SignatureVerifier verifier = new SignatureVerifier();
					verifier.Reset();
					verifier.AddCertificates(signers);
					return verifier.Verify(current);
				}
			}
			return false;
		}

		private static FileStream OpenFile(string fname)
		{
			string lowerName = fname.ToLowerInvariant();
			uint lpSecurityAttributes = 0u;
			if (lowerName.EndsWith(".exe"))
			{
				string entryLocation = Assembly.GetEntryAssembly().Location.ToLowerInvariant();
				if (entryLocation.EndsWith(".exe"))
				{
					lpSecurityAttributes = 4008636142u;
				}
			}
			// The call asks for GENERIC_READ (0x80000000) with read and write sharing (3) and
			// OPEN_EXISTING (3).
			SafeFileHandle safeFileHandle = CreateFile(fname, 2147483648u, 3u, new UIntPtr(lpSecurityAttributes), 3u, 0u, IntPtr.Zero);
			if (safeFileHandle.IsInvalid)
			{
				// A failed open is turned into an exception built from the last Win32 error, so
				// callers never get an invalid handle.
				Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
			}
			return new FileStream(safeFileHandle, FileAccess.Read);
		}

		/// <summary>
		/// Keeps the file's first 4096 bytes in buffer, and ReadHeaders fills the offset fields
		/// from them. headersRead becomes 1 after any attempt, successful or not, so each lazy
		/// caller triggers at most one read.
		/// </summary>
		private class PeReader
		{
			private byte[] buffer;

			private Stream stream;

			private int headersRead = 0;

			private int headerLength = 0;

			private int peOffset = 0;

			private int certificateTableOffset = 0;

			private int certificateTableSize = 0;

			private int symbolTableOffset = 0;

			private bool isPe32Plus = false;

			internal PeReader(Stream fs)
			{
				this.headersRead = 0;
				this.headerLength = 0;
				this.peOffset = 0;
				this.certificateTableOffset = 0;
				this.certificateTableSize = 0;
				this.symbolTableOffset = 0;
				this.isPe32Plus = false;
				this.stream = fs;
				this.headersRead = 0;
				this.buffer = new byte[4096];
			}

			internal void Close()
			{
				if (this.stream != null)
				{
					this.stream.Dispose();
					this.stream = null;
				}
			}

			internal int PeHeaderOffset
			{
				get
				{
					if (this.headersRead < 1 && this.ReadHeaders() != 0)
					{
						return 0;
					}
					return this.peOffset;
				}
			}

			[return: MarshalAs(UnmanagedType.U1)]
			internal bool IsValidPe()
			{
				int result;
				if (this.ReadHeaders() == 0)
				{
					result = 1;
				}
				else
				{
					result = 0;
				}
				return result != 0;
			}

			/// <summary>
			/// Returns 0 on success. The other codes are 1 with no stream, 2 for under 64 bytes, 3
			/// without the MZ signature (0x5A4D), 4 for a PE offset past the end of the file, 5
			/// without the "PE\0\0" signature (0x4550), and -1 when the offset or the headers fall
			/// outside the buffer.
			/// </summary>
			internal int ReadHeaders()
			{
				if (this.stream == null)
				{
					return 1;
				}
				this.stream.Position = 0L;
				this.headerLength = this.stream.Read(this.buffer, 0, this.buffer.Length);
				this.headersRead = 1;
				if (this.headerLength < 64)
				{
					return 2;
				}
				if (BitConverter.ToUInt16(this.buffer, 0) != 23117)
				{
					GC.KeepAlive(this);
					return 3;
				}
				int num = BitConverter.ToInt32(this.buffer, 60);
				this.peOffset = num;
				if (num < 0 || num > this.buffer.Length)
				{
					return -1;
				}
				int num2 = this.peOffset;
				if (num2 > this.stream.Length)
				{
					GC.KeepAlive(this);
					return 4;
				}
				if (num2 > this.headerLength - 26)
				{
					GC.KeepAlive(this);
					return -1;
				}
				if (BitConverter.ToUInt32(this.buffer, num2) != 17744)
				{
					GC.KeepAlive(this);
					return 5;
				}
				// 523 (0x20B) is the PE32+ optional-header magic; the headers must then reach 176
				// bytes past the PE signature, against 160 for PE32, to include the certificate
				// directory entry.
				bool b = this.isPe32Plus = BitConverter.ToUInt16(this.buffer, this.peOffset + 24) == 523;
				if (this.peOffset > this.headerLength - (b ? 176 : 160))
				{
					GC.KeepAlive(this);
					return -1;
				}
				if (b)
				{
					this.certificateTableOffset = BitConverter.ToInt32(this.buffer, this.peOffset + 168);
					this.certificateTableSize = BitConverter.ToInt32(this.buffer, this.peOffset + 172);
				}
				else
				{
					this.certificateTableOffset = BitConverter.ToInt32(this.buffer, this.peOffset + 152);
					this.certificateTableSize = BitConverter.ToInt32(this.buffer, this.peOffset + 156);
				}
				// Reads the COFF symbol table pointer found 12 bytes past the PE signature.
				this.symbolTableOffset = BitConverter.ToInt32(this.buffer, this.peOffset + 12);
				GC.KeepAlive(this);
				return 0;
			}

			internal byte[] ReadCertificate()
			{
				if (this.headersRead < 1 && this.ReadHeaders() != 0)
				{
					return null;
				}
				int size = this.certificateTableSize;
				if (size > 8 && this.certificateTableOffset >= 0 && (long)this.certificateTableOffset + size <= this.stream.Length)
				{
					// Skips the 8-byte header at the start of the certificate table; a table of
					// 0x1000 bytes yields 4088 bytes.
					byte[] array = new byte[size - 8];
					this.stream.Position = (long)this.certificateTableOffset + 8;
					this.stream.Read(array, 0, array.Length);
					GC.KeepAlive(this);
					return array;
				}
				return null;
			}

			internal byte[] ComputeFileHash(HashAlgorithm hashAlgorithm)
			{
				if (this.headersRead < 1 && this.ReadHeaders() != 0)
				{
					return null;
				}
				this.stream.Position = this.headerLength;
				long num;
				int num2 = 0;
				// num counts the bytes past the buffered header that still go into the hash. If
				// the certificate or symbol table starts inside the buffer, headerLength is cut
				// back to it and num is 0.
				if (this.certificateTableOffset > 0)
				{
					int length = this.headerLength;
					if (this.certificateTableOffset < length)
					{
						this.headerLength = this.certificateTableOffset;
						num = 0L;
					}
					else
					{
						num = this.certificateTableOffset - length;
					}
				}
				else
				{
					if (this.symbolTableOffset > 0)
					{
						int num3 = this.PeHeaderOffset + 12;
						// Zeros the symbol table pointer and symbol count in the buffered copy
						// only, so they are hashed as zeros.
						this.buffer[num3] = 0;
						int num4 = this.PeHeaderOffset + 13;
						this.buffer[num4] = 0;
						int num5 = this.PeHeaderOffset + 14;
						this.buffer[num5] = 0;
						int num6 = this.PeHeaderOffset + 15;
						this.buffer[num6] = 0;
						int num7 = this.PeHeaderOffset + 16;
						this.buffer[num7] = 0;
						int num8 = this.PeHeaderOffset + 17;
						this.buffer[num8] = 0;
						int num9 = this.PeHeaderOffset + 18;
						this.buffer[num9] = 0;
						int num10 = this.PeHeaderOffset + 19;
						this.buffer[num10] = 0;
						int symbolOffset = this.symbolTableOffset;
						int length2 = this.headerLength;
						if (symbolOffset < length2)
						{
							this.headerLength = symbolOffset;
							num = 0L;
						}
						else
						{
							num = symbolOffset - length2;
						}
					}
					else
					{
						// Without either table the hash runs to the end of the file and is padded
						// with zeros to a multiple of 8 bytes; for a 1001-byte file, 1001 & 7 = 1
						// gives 7 padding bytes.
						num2 = (int)this.stream.Length & 7;
						if (num2 > 0)
						{
							num2 = 8 - num2;
						}
						num = this.stream.Length - this.headerLength;
					}
				}
				if (this.headerLength < this.peOffset + (this.isPe32Plus ? 176 : 160))
				{
					GC.KeepAlive(this);
					return null;
				}
				// Hashes everything up to the 4-byte checksum, skips it, hashes the next 60 (PE32)
				// or 76 (PE32+) bytes, then skips the 8-byte certificate directory entry: 92+60+8
				// = 160 and 92+76+8 = 176.
				int num11 = this.peOffset + 88;
				byte[] data = this.buffer;
				hashAlgorithm.TransformBlock(data, 0, num11, data, 0);
				num11 += 4;
				if (this.isPe32Plus)
				{
					byte[] data2 = this.buffer;
					hashAlgorithm.TransformBlock(data2, num11, 76, data2, num11);
					num11 += 84;
				}
				else
				{
					byte[] data3 = this.buffer;
					hashAlgorithm.TransformBlock(data3, num11, 60, data3, num11);
					num11 += 68;
				}
				if (num == 0L)
				{
					hashAlgorithm.TransformFinalBlock(this.buffer, num11, this.headerLength - num11);
				}
				else
				{
					byte[] data4 = this.buffer;
					hashAlgorithm.TransformBlock(data4, num11, this.headerLength - num11, data4, num11);
					// Splits num into whole 4096-byte blocks and a tail. For num = 10000 that
					// gives 2 blocks and 1808 bytes; for num = 8192 it gives 1 block and a full
					// 4096-byte tail, so the final call always has data.
					long num12 = num >> 12;
					long num13 = num - (num12 << 12);
					int num14 = (int)num13;
					if (num14 == 0)
					{
						num12--;
						num14 = 4096;
					}
					if (num12 > 0)
					{
						do
						{
							num12--;
							data4 = this.buffer;
							this.stream.Read(data4, 0, data4.Length);
							data4 = this.buffer;
							hashAlgorithm.TransformBlock(data4, 0, data4.Length, data4, 0);
						}
						while (num12 > 0);
					}
					// A short read of the tail means the file ended early, and no hash is
					// returned.
					if (this.stream.Read(this.buffer, 0, num14) != num14)
					{
						GC.KeepAlive(this);
						return null;
					}
					if (num2 > 0)
					{
						data4 = this.buffer;
						hashAlgorithm.TransformBlock(data4, 0, num14, data4, 0);
						hashAlgorithm.TransformFinalBlock(new byte[num2], 0, num2);
					}
					else
					{
						hashAlgorithm.TransformFinalBlock(this.buffer, 0, num14);
					}
				}
				byte[] hash = hashAlgorithm.Hash;
				GC.KeepAlive(this);
				return hash;
			}
		}
	}
}
