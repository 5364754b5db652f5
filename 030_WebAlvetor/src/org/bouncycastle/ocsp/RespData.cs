/*
 * Wraps a ResponseData and exposes its fields as wrapper types. It converts the version number,
 * the responder ID, the time and the response sequence into RespID, DateTime and SingleResp.
 */
using System;
using org.bouncycastle.asn1;
using org.bouncycastle.asn1.ocsp;
using org.bouncycastle.asn1.x509;

namespace org.bouncycastle.ocsp
{
	/**
	* Carrier for a ResponseData
	*/
	internal class RespData
	{
		public ResponseData data;

		public RespData(ResponseData data)
		{
			this.data = data;
		}

		public int getVersion()
		{
			// The encoded version counts from zero, so an encoded 0 is reported as 1.
			return data.getVersion().getValue().intValue() + 1;
		}

		public RespID getResponderId()
		{
			return new RespID(data.getResponderID());
		}

		public DateTime getProducedAt()
		{
			return data.getProducedAt().toDateTime();
		}

		/// <summary>
		/// return an array of SingleResp objects.
		/// </summary>
		/// <returns>SingleResp[]</returns>
		public SingleResp[] getResponses()
		{
			ASN1Sequence s = data.getResponses();
			// The array is sized from the sequence, so an empty sequence yields an empty array;
			// each entry is converted with SingleResponse.getInstance.
			SingleResp[] rs = new SingleResp[s.size()];
			for(int i = 0; i != rs.Length; i++)
			{            
				rs[i] = new SingleResp(SingleResponse.getInstance(s.getObjectAt(i)));
			}
			return rs;
		}

		public X509Extensions getResponseExtensions()
		{
			return data.getResponseExtensions();
		}
	}
}
