/*
 * Parses a CMS EncryptedContentInfo sequence: the constructor reads the content type, algorithm
 * identifier and tagged encrypted content, and the properties return them. The encrypted content
 * stays a tagged parser until GetEncryptedContent opens it by tag.
 */
using WebAlvetor.Org.BouncyCastle.Asn1;
using WebAlvetor.Org.BouncyCastle.Asn1.X509;

namespace WebAlvetor.Org.BouncyCastle.Asn1.Cms
{
    /// <remarks>
    /// <code>
    /// EncryptedContentInfo ::= Sequence {
    ///     contentType ContentType,
    ///     contentEncryptionAlgorithm ContentEncryptionAlgorithmIdentifier,
    ///     encryptedContent [0] IMPLICIT EncryptedContent OPTIONAL
    /// }
    /// </code>
    /// </remarks>
    internal class EncryptedContentInfoParser
    {
        private DerObjectIdentifier _contentType;
        private AlgorithmIdentifier _contentEncryptionAlgorithm;
        private Asn1TaggedObjectParser _encryptedContent;

        public EncryptedContentInfoParser(
            Asn1SequenceParser seq)
        {
            // These three reads must keep the order of the sequence fields, and each cast throws
            // if an element has another type.
            _contentType = (DerObjectIdentifier)seq.ReadObject();
            _contentEncryptionAlgorithm = AlgorithmIdentifier.GetInstance(seq.ReadObject().ToAsn1Object());
            _encryptedContent = (Asn1TaggedObjectParser)seq.ReadObject();
        }

        public DerObjectIdentifier ContentType
        {
            get { return _contentType; }
        }

        public AlgorithmIdentifier ContentEncryptionAlgorithm
        {
            get { return _contentEncryptionAlgorithm; }
        }

        public IAsn1Convertible GetEncryptedContent(int tag)
        {
            // Passing false means implicit tagging, as the IMPLICIT field requires.
            return _encryptedContent.GetObjectParser(tag, false);
        }
    }
}
