/*
 * Holds a certificate ID and an extensions set, and toRequest builds the ASN.1 OCSP Request from
 * them, converting the ID again on each call.
 */
namespace org.bouncycastle.ocsp
{
	internal class RequestObject
	{
		private CertificateID certId;
		private org.bouncycastle.asn1.x509.X509Extensions extensions;

		public RequestObject(CertificateID certId,
			org.bouncycastle.asn1.x509.X509Extensions extensions)
		{
			this.certId = certId;
			this.extensions = extensions;
		}

		public org.bouncycastle.asn1.ocsp.Request toRequest()
		{
			return new org.bouncycastle.asn1.ocsp.Request(
				certId.toASN1Object(), extensions);
		}
	}
}
