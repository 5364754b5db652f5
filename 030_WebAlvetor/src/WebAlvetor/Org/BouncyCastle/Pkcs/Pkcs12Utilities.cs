/*
 * Re-encodes PKCS#12 data that may use BER indefinite lengths as DER. One overload re-encodes only
 * the outer PFX structure. The other also re-encodes the authenticated-safe content, then
 * recomputes the MAC over the new bytes using the given password.
 */
using System;
using System.IO;

using WebAlvetor.Org.BouncyCastle.Asn1;
using WebAlvetor.Org.BouncyCastle.Asn1.Pkcs;
using WebAlvetor.Org.BouncyCastle.Asn1.X509;
using WebAlvetor.Org.BouncyCastle.Security;
using WebAlvetor.Org.BouncyCastle.Utilities;

namespace WebAlvetor.Org.BouncyCastle.Pkcs
{
	/// <summary> Conversion class with static methods that will transform your PKCS#12 files into different objects.</summary>
	internal class Pkcs12Utilities
	{
		/// <summary>
		/// Re-encoding the outer PFX leaves the inner authenticated-safe octets as they were, so
		/// the existing MAC still matches them.
		/// </summary>
		public static byte[] ConvertToDefiniteLength(
			byte[] berPkcs12File)
		{
			Pfx pfx = new Pfx(Asn1Sequence.GetInstance(Asn1Object.FromByteArray(berPkcs12File)));
			return pfx.GetEncoded(Asn1Encodable.Der);
		}

		public static byte[] ConvertToDefiniteLength(
			byte[]		berPkcs12File,
			char[]		passwd)
		{
			Pfx							pfx = new Pfx(
				Asn1Sequence.GetInstance(Asn1Object.FromByteArray(berPkcs12File)));

			ContentInfo					info = pfx.AuthSafe;
			Asn1OctetString				content = Asn1OctetString.GetInstance(info.Content);
			Asn1Object					authSafe = Asn1Object.FromByteArray(content.GetOctets());
			// The inner content is parsed and re-encoded as DER too, which changes the bytes the
			// MAC covers, so the MAC must be rebuilt.
			info = new ContentInfo(info.ContentType, new DerOctetString(authSafe.GetEncoded(Asn1Encodable.Der)));
			MacData						mData = pfx.MacData;
			try
			{
				// The salt and iteration count are reused. A PFX without MAC data also fails here,
				// since mData is dereferenced inside the try.
				int						itCount = mData.IterationCount.IntValue;
				byte[]					salt = mData.GetSalt();
				byte[]					res = Asn1OctetString.GetInstance(info.Content).GetOctets();
				byte[]					mac = Pkcs12Store.CalculatePbeMac(mData.Mac.AlgorithmID.ObjectID, salt, itCount, passwd, false, res);

				AlgorithmIdentifier		algID = new AlgorithmIdentifier(mData.Mac.AlgorithmID.ObjectID, DerNull.Instance);
				DigestInfo				dInfo = new DigestInfo(algID, mac);

				mData = new MacData(dInfo, mData.GetSalt(), itCount);
			}
			catch (Exception e)
			{
			    // Any failure while rebuilding the MAC is reported as an IOException.
			    throw new IOException("error constructing MAC: " + e.ToString());
			}

			pfx = new Pfx(info, mData);
			return pfx.GetEncoded(Asn1Encodable.Der);
		}
	}
}
