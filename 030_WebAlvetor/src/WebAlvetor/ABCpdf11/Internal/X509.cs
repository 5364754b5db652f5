/*
 * Creates and checks digital signatures on a document that is reached only through the IDoc
 * interface, using the .NET CMS and X.509 classes. For signing, a Signer holds the certificate,
 * digest, timestamp and size settings. Utils.SignRef.DetermineSignRef has IDoc build the document
 * with a random ByteRange marker and Contents placeholder, finds both in the built bytes,
 * overwrites them in place with the real ranges and the hex signature, and hands the buffer to the
 * Utils write or get methods. For checking, a Verifier rebuilds a SignedCms over the byte ranges
 * of a field and records what it finds in a SignatureInfo. Check must run before SubjectVerify,
 * LifetimeVerify, VerifyDigestAlgorithm or IsRestricted, because each reads the CMS or the flags
 * that Check sets.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf11.Internal
{
	internal static partial class X509
	{
		/// <summary>
		/// Returns the raw certificate bytes for a signature object and, through nCount, how many
		/// there are. For Const.SubFilterPkcs7 the count comes from the V entry and the
		/// certificates come from separate C entries. Otherwise the object's DER text is decoded as
		/// a SignedCms at once, and its embedded certificates are returned. Both sequences are
		/// lazy, so per-certificate work happens only when the caller enumerates.
		/// </summary>
		public static IEnumerable<byte[]> AllRawCerts(IDoc iDoc,int objId,string sType,out int nCount)
		{
			int nField;
			if(sType==Const.SubFilterPkcs7)
			{
				nField = iDoc.GetInt(objId,Const.V);
				nCount = nField;
				return AllRawCertsPkcs7(iDoc,objId,nField);
			}
			
			string sCert = iDoc.GetText(objId,Const.DER);
			// An empty DER entry yields zero certificates and an empty sequence instead of a
			// decode failure.
			if(sCert.Length<=0)
			{
				nCount = 0;
				return new byte[0][];
			}
			
			SignedCms cms = new SignedCms();
			cms.Decode(DecodeDER(sCert));
			nCount = cms.Certificates.Count;
			return AllRawCertsCollection(cms.Certificates);
		}
		
		/// <summary>
		/// Each step of this iterator decodes one C entry by index. A bad entry therefore raises an
		/// exception only when enumeration reaches it, after nCount has already been reported.
		/// </summary>
		private static IEnumerable<byte[]> AllRawCertsPkcs7(IDoc iDoc,int objId,int nCount)
		{
			for(int nIndex = 0;nIndex<nCount;nIndex++)
			{
				byte[] data = DecodeDER(iDoc.GetText(objId,"C"+nIndex.ToString(NumberFormatInfo.InvariantInfo)+"].DER"));
				yield return data;
			}
		}
		
		private static IEnumerable<byte[]> AllRawCertsCollection(X509Certificate2Collection col)
		{
			foreach(X509Certificate2 cert in col)
			{
				yield return cert.GetRawCertData();
			}
		}
		
		/// <summary>
		/// Turns a string from the document into bytes. Text enclosed in '&lt;' and '&gt;' is read
		/// as hex. Anything else is read as a literal string: its first and last characters are
		/// skipped as delimiters and backslash escapes are resolved. In the literal path each char
		/// is narrowed with a byte cast, so only its low 8 bits are kept.
		/// </summary>
		private static byte[] DecodeDER(string strDER)
		{
			MemoryStream ms = new MemoryStream();
			
			int nIndex;
			if(strDER.Length<2 || strDER[0]!='<' || strDER[strDER.Length-1]!='>')
			{
				#region ParseString
				// ParseString
				
				for(nIndex=1;nIndex<strDER.Length-1;nIndex++)
				{
					// Only a backslash starts an escape; every other character is copied as its
					// low byte.
					if(strDER[nIndex]=='\\')
					{
						// if we have a line-break we should ignore
						if(nIndex<strDER.Length-2 && strDER[nIndex+1]=='\r' && strDER[nIndex+2]=='\n')
						{
							// Skips the backslash and the CR, so a line continuation adds no
							// bytes; the loop increment then moves past the LF.
							nIndex += 2;
						}
						else
						{
							// A named escape writes the matching byte and advances one extra
							// character, e.g. "\n" writes 10 and "\(" writes 40.
							switch(strDER[nIndex+1])
							{
								case 'n':
									ms.WriteByte(10);
									nIndex++;
									break;
								case 'r':
									ms.WriteByte(13);
									nIndex++;
									break;
								case 't':
									ms.WriteByte(9);
									nIndex++;
									break;
								case 'b':
									ms.WriteByte(8);
									nIndex++;
									break;
								case 'f':
									ms.WriteByte(12);
									nIndex++;
									break;
								case '(':
									ms.WriteByte(40);
									nIndex++;
									break;
								case ')':
									ms.WriteByte(41);
									nIndex++;
									break;
								case '\\':
									ms.WriteByte(92);
									nIndex++;
									break;
								default:
									// An escape followed by exactly three digits is combined in
									// base 8, e.g. "\101" gives 64*1 + 8*0 + 1 = 65. Any other
									// escape falls through without advancing, so the backslash is
									// dropped and the next character is copied on the following
									// pass.
									if (nIndex < strDER.Length - 3 && char.IsDigit(strDER, nIndex + 1) && char.IsDigit(strDER, nIndex + 2) && char.IsDigit(strDER, nIndex + 3))
									{
										ms.WriteByte((byte)((64 * byte.Parse(strDER.Substring(nIndex + 1, 1), System.Globalization.NumberFormatInfo.InvariantInfo)) + (8 * byte.Parse(strDER.Substring(nIndex + 2, 1), System.Globalization.NumberFormatInfo.InvariantInfo)) + byte.Parse(strDER.Substring(nIndex + 3, 1), System.Globalization.NumberFormatInfo.InvariantInfo)));
										nIndex += 3;
									}
									break;
							}
						}
					}
					else
					{
						ms.WriteByte((byte)strDER[nIndex]);
					}
				}
				#endregion
			}
			else
			{
				#region ParseHex
				// ParseHex
				
				char cur,next;
				// n1 and n2 hold the high and low nibble of the byte being built.
				uint n1,n2;
				
				for(nIndex = 1;nIndex<strDER.Length-1;nIndex++)
				{
					cur = strDER[nIndex];
					
					// ignore whitespace
					if(char.IsWhiteSpace(strDER,nIndex))
					{
						continue;
					}
						
					// skip anything that is not a hex digit
					if(cur>='0' && cur<='9')
					{
						n1 = (uint)(cur-'0');
					}
					else if(cur>='a' && cur<='f')
					{
						n1 = (uint)(cur-'a'+10);
					}
					else if(cur>='A' && cur<='F')
					{
						n1 = (uint)(cur-'A'+10);
					}
					else
					{
						continue;
					}
						
					// The low nibble is the next non-whitespace character. If only whitespace
					// remains before the closing '>', '0' is used instead, so an odd digit count
					// is padded: "<ABC>" gives 0xAB and then 0xC0.
					int nNext = nIndex+1;
					while(nNext<strDER.Length-1 && char.IsWhiteSpace(strDER,nNext))
					{
						nNext++;
					}
					next = (nNext==strDER.Length-1) ? '0' : strDER[nNext];
					if(next>='0' && next<='9')
					{
						n2 = (uint)(next-'0');
					}
					else if(next>='a' && next<='f')
					{
						n2 = (uint)(next-'a'+10);
					}
					else if(next>='A' && next<='F')
					{
						n2 = (uint)(next-'A'+10);
					}
					else
					{
						// When the following character is not hex, the high nibble is dropped and
						// scanning resumes one past it, not at nNext.
						continue;
					}
					
					// Moving to nNext consumes the low nibble and any whitespace before it.
					nIndex = nNext;
					
					// Example: 'F' followed by '3' gives n1 = 15 and n2 = 3, so 3 + 16*15 = 243
					// (0xF3).
					ms.WriteByte((byte)(n2+16*n1));
				}
				#endregion
			}
			
			return ms.ToArray();
		}
		
		/// <summary>
		/// Holds what is needed to produce the signature bytes for one signing: a .NET CmsSigner or
		/// a CmsBuilder, plus the timestamp, delayed-signing, digest and size settings. UsesBuilder
		/// becomes true once a CmsBuilder exists; until then the CmsSigner path is used.
		/// CustomDigestDelegate, key info, signature size and level are all read inside
		/// SetCertificate, so they must be set before it is called.
		/// </summary>
		public sealed class Signer
		{
			private CmsSigner m_cmsSigner;
			private CmsBuilder m_builder;
			private bool m_silent;
			/// <summary>
			/// Cached estimate of the encoded signature size. 0 means not yet computed;
			/// SetCertificate and SetCmsSigner reset it so that a new signer gets a fresh estimate.
			/// </summary>
			private int m_signatureLength;
			/// <summary>
			/// When set, this forces the builder path. In delayed mode it also turns the computed
			/// digest into the final signature bytes.
			/// </summary>
			public SignatureCallbacks.DigestDelegate CustomDigestDelegate;
			private Uri m_tsa;
			private bool m_delayedSigning;
			private string m_signerName;
			private DateTime m_signingTime;
			private CertStorageLevel m_level;
			private CertificateInfo m_keyInfo;
			/// <summary>
			/// Size supplied by the caller. It is the estimate for delayed signing with a delegate,
			/// and it is passed to a CmsBuilder created without a certificate.
			/// </summary>
			private int m_signatureSize;
			/// <summary>
			/// Scale in tenths applied to size estimates, e.g. 15 means 150 percent. The
			/// constructor overwrites this initial value.
			/// </summary>
			private int m_sizeFactor = 15;
			private Oid m_digestAlgorithm = new Oid(Const.DefaultDigestOid);
			
			public Signer(int sizeFactor)
			{
				m_sizeFactor = sizeFactor;
			}
			
			public bool UsesCmsSigner()
			{
				return !UsesBuilder();
			}
			
			public bool UsesBuilder()
			{
				return m_builder!=null;
			}
			
			public Uri GetTimeStampUrl()
			{
				return m_tsa;
			}
			
			public void SetTimeStampUrl(Uri tsa)
			{
				m_tsa = tsa;
			}
			
			public bool GetDelayedSigning()
			{
				return m_delayedSigning;
			}
			
			public void SetDelayedSigning(bool delayedSigning)
			{
				m_delayedSigning = delayedSigning;
			}
			
			public Oid GetDigestAlgorithm()
			{
				return m_digestAlgorithm;
			}
			
			public void SetDigestAlgorithm(Oid digestAlgorithm)
			{
				m_digestAlgorithm = digestAlgorithm;
			}
			
			public string GetSignerName()
			{
				return m_signerName;
			}
			
			private void SetSignerName(string signerName)
			{
				m_signerName = signerName;
			}
			
			public DateTime GetSigningTime()
			{
				return m_signingTime;
			}
			
			private void SetSigningTime(DateTime signingTime)
			{
				m_signingTime = signingTime;
			}
			
			public CertStorageLevel GetLevel()
			{
				return m_level;
			}
			
			public void SetLevel(CertStorageLevel level)
			{
				m_level = level;
			}
			
			public CertificateInfo GetKeyInfo()
			{
				return m_keyInfo;
			}
			
			public void SetKeyInfo(CertificateInfo keyInfo)
			{
				m_keyInfo = keyInfo;
			}
			
			public int GetSignatureSize()
			{
				return m_signatureSize;
			}
			
			public void SetSignatureSize(int signatureSize)
			{
				m_signatureSize = signatureSize;
			}
			
			/// <summary>
			/// Space reserved when a timestamp will be attached: the signature estimate doubled
			/// plus 2048. For example, an estimate of 4000 gives 10048.
			/// </summary>
			public int GetTimeStampedLength()
			{
				return 2048+GetSignatureLength()*2;
			}
			
			/// <summary>
			/// Builds the chain with AllFlags, which ignores every verification error, so an
			/// untrusted chain still yields its elements. It sums the raw sizes of all elements
			/// plus the certificate once more, scales the total by m_sizeFactor tenths and applies
			/// a floor of 2000. Example: three 1200-byte elements give 3600 + 1200 = 4800, and a
			/// factor of 15 yields 7200.
			/// </summary>
			private int EstimateLength(X509Certificate2 cert)
			{
				X509Chain chain = new X509Chain();
				chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllFlags;
				chain.Build(cert);
				
				int total = 0;
				foreach(X509ChainElement element in chain.ChainElements)
				{
					total += element.Certificate.RawData.Length;
				}
				total += cert.RawData.Length;
				return Math.Max(2000,total*m_sizeFactor/10);
			}
			
			/// <summary>
			/// Computes the size estimate once and caches it. The builder estimates its own size.
			/// Delayed signing uses the caller's size when a delegate is set, otherwise 2048
			/// scaled, e.g. 2048*15/10 = 3072. The CmsSigner path estimates from its certificate
			/// chain, so SetCmsSigner must have run first.
			/// </summary>
			public int GetSignatureLength()
			{
				if(m_signatureLength<=0)
				{
					if(UsesBuilder())
					{
						m_signatureLength = m_builder.EstimateLength(m_sizeFactor);
					}
					else if(GetDelayedSigning())
					{
						m_signatureLength = CustomDigestDelegate!=null ? GetSignatureSize() : 2048*m_sizeFactor/10;
					}
					else
					{
						m_signatureLength = EstimateLength(m_cmsSigner.Certificate);
					}
				}
				return m_signatureLength;
			}
			
			/// <summary>
			/// Produces the signature over the two byte ranges of the built document. The builder
			/// path passes the custom delegate along. The CmsSigner path makes a detached SignedCms
			/// (second constructor argument true), so the content is hashed but not embedded in the
			/// encoded result.
			/// </summary>
			public byte[] Sign(IntPtr data,long start1,long length1,long start2,long length2)
			{
				byte[] content = BuildDocForDigestCalculation(data,start1,length1,start2,length2);
				if(m_builder!=null)
				{
					return m_builder.Sign(content,CustomDigestDelegate);
				}
				
				SignedCms cms = new SignedCms(new ContentInfo(content),true);
				// m_silent is the silent flag of ComputeSignature, which decides whether the
				// platform may prompt the user while it uses the private key.
				cms.ComputeSignature(m_cmsSigner,m_silent);
				return cms.Encode();
			}
			
			/// <summary>
			/// Copies two regions of the unmanaged buffer into one managed array: first [start1,
			/// start1+length1), then [start2, start2+length2) directly after it. The combined
			/// length must fit in an int because arrays are int-indexed; larger documents raise
			/// FileTooLargeToSign.
			/// </summary>
			public byte[] BuildDocForDigestCalculation(IntPtr data,long start1,long length1,long start2,long length2)
			{
				if(ParseUtils.IsSumOutOfIntRange(length1,length2))
				{
					throw MuPDF2Exception.Create(Errors.FileTooLargeToSign);
				}
				
				int len1 = (int)length1;
				int len2 = (int)length2;
				byte[] ret = new byte[length1+length2];
				Logic.MemCpy(StaticMath.Offset(data,start1),ret,0,len1);
				Logic.MemCpy(StaticMath.Offset(data,start2),ret,len1,len2);
				return ret;
			}
			
			public void SetCertificate(Stream stream,string password)
			{
				SetCertificate(stream,password,null);
			}
			
			/// <summary>
			/// Loads a certificate with its key from stream data and a password. The password is
			/// copied into a SecureString, the bytes are read into an array, and any load failure
			/// is wrapped as UnableToLoadCertificate. The certificate is then registered with
			/// silent mode on and the whole chain included.
			/// </summary>
			public void SetCertificate(Stream stream,string password,string digestOid)
			{
				byte[] data;
				MemoryStream ms;
				SecureString securePassword = new SecureString();
				foreach(char c in password)
				{
					securePassword.AppendChar(c);
				}
				
				X509Certificate2 cert = null;
				try
				{
					// The bytes are obtained in one of three ways. A non-seekable stream is copied
					// in full. A MemoryStream at position 0 is taken whole with ToArray. Any other
					// seekable stream is read from its current position to its end, and that
					// remainder must not exceed int.MaxValue bytes.
					if(!stream.CanSeek)
					{
						ms = new MemoryStream();
						stream.CopyTo(ms);
						data = ms.ToArray();
					}
					else if(stream.Position==0 && (ms = stream as MemoryStream)!=null)
					{
						data = ms.ToArray();
					}
					else
					{
						if(stream.Length-stream.Position>int.MaxValue)
						{
							throw MuPDF2Exception.Create(Errors.CertificateStreamTooLarge);
						}
						data = new byte[(int)(stream.Length-stream.Position)];
						stream.Read(data,0,data.Length);
					}
					cert = new X509Certificate2(data,securePassword,X509KeyStorageFlags.Exportable);
				}
				catch(Exception e)
				{
					throw MuPDF2Exception.Create(Errors.UnableToLoadCertificate,e);
				}
				
				SetCertificate(cert,securePassword,digestOid==null ? null : new Oid(digestOid),true,X509IncludeOption.WholeChain);
			}
			
			public void SetCertificate(X509Certificate2 cert,bool silent)
			{
				SetCertificate(cert,null,null,silent,X509IncludeOption.WholeChain);
			}
			
			public void SetCertificate(X509Certificate2 cert,bool silent,Oid digest,X509IncludeOption? includeOption)
			{
				SetCertificate(cert,null,digest,silent,includeOption);
			}
			
			/// <summary>
			/// Chooses the signing path. With no certificate, no password and a delegate, a
			/// CmsBuilder is made from the stored key info and signature size alone. Otherwise the
			/// certificate needs a private key unless a delegate will sign. The builder is used
			/// when CryptoUtils.RequiresCmsBuilder says so or a delegate exists. The CmsSigner is
			/// used only at the CMS storage level, and any other level is rejected.
			/// </summary>
			public void SetCertificate(X509Certificate2 cert,SecureString password,Oid digest,bool silent,X509IncludeOption? includeOption)
			{
				if(cert==null && password==null && CustomDigestDelegate!=null)
				{
					// This early return does not reset m_signatureLength, so an estimate cached
					// earlier is kept on this path.
					m_builder = new CmsBuilder(digest,GetKeyInfo(),GetSignatureSize());
					return;
				}
				
				if(!cert.HasPrivateKey && CustomDigestDelegate==null)
				{
					throw MuPDF2Exception.Create(Errors.CertificateHasNoPrivateKey);
				}
				
				if(CryptoUtils.RequiresCmsBuilder(cert) || CustomDigestDelegate!=null)
				{
					m_builder = new CmsBuilder(cert,password,silent,digest,GetLevel());
					SetSignerName(m_builder.GetSignerName(cert));
					SetSigningTime(DateTime.Now);
					// An explicitly set timestamp URL takes priority. The builder's URL is adopted
					// only when none is set, and a builder that reports a URL but returns null is
					// an error.
					if(GetTimeStampUrl()==null && m_builder.HasTimeStampUrl())
					{
						SetTimeStampUrl(m_builder.GetTimeStampUrl());
						if(GetTimeStampUrl()==null)
						{
							throw new MuPDF2Exception(Errors.NoTimeStampUrl);
						}
					}
				}
				else if(GetLevel()==CertStorageLevel.CMS)
				{
					SetCmsSigner(cert,silent,digest,includeOption);
				}
				else
				{
					throw MuPDF2Exception.Create(Errors.SigningLevelNotSupported);
				}
				
				// Clears the cached size so that GetSignatureLength recomputes it for the new
				// signer.
				m_signatureLength = 0;
			}
			
			/// <summary>
			/// Configures the .NET CmsSigner path. The include option defaults to WholeChain, and
			/// the digest OID is normalised through CryptoUtils.GetDigestOid. The signer name is
			/// the subject's common name, or empty when it is absent or not a string. A
			/// signing-time signed attribute carrying the current local time is added. Each call
			/// builds a new CmsSigner, so attributes from an earlier call are not carried over.
			/// </summary>
			public void SetCmsSigner(X509Certificate2 cert,bool silent,Oid digest,X509IncludeOption? includeOption)
			{
				m_silent = silent;
				m_cmsSigner = new CmsSigner(cert);
				m_cmsSigner.IncludeOption = includeOption.HasValue ? includeOption.Value : X509IncludeOption.WholeChain;
				if(digest!=null)
				{
					m_cmsSigner.DigestAlgorithm = new Oid(CryptoUtils.GetDigestOid(digest.Value));
				}
				
				// take the common name from the subject
				MemoryStream ms = new MemoryStream(cert.SubjectName.RawData);
				try
				{
					Asn1Reader reader = new Asn1Reader(ms);
					X509Name subject = new X509Name((Asn1Sequence)reader.ReadObject());
					int index = subject.GetOidList().IndexOf(X509Name.CommonName);
					string commonName;
					if(index>=0)
					{
						commonName = subject.GetValueList()[index] as string ?? string.Empty;
					}
					else
					{
						commonName = string.Empty;
					}
					SetSignerName(commonName);
				}
				finally
				{
					ms.Dispose();
				}
				
				SetSigningTime(DateTime.Now);
				m_cmsSigner.SignedAttributes.Add(new Pkcs9SigningTime(GetSigningTime()));
				m_signatureLength = 0;
			}
		}
		
		/// <summary>
		/// Entry points that run one full signing pass on a document and deliver the signed bytes
		/// as a file, a written stream, a byte array or a stream.
		/// </summary>
		public static class Utils
		{
			/// <summary>
			/// True when IDoc.AllAcroForms returns a positive number; the Signer it outputs is
			/// ignored.
			/// </summary>
			public static bool HasCMS(IDoc iDoc)
			{
				Signer sig;
				return iDoc.AllAcroForms(out sig)>0;
			}
			
			/// <summary>
			/// Writes the signed document to a new file. On any failure the partial file is
			/// deleted, errors from that deletion are swallowed, and the original exception is
			/// rethrown.
			/// </summary>
			public static void WriteSignedStream(IDoc iDoc,string fileName)
			{
				try
				{
					using(FileStream fs = FileSystemUtils.GetFileStream(fileName,FileMode.Create,FileAccess.Write))
					{
						WriteSignedStream(iDoc,fs);
					}
				}
				catch
				{
					try
					{
						if(File.Exists(fileName))
						{
							File.Delete(fileName);
						}
					}
					catch
					{
					}
					
					throw;
				}
			}
			
			/// <summary>
			/// Passes false for useFullFile, so no int-range limit applies: the buffer is written
			/// by address with its long length. The built buffer is released once writing ends,
			/// whether or not it succeeded.
			/// </summary>
			public static void WriteSignedStream(IDoc iDoc,Stream target)
			{
				SignRef refToSign = default(SignRef);
				try
				{
					refToSign.DetermineSignRef(iDoc,false);
					FileSystemUtils.WriteData(target,refToSign.data.GetAddress(),refToSign.length);
				}
				catch
				{
					throw;
				}
				finally
				{
					refToSign.data.Release();
				}
			}
		
			/// <summary>
			/// Copies the signed document into a managed array. useFullFile is therefore true, so
			/// documents beyond int range are rejected before any copy.
			/// </summary>
			public static byte[] GetSignedStream(IDoc iDoc)
			{
				#region body
				SignRef refToSign = default(SignRef);
				try
				{
					refToSign.DetermineSignRef(iDoc,true);
					byte[] ret = new byte[refToSign.length];
					Logic.MemCpy(refToSign.data.GetAddress(),ret,0,ret.Length);
					return ret;
				}
				finally
				{
					refToSign.data.Release();
				}
				#endregion
			}
			
			/// <summary>
			/// Returns a stream that takes ownership of the built buffer. The buffer is released
			/// here only when the stream was never created; otherwise freeing it is left to
			/// FreedBufferStream.
			/// </summary>
			public static Stream GetSignedStreamAsStream(IDoc iDoc)
			{
				#region body
				FreedBufferStream ret = null;
				SignRef refToSign = default(SignRef);
				try
				{
					refToSign.DetermineSignRef(iDoc,true);
					ret = new FreedBufferStream(refToSign.data,refToSign.length);
				}
				finally
				{
					if(ret==null)
					{
						refToSign.data.Release();
					}
				}
				return ret;
				#endregion
			}
			
			
			/// <summary>
			/// Result of one signing pass: the built document buffer and its length, already
			/// patched with the final ByteRange and signature. Whoever holds it must release data.
			/// </summary>
			[StructLayout(LayoutKind.Auto)]
			internal struct SignRef
			{
				public DataPtr data;
				public long length;

				/// <summary>
				/// Runs the whole signing pass. It prepares the signature dictionary, sets a random
				/// ByteRange marker and a random-digit Contents placeholder, and has IDoc build the
				/// document. It then finds both in the built bytes and writes the real ByteRange
				/// over the marker. Every byte outside the placeholder is signed or digested, the
				/// result is optionally timestamped and written as hex into the placeholder, and
				/// ByteRange and Contents are finally stored back on the field.
				/// </summary>
				public void DetermineSignRef(IDoc iDoc,bool useFullFile)
				{
					#region body
					// get the field
					Signer sig;
					byte[] signedData;
					int nSigField = PrepareSigField(iDoc,out sig);
					int signLength;
					long signEnd;
					Uri tsa;
					long signStart;

					// marker used to find the ByteRange in the built document
					string marker = Const.ByteRangeMarker+RandomDigits(57);
					// The marker ends in random digits so that a search of the built bytes finds
					// this entry and not other document text.
					iDoc.SetText(nSigField,Const.RawByteRange,marker);
					HashAlgorithm hash;
					string mes;
					
					// add a placeholder for the signature
					// if we are going to add a timestamp need to add more space
					string placeholder = RandomDigits(sig.GetTimeStampUrl()!=null && (!sig.GetDelayedSigning() || sig.CustomDigestDelegate==null) ? sig.GetTimeStampedLength() : sig.GetSignatureLength());
					// The placeholder uses the timestamped length when a TSA URL is set, unless
					// delayed signing with a delegate is in use; otherwise it uses the signature
					// length. ids names the object that BuildDoc must build with the placeholders.
					int[] ids = new int[]{nSigField};
					try
					{
						iDoc.SetText(nSigField,Const.RawContents,placeholder);
						data = iDoc.BuildDoc(ids,out length);
					}
					finally
					{
						// Runs whether or not BuildDoc succeeds.
						iDoc.SetText(nSigField,Const.RawContentsCleanup,Const.Null);
					}
					
					// Only the byte-array path needs the length within int range; the stream
					// writer passes false and can handle longer buffers.
					if(useFullFile && ParseUtils.IsOutOfIntRange(length))
					{
						throw MuPDF2Exception.Create(Errors.FileTooLargeToSign);
					}

					byte[] placeholderBytes;
					string byteRange;
					char[] signature;
					
					#region placeholders for signature/ByteRange
					// The ByteRange text overwrites the byte before the marker and the marker
					// itself. It is padded with spaces to that width, so the document length and
					// all later offsets stay unchanged.
					int byterangePadding = marker.Length+1;
					placeholderBytes = iDoc.GetBytes(nSigField,ids[0],placeholder,true,true,true);
					// IndexOf compares only the first 64 characters of a pattern and returns the
					// first position where they all match.
					long byteRangeOffSet = IndexOf(data.GetAddress(),length,marker,64)-1;
					signStart = IndexOf(data.GetAddress(),length,placeholderBytes,64);
					signLength = placeholderBytes.Length;
					signEnd = signStart+signLength;
					// Example: in a 50000-byte build, a 4098-byte placeholder at 3000 gives
					// signEnd 7098 and "[ 0000000000 3000 7098 42902 ] ". Bytes 0..2999 and
					// 7098..49999 are then covered.
					byteRange = string.Format(NumberFormatInfo.InvariantInfo,"[ 0000000000 {0} {1} {2} ] ",signStart,signEnd,length-signEnd);
					
					// replace at offsets
					WriteString(byteRange.PadRight(byterangePadding,' '),data.GetAddress(),byteRangeOffSet);
					#endregion
					
					// in delayed mode only the digest is needed, otherwise sign the covered data
					if(sig.GetDelayedSigning())
					{
						// Delayed signing only hashes the covered bytes with the configured
						// digest; the digest becomes signedData for later conversion. Hash
						// failures are wrapped in a single error.
						try
						{
							using(hash = CmsBuilder.GetHashAlgorithm(sig.GetDigestAlgorithm()))
							{
								signedData = hash.ComputeHash(sig.BuildDocForDigestCalculation(data.GetAddress(),0,signStart,signEnd,length-signEnd));
							}
						}
						catch(Exception e)
						{
							throw MuPDF2Exception.Create(Errors.ErrorMessage1,e);
						}
					}
					else
					{
						// The ranges passed to Sign exclude exactly the placeholder: [0,
						// signStart) and [signEnd, length).
						signedData = sig.Sign(data.GetAddress(),0,signStart,signEnd,length-signEnd);
					}

					// Hex output needs two characters per byte plus '<' and '>', so n bytes fit
					// only if 2n+2 <= signLength; a 2000-byte result, for example, needs 4002. The
					// delegate or timestamp step runs only when the first result already fits. The
					// same test is repeated below on the final bytes.
					if(((2*signedData.Length)+2)<=signLength)
					{
						tsa = sig.GetTimeStampUrl();
						
						if(sig.GetDelayedSigning())
						{
							if(sig.CustomDigestDelegate!=null)
							{
								try
								{
									// The delegate receives the digest and returns the signature
									// bytes; null or empty output is rejected.
									signedData = sig.CustomDigestDelegate(signedData);
								}
								catch(Exception e)
								{
									throw MuPDF2Exception.Create(Errors.ErrorMessage2,e);
								}

								if(signedData==null || signedData.Length==0)
								{
									throw MuPDF2Exception.Create(Errors.CustomDigestMethodReturnedBadDataInvalid);
								}
							}
							else
							{
								// the timestamp authority provides the signature
								if(tsa==null)
								{
									throw MuPDF2Exception.Create(Errors.TSARequiredToDecode);
								}

								try
								{
									// Without a delegate, delayed signing requires a TSA, which
									// turns the digest into a timestamp token that becomes the
									// signature.
									signedData = new TimeStampClient(tsa).DecodeTimeStamp(signedData,sig.GetDigestAlgorithm().Value);
								}
								catch(Exception e)
								{
									throw MuPDF2Exception.Create(Errors.ErrorMessage3+tsa.ToString(),e);
								}
							}
						}
						else if(tsa!=null)
						{
							// if we have got a TSA fetch the cryptographic timestamp
							try
							{
								// The TSA response built from the signature replaces signedData.
								// This is why a URL makes the placeholder use
								// GetTimeStampedLength.
								signedData = new TimeStampClient(tsa).CreateTimeStampData(signedData,sig.GetDigestAlgorithm().Value);
							}
							catch(Exception e)
							{
								throw MuPDF2Exception.Create(Errors.ErrorMessage4+tsa.ToString(),e);
							}
						}
					}

					// The error message names the path that produced the oversized data: delayed
					// signing with a delegate, a custom delegate, or default signing.
					if(((2*signedData.Length)+2)>signLength)
					{
						if(sig.CustomDigestDelegate!=null)
						{
							if(sig.GetDelayedSigning())
							{
								mes = Errors.DelayedSigning;
							}
							else
							{
								mes = Errors.CustomDigestMethod;
							}
						}
						else
						{
							mes = Errors.DefaultSigning;
						}
							
						throw MuPDF2Exception.Create(Errors.ThePasswordedSignatureIsTooLongForTheSpace+signedData.Length+Errors.BytesOfSigningMethod+mes);
					}
					
					// FillContents writes the hex into the buffer. signature receives the raw byte
					// values as chars in its first positions and NUL in the rest, and it is stored
					// as the field's Contents text.
					signature = new char[signLength];
					FillContents(data.GetAddress(),signStart,signedData,signLength,signature);

					// re-set placeholders
					iDoc.SetText(nSigField,Const.ByteRange,byteRange);
					iDoc.SetText(nSigField,Const.Contents,new string(signature));
					#endregion
				}
				
				/// <summary>
				/// Finds the signature field and its signer, and creates the signature dictionary
				/// if the field has none. It fills in the filter, subfilter and build properties,
				/// sets the root's signature flags, and applies any field lock. It returns the
				/// dictionary id, which DetermineSignRef then uses as the object for the
				/// placeholders.
				/// </summary>
				private static int PrepareSigField(IDoc iDoc,out Signer sig)
				{
					// check or fix the version
					if(iDoc.GetText(iDoc.GetRoot(),Const.Version)=="")
					{
						// Written only when the root's version text is empty; an existing value is
						// kept.
						iDoc.SetText(iDoc.GetRoot(),Const.VersionValue,string.Empty);
					}
					
					int nField = iDoc.AllAcroForms(out sig);
					bool isNew = false;
					int nSigDict = iDoc.GetInt(nField,Const.SigDict);
					// A template is used for a new dictionary only if it has at least 4 characters
					// and starts with the dictionary opener. Otherwise the empty default is used,
					// and isNew forces the filter fallback below.
					if(nSigDict==0)
					{
						string text = iDoc.GetText(nField,Const.SigTemplate);
						if(text.Length<4 || !text.StartsWith(Const.DictStart,StringComparison.Ordinal))
						{
							isNew = true;
							text = Const.EmptySigDict;
						}
						nSigDict = iDoc.AddObject(text);
						iDoc.SetInt(nField,Const.SigDict,nSigDict);
					}
					
					// Only the builder path sets the filter, subfilter and build data here. The
					// CmsSigner path relies on the fallbacks after this block.
					if(sig.UsesBuilder())
					{
						if(sig.GetLevel()!=CertStorageLevel.CMS)
						{
							iDoc.SetMinimumVersion(nSigDict,20);
						}
						
						if(sig.GetDelayedSigning())
						{
							iDoc.SetText(nSigDict,Const.Filter,Const.FilterTimeStamp);
							iDoc.SetText(nSigDict,Const.SubFilter,Const.SubFilterTimeStamp);
						}
						else
						{
							iDoc.SetText(nSigDict,Const.Filter,Const.FilterDefault);
							if(sig.GetLevel()!=CertStorageLevel.CMS)
							{
								iDoc.SetText(nSigDict,Const.SubFilter,Const.SubFilterCades);
								Version version = Assembly.GetExecutingAssembly().GetName().Version;
								iDoc.SetText(nSigDict,Const.PropBuildFilter,Const.PropBuildFilterValue);
								// AppInfo holds semicolon-separated values. With at least three
								// parts they name the application, and this product is recorded
								// under the PubSec entries instead. For example, "Name;12;1.0"
								// gives app name Name, revision 12 and version 1.0.
								string[] app = iDoc.GetText(0,Const.AppInfo).Split(new char[]{';'});
								if(app.Length<3)
								{
									iDoc.SetText(nSigDict,Const.AppName,Const.ProductName);
									iDoc.SetInt(nSigDict,Const.AppRevision,ProductInfo.GetRevision());
									iDoc.SetText(nSigDict,Const.AppVersion,version.ToString());
								}
								else
								{
									iDoc.SetText(nSigDict,Const.AppName,app[0]);
									iDoc.SetText(nSigDict,Const.AppRevision,app[1]);
									iDoc.SetText(nSigDict,Const.AppVersion,app[2]);
									iDoc.SetText(nSigDict,Const.PubSecName,Const.ProductName);
									iDoc.SetInt(nSigDict,Const.PubSecRevision,ProductInfo.GetRevision());
									iDoc.SetText(nSigDict,Const.PubSecVersion,version.ToString());
								}
								iDoc.SetText(nSigDict,Const.AppOS,Environment.OSVersion.VersionString);
								// One AppModule entry is set for each matching loaded DLL, in
								// process module order.
								foreach(string module in GetModuleVersions())
								{
									iDoc.SetText(nSigDict,Const.AppModule,module);
								}
							}
						}
					}
					
					iDoc.SetText(iDoc.GetRoot(),Const.SigFlagsKey,Const.SigFlagsValue);
					// A new dictionary, or one with no filter name, gets the fallback filter. A
					// filter that has the known prefix but no subfilter then gets
					// Const.Adbe_x509_rsa_sha1.
					if(isNew || iDoc.GetText(nSigDict,Const.FilterName).Length==0)
					{
						iDoc.SetText(nSigDict,Const.FilterKey,Const.FilterFallback);
					}
					if(iDoc.GetText(nSigDict,Const.FilterName).StartsWith(Const.FilterPrefix) && iDoc.GetText(nSigDict,Const.SubFilterName).Length==0)
					{
						iDoc.SetText(nSigDict,Const.SubFilter,Const.Adbe_x509_rsa_sha1);
					}
					
					// apply any field lock
					int nLock = iDoc.GetInt(nField,Const.Lock);
					// A lock adds a transform object built from the lock's content and links it as
					// a reference at index ReferenceCount of the signature dictionary. It also
					// marks the field flags and may make other fields read-only. A document
					// timestamp cannot carry a lock.
					if(nLock!=0)
					{
						if(iDoc.GetText(nSigDict,Const.SubFilter)==Const.SubFilterTimeStamp)
						{
							throw new Exception(Errors.TimeStampCannotLock);
						}
						
						int nTransform = iDoc.AddObject(iDoc.GetText(nLock,Const.LockContent));
						iDoc.SetInt(nTransform,Const.TransformP,6);
						iDoc.SetText(nTransform,Const.Filter,Const.TransformFilter);
						iDoc.SetText(nTransform,Const.TransformParams,string.Empty);
						iDoc.SetText(nTransform,Const.SigTemplate,Const.TransformTemplate);
						iDoc.SetText(nSigDict,Const.ReferenceKey,string.Empty);
						int refCount = iDoc.GetInt(nSigDict,Const.ReferenceCount);
						iDoc.SetText(nSigDict,Const.ReferenceType,Const.ReferenceTypeValue);
						iDoc.SetInt(nSigDict,string.Format(Const.ReferenceObjFormat,refCount),nTransform);
						iDoc.SetInt(nSigDict,string.Format(Const.ReferenceDataFormat,refCount),iDoc.GetRoot());
						iDoc.SetText(iDoc.GetRoot(),Const.SigFlagsKey,Const.SigFlagsValue);
						
						// The field flags are read through one key and written back through
						// another with bit 128 set; existing bits are preserved.
						int flags = iDoc.GetInt(nField,Const.FieldFlagsRead);
						flags |= 128;
						iDoc.SetInt(nField,Const.FieldFlagsWrite,flags);
						
						string action = iDoc.GetText(nTransform,Const.LockAction);
						// For All, Exclude and Include, fields are collected by name from the
						// root's comma-separated field id list. When two ids share a name, the
						// later one wins.
						if(action==Const.LockAll || action==Const.LockExclude || action==Const.LockInclude)
						{
							Dictionary<string,int> fields = new Dictionary<string,int>();
							foreach(string item in iDoc.GetText(iDoc.GetRoot(),Const.FieldList).Split(new char[]{','}))
							{
								int id = int.Parse(item);
								fields[iDoc.GetText(id,Const.FieldName)] = id;
							}
							
							if(action==Const.LockExclude || action==Const.LockInclude)
							{
								HashSet<string> names = new HashSet<string>();
								int count = iDoc.GetInt(nTransform,Const.LockFieldCount);
								for(int i = 0;i<count;i++)
								{
									names.Add(iDoc.GetText(nTransform,string.Format(Const.LockFieldFormat,i)));
								}
								
								// Exclude removes the listed names, and Include keeps only fields
								// whose names are listed; listed names that match no field are
								// ignored. With All, every field stays.
								if(action==Const.LockExclude)
								{
									foreach(string name in names)
									{
										fields.Remove(name);
									}
								}
								
								if(action==Const.LockInclude)
								{
									Dictionary<string,int> included = new Dictionary<string,int>();
									foreach(KeyValuePair<string,int> pair in fields)
									{
										if(names.Contains(pair.Key))
										{
											included.Add(pair.Key,pair.Value);
										}
									}
									fields = included;
								}
							}
							
							// make the locked fields read-only
							foreach(KeyValuePair<string,int> pair in fields)
							{
								// Each widget of each remaining field gets bit 1 set in its flags,
								// and its other bits are kept.
								foreach(string item in iDoc.GetText(pair.Value,Const.WidgetList).Split(new char[]{','}))
								{
									int widget = int.Parse(item);
									int widgetFlags = iDoc.GetInt(widget,Const.WidgetFlagsRead);
									widgetFlags |= 1;
									iDoc.SetInt(widget,Const.WidgetFlagsWrite,widgetFlags);
								}
							}
						}
					}
					
					return nSigDict;
				}
				
				/// <summary>
				/// Lists loaded DLLs whose file names contain either module pattern, each entry as
				/// name, CrLf and file version. Entries longer than 80 characters are cut to 77 and
				/// followed by Const.Ellipsis.
				/// </summary>
				private static List<string> GetModuleVersions()
				{
					string name,entry;
					List<string> ret = new List<string>();
					foreach(ProcessModule module in Process.GetCurrentProcess().Modules)
					{
						name = Path.GetFileName(module.FileName);
						if(name.EndsWith(Const.DllExtension,StringComparison.InvariantCultureIgnoreCase))
						{
							if(name.IndexOf(Const.ModulePattern1,StringComparison.InvariantCultureIgnoreCase)>=0 || name.IndexOf(Const.ModulePattern2,StringComparison.InvariantCultureIgnoreCase)>=0)
							{
								entry = name+Const.CrLf+module.FileVersionInfo.FileVersion;
								if(entry.Length>80)
								{
									entry = entry.Substring(0,77)+Const.Ellipsis;
								}
								ret.Add(entry);
							}
						}
					}
					return ret;
				}
				
				/// <summary>
				/// Finds the first position where the first maxMatch characters of pattern (capped
				/// at its length) equal the bytes at data, trying positions 0 through length minus
				/// the pattern length. Returns -1 when nothing matches or maxMatch is not positive.
				/// Characters are compared with byte values, so only single-byte text can match.
				/// </summary>
				private static long IndexOf(IntPtr data,long length,string pattern,int maxMatch)
				{
					if(maxMatch>pattern.Length)
					{
						maxMatch = pattern.Length;
					}
					if(maxMatch<=0)
					{
						return -1;
					}
					
					int offset = 0;
					for(long pos = 0;pos<=length-pattern.Length;pos++)
					{
						int matched = 0;
						while(Logic.ReadByte(data,offset+matched)==pattern[matched])
						{
							if(++matched>=maxMatch)
							{
								return pos;
							}
						}
						// offset stays an int. Before offset plus matched could overflow, the base
						// pointer is advanced by offset and offset restarts at 0, while pos keeps
						// the true long position.
						if(++offset>int.MaxValue-maxMatch)
						{
							data = StaticMath.Offset(data,offset);
							offset = 0;
						}
					}
					return -1;
				}
				
				/// <summary>
				/// The same search for a byte pattern; it locates the encoded placeholder.
				/// </summary>
				private static long IndexOf(IntPtr data,long length,byte[] pattern,int maxMatch)
				{
					if(maxMatch>pattern.Length)
					{
						maxMatch = pattern.Length;
					}
					if(maxMatch<=0)
					{
						return -1;
					}
					
					int offset = 0;
					for(long pos = 0;pos<=length-pattern.Length;pos++)
					{
						int matched = 0;
						while(Logic.ReadByte(data,offset+matched)==pattern[matched])
						{
							if(++matched>=maxMatch)
							{
								return pos;
							}
						}
						if(++offset>int.MaxValue-maxMatch)
						{
							data = StaticMath.Offset(data,offset);
							offset = 0;
						}
					}
					return -1;
				}
				
				/// <summary>
				/// Writes each char of str as one byte at data+offset, overwriting in place;
				/// characters above 255 lose their high bits.
				/// </summary>
				private static void WriteString(string str,IntPtr data,long offset)
				{
					data = StaticMath.Offset(data,offset);
					for(int i = 0;i<str.Length;i++)
					{
						Logic.WriteByte(data,i,(byte)str[i]);
					}
				}
				
				/// <summary>
				/// Returns count decimal digits, each a nonzero byte from a cryptographic RNG taken
				/// modulo 10. It supplies both the marker suffix and the placeholder.
				/// </summary>
				private static string RandomDigits(int count)
				{
					byte[] random = new byte[count];
					using(RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
					{
						rng.GetNonZeroBytes(random);
					}
					
					char[] digits = new char[count];
					for(int i = 0;i<count;i++)
					{
						digits[i] = (char)(random[i]%10+'0');
					}
					return new string(digits);
				}
				
				/// <summary>
				/// Writes '&lt;', two uppercase hex digits per byte, '0' padding and '&gt;', so
				/// exactly length bytes are written from offset. For example, length 10 with 3
				/// bytes gives '&lt;', 6 hex digits, 2 zeros and '&gt;'. Returns offset+length. The
				/// caller must ensure that 2*signedData.Length+2 &lt;= length.
				/// </summary>
				private static long FillContents(IntPtr data,long offset,byte[] signedData,int length,char[] chars)
				{
					data = StaticMath.Offset(data,offset);
					Logic.SetByte(data,(byte)'<');
					int pos = 1;
					int i = 0;
					uint nibble;
					while(i<signedData.Length)
					{
						nibble = (uint)signedData[i]>>4;
						Logic.WriteByte(data,pos,(byte)(nibble<10 ? nibble+'0' : nibble-10+'A'));
						nibble = signedData[i]&15u;
						Logic.WriteByte(data,pos+1,(byte)(nibble<10 ? nibble+'0' : nibble-10+'A'));
						if(chars!=null)
						{
							chars[i] = (char)signedData[i];
						}
						i++;
						pos += 2;
					}
					
					// pad the rest of the space with zeros
					int padding = length-signedData.Length*2-2;
					for(int j = 0;j<padding;j++,pos++)
					{
						Logic.WriteByte(data,pos,(byte)'0');
					}
					Logic.WriteByte(data,pos,(byte)'>');
					return offset+(pos+1);
				}
			}
		}
		
		public sealed partial class Verifier
		{
			/// <summary>
			/// Construct a new SignatureVerifier instance
			/// </summary>
			/// <param name="iDoc">The Document object to be verified</param>
			/// <param name="nSigField">The num of the signature field</param>
			/// <param name="sSubFilter">The SubFilter of the signature</param>
			/// <param name="sigModTime">The time to assume for the signature</param>
			public Verifier(IDoc iDoc,int nSigField,string sSubFilter,DateTime sigModTime)
			{
				// m_info must exist before the setters that write into it run. DetermineDetached
				// reads the subfilter, so it runs last.
				SetDoc(iDoc);
				m_info = new SignatureInfo();
				SetSigField(nSigField);
				SetSubFilter(sSubFilter);
				SetAssumeSigTime(sigModTime);
				SetDetached(DetermineDetached());
			}

			public SignatureInfo GetInfo()
			{
				return m_info;
			}

			/// <summary>
			/// Determine whether the signature failed to check
			/// </summary>
			public bool IsInvalid()
			{
				return m_info.IsInvalid();
			}

			private IDoc GetDoc()
			{
				// get the owning document
				return m_iDoc;
			}

			private void SetDoc(IDoc iDoc)
			{
				// set the owning document
				m_iDoc = iDoc;
			}
			
			private int GetSigField()
			{
				return m_info.GetSigFieldNum();
			}
			
			private void SetSigField(int nSigField)
			{
				m_info.SetSigFieldNum(nSigField);
			}
			
			private string GetSubFilter()
			{
				return m_info.subFilter;
			}
			
			private void SetSubFilter(string sSubFilter)
			{
				m_info.subFilter = sSubFilter;
			}
			
			private DateTime GetAssumeSigTime()
			{
				return m_info.assumeSigTime;
			}
			
			private void SetAssumeSigTime(DateTime sigModTime)
			{
				m_info.assumeSigTime = sigModTime;
			}

			private SignedCms GetCms()
			{
				return m_info.GetCms();
			}
			
			/// <summary>
			/// Combines the certificates embedded in the CMS with those read from the separate C
			/// entries, so both sets are available when building chains.
			/// </summary>
			private X509Certificate2Collection GetAllCertificates()
			{
				X509Certificate2Collection all = GetCms().Certificates;
				all.AddRange(m_certEntries);
				return all;
			}
			
			private void SetCms(SignedCms cms)
			{
				m_info.SetCms(GetDoc(),cms);
			}
			
			private bool GetRestrictedSignature()
			{
				return m_info.usesRestrictedSignatureMode;
			}
			
			private void SetRestrictedSignature(bool isRestrictedSignature)
			{
				m_info.usesRestrictedSignatureMode = isRestrictedSignature;
			}
			
			private bool GetDetached()
			{
				return m_info.detached;
			}
			
			private void SetDetached(bool detached)
			{
				m_info.detached = detached;
			}
			
			private bool GetIsChecked()
			{
				return m_isChecked;	
			}
			
			private void SetIsChecked(bool isChecked)
			{
				m_isChecked = isChecked;	
			}
			
			/// <summary>
			/// Rebuilds the CMS from the document, then checks the content hash and the signature
			/// value only; CheckSignature(true) skips certificate validation. invalid is set first
			/// and cleared only after every step passes. A CryptographicException leaves it set
			/// without further notice, while other exceptions propagate, including those from
			/// SetCms and the unsupported timestamp content type.
			/// </summary>
			public void Check()
			{
				SetCms();
				
				try
				{
					m_info.SetInvalid(true);
					GetCms().CheckHash();
					GetCms().CheckSignature(true);

					// A document timestamp must carry TSTInfo content; its time becomes the
					// assumed signing time used in chain checks.
					if(m_info.isDocTimeStamp)
					{
						if(GetCms().ContentInfo.ContentType.Value.ToString()==Const.TSTInfoOid)
						{
							SetAssumeSigTime(TimeStampClient.GetPKCS9SigningTimeData(GetCms()));
						}
						else
						{
							throw new Exception(Errors.UnsupportedTimingOid1+GetCms().ContentInfo.ContentType.Value.ToString()+Errors.UnsupportedTimingOid2);
						}
					}

					m_info.SetInvalid(false);
				}
				catch(CryptographicException){}
			}
			
			/// <summary>
			/// Succeeds when any element of the built chain has a thumbprint string that appears in
			/// the approved list.
			/// </summary>
			private static bool IsApprovedCertificate(X509Chain ch,List<string> approved)
			{
				foreach(X509ChainElement elem in ch.ChainElements)
				{
					if(approved.Contains(elem.Certificate.GetCertHashString()))
					{
						// we're ok
						return true;
					}
				}
				
				// we failed
				return false;
			}
			
			/// <summary>
			/// Builds a chain without revocation checks, at the assumed signing time when one is
			/// known, with extra as additional material. Under BuildSuccessfulChain a successful
			/// build is enough. Otherwise any status other than UntrustedRoot fails, and the
			/// remaining cases pass only if some chain element is approved.
			/// </summary>
			private bool IsValidCertificate(X509Certificate2 cert,X509Certificate2Collection extra,ChainPolicyRequest policy)
			{
				X509Chain ch = new X509Chain();
				
				// if we have got an explicit verification timing
				// then use it
				if(GetAssumeSigTime()!=DateTime.MinValue)
				{
					ch.ChainPolicy.VerificationTime = GetAssumeSigTime();
				}
				
				// check the certificate
				ch.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
				ch.ChainPolicy.ExtraStore.AddRange(extra);
				bool chainSucceeded = ch.Build(cert);
				
				if(policy==ChainPolicyRequest.BuildSuccessfulChain && chainSucceeded)
				{
					// if it builds we're good in this case
					return true;
				}

				// otherwise examine failures a little more
				foreach(X509ChainStatus cs in ch.ChainStatus)
				{
					// (ignore untrusted root)
					if((cs.Status&~X509ChainStatusFlags.UntrustedRoot)!=0)
					{
						return false;
					}
				}

				return IsApprovedCertificate(ch,GetDoc().GetXRefDoc().ApprovedRootHashes());
			}

			/// <summary>
			/// Looks for a timestamp attribute to set the assumed time, ignoring parse errors. With
			/// hasSubFilter, every signer's certificate must pass IsValidCertificate against all
			/// available certificates. Without it, one approved certificate found by
			/// PerformX509Verification is enough.
			/// </summary>
			private bool PerformSubjectVerification(bool hasSubFilter)
			{
				// for all signers
				System.Security.Cryptography.Pkcs.SignerInfoEnumerator si = GetCms().SignerInfos.GetEnumerator();
				while(si.MoveNext())
				{
					System.Security.Cryptography.Pkcs.SignerInfo sign = si.Current;

					try
					{
						// is there a timing attribute?
						System.Security.Cryptography.CryptographicAttributeObjectEnumerator coEnum = GetCms().SignerInfos[0].UnsignedAttributes.GetEnumerator();
						// The attributes always come from SignerInfos[0], whichever signer the
						// outer loop is on.
						while(coEnum.MoveNext())
						{
							System.Security.Cryptography.CryptographicAttributeObject unsignedAttribute = coEnum.Current;

							// do we have an RFC 3161 timestamp?
							if(unsignedAttribute.Oid.Value.ToString()==Const.TimeAttributeOID)
							{
								if(unsignedAttribute.Values.Count>0)
								{
									SetAssumeSigTime(TimeStampClient.GetTimeStampTime(unsignedAttribute.Values[0].RawData));
									// containsTSTime records whether a usable time was actually
									// obtained.
									m_info.containsTSTime = GetAssumeSigTime()!=DateTime.MinValue;
								}
							}
						}
					}
					catch(Exception)
					{
					}
					
					if(hasSubFilter)
					{
						// we check all signers individually
						if(!IsValidCertificate(sign.Certificate,GetAllCertificates(),ChainPolicyRequest.BuildSuccessfulChain))
						{
							return false;
						}
					}
				}
				if(hasSubFilter)
				{
					// if we have got this far we have a match on each signer
					return true;
				}
				else
				{
					// otherwise any approved certificate will do
					return PerformX509Verification();
				}
			}

			/// <summary>
			/// With no approved roots but some certificates present, PartialSignatureException
			/// tells the caller that a trust anchor is needed. Otherwise each certificate is tried
			/// with the approved roots as extra material, and the first one that passes ends the
			/// search.
			/// </summary>
			private bool PerformX509Verification()
			{
				if(GetDoc().GetXRefDoc().ApprovedRoots().Count==0 && GetAllCertificates().Count!=0)
				{
					// suggest to the outside world that installing a
					// trust anchor would be *very* useful in this situation
					throw new PartialSignatureException();
				}
				
				foreach(X509Certificate2 certificate in GetAllCertificates())
				{
					if(IsValidCertificate(certificate,GetDoc().GetXRefDoc().ApprovedRoots(),ChainPolicyRequest.BuildSuccessfulCertChain))
					{
						return true;
					}
				}
				
				return false;
			}

			/// <summary>
			/// signedRevision is passed as hasSubFilter, and Check must already have set the CMS. A
			/// PartialSignatureException passes through; every other exception becomes false.
			/// </summary>
			public bool SubjectVerify(bool signedRevision)
			{
				if(GetCms()==null)
				{
					throw MuPDF2Exception.Create(Const.OPERATIONOPERATIONnotSupported);
				}
				
				try
				{
					return PerformSubjectVerification(signedRevision);
				}
				catch(PartialSignatureException)
				{
					// don't mask these
					throw;
				}
				catch
				{
				}
				
				return false;
			}
			
			/// <summary>
			/// Checks that every certificate in each signer's chain was within its
			/// NotBefore..NotAfter window at the assumed signing time. With no assumed time the
			/// answer is false. Only the windows decide the result; an exception during chain
			/// building also gives false. Check must have run first.
			/// </summary>
			public bool LifetimeVerify()
			{
				if(GetCms()==null)
				{
					throw MuPDF2Exception.Create(Const.OPERATIONOPERATIONnotSupported);
				}
				
				if(GetAssumeSigTime()==DateTime.MinValue)
				{
					return false;
				}

				// for all signers
				System.Security.Cryptography.Pkcs.SignerInfoEnumerator si = GetCms().SignerInfos.GetEnumerator();
				while(si.MoveNext())
				{
					System.Security.Cryptography.Pkcs.SignerInfo sign = si.Current;

					// check the signer's certificate
					X509Certificate2 certificate = sign.Certificate;

					// rebuild the chain specifically for the time requested
					X509Chain chain = new X509Chain();

					try
					{
						chain.Build(sign.Certificate);

						foreach(X509ChainElement cert in chain.ChainElements)
						{
							if(cert.Certificate.NotAfter.ToUniversalTime()<GetAssumeSigTime() 
								|| cert.Certificate.NotBefore.ToUniversalTime()>GetAssumeSigTime())
							{
								return false;
							}
						}
					}
					catch
					{
						// the chain does not build so it cannot have been valid!
						return false;
					}
				}

				return true;
			}
			
			/// <summary>
			/// Returns the bytes of both signed regions joined together. dataOutOfFile stays true
			/// while the count is read, so a failure there is reported as an invalid range. All
			/// values must be non-negative, and the two lengths must sum within int range.
			/// CheckSafeBytes may mark the signature restricted. A GetRef result of IntPtr.Zero is
			/// treated as a bad range.
			/// </summary>
			private byte[] GetValidatedBytes(ref bool dataOutOfFile)
			{
				dataOutOfFile = true;
				// reject out-of-range ByteRanges as early as possible
				if(GetDoc().GetInt(GetSigField(),Const.ByteRangeCount)<4)
				{
					throw MuPDF2Exception.Create(Errors.TheFieldLengthIsTooSmall);
				}

				long pk7Start,pk7Length;
				long hashStart,hashLength;
				
				pk7Start = GetDoc().GetLong(GetSigField(),Const.BaseStart);
				pk7Length = GetDoc().GetLong(GetSigField(),Const.BaseLength);
				hashStart = GetDoc().GetLong(GetSigField(),Const.BaseHashStart);
				hashLength = GetDoc().GetLong(GetSigField(),Const.BaseHashLength);
				dataOutOfFile = false;
				if(pk7Start<0 || hashStart<0 || pk7Length<0 || hashLength<0)
				{
					throw MuPDF2Exception.Create(Errors.BadSignatureRange);
				}
				
				if(ParseUtils.IsSumOutOfIntRange(pk7Length,hashLength))
				{
					throw MuPDF2Exception.Create(Errors.SignatureRangeTooLarge);
				}

				// no checking of overflows below this
				CheckSafeBytes(pk7Start,pk7Length,hashStart,hashLength);

				int pk7Length_local = (int)pk7Length;
				IntPtr pk7Data = GetDoc().GetRef(pk7Start,pk7Length_local);
				if(pk7Data==IntPtr.Zero)
				{
					throw MuPDF2Exception.Create(Errors.BadSignatureRange);
				}
				
				int hashLength_local = (int)hashLength;
				IntPtr data = GetDoc().GetRef(hashStart,hashLength_local);
				if(data==IntPtr.Zero)
				{
					throw MuPDF2Exception.Create(Errors.BadSignatureRange);
				}

		        byte[] ret = new byte[pk7Length_local+hashLength_local];
		        Logic.MemCpy(pk7Data,ret,0,pk7Length_local);
		        Logic.MemCpy(data,ret,pk7Length_local,hashLength_local);
		        return ret;
			}
			
			public bool IsRestricted()
			{
				return GetRestrictedSignature();
			}
			
			/// <summary>
			/// Returns the digest algorithm of the first signer that has one and caches it in
			/// m_info.digestAlgorithm, which HasSigningCertificate reads; returns null when no
			/// signer has one.
			/// </summary>
			public System.Security.Cryptography.Oid VerifyDigestAlgorithm()
			{
				if(GetCms()==null)
				{
					throw MuPDF2Exception.Create(Const.OPERATIONOPERATIONnotSupported);
				}
				
				// for all signers
				System.Security.Cryptography.Pkcs.SignerInfoEnumerator si = GetCms().SignerInfos.GetEnumerator();
				while(si.MoveNext())
				{
					System.Security.Cryptography.Pkcs.SignerInfo sign = si.Current;
					if(sign.DigestAlgorithm!=null)
					{
						return m_info.digestAlgorithm = sign.DigestAlgorithm;
					}
				}
				
				return null;
			}

			/// <summary>
			/// Marks the signature restricted unless the ranges cover the whole file apart from one
			/// hex string. That requires one range to start within the first 6 bytes. The gap
			/// between the ranges must hold optional whitespace, '&lt;', letters, digits or bytes
			/// up to space, then '&gt;', followed only by whitespace or NUL. The flag is never
			/// cleared here. The gap must be positive and within int range.
			/// </summary>
			private void CheckSafeBytes(long start,long len,long start2,long len2)
			{
				// we are looking for a special but simple ByteRange structure
				// that just covers the whole file, otherwise we are being asked
				// to verify a subset of the document, without taking responsibility
				// for the parts of the document that we will ignore.
				
				// do some quick verification
				if(!GetRestrictedSignature() && Math.Min(start,start2)>5)
				{
					SetRestrictedSignature(true);
				}

				if(!GetRestrictedSignature())
				{
					long hashStart;
					// Example: ranges 0+3000 and 7098+42902 give hashStart 3000 and a gap of
					// 7098-3000 = 4098 bytes; listing the second range first gives the same gap.
					if(start<start2)
					{
						// in file format, segment goes first
						hashStart = start+len;
					}
					else
					{
						// in stream format, hash range goes first
						hashStart = start2+len2;
					}

					long hashLen;
					hashLen = Math.Max(start,start2)-hashStart;

					if(ParseUtils.IsOutOfIntRange(hashLen))
					{
						throw MuPDF2Exception.Create(Errors.VeryLongByteRange);
					}
					
					if(hashLen<=0)
					{
						throw MuPDF2Exception.Create(Errors.EmptyByteRangeGap);
					}
					
					// range checked by here
					int hashLen_local = (int)hashLen	;
					IntPtr hashData = GetDoc().GetRef(hashStart,hashLen_local);
					
					if(hashData==IntPtr.Zero)
					{
						throw MuPDF2Exception.Create(Errors.BadSignatureRange);
					}

					bool hasContent = false;
					
					// is it made up exclusively of whitespace and a single hex string?
					if(hashLen_local>0)
					{
						char b;
						for(int i1 = 0;i1<hashLen_local;i1++)
						{
							b = (char)Logic.ReadByte(hashData,i1);
							if(!ParseUtils.IsPdfWhiteSpace(b))
							{
								// starts with '<', ends with '>'
								if(b=='<')
								{
									for(i1 = i1+1;i1<hashLen_local;i1++)
									{
										b = (char)Logic.ReadByte(hashData,i1);
										// The first byte in the string that is not accepted must
										// be '>', otherwise the signature is restricted.
										if(!char.IsLetterOrDigit(b) && b>' ')
										{
											if(b=='>')
											{
												hasContent = true;
												while(++i1<hashLen_local)
												{
													b = (char)Logic.ReadByte(hashData,i1);
													if(!ParseUtils.IsPdfWhiteSpace(b) && b!=0)
													{
														SetRestrictedSignature(true);
														break;
													}
												}
											}
											else
											{
												SetRestrictedSignature(true);
											}
											
											break;
										}
									}
								}
								else
								{
									SetRestrictedSignature(true);
								}
								break;
							}
						}
					}
					// A gap with no closing '>' counts as restricted.
					if(!hasContent)
					{
						SetRestrictedSignature(true);
					}
				}
			}

			/// <summary>
			/// The covered bytes become the CMS content, attached for document timestamps and
			/// otherwise detached as DetermineDetached chose, and the field's DER text is decoded
			/// into it. V sets containsCertEntries. For Const.SubFilterPkcs7 the C entries are
			/// loaded into m_certEntries, which is cleared first so that repeated checks do not
			/// duplicate them.
			/// </summary>
			private void SetCms()
			{
				SignedCms cms;
				bool dataOutOfFile = false;
				try
				{
					byte[] plainData = GetValidatedBytes(ref dataOutOfFile);
					ContentInfo contentInfo = new ContentInfo(plainData);
					if(GetSubFilter()==Const.SubFilterTimeStamp)
					{
						cms = new SignedCms(contentInfo);
					}
					else
					{
						cms = new SignedCms(contentInfo,GetDetached());
					}

					string cert = GetDoc().GetText(GetSigField(),Const.DER);
					if(cert.Length == 0)
					{
						dataOutOfFile = true;
						throw MuPDF2Exception.Create(Errors.MissingSignatureContents);
					}
	
					// decode DER
					cms.Decode(DecodeDER(cert));
		
					// pkcs7 can contain complete certificate data
					int numberOfCertificates = GetDoc().GetInt(GetSigField(),Const.V);
					m_info.containsCertEntries = (numberOfCertificates>0);

					if(GetSubFilter()==Const.SubFilterPkcs7)
					{
						m_certEntries.Clear();
						for(int i=0;i<numberOfCertificates;i++)
						{
							byte[] certData = DecodeDER(GetDoc().GetText(GetSigField(),"C"+i.ToString(CultureInfo.InvariantCulture)+"].DER"));
							m_certEntries.Add(new X509Certificate2(certData));
						}
					}
				}
				catch(Exception e)
				{
					// Errors from other sources get only the generic BadSignatureData message. A
					// MuPDF2Exception message is prefixed with RangeIsInvalid when dataOutOfFile
					// is set, or otherwise with the generic message and a line break.
					string mes = Errors.BadSignatureData;
					
					if(e is MuPDF2Exception)
					{
						mes = (dataOutOfFile ? Errors.RangeIsInvalid : (mes+Const.CrLf))+e.Message;
					}
					
					throw MuPDF2Exception.Create(mes,e);
				}

				// m_info is updated only after decoding succeeds, so a failed decode leaves the
				// earlier CMS in place.
				SetCms(cms);
			}
			
			/// <summary>
			/// Maps the subfilter to whether the signed content is detached, setting isCades or
			/// isDocTimeStamp along the way; only Adbe_pkcs7_sha1 is attached. A missing subfilter
			/// and an unknown one raise different errors.
			/// </summary>
			private bool DetermineDetached()
			{
				string subFilter = GetSubFilter();
				if(subFilter==Const.Adbe_x509_rsa_sha1)
				{
					return true;
				}
				if(subFilter==Const.Adbe_pkcs7_sha1)
				{
					return false;
				}
				if(subFilter==Const.SubFilterPkcs7)
				{
					return true;
				}
				if(subFilter==Const.SubFilterCades)
				{
					m_info.isCades = true;
					return true;
				}
				if(subFilter==Const.SubFilterTimeStamp)
				{
					m_info.isDocTimeStamp = true;
					return true;
				}
				
				// don't recognise the subfilter - throw an exception
				if(string.IsNullOrEmpty(subFilter))
				{
					throw MuPDF2Exception.Create(Errors.MissingSubFilter);
				}
				throw MuPDF2Exception.Create(string.Format(Errors.UnsupportedSubFilter,GetSubFilter()));
			}
			
			public sealed partial class SignatureInfo
			{
				/// <summary>
				/// Set by CheckSafeBytes and never cleared by it.
				/// </summary>
				public bool usesRestrictedSignatureMode;
				public bool detached;
				private int certCount;
				private string name;
				private string reason;
				private int sigFieldNum;
				/// <summary>
				/// True only when a content-type signed attribute carries the explicit
				/// acknowledgement value.
				/// </summary>
				private bool containsContentType;
				private bool containsMessageDigest;
				private bool containsRev;
				public bool containsSigningCertificate;
				public bool containsSigningCertificateV2;
				public bool containsSigningTime;
				public bool isCades;
				public bool containsCertEntries;
				public bool containsTSTime;
				public bool isDocTimeStamp;
				public bool hasBadCert;
				public System.Security.Cryptography.Oid digestAlgorithm;
				public DateTime assumeSigTime;
				private SignedCms cms;
				private bool isAckedSigner;
				private IDoc iDoc;
				/// <summary>
				/// Starts true, so a new SignatureInfo reports invalid until Check succeeds.
				/// </summary>
				private bool invalid = true;
				/// <summary>
				/// MinValue means no timing, which is what ContainsTiming tests. This differs from
				/// containsSigningTime, which records the signed attribute.
				/// </summary>
				public DateTime signingTime = DateTime.MinValue;
				public string subFilter = string.Empty;
				
				public SignatureInfo()
				{
				}

				public bool IsInvalid()
				{
					return invalid;
				}

				public void SetInvalid(bool value)
				{
					invalid = value;
				}

				public int GetCertCount()
				{
					return certCount;
				}

				public void SetCertCount(int value)
				{
					certCount = value;
				}

				public string GetName()
				{
					return name;
				}

				public void SetName(string value)
				{
					name = value;
				}

				public string GetReason()
				{
					return reason;
				}

				public void SetReason(string value)
				{
					reason = value;
				}

				public int GetSigFieldNum()
				{
					return sigFieldNum;
				}

				public void SetSigFieldNum(int value)
				{
					sigFieldNum = value;
				}

				/// <summary>
				/// Counts only the certificates embedded in the CMS, which must already be set.
				/// </summary>
				public bool ContainsCerts()
				{
					return GetCms().Certificates.Count>0;
				}

				public bool ContainsContentType()
				{
					return containsContentType;
				}

				private void SetContainsContentType(bool value)
				{
					containsContentType = value;
				}

				public bool ContainsMessageDigest()
				{
					return containsMessageDigest;
				}

				private void SetContainsMessageDigest(bool value)
				{
					containsMessageDigest = value;
				}

				public bool ContainsRev()
				{
					return containsRev;
				}

				private void SetContainsRev(bool value)
				{
					containsRev = value;
				}

				/// <summary>
				/// True when exactly one of two conditions holds: a SHA-256 digest together with
				/// the first signing-certificate attribute, or the V2 attribute; both together give
				/// false. digestAlgorithm must already be set, e.g. by VerifyDigestAlgorithm.
				/// </summary>
				private bool HasSigningCertificate()
				{
					return ((digestAlgorithm.Value==Const.SHA256 || digestAlgorithm.Value==Const.SHA256NoOID) && containsSigningCertificate) ^ containsSigningCertificateV2;
				}

				public bool ContainsTiming()
				{
					return signingTime!=DateTime.MinValue;
				}

				public bool HasTimeStamp()
				{
					return containsTSTime || isDocTimeStamp;
				}

				/// <summary>
				/// Maps each storage level to the test it needs; CMS always passes and unlisted
				/// levels fail.
				/// </summary>
				public bool SafeForExport(CertStorageLevel level)
				{
					switch(level)
					{
						case CertStorageLevel.CMS:
							return true;
						case CertStorageLevel.Manifest:
							return ContainsManifest();
						case CertStorageLevel.Certified:
							return ContainsCertified();
						case CertStorageLevel.CertifiedTimeStamped:
							return ContainsCertifiedTimeStamped();
						case CertStorageLevel.CMSManifest:
							return ContainsCMSManifest();
						default:
							return false;
					}
				}

				/// <summary>
				/// Returns only CMS, Certified or Manifest. Anything not CAdES is CMS, and
				/// Certified takes precedence over Manifest.
				/// </summary>
				public CertStorageLevel HighestLevelPossible()
				{
					if(!isCades)
					{
						return CertStorageLevel.CMS;
					}
					if(ContainsCertified())
					{
						return CertStorageLevel.Certified;
					}
					if(ContainsManifest())
					{
						return CertStorageLevel.Manifest;
					}
					return CertStorageLevel.CMS;
				}

				/// <summary>
				/// The non-short-circuit &amp; evaluates every test. A manifest needs certificates,
				/// the acknowledgement content type, a message digest, a signing-certificate
				/// attribute and a signing time. It must have no signed signing-time attribute and
				/// no separate certificate entries.
				/// </summary>
				private bool ContainsManifest()
				{
					return ContainsCerts() & ContainsContentType() & ContainsMessageDigest() & HasSigningCertificate() & ContainsTiming() & !containsSigningTime & !containsCertEntries;
				}

				private bool ContainsCertified()
				{
					return ContainsManifest() & HasTimeStamp();
				}

				/// <summary>
				/// Requires Certified first, then parses each certificate listed under the root's
				/// DSS entries. A certificate that fails to parse throws here instead of giving
				/// false. Otherwise the result equals ContainsCertified.
				/// </summary>
				private bool ContainsCertifiedTimeStamped()
				{
					bool ret = ContainsCertified();
					if(!ret)
					{
						return false;
					}
					
					// load the certificates stored with the document
					int count = iDoc.GetInt(iDoc.GetRoot(),Const.DssCertCount);
					if(count>0)
					{
						X509Certificate2Collection certs = new X509Certificate2Collection();
						for(int i = 0;i<count;i++)
						{
							int certId = iDoc.GetInt(iDoc.GetRoot(),Const.DssCertPrefix+i.ToString()+"].DER");
							certs.Add(new X509Certificate2(iDoc.GetFileCertContent(certId)));
						}
					}
					return ret;
				}

				private void SetCms(SignedCms cms)
				{
					this.cms = cms;
				}

				public SignedCms GetCms()
				{
					return cms;
				}

				public bool CMSSigner()
				{
					return isAckedSigner;
				}

				internal void SetCMSSigner(bool value)
				{
					isAckedSigner = value;
				}

				/// <summary>
				/// Stores the CMS and the document, then scans the first signer's signed attributes
				/// for the content type, signing certificate, message digest and signing time, and
				/// its unsigned attributes for a timestamp. Flags are only ever set, so a second
				/// call keeps earlier findings. Parse failures are wrapped as
				/// UnableToParseSigningTime.
				/// </summary>
				public void SetCms(IDoc iDoc,SignedCms cms)
				{
					SetCms(cms);
					this.iDoc = iDoc;
					
					try
					{
						if(GetCms().SignerInfos.Count>0)
						{
							System.Security.Cryptography.CryptographicAttributeObjectEnumerator coEnum = GetCms().SignerInfos[0].SignedAttributes.GetEnumerator();
							string oid;
							while(coEnum.MoveNext())
							{
								oid = coEnum.Current.Oid.Value;
								if(oid==Const.szOID_RSA_contentType)
								{
									System.Security.Cryptography.AsnEncodedDataEnumerator direcEnum = coEnum.Current.Values.GetEnumerator();
									while(direcEnum.MoveNext())
									{
										System.Security.Cryptography.Pkcs.Pkcs9ContentType oCtValue = (System.Security.Cryptography.Pkcs.Pkcs9ContentType)direcEnum.Current;
										if(oCtValue.ContentType.Value==Const.szOIDExplicitAcknowledgement)
										{
											SetContainsContentType(true);
										}
									}
								}
								else if(oid==Const.SigningCertificateOid)
								{
									containsSigningCertificate = true;
								}
								else if(oid==Const.SigningCertificateV2Oid)
								{
									containsSigningCertificateV2 = true;
								}
								else if(oid==Const.szOID_RSA_messageDigest)
								{
									SetContainsMessageDigest(true);
								}
								else if(oid==Const.szOID_RSA_signingTime)
								{
									containsSigningTime = true;
								}
							}
							
							// also check for timestamps for signing time
							System.Security.Cryptography.CryptographicAttributeObjectEnumerator o1Enum = GetCms().SignerInfos[0].UnsignedAttributes.GetEnumerator();
							while(o1Enum.MoveNext())
							{
								oid = o1Enum.Current.Oid.Value;
								if(oid==Const.TimeAttributeOID)
								{
									containsTSTime = true;
								}
							}
						}
					}
					catch(Exception e)
					{
						throw MuPDF2Exception.Create(Errors.UnableToParseSigningTime,e);
					}
				}
			}

			/// <summary>
			/// Thrown when verification needs approved roots that do not exist; SubjectVerify lets
			/// it through instead of returning false.
			/// </summary>
			[Serializable]
			public sealed class PartialSignatureException : Exception
			{
				public PartialSignatureException()
					: base(Errors.SubsetOfDocumentVerificationRequiresHeuristicProcessingOfDocument)
				{
				}
			}

			private SignatureInfo m_info; 
			/// <summary>
			/// Certificates from the separate C entries. Filled only for Const.SubFilterPkcs7, and
			/// added to chain building through GetAllCertificates.
			/// </summary>
			private X509Certificate2Collection m_certEntries = new X509Certificate2Collection();
			private IDoc m_iDoc;
			private bool m_isChecked;
		}

		/// <summary>
		/// Document operations that signing and verification rely on: objects are addressed by
		/// integer id and entries by name string.
		/// </summary>
		public interface IDoc
		{
			// retrieve the cross-reference document
			XRefDoc GetXRefDoc();
			
			int GetRoot();
		
			// add a new object from its text
			int AddObject(string text);

			// examine an element in its 'native' type
			string GetText(int objId,string name);
			int GetInt(int objId,string name);
			/// <summary>
			/// Used for ByteRange values, which may exceed int range.
			/// </summary>
			long GetLong(int objId,string name);

			void SetText(int objId,string name,string str);
			void SetInt(int objId,string name,int value);

			// build a complete document suitable for cms signing
			DataPtr BuildDoc(int[] ids,out long length);

			/// <summary>
			/// Gives the placeholder text as it is encoded in the built document, so that it can be
			/// searched for byte by byte.
			/// </summary>
			byte[] GetBytes(int full,int skip,string str,bool sim,bool bh,bool bt);
			byte[] SetBytes(int full,int skip,byte[] bb,bool sim,bool bh,bool bt);

			// get the address of a range of the document data
			IntPtr GetRef(long full,int skip);

			// get the signature field and its signer
			int AllAcroForms(out Signer sig);
			
			int AddStreamCert(byte[] data);
			/// <summary>
			/// Returns the certificate bytes for an id read from the root's DSS entries.
			/// </summary>
			byte[] GetFileCertContent(int index);
			/// <summary>
			/// Called with 20 for signatures at any storage level other than CMS.
			/// </summary>
			void SetMinimumVersion(int objId,int version);
		}
	}
}
