/*
 * Base for elliptic-curve keys, adding curve domain parameters to the private flag; subclasses add
 * the key value.
 */
using org.bouncycastle.crypto;

namespace org.bouncycastle.crypto.parameters {
    internal class ECKeyParameters
		: AsymmetricKeyParameter {
		protected ECKeyParameters(
			bool				isPrivate,
			ECDomainParameters	parameters)
			: base(isPrivate) {
			this.parameters = parameters;
		}

		public ECDomainParameters getParameters() {
			return parameters;
		}

		private ECDomainParameters	parameters;

	}
}
