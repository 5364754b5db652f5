/*
 * Creates and checks signed license strings. A license is serialized with BinaryWriter and signed
 * with RSA using SHA-1 and PKCS#1 padding. The output is two Base64 parts joined by Separator: the
 * header with length-prefixed data, then the length-prefixed signature. ParseLicense reverses
 * this, picks the trial or standard certificate by the type read from the data, and returns null
 * on any failure. IsValid then judges a parsed license only by its type and expiry.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.TaskGarden;

sealed class LicenseManager {
	public LicenseManager () {
		
	}
	/// <summary>
	/// Decoded from Base64 and loaded on the first call, then reused from the static field.
	/// </summary>
	static X509Certificate2 GetStandardCertificate () {
		if (standardCertificate_ == null) standardCertificate_ = X509CertificateLoader.LoadCertificate (Convert.FromBase64String (StandardCertificateText));
		return standardCertificate_;
	}
	static X509Certificate2 GetTrialCertificate () {
		if (trialCertificate_ == null) trialCertificate_ = X509CertificateLoader.LoadCertificate (Convert.FromBase64String (TrialCertificateText));
		return trialCertificate_;
	}
	/// <summary>
	/// A Trial license is valid only with an expiry strictly after the current local time. A
	/// Standard license is valid only without an expiry. Any other type, or a Standard license with
	/// an expiry, gives false.
	/// </summary>
	public bool IsValid (License license_) {
		if (license_ == null) return false;
		switch (license_.Type) {
		case LicenseType.Trial: {
				if (!license_.Expiry.HasValue) return false;
				return (license_.Expiry.Value - DateTime.Now).TotalMilliseconds > 0;
			}
		case LicenseType.Standard: {
				if (!license_.Expiry.HasValue) return true;
				break;
			}
		}
		return false;
	}
	/// <summary>
	/// Splits on any character of the resolved string, dropping empty parts, and returns the first
	/// part that starts with the resolved prefix, ignoring case, minus its first four characters.
	/// Returns null if no part matches.
	/// </summary>
	static string ExtractDescription (string other_) {
		foreach (string part_ in other_.Split (ManifestStrings.ResolveString (-42045813).ToCharArray (), StringSplitOptions.RemoveEmptyEntries)) if (part_.StartsWith (ManifestStrings.ResolveString (-42357740), StringComparison.OrdinalIgnoreCase)) return part_.Substring (4);
		return null;
	}
	/// <summary>
	/// Layout: Int32 version 1, order ref, licensee, Int32 type, an Int64 expiry only for Trial,
	/// then the extra string. This must match Serialize's order, and any other version throws
	/// InvalidLicenseException.
	/// </summary>
	static License Deserialize (byte[] data_) {
		using (MemoryStream memoryStream_ = new MemoryStream (data_)) {
			using (BinaryReader binaryReader_ = new BinaryReader (memoryStream_)) {
				if (binaryReader_.ReadInt32 () != 1) throw new InvalidLicenseException ();
				string orderRef_ = binaryReader_.ReadString ();
				string licensee_ = binaryReader_.ReadString ();
				LicenseType type_ = (LicenseType) binaryReader_.ReadInt32 ();
				DateTime? expiry_ = null;
				if (type_ == LicenseType.Trial) expiry_ = DateTime.FromBinary (binaryReader_.ReadInt64 ());
				string other_ = binaryReader_.ReadString ();
				License license_ = new License (orderRef_, licensee_, type_, expiry_);
				string description_ = ExtractDescription (other_);
				if (!string.IsNullOrEmpty (description_)) license_.Description = description_;
				return license_;
			}
		}
	}
	/// <summary>
	/// The trial has an empty order ref and no extra text. It is signed with the trial
	/// certificate's private key, so that certificate must carry one.
	/// </summary>
	public string CreateTrial (DateTime expiry_) {
		return Sign (new License (string.Empty, ManifestStrings.ResolveString (-42357661), LicenseType.Trial, expiry_), GetTrialCertificate (), null);
	}
	/// <summary>
	/// Trims whitespace, then leading '[' and trailing ']' characters, then removes two resolved
	/// substrings wherever they occur.
	/// </summary>
	static string Normalize (string text_) {
		return text_.Trim ().TrimStart ('[').TrimEnd (']').Replace (ManifestStrings.ResolveString (-42287325), string.Empty).Replace (ManifestStrings.ResolveString (-42045175), string.Empty);
	}
	/// <summary>
	/// Every exception, such as bad Base64, short data, an unknown type or a missing key, becomes
	/// null, just as a wrong header or a failed signature does. Callers cannot tell these cases
	/// apart.
	/// </summary>
	public License ParseLicense (string string_) {
		try {
			string_ = Normalize (string_);
			string[] parts_ = string_.Split (new string[] {
				Separator
			}, StringSplitOptions.None);
			// Exactly one separator is required.
			if (parts_.Length != 2) return null;
			byte[] data_ = null;
			byte[] signature_ = null;
			using (LicenseDataReader dataReader_ = new LicenseDataReader (parts_[0])) {
				using (LicenseDataReader signatureReader_ = new LicenseDataReader (parts_[1])) {
					if (dataReader_.GetReader ().ReadString () != Header) return null;
					data_ = dataReader_.GetReader ().ReadBytes (dataReader_.GetReader ().ReadInt32 ());
					signature_ = signatureReader_.GetReader ().ReadBytes (signatureReader_.GetReader ().ReadInt32 ());
				}
			}
			// Deserialized before verification because the type chooses the certificate; the
			// license is returned only after its signature verifies.
			License license_ = Deserialize (data_);
			RSA rsa_;
			switch (license_.Type) {
			case LicenseType.Trial:
				rsa_ = GetTrialCertificate ().GetRSAPublicKey ();
				break;
			case LicenseType.Standard:
				rsa_ = GetStandardCertificate ().GetRSAPublicKey ();
				break;
			default: throw new InvalidLicenseException ();
			}
			if (!rsa_.VerifyData (data_, signature_, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1)) return null;
			return license_;
		}
		catch (Exception) {
			return null;
		}
	}
	/// <summary>
	/// Writes into a fixed 10000-byte buffer, so a larger license makes the non-expandable
	/// MemoryStream throw NotSupportedException. Only the bytes written up to Position are copied
	/// out. A Trial license needs Expiry set, or reading .Value throws InvalidOperationException.
	/// </summary>
	public static byte[] Serialize (License license_, string other_) {
		byte[] buffer_ = new byte[10000];
		using (MemoryStream memoryStream_ = new MemoryStream (buffer_, true)) {
			using (BinaryWriter binaryWriter_ = new BinaryWriter (memoryStream_)) {
				binaryWriter_.Write (1);
				binaryWriter_.Write (license_.OrderRef);
				binaryWriter_.Write (license_.Licensee);
				binaryWriter_.Write ((int) license_.Type);
				if (license_.Type == LicenseType.Trial) binaryWriter_.Write (license_.Expiry.Value.ToBinary ());
				if (other_ != null) binaryWriter_.Write (other_);
				else binaryWriter_.Write (string.Empty);
				byte[] result_ = new byte[memoryStream_.Position];
				Array.Copy (buffer_, result_, memoryStream_.Position);
				return result_;
			}
		}
	}
	/// <summary>
	/// Output is Base64(header, data length, data) + Separator + Base64(signature length,
	/// signature), which ParseLicense splits and reads back in the same order.
	/// </summary>
	static string Sign (License license_, X509Certificate2 certificate_, string other_) {
		RSA rsa_ = certificate_.GetRSAPrivateKey ();
		byte[] data_ = Serialize (license_, other_);
		byte[] signature_ = rsa_.SignData (data_, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
		StringBuilder stringBuilder_ = new StringBuilder ();
		byte[] buffer_ = new byte[10000];
		using (MemoryStream memoryStream_ = new MemoryStream (buffer_, true)) {
			using (BinaryWriter binaryWriter_ = new BinaryWriter (memoryStream_)) {
				binaryWriter_.Write (Header);
				binaryWriter_.Write (data_.Length);
				binaryWriter_.Write (data_);
				stringBuilder_.Append (Convert.ToBase64String (buffer_, 0, (int) memoryStream_.Position));
			}
		}
		stringBuilder_.Append (Separator);
		buffer_ = new byte[10000];
		using (MemoryStream memoryStream_ = new MemoryStream (buffer_, true)) {
			using (BinaryWriter binaryWriter_ = new BinaryWriter (memoryStream_)) {
				binaryWriter_.Write (signature_.Length);
				binaryWriter_.Write (signature_);
				stringBuilder_.Append (Convert.ToBase64String (buffer_, 0, (int) memoryStream_.Position));
			}
		}
		return stringBuilder_.ToString ();
	}
	static X509Certificate2 standardCertificate_;
	static X509Certificate2 trialCertificate_;
	static readonly string StandardCertificateText = ManifestStrings.ResolveString (-42344975);
	static readonly string TrialCertificateText = ManifestStrings.ResolveString (-42347444);
	public static LicenseManager Instance = new LicenseManager ();
	static readonly string Header = ManifestStrings.ResolveString (-42357749);
	static readonly string Separator = ManifestStrings.ResolveString (-42357730);
	/// <summary>
	/// Owns a MemoryStream over Base64-decoded text and a BinaryReader on it, and Dispose closes
	/// both. Invalid Base64 throws FormatException in the constructor, which ParseLicense catches.
	/// </summary>
	sealed class LicenseDataReader : IDisposable {
		public LicenseDataReader (string text_) {
			stream_ = new MemoryStream (Convert.FromBase64String (text_));
			reader_ = new BinaryReader (stream_);
		}
		public BinaryReader GetReader () {
			return reader_;
		}
		public void Dispose () {
			reader_.Close ();
			stream_.Dispose ();
		}
		MemoryStream stream_;
		BinaryReader reader_;
	}
}
