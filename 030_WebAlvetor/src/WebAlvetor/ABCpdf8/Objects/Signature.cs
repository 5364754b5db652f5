using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Internal.ManagedResource;
using static WebAlvetor.ABCpdf8.Internal.X509;

namespace WebAlvetor.ABCpdf8.Objects
{
	using System.ComponentModel;
	using ABCpdf8.Atoms;
		
	/// <summary>
	/// A signature field.
	/// </summary>
	/// <remarks>
	/// High-level signature class representing a signature field.
	/// </remarks>
	[Category("Component"), Description("A digital Signature Field.")]
	internal class Signature : Field
	{
		internal Signature(NIndirectObject inIndirectObject, ObjectSoup objectSoup) : base(inIndirectObject, objectSoup) { }

		/// <summary>
		/// The validation policy for certificates.
		/// </summary>
		[Category("Settings"), Description("The validation policy for certificates.")]
		public ValidationPolicyType ValidationPolicy
		{
			get { return mValidationPolicy; }
			set { mValidationPolicy = value; }
		}

		/// <summary>
		/// Return binary X509 certificate(s) data.
		/// </summary>
		[Category("Operation"), Description("Return binary X509 certificate(s) data.")]
		public IEnumerable<byte[]> GetCertificates()
		{
			// The signature count is discarded.
			int dummy;
			return GetCertificates(out dummy);
		}

		/// <summary>
		/// Return binary X509 certificate(s) data.
		/// </summary>
		/// <param name="outCount">Number of signatures.</param>
		[Category("Operation"), Description("Return binary X509 certificate(s) data.")]
		public IEnumerable<byte[]> GetCertificates(out int outCount)
		{
			// outCount receives the number of signatures, not the number of certificates.
			return X509.GetCertificates(GetSignatureDoc(Doc), ID, SubFilter, out outCount);
		}

        /// <summary>
        /// Sign a signature using a private key and password.
        /// </summary>
        /// <param name="path">The path to a Pfx file holding the public key.</param>
        /// <param name="password">The password protecting the private key.</param>
        [Category("Settings"), Description("Sign a signature using a private key and password.")]
		public void Sign(string path, string password)
		{
			// Checked up front so a missing file gets its own message rather than whatever the
			// file open would throw.
			if (!File.Exists(path))
			{
				throw PDFException.Create("Pfx file does not exist.");
			}
			// The stream is closed once Sign returns or throws; the key must not need it
			// afterwards.
			using (FileStream key = FileUtils.CreateFileStream(path, FileMode.Open, FileAccess.Read))
			{
				Sign(key, password);
			}
		}

		/// <summary>
		/// Sign a signature using a private key and password.
		/// </summary>
		/// <param name="data">The Pfx file holding the public key.</param>
		/// <param name="password">The password protecting the private key.</param>
		[Category("Settings"), Description("Sign a signature using a private key and password.")]
		public void Sign(byte[] data, string password)
		{
			using (MemoryStream key = new MemoryStream(data))
			{
				Sign(key, password);
			}
		}

		/// <summary>
		/// Sign a signature using a private key and password.
		/// </summary>
		/// <param name="stream">The stream containing the Pfx file holding the public key.</param>
		/// <param name="password">The password protecting the private key.</param>
		[Category("Settings"), Description("Sign a signature using a private key and password.")]
		public void Sign(Stream stream, string password)
		{
			// Clear any earlier key first so that a failed Sign leaves this field without one, and
			// FindPrivateKey then skips it instead of signing with stale key material.
			PrivateKey = null;
			try
			{
				// The key is sized from the document-wide SignatureSizeMultiplier setting, read
				// from object 0.
				PrivateKey key = new PrivateKey(Doc.GetInfoInt(0, "SignatureSizeMultiplier"));
                key.TimestampServiceUrl = mTimestampServiceUrl;
                key.Sign(stream, password);					
				// Assigned only after key.Sign returns, so PrivateKey is never a half-initialised
				// key.
				PrivateKey = key;

				// Signer and signing time are copied from the key into the /V dictionary,
				// overwriting any values set before signing.
				Signer = PrivateKey.SignerName;
				SigningUtcTime = PrivateKey.SigningTime;
			}
			catch (Exception e)
			{
				// Every failure, including a wrong password or an unreadable Pfx, surfaces as a
				// PDFException, with PrivateKey left null.
				throw PDFException.Transcode(e);
			}
		}

