/*
 * Reads, writes and checks PDF digital signatures. Signer.Save serializes the document with a
 * placeholder ByteRange and Contents, finds both placeholders in the bytes, and patches in the
 * real ByteRange. It then signs the bytes before and after the Contents gap through PrivateKey and
 * writes the output with the hex signature in the gap. PrivateKey signs either with a .NET
 * CmsSigner built from a certificate or with a PdfPKCS7 built from a PKCS#12 file through Bouncy
 * Castle. Verifier rebuilds the signed bytes from ByteRange and decodes Contents, trying PdfPKCS7
 * first and SignedCms second, and caches each result and each failure. The static helpers decode
 * PDF strings and search byte arrays, and HexTranslator converts bytes to and from lowercase hex.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;

using WebAlvetor.ABCpdf7.Internal;

namespace WebAlvetor.ABCpdf7.Internal
{
	// ======================================================================

	internal static class X509
	{
		/// <summary>
		/// For the adbe.x509.rsa_sha1 subfilter the certificates come from the Cert array. For any
		/// other subfilter, Contents is decoded as CMS and its embedded certificates are returned.
		/// outCount is always set before anything is enumerated. An empty Contents gives an empty
		/// array and a count of zero.
		/// </summary>
		public static IEnumerable<byte[]> GetCertificates(Doc inDoc, int theSigID, string inSubFilter, out int outCount)
		{
			if (inSubFilter == "adbe.x509.rsa_sha1")
			{
				int aCount = inDoc.GetInfoInt(theSigID, "/V*/Cert:Count");
				outCount = aCount;
				// The returned iterator is lazy, so the per-certificate GetInfo calls run only
				// when the caller enumerates it.
				return GetCertificates_rsa_sha1(inDoc, theSigID, aCount);
			}
			else
			{
				string aContents = inDoc.GetInfo(theSigID, "/V*/Contents");
				if (aContents.Length <= 0)
				{
					outCount = 0;
					return new byte[0][];
				}
				SignedCms aCms = new SignedCms();
				// A malformed Contents makes Decode throw, and the exception reaches the caller
				// unchanged.
				aCms.Decode(X509.GetBinaryDataFromPdfString(aContents));
				outCount = aCms.Certificates.Count;
				return GetCertificatesFromContents(aCms.Certificates);
			}
		}

		/// <summary>
		/// Each Cert[n] entry is read and decoded only when the enumerator reaches it, so inDoc
		/// must still be usable at that point.
		/// </summary>
		private static IEnumerable<byte[]> GetCertificates_rsa_sha1(Doc inDoc, int theSigID, int inCount)
		{
			for (int aCertID = 0; aCertID < inCount; aCertID++)
			{
				string aCert = inDoc.GetInfo(theSigID, "/V*/Cert[" + aCertID.ToString() + "]");
				byte[] aCertByteArray = X509.GetBinaryDataFromPdfString(aCert);
				yield return aCertByteArray;
			}
		}

		private static IEnumerable<byte[]> GetCertificatesFromContents(X509Certificate2Collection list)
		{
			foreach (X509Certificate2 aCert in list)
			{
				// GetRawCertData gives the DER encoding of the certificate, which is the same form
				// the rsa_sha1 branch yields.
				byte[] aCertData = aCert.GetRawCertData();
				yield return (aCertData);
			}
		}

		/// <summary>
		/// Handles both PDF string forms. If the text is wrapped in angle brackets it is treated as
		/// hex: whitespace is ignored and digits are paired, so "&lt;4 1&gt;" gives 0x41. Any other
		/// text is treated as a literal string: the first and last characters (the parentheses) are
		/// dropped and backslash escapes are processed.
		/// </summary>
		internal static byte[] GetBinaryDataFromPdfString(String pdfString)
		{
			MemoryStream aDataStream = new MemoryStream();
			if (pdfString.Length >= 2 && pdfString[0] == '<' && pdfString[pdfString.Length - 1] == '>')
			{
				for (int i = 1; i < pdfString.Length - 1; i++)
				{
					if (!Char.IsWhiteSpace(pdfString[i]))
					{
						uint aChar = (uint)pdfString[i];
						// After this mapping, any non-hex character ends up at 16 or more and is
						// skipped. For example, 'g' maps to 16, and a character below '0' wraps
						// around as an unsigned value.
						if (aChar <= '9' || aChar >= 'A')
						{
							aChar = (aChar <= '9' ? aChar - '0' : (aChar < 'a' ? aChar - 'A' + 10 : aChar - 'a' + 10));
							if (aChar < 16)
							{
								int aNext = i + 1;
								while (aNext < pdfString.Length - 1 && Char.IsWhiteSpace(pdfString[aNext]))
									aNext++;
								// When no second digit comes before the closing bracket, '0' is
								// used in its place, so "<ABC>" yields 0xAB, 0xC0.
								uint aChar2 = (aNext == pdfString.Length - 1 ? '0' : (uint)pdfString[aNext]);
								if (aChar2 <= '9' || aChar2 >= 'A')
								{
									aChar2 = (aChar2 <= '9' ? aChar2 - '0' : (aChar2 < 'a' ? aChar2 - 'A' + 10 : aChar2 - 'a' + 10));
									if (aChar2 < 16)
									{
										// A byte is written only when both digits are valid. i
										// jumps to the second digit so that the loop's own
										// increment steps past it.
										i = aNext;
										aDataStream.WriteByte((byte)(aChar2 + 16 * aChar));
									}
								}
							}
						}
					}
				}
			}
			else
			{
				// Indices 1 to Length-2 skip the enclosing delimiters.
				for (int i = 1; i < pdfString.Length - 1; i++)
				{
					if (pdfString[i] == '\\')
					{
						// A backslash before CR LF is a line continuation, so all three characters
						// produce no output.
						if (i < pdfString.Length - 2 && pdfString[i + 1] == '\r' && pdfString[i + 2] == '\n')
						{
							i += 2;
							continue;
						}
						char aNextChar = pdfString[i + 1];
						// Each named escape writes its control byte, or the literal parenthesis or
						// backslash, and the extra i++ consumes the escape letter.
						switch (pdfString[i + 1])
						{
							case 'n':
								aDataStream.WriteByte(0x0A);
								i++;
								continue;
							case 'r':
								aDataStream.WriteByte(0x0D);
								i++;
								continue;
							case 't':
								aDataStream.WriteByte(0x09);
								i++;
								continue;
							case 'b':
								aDataStream.WriteByte(0x08);
								i++;
								continue;
							case 'f':
								aDataStream.WriteByte(0x0C);
								i++;
								continue;
							case '(':
								aDataStream.WriteByte(0x28);
								i++;
								continue;
							case ')':
								aDataStream.WriteByte(0x29);
								i++;
								continue;
							case '\\':
								aDataStream.WriteByte(0x5c);
								i++;
								continue;
						}
						// A three-digit octal escape: "\101" gives 64*1 + 8*0 + 1 = 65. For any
						// other escape the backslash alone is dropped, and the next character is
						// written as a plain byte on the following iteration.
						if (i < pdfString.Length - 3 && Char.IsDigit(pdfString, i + 1) && Char.IsDigit(pdfString, i + 2) && Char.IsDigit(pdfString, i + 3))
						{
							aDataStream.WriteByte((byte)(64 * byte.Parse(pdfString.Substring(i + 1, 1)) + 8 * byte.Parse(pdfString.Substring(i + 2, 1)) + byte.Parse(pdfString.Substring(i + 3, 1))));
							i += 3;
						}
					}
					else
					{
						// Only the low byte of each character is kept.
						aDataStream.WriteByte((byte)pdfString[i]);
					}
				}
			}

			return aDataStream.ToArray();
		}

		/// <summary>
		/// Returns the first index where the first bytesToCompare characters of the pattern match,
		/// comparing each byte with the character's code. bytesToCompare is capped at the pattern
		/// length, and a value of zero or less returns -1. Signer.Save passes 64 with a
		/// 64-character stub, so the whole stub must match.
		/// </summary>
		internal static int FindSubArray(byte[] array, string substring, int bytesToCompare)
		{
			if (bytesToCompare > substring.Length)
				bytesToCompare = substring.Length;

			if (bytesToCompare <= 0)
				return -1;

			for (int i = 0; i < array.Length - substring.Length; i++)
				for (int j = 0; array[i + j] == substring[j]; j++)
					if (j == bytesToCompare - 1)
						return i;

			return -1;
		}

		/// <summary>
		/// Same search as the string overload, with a byte pattern. Signer.Save uses it to find the
		/// serialized Contents placeholder.
		/// </summary>
		internal static int FindSubArray(byte[] array, byte[] subarray, int bytesToCompare)
		{
			if (bytesToCompare > subarray.Length)
				bytesToCompare = subarray.Length;

			if (bytesToCompare <= 0)
				return -1;

			for (int i = 0; i < array.Length - subarray.Length; i++)
				for (int j = 0; array[i + j] == subarray[j]; j++)
					if (j == bytesToCompare - 1)
						return i;

			return -1;
		}

		/// <summary>
		/// Writes the low byte of each character in place, starting at index. The caller must make
		/// sure the array has room, and the existing bytes are overwritten.
		/// </summary>
		internal static void CopyString2Array(String s, byte[] data, int index)
		{
			for (int i = 0; i < s.Length; i++)
				data[index + i] = (byte)s[i];
		}

		/// <summary>
		/// Writes two uppercase digits per byte inside angle brackets, so n bytes take 2n+2 output
		/// bytes; 0x0A becomes "0A".
		/// </summary>
		internal static void WriteHexString(Stream stream, byte[] contents)
		{
			stream.WriteByte((byte)'<');
			for (int i = 0; i < contents.Length; i++)
			{
				String a = contents[i].ToString("X2");
				stream.WriteByte((byte)a[0]);
				stream.WriteByte((byte)a[1]);
			}
			stream.WriteByte((byte)'>');
		}

		/// <summary>
		/// Builds a string of decimal digits, one from each random byte mod 10. Signer.Save uses
		/// these as placeholders it can later find in the serialized document.
		/// </summary>
		internal static String RandomString(int length)
		{
			StringBuilder aBuilder = new StringBuilder(length);
			byte[] aData = new byte[length];
			RNGCryptoServiceProvider aRandom = new RNGCryptoServiceProvider();
			aRandom.GetNonZeroBytes(aData);
			for (int i = 0; i < length; i++)
			{
				aBuilder.Append((aData[i] % 10).ToString());
			}

			return aBuilder.ToString();
		}

		// ======================================================================

		public class PrivateKey
		{
			/// <summary>
			/// Set only by the certificate overload of Sign. When it is non-null, the CMS path is
			/// used instead of PKCS.
			/// </summary>
			private CmsSigner Signer;			// .NET signer
			private bool Silent;				// TRUE = the signer can silently access the private key.

			private PdfPKCS7 PKCS;				// PKCS7 signer

			public String SignerName;		// Signer Name
			public DateTime SigningTime;		// Signing Time

			/// <summary>
			/// Holds the cached size of an encoded signature; zero means it has not been measured
			/// yet. Both Sign overloads reset it to zero.
			/// </summary>
			private int _pkcsSigningTimeLength;

			/// <summary>
			/// Measures the size of an encoded signature so Signer.Save can reserve that much room.
			/// The PdfPKCS7 path encodes one directly. The CmsSigner path signs a one-byte detached
			/// dummy and measures the encoding. One of the Sign overloads must have run first.
			/// </summary>
			public int PKCSSigningTimeLength
			{
				get
				{
					if (_pkcsSigningTimeLength <= 0)
					{
						if (Signer == null)
						{
							byte[] aBytes = PKCS.GetEncoded(SigningTime);
							_pkcsSigningTimeLength = aBytes.Length;
						}
						else
						{
							byte[] aData = new byte[1];
							SignedCms aCms = new SignedCms(new ContentInfo(aData), true);
							aCms.ComputeSignature(Signer, false);
							byte[] aBytes = aCms.Encode();
							_pkcsSigningTimeLength = aBytes.Length;
						}
					}

					return _pkcsSigningTimeLength;
				}
			}

			/// <summary>
			/// Signs the two byte ranges around the Contents gap as one message. PdfPKCS7 takes the
			/// ranges one after the other and stores the real encoded length. The CMS path copies
			/// both ranges into a single buffer and makes a detached signature. The result can be
			/// shorter than the reserved space, and Signer.Save pads the difference.
			/// </summary>
			public byte[] GetPKCSSigningTime(byte[] data0, int index0, int count0, byte[] data1, int index1, int count1)
			{
				if (Signer == null)
				{
					PKCS.Update(data0, index0, count0);
					PKCS.Update(data1, index1, count1);

					byte[] aEncodedSignature = PKCS.GetEncoded(this.SigningTime);
					_pkcsSigningTimeLength = aEncodedSignature.Length;
					return aEncodedSignature;
				}
				else
				{
					byte[] aData = new byte[count0 + count1];
					Array.Copy(data0, index0, aData, 0, count0);
					Array.Copy(data1, index1, aData, count0, count1);
					SignedCms aCms = new SignedCms(new ContentInfo(aData), true);
					aCms.ComputeSignature(Signer, Silent);
					return aCms.Encode();
				}
			}

			/// <summary>
			/// Loads a PKCS#12 store with Bouncy Castle and uses the first alias that holds a key,
			/// throwing if there is none. It then builds a PdfPKCS7 from that key and its
			/// certificate chain.
			/// </summary>
			public void Sign(Stream inStream, String inPassword)
			{
				org.bouncycastle.pkcs.PKCS12Store aStore = new org.bouncycastle.pkcs.PKCS12Store(inStream, inPassword.ToCharArray());
				
				String aAlias = null;
				IEnumerator anEnum = aStore.aliases();
				while (true)
				{
					if (!anEnum.MoveNext())
						throw PDFException.Create("The key entry was not found in pfx file.");
					aAlias = (String)anEnum.Current;
					if (aStore.isKeyEntry(aAlias))
						break;
				}

				org.bouncycastle.crypto.AsymmetricKeyParameter aParameter = aStore.getKey(aAlias).getKey();
				org.bouncycastle.pkcs.X509CertificateEntry[] aCertificateChain = aStore.getCertificateChain(aAlias);

				// If the key alias has no chain, the first non-key alias that has one supplies it
				// instead, and the method throws if none does.
				if (aCertificateChain == null)
				{
					anEnum = aStore.aliases();
					while (true)
					{
						if (!anEnum.MoveNext())
							throw PDFException.Create("Certificate was not found in pfx file.");
						aAlias = (String)anEnum.Current;
						if (!aStore.isKeyEntry(aAlias))
						{
							aCertificateChain = aStore.getCertificateChain(aAlias);
						}

						if (aCertificateChain != null)
							break;
					}
				}

				org.bouncycastle.x509.X509Certificate[] aCertificateChainBouncyCastle = new org.bouncycastle.x509.X509Certificate[aCertificateChain.Length];
				for (int i = 0; i < aCertificateChain.Length; i++)
				{
					aCertificateChainBouncyCastle[i] = aCertificateChain[i].getCertificate();
				}

				// complete PKCS creator
				this.PKCS = new PdfPKCS7(aParameter, aCertificateChainBouncyCastle);
				// The first certificate in the chain is taken as the signer's, both for the name
				// and for PdfPKCS7.
				this.SignerName = PdfPKCS7.GetSignerName(aCertificateChainBouncyCastle[0]);
				this.SigningTime = System.DateTime.Now;
				// Forces PKCSSigningTimeLength to measure again for the new key.
				_pkcsSigningTimeLength = 0;
			}

			/// <summary>
			/// Requires a certificate with a private key. The signer name is the subject's CN,
			/// parsed with Bouncy Castle, or empty if there is no CN. The signing time is stored
			/// and also added as a signed CMS attribute, so the size measurement and the real
			/// signature both carry it.
			/// </summary>
			public void Sign(X509Certificate2 cert, bool silent)
			{
				if (!cert.HasPrivateKey)
					throw PDFException.Create("Certificate does not have a private key.");

				this.Silent = silent;
				this.Signer = new CmsSigner(cert);
				// Only the signer's own certificate is embedded in the CMS, not the rest of its
				// chain.
				this.Signer.IncludeOption = X509IncludeOption.EndCertOnly;

				using (MemoryStream stream = new MemoryStream(cert.SubjectName.RawData))
				{
					org.bouncycastle.asn1.ASN1InputStream input = new org.bouncycastle.asn1.ASN1InputStream(stream);
					org.bouncycastle.asn1.x509.X509Name s = new org.bouncycastle.asn1.x509.X509Name((org.bouncycastle.asn1.ASN1Sequence)input.readObject());

					// IndexOf returns -1 when the subject has no CN, which leads to the empty
					// name.
					int n = s.getOrdering().IndexOf(org.bouncycastle.asn1.x509.X509Name.CN);
					this.SignerName = (n >= 0 ? s.getValues()[n] as string : "") ?? "";
				}
				this.SigningTime = System.DateTime.Now;

				this.Signer.SignedAttributes.Add(new Pkcs9SigningTime(this.SigningTime));
				_pkcsSigningTimeLength = 0;
			}
		}

		// ======================================================================

		public sealed class Signer
		{
			/// <summary>
			/// Signing is needed when FindPrivateKey reports a field id greater than zero.
			/// </summary>
			public static bool NeedsSigning(ISignatureDoc theDoc)
			{
				X509.PrivateKey aPrivateKey;
				int aSigningField = theDoc.FindPrivateKey(out aPrivateKey);
				return (aSigningField > 0);
			}

			public static void Save(ISignatureDoc theDoc, String thePath)
			{
				// FileMode.Create replaces any existing file at thePath.
				using (FileStream aStream = new FileStream(thePath, FileMode.Create))
				{
					Save(theDoc, aStream);
				}
			}

			/// <summary>
			/// The caller owns the returned stream, which is left positioned after the written
			/// data. On failure the stream is closed and the exception is rethrown.
			/// </summary>
			public static MemoryStream GetMemoryStream(ISignatureDoc theDoc)
			{
				MemoryStream aMemoryStream = new MemoryStream();
				try
				{
					Save(theDoc, aMemoryStream);
				}
				catch
				{
					aMemoryStream.Close();
					throw;
				}
				return aMemoryStream;
			}

			public static byte[] GetData(ISignatureDoc theDoc)
			{
				using (MemoryStream aMemoryStream = X509.Signer.GetMemoryStream(theDoc))
				{
					return aMemoryStream.ToArray();
				}
			}

			public static void Save(ISignatureDoc theDoc, Stream theStm)
			{
				// disable NeedAppearances flag
				theDoc.SetInfo(theDoc.Root, "/AcroForm*/NeedAppearances", "false");

				// find signing data
				X509.PrivateKey aPrivateKey;
				// aPrivateKey is used below without a null check, so a signing field with a key
				// must exist.
				int aSigningField = theDoc.FindPrivateKey(out aPrivateKey);

				// set ByteRange and Contents, reserve place for a signature
				String aByteRangeStub = "ABCstub" + X509.RandomString(64 - "ABCstub".Length);
				// The Contents value is hex-encoded, so N placeholder digits take 2N hex
				// characters, which is room for an N-byte signature.
				String aPlaceholderSignature = X509.RandomString(aPrivateKey.PKCSSigningTimeLength);

				// find or add signature value reference
				int aSignatureRef = theDoc.GetInfoInt(aSigningField, "/V:Ref");
				// If the field has no /V reference, a new detached PKCS#7 signature dictionary is
				// created and linked to it.
				if (aSignatureRef == 0)
				{
					aSignatureRef = theDoc.AddObject("<</Filter /Adobe.PPKLite /SubFilter /adbe.pkcs7.detached>>");
					theDoc.SetInfo(aSigningField, "/V:Ref", aSignatureRef);
				}

				// Writing ByteRange as a name makes it occupy a known width in the output: a slash
				// plus 64 characters, which is 65 bytes.
				theDoc.SetInfo(aSignatureRef, "/ByteRange:Name", aByteRangeStub);
				theDoc.SetInfo(aSignatureRef, "/Contents:Text[Hex*NoBreak]", aPlaceholderSignature);

				// create a file copy with appropriate ByteRange value
				byte[] aData = theDoc.GetDataInternal();
				int anAllCount = aData.Length;

				// compute Byterange value
				int aByteRangeStatementLength = aByteRangeStub.Length + 1;

				// This is the serialized form of the placeholder, used as the search pattern. The
				// code treats its length as the width of the gap that is left out of the signed
				// ranges.
				byte[] aSignature = theDoc.ConvertTextToDataInternal(aSignatureRef, aPlaceholderSignature, true, true);
				int aSignatureLength = aSignature.Length;

				// find offsets of the byterange placeholder references
				int anOffsetByteRange = X509.FindSubArray(aData, aByteRangeStub, 64) - 1;
				// The position of the gap; everything before it forms the first signed range.
				int anOffset = X509.FindSubArray(aData, aSignature, 64);

				// For example, with 20000 bytes, a gap at 4000 and a width of 8194, the ranges are
				// 0..4000 and 12194 for 7806 bytes.
				int aLength0 = anOffset;
				int anIndex1 = anOffset + aSignatureLength;
				int aLength1 = anAllCount - anIndex1;

				// The example above gives "[ 0 4000 12194 7806 ]".
				String aNewByteRangeStatement = String.Format("[ {0} {1} {2} {3} ]", 0, aLength0, anIndex1, aLength1);
				// Padding to 65 bytes overwrites the stub name exactly, so no offset in the file
				// moves. The statement must fit within those 65 bytes.
				aNewByteRangeStatement = aNewByteRangeStatement.PadRight(aByteRangeStatementLength, ' ');

				// put the new ByteRange value to the data
				X509.CopyString2Array(aNewByteRangeStatement, aData, anOffsetByteRange);

				// write the document and update the signature
				byte[] aSignedContent = aPrivateKey.GetPKCSSigningTime(aData, 0, aLength0, aData, anIndex1, aLength1);

				// Writes everything before the gap.
				theStm.Write(aData, 0, aLength0);
				// The real signature is written as hex at the start of the gap.
				X509.WriteHexString(theStm, aSignedContent);

				int aSignedContentLength = aSignedContent.Length;
				int aPlaceholderSignatureLength = aPlaceholderSignature.Length;

				// A shorter signature leaves 2*(P-S) hex characters of the gap unused. For
				// example, P=4000 and S=3990 leaves 20 bytes. Those bytes lie inside the unsigned
				// gap, so they are blanked to spaces and written, which keeps the file length and
				// the ByteRange offsets unchanged.
				if (aSignedContentLength < aPlaceholderSignatureLength)
				{
					int anIndex = anIndex1 - 2 * (aPlaceholderSignatureLength - aSignedContentLength);
					for (int i = anIndex; i < anIndex1; i++)
						aData[i] = (byte)' ';
					anIndex1 = anIndex;
				}

				// Writes the rest of the file after the gap, including any padding spaces.
				theStm.Write(aData, anIndex1, anAllCount - anIndex1);
			}
		}

		// ======================================================================

		public sealed class Verifier
		{
			private ISignatureDoc mDoc;
			private int mSignatureID;
			private String mSubFilter;
			private DateTime mSigningTime;

			/// <summary>
			/// Filled lazily by DocumentData and ContentsString and reused by every later check.
			/// </summary>
			private byte[] mDocumentData;
			private String mContents;

			private SignedCms mSigner;		// .NET signer
			/// <summary>
			/// Filled only for the rsa_sha1 subfilter, by CreateSigner.
			/// </summary>
			private X509Certificate2Collection mCertEntries = new X509Certificate2Collection();

			private PdfPKCS7 mPkcs;			// PKCS7 signer

			/// <summary>
			/// These flags stop a failed creation from being retried on later calls.
			/// </summary>
			private bool mFailedToCreateSigner;
			private bool mFailedToCreatePkcs;

			/// <summary>
			/// Only stores the arguments; the document is not read until a check runs.
			/// </summary>
			public Verifier(ISignatureDoc inDoc, int inSignatureID, String inSubFilter, DateTime inSigningTime)
			{
				mDoc = inDoc;
				mSignatureID = inSignatureID;
				mSubFilter = inSubFilter;
				mSigningTime = inSigningTime;
			}

			/// <summary>
			/// If a PdfPKCS7 can be built, its Verify result is returned. Otherwise
			/// SignedCms.CheckHash is used, which throws on a mismatch. Any exception, including an
			/// empty Contents or a bad ByteRange, gives false.
			/// </summary>
			public bool CheckDocument()
			{
				try
				{
					this.CreatePkcs();
					if (mPkcs != null)
						return this.mPkcs.Verify();

					this.CreateSigner();
					if (mSigner != null)
					{
						this.mSigner.CheckHash();
						return true;
					}
				}
				catch
				{
				}

				return false;
			}

			public bool CheckSignature()
            {
                return CheckSignature(false);
            }

			/// <summary>
			/// With entireChainTrust, only SignedCms is used. It checks the signature and the
			/// certificate chain, with the Cert entries and the document's CertificateStore as
			/// extra certificates, and throws on failure. Without it, the certificates from
			/// PdfPKCS7, or else from SignedCms plus the Cert entries, are checked by the
			/// document's CertificateStore as of the signing time.
			/// </summary>
			public bool CheckSignature(bool entireChainTrust)
			{
				try
				{
                    if (entireChainTrust)
                    {
                        CreateSigner();
                        // If no SignedCms can be built in this mode, the method returns false
                        // without trying PdfPKCS7.
                        if (mSigner != null)
						{
							X509Certificate2Collection extraStore = new X509Certificate2Collection(mCertEntries);
							foreach ( org.bouncycastle.x509.X509Certificate cert in mDoc.CertificateStore.Certificates )
							{
								extraStore.Add(new X509Certificate2(cert.getEncoded()));
							}

							mSigner.CheckSignature(extraStore, false);

                            return true;
                        }
                    }
                    else
                    {
                        CreatePkcs();
                        if (mPkcs != null)
                            return this.mDoc.CertificateStore.VerifyCertificates(this.mPkcs.Certificates, mSigningTime);

                        CreateSigner();
                        if (mSigner != null)
                        {
                            X509Certificate2Collection aCertificates = mSigner.Certificates;
                            aCertificates.AddRange(mCertEntries);
                            // VerifyCertificates takes Bouncy Castle certificates, so each .NET
                            // certificate is converted from its raw data.
                            org.bouncycastle.x509.X509Certificate[] aCertificateChain = new org.bouncycastle.x509.X509Certificate[aCertificates.Count];
                            for (int i = 0; i < aCertificateChain.Length; i++)
                            {
                                aCertificateChain[i] = new org.bouncycastle.x509.X509Certificate(aCertificates[i].GetRawCertData());
                            }

                            return mDoc.CertificateStore.VerifyCertificates(aCertificateChain, mSigningTime);
                        }
                    }
				}
				catch
				{
				}

				return false;
			}

			/// <summary>
			/// Reads Contents once and caches it. An empty value throws, and every caller catches
			/// that.
			/// </summary>
			private string ContentsString
			{
				get
				{
					if (mContents == null)
					{
						mContents = mDoc.GetInfo(mSignatureID, "/V*/Contents");
						if (mContents.Length == 0)
							throw PDFException.Create("Contents key of the signature dictionary is empty.");
					}

					return mContents;
				}
			}

			/// <summary>
			/// Needs at least four ByteRange entries, but only the first two pairs are read. For
			/// example, [0 4000 12194 7806] gives 4000 + 7806 = 11806 bytes, read straight from the
			/// underlying stream.
			/// </summary>
			private byte[] DocumentData
			{
				get
				{
					if (mDocumentData == null)
					{
						if (mDoc.GetInfoInt(mSignatureID, "/V*/ByteRange:Count") < 4)
							throw PDFException.Create("Invalid Byterange key.");

						int anOffsetA = mDoc.GetInfoInt(mSignatureID, "/V*/ByteRange[0]");
						int aLengthA = mDoc.GetInfoInt(mSignatureID, "/V*/ByteRange[1]");
						int anOffsetB = mDoc.GetInfoInt(mSignatureID, "/V*/ByteRange[2]");
						int aLengthB = mDoc.GetInfoInt(mSignatureID, "/V*/ByteRange[3]");

						byte[] aFirstDataBlock = mDoc.GetUnderlyingStreamData(anOffsetA, aLengthA);
						byte[] aSecondDataBlock = mDoc.GetUnderlyingStreamData(anOffsetB, aLengthB);

						mDocumentData = new byte[aFirstDataBlock.Length + aSecondDataBlock.Length];
						Array.ConstrainedCopy(aFirstDataBlock, 0, mDocumentData, 0, aFirstDataBlock.Length);
						Array.ConstrainedCopy(aSecondDataBlock, 0, mDocumentData, aFirstDataBlock.Length, aSecondDataBlock.Length);
					}

					return mDocumentData;
				}
			}

			/// <summary>
			/// Builds a detached SignedCms over DocumentData and decodes Contents into it. Any
			/// exception clears mSigner and sets the failure flag.
			/// </summary>
			private void CreateSigner()
			{
				try
				{
					if (mSigner == null && !mFailedToCreateSigner)
					{
						ContentInfo aSignedContent = new ContentInfo(this.DocumentData);
						mSigner = new SignedCms(aSignedContent, true);
						mSigner.Decode(X509.GetBinaryDataFromPdfString(this.ContentsString));

						// For adbe.x509.rsa_sha1 the certificates are held in the Cert entry, not
						// in the signature, so they are kept in mCertEntries for the checks.
						if (mSubFilter == "adbe.x509.rsa_sha1")
						{
							int aCertificateCount = mDoc.GetInfoInt(mSignatureID, "/V*/Cert:Count");
							for (int aCertID = 0; aCertID < aCertificateCount; aCertID++)
							{
								String aCertDataStr = mDoc.GetInfo(mSignatureID, "/V*/Cert[" + aCertID.ToString() + "]");
								byte[] aCertData = X509.GetBinaryDataFromPdfString(aCertDataStr);
								mCertEntries.Add(new System.Security.Cryptography.X509Certificates.X509Certificate2(aCertData));
							}
						}
					}
				}
				catch
				{
					mFailedToCreateSigner = true;
					if (mSigner != null)
					{
						this.mSigner = null;
					}
				}
			}

			/// <summary>
			/// For the rsa_sha1 subfilter, the Cert entries are decoded and passed together with
			/// Contents; otherwise Contents alone is passed. The signed bytes are then fed in with
			/// Update so that Verify can run later. Any exception clears mPkcs and sets the failure
			/// flag.
			/// </summary>
			private void CreatePkcs()
			{
				if (this.mPkcs == null && !this.mFailedToCreatePkcs)
				{
					try
					{
						byte[] aContents = X509.GetBinaryDataFromPdfString(this.ContentsString);
						if (mSubFilter == "adbe.x509.rsa_sha1")
						{
							List<byte[]> aCertificateList = new List<byte[]>();
							int aCertificateCount = mDoc.GetInfoInt(mSignatureID, "/V*/Cert:Count");
							for (int aCertID = 0; aCertID < aCertificateCount; aCertID++)
							{
								String aCertDataStr = mDoc.GetInfo(mSignatureID, "/V*/Cert[" + aCertID.ToString() + "]");
								byte[] aCertData = X509.GetBinaryDataFromPdfString(aCertDataStr);
								aCertificateList.Add(aCertData);
							}
							mPkcs = new PdfPKCS7(aContents, aCertificateList);
						}
						else
						{
							mPkcs = new PdfPKCS7(aContents);
						}

						// DocumentData is read twice here, but the second read returns the cached
						// array.
						mPkcs.Update(this.DocumentData, 0, this.DocumentData.Length);
					}
					catch
					{
						mFailedToCreatePkcs = true;
						if (mPkcs != null)
						{
							this.mPkcs = null;
						}
					}
				}
			}
		}

		// ======================================================================

		public interface ISignatureDoc
		{
			CertificateStore CertificateStore { get; }

			Int32 Root { get; }
			Int32 AddObject(String obj);

			String GetInfo(Int32 id, String type);
			int GetInfoInt(Int32 id, String type);
			void SetInfo(Int32 id, String type, String info);
			void SetInfo(Int32 id, String type, Int32 info);

			/// <summary>
			/// Signer.Save searches this serialized form for the placeholders and writes from it.
			/// </summary>
			byte[] GetDataInternal();
			byte[] ConvertTextToDataInternal(Int32 id, String s, bool hex, bool noBreak);
			byte[] ConvertTextToDataInternal(Int32 id, byte[] s, bool hex, bool noBreak);

			/// <summary>
			/// Verifier reads the signed ranges with this, by byte offset and length.
			/// </summary>
			byte[] GetUnderlyingStreamData(Int32 inOffset, Int32 inLength);

			/// <summary>
			/// Signer treats a returned field id greater than zero as a field that needs signing,
			/// together with its key.
			/// </summary>
			Int32 FindPrivateKey(out PrivateKey outKey);
		}
	}
}


