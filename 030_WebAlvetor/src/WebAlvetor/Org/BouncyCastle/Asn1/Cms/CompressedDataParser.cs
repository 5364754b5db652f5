/*
 * Reads CMS compressed data from a sequence parser in order: version, compression algorithm, then
 * the encapsulated content info, which stays a streaming parser.
 */
using System;

using WebAlvetor.Org.BouncyCastle.Asn1.X509;

namespace WebAlvetor.Org.BouncyCastle.Asn1.Cms
{
	internal class CompressedDataParser
	{
        private DerInteger _version;
        private AlgorithmIdentifier _compressionAlgorithm;
		private ContentInfoParser _encapContentInfo;

        public CompressedDataParser(
			Asn1SequenceParser seq)
		{
            // Each ReadObject consumes the next element, so these three reads must stay in this
            // order. An element of the wrong type throws at the casts.
            _version = (DerInteger)seq.ReadObject();

			Asn1Object obj = seq.ReadObject().ToAsn1Object();

            _compressionAlgorithm = AlgorithmIdentifier.GetInstance(obj.ToAsn1Object());

            _encapContentInfo = new ContentInfoParser((Asn1SequenceParser)seq.ReadObject());
        }

        public DerInteger Version
        {
            get { return _version; }
        }

        public AlgorithmIdentifier CompressionAlgorithmIdentifier
        {
            get { return _compressionAlgorithm; }
        }

        public ContentInfoParser GetEncapContentInfo()
		{
			return _encapContentInfo;
		}
	}
}
