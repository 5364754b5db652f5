/*
 * Wraps a RevokedInfo object as a CertificateStatus and reads its revocation time and optional
 * reason from it on each call.
 */
using System;
using org.bouncycastle.asn1;

namespace org.bouncycastle.ocsp
{
	internal class RevokedStatus
		: CertificateStatus
	{
		public org.bouncycastle.asn1.ocsp.RevokedInfo info;
		public RevokedStatus(org.bouncycastle.asn1.ocsp.RevokedInfo info)
		{
			this.info = info;
		}
		public System.DateTime getRevocationTime()
		{
			return info.getRevocationTime().toDateTime();
		}
		public bool hasRevocationReason()
		{
			return (info.getRevocationReason() != null);
		}
		public int getRevocationReason()
		{
			// When hasRevocationReason would return false, this method throws
			// InvalidOperationException, so callers check that method first.
			if (info.getRevocationReason() == null)
			{
				throw new InvalidOperationException("attempt to get a reason where none is available");
			}
			return info.getRevocationReason().getValue().intValue();
		}
	}
}
