namespace WebAlvetor.ABCpdf8.Internal {
// Provides useful comparer of byte[] instances to 
    // enable byte[]s to be used as keys in dictionaries and hashes
    using System.Collections.Generic;

    internal sealed class ByteArrayComparer:IEqualityComparer<byte[]> {
        #region IEqualityComparer<byte[]> Members

        /// <summary>
        /// Arrays are equal when they hold the same bytes in the same order; null equals only null.
        /// </summary>
        public bool Equals(byte[] x, byte[] y) {
            if (object.ReferenceEquals(x, y)) {
                return true; // covers corner cases including both nulls
            }
            if ((x == null) || (y == null)) {
                return false;
            }
            if (x.Length != y.Length) {
                return false;
            }
            for (int i = 0; i < x.Length; i++) {
                if (x[i] != y[i]) {
                    return false;
                }
            }
            return true;
        }

        public int GetHashCode(byte[] obj) {
            // Seeded with the length, each byte folds in as hash * 33 + byte + index; for example
            // {1} gives 1*33 + 1 + 0 = 34. A null array throws.
            int hash = obj.Length;
            for (int i = 0; i < obj.Length; i++) {
                hash = (hash << 5) + (hash) + (obj[i]) + i;
            }
            return hash;
        }

        #endregion
    }
}
