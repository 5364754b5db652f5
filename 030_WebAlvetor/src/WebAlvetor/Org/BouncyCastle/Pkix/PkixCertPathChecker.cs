using WebAlvetor.Org.BouncyCastle.Utilities.Collections;
using WebAlvetor.Org.BouncyCastle.X509;

namespace WebAlvetor.Org.BouncyCastle.Pkix
{
	/// <summary> A class that provides a specification for a CertPathChecker.
	/// </summary>
	internal abstract class PkixCertPathChecker
	{
		/// <summary>
		/// forward sets the order in which later Check calls receive certificates.
		/// </summary>
		public abstract void Init(
            bool forward);

		public abstract bool IsForwardCheckingSupported();

		/// <summary>
		/// Extension OIDs this checker handles and may remove from the unresolved set in Check.
		/// </summary>
		public abstract ISet GetSupportedExtensions();

		/// <summary> Performs the check(s) on the specified certificate using its internal
		/// state and removes any critical extensions that it processes from the 
		/// specified collection of OID strings that represent the unresolved
		/// critical extensions. The certificates are presented in the order
		/// specified by the init method.
		/// </summary>
		/// <param name="cert">the X509Certificate to be checked
		/// </param>
		/// <param name="unresolvedCritExts">a Collection of OID strings representing the current set of unresolved critical extensions
		/// </param>
		/// <exception cref="PkixCertPathCheckerException">if the specified certificate does not pass the check
		/// </exception>
		public abstract void Check(
            X509Certificate		cert,
			System.Collections.ICollection unresolvedCritExts);

		/// <summary>
		/// MemberwiseClone is shallow, so reference fields are shared between clone and original.
		/// </summary>
		public virtual object Clone()
		{
			return MemberwiseClone();
		}
	}
}
