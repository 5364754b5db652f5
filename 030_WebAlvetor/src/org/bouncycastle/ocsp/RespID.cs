/*
 * Identifies an OCSP responder by a ResponderID, built from an existing ID, a name or a key hash.
 * Equality and hashing both go through that ID.
 */
using org.bouncycastle.asn1;
using org.bouncycastle.asn1.ocsp;
using org.bouncycastle.asn1.x509;
using org.bouncycastle.crypto;
using org.bouncycastle.crypto.digests;
using org.bouncycastle.x509;

namespace org.bouncycastle.ocsp
{
	internal class RespID
	{
		public RespID(
			ResponderID id)
		{
			this.id = id;
		}

		public RespID(
			X509Name name)
		{
			this.id = new ResponderID(name);
		}

		public RespID(
			AsymmetricKeyParameter key)
		{
			// The SHA-1 digest covers the full encoding of the SubjectPublicKeyInfo. The 20-byte
			// result is then wrapped as an octet string.
			SubjectPublicKeyInfo info = SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(key);

			byte[] enc = info.getEncoded();

			SHA1Digest digest = new SHA1Digest();

			digest.update(enc, 0, enc.Length);

			enc = new byte[digest.getDigestSize()];

			digest.doFinal(enc, 0);

			ASN1OctetString keyHash = new DEROctetString(enc);

			this.id = new ResponderID(keyHash);
		}

		public ResponderID toASN1Object()
		{
			return id;
		}

		public override bool Equals(object o)
		{
			// A null argument or one of another type fails this test, so Equals returns false.
			if (!(o is RespID))
			{
				return false;
			}

			return id.Equals(((RespID)o).id);
		}

		public override int GetHashCode()
		{
			// Hashing the same id that Equals compares keeps equal objects with equal hash codes.
			return id.GetHashCode();
		}

		private ResponderID id;

	}
}
