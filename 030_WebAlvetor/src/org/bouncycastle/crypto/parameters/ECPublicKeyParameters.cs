/*
 * Elliptic-curve public key: point Q plus domain parameters, with the private flag always false.
 */
using System;
using org.bouncycastle.math.ec;

namespace org.bouncycastle.crypto.parameters {
    internal class ECPublicKeyParameters
		: ECKeyParameters {
		private ECPoint	Q;

		public ECPublicKeyParameters(
			ECPoint				Q,
			ECDomainParameters	parameters)
			: base(false, parameters) {
			this.Q = Q;
		}

		public ECPoint getQ() {
			return Q;
		}

		/// <summary>
		/// Equal only to another ECPublicKeyParameters whose Q and domain parameters both compare
		/// equal.
		/// </summary>
		public override bool Equals(
			object obj) {
			if (!(obj is ECPublicKeyParameters)) {
				return false;
			}

			ECPublicKeyParameters other = (ECPublicKeyParameters)obj;

			return other.getQ().Equals(this.getQ())
				&& other.getParameters().Equals(this.getParameters());
		}

		/// <summary>
		/// XORs the hashes of the same two parts that Equals compares.
		/// </summary>
		public override int GetHashCode() {
			return getQ().GetHashCode() ^ getParameters().GetHashCode();
		}
	}
}
