/*
 * Represents a signature form field: it can load a private key from a password-protected stream,
 * record the signer and signing time in the field's value dictionary, and check an existing
 * signature against the document. The three Sign overloads all lead to the stream overload, which
 * sets the key only after loading succeeds. Validate gives the caller's certificates to the
 * document's cache, then runs a Verifier over a SignatureDoc wrapper and stores the two results.
 * SignatureDoc adapts Doc to ISignatureDoc and lets signing code find the first field in the form
 * tree that holds a loaded key.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Internal.X509;
using WebAlvetor.ABCpdf8;
using System.IO;

namespace WebAlvetor.ABCpdf6.Objects
{
    [Description("A digital Signature Field.")]
    [Category("Component")]
    class Signature : Field
    {
        /// <summary>
        /// Non-null only after a successful Sign on this instance; FindPrivateKey uses this to pick
        /// which field gets signed.
        /// </summary>
        internal PrivateKey PrivateKey;
        bool mCertified;
        /// <summary>
        /// Starts true, so IsModified reports a modified document until Validate has run and proved
        /// otherwise.
        /// </summary>
        bool mModified = true;

        internal Signature(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {}

        [Description("Sign a signature using a private key and password.")]
        [Category("Settings")]
        public void Sign(string path, string password)
        {
            // Checked up front so a missing path gives a PDFException with a clear message rather
            // than a file-system exception.
            if (!File.Exists(path))
                throw PDFException.Create("Pfx file does not exist.");

            using (FileStream stream = FileUtils.CreateFileStream(path, FileMode.Open, FileAccess.Read))
                Sign(stream, password);
        }

        [Description("Sign a signature using a private key and password.")]
        [Category("Settings")]
        public void Sign(byte[] data, string password)
        {
            using (MemoryStream stream = new MemoryStream(data))
                Sign(stream, password);
        }

        [Description("Sign a signature using a private key and password.")]
        [Category("Settings")]
        public void Sign(Stream stream, string password)
        {
            // Cleared first so a failed load leaves no stale key from an earlier call, and
            // FindPrivateKey then skips this field.
            PrivateKey = null;

            try
            {
                // The multiplier comes from document-level info (object ID 0), not from this
                // field.
                var key = new PrivateKey(Doc.GetInfoInt(0, "SignatureSizeMultiplier"));
                key.Sign(stream, password);

                // Assigned only once key.Sign has returned, then used to fill the stored Name and
                // M entries.
                PrivateKey = key;
                Signer = PrivateKey.SignerName;
                SigningUtcTime = PrivateKey.SigningTime;
            }
            catch (Exception x)
            {
                // Any failure, including bad passwords or unreadable data, reaches the caller as a
                // PDFException.
                throw PDFException.Transcode(x);
            }
        }

        internal DateTime SigningTime
        {
            get
            {
                // Reads the loaded key, not the stored M entry, so a signature opened from a file
                // and never signed here yields MinValue.
                if (PrivateKey == null)
                    return DateTime.MinValue;

                return PrivateKey.SigningTime;
            }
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

        [Description("The location of the signing.")]
        [Category("Settings")]
        public string Location
        {
            get { return Doc.GetInfo(ID, "/V*/Location:Text"); }
            set { Doc.SetInfo(ID, "/V*/Location:Text", value); }
        }

        [Description("The reason for signing.")]
        [Category("Settings")]
        public string Reason
        {
            get { return Doc.GetInfo(ID, "/V*/Reason:Text"); }
            set { Doc.SetInfo(ID, "/V*/Reason:Text", value); }
        }

        [Description("The name of the person signing.")]
        [Category("Settings")]
        public string Signer
        {
            get { return Doc.GetInfo(ID, "/V*/Name:Text"); }
            set { Doc.SetInfo(ID, "/V*/Name:Text", value); }
        }

        [Description("The time of signing in UTC format.")]
        [Category("Settings")]
        public DateTime SigningUtcTime
        {
            get
            {
                // A missing or unparseable M entry parses to default(DateTime), which is reported
                // as an error rather than returned.
                DateTime date = Utilities.ParsePdfDate(Doc.GetInfo(ID, "/V*/M:Text"), false);
                if (date == default(DateTime))
                    throw PDFException.Create("Invalid time of signing.");
                else
                    return DateTime.SpecifyKind(date, DateTimeKind.Utc);
            }
            // An Unspecified kind is treated as UTC; Local and Utc values are passed to
            // FormatPdfDate unchanged.
            set { Doc.SetInfo(ID, "/V*/M:Text", Utilities.FormatPdfDate(value.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(value, DateTimeKind.Utc) : value)); }
        }

        [Description("True if the PDF was modified after signing.")]
        [Category("Settings")]
        public bool IsModified
        {
            get { return mModified; }
        }

        [Description("Check and validate the status of this signature.")]
        [Category("Settings")]
        public bool Validate(string[] certificates)
        {
            // Pessimistic defaults: with no document, Validate returns false and IsModified stays
            // true.
            mModified = true;
            mCertified = false;

            Doc doc = Doc;
            if (doc != null)
            {
                try
                {
                    // SignatureDoc exposes this cache to the verifier as CertificatesFromUser.
                    doc.mCertCache.Add(certificates);
                    // SigningUtcTime throws if the signing time is missing; that error is
                    // transcoded below like the verifier's own.
                    Verifier verifier = new Verifier(GetSignatureDoc(doc), ID, SubFilter, SigningUtcTime);
                    // CheckDocument returning true means the document is unchanged, so IsModified
                    // becomes false.
                    mModified = !verifier.CheckDocument();
                    mCertified = verifier.CheckSignature();
                }
                catch (Exception x)
                {
                    throw PDFException.Transcode(x);
                }
            }

            return mCertified;
        }

        internal static ISignatureDoc GetSignatureDoc(Doc doc)
        {
            return new SignatureDoc(doc);
        }

        sealed class SignatureDoc : ISignatureDoc
        {
            Doc _doc;

            public SignatureDoc(Doc doc)
            {
                _doc = doc;
            }

            public int Root => _doc.Root;

            public CertificateCache CertificatesFromUser => _doc.mCertCache;

            public int AddObject(string obj) { return _doc.AddObject(obj); }
            public string GetInfo(int id, string type) { return _doc.GetInfo(id, type); }
            public int GetInfoInt(int id, string type) { return _doc.GetInfoInt(id, type); }
            public void SetInfo(int id, string type, string info) { _doc.SetInfo(id, type, info); }
            /// <summary>
            /// Formats with the invariant culture so the stored digits do not depend on the current
            /// thread culture.
            /// </summary>
            public void SetInfo(int id, string type, int info) { _doc.SetInfo(id, type, info.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)); }
            public byte[] GetDataInternal() { return _doc.GetDataInternal(); }
            public byte[] ConvertTextToDataInternal(int id, string s, bool hex, bool noBreak) { return _doc.ConvertTextToDataInternal(id, s, hex, noBreak); }
            public byte[] ConvertTextToDataInternal(int id, byte[] s, bool hex, bool noBreak) { return _doc.ConvertTextToDataInternal(id, s, hex, noBreak); }
            public byte[] GetUnderlyingStreamData(int inOffset, int inLength) { return _doc.GetUnderlyingStreamData(inOffset, inLength); }

            /// <summary>
            /// Returns the ID of the first field holding a key, with that key; with none, returns 0
            /// and a null key.
            /// </summary>
            public int FindPrivateKey(out PrivateKey outKey)
            {
                Signature signature = FindPrivateKeySignature(_doc.Form.Fields);
                if (signature != null)
                {
                    outKey = signature.PrivateKey;
                    return signature.ID;
                }

                outKey = null;
                return 0;
            }

            /// <summary>
            /// Depth-first, pre-order: a field with a key wins over its kids, and null entries are
            /// skipped.
            /// </summary>
            Signature FindPrivateKeySignature(Fields fields)
            {
                foreach (Field field in fields)
                {
                    if (field == null)
                        continue;

                    Signature signature = field as Signature;
                    if (signature != null && signature.PrivateKey != null)
                        return signature;

                    signature = FindPrivateKeySignature(field.Kids);
                    if (signature != null)
                        return signature;
                }

                return null;
            }
        }
    } 
}
