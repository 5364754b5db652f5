/*
 * Verifies and creates detached PKCS#7 signatures over two byte ranges of a document, reaching the
 * document only through ISignatureSource. Verifier rebuilds the signed bytes from the two ranges
 * stored with a signature object, decodes the CMS from its contents string, and then checks the
 * digest, the certificate chains or the validity times. SignatureWriter.Builder works the other
 * way: it writes a marker and a digit placeholder, serializes the document, replaces the marker
 * with the real byte ranges, and has a Signer sign everything outside the placeholder. The
 * signature is then written as hex over the placeholder. DecodeString turns stored hex or literal
 * strings into bytes for both the CMS and the extra certificates.
 */
namespace WebAlvetor.ABCpdf9.Internal
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using System.Runtime.InteropServices;
	using System.Security.Cryptography;
	using System.Security.Cryptography.Pkcs;
	using System.Security.Cryptography.X509Certificates;
	using WebAlvetor.FlashEngine;
	using System.IO;
	using System.Globalization;

	internal static class X509 {
		/// <summary>
		/// Holds one signature object for one check time; each public check goes through GetCms,
		/// which caches the decoded CMS, the signed bytes and the contents string in its fields, so
		/// repeated checks reuse one decode.
		/// </summary>
		public sealed class Verifier
		{
			/// <summary>
			/// Raised by IsAnyTrusted when the settings hold no certificates but the signature
			/// holds some, and passed through by Verify instead of being turned into false.
			/// </summary>
			[Serializable]
			public sealed class NoCertException : Exception {
				public NoCertException() : base(avt.ugq(1274252856)) {}
			}

			/// <summary>
			/// Selects how IsChainValid judges a chain: SignerChain accepts any chain that builds,
			/// while TrustedStore also needs a chain member whose hash is listed in the settings.
			/// </summary>
			private enum ChainCheck {
				TrustedStore = 0,
				SignerChain = 1
			}

			private ISignatureSource source;
			private int objectId;
			private string subFilter;
			/// <summary>
			/// Used both as the chain verification time and as the instant checked against each
			/// certificate's NotBefore and NotAfter.
			/// </summary>
			private DateTime verifyTime;
			private byte[] signedData;
			private string contents;
			private System.Security.Cryptography.Pkcs.SignedCms cms;
			/// <summary>
			/// Set once a decode attempt throws; after that GetCms no longer returns the cached CMS
			/// and decodes again on each call.
			/// </summary>
			private bool decodeFailed;
			/// <summary>
			/// Set only inside CheckCoverage, which runs the first time the signed bytes are built,
			/// so IsPartial stays false until a check has decoded the signature.
			/// </summary>
			private bool partial;
			/// <summary>
			/// Filled only for one subFilter value, from separate certificate entries of the
			/// signature object, and added to the CMS certificates for chain building.
			/// </summary>
			private X509Certificate2Collection extraCerts = new X509Certificate2Collection();

			public Verifier(ISignatureSource source, int objectId, string subFilter, DateTime verifyTime)
			{
				this.source = source;
				this.objectId = objectId;
				this.subFilter = subFilter;
				this.verifyTime = verifyTime;
			}

			/// <summary>
			/// Verifies that cryptographic digest is correct.
			/// </summary>
			/// <returns>True if digest and signature are correct</returns>
			public bool CheckDigest()
			{
				// Any exception, including a hash mismatch or a bad signature, ends as false
				// rather than reaching the caller.
				try {
					System.Security.Cryptography.Pkcs.SignedCms scms = GetCms();
					if (scms == null)
						return false;
					// CheckHash compares the signed digest attribute with the detached content;
					// CheckSignature(true) then verifies only the signature values, without
					// validating certificates.
					scms.CheckHash();
					scms.CheckSignature(true);
					return true;
				} catch {}
				return false;
			}

			/// <summary>
			/// Compares thumbprint strings from GetCertHashString, so the list must hold hashes in
			/// that same hex form for any match to succeed.
			/// </summary>
			private static bool ContainsTrusted(X509Chain xchain, List<string> hashes)
			{
				foreach (var el in xchain.ChainElements) {
					if (hashes.Contains(el.Certificate.GetCertHashString()))
						return true;
				}
				return false;
			}

			/// <summary>
			/// Revocation is never checked, and the chain is built as of verifyTime; the extra
			/// certificates only help find intermediates and roots.
			/// </summary>
			private bool IsChainValid(System.Security.Cryptography.X509Certificates.X509Certificate2 cert, System.Security.Cryptography.X509Certificates.X509Certificate2Collection extra, ChainCheck check)
			{
				System.Security.Cryptography.X509Certificates.X509Chain xchain = new System.Security.Cryptography.X509Certificates.X509Chain();
				xchain.ChainPolicy.VerificationTime = this.verifyTime;
				xchain.ChainPolicy.RevocationMode = System.Security.Cryptography.X509Certificates.X509RevocationMode.NoCheck;
				xchain.ChainPolicy.ExtraStore.AddRange(extra);
				bool ok = xchain.Build(cert);
				// A fully built signer chain is accepted at once; a failed build, or any
				// TrustedStore check, falls through to the status and hash checks below.
				if (check == ChainCheck.SignerChain && ok)
					return true;
				foreach (var p in xchain.ChainStatus) {
					// UntrustedRoot alone is tolerated because trust is decided by the hash list
					// instead; any other status flag, such as an expired or invalid signature,
					// rejects the chain.
					if ((p.Status & ~X509ChainStatusFlags.UntrustedRoot) != 0)
						return false;
				}
				return ContainsTrusted(xchain, source.GetSettings().aile());
			}

			private X509Certificate2Collection GetAllCertificates(SignedCms signedCms)
			{
				var all = signedCms.Certificates;
				all.AddRange(this.extraCerts);
				return all;
			}

			/// <summary>
			/// Fails on the first signer whose chain is rejected; a CMS without signer infos
			/// passes.
			/// </summary>
			private bool AreSignersValid(SignedCms signedCms, ChainCheck check)
			{
				var certificates = GetAllCertificates(signedCms);
				foreach (var info in signedCms.SignerInfos) {
					if (!IsChainValid(info.Certificate, certificates, check))
						return false;
				}
				return true;
			}

			private static bool IsTimeValid(System.Security.Cryptography.X509Certificates.X509Certificate2 cert, DateTime dt)
			{
				// Both bounds are inclusive: a certificate whose NotAfter equals the check time is
				// still valid.
				return dt.CompareTo(cert.NotBefore) >= 0 && dt.CompareTo(cert.NotAfter) <= 0;
			}

			private bool IsAnyTrusted(System.Security.Cryptography.X509Certificates.X509Certificate2Collection certs)
			{
				// The settings certificates serve as the extra store for every chain, so with none
				// there is nothing to anchor trust; an empty input list instead just returns false
				// below.
				if (source.GetSettings().aild().Count == 0 && certs.Count != 0)
					throw new NoCertException();

				// One certificate with an accepted chain is enough; the signer is not required to
				// be that certificate.
				foreach (var cert in certs) {
					if (IsChainValid(cert, source.GetSettings().aild(), ChainCheck.TrustedStore))
						return true;
				}
				return false;
			}

			/// <summary>
			/// Verifies that the certificate chain is valid.
			/// </summary>
			/// <returns>True if certificate is valid</returns>
			public bool Verify()
			{
				return Verify(false);
			}

			/// <summary>
			/// Verifies that the certificate chain is valid.
			/// </summary>
			/// <param name="requireSigners">Check the chains of the signers instead of any certificate</param>
			/// <returns>True if certificate is valid</returns>
			public bool Verify(bool requireSigners)
			{
				try {
					System.Security.Cryptography.Pkcs.SignedCms scms = GetCms();
					if (scms == null)
						return false;
					// With requireSigners each signer's chain must build on its own; otherwise any
					// one certificate, from the CMS or the separate entries, must chain to a
					// listed hash.
					return requireSigners ? AreSignersValid(scms, ChainCheck.SignerChain) : IsAnyTrusted(GetAllCertificates(scms));
				} catch (NoCertException) {
					throw;
				} catch {}
				return false;
			}

			/// <summary>
			/// Checks that all certificates in the signature are valid at the time of verification.
			/// </summary>
			/// <returns>True if all certificates pass the validity checks</returns>
			public bool CheckValidityTimes()
			{
				// Unlike the other checks this has no try block, but GetCms catches its own
				// failures and yields null, which gives false here.
				System.Security.Cryptography.Pkcs.SignedCms scms = GetCms();
				if (scms == null)
					return false;
				// Only the certificates inside the CMS are checked, not extraCerts; an empty set
				// returns true.
				var en = scms.Certificates.GetEnumerator();
				while (en.MoveNext()) {
					var cert = en.Current;
					if (!IsTimeValid(cert, this.verifyTime))
						return false;
				}
				return true;
			}

			private string GetContents()
			{
				// Read once and cached; an empty value throws instead of being cached, so every
				// later call reads it again.
				if (contents == null) {
					contents = source.GetString(objectId, avt.ugq(1274252820));
					if (contents.Length == 0)
						throw cip.aimj(avt.ugq(1274252807));
				}
				return contents;
			}

			private byte[] GetSignedData()
			{
				if (signedData == null) {
					// The byte range entry must hold at least four numbers: start and length of
					// each of the two signed ranges.
					if (source.GetInt(objectId, avt.ugq(1274252864)) < 4)
						throw cip.aimj(avt.ugq(1274251690));

					long start1 = source.GetLong(objectId, avt.ugq(1274251671));
					long length1 = source.GetLong(objectId, avt.ugq(1274251763));
					long start2 = source.GetLong(objectId, avt.ugq(1274251743));
					long length2 = source.GetLong(objectId, avt.ugq(1274251579));
					if (start1 < 0 || start2 < 0 || length1 < 0 || length2 < 0)
						throw cip.aimj(avt.ugq(1274251559));
					if (avf.ubj(length1, length2))
						throw cip.aimj(avt.ugq(1274251520));

					// Runs before any byte is read, so the partial flag is known as soon as the
					// signed data exists.
					CheckCoverage(start1, length1, start2, length2);

					// The casts are made only after the avf.ubj check on both lengths has passed.
					int first = (int)length1;
					var ptr1 = source.GetPointer(start1, first);
					if (ptr1 == System.IntPtr.Zero)
						throw cip.aimj(avt.ugq(1274251559));

					int second = (int)length2;
					var ptr2 = source.GetPointer(start2, second);
					if (ptr2 == System.IntPtr.Zero)
						throw cip.aimj(avt.ugq(1274251559));

					// The signed content is the first range followed at once by the second, which
					// is the form Builder.Sign signs in Signer.Sign.
					signedData = new byte[first + second];
					bxz.aejm(ptr1, signedData, 0, first);
					bxz.aejm(ptr2, signedData, first, second);
				}
				return signedData;
			}

			/// <summary>
			/// Returns whether the signed byte ranges leave out more of the document than the signature contents.
			/// </summary>
			/// <returns>True if the signature covers only part of the document</returns>
			public bool IsPartial()
			{
				return this.partial;
			}

			/// <summary>
			/// Sets partial when the first range starts more than five bytes in, or when the gap
			/// between the two ranges holds anything other than one bracketed token; it throws when
			/// the gap length fails avf.ubi or is not positive.
			/// </summary>
			private void CheckCoverage(long start1, long length1, long start2, long length2)
			{
				if (!this.partial) {
					long first = Math.Min(start1, start2);
					if (first > 5)
						this.partial = true;
				}
				if (!this.partial) {
					// the gap between the two ranges
					long gapStart, gapLength;
					// The gap runs from the end of the earlier range to the start of the later
					// one; for ranges 0+100 and 150+200 it starts at 100 and is 50 bytes long.
					if (start1 < start2) {
						gapStart = start1 + length1;
						gapLength = start2 - gapStart;
					} else {
						gapStart = start2 + length2;
						gapLength = start1 - gapStart;
					}
					if (avf.ubi(gapLength))
						throw cip.aimj(avt.ugq(1274251630));
					if (gapLength <= 0)
						throw cip.aimj(avt.ugq(1274251596));

					int length = (int)gapLength;
					var ptr = source.GetPointer(gapStart, length);
					if (ptr == System.IntPtr.Zero)
						throw cip.aimj(avt.ugq(1274251559));

					// the gap may only hold a single <...> token surrounded by whitespace
					bool closed = false;
					for (int pos = 0; pos < length; pos++) {
						var ch = (char)bxz.aeis(ptr, pos);
						// Characters accepted by avf.ubl before the token are skipped; the first
						// other character must be the opening bracket.
						if (!avf.ubl(ch)) {
							if (ch != '<') {
								this.partial = true;
								break;
							}
							// Inside the token letters, digits and anything at or below space are
							// allowed; the first other character must be the closing bracket.
							while (++pos < length) {
								ch = (char)bxz.aeis(ptr, pos);
								if (char.IsLetterOrDigit(ch) || ch <= ' ')
									continue;
								if (ch != '>') {
									this.partial = true;
									break;
								}
								closed = true;
								// After the closing bracket only characters accepted by avf.ubl or
								// zero bytes may follow up to the end of the gap.
								while (++pos < length) {
									ch = (char)bxz.aeis(ptr, pos);
									if (!avf.ubl(ch) && ch != 0) {
										this.partial = true;
										break;
									}
								}
								break;
							}
							break;
						}
					}
					// A gap that never reaches a closing bracket, including one that holds only
					// skipped characters, also counts as partial.
					if (!closed)
						this.partial = true;
				}
			}

			private SignedCms GetCms()
			{
				try {
					// Cached only while no decode has failed; after any failure every call
					// rebuilds the content and decodes again.
					if (this.cms != null && !this.decodeFailed)
						return this.cms;
					var ci = new System.Security.Cryptography.Pkcs.ContentInfo(GetSignedData());
					// The content is detached, so the CMS holds only the signature and
					// certificates while the document ranges supply the content.
					this.cms = new SignedCms(ci, true);
					this.cms.Decode(X509.DecodeString(GetContents()));
					// For this subfilter the certificates are stored as separate document entries
					// and are kept alongside the CMS so chain checks can use them.
					if (this.subFilter == avt.ugq(1274251433)) {
						this.extraCerts.Clear();
						// Entry names are built as a prefix, the invariant-culture index and a
						// suffix, for indexes from zero up to the stored count.
						int count = source.GetInt(objectId, avt.ugq(1274251410));
						for (int i = 0; i < count; i++) {
							var cert = source.GetString(objectId, avt.ugq(1274252591) + i.ToString(CultureInfo.InvariantCulture) + avt.ugq(1274210793));
							var cb = X509.DecodeString(cert);
							this.extraCerts.Add(new X509Certificate2(cb));
						}
					}
				} catch {
					// Any failure, whether reading ranges, decoding hex or loading a certificate,
					// leaves cms null so the callers report false.
					this.decodeFailed = true;
					if (this.cms != null)
						this.cms = null;
				}
				return this.cms;
			}
		}

		/// <summary>
		/// Access to the document data used for creating and verifying X509 signatures.
		/// </summary>
		public interface ISignatureSource {
			cij GetSettings();
			int GetRootId();
			int AddObject(string text);
			string GetString(int id, string path);
			int GetInt(int id, string path);
			long GetLong(int id, string path);
			void SetString(int id, string path, string value);
			void SetInt(int id, string path, int value);
			cto GetData(out long length);
			byte[] EncodeString(int id, string value, bool option1, bool option2);
			byte[] EncodeBytes(int id, byte[] value, bool option1, bool option2);
			IntPtr GetPointer(long offset, int length);
			int FindSignature(out Signer signer);
		}

		/// <summary>
		/// Signs with either a CmsSigner set by SetCertificate or an external signer loaded by
		/// LoadPkcs12; when both are set the CmsSigner wins in every method.
		/// </summary>
		public sealed class Signer {
			CmsSigner cmsSigner;
			bool silent;
			cwh externalSigner;
			public string SignerName;
			public DateTime SigningTime;
			/// <summary>
			/// Address of a service that processes the signature after it is computed.
			/// </summary>
			public Uri ServiceUri;
			/// <summary>
			/// estimatedLength is a cache that zero marks as unset; sizeFactor multiplies each
			/// certificate size in the chain estimate.
			/// </summary>
			int estimatedLength, sizeFactor;
			public Signer(int sizeFactor) {
				this.sizeFactor = sizeFactor;
			}

			/// <summary>
			/// Estimated signature length in bytes multiplied by eight.
			/// </summary>
			public int EstimateBits() {
				return this.EstimateLength() * 8;
			}

			/// <summary>
			/// Build is called with AllFlags so chain errors are ignored and whatever elements were
			/// found are counted; for a 1200-byte leaf, a 900-byte root and sizeFactor 2 the total
			/// is (1200+900)*2+1200*2=6600.
			/// </summary>
			private int EstimateChainLength(X509Certificate2 x509cert) {
				System.Security.Cryptography.X509Certificates.X509Chain xchain = new System.Security.Cryptography.X509Certificates.X509Chain();
				xchain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllFlags;
				xchain.Build(x509cert);
				int total = 0;
				var en = xchain.ChainElements.GetEnumerator();
				while (en.MoveNext()) {
					var ch = en.Current;
					total += ch.Certificate.RawData.Length * sizeFactor;
				}
				// The leaf is counted again on top of the chain elements, which already include
				// it; the result is never below 2000.
				total += x509cert.RawData.Length * sizeFactor;
				return Math.Max(2000, total);
			}

			/// <summary>
			/// Estimates the length of the PKCS#7 signature in bytes.
			/// </summary>
			/// <returns>Number of bytes for signature</returns>
			public int EstimateLength() {
				// The external path measures a real result from anxk for the current SigningTime,
				// while the CMS path only estimates from certificate sizes.
				if (estimatedLength <= 0) {
					if (this.cmsSigner == null) {
						var sig = this.externalSigner.anxk(this.SigningTime);
						this.estimatedLength = sig.Length;
					} else {
						this.estimatedLength = this.EstimateChainLength(this.cmsSigner.Certificate);
					}
				}
				return this.estimatedLength;
			}

			/// <summary>
			/// Creates and returns a binary PKCS#7 signature over two ranges of data.
			/// </summary>
			/// <param name="data">Start address of full data</param>
			/// <param name="start1">Offset of the first range</param>
			/// <param name="length1">Length of the first range</param>
			/// <param name="start2">Offset of the second range</param>
			/// <param name="length2">Length of the second range</param>
			/// <returns>Binary PKCS#7 signature</returns>
			public byte[] Sign(IntPtr data, long start1, long length1, long start2, long length2) {
				// The external path streams both ranges through anwz in chunks of at most 32768
				// bytes; when both ranges are shorter the buffer is cut to the longer of the two.
				if (this.cmsSigner == null) {
					int chunk = 32768;
					if (length1 < chunk && length2 < chunk && length1 >= 0 && length2 >= 0)
						chunk = Math.Max((int)length1, (int)length2);

					byte[] ba = new byte[chunk];
					IntPtr ptr = StaticMath.Offset(data, start1);
					// Full chunks are sent while more than a chunk remains; for 70000 bytes that
					// is two chunks of 32768, then 4464 bytes below.
					while (length1 > chunk) {
						bxz.aejm(ptr, ba, 0, chunk);
						this.externalSigner.anwz(ba, 0, chunk);
						ptr = StaticMath.Offset(ptr, chunk);
						length1 -= chunk;
					}
					if (length1 > 0) {
						int count = (int)length1;
						bxz.aejm(ptr, ba, 0, count);
						this.externalSigner.anwz(ba, 0, count);
					}
					ptr = StaticMath.Offset(data, start2);
					while (length2 > chunk) {
						bxz.aejm(ptr, ba, 0, chunk);
						this.externalSigner.anwz(ba, 0, chunk);
						ptr = StaticMath.Offset(ptr, chunk);
						length2 -= chunk;
					}
					if (length2 > 0) {
						int count = (int)length2;
						bxz.aejm(ptr, ba, 0, count);
						this.externalSigner.anwz(ba, 0, count);
					}
					byte[] signature = this.externalSigner.anxk(this.SigningTime);
					// The actual length replaces the estimate, so a later EstimateLength returns
					// the size of this signature.
					this.estimatedLength = signature.Length;
					return signature;
				} else {
					// The CMS path copies both ranges into one array, so their combined length
					// must pass the avf.ubj check first.
					if (avf.ubj(length1, length2))
						throw cip.aimj(avt.ugq(1274208660));

					int first = (int)length1;
					int second = (int)length2;
					byte[] hba = new byte[length1 + length2];
					bxz.aejm(StaticMath.Offset(data, start1), hba, 0, first);
					bxz.aejm(StaticMath.Offset(data, start2), hba, first, second);
					// Detached content, so the encoded result carries no copy of the document
					// bytes.
					var signedCms = new System.Security.Cryptography.Pkcs.SignedCms(new ContentInfo(hba), true);
					signedCms.ComputeSignature(this.cmsSigner, silent);
					return signedCms.Encode();
				}
			}

			/// <summary>
			/// Loads the signing key and certificate chain from a PKCS#12 stream.
			/// </summary>
			/// <param name="stream">PKCS#12 data</param>
			/// <param name="password">Password for the data</param>
			public void LoadPkcs12(Stream stream, string password) {
				// Takes the first alias that store.xub accepts as the key entry and throws if none
				// does.
				bfe store = new bfe(stream, password.ToCharArray());
				String alias = null;
				System.Collections.IEnumerator n = store.xud().GetEnumerator();
				for (;;) {
					if (!n.MoveNext())
						throw cip.aimj(avt.ugq(1274252575));
					alias = (String) n.Current;
					if (store.xub(alias))
						break;
				}

				cni key = store.xtz(alias).abda();
				ccr[] chain = store.xuh(alias);
				// Without a chain on the key alias, the first other alias rejected by xub that has
				// a chain is used; with none the method throws.
				if (chain == null) {
					n = store.xud().GetEnumerator();
					do {
						if (!n.MoveNext())
							throw cip.aimj(avt.ugq(1274252654));

						alias = (String) n.Current;
						if (store.xub(alias))
							continue;
						chain = store.xuh(alias);
					} while (chain == null);
				}
				var certs = new atk[chain.Length];
				for (int i = 0; i < chain.Length; i += 1) {
					certs[i] = chain[i].agpb();
				}
				this.externalSigner = new cwh((jh)key, certs);
				// The first certificate of the chain gives the signer name.
				this.SignerName = cwh.anxm(certs[0]);
				this.SigningTime = DateTime.Now;
				// Clears the cached estimate so the next EstimateLength uses the new signer.
				estimatedLength = 0;

			}

			/// <summary>
			/// Sets the certificate and related private key used for signing.
			/// </summary>
			/// <param name="certificate">Certificate with private key</param>
			/// <param name="silent">Sign without prompting the user</param>
			public void SetCertificate(X509Certificate2 certificate, bool silent) {
				// The key is needed to compute the signature, so a certificate without one is
				// rejected before any state changes.
				if (!certificate.HasPrivateKey)
					throw cip.aimj(avt.ugq(1274252475));

				this.silent = silent;
				cmsSigner = new CmsSigner(certificate);
				// WholeChain puts the full chain into the CMS, which is what EstimateChainLength
				// sizes.
				cmsSigner.IncludeOption = X509IncludeOption.WholeChain;
				var mel = new System.IO.MemoryStream(certificate.SubjectName.RawData);
				try {
					var input = new agm(mel);
					var name = new aou((bpb)(object)input.owe());
					// The name is the value at the position of aou.ruy among the parsed subject
					// attribute keys; a missing entry or a non-string value gives an empty name.
					int index = name.rwt().IndexOf(aou.ruy);
					this.SignerName = index >= 0 ? name.rwu()[index] as string ?? string.Empty : string.Empty;
				} finally {
					mel.Dispose();
				}
				this.SigningTime = DateTime.Now;
				// The signing time becomes a signed attribute, so it is covered by the signature
				// itself.
				cmsSigner.SignedAttributes.Add(new Pkcs9SigningTime(SigningTime));
				estimatedLength = 0;
			}
		}

		/// <summary>
		/// Static methods for creating PKCS#7-based signatures in a document
		/// </summary>
		public static class SignatureWriter {
			/// <summary>
			/// Returns whether the document holds a signature to sign.
			/// </summary>
			/// <param name="source">Signature interface</param>
			/// <returns>True if a signature was found</returns>
			public static bool HasSignature(ISignatureSource source) {
				Signer signer;
				int id = source.FindSignature(out signer);
				// Ids at or below zero mean no signature field was found.
				return id > 0;
			}

			/// <summary>
			/// Signs the document and writes it to a file
			/// </summary>
			/// <param name="source">Signature interface</param>
			/// <param name="path">Output file path</param>
			public static void SignToFile(ISignatureSource source, string path) {
				using (FileStream file = bpz.abof(path, System.IO.FileMode.Create, System.IO.FileAccess.Write))
					SignToStream(source, file);
			}

			/// <summary>
			/// Signs the document and copies it to a writable stream
			/// </summary>
			/// <param name="output">Writable output stream</param>
			public static void SignToStream(ISignatureSource source, Stream output) {
				Builder builder = default(Builder);
				try {
					// checkLength is false here because the data is copied to the stream by
					// bpz.aboa with the full long length; the two in-memory paths below ask for
					// it.
					builder.Sign(source, false);
					bpz.aboa(output, builder.Data.amkc(), builder.Length);
				} finally {
					// Data is passed to dgr on every exit once signing is attempted.
					builder.Data.dgr();
				}
			}

			/// <summary>
			/// Signs the document and returns its bytes
			/// </summary>
			/// <param name="source">Signature interface</param>
			/// <returns>Bytes of signed document</returns>
			public static byte[] SignToBytes(ISignatureSource source) {
				Builder builder = default(Builder);
				try {
					builder.Sign(source, true);
					byte[] bytes = new byte[builder.Length];
					bxz.aejm(builder.Data.amkc(), bytes, 0, bytes.Length);
					return bytes;
				} finally {
					builder.Data.dgr();
				}
			}

			/// <summary>
			/// Signs the document and returns a read-only stream over it
			/// </summary>
			/// <param name="source">Signature interface</param>
			/// <returns>Read-only stream of the signed document</returns>
			public static Stream SignToReader(ISignatureSource source) {
				bjx reader = null;
				Builder builder = default(Builder);
				try {
					builder.Sign(source, true);
					// On success the reader takes over Data, so dgr runs here only when no reader
					// was made.
					reader = new bjx(builder.Data, builder.Length);
				} finally {
					if (reader == null)
						builder.Data.dgr();
				}
				return reader;
			}

			[StructLayout(LayoutKind.Auto)]
			internal struct Builder
			{
				public cto Data;
				public long Length;

				public void Sign(ISignatureSource source, bool checkLength)
				{
					Signer signer;
					int id = FindSignatureObject(source, out signer);
					// The marker ends in 57 random digits; it later marks where the byte ranges
					// are written in place.
					var marker = avt.ugq(1274252426) + RandomDigits(57);
					source.SetString(id, avt.ugq(1274252536), marker);
					bool useService = signer.ServiceUri != null;
					// The placeholder has one digit per estimated signature byte, or eight per
					// byte when a service will process the signature.
					string placeholder = RandomDigits(useService ? signer.EstimateBits() : signer.EstimateLength());
					source.SetString(id, avt.ugq(1274252526), placeholder);
					this.Data = source.GetData(out this.Length);
					if (checkLength && avf.ubi(this.Length))
						throw cip.aimj(avt.ugq(1274208660));
					// The extra one covers the character just before the marker, which is also
					// overwritten since markerPos starts one byte earlier.
					int markerLength = marker.Length + 1;
					// The placeholder is found in its serialized form; both searches compare only
					// the first 64 characters, so those must not occur earlier in the data.
					var encoded = source.EncodeString(id, placeholder, true, true);
					long markerPos = FindString(this.Data.amkc(), this.Length, marker, 64) - 1;
					long contentsStart = FindBytes(this.Data.amkc(), this.Length, encoded, 64);
					int contentsLength = encoded.Length;
					long contentsEnd = contentsStart + contentsLength;
					// The ranges are bytes before the contents token and bytes after it; with
					// Length 10000, start 800 and an encoded token of 4002 bytes they are 0 to 800
					// and 4802 to the end, 5198 bytes.
					var range = string.Format(NumberFormatInfo.InvariantInfo, avt.ugq(1274252480), contentsStart, contentsEnd, this.Length - contentsEnd);
					// Padding to the marker's length keeps every later offset, including
					// contentsStart, unchanged.
					range = range.PadRight(markerLength, ' ');
					WriteString(range, this.Data.amkc(), markerPos);
					// Signing runs after the ranges are written, so the range values are part of
					// the signed bytes.
					var signature = signer.Sign(this.Data.amkc(), 0, contentsStart, contentsEnd, this.Length - contentsEnd);
					// out of space
					if (signature.Length > placeholder.Length)
						throw cip.aimj(avt.ugq(1274252328));
					System.Uri serviceUri = signer.ServiceUri;
					if (serviceUri != null) {
						try {
							// The service result replaces the signature and must itself still fit
							// the hex check below.
							signature = new chh(serviceUri).aibd(signature);
						} catch (Exception innerException) {
							throw cip.aimk(avt.ugq(1274253243) + serviceUri.ToString() + avt.ugq(1274253298) + innerException.Message, innerException);
						}
					}
					// Each byte becomes two hex digits, so the result must fit in half the token
					// length without its two brackets.
					if (2 * signature.Length + 2 > contentsLength)
						throw cip.aimj(avt.ugq(1274253293));
					// The whole token, brackets included, is overwritten; a 4002-byte token holds
					// at most 2000 signature bytes.
					WriteHex(this.Data.amkc(), contentsStart, signature, contentsLength);
				}
				private static int FindSignatureObject(ISignatureSource source, out Signer signer)
				{
					// Reads a root entry and clears another root entry when the value matches a
					// fixed string, before the signature field is looked up.
					string value = source.GetString(source.GetRootId(), avt.ugq(1274253102));
					if (value == avt.ugq(1274199473))
						source.SetString(source.GetRootId(), avt.ugq(1274253056), string.Empty);
					int fieldId = source.FindSignature(out signer);
					bool created = false;
					int pos = source.GetInt(fieldId, avt.ugq(1274253157));
					// A zero id means the field has no signature object yet; one is added from the
					// stored text if it passes the length and prefix test, or from a default text
					// otherwise, and its id is stored back.
					if (pos == 0) {
						string v = source.GetString(fieldId, avt.ugq(1274253138));
						if (v.Length < 4 || !v.StartsWith(avt.ugq(1274258539), StringComparison.Ordinal)) {
							created = true;
							v = avt.ugq(1274253131);
						}
						pos = source.AddObject(v);
						source.SetInt(fieldId, avt.ugq(1274253157), pos);
					}
					string sub;
					// New objects, and existing ones with an empty entry at this key, get two
					// fixed entries; an existing one with that same value only has its second
					// entry reset.
					if (created || (sub = source.GetString(pos, avt.ugq(1274253126))).Length == 0) {
						source.SetString(pos, avt.ugq(1274252970), avt.ugq(1274252957));
						source.SetString(pos, avt.ugq(1274252929), avt.ugq(1274253047));
					} else if (sub == avt.ugq(1274252957) && source.GetString(pos, avt.ugq(1274253009)) != avt.ugq(1274253047)) {
						source.SetString(pos, avt.ugq(1274252929), avt.ugq(1274253047));
					}
					return pos;
				}
				/// <summary>
				/// Returns the first position where the first prefix characters of text match, or
				/// -1; the prefix is capped at the text length.
				/// </summary>
				private static long FindString(IntPtr data, long length, string text, int prefix)
				{
					if (prefix > text.Length)
						prefix = text.Length;
					if (prefix <= 0)
						return -1;
					int offset = 0;
					for (long pos = 0;pos <= length - text.Length;pos += 1) {
						int matched = 0;
						for (;;) {
							if (bxz.aeis(data, offset + matched) != text[matched])
								break;
							if (++matched < prefix)
								continue;
							return pos;
						}
						// The int offset is folded into the pointer before it could overflow, so
						// data longer than int.MaxValue can still be scanned.
						if (++offset > int.MaxValue - prefix) {
							data = StaticMath.Offset(data, offset);
							offset = 0;
						}
					}
					return -1;
				}
				/// <summary>
				/// Byte-array form of FindString with the same prefix cap, overflow handling and -1
				/// result.
				/// </summary>
				private static long FindBytes(IntPtr data, long length, byte[] bytes, int prefix)
				{
					if (prefix > bytes.Length)
						prefix = bytes.Length;
					if (prefix <= 0)
						return -1;
					int offset = 0;
					for (long pos = 0;pos <= length - bytes.Length;pos += 1) {
						int matched = 0;
						for (;;) {
							if (bxz.aeis(data, offset + matched) != bytes[matched])
								break;
							if (++matched < prefix)
								continue;
							return pos;
						}
						if (++offset > int.MaxValue - prefix) {
							data = StaticMath.Offset(data, offset);
							offset = 0;
						}
					}
					return -1;
				}
				private static void WriteString(string text, IntPtr data, long offset)
				{
					data = StaticMath.Offset(data, offset);
					// Each character is cut to its low byte, so the text must be single-byte to
					// round-trip.
					for (int i = 0; i < text.Length; ++i)
						bxz.aejb(data, i, (byte)text[i]);
				}
				private static string RandomDigits(int count)
				{
					var bytes = new byte[count];
					RNGCryptoServiceProvider csp = new RNGCryptoServiceProvider();
					// Each digit is a nonzero random byte modulo 10.
					csp.GetNonZeroBytes(bytes);
					char[] ch = new char[count];
					for (int i = 0; i < count; ++i)
						ch[i] = (char)(bytes[i] % 10 + '0');
					return new string(ch);
				}
				/// <summary>
				/// Writes an opening bracket, two uppercase hex digits per byte, zero digits to
				/// fill, and a closing bracket; one byte 0x3F with length 6 gives "&lt;3F00&gt;"
				/// and returns offset+6.
				/// </summary>
				private static long WriteHex(IntPtr data, long offset, byte[] bytes, int length)
				{
					data = StaticMath.Offset(data, offset);
					// write in "<00 ... 0>" format
					bxz.aeja(data, 60);
					int pos = 1;
					for (int i = 0; i < bytes.Length; ++i, pos += 2) {
						uint lv = (uint)bytes[i] >> 4;
						bxz.aejb(data, pos, (byte)((lv < 10) ? (lv + ((uint)'0')) : ((lv - 10) + ((uint)'A'))));
						lv = bytes[i] & 0xFu;
						bxz.aejb(data, pos + 1, (byte)((lv < 10) ? (lv + ((uint)'0')) : ((lv - 10) + ((uint)'A'))));
					}
					int padding = length - bytes.Length * 2 - 2;
					for (int i = 0; i < padding; ++i, ++pos)
						bxz.aejb(data, pos, (byte)'0');
					bxz.aejb(data, pos, (byte)'>');
					return offset + (pos + 1);
				}
			}
		}

		/// <summary>
		/// For one subFilter value the certificates come from separate entries and the count is
		/// read up front; otherwise they come from the CMS in the contents string.
		/// </summary>
		public static IEnumerable<byte[]> GetCertificates(ISignatureSource source, int objectId, string subFilter, out int count) {
			int total;
			if (subFilter == avt.ugq(1274251433)) {
				total = source.GetInt(objectId, avt.ugq(1274251410));
				count = total;
				// The iterator is lazy, so the source entries are read and decoded only while the
				// caller enumerates.
				return ReadCertificates(source, objectId, total);
			}
			SignedCms scms;
			string v = source.GetString(objectId, avt.ugq(1274252820));
			// An empty contents string gives a zero count and no certificates instead of a decode
			// error.
			if (v.Length <= 0) {
				count = 0;
				return new byte[0][];
			}
			scms = new System.Security.Cryptography.Pkcs.SignedCms();
			scms.Decode(X509.DecodeString(v));
			count = scms.Certificates.Count;
			return GetRawData(scms.Certificates);
		}

		private static IEnumerable<byte[]> ReadCertificates(ISignatureSource source, int objectId, int count) {
			for (int i = 0; i < count; ++i) {
				var v = source.GetString(objectId, avt.ugq(1274252591) + i.ToString(NumberFormatInfo.InvariantInfo) + avt.ugq(1274210793));
				var ds = X509.DecodeString(v);
				yield return ds;
			}
		}

		private static IEnumerable<byte[]> GetRawData(X509Certificate2Collection certs) {
			foreach (var cert in certs) {
				yield return cert.GetRawCertData();
			}
		}

		/// <summary>
		/// A string in angle brackets is read as hex, and anything else as a literal whose first
		/// and last characters are skipped as delimiters.
		/// </summary>
		private static byte[] DecodeString(string v) {
			int i;
			var mel = new System.IO.MemoryStream();
			if (v.Length >= 2 && v[0] == '<' && v[v.Length - 1] == '>') {
				for (i = 1; i < v.Length - 1; ++i) {
					if (char.IsWhiteSpace(v, i))
						continue;
					char ch1 = v[i], ch2;
					// Characters that are not hex digits are skipped one at a time, and whitespace
					// may sit between the two digits of a byte.
					if (ch1 > '9' && ch1 < 'A')
						continue;
					uint nx1 = (uint)(ch1 - (ch1 >= 'a' ? 87 : (ch1 >= 'A' ? 55 : 48)));
					if (nx1 >= 16)
						continue;
					int j = i + 1;
					while (j < v.Length - 1 && char.IsWhiteSpace(v, j))
						++j;
					// A lone last digit is paired with zero, so "<4A 1>" gives the bytes 0x4A and
					// 0x10.
					ch2 = (j == v.Length - 1) ? '0' : v[j];
					if (ch2 > '9' && ch2 < 'A')
						continue;
					uint nx2 = (uint)(ch2 - (ch2 >= 'a' ? 87 : (ch2 >= 'A' ? 55 : 48)));
					if (nx2 >= 16)
						continue;
					i = j;
					mel.WriteByte((byte)(nx2 + (16 * nx1)));
				}
			} else {
				for (i = 1; i < v.Length - 1; ++i) {
					if (v[i] == '\\') {
						// A backslash before a line break is a continuation and adds no byte.
						if (i < v.Length - 2 && v[i + 1] == '\r' && v[i + 2] == '\n') {
							i += 2;
						} else {
							switch (v[i + 1]) {
								case 'n': mel.WriteByte(10); ++i; break;
								case 'r': mel.WriteByte(13); ++i; break;
								case 't': mel.WriteByte(9); ++i; break;
								case 'f': mel.WriteByte(12); ++i; break;
								case 'b': mel.WriteByte(8); ++i; break;
								case '(': mel.WriteByte(40); ++i; break;
								case ')': mel.WriteByte(41); ++i; break;
								case '\\': mel.WriteByte(92); ++i; break;
								default: {
									// Three digits are read as octal, so a backslash before 101
									// gives byte 65; with no known escape and no three digits the
									// backslash is dropped and the next character is read
									// normally.
									if (i < v.Length - 3 && char.IsDigit(v, i + 1) && char.IsDigit(v, i + 2) && char.IsDigit(v, i + 3)) {
										mel.WriteByte((byte)(64 * byte.Parse(v.Substring(i + 1, 1), NumberFormatInfo.InvariantInfo) + 8 * byte.Parse(v.Substring(i + 2, 1), NumberFormatInfo.InvariantInfo) + byte.Parse(v.Substring(i + 3, 1), NumberFormatInfo.InvariantInfo)));
										i += 3;
									}
									break;
								}
							}
						}
					} else {
						// Other characters keep only their low byte.
						mel.WriteByte((byte)v[i]);
					}
				}
			}
			return mel.ToArray();
		}
	}
}
