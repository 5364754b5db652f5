/*
 * Holds a two-element ASN.1 sequence, an identifier followed by its parameters, and re-encodes
 * both as a DER sequence.
 */
namespace org.bouncycastle.asn1.pkcs {
    internal class EncryptionScheme : org.bouncycastle.asn1.x509.AlgorithmIdentifier {
        private ASN1Object objectId;
        private ASN1Object obj;

        internal EncryptionScheme(ASN1Sequence seq)
              : base(seq) {
            // Requires at least two elements, and both must be ASN1Object.
            this.objectId = (ASN1Object)seq.getObjectAt(0);
            this.obj = (ASN1Object)seq.getObjectAt(1);
        }

        public ASN1Object getObject() {
            return obj;
        }
        /// <summary>
        /// Rebuilds the sequence from the two stored elements only, identifier first.
        /// </summary>
        public override ASN1Object toASN1Object() {
            ASN1EncodableVector v = new ASN1EncodableVector();
            v.add(this.objectId);
            v.add(this.obj);
            return new DERSequence(v);
        }
    }
}
