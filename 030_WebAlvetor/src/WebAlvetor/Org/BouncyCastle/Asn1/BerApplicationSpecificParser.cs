/*
 * Parses an application-specific BER element with a fixed tag. Its contents are read either one
 * object at a time from the stream parser or all at once as a vector.
 */
namespace WebAlvetor.Org.BouncyCastle.Asn1
{
	internal class BerApplicationSpecificParser
		: IAsn1ApplicationSpecificParser
	{
		private readonly int tag;
		private readonly Asn1StreamParser parser;

		internal BerApplicationSpecificParser(
			int tag,
			Asn1StreamParser parser)
		{
			this.tag = tag;
			this.parser = parser;
		}

		public IAsn1Convertible ReadObject()
		{
			return parser.ReadObject();
		}

		public Asn1Object ToAsn1Object()
		{
			return new BerApplicationSpecific(tag, parser.ReadVector());
		}
	}
}
