/*
 * Holds the optional IV of the ASN.1 parameter sequence and converts to and from that sequence.
 */
using System;

namespace org.bouncycastle.asn1.misc
{

	internal class IDEACBCPar : ASN1Encodable
	{
		private ASN1OctetString iv;

		public static IDEACBCPar getInstance(object o)
		{
			if (o is IDEACBCPar) {
				return (IDEACBCPar)o;
			}

			if (o is ASN1Sequence) {
				return new IDEACBCPar((ASN1Sequence)o);
			}

			throw new System.ArgumentException("unknown object in IDEACBCPar factory");
		}

		public IDEACBCPar(byte[] iv)
		{
			this.iv = new DEROctetString(iv);
		}

		public IDEACBCPar(ASN1Sequence seq)
		{
			// Only a one-element sequence yields an IV; the element is cast directly, so a
			// non-octet-string throws InvalidCastException. Any other size leaves the IV null.
			if (seq.size() == 1) {
				iv = (ASN1OctetString)seq.getObjectAt(0);
			} else {
				iv = null;
			}
		}

		public byte[] getIV()
		{
			if (iv != null) {
				return iv.getOctets();
			}

			return null;
		}


		public override ASN1Object toASN1Object()
		{
			ASN1EncodableVector v = new ASN1EncodableVector();

			// With no IV, the result is an empty DER sequence.
			if (iv != null) {
				v.add(iv);
			}

			return new DERSequence(v);
		}
	}
}
