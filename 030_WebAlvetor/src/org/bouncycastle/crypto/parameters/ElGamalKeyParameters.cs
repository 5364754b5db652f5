/*
 * Base for ElGamal keys, holding the ElGamal parameters next to the private flag.
 */
using System;


using org.bouncycastle.crypto;
using org.bouncycastle.math;

namespace org.bouncycastle.crypto.parameters {
    /**
    * The base class for parameters to an ElGamal key.
    */

    internal class ElGamalKeyParameters
        : AsymmetricKeyParameter {
        protected ElGamalKeyParameters(
            bool isPrivate,
            ElGamalParameters parameters)
            : base(isPrivate) {
            this.parameters = parameters;
        }

        public ElGamalParameters getParameters() {
            return parameters;
        }

        private ElGamalParameters parameters;

        /// <summary>
        /// Compares only the parameters, so a public and a private key with equal parameters count
        /// as equal here, regardless of their key values. When this object's parameters are null,
        /// the result is false even if the other object's parameters are also null.
        /// </summary>
        public override bool Equals(
            object obj) {
            if (!(obj is ElGamalKeyParameters)) {
                return false;
            }

            ElGamalKeyParameters other = (ElGamalKeyParameters)obj;

            if (this.parameters != null) {
                return this.parameters.Equals(other.getParameters());
            }

            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