namespace org.bouncycastle.util.encoders
{
	/// <summary>
	/// Converts between bytes and lowercase hex: two characters are encoded per byte and one byte
	/// is decoded per character pair.
	/// </summary>
	internal class HexTranslator : Translator
	{
		private static readonly byte[] hexTable = new byte[]
		{
			(byte) '0', (byte) '1', (byte) '2', (byte) '3', (byte) '4', (byte) '5', (byte) '6', (byte) '7',
			(byte) '8', (byte) '9', (byte) 'a', (byte) 'b', (byte) 'c', (byte) 'd', (byte) 'e', (byte) 'f'
		};

		public int getEncodedBlockSize()
		{
			return 2;
		}

		/// <summary>
		/// Each byte becomes two digits, high nibble first, so 0x3F gives '3','f'. The return value
		/// is the number of characters written.
		/// </summary>
		public int encode(byte[] inBytes, int inOff, int length, byte[] outBytes, int outOff)
		{
			int i = 0;
			for (int j = 0; i < length; j += 2)
			{
				outBytes[(outOff + j)] = hexTable[inBytes[inOff] >> 4 & 0xF];
				outBytes[(outOff + j + 1)] = hexTable[inBytes[inOff] & 0xF];
				inOff++;
				i++;
			}

			return length * 2;
		}

		public int getDecodedBlockSize()
		{
			return 1;
		}

		/// <summary>
		/// Character codes below 'a' are read as digits (minus 48) and the rest as lowercase
		/// letters (minus 87). "3f" gives (3&lt;&lt;4)+15 = 63. num is length/2, so an odd trailing
		/// character is ignored, and num is the count of bytes written.
		/// </summary>
		public int decode(byte[] inBytes, int inOff, int length, byte[] outBytes, int outOff)
		{
			int num = length / 2;
			for (int i = 0; i < num; i++)
			{
				byte b = inBytes[(inOff + i * 2)];
				byte b2 = inBytes[(inOff + i * 2 + 1)];
				if (b < 97)
				{
					outBytes[outOff] = (byte)((b - 48) << 4);
				}
				else
				{
					outBytes[outOff] = (byte)((b - 97 + 10) << 4);
				}

				if (b2 < 97)
				{
					outBytes[outOff] = (byte)(outBytes[outOff] + (b2 - 48));
				}
				else
				{
					outBytes[outOff] = (byte)(outBytes[outOff] + (b2 - 97 + 10));
				}

				outOff++;
			}

			return num;
		}
	}
}
