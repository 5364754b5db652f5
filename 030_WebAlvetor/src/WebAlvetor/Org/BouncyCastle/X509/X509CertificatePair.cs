/*
 * Wraps a forward and a reverse certificate, either of which may be null. The pair is built
 * directly from two certificates or from an ASN.1 CertificatePair. GetEncoded turns each present
 * certificate back into an ASN.1 structure and DER-encodes the pair. Equality and hashing both
 * depend on the two members.
 */
using System;

using WebAlvetor.Org.BouncyCastle.Asn1;
using WebAlvetor.Org.BouncyCastle.Asn1.X509;
using WebAlvetor.Org.BouncyCastle.Security.Certificates;

namespace WebAlvetor.Org.BouncyCastle.X509
{
    internal class X509CertificatePair
    {
        private readonly X509Certificate forward;
        private readonly X509Certificate reverse;

        public X509CertificatePair(
            X509Certificate forward,
            X509Certificate reverse)
        {
            this.forward = forward;
            this.reverse = reverse;
        }

        public X509CertificatePair(
            CertificatePair pair)
        {
            // Each side is optional; a missing side leaves its field null.
            if (pair.Forward != null)
            {
                this.forward = new X509Certificate(pair.Forward);
            }

            if (pair.Reverse != null)
            {
                this.reverse = new X509Certificate(pair.Reverse);
            }
        }
		public byte[] GetEncoded()
        {
            try
            {
                X509CertificateStructure f = null, r = null;

                if (forward != null)
                {
                    // The certificate's own encoding is re-parsed to obtain the structure that
                    // CertificatePair needs.
                    f = X509CertificateStructure.GetInstance(
                        Asn1Object.FromByteArray(this.forward.GetEncoded()));
                }

                if (reverse != null)
                {
                    r = X509CertificateStructure.GetInstance(
                        Asn1Object.FromByteArray(this.reverse.GetEncoded()));
                }

                // Null sides are passed on, so a pair with only one certificate still encodes.
                return new CertificatePair(f, r).GetDerEncoded();
            }
            catch (Exception e)
            {
                // Any parsing or encoding failure surfaces as a CertificateEncodingException and
                // keeps the original as its inner exception.
                throw new CertificateEncodingException(e.Message, e);
            }
        }

        /**
         * @return Returns the forward.
         */
        public X509Certificate Forward
        {
            get { return this.forward; }
        }

        /**
         * @return Returns the reverse.
         */
        public X509Certificate Reverse
        {
            get { return this.reverse; }
        }

        public override bool Equals(
            object obj)
        {
            if (obj == this)
                return true;

            X509CertificatePair other = obj as X509CertificatePair;

            if (other == null)
                return false;

            // object.Equals treats two nulls as equal, so pairs that both lack a reverse compare
            // on forward alone.
            return object.Equals(forward, other.forward)
                && object.Equals(reverse, other.reverse);
        }

        public override int GetHashCode()
        {
            // Starting at -1 and multiplying by 17 before mixing in reverse makes the hash depend
            // on which side each certificate is on; with both sides null the hash is -1.
            int hash = -1;
            if (forward != null)
            {
                hash ^= forward.GetHashCode();
            }
            if (reverse != null)
            {
                hash *= 17;
                hash ^= reverse.GetHashCode();
            }
            return hash;
        }
    }
}
