/// <summary>
/// Compares byte arrays by content and hashes them the same way, so they can serve as dictionary or
/// set keys.
/// </summary>
internal sealed class ByteArrayComparer : System.Collections.Generic.IEqualityComparer<byte[]> {
    public ByteArrayComparer() {
    }
    public static bool ArraysEqual(byte[] first, byte[] second) {
        if (first == second) {
            return true;
        }
        // A shared reference, including two nulls, was already accepted above. Only one null, or
        // different lengths, is rejected here.
        if (first == null || second == null || first.Length != second.Length) {
            return false;
        }
        for (int i = 0; i < first.Length; i++) {
            if (first[i] != second[i]) {
                return false;
            }
        }
        return true;
    }
    public bool Equals(byte[] first, byte[] second) {
        return ArraysEqual(first, second);
    }
    public int GetHashCode(byte[] data) {
        int hash = data.Length;
        for (int i = 0; i < data.Length; i++) {
            // Multiply by 33, then add the byte and its index. For example, {1,2} gives 2, then
            // 67, then 2214.
            hash = (hash << 5) + hash + data[i] + i;
        }
        return hash;
    }
}