        /// <summary>
        /// Sign a signature using a private key.
        /// </summary>
        /// <param name="cert">The certificate containing the private key.</param>
        /// <param name="silent">True if no user interface should be presented to the user.</param>
        [Category("Settings"), Description("Sign a signature using a private key.")]
        public void Sign(X509Certificate2 cert, bool silent) {
            // Same order as the Pfx overload: clear, sign, then publish the key only on success.
            PrivateKey = null;
            try
            {
                PrivateKey key = new PrivateKey(Doc.GetInfoInt(0, "SignatureSizeMultiplier"));
                key.TimestampServiceUrl = mTimestampServiceUrl;
                key.Sign(cert, silent);
                PrivateKey = key;

                Signer = PrivateKey.SignerName;
                SigningUtcTime = PrivateKey.SigningTime;
            }
            catch (Exception e) {
                throw PDFException.Transcode(e);
            }
        }

        /// <summary>
        /// Commit a previously signed signature to the document.
        /// </summary>
        /// <remarks>
        /// A signed signature is only committed when the document is saved,
        /// so calling this method is equivalent to calling Doc.Commit.
        /// </remarks>
        /// <seealso cref="Doc.Commit"/>
        [Category("Settings"), Description("Commit a previously signed signature to the document.")]
		public void Commit() { Doc.Commit(); }

		internal DateTime SigningTime
		{
			// MinValue stands for "not signed in this session"; it does not read the stored /M
			// entry.
			get { return (PrivateKey != null) ? PrivateKey.SigningTime : DateTime.MinValue; }
		}

		internal string Filter
		{
			get { return Doc.GetInfo(ID, "/V*/Filter:Text"); }
			set { Doc.SetInfo(ID, "/V*/Filter:Text", value); }
		}

		internal string SubFilter
		{
			get { return Doc.GetInfo(ID, "/V*/SubFilter:Text"); }
			set { Doc.SetInfo(ID, "/V*/SubFilter:Text", value); }
		}

		/// <summary>
		/// The location of the signing.
		/// </summary>
		[Category("Settings"), Description("The location of the signing.")]
		public string Location
		{
			get { return Doc.GetInfo(ID, "/V*/Location:Text"); }
			set { Doc.SetInfo(ID, "/V*/Location:Text", value); }
		}

		/// <summary>
		/// The reason for signing.
		/// </summary>
		[Category("Settings"), Description("The reason for signing.")]
		public string Reason
		{
			get { return Doc.GetInfo(ID, "/V*/Reason:Text"); }
			set { Doc.SetInfo(ID, "/V*/Reason:Text", value); }
		}

		/// <summary>
		/// The name of the person signing.
		/// </summary>
		[Category("Settings"), Description("The name of the person signing.")]
		public string Signer { get { return Doc.GetInfo(ID, "/V*/Name:Text"); } set { Doc.SetInfo(ID, "/V*/Name:Text", value); } }

        /// <summary>
        /// The URL to a timestamping service.
        /// </summary>
        [Category("Settings"), Description("The URL to a timestamping service.")]
        public Uri TimestampServiceUrl { get { return mTimestampServiceUrl; } set { mTimestampServiceUrl = value; } }

        /// <summary>
		/// The time of signing in UTC format.
		/// </summary>
		[Category("Settings"), Description("The time of signing in UTC format.")]
		public DateTime SigningUtcTime
		{
			get
			{
				DateTime dt = Doc.GetInfoDate(ID, "/V*/M:Text");
				// A missing or unparseable /M entry comes back as default(DateTime) and is
				// rejected here, so Validate fails on signatures without a signing time.
				if(dt == default(DateTime)) throw PDFException.Create("Invalid time of signing.");

				return DateTime.SpecifyKind(dt, DateTimeKind.Utc);
			}
			// An Unspecified time is taken as UTC; Local and Utc values are stored as given.
			set { Doc.SetInfo(ID, "/V*/M:Text", (value.Kind == DateTimeKind.Unspecified) ? DateTime.SpecifyKind(value, DateTimeKind.Utc) : value); }
		}

