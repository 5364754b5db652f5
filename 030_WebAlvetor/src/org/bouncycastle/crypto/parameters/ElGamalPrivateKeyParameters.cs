using System;


using org.bouncycastle.crypto;
using org.bouncycastle.math;

namespace org.bouncycastle.crypto.parameters {
    internal class ElGamalPrivateKeyParameters
        : ElGamalKeyParameters {
        private BigInteger x;

        public ElGamalPrivateKeyParameters(
            BigInteger x,
            ElGamalParameters parameters)
            : base(true, parameters) {
            this.x = x;
        }

        public BigInteger getX() {
            return x;
        }

        public override bool Equals(
            object obj) {
            // Equal when the other private key has the same x, G and P. Another private key that
            // differs is not equal; for other objects the base check decides, comparing only the
            // domain parameters.
            if ((obj is ElGamalPrivateKeyParameters)
                && (((ElGamalPrivateKeyParameters)obj).getX().Equals(x))
                && (((ElGamalPrivateKeyParameters)obj).getParameters().getG().Equals(
                    this.getParameters().getG()))
                && (((ElGamalPrivateKeyParameters)obj).getParameters().getP().Equals(
                    this.getParameters().getP()))) {
                return true;
            }

            return !(obj is ElGamalPrivateKeyParameters) && base.Equals(obj);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
