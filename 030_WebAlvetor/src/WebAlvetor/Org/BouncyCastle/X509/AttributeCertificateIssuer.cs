using System;
using System.Collections;

using WebAlvetor.Org.BouncyCastle.Asn1;
using WebAlvetor.Org.BouncyCastle.Asn1.X509;
using WebAlvetor.Org.BouncyCastle.X509.Store;
using WebAlvetor.Org.BouncyCastle.Utilities;

namespace WebAlvetor.Org.BouncyCastle.X509
{

	/**
	 * This class is an <code>Selector</code> like implementation to select
	 * attribute certificates from a given set of criteria.
	 *
	 * @see WebAlvetor.Org.BouncyCastle.X509.X509AttributeCertificate
	 * @see WebAlvetor.Org.BouncyCastle.X509.Store.X509Store
	 */
	internal class AttributeCertificateIssuer
		: IX509Selector
	{
		/// <summary>
		/// Always either a V2Form or GeneralNames; the casts below depend on that.
		/// </summary>
		internal readonly Asn1Encodable form;

		public AttributeCertificateIssuer(
			AttCertIssuer issuer)
		{
			this.form = issuer.Issuer;
		}

		public AttributeCertificateIssuer(
			X509Name principal)
		{
			form = new V2Form(new GeneralNames(new GeneralName(principal)));
		}

		private object[] GetNames()
		{
			GeneralNames name;
			if (form is V2Form)
			{
				name = ((V2Form)form).IssuerName;
			}
			else
			{
				name = (GeneralNames)form;
			}

			GeneralName[] names = name.GetNames();

			ArrayList temp = new ArrayList(names.Length);

			for (int i = 0; i != names.Length; i++) 
			{
				GeneralName n = names[i];

				// Only directoryName entries are kept, so the result can be empty when the issuer
				// holds other name kinds only.
				if (n.TagNo == GeneralName.DirectoryName)
				{
					temp.Add(X509Name.GetInstance(n.Name));
				}

			}
			return temp.ToArray();
		}

		public X509Name[] GetPrincipals()
		{
			object[] names = this.GetNames();
			ArrayList temp = new ArrayList(names.Length);
			for(int i = 0; i != names.Length; i++) 
			{
				if (names[i] is X509Name)
					temp.Add(names[i]);
			}
			return (X509Name[])temp.ToArray(typeof(X509Name));
		}

	    private bool MatchesDN(
			X509Name	subject,
			GeneralNames targets)
	    {
		    GeneralName[] names = targets.GetNames();

		    for (int i = 0; i != names.Length; i++)
		    {
				GeneralName gn = names[i];

				if (gn.TagNo == GeneralName.DirectoryName)
				{
					// An entry that fails to parse as a name is skipped, not treated as a failed
					// match.
					try
					{
						if (X509Name.GetInstance(gn.Name).Equivalent(subject))
						{
							return true;
						}
					}
					catch (Exception )
					{
						// do nothing
					}
				}
		    }

		    return false;
	    }

		public object Clone()
		{
			return new AttributeCertificateIssuer(AttCertIssuer.GetInstance(form));
		}

		/**
		 * Checks if the given certificate matches this issuer selector.
		 * 
		 * @param x509Cert the certificate to match.
		 * @return <code>true</code> if the certificate matches, <code>false</code>
		 *         otherwise.
		 */
		public bool Match(
			X509Certificate x509Cert)
		{
			if (form is V2Form)
			{
				V2Form issuer = (V2Form)form;
				// With a base certificate id, both the serial and the certificate's issuer name
				// must match. Otherwise the certificate's subject is compared with the issuer
				// names.
				if (issuer.BaseCertificateID != null) 
				{
					return issuer.BaseCertificateID.Serial.Value.Equals(x509Cert.SerialNumber)	// this doesn't really matter since a cert is unique to an issuer
						&& MatchesDN(x509Cert.IssuerDN, issuer.BaseCertificateID.Issuer);
				}

				return MatchesDN(x509Cert.SubjectDN, issuer.IssuerName);
			}

			return MatchesDN(x509Cert.SubjectDN, (GeneralNames)form);
		}

		public override bool Equals(
			object obj)
		{
			if (obj == this)
			{
				return true;
			}

			if (!(obj is AttributeCertificateIssuer))
			{
				return false;
			}

			AttributeCertificateIssuer other = (AttributeCertificateIssuer)obj;

			// Equality and hash both use form only, so they agree.
			return this.form.Equals(other.form);
		}

		public override int  GetHashCode()
		{
			return this.form.GetHashCode();
		}

		public bool Match(object obj)
		{
			// Anything that is not an X509Certificate never matches.
			if (!(obj is X509Certificate))
				return false;

			return Match((X509Certificate)obj);
		}
	}
}