		/// <summary>
		/// True if the PDF was modified after signing.
		/// </summary>
		[Category("Settings"), Description("True if the PDF was modified after signing.")]
		public bool IsModified { get { return mModified; } }

		/// <summary>
		/// True if the signature's certificate is trusted according to ValidationPolicy.
		/// </summary>
		[Category("Settings"), Description("True if the signature's certificate is trusted according to ValidationPolicy.")]
		public bool IsTrusted { get { return mTrusted; } }

		/// <summary>
		/// True if the signature's certificate was time-valid when the document was signed.
		/// </summary>
		[Category("Settings"), Description("True if the signature's certificate was time-valid when the document was signed.")]
		public bool IsTimeValid { get { return mTimeValid; } }

		/// <summary>
		/// Check and validate the status of this signature.
		/// </summary>
		/// <returns>
		/// True if the signature represents a valid signature of an unmodified document.
		/// </returns>
		[Category("Settings"), Description("Check and validate the status of this signature.")]
		public bool Validate()
		{
			// Start from the failing state so that a null Doc or an exception leaves IsModified
			// true and the other two flags false.
			mModified = true;
			mTrusted = false;
			mTimeValid = false;

			var doc = Doc;
			if (doc != null)
			{
				try
				{
					// Reading SigningUtcTime here can throw, and that is transcoded like any
					// verifier failure.
					Verifier verifier = new Verifier(GetSignatureDoc(doc), ID, SubFilter, SigningUtcTime);

					mModified = !verifier.CheckDocument();
					// Full chain trust is requested only for EntireChainTrust; otherwise only the
					// certificate signatures are checked.
					mTrusted = verifier.CheckSignature(mValidationPolicy == ValidationPolicyType.EntireChainTrust);
					mTimeValid = verifier.CheckSignatureTimeValidity();
				}
				catch(Exception e)
				{
					throw PDFException.Transcode(e);
				}
			}

			// All three checks must pass; any one alone gives false.
			return !IsModified && IsTrusted && IsTimeValid;
		}

		/// <summary>
		/// Check and validate the status of this signature.
		/// </summary>
		/// <returns>True if the signature represents a valid signature of an unmodified document.</returns>
		/// <seealso cref="Validate()"/>
		[Category("Settings"), Description("Check and validate the status of this signature.")]
		public bool Validate(IEnumerable certificates)
		{
			// A null collection adds nothing but still validates against the certificates already
			// cached.
			Doc doc = (certificates != null) ? Doc : null;
			if (doc != null)
			{
				// Items may be X509Certificate2 objects or file paths. Any other type throws, but
				// items added before it stay in the document's cache.
				foreach (object o in certificates)
				{
					var cert = o as X509Certificate2;
					if (cert != null)
					{
						// The cache belongs to the Doc, so certificates added here also apply to
						// later validations of other signatures in the same document.
						doc.mCertCache.Add(cert);
					}
					else
					{
						var path = o as string;
						if (path != null)
						{
							doc.mCertCache.Add(path);
						}
						else
						{
							throw PDFException.Create("Invalid certificate type.");
						}
					}
				}
			}
			return Validate();
		}

		/// <summary>
		/// Check and validate the status of this signature.
		/// </summary>
		/// <returns>True if the signature represents a valid signature of an unmodified document.</returns>
		[Category("Settings"), Description("Check and validate the status of this signature.")]
		public bool Validate(string[] certificatePaths)
		{
			Doc doc = (certificatePaths != null) ? Doc : null;
			if (doc != null)
			{
				doc.mCertCache.Add(certificatePaths);
			}
			return Validate();
		}

