/*
 * Turns a License into signed text and back. MakeTrialLicense serializes a license with Encode,
 * signs the bytes with the trial certificate's RSA private key over SHA-1, and builds two base64
 * blocks joined by the separator: header plus length-prefixed data, then length-prefixed
 * signature. ReadLicenseString reverses those steps. It cleans the text, splits it, checks the
 * header and decodes the data with Decode. It then verifies the signature with the public key of
 * the certificate picked by the decoded type. Validate separately judges an already decoded
 * license by type and expiry, and both certificates are built lazily and cached in static fields.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace WebAlvetor.TaskGarden.Product {
	class LicenseManager {
		/// <summary>
		/// Shared instance; all certificate state is static, so every instance works on the same
		/// cached certificates.
		/// </summary>
		public static LicenseManager Instance = new LicenseManager();

		//////////////////////////////////////////////////
		private static readonly string kPublicCertificate = 
			"LS0tLS1CRUdJTiBDRVJUSUZJQ0FURS0tLS0tCk1JSURiRENDQXRXZ0F3SUJBZ0lKQUsxaWc2SlhLTHkyTUEwR0NTcUdTSWIzRFFFQkJRVUFNSUdCTVFzd0NRWUQKVlFRR0V3SklTekVTTUJBR0ExVUVDQk1KU0c5dVp5MUxiMjVuTVI4d0hRWURWUVFLRXhaR2FXNXVJRWx1ZEdWeQpibUYwYVc5dVlXd2dUSFJrTVJRd0VnWURWUVFERXd0WFpXSlRkWEJsY21kdmJ6RW5NQ1VHQ1NxR1NJYjNEUUVKCkFSWVlhVzVtYjJobGJIQkFkMlZpYzNWd1pYSm5iMjh1WTI5dE1CNFhEVEV4TVRFeU1qQTVNRE14TlZvWERURXgKTVRJeU1qQTVNRE14TlZvd2dZRXhDekFKQmdOVkJBWVRBa2hMTVJJd0VBWURWUVFJRXdsSWIyNW5MVXR2Ym1jeApIekFkQmdOVkJBb1RGa1pwYm00Z1NXNTBaWEp1WVhScGIyNWhiQ0JNZEdReEZEQVNCZ05WQkFNVEMxZGxZbE4xCmNHVnlaMjl2TVNjd0pRWUpLb1pJaHZjTkFRa0JGaGhwYm1admFHVnNjRUIzWldKemRYQmxjbWR2Ynk1amIyMHcKZ1o4d0RRWUpLb1pJaHZjTkFRRUJCUUFEZ1kwQU1JR0pBb0dCQU0xV3BDL3BIQkZEQzJmSmdTblFJbDIwLzZTTgovR0NtYldKSElWcVBYN1pXems5a3VHWm9zZHlBanlxNE81SzFFTjVLVlZaREJ3REdsSC80SWZKeXJ4SGtyVHloCkVXQ3ZQM0haMiszMnQzeitRbVhBenhVbmszeHNTVHNMZ2xGeWtwRVlsQmxjZHlkalJVbEdNUkovZDlPQWhTNTgKRlc4ZWJZZ0JHcllKbnZybkFnTUJBQUdqZ2Vrd2dlWXdIUVlEVlIwT0JCWUVGQTlUa1FDWTljY2lUVG9GRkZTbApLSVBpaEQxS01JRzJCZ05WSFNNRWdhNHdnYXVBRkE5VGtRQ1k5Y2NpVFRvRkZGU2xLSVBpaEQxS29ZR0hwSUdFCk1JR0JNUXN3Q1FZRFZRUUdFd0pJU3pFU01CQUdBMVVFQ0JNSlNHOXVaeTFMYjI1bk1SOHdIUVlEVlFRS0V4WkcKYVc1dUlFbHVkR1Z5Ym1GMGFXOXVZV3dnVEhSa01SUXdFZ1lEVlFRREV3dFhaV0pUZFhCbGNtZHZiekVuTUNVRwpDU3FHU0liM0RRRUpBUllZYVc1bWIyaGxiSEJBZDJWaWMzVndaWEpuYjI4dVkyOXRnZ2tBcldLRG9sY292TFl3CkRBWURWUjBUQkFVd0F3RUIvekFOQmdrcWhraUc5dzBCQVFVRkFBT0JnUUE1OEJFVHVQMUVIUXNlcndsQXhxVzUKRXJ3cTVKZ2FoV1N3RnhDQkU3MjI0anVmTGoxbkFCaU5mcjJZaE0wdGppd1J2elczYTJNL2tkMzhiVzB1VlZhZQpyUE9NdHBtNDVweDlZK25mbDJjbzdBcFBwZGtpNzhHWDhzR3hnaXM1amduQmprRWFUaC9OMTFuVmozWjdMaktFCitvNDQwMmpWMjRpWnViU2hrMGZabEE9PQotLS0tLUVORCBDRVJUSUZJQ0FURS0tLS0tCg==";

		private static readonly string kTrialCertWithPrivateKey =
			"<TRIAL_CERTIFICATE_PFX_BASE64_PLACEHOLDER>";

		private static X509Certificate2 _pubCert;
		private static X509Certificate2 _trialCert;

		private static X509Certificate2 PublicCertificate {
			get {
				// Built from the embedded base64 on first access and reused afterwards.
				if (_pubCert == null) {
					// need to do this on the fly since mono re-encodes certificates etc.
					_pubCert = new X509Certificate2(Convert.FromBase64String(kPublicCertificate));
				}
				return _pubCert;
			}
		}

		private static X509Certificate2 TrialCertificate {
			get {
				// Same lazy build as the public certificate; this one must carry a private key,
				// because MakeLicenseString reads cert.PrivateKey from it.
				if (_trialCert == null) {
					// need to do this on the fly since mono re-encodes certificates etc.
					_trialCert = new X509Certificate2(Convert.FromBase64String(kTrialCertWithPrivateKey));
				}
				return _trialCert;
			}
		}
		//////////////////////////////////////////

		private static readonly string kMagicHeader = "TaskGarden==";
		private static readonly string kLicSeparator = "|@|";

		#region public methods
		/// <summary>
		/// Standard licenses pass only when they have no expiry; Trial licenses pass only when an
		/// expiry exists and lies after the local clock. For example, an expiry one minute ahead
		/// gives a positive TotalMilliseconds and true. Any other type falls through to false.
		/// </summary>
		public bool Validate(License l) {
			if (l == null) {
				return false;
			}
			switch (l.Type) {
				case LicenseType.Standard:
					if (l.Expiry == null) {
						// all fine
						return true;
					}
					break;
				case LicenseType.Trial:
					if (l.Expiry == null) {
						return false;
					}
					// check against the calendar
					return ((l.Expiry.Value - DateTime.Now).TotalMilliseconds > 0);
			}
			return false;
		}

		/// <summary>
		/// Splitting on both CR and LF with RemoveEmptyEntries accepts any line-ending style. The
		/// first line starting with "Pro:" in any case wins; for example, "X\r\nPRO:Gold" yields
		/// "Gold". With no such line the result is null.
		/// </summary>
		private static string ExtractDescriptionFromAddInfo(string addInfo) {
			string[] lines = addInfo.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			foreach (string l in lines) {
				if (l.StartsWith("Pro:", StringComparison.OrdinalIgnoreCase)) {
					return l.Substring("Pro:".Length);
				}
			}
			return null;
		}

		/// <summary>
		/// The read order must mirror Encode field for field: Int32 version, order ref, licensee,
		/// Int32 type, an Int64 expiry only for Trial, then the add-info string. A version other
		/// than 1 throws InvalidLicenseException, and truncated data throws from BinaryReader.
		/// </summary>
		private static License Decode(byte[] bytes) {
			using (MemoryStream stream = new MemoryStream(bytes)) {
				using (BinaryReader reader = new BinaryReader(stream)) {
					int version = reader.ReadInt32();

					// we only read supported version numbered licenses
					if (version != 1) {
						throw new InvalidLicenseException();
					}

					// read all data for v1
					string orderRef = reader.ReadString();
					string licensee = reader.ReadString();
					LicenseType type = (LicenseType)reader.ReadInt32();

					DateTime? expiry = null;
					if (type == LicenseType.Trial) {
						expiry = DateTime.FromBinary(reader.ReadInt64());
					}
					string addInfo = reader.ReadString();

					License ret = new License(orderRef, licensee, type, expiry);
					string desc = ExtractDescriptionFromAddInfo(addInfo);
					if (!string.IsNullOrEmpty(desc)) {
						ret.Description = desc;
					}
					return ret;
				}
			}
		}

		/// <summary>
		/// The order ref is empty and the licensee is fixed text. Signing with the trial
		/// certificate lets ReadLicenseString verify the result with that same certificate's public
		/// key.
		/// </summary>
		public string MakeTrialLicense(DateTime expiry) {
			License lic = new License("", "<Trial License>", LicenseType.Trial, expiry);
			return MakeLicenseString(lic, TrialCertificate, null);
		}
		#endregion

		#region private methods
		private static string CleanLicenseString(string license) {
			// Removes surrounding whitespace, outer brackets and every line break, so wrapped or
			// bracketed input parses; for example, "[ab\r\ncd]" becomes "abcd".
			return license.Trim().TrimStart("[".ToCharArray()).TrimEnd("]".ToCharArray()).Replace("\n", "").Replace("\r", "");
		}

		public License ReadLicenseString(string license) {
			// Any exception in here, such as bad base64, truncated blocks or an unsupported
			// version, is caught below, so callers only ever get a License or null.
			try {
				license = CleanLicenseString(license);
				// split license parts...
				string[] parts = license.Split(new string[] { kLicSeparator }, StringSplitOptions.None);

				// we should have exactly two blocks, data and signature
				if (parts.Length != 2) {
					return null;
				}

				byte[] licBytes = null, signBytes = null;
				using (MemoryBinaryReader lic = new MemoryBinaryReader(parts[0])) {
					using (MemoryBinaryReader sign = new MemoryBinaryReader(parts[1])) {
						// BinaryWriter wrote the header as a length-prefixed string, so it is read
						// back the same way and compared exactly.
						string headerCheck = lic.Reader.ReadString();
						if (headerCheck != kMagicHeader) {
							return null;
						}
						// Each block stores an Int32 byte count before its payload, matching what
						// MakeLicenseString writes.
						licBytes = lic.Reader.ReadBytes(lic.Reader.ReadInt32());
						signBytes = sign.Reader.ReadBytes(sign.Reader.ReadInt32());
					}
				}

				// attempt to decode license
				License decoded = Decode(licBytes);

				// verify signature
				AsymmetricAlgorithm aa = null;
				// The key is chosen by the type inside the data being verified. For any other type
				// aa stays null, the VerifyData call throws, and the catch returns null.
				switch (decoded.Type) {
					case LicenseType.Standard:
						aa = PublicCertificate.PublicKey.Key;
						break;
					case LicenseType.Trial:
						aa = TrialCertificate.PublicKey.Key;
						break;
				}
				RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)aa;
				// The digest must match the SHA-1 used in MakeLicenseString, or every signature
				// fails to verify.
				if (!rsa.VerifyData(licBytes, new SHA1CryptoServiceProvider(), signBytes)) {
					return null;
				}

				// if we got here we've got a valid license
				return decoded;
			} catch (Exception) {
				return null;
			}
		}

		public static byte[] Encode(License lic, string addInfo) {
			// The MemoryStream wraps this fixed array and cannot grow, so output beyond 10000
			// bytes throws; only the first Position bytes are copied out as the result.
			byte[] buffer = new byte[10000];

			using (MemoryStream stream = new MemoryStream(buffer, true)) {
				using (BinaryWriter writer = new BinaryWriter(stream)) {
					writer.Write(1); // v1
					writer.Write(lic.OrderRef);
					writer.Write(lic.Licensee);
					writer.Write((int)lic.Type);
					if (lic.Type == LicenseType.Trial) {
						// A Trial license must carry an expiry here, since .Value throws on null.
						writer.Write(lic.Expiry.Value.ToBinary());
					}
					if (addInfo != null) {
						writer.Write(addInfo);
					} else {
						// A null addInfo is written as an empty string so Decode always finds a
						// string in the last field.
						writer.Write("");
					}

					byte[] ret = new byte[stream.Position];
					Array.Copy(buffer, ret, stream.Position);
					return ret;
				}
			}
		}

		private static string MakeLicenseString(License lic, X509Certificate2 cert, string addInfo) {
			// The certificate must hold an RSA private key; the cast fails on any other key type.
			RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)cert.PrivateKey;
			byte[] encoded = Encode(lic, addInfo);
			byte[] signature = rsa.SignData(encoded, new SHA1CryptoServiceProvider());

			StringBuilder sb = new StringBuilder();

			byte[] buffer = new byte[10000];

			using (MemoryStream stream = new MemoryStream(buffer, true)) {
				using (BinaryWriter writer = new BinaryWriter(stream)) {
					writer.Write(kMagicHeader);
					writer.Write(encoded.Length);
					writer.Write(encoded);	
					// Each block is base64-encoded on its own from just the bytes written, so the
					// separator can never appear inside either block.
					sb.Append(Convert.ToBase64String(buffer, 0, (int)stream.Position));
				}
			}

			sb.Append(kLicSeparator);

			buffer = new byte[10000];

			using (MemoryStream stream = new MemoryStream(buffer, true)) {
				using (BinaryWriter writer = new BinaryWriter(stream)) {
					writer.Write(signature.Length);
					writer.Write(signature);
					sb.Append(Convert.ToBase64String(buffer, 0, (int)stream.Position));
				}
			}

			return sb.ToString();
		}
		#endregion
		#region private classes
		/// <summary>
		/// Decodes one base64 block into a memory stream and reads it; Dispose closes the reader,
		/// then disposes the stream.
		/// </summary>
		class MemoryBinaryReader : IDisposable {
			private MemoryStream stream;
			private BinaryReader reader;

			public MemoryBinaryReader(string base64) {
				stream = new MemoryStream(Convert.FromBase64String(base64));
				reader = new BinaryReader(stream);
			}

			public BinaryReader Reader {
				get {
					return reader;
				}
			}

			public void Dispose() {
				reader.Close();
				stream.Dispose();
			}
		}
		#endregion
	}
}
