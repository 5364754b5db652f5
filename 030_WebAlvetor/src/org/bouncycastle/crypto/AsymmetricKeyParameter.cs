/*
 * Base for asymmetric key parameters, holding only whether the key is private, set once in the
 * constructor.
 */
using org.bouncycastle.math;

namespace org.bouncycastle.crypto {
	    internal class AsymmetricKeyParameter
        : CipherParameters {
        private bool privateKey;

        public AsymmetricKeyParameter(bool privateKey) {
            this.privateKey = privateKey;
        }

        public bool isPrivate() {
            return privateKey;
        }
    }
}
