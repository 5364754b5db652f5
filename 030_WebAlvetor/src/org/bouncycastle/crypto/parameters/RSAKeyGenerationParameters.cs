/*
 * Holds the settings for RSA key generation: the public exponent and a certainty count are stored
 * as given, next to the random source and strength handed to the base constructor, and the getters
 * return them unchanged.
 */
namespace org.bouncycastle.crypto.parameters {
	internal class RSAKeyGenerationParameters
		: KeyGenerationParameters {
		private org.bouncycastle.math.BigInteger publicExponent;
		private int certainty;
        public RSAKeyGenerationParameters(org.bouncycastle.math.BigInteger publicExponent, org.bouncycastle.security.SecureRandom random, int strength, int certainty)
			: base(random, strength) {
			this.publicExponent = publicExponent;
			this.certainty = certainty;
		}
		public org.bouncycastle.math.BigInteger getPublicExponent() {
			return publicExponent;
		}
		public int getCertainty() {
			return certainty;
		}
	}
}
