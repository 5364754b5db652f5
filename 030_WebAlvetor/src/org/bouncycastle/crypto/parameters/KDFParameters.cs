namespace org.bouncycastle.crypto.parameters
{

	/// parameters for Key derivation functions
	internal class KDFParameters : DerivationParameters
	{
		private byte[] iv;
		private byte[] shared;

		/// <param name="shared">the shared info.
		/// </param>
		/// <param name="iv">the iv.
		/// </param>
		public KDFParameters(
			byte[] shared,
			byte[] iv)
		{
			// Both arrays are kept and returned by reference, so later changes by the caller show
			// through.
			this.shared = shared;
			this.iv = iv;
		}

		public byte[] getSharedSecret()
		{
			return shared;
		}

		public byte[] getIV()
		{
			return iv;
		}
	}
}
