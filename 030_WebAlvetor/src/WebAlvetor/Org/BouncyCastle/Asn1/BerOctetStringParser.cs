/*
 * Reads a BER octet string either as a stream or as one BerOctetString; both draw on the single
 * stream parser given at construction.
 */
using System;

using WebAlvetor.Org.BouncyCastle.Utilities.IO;

namespace WebAlvetor.Org.BouncyCastle.Asn1
{
	internal class BerOctetStringParser
		: Asn1OctetStringParser, IAsn1Convertible
	{
		private readonly Asn1StreamParser	_parser;

		internal BerOctetStringParser(Asn1StreamParser parser)
		{
			this._parser = parser;
		}

		public System.IO.Stream GetOctetStream()
		{
			return new ConstructedOctetStream(_parser);
		}

		public Asn1Object ToAsn1Object()
		{
			try
			{
				return new BerOctetString(Streams.ReadAll(GetOctetStream()));
			}
			catch (System.IO.IOException e)
			{
				// I/O failures while buffering become InvalidOperationException, with the original
				// kept as the inner exception.
				throw new InvalidOperationException("IOException converting stream to byte array: " + e.Message, e);
			}
		}
	}
}
