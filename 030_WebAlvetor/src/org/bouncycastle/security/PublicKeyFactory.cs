/*
 * Converts an X.509 SubjectPublicKeyInfo into a public key-parameter object by matching the
 * algorithm OID: RSA, DH, ElGamal, DSA or EC. Any other OID throws. Each branch casts the ASN.1
 * pieces to the type it expects, so an encoding of a different shape ends in an
 * InvalidCastException.
 */
using System;
using org.bouncycastle.asn1;
using org.bouncycastle.asn1.x509;
using org.bouncycastle.asn1.pkcs;
using org.bouncycastle.asn1.x9;
using org.bouncycastle.asn1.ua;
using org.bouncycastle.asn1.oiw;
using org.bouncycastle.crypto.parameters;
using org.bouncycastle.crypto;
using org.bouncycastle.math.ec;
using org.bouncycastle.asn1.misc;
using org.bouncycastle.asn1.cryptopro;
using org.bouncycastle.asn1.nist;

namespace org.bouncycastle.security
{
	internal class PublicKeyFactory {
		public static AsymmetricKeyParameter CreateKey(
			SubjectPublicKeyInfo keyInfo)
		{
			AlgorithmIdentifier algID = keyInfo.getAlgorithmId();

			// RSA
			if (algID.getObjectId().Equals(PKCSObjectIdentifiers.rsaEncryption)
				|| algID.getObjectId().Equals(X509ObjectIdentifiers.id_ea_rsa)) {
				RSAPublicKeyStructure pub = new RSAPublicKeyStructure((ASN1Sequence)keyInfo.getPublicKey());

				return new RSAKeyParameters(false, pub.getModulus(), pub.getPublicExponent());
				// DH
			}
			else if (algID.getObjectId().Equals(PKCSObjectIdentifiers.dhKeyAgreement)
				|| algID.getObjectId().Equals(X9ObjectIdentifiers.dhpublicnumber)) {
				DHParameter para = new DHParameter((ASN1Sequence)keyInfo.getAlgorithmId().getParameters());
				DERInteger pub = (DERInteger)keyInfo.getPublicKey();

				return new DHPublicKeyParameters(pub.getValue(), new DHParameters(para.getP(), para.getG()));

				// ElGamal
			}
			else if (algID.getObjectId().Equals(OIWObjectIdentifiers.elGamalAlgorithm)) {
				org.bouncycastle.asn1.oiw.ElGamalParameter para = new org.bouncycastle.asn1.oiw.ElGamalParameter((ASN1Sequence)keyInfo.getAlgorithmId().getParameters());
				DERInteger pub = (DERInteger)keyInfo.getPublicKey();

				return new ElGamalPublicKeyParameters(pub.getValue(), new ElGamalParameters(para.getP(), para.getG()));
			}
			else if (algID.getObjectId().Equals(X9ObjectIdentifiers.id_dsa)
				|| algID.getObjectId().Equals(OIWObjectIdentifiers.dsaWithSHA1)) {
				DSAParameter para = new DSAParameter((ASN1Sequence)keyInfo.getAlgorithmId().getParameters());
				DERInteger pub = (DERInteger)keyInfo.getPublicKey();

				return new DSAPublicKeyParameters(pub.getValue(), new DSAParameters(para.getP(), para.getQ(), para.getG()));
			}
			else if (algID.getObjectId().Equals(X9ObjectIdentifiers.id_ecPublicKey)) {
				X962Parameters          parameters = new X962Parameters((ASN1Object)keyInfo.getAlgorithmId().getParameters());
				ECDomainParameters      dParams = null;

				// A named curve is looked up by its OID in X962NamedCurves; otherwise, the
				// explicit curve parameters are parsed from the sequence.
				if (parameters.isNamedCurve()) {
					DERObjectIdentifier   oidID = (DERObjectIdentifier)parameters.getParameters();
					X9ECParameters        ecP =  X962NamedCurves.getByOID(oidID);

					dParams = new ECDomainParameters(ecP.getCurve(), ecP.getG(), ecP.getN(), ecP.getH(), ecP.getSeed());
				}
				else {
					X9ECParameters        ecP = new X9ECParameters((ASN1Sequence)parameters.getParameters().toASN1Object());

					dParams = new ECDomainParameters(ecP.getCurve(), ecP.getG(), ecP.getN(), ecP.getH(), ecP.getSeed());
				}

				// The raw bit-string bytes are wrapped as an octet string so that X9ECPoint can
				// decode them as a point on the chosen curve.
				DERBitString bits = keyInfo.getPublicKeyData();
				byte[]	data = bits.getBytes();
				ASN1OctetString    key = new DEROctetString(data);

				X9ECPoint 				pubKey = new X9ECPoint(dParams.getCurve(), key);

				return new ECPublicKeyParameters(pubKey.getPoint(), dParams);
			}
			else
				throw new Exception("algorithm identifier in key not recognised");
		}
}
}
