/*
 * Signs and checks PDF signatures through the ISignatureDoc abstraction. For signing, a PrivateKey
 * is loaded either from a PKCS#12 stream through BouncyCastle or from an X509Certificate2 through
 * .NET CMS. Signer.GetData then reserves placeholders for /ByteRange and /Contents, serializes the
 * document and patches the real byte offsets into the /ByteRange placeholder. It signs every byte
 * outside /Contents and writes the signature as hex into the reserved space. For checking,
 * Verifier rebuilds the signed bytes from /ByteRange, decodes the detached CMS from /Contents and
 * checks the hash, the signature, the chain to user-supplied trust anchors, or certificate
 * validity at signing time; GetCertificates and Verifier both use GetBinaryDataFromPdfString to
 * turn PDF literal or hex strings into bytes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using WebAlvetor.Org.BouncyCastle.Security;
using WebAlvetor.Org.BouncyCastle.Pkcs;
using WebAlvetor.Org.BouncyCastle.X509;
using WebAlvetor.Org.BouncyCastle.Crypto;
using WebAlvetor.Org.BouncyCastle.Crypto.Encodings;
using WebAlvetor.Org.BouncyCastle.Crypto.Engines;
using WebAlvetor.Org.BouncyCastle.Asn1;
using WebAlvetor.Org.BouncyCastle.Asn1.X509;
using WebAlvetor.Org.BouncyCastle.X509.Store;

namespace WebAlvetor.ABCpdf8.Internal
{
    static class X509
    {
        #region Public interface
        /// <summary>
        /// Operations the signing and checking code needs from a PDF document; the path strings
        /// passed to GetInfo and SetInfo address entries relative to the object with the given ID.
        /// </summary>
        public interface ISignatureDoc
        {
            /// <summary>
            /// User-supplied certificates whose hashes act as trust anchors in Verifier's chain
            /// checks.
            /// </summary>
            CertificateCache CertificatesFromUser { get; }
            int Root { get; }
            int AddObject(string obj);
            string GetInfo(int id, string type);
            int GetInfoInt(int id, string type);
            void SetInfo(int id, string type, string info);
            void SetInfo(int id, string type, int info);
            byte[] GetDataInternal();
            byte[] ConvertTextToDataInternal(int id, string s, bool hex, bool noBreak);
            byte[] ConvertTextToDataInternal(int id, byte[] s, bool hex, bool noBreak);
            byte[] GetUnderlyingStreamData(int inOffset, int inLength);
            /// <summary>
            /// Returns the ID of the field that carries a signing key and gives the key in outKey;
            /// NeedsSigning treats a value above zero as a pending signature.
            /// </summary>
            int FindPrivateKey(out PrivateKey outKey);
        }
        /// <summary>
        /// Returns the raw certificates of a signature and their count. For the
        /// "adbe.x509.rsa_sha1" subfilter they come from the /Cert array of the signature value,
        /// and the result is a lazy iterator, so the document is read only as the caller enumerates
        /// it. Otherwise /Contents is decoded as CMS and its embedded certificates are returned. An
        /// empty /Contents yields zero certificates rather than an error.
        /// </summary>
        public static IEnumerable<byte[]> GetCertificates(ISignatureDoc inDoc, int theSigID, string inSubFilter /* can be null */, out int outCount)
        {
            if (inSubFilter == "adbe.x509.rsa_sha1")
            {
                int a = inDoc.GetInfoInt(theSigID, "/V*/Cert:Count");
                outCount = a;
                return GetCertificates_rsa_sha1(inDoc, theSigID, a);
            }


            string s = inDoc.GetInfo(theSigID, "/V*/Contents");
            if (s.Length <= 0)
            {
                outCount = 0;
                return new byte[0][];  // an empty enumerable!
            }

            SignedCms signedCms = new SignedCms();
            // Decode throws CryptographicException when the bytes are not a valid CMS message, and
            // that exception reaches the caller.
            signedCms.Decode(GetBinaryDataFromPdfString(s));
            outCount = signedCms.Certificates.Count;
            return GetCertificatesFromContents(signedCms.Certificates);
        }
        private static IEnumerable<byte[]> GetCertificates_rsa_sha1(ISignatureDoc inDoc, int theSigID, int inCount)
        {
            int i;
            for (i = 0; i < inCount; i++)
            {
                // The index is formatted with invariant culture so the path always uses plain
                // ASCII digits.
                string c = inDoc.GetInfo(theSigID, "/V*/Cert[" + i.ToString(NumberFormatInfo.InvariantInfo) + "]");
                byte[] raw = GetBinaryDataFromPdfString(c);
                yield return raw;
            }
        }
        private static IEnumerable<byte[]> GetCertificatesFromContents(X509Certificate2Collection list)
        {
            foreach (X509Certificate2 cert in list)
            {
                yield return cert.GetRawCertData();
            }
        }
        #endregion

        #region PDF String Utils
        /// <summary>
        /// Converts a PDF string token, delimiters included, into its bytes. Text wrapped in '&lt;'
        /// and '&gt;' is read as hex. Anything else is treated as a literal string, and its first
        /// and last characters are skipped as the enclosing parentheses.
        /// </summary>
        private static byte[] GetBinaryDataFromPdfString(string pdfString)
        {
            // string can be either Literal or Hexadecimal 
            MemoryStream os = new MemoryStream();
            if (pdfString.Length >= 2 && pdfString[0] == '<' && pdfString[pdfString.Length - 1] == '>')
            {
                for (int i = 1; i < pdfString.Length - 1; i++)
                {
                    char ch = pdfString[i];
                    // PDF hex strings may contain whitespace between digits, and it is ignored
                    // here; the next check also skips any character that is not a hex digit.
                    if (char.IsWhiteSpace(pdfString, i)) continue;

                    uint c1 = ch >= '0' && ch <= '9' ? (uint)(ch - '0') :
                                 (ch >= 'a' && ch <= 'f') ? (uint)(ch - 'a' + 10) :
                                 (ch >= 'A' && ch <= 'F') ? (uint)(ch - 'A' + 10) : uint.MaxValue;
                    if (c1 == uint.MaxValue) continue;

                    // Finds the second digit past any whitespace. If the closing '>' comes first,
                    // a '0' is assumed, so an odd number of digits ends in a padded byte: "<4 1>"
                    // gives 0x41 and "<A>" gives 0xA0.
                    int j = i + 1;
                    while (j < pdfString.Length - 1 && char.IsWhiteSpace(pdfString, j)) j++;
                    char nextch = (j == pdfString.Length - 1 ? '0' : pdfString[j]);
                    uint c2 = nextch >= '0' && nextch <= '9' ? (uint)(nextch - '0') :
                                 (nextch >= 'a' && nextch <= 'f') ? (uint)(nextch - 'a' + 10) :
                                 (nextch >= 'A' && nextch <= 'F') ? (uint)(nextch - 'A' + 10) : uint.MaxValue;
                    // When the first digit is followed by a non-hex character, nothing is written
                    // and the loop resumes at that character.
                    if (c2 == uint.MaxValue) continue;

                    // Moves i onto the second digit so that the loop increment starts at the next
                    // pair.
                    i = j;
                    os.WriteByte((byte)(c2 + 16 * c1));
                }
            }
            else
            {
                // Starts at index 1 and stops before the last character, which leaves out the
                // enclosing parentheses.
                for (int i = 1; i < pdfString.Length - 1; i++)
                {
                    if (pdfString[i] == '\\')
                    {
                        // A backslash followed by CR LF is a line continuation and produces no
                        // bytes.
                        if (i < pdfString.Length - 2 && pdfString[i + 1] == '\r' && pdfString[i + 2] == '\n')
                        {
                            i += 2; continue;
                        }

                        // Each known escape writes one byte and advances past the escaped
                        // character.
                        switch (pdfString[i + 1])
                        {
                            case 'n': os.WriteByte((byte)'\n'); ++i; break;
                            case 'r': os.WriteByte((byte)'\r'); ++i; break;
                            case 't': os.WriteByte((byte)'\t'); ++i; break;
                            case 'b': os.WriteByte((byte)'\b'); ++i; break;
                            case 'f': os.WriteByte((byte)'\f'); ++i; break;
                            case '(': os.WriteByte((byte)'('); ++i; break;
                            case ')': os.WriteByte((byte)')'); ++i; break;
                            case '\\': os.WriteByte((byte)'\\'); ++i; break;
                            default:
                                // An octal escape needs exactly three digits: "\101" gives 64*1 +
                                // 8*0 + 1 = 65, the byte for 'A'. With fewer digits nothing is
                                // written, the backslash is dropped, and the following characters
                                // are copied as ordinary text.
                                if (i < pdfString.Length - 3 && char.IsDigit(pdfString, i + 1) && char.IsDigit(pdfString, i + 2) && char.IsDigit(pdfString, i + 3))
                                {
                                    os.WriteByte((byte)(64 * byte.Parse(pdfString.Substring(i + 1, 1), NumberFormatInfo.InvariantInfo) +
                                                          8 * byte.Parse(pdfString.Substring(i + 2, 1), NumberFormatInfo.InvariantInfo) +
                                                              byte.Parse(pdfString.Substring(i + 3, 1), NumberFormatInfo.InvariantInfo)));
                                    i += 3;
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Each char is cut to its low 8 bits, so characters above U+00FF do not
                        // come back unchanged.
                        os.WriteByte((byte)pdfString[i]);
                    }
                }
            }

            return os.ToArray();
        }
        #endregion
        #region PrivateKey Maker
        /// <summary>
        /// Signing key and metadata for one signature. It is backed by a BouncyCastle PdfPKCS7
        /// after Sign(Stream, string), or by a .NET CmsSigner after Sign(X509Certificate2, bool).
        /// One of the Sign overloads must run before EncodedCmsLength or GetEncodedCms is used,
        /// because both depend on that backing object.
        /// </summary>
        public sealed class PrivateKey
        {
            public string SignerName;
            public DateTime SigningTime;
            /// <summary>
            /// When this is set, Signer.GetData sends the finished CMS to this service for a
            /// timestamp, and SignedDigest reserves WorstCaseTimeStampLength instead of
            /// EncodedCmsLength.
            /// </summary>
            public Uri TimestampServiceUrl;

            /// <summary>
            /// Scales the certificate sizes that GuessMaximumCmsLength adds up for the CmsSigner
            /// path.
            /// </summary>
            public PrivateKey(int signatureSizeMultiplier)
            {
                _sigSizeMultiplier = signatureSizeMultiplier;
            }
            #region Properties
            /// <summary>
            /// Space reserved for a timestamped signature, which is eight times the plain CMS
            /// estimate; an estimate of 2000 becomes 16000.
            /// </summary>
            public int WorstCaseTimeStampLength
            {
                get
                {
                    return EncodedCmsLength * 8;
                }
            }
            /// <summary>
            /// Estimates the CMS size for a .NET certificate. It adds up the raw sizes of the chain
            /// elements plus the certificate again, each multiplied by the multiplier, with a floor
            /// of 2000. For example, with multiplier 2, a 1200-byte signer and a 900-byte root give
            /// (1200 + 900) * 2 + 1200 * 2 = 6600.
            /// </summary>
            private int GuessMaximumCmsLength(X509Certificate2 cert)
            {
                X509Chain chain = new X509Chain();
                // AllFlags makes Build ignore validation errors, because only the chain's
                // certificates are used here and not its trust status.
                chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllFlags;
                chain.Build(cert);
                int certsLength = 0;
                foreach (X509ChainElement element in chain.ChainElements)
                {
                    certsLength += element.Certificate.RawData.Length * _sigSizeMultiplier;
                }
                certsLength += cert.RawData.Length * _sigSizeMultiplier;
                return Math.Max(2000, certsLength);
            }


            private int _encodedCmsLength = 0;
            private int _sigSizeMultiplier = 0;
            /// <summary>
            /// For the BouncyCastle path the length comes from encoding one signature; for the
            /// CmsSigner path it is the estimate. The value stays cached until a Sign call resets
            /// it to zero or GetEncodedCms records a real length.
            /// </summary>
            public int EncodedCmsLength
            {
                get
                {
                    // CMS in encoded form is cached, as its length is needed even when no valid ABCSignature present.
                    if (_encodedCmsLength <= 0)
                    {
                        if (Signer == null)
                        {
                            byte[] encodedCms = Pkcs.GetEncoded(SigningTime);
                            _encodedCmsLength = encodedCms.Length;
                        }
                        else
                        {
                            _encodedCmsLength = GuessMaximumCmsLength(Signer.Certificate);
                        }
                    }
                    return _encodedCmsLength;
                }
            }
            #endregion
            /// <summary>
            /// Signs two byte ranges, the document bytes before and after /Contents, as one
            /// detached message. The BouncyCastle path feeds both ranges into the PdfPKCS7 digest
            /// and records the real encoded length. The .NET path copies both ranges into one array
            /// and builds a SignedCms marked detached, so the content itself is not embedded.
            /// </summary>
            public byte[] GetEncodedCms(byte[] data0, int index0, int count0,
                                           byte[] data1, int index1, int count1)
            {
                if (Signer == null)
                {
                    Pkcs.Update(data0, index0, count0);
                    Pkcs.Update(data1, index1, count1);
                    byte[] encodedCms = Pkcs.GetEncoded(SigningTime);
                    _encodedCmsLength = encodedCms.Length;
                    return encodedCms;
                }
                else
                {
                    byte[] data = new byte[count0 + count1];
                    Array.Copy(data0, index0, data, 0, count0);
                    Array.Copy(data1, index1, data, count0, count1);

                    SignedCms signedCms = new SignedCms(new ContentInfo(data), true);
                    // Silent is passed to ComputeSignature; when it is true, no user prompt is
                    // shown for key access.
                    signedCms.ComputeSignature(Signer, Silent);
                    return signedCms.Encode();
                }
            }
            /// <summary>
            /// Loads a PKCS#12 store from the stream through BouncyCastle and uses the first alias
            /// that holds a private key; a missing key entry or a missing chain throws a
            /// PDFException.
            /// </summary>
            public void Sign(Stream inStream, string inPassword)
            {
                Pkcs12Store store = new Pkcs12Store(inStream, inPassword.ToCharArray());

                // searching for private key
                string alias = null;
                bool found = false;
                foreach (string tAlias in store.Aliases)
                {
                    alias = tAlias;
                    if (store.IsKeyEntry(alias))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    throw PDFException.Create("The key entry was not found in pfx file.");

                AsymmetricKeyParameter pk = store.GetKey(alias).Key;
                // Retrieve chain for this key entry

                Org.BouncyCastle.Pkcs.X509CertificateEntry[] chain = store.GetCertificateChain(alias);
                // Empty chain problem workaround
                if (chain == null)
                {
                    // Searching the other entries
                    foreach (string tAlias in store.Aliases)
                    {
                        alias = tAlias;
                        // Used only when the key entry has no chain: the first non-key entry that
                        // has one supplies the chain instead.
                        if (!store.IsKeyEntry(alias))
                        {
                            chain = store.GetCertificateChain(alias);
                            if (chain != null) break;
                        }
                    }
                }

                if (chain == null)
                    throw PDFException.Create("Certificate was not found in pfx file.");

                // Converts the store entries into a certificate array; cs[0], the first
                // certificate of the chain, gives the signer name.
                WebAlvetor.Org.BouncyCastle.X509.X509Certificate[] cs = new WebAlvetor.Org.BouncyCastle.X509.X509Certificate[chain.Length];
                for (int i = 0; i < chain.Length; i++)
                    cs[i] = chain[i].Certificate;

                Pkcs = new PdfPKCS7(pk, cs);
                SignerName = PdfPKCS7.GetSignerName(cs[0]);
                SigningTime = DateTime.Now;
                // Cleared so that the next EncodedCmsLength encodes again with the new key.
                _encodedCmsLength = 0;
            }

            /// <summary>
            /// Signs with a certificate that holds a private key through .NET CMS. WholeChain makes
            /// the signature embed the certificate chain. The subject name is parsed with
            /// BouncyCastle to get its CN, and the name is "" when there is none.
            /// </summary>
            public void Sign(X509Certificate2 cert, bool silent)
            {
                if (!cert.HasPrivateKey) throw PDFException.Create("Certificate does not have a private key.");
                Silent = silent;
                Signer = new CmsSigner(cert);
                Signer.IncludeOption = X509IncludeOption.WholeChain;
                using (MemoryStream asn1In = new MemoryStream(cert.SubjectName.RawData))
                {
                    Asn1InputStream ai = new Asn1InputStream(asn1In);
                    X509Name name = new X509Name((Asn1Sequence)ai.ReadObject());
                    int cnIndex = name.GetOids().IndexOf(X509Name.CN);
                    SignerName = (cnIndex >= 0 ? name.GetValues()[cnIndex] as string : null) ?? "";
                }
                SigningTime = DateTime.Now;
                // The signing time is stored as a signed attribute, so the signature covers it.
                Signer.SignedAttributes.Add(new Pkcs9SigningTime(SigningTime));
                // Cleared so that the next EncodedCmsLength uses GuessMaximumCmsLength for this
                // certificate.
                _encodedCmsLength = 0;
            }

            #region Classes That Actually Create The Signature
            private CmsSigner Signer;
            private bool Silent;
            private PdfPKCS7 Pkcs = null;
            #endregion
        }
        #endregion

        /// <summary>
        /// Produces the signed PDF bytes for the field that FindPrivateKey returns.
        /// </summary>
        public static class Signer
        {
            
            public static bool NeedsSigning(ISignatureDoc doc)
            {
                PrivateKey key;
                return doc.FindPrivateKey(out key) > 0;
            }
            public static void Save(ISignatureDoc doc, string path)
            {
                // FileMode.Create replaces any existing file at the path.
                using (FileStream fs = FileUtils.CreateFileStream(path, FileMode.Create, FileAccess.Write))
                {
                    Save(doc, (Stream)fs);
                }
            }
            public static void Save(ISignatureDoc doc, Stream stream)
            {
                byte[] array = GetData(doc);
                stream.Write(array, 0, array.Length);
            }
            /// <summary>
            /// The steps run in this order: SignedDigest serializes and signs the document, the
            /// optional timestamp wraps the CMS, and the result is size-checked and written in
            /// place. A timestamp failure is rethrown as a PDFException that names the service.
            /// </summary>
            public static byte[] GetData(ISignatureDoc doc)
            {
                SignedDigest ad = new SignedDigest(doc);

                byte[] contents = ad.Cms;

                // apply timestamping if needed
                Uri tsu = ad.key.TimestampServiceUrl;
                if (tsu != null)
                {
                    try
                    {
                        contents = new TimeStampCryptography(tsu).TimeStampCmsSignature(contents);
                    }
                    catch (Exception ex)
                    {
                        throw PDFException.Create("Error occurred while timestamping PDF using service located at '" + tsu.ToString() + "'.", ex);
                    }
                }

                // Hex doubles the byte count and the delimiters add two, so a 3000-byte CMS needs
                // 6002 bytes of the reserved span. Writing happens in place, so the result must
                // fit without moving any byte offset.
                if (2 * contents.Length + 2 > ad.ContentsEnd - ad.ContentsOffset)
                {
                    throw PDFException.Create("Signature is too big to fit into PDF Signature dictionary.");
                }

                // Overwrites the placeholder span inside DocBytes, the same array that is
                // returned.
                CopyHexString(ad.DocBytes, ad.ContentsOffset, contents, ad.ContentsEnd - ad.ContentsOffset);

                return ad.DocBytes;
            }
            // returns writing index
            private static int CopyHexString(byte[] dest, int i, byte[] src, int padSrcToLength)
            {
                dest[i] = (byte)'<';
                ++i;
                for (int j = 0; j < src.Length; ++j)
                {
                    // The high nibble is written first, then the low nibble.
                    uint h = ((uint)(src[j])) >> 4;
                    dest[i] = (byte)(h < 10 ? h + '0' : (h - 10) + 'A');
                    h = ((uint)(src[j])) & 0xF;
                    dest[i + 1] = (byte)(h < 10 ? h + '0' : (h - 10) + 'A');
                    i += 2;
                }
                int toBePadded = padSrcToLength - (src.Length * 2 + 2);
                for (int j = 0; j < toBePadded; j++)
                {
                    dest[i] = (byte)'0';
                    ++i;
                }
                dest[i] = (byte)'>';
                return i + 1;
            }

            /// <summary>
            /// Holds the serialized document, the positions of the /Contents placeholder, the
            /// computed CMS and the key it came from.
            /// </summary>
            [StructLayout(LayoutKind.Auto)]
            private struct SignedDigest
            {
                public int ContentsOffset;
                public int ContentsEnd;
                public byte[] Cms;
                public X509.PrivateKey key;
                public byte[] DocBytes;
                /// <summary>
                /// Prepares the signature dictionary of the key's field and returns its object ID.
                /// A NeedAppearances value of "true" is removed. If /V is not an indirect
                /// reference, the inline value is moved into a new object when it looks like a
                /// dictionary, otherwise an empty "&lt;&lt;&gt;&gt;" is used, and /V is pointed at
                /// the new object.
                /// </summary>
                static int MakeSignatureDict(ISignatureDoc doc, out X509.PrivateKey key)
                {
                    string needAppearances = doc.GetInfo(doc.Root, "/AcroForm*/NeedAppearances*");
                    if (needAppearances == "true")
                    {
                        doc.SetInfo(doc.Root, "/AcroForm*/NeedAppearances:Del", "");
                    }

                    int signature = doc.FindPrivateKey(out key);

                    string preValue;
                    // if missing create a new one
                    bool brandNew = false;
                    int signatureDictID = doc.GetInfoInt(signature, "/V:Ref");
                    if (signatureDictID == 0)
                    {
                        preValue = doc.GetInfo(signature, "/V");
                        if (preValue.Length < 4 || !preValue.StartsWith("<<", StringComparison.Ordinal))
                        {
                            brandNew = true;
                            preValue = "<<>>";
                        }
                        signatureDictID = doc.AddObject(preValue);
                        doc.SetInfo(signature, "/V:Ref", signatureDictID);
                    }

                    string filter;
                    // A new dictionary, or one without /Filter, gets the default filter and the
                    // "adbe.pkcs7.detached" subfilter. An existing dictionary with that same
                    // filter is switched to the detached subfilter, which matches the detached CMS
                    // that GetEncodedCms produces. Any other filter is left unchanged.
                    if (brandNew || (filter = doc.GetInfo(signatureDictID, "/Filter*:Name")).Length == 0)
                    {
                        doc.SetInfo(signatureDictID, "/Filter:Name", "Adobe.PPKLite");
                        doc.SetInfo(signatureDictID, "/SubFilter:Name", "adbe.pkcs7.detached");
                    }
                    else if (filter == "Adobe.PPKLite" && doc.GetInfo(signatureDictID, "/SubFilter*:Name") != "adbe.pkcs7.detached")
                    {
                        // valid option is either "adbe.pkcs7.detached"(pkcs7 Signed Data) or "adbe.pkcs7.sha1"(simple file) 
                        doc.SetInfo(signatureDictID, "/SubFilter:Name", "adbe.pkcs7.detached");
                    }
                    return signatureDictID;
                }
                /// <summary>
                /// Reserves the placeholders, serializes, patches /ByteRange and then signs.
                /// /ByteRange is set to a name made of "ABCstub" plus 57 random digits, 64
                /// characters in all, which serializes as 65 bytes with its '/'. /Contents gets a
                /// random digit string as long as the expected CMS. Random digits make both
                /// placeholders unlikely to appear elsewhere, so they can be found in the
                /// serialized bytes.
                /// </summary>
                public SignedDigest(ISignatureDoc doc)
                {
                    int ID = MakeSignatureDict(doc, out key);
                    const string stubName = "ABCstub";
                    const int stubLen = 64;
                    string stub = stubName + FillerString(stubLen - stubName.Length);
                    doc.SetInfo(ID, "/ByteRange:Name", stub);

                    bool timestampOnly = key.TimestampServiceUrl != null;
                    string contentsString = FillerString(timestampOnly ? key.WorstCaseTimeStampLength : key.EncodedCmsLength);
                    doc.SetInfo(ID, "/Contents:Text[Hex*NoBreak]", contentsString);

                    DocBytes = doc.GetDataInternal();
                    int skipNameLen = stub.Length + 1; // with leading "/"
                    byte[] contentsTextBytes = doc.ConvertTextToDataInternal(ID, contentsString, true, true);

                    // Subtracting 1 points at the '/' of the name, which starts the 65 bytes that
                    // are overwritten below. Only the first 64 bytes are compared.
                    int firstOffset = FindSubArray(DocBytes, stub, stubLen) - 1;

                    // The serialized /Contents text, found by its first 64 bytes, marks the span
                    // that the signature leaves out and that GetData fills later.
                    ContentsOffset = FindSubArray(DocBytes, contentsTextBytes, stubLen);
                    ContentsEnd = ContentsOffset + contentsTextBytes.Length;

                    // ByteRange covers [0, ContentsOffset) and [ContentsEnd, end). For example,
                    // ContentsOffset 1200, ContentsEnd 9202 and a 10000-byte document give "[ 0
                    // 1200 9202 798 ]", padded with spaces to 65 bytes. The text has to fit in
                    // those 65 bytes so that no later byte moves.
                    string bytes = string.Format(NumberFormatInfo.InvariantInfo, "[ 0 {0} {1} {2} ]",
                                                 ContentsOffset, ContentsEnd, DocBytes.Length - ContentsEnd);

                    //padding to equal length with stub
                    bytes = bytes.PadRight(skipNameLen, ' ');
                    CopyString2Array(bytes, DocBytes, firstOffset);

                    // Signing comes after the patch so that the signed bytes include the final
                    // /ByteRange values.
                    Cms = key.GetEncodedCms(DocBytes, 0, ContentsOffset, DocBytes, ContentsEnd, DocBytes.Length - ContentsEnd);

                    // if key created w/o deffered signature, then resulting encoded cms can be different form guessed one
                    if (Cms.Length > contentsString.Length)
                    {
                        throw PDFException.Create("Allocated /Contents buffer is not big enough to hold signed message. Try increasing SignatureSizeMultiplier.");
                    }
                }
                /// <summary>
                /// Scans for the first index where the first bytesToCompare bytes, capped at the
                /// pattern length, match, and returns -1 when none do. Chars are compared with
                /// bytes by code value. The scan stops one pattern length before the end of the
                /// array.
                /// </summary>
                static int FindSubArray(byte[] array, string substring, int bytesToCompare)
                {
                    if (bytesToCompare > substring.Length)
                        bytesToCompare = substring.Length;

                    if (bytesToCompare <= 0) return -1;

                    for (int i = 0; i < array.Length - substring.Length; ++i)
                    {
                        for (int n = 0; array[i + n] == substring[n]; ++n)
                            if (n == bytesToCompare - 1)
                                return i;
                    }
                    return -1;
                }
                /// <summary>
                /// Same search, with the pattern given as bytes.
                /// </summary>
                static int FindSubArray(byte[] array, byte[] subarray, int bytesToCompare)
                {
                    if (bytesToCompare > subarray.Length)
                        bytesToCompare = subarray.Length;

                    if (bytesToCompare <= 0) return -1;

                    for (int i = 0; i < array.Length - subarray.Length; ++i)
                    {
                        for (int n = 0; array[i + n] == subarray[n]; ++n)
                            if (n == bytesToCompare - 1)
                                return i;
                    }
                    return -1;
                }
                /// <summary>
                /// Copies each char as one byte over the existing data, starting at index, without
                /// changing the array length.
                /// </summary>
                static void CopyString2Array(string s, byte[] data, int index)
                {
                    for (int i = 0; i < s.Length; ++i)
                    {
                        data[index + i] = (byte)(s[i]);
                    }
                }
                /// <summary>
                /// Returns length decimal digits made from cryptographic random non-zero bytes
                /// taken modulo 10.
                /// </summary>
                static string FillerString(int length)
                {
                    byte[] zeros = new byte[length];
                    RNGCryptoServiceProvider RNG = new RNGCryptoServiceProvider();
                    RNG.GetNonZeroBytes(zeros);

                    char[] charZeros = new char[length];
                    for (int i = 0; i < length; ++i)
                    {
                        charZeros[i] = (char)((int)(zeros[i]) % 10 + '0');
                    }
                    return new string(charZeros);
                }
            }
        }
        /// <summary>
        /// Checks one signature of a loaded document. The signed bytes and the decoded CMS are read
        /// on first use and cached, so the public checks can be called in any order.
        /// </summary>
        public sealed class Verifier
        {
            private ISignatureDoc mDoc;
            private int mSignatureID;
            private string mSubFilter;

            private DateTime mSigningTime;

            private byte[] mDocumentData;
            private string mContents;
            private SignedCms mCms;
            /// <summary>
            /// Set when decoding fails; CreateCms then returns null and tries again on each later
            /// call.
            /// </summary>
            private bool mFailedToCreateSignedCms;
            /// <summary>
            /// Certificates from /Cert for the rsa_sha1 subfilter, added to the CMS certificates
            /// for chain checks.
            /// </summary>
            private X509Certificate2Collection mCertArray = new X509Certificate2Collection();


            public Verifier(ISignatureDoc inDoc, int inSignatureID, string inSubFilter, DateTime inSigningTime)
            {
                mDoc = inDoc;
                mSignatureID = inSignatureID;
                mSubFilter = inSubFilter;
                mSigningTime = inSigningTime;
            }

            /// <summary>
            /// Checks the message digest against the /ByteRange bytes and then the signature value
            /// only; CheckSignature(true) skips certificate validation. Any exception gives false.
            /// </summary>
            public bool CheckDocument()
            {
                try
                {
                    SignedCms cms = CreateCms();
                    if (cms == null) return false;
                    cms.CheckHash();
                    cms.CheckSignature(true);
                    return true;
                }
                catch
                {
                    // have to catch Exception, because of silly wrappers around
                    return false;
                }
            }

            #region CheckSignatureAux

            /// <summary>
            /// Raised when the user gave no trust anchors but the signature carries certificates;
            /// CheckSignature passes it on instead of returning false.
            /// </summary>
            [System.Serializable]
            public sealed class NoTrustAnchorsException : Exception 
            { 
                public NoTrustAnchorsException() : base("No certificates given for validation.") { }
            }
            /// <summary>
            /// Embrace accepts a chain that the Windows store validates, and falls back to the
            /// anchor check when it does not; Ignore always goes through the anchor check.
            /// </summary>
            enum WindowsCertStoreResultPolicy
            {
                Ignore,
                Embrace,
            }

            /// <summary>
            /// Compares each chain element's hash string with the user's certificate hashes.
            /// </summary>
            static bool IsChainHasTrustAnchor(X509Chain chain, List<string> trustAnchorHashes)
            {
                foreach (X509ChainElement element in chain.ChainElements)
                {
                    string hash = element.Certificate.GetCertHashString();
                    if (trustAnchorHashes.Contains(hash)) return true;
                }
                return false;
            }

            /// <summary>
            /// Builds the chain as of the signing time, without revocation checks, with the given
            /// certificates as an extra store. Apart from the Embrace shortcut, any status flag
            /// other than UntrustedRoot fails, for example an expired or partial chain. An
            /// untrusted root passes on to the anchor check.
            /// </summary>
            bool ValidateCertificatePath(X509Certificate2 signerCert, X509Certificate2Collection store, WindowsCertStoreResultPolicy wcsrp)
            {
                X509Chain chain = new X509Chain();
                chain.ChainPolicy.VerificationTime = mSigningTime;
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                chain.ChainPolicy.ExtraStore.AddRange(store);
                bool isValid = chain.Build(signerCert);
                if (wcsrp == WindowsCertStoreResultPolicy.Embrace)
                {
                    if (isValid) return true; // Windows Certificate Store logic is embraced in such case.
                }
                foreach (X509ChainStatus status in chain.ChainStatus)
                {
                    if ((status.Status & ~X509ChainStatusFlags.UntrustedRoot) != 0) return false;
                }

                // No errors (other than an untrusted root) were detected, so check if chain contains user-indicated anchors.
                return IsChainHasTrustAnchor(chain, mDoc.CertificatesFromUser.CertificateHashes);
            }

            X509Certificate2Collection GetAllCertificates(SignedCms cms)
            {
                X509Certificate2Collection all = cms.Certificates;
                all.AddRange(mCertArray);
                return all;
            }
            /// <summary>
            /// Every SignerInfo's certificate must validate; a CMS with no signer infos passes.
            /// </summary>
            bool ValidateCertificatePath(SignedCms cms, WindowsCertStoreResultPolicy wcsrp)
            {
                X509Certificate2Collection certificates = GetAllCertificates(cms);
                foreach (SignerInfo signer in cms.SignerInfos)
                {
                    if (!ValidateCertificatePath(signer.Certificate, certificates, wcsrp)) return false;
                }
                return true;
            }
            /// <summary>
            /// Both ends of the validity period count as valid.
            /// </summary>
            static bool IsCertificateValidWhen(X509Certificate2 cert, DateTime time)
            {
                return time.CompareTo(cert.NotBefore) >= 0 && time.CompareTo(cert.NotAfter) <= 0;
            }
            /// <summary>
            /// Succeeds when any certificate from the document chains to a user anchor, with the
            /// user's certificates as the extra store. An empty user list with a non-empty document
            /// list throws; when both lists are empty the result is false.
            /// </summary>
            bool ValidateCertificateSimpleMatching(X509Certificate2Collection certsFromDoc)
            {
                if (mDoc.CertificatesFromUser.Certificates.Count == 0 && certsFromDoc.Count != 0)
                {
                    throw new NoTrustAnchorsException();
                }

                foreach (X509Certificate2 currentCert in certsFromDoc)
                {
                    if (ValidateCertificatePath(currentCert, mDoc.CertificatesFromUser.Certificates, WindowsCertStoreResultPolicy.Ignore))
                    {
                        return true;
                    }
                }

                return false;
            }
            #endregion
            public bool CheckSignature()
            {
                return CheckSignature(false);
            }
            /// <summary>
            /// entireChainTrust selects the Windows-store policy; otherwise only user anchors
            /// count. Any exception other than NoTrustAnchorsException becomes false.
            /// </summary>
            public bool CheckSignature(bool entireChainTrust)
            {
                try
                {
                    SignedCms cms = CreateCms();
                    if (cms == null) return false;
                    if (entireChainTrust)
                    {
                        return ValidateCertificatePath(cms, WindowsCertStoreResultPolicy.Embrace);
                    }
                    else
                    {
                        return ValidateCertificateSimpleMatching(GetAllCertificates(cms));
                    }
                }
                catch (NoTrustAnchorsException)
                {
                    throw;
                }
                catch
                {
                    return false; 
                }
            }
            /// <summary>
            /// Every certificate embedded in the CMS must be valid at the signing time given to the
            /// constructor; certificates from the /Cert array are not checked. Returns false when
            /// the CMS cannot be built.
            /// </summary>
            public bool CheckSignatureTimeValidity()
            {
                SignedCms cms = CreateCms();
                if (cms == null) return false;
                
                foreach (X509Certificate2 cert in cms.Certificates)
                {
                    if (!IsCertificateValidWhen(cert, mSigningTime))
                    {
                        return false;
                    }
                }
                return true;
            }

            #region Inner machinery
            /// <summary>
            /// The raw /Contents token, cached after the first read; an empty value throws, and
            /// CreateCms catches that.
            /// </summary>
            private string ContentsString
            {
                get
                {
                    if (mContents == null)
                    {
                        mContents = mDoc.GetInfo(mSignatureID, "/V*/Contents");
                        if (mContents.Length == 0) throw PDFException.Create("Contents key of the signature dictionary is empty.");
                    }
                    return mContents;
                }
            }
            /// <summary>
            /// Reads the first four /ByteRange entries as two offset and length pairs from the
            /// underlying stream and joins them into the detached content. Fewer than four entries
            /// throws. For example, "[ 0 1200 9202 798 ]" gives 1200 + 798 = 1998 bytes.
            /// </summary>
            private byte[] DocumentData
            {
                get
                {
                    if (mDocumentData == null)
                    {
                        if (mDoc.GetInfoInt(mSignatureID, "/V*/ByteRange:Count") < 4)
                        {
                            throw PDFException.Create("Invalid Byterange key.");
                        }
                        int offset1 = mDoc.GetInfoInt(mSignatureID, "/V*/ByteRange[0]");
                        int length1 = mDoc.GetInfoInt(mSignatureID, "/V*/ByteRange[1]");
                        int offset2 = mDoc.GetInfoInt(mSignatureID, "/V*/ByteRange[2]");
                        int length2 = mDoc.GetInfoInt(mSignatureID, "/V*/ByteRange[3]");
                        byte[] partOne = mDoc.GetUnderlyingStreamData(offset1, length1);
                        byte[] partTwo = mDoc.GetUnderlyingStreamData(offset2, length2);

                        mDocumentData = new byte[partOne.Length + partTwo.Length];
                        Array.ConstrainedCopy(partOne, 0, mDocumentData, 0, partOne.Length);
                        Array.ConstrainedCopy(partTwo, 0, mDocumentData, partOne.Length, partTwo.Length);
                    }
                    return mDocumentData;
                }
            }
            /// <summary>
            /// Builds a detached SignedCms over DocumentData and decodes /Contents into it. Any
            /// exception, such as a bad range, empty contents, a decode error or an unreadable
            /// certificate, sets the failure flag and returns null.
            /// </summary>
            private SignedCms CreateCms()
            {
                try
                {
                    if (mCms == null || mFailedToCreateSignedCms)
                    {
                        ContentInfo contentInfo = new ContentInfo(DocumentData);
                        mCms = new SignedCms(contentInfo, true);
                        mCms.Decode(GetBinaryDataFromPdfString(ContentsString));

                        // Certificates from the /Cert array are kept beside the decoded CMS so that
                        // the chain checks can see them.
                        if (mSubFilter == "adbe.x509.rsa_sha1")
                        {
                            // Cleared first so that a repeated build does not add the same
                            // certificates twice.
                            mCertArray.Clear();
                            int n = mDoc.GetInfoInt(mSignatureID, "/V*/Cert:Count");
                            for (int i = 0; i < n; ++i)
                            {
                                string c = mDoc.GetInfo(mSignatureID, "/V*/Cert[" + i.ToString(CultureInfo.InvariantCulture) + "]");
                                byte[] raw = GetBinaryDataFromPdfString(c);
                                mCertArray.Add(new X509Certificate2(raw));
                            }
                        }
                    }
                }
                catch
                {
                    mFailedToCreateSignedCms = true;
                    if (mCms != null) mCms = null;
                }
                return mCms;
            }
            #endregion
        }

    }
}