		/// <summary>
		/// The validation policy type for certificates.
		/// </summary>
		[Category("Settings"), Description("The validation policy type for certificates.")]
		public enum ValidationPolicyType
		{
            /// <summary>
            /// Chain must have a trusted root.
            /// </summary>
			[Category("Settings"), Description("Chain must have a trusted root.")]
			EntireChainTrust = 0,
            /// <summary>
            /// Certificate(s) must have been signed with specified public keys.
            /// </summary>
			[Category("Settings"), Description("Certificate(s) must have been signed with specified public keys.")]
			CertificateSignatureOnly = 1
		}

		/// <summary>
		/// A non-null key marks this field as waiting to be signed when the document is saved;
		/// FindPrivateKey searches for it.
		/// </summary>
		internal PrivateKey PrivateKey;

		/// <summary>
		/// Starts true so IsModified reports a modified document until Validate has shown
		/// otherwise.
		/// </summary>
		private bool mModified = true;
		private bool mTrusted;
		private bool mTimeValid;
        private System.Uri mTimestampServiceUrl;
        private ValidationPolicyType mValidationPolicy;

		internal static ISignatureDoc GetSignatureDoc(Doc doc)
        {
            return new SignatureDoc(doc);
        }

        /// <summary>
        /// The conformer is passed on to GetDataInternal when the signing data is produced.
        /// </summary>
        internal static ISignatureDoc GetSignatureDoc(Doc doc, ManagedResourceManager.InvokeDelegate conformer)
        {
            return new SignatureDoc(doc) { Conformer = conformer };
        }

        private sealed class SignatureDoc : ISignatureDoc
        {
            private Doc _doc;

            public ManagedResourceManager.InvokeDelegate Conformer;

            public SignatureDoc(Doc doc)
            {
                _doc = doc;
            }

            public int Root { get { return _doc.Root; } }
            public CertificateCache CertificatesFromUser { get { return _doc.mCertCache; } }

            public int AddObject(string obj)
            {
                return _doc.AddObject(obj);
            }

            public string GetInfo(int id, string type)
            {
                return _doc.GetInfo(id, type);
            }

            public int GetInfoInt(int id, string type)
            {
                return _doc.GetInfoInt(id, type);
            }

            public void SetInfo(int id, string type, string info)
            {
                _doc.SetInfo(id, type, info);
            }

            public void SetInfo(int id, string type, int info)
            {
                _doc.SetInfo(id, type, info);
            }

            public byte[] GetDataInternal()
            {
                return _doc.GetDataInternal(Conformer);
            }

            public byte[] ConvertTextToDataInternal(int id, string s, bool hex, bool noBreak)
            {
                return _doc.ConvertTextToDataInternal(id, s, hex, noBreak);
            }

            public byte[] ConvertTextToDataInternal(int id, byte[] s, bool hex, bool noBreak)
            {
                return _doc.ConvertTextToDataInternal(id, s, hex, noBreak);
            }

            public byte[] GetUnderlyingStreamData(int inOffset, int inLength)
            {
                return _doc.GetUnderlyingStreamData(inOffset, inLength);
            }

            /// <summary>
            /// Returns the ID of the first field holding a key, or 0 with a null key when there is
            /// none.
            /// </summary>
            public int FindPrivateKey(out PrivateKey outKey)
            {
                var field = FindPrivateKeySignature(_doc.Form.Fields);
                if (field != null)
                {
                    outKey = field.PrivateKey;
                    return field.ID;
                }
                outKey = null;
                return 0;
            }

            /// <summary>
            /// Depth-first search in field order. A Signature without a key still has its Kids
            /// searched, and the first match wins when several fields hold keys.
            /// </summary>
            private Signature FindPrivateKeySignature(Fields fields)
            {
                foreach (var field in fields)
                {
                    if (field != null)
                    {

                        var sig = field as Signature;
                        if (sig != null)
                        {
                            if (sig.PrivateKey != null)
                            {
                                return sig;
                            }
                        }

                        sig = FindPrivateKeySignature(field.Kids);
                        if (sig != null)
                        {
                            return sig;
                        }
                    }
                }
                return null;
            }
        }
    }
}
