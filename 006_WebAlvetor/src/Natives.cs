/*
 * Several unrelated helpers share this file. FormulaBuilder matches lines against name prefixes
 * from a sorted entry table, records where each matched name sits, and removes lines that are
 * equal outside that name. Initialize must run before Find or ParseLine, because both read Slots
 * or the resolved prefix entries. HashUtil computes 16-byte MD5 digests with its own hasher, where
 * bytes flow Update, PackWord, Transform for every 64 bytes, and Finish pads, appends the bit
 * length and resets. XmlBuilder2 appends fixed chains of nested XML elements. TextNode and
 * ArrayNode walk their keyed values with a ContentVisitor and always close each visit with
 * EndElement.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml;

internal static partial class FormulaBuilder
{

        /// <summary>
        /// Builds Slots, a parallel array holding each entry's ValueType, so kinds can be found by
        /// binary search. This needs Entries sorted by ValueType, or Array.BinarySearch can miss.
        /// Once Slots is non-null, later calls return at once.
        /// </summary>
        public static void Initialize()
        {
            if (Slots != null) { return; }

            PdfObjectKind[] kinds = new PdfObjectKind[Entries.Length];

            for (int i = 0; i < Entries.Length; i++)
            {
                kinds[i] = Entries[i].ValueType;
            }

            // Prefix rules are resolved from the local array before Slots is assigned, so a thread
            // that sees a non-null Slots never meets an unresolved rule.
            for (int i = 0; i < PrefixRules.Length; i++)
            {
                // Every rule's Key must occur in kinds. A missing key gives a negative index, and
                // indexing Entries with it throws IndexOutOfRangeException.
                PrefixRules[i].Entry = Entries[Array.BinarySearch(kinds, PrefixRules[i].Key)];
            }

            // The full fence stops the Entry writes above from being reordered past the store to
            // Slots.
            Thread.MemoryBarrier();
            Slots = kinds;
        }

        /// <summary>
        /// Slots and Entries share indexes, so the position found for kind selects its entry.
        /// Before Initialize, Slots is null and Array.BinarySearch throws ArgumentNullException. An
        /// absent kind yields a negative index, so Entries[i] throws.
        /// </summary>
        public static ColorSpaceBase2 Find(PdfObjectKind kind)
        {
            int i = Array.BinarySearch(Slots, kind);
            return Entries[i];
        }

        /// <summary>
        /// Rules are tried in array order and the first match wins. Example: with DisplayName "Ab",
        /// the line "Ab 7x" passes, because its length 5 is at least 4, index 2 holds a space and
        /// index 3 holds '7'. "Ab x" and "Abc 7" both fail.
        /// </summary>
        public static ParsedLine ParseLine(string line)
        {
            for (int i = 0; i < PrefixRules.Length; i++)
            {
                string name = PrefixRules[i].Entry.DisplayName;

                // Checking the length first guarantees that indexes name.Length and name.Length +
                // 1 exist before they are read.
                if (line.Length >= name.Length + 2 &&
                    string.CompareOrdinal(line, 0, name, 0, name.Length) == 0 &&
                    line[name.Length] == ' ' &&
                    line[name.Length + 1] >= '0' &&
                    line[name.Length + 1] <= '9')
                {
                    // PrefixLength 0 and SuffixStart name.Length bracket the matched name.
                    // RemoveDuplicates compares only the text outside that span. The rule's two
                    // indexes become Kind and Rank.
                    return new ParsedLine(line, PrefixRules[i].FirstIndex, PrefixRules[i].SecondIndex, 0, name.Length);
                }
            }

            // An unmatched line gets Kind 0, and duplicate detection then compares it by its whole
            // text.
            return new ParsedLine(line);
        }

        /// <summary>
        /// Prepends text while keeping the ignored span on the same characters. Example:
        /// PrefixLength 0, SuffixStart 2, prefix "x", middle null, suffix "yz" gives added 3, so
        /// PrefixLength becomes 3 and SuffixStart becomes 5.
        /// </summary>
        public static void PrependParts(ref ParsedLine line, string prefix, string middle, string suffix)
        {
            int added = prefix.Length + (middle == null ? 0 : middle.Length) + suffix.Length;
            line.PrefixLength += added;
            line.SuffixStart += added;
            // A null middle counts as empty in both the length sum and the new text.
            line.Text = (middle == null) ? prefix + suffix + line.Text : prefix + middle + suffix + line.Text;
        }

        /// <summary>
        /// Sorts positions with EntryComparer so that equal lines become adjacent. It marks every
        /// line that equals its sorted predecessor, then removes the marked positions from the list
        /// in place.
        /// </summary>
        public static void RemoveDuplicates(List<ParsedLine> lines)
        {
            EntryComparer comparer = new();
            comparer.Items = lines;
            // An empty list or a single line cannot hold a duplicate.
            if (comparer.Items.Count <= 1) { return; }

            List<int> duplicates;
            List<int> index = new List<int>(comparer.Items.Count);

            for (int i = 0; i < comparer.Items.Count; i++)
            {
                index.Add(i);
            }

            comparer.FoundEqual = false;
            // Sorting an index list leaves lines in their original order, so the positions
            // collected later still address the original list.
            index.Sort(comparer.Compare);

            // Compare sets FoundEqual whenever two keys match while Rank is ignored. If no
            // comparison saw such a pair, the scan is skipped.
            if (!comparer.FoundEqual) { return; }

            duplicates = new List<int>(index.Count);
            comparer.Left = comparer.Items[index[0]];

            // Equal keys are ordered by ascending Rank, so the first element of each equal run has
            // the lowest Rank and survives. Among equal ranks, the sort is not stable, so which
            // line survives is not fixed.
            for (int i = 1; i < index.Count; i++)
            {
                int position = index[i];
                comparer.Right = comparer.Items[position];
                // These tests repeat Compare's key fields without Rank, so lines that differ only
                // in Rank are marked.
                if (comparer.Left.Kind == comparer.Right.Kind)
                {
                    if (comparer.Left.Kind == 0)
                    {
                        if (comparer.Left.Text == comparer.Right.Text)
                        {
                            duplicates.Add(position);
                        }
                    }
                    else if (comparer.Left.PrefixLength == comparer.Right.PrefixLength)
                    {
                        int leftSuffix = comparer.Left.Text.Length - comparer.Left.SuffixStart;
                        int rightSuffix = comparer.Right.Text.Length - comparer.Right.SuffixStart;

                        if (leftSuffix == rightSuffix &&
                            string.CompareOrdinal(comparer.Left.Text, 0, comparer.Right.Text, 0, comparer.Left.PrefixLength) == 0 &&
                            string.CompareOrdinal(comparer.Left.Text, comparer.Left.SuffixStart, comparer.Right.Text, comparer.Right.SuffixStart, leftSuffix) == 0)
                        {
                            duplicates.Add(position);
                        }
                    }
                }
                // Left advances every step, so in a run of three equal lines the second and third
                // are both marked.
                comparer.Left = comparer.Right;
            }

            if (duplicates.Count <= 0) { return; }

            // A single duplicate needs no grouping.
            if (duplicates.Count == 1)
            {
                comparer.Items.RemoveAt(duplicates[0]);
                return;
            }

            // Marked positions are removed in contiguous runs from the highest down. Example:
            // [2,3,5] gives x1=x2=5. At k=3, 4<5, so RemoveRange(5,1) runs, then x1=3 and x2=3. At
            // k=2, 3<3 is false, so x2=2. The final call is RemoveRange(2,2).
            duplicates.Sort();
            int x1 = duplicates[duplicates.Count - 1];
            int x2 = x1;

            int j = duplicates.Count - 1;
            while (j > 0)
            {
                j -= 1;
                int k = duplicates[j];
                if (k + 1 < x2)
                {
                    // Removing higher runs first keeps the lower positions still pending valid.
                    comparer.Items.RemoveRange(x2, x1 - x2 + 1);
                    x1 = k;
                }
                x2 = k;
            }

            comparer.Items.RemoveRange(x2, x1 - x2 + 1);
        }

    /// <summary>
    /// Holds the list plus the Left and Right scratch fields, which Compare overwrites on every
    /// call. Each RemoveDuplicates call creates its own instance and also reuses Left and Right for
    /// its scan.
    /// </summary>
    private sealed class EntryComparer
    {
        public ParsedLine Left;

        public List<ParsedLine> Items;

        public ParsedLine Right;

        /// <summary>
        /// FoundEqual is only ever set to true here. The caller clears it before sorting.
        /// </summary>
        public bool FoundEqual;

            /// <summary>
            /// Compares the lines at two positions. Differing fields return only 1 or -1. Kind
            /// comes first, then whole-text length and ordinal text for Kind 0. Matched lines
            /// compare prefix length, suffix length, prefix text, suffix text, then Rank.
            /// </summary>
            internal int Compare(int a, int b)
            {
                Left = Items[a];
                Right = Items[b];
                if (Left.Kind != Right.Kind)
                {
                    return (Left.Kind >= Right.Kind) ? 1 : -1;
                }
                int num;
                if (Left.Kind == 0)
                {
                    // For unmatched lines, shorter text sorts first, and ordinal order decides
                    // only between lines of equal length.
                    if (Left.Text.Length != Right.Text.Length)
                    {
                        return (Left.Text.Length >= Right.Text.Length) ? 1 : -1;
                    }
                    num = string.CompareOrdinal(Left.Text, Right.Text);
                    if (num == 0)
                    {
                        FoundEqual = true;
                    }
                    return num;
                }
                if (Left.PrefixLength != Right.PrefixLength)
                {
                    return (Left.PrefixLength >= Right.PrefixLength) ? 1 : -1;
                }
                int num2 = Left.Text.Length - Left.SuffixStart;
                int num3 = Right.Text.Length - Right.SuffixStart;
                if (num2 != num3)
                {
                    return (num2 >= num3) ? 1 : -1;
                }
                // Both prefixes have equal length here because of the check above, so
                // Left.PrefixLength bounds both.
                num = string.CompareOrdinal(Left.Text, 0, Right.Text, 0, Left.PrefixLength);
                if (num != 0)
                {
                    return num;
                }
                // num2 equals num3 at this point, so both suffixes are compared over their full
                // length.
                num = string.CompareOrdinal(Left.Text, Left.SuffixStart, Right.Text, Right.SuffixStart, num2);
                if (num != 0)
                {
                    return num;
                }
                // The text outside the name span matches, and FoundEqual is set before the Rank
                // tiebreak, so lines that differ only in Rank still count as equal.
                FoundEqual = true;
                if (Left.Rank != Right.Rank)
                {
                    return (Left.Rank >= Right.Rank) ? 1 : -1;
                }
                return 0;
            }
    }

    /// <summary>
    /// FirstIndex and SecondIndex become Kind and Rank of a matching ParsedLine. Key locates Entry
    /// during Initialize, and Entry stays null until then.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct PrefixRecord
        {
            public int FirstIndex;

            public int SecondIndex;

            public PdfObjectKind Key;

            public ColorSpaceBase2 Entry;

            public PrefixRecord(int firstIndex, int secondIndex, PdfObjectKind key)
            {
                FirstIndex = firstIndex;
                SecondIndex = secondIndex;
                Key = key;
                Entry = null;
            }
        }

    /// <summary>
    /// Kind 0 marks an unmatched line. For matched lines, text before PrefixLength and text from
    /// SuffixStart onward take part in duplicate comparison, while the span between them does not.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct ParsedLine
        {
            public string Text;

            public int Kind;

            public int Rank;

            public int PrefixLength;

            public int SuffixStart;

            public ParsedLine(string text)
            {
                Text = text;
                Kind = 0;
                Rank = 0;
                PrefixLength = 0;
                SuffixStart = 0;
            }

            public ParsedLine(string text, int kind, int rank, int prefixLength, int suffixStart)
            {
                Text = text;
                Kind = kind;
                Rank = rank;
                PrefixLength = prefixLength;
                SuffixStart = suffixStart;
            }
        }
}

/// <summary>
/// Subclasses supply disposal along with their width and height, and this base holds no state.
/// </summary>
internal abstract class DisposableBase : IDisposable
{
    public abstract void Dispose();

    public abstract int GetWidth();

    public abstract int GetHeight();
}
internal static class HashUtil
{
    /// <summary>
    /// With a null query, the result is name, a fixed resolved separator and the digest joined
    /// together. Otherwise a resolved format string receives name, digest and query.
    /// </summary>
    public static string BuildMessage(string name, HashedNameBase hashed, string query)
    {
        return query == null ? name + ManifestStrings.ResolveString(-42056028) + hashed.GetDigest() : string.Format(ManifestStrings.ResolveString(-42294216), name, hashed.GetDigest(), query);
    }

    /// <summary>
    /// Returns the word at position skip among space-separated words, or null when too few words
    /// exist. Traces: "a b c" with skip 1 and count 1 gives "b". "a b" with skip 1 and count 1 ends
    /// the loop and returns Substring(2), "b". "a b" with skip 3 returns null.
    /// </summary>
    public static string ExtractWord(string text, int skip, int count)
    {
        int startIndex = -1;
        int length = -1;
        int i = 0;
        while (true)
        {
            // Only words followed by a space are found inside the loop. The last word is handled
            // by the return after it.
            int num = text.IndexOf(' ', i);
            if (num < 0)
            {
                break;
            }

            if (skip <= 0)
            {
                if (startIndex < 0)
                {
                    startIndex = i;
                    // Only the first selected word's end is recorded, so any return gives text
                    // from startIndex up to that first space.
                    length = num;
                }
                if (count <= 1)
                {
                    return text.Substring(startIndex, length - startIndex);
                }
            }
            else
            {
                skip--;
            }

            // count also drops for skipped words. With skip 0 and count 2 on "a b c", the second
            // pass returns "a".
            if (count > 0) { count--; }
            i = num + 1;
        }

        // Reaching here means no space follows the current position. When nothing was selected and
        // enough words were passed, the remaining text is the wanted last word.
        return (count <= 1 && skip <= 0) ? ((startIndex < 0) ? text.Substring(i) : text.Substring(startIndex, length - startIndex)) : null;
    }

    /// <summary>
    /// Returns the 16-byte MD5 digest of the stream's remaining bytes, not the bytes themselves.
    /// </summary>
    public static byte[] ReadAllBytes(Stream stream)
    {
        return StreamHash(stream);
    }

    /// <summary>
    /// Returns the 16-byte MD5 digest of data, not a copy of it.
    /// </summary>
    public static byte[] ReadAllBytes(byte[] data)
    {
        return BufferHash(data);
    }

    /// <summary>
    /// Reads in 1024-byte chunks. Reading ends at the first read that returns no bytes.
    /// </summary>
    private static byte[] StreamHash(Stream stream)
    {
        byte[] buffer = new byte[1024];
        Md5Hasher hasher = new Md5Hasher();
        int read;
        do
        {
            read = stream.Read(buffer, 0, buffer.Length);
            // The final read returns 0, and Update with length 0 adds nothing before the loop
            // ends.
            hasher.Update(buffer, 0, read);
        }
        while (read > 0);
        byte[] array = new byte[hasher.GetHashSize()];
        hasher.Finish(array, 0);

        return array;
    }

    private static byte[] BufferHash(byte[] data)
    {
        Md5Hasher hasher = new Md5Hasher();
        hasher.Update(data, 0, data.Length);
        byte[] array = new byte[hasher.GetHashSize()];
        hasher.Finish(array, 0);

        return array;
    }

    /// <summary>
    /// Incremental MD5. Bytes are packed into little-endian words in block, and every 16 words
    /// trigger Transform on the four chaining values. Finish pads, hashes and resets, so an
    /// instance can be reused.
    /// </summary>
    internal sealed class Md5Hasher
    {
        private int stateA;

        private int stateB;

        private int stateC;

        private int stateD;

        /// <summary>
        /// wordCount is the number of words filled in block, from 0 to 15. Reaching 16 runs
        /// Transform, which sets it back to 0.
        /// </summary>
        private int wordCount;

        /// <summary>
        /// byteBuffer stages up to 3 bytes of an incomplete word between calls. bufferOffset counts
        /// them.
        /// </summary>
        private byte[] byteBuffer;

        private int bufferOffset;

        /// <summary>
        /// byteCount is the total number of bytes fed. Finish turns it into the bit length.
        /// </summary>
        private long byteCount;

        private int[] block = new int[16];

        public Md5Hasher()
        {
            Reset();
        }

        /// <summary>
        /// Per-step rotation amounts. Round r uses Sr1 to Sr4 in rotation across its 16 steps.
        /// </summary>
        private static readonly int S11 = 7;

        private static readonly int S12 = 12;

        private static readonly int S13 = 17;

        private static readonly int S14 = 22;

        private static readonly int S21 = 5;

        private static readonly int S22 = 9;

        private static readonly int S23 = 14;

        private static readonly int S24 = 20;

        private static readonly int S31 = 4;

        private static readonly int S32 = 11;

        private static readonly int S33 = 16;

        private static readonly int S34 = 23;

        private static readonly int S41 = 6;

        private static readonly int S42 = 10;

        private static readonly int S43 = 15;

        private static readonly int S44 = 21;

        public int GetHashSize()
        {
            return 16;
        }

        /// <summary>
        /// Works in three phases: first it completes a pending partial word byte by byte, then
        /// packs whole words straight from input, then stages the tail. The strict &gt; sends an
        /// exact final 4 bytes through UpdateByte, which gives the same words.
        /// </summary>
        public void Update(byte[] input, int offset, int length)
        {
            while (bufferOffset != 0 && length > 0)
            {
                UpdateByte(input[offset]);
                offset++;
                length--;
            }
            while (length > byteBuffer.Length)
            {
                PackWord(input, offset);
                offset += byteBuffer.Length;
                length -= byteBuffer.Length;
                // PackWord does not count bytes, so the direct path adds them to byteCount here.
                byteCount += byteBuffer.Length;
            }
            while (length > 0)
            {
                UpdateByte(input[offset]);
                offset++;
                length--;
            }
        }

        /// <summary>
        /// Stages one byte. A full 4-byte buffer becomes one word and the offset restarts.
        /// </summary>
        public void UpdateByte(byte value)
        {
            byteBuffer[bufferOffset++] = value;
            if (bufferOffset == byteBuffer.Length)
            {
                PackWord(byteBuffer, 0);
                bufferOffset = 0;
            }
            byteCount += 1L;
        }

        /// <summary>
        /// Reads 4 bytes little-endian. Bytes 01 02 03 04 give 0x04030201.
        /// </summary>
        internal void PackWord(byte[] input, int offset)
        {
            block[wordCount++] = ((input[offset] & 255) | ((input[offset + 1] & 255) << 8) | ((input[offset + 2] & 255) << 16) | ((input[offset + 3] & 255) << 24));
            if (wordCount == 16)
            {
                Transform();
            }
        }

        /// <summary>
        /// The 64-bit bit length fills words 14 and 15. If more than 14 words are filled, no room
        /// is left, so the current zero-padded block is hashed first and the length goes into the
        /// cleared block.
        /// </summary>
        internal void SetLength(long bitLength)
        {
            if (wordCount > 14)
            {
                Transform();
            }
            block[14] = (int)(bitLength & 4294967295L);
            block[15] = (int)((ulong)bitLength >> 32);
        }

        /// <summary>
        /// Writes the word little-endian, the least significant byte first.
        /// </summary>
        private void WriteWord(int word, byte[] output, int offset)
        {
            output[offset] = (byte)word;
            output[offset + 1] = (byte)((uint)word >> 8);
            output[offset + 2] = (byte)((uint)word >> 16);
            output[offset + 3] = (byte)((uint)word >> 24);
        }

        /// <summary>
        /// The bit length is taken before padding. Trace for empty input: byteCount 0,
        /// UpdateByte(128) plus three zeros pack word 0 as 0x80, SetLength(0) writes words 14 and
        /// 15, and one Transform produces the digest.
        /// </summary>
        public int Finish(byte[] output, int offset)
        {
            long num = byteCount << 3;
            UpdateByte(128);
            // Padding stops at a word boundary. The remaining words are already zero because
            // Transform and Reset clear block.
            while (bufferOffset != 0)
            {
                UpdateByte(0);
            }
            SetLength(num);
            Transform();
            WriteWord(stateA, output, offset);
            WriteWord(stateB, output, offset + 4);
            WriteWord(stateC, output, offset + 8);
            WriteWord(stateD, output, offset + 12);
            // Reset clears all state, so the next Update starts a new message.
            Reset();
            return 16;
        }

        /// <summary>
        /// Loads MD5's four initial chaining values and clears every counter and buffer.
        /// </summary>
        public void Reset()
        {
            stateA = 1732584193;
            stateB = -271733879;
            stateC = -1732584194;
            stateD = 271733878;
            wordCount = 0;
            for (int i = 0; i != block.Length; i++)
            {
                block[i] = 0;
            }
            byteCount = 0L;
            bufferOffset = 0;
            byteBuffer = new byte[4];
        }

        private int RotateLeft(int value, int shift)
        {
            // The unsigned shift >>> fills with zeros, so negative values rotate instead of
            // spreading their sign bit.
            return (value << shift) | (value >>> 32 - shift);
        }

        private int F(int x, int y, int z)
        {
            return (x & y) | (~x & z);
        }

        private int G(int x, int y, int z)
        {
            return (x & z) | (y & ~z);
        }

        private int H(int x, int y, int z)
        {
            return x ^ y ^ z;
        }

        private int I(int x, int y, int z)
        {
            return y ^ (x | ~z);
        }

        /// <summary>
        /// Runs four rounds of 16 steps over block. Each round reads the 16 words in its own order,
        /// using its own function and shifts. The results are added into the chaining state.
        /// </summary>
        internal void Transform()
        {
            int num = stateA;
            int num2 = stateB;
            int num3 = stateC;
            int num4 = stateD;
            num = RotateLeft(num + F(num2, num3, num4) + block[0] + -680876936, S11) + num2;
            num4 = RotateLeft(num4 + F(num, num2, num3) + block[1] + -389564586, S12) + num;
            num3 = RotateLeft(num3 + F(num4, num, num2) + block[2] + 606105819, S13) + num4;
            num2 = RotateLeft(num2 + F(num3, num4, num) + block[3] + -1044525330, S14) + num3;
            num = RotateLeft(num + F(num2, num3, num4) + block[4] + -176418897, S11) + num2;
            num4 = RotateLeft(num4 + F(num, num2, num3) + block[5] + 1200080426, S12) + num;
            num3 = RotateLeft(num3 + F(num4, num, num2) + block[6] + -1473231341, S13) + num4;
            num2 = RotateLeft(num2 + F(num3, num4, num) + block[7] + -45705983, S14) + num3;
            num = RotateLeft(num + F(num2, num3, num4) + block[8] + 1770035416, S11) + num2;
            num4 = RotateLeft(num4 + F(num, num2, num3) + block[9] + -1958414417, S12) + num;
            num3 = RotateLeft(num3 + F(num4, num, num2) + block[10] + -42063, S13) + num4;
            num2 = RotateLeft(num2 + F(num3, num4, num) + block[11] + -1990404162, S14) + num3;
            num = RotateLeft(num + F(num2, num3, num4) + block[12] + 1804603682, S11) + num2;
            num4 = RotateLeft(num4 + F(num, num2, num3) + block[13] + -40341101, S12) + num;
            num3 = RotateLeft(num3 + F(num4, num, num2) + block[14] + -1502002290, S13) + num4;
            num2 = RotateLeft(num2 + F(num3, num4, num) + block[15] + 1236535329, S14) + num3;
            num = RotateLeft(num + G(num2, num3, num4) + block[1] + -165796510, S21) + num2;
            num4 = RotateLeft(num4 + G(num, num2, num3) + block[6] + -1069501632, S22) + num;
            num3 = RotateLeft(num3 + G(num4, num, num2) + block[11] + 643717713, S23) + num4;
            num2 = RotateLeft(num2 + G(num3, num4, num) + block[0] + -373897302, S24) + num3;
            num = RotateLeft(num + G(num2, num3, num4) + block[5] + -701558691, S21) + num2;
            num4 = RotateLeft(num4 + G(num, num2, num3) + block[10] + 38016083, S22) + num;
            num3 = RotateLeft(num3 + G(num4, num, num2) + block[15] + -660478335, S23) + num4;
            num2 = RotateLeft(num2 + G(num3, num4, num) + block[4] + -405537848, S24) + num3;
            num = RotateLeft(num + G(num2, num3, num4) + block[9] + 568446438, S21) + num2;
            num4 = RotateLeft(num4 + G(num, num2, num3) + block[14] + -1019803690, S22) + num;
            num3 = RotateLeft(num3 + G(num4, num, num2) + block[3] + -187363961, S23) + num4;
            num2 = RotateLeft(num2 + G(num3, num4, num) + block[8] + 1163531501, S24) + num3;
            num = RotateLeft(num + G(num2, num3, num4) + block[13] + -1444681467, S21) + num2;
            num4 = RotateLeft(num4 + G(num, num2, num3) + block[2] + -51403784, S22) + num;
            num3 = RotateLeft(num3 + G(num4, num, num2) + block[7] + 1735328473, S23) + num4;
            num2 = RotateLeft(num2 + G(num3, num4, num) + block[12] + -1926607734, S24) + num3;
            num = RotateLeft(num + H(num2, num3, num4) + block[5] + -378558, S31) + num2;
            num4 = RotateLeft(num4 + H(num, num2, num3) + block[8] + -2022574463, S32) + num;
            num3 = RotateLeft(num3 + H(num4, num, num2) + block[11] + 1839030562, S33) + num4;
            num2 = RotateLeft(num2 + H(num3, num4, num) + block[14] + -35309556, S34) + num3;
            num = RotateLeft(num + H(num2, num3, num4) + block[1] + -1530992060, S31) + num2;
            num4 = RotateLeft(num4 + H(num, num2, num3) + block[4] + 1272893353, S32) + num;
            num3 = RotateLeft(num3 + H(num4, num, num2) + block[7] + -155497632, S33) + num4;
            num2 = RotateLeft(num2 + H(num3, num4, num) + block[10] + -1094730640, S34) + num3;
            num = RotateLeft(num + H(num2, num3, num4) + block[13] + 681279174, S31) + num2;
            num4 = RotateLeft(num4 + H(num, num2, num3) + block[0] + -358537222, S32) + num;
            num3 = RotateLeft(num3 + H(num4, num, num2) + block[3] + -722521979, S33) + num4;
            num2 = RotateLeft(num2 + H(num3, num4, num) + block[6] + 76029189, S34) + num3;
            num = RotateLeft(num + H(num2, num3, num4) + block[9] + -640364487, S31) + num2;
            num4 = RotateLeft(num4 + H(num, num2, num3) + block[12] + -421815835, S32) + num;
            num3 = RotateLeft(num3 + H(num4, num, num2) + block[15] + 530742520, S33) + num4;
            num2 = RotateLeft(num2 + H(num3, num4, num) + block[2] + -995338651, S34) + num3;
            num = RotateLeft(num + I(num2, num3, num4) + block[0] + -198630844, S41) + num2;
            num4 = RotateLeft(num4 + I(num, num2, num3) + block[7] + 1126891415, S42) + num;
            num3 = RotateLeft(num3 + I(num4, num, num2) + block[14] + -1416354905, S43) + num4;
            num2 = RotateLeft(num2 + I(num3, num4, num) + block[5] + -57434055, S44) + num3;
            num = RotateLeft(num + I(num2, num3, num4) + block[12] + 1700485571, S41) + num2;
            num4 = RotateLeft(num4 + I(num, num2, num3) + block[3] + -1894986606, S42) + num;
            num3 = RotateLeft(num3 + I(num4, num, num2) + block[10] + -1051523, S43) + num4;
            num2 = RotateLeft(num2 + I(num3, num4, num) + block[1] + -2054922799, S44) + num3;
            num = RotateLeft(num + I(num2, num3, num4) + block[8] + 1873313359, S41) + num2;
            num4 = RotateLeft(num4 + I(num, num2, num3) + block[15] + -30611744, S42) + num;
            num3 = RotateLeft(num3 + I(num4, num, num2) + block[6] + -1560198380, S43) + num4;
            num2 = RotateLeft(num2 + I(num3, num4, num) + block[13] + 1309151649, S44) + num3;
            num = RotateLeft(num + I(num2, num3, num4) + block[4] + -145523070, S41) + num2;
            num4 = RotateLeft(num4 + I(num, num2, num3) + block[11] + -1120210379, S42) + num;
            num3 = RotateLeft(num3 + I(num4, num, num2) + block[2] + 718787259, S43) + num4;
            num2 = RotateLeft(num2 + I(num3, num4, num) + block[9] + -343485551, S44) + num3;

            stateA += num;
            stateB += num2;
            stateC += num3;
            stateD += num4;
            // Clearing block after each hash is what lets Finish rely on zero padding and on empty
            // length words.
            wordCount = 0;
            for (int i = 0; i != block.Length; i++)
            {
                block[i] = 0;
            }
        }

    }

}
internal static partial class XmlBuilder2
{
    /// <summary>
    /// Appends a chain of four nested elements under parent and returns the innermost one. The
    /// second element carries three attributes, the last holding value. The third carries one fixed
    /// attribute.
    /// </summary>
    public static XmlElement AppendTitleBlock(XmlBuilder builder, XmlDocument document, XmlElement parent, string value)
    {
        XmlElement first = builder.CreateElement(document, parent, builder.CreateSpec(ManifestStrings.ResolveString(-42242767), null, ManifestStrings.ResolveString(-42242814)));
        XmlElement second = builder.CreateElementWithAttributes(document, first, builder.CreateSpec(ManifestStrings.ResolveString(-42242751), null, ManifestStrings.ResolveString(-42242733)), new XmlBuilder.XmlNodeSpec[]
        {
            builder.CreateSpec(ManifestStrings.ResolveString(-42242633), ManifestStrings.ResolveString(-42046399)),
            builder.CreateSpec(ManifestStrings.ResolveString(-42242688), ManifestStrings.ResolveString(-42046399)),
            builder.CreateSpec(ManifestStrings.ResolveString(-42281484), value)
        });
        XmlElement third = builder.CreateElementWithAttributes(document, second, builder.CreateSpec(ManifestStrings.ResolveString(-42244641), null, ManifestStrings.ResolveString(-42242733)), new XmlBuilder.XmlNodeSpec[]
        {
            builder.CreateSpec(ManifestStrings.ResolveString(-42239441), ManifestStrings.ResolveString(-42239429))
        });

        return builder.CreateElement(document, third, builder.CreateSpec(ManifestStrings.ResolveString(-42239435), null, ManifestStrings.ResolveString(-42242814)));
    }

    /// <summary>
    /// Adds the title chain, one child inside its innermost element, and a labeled block inside
    /// that child. It returns the child, not the labeled block.
    /// </summary>
    public static XmlElement AppendNestedBlock(XmlBuilder builder, XmlDocument document, XmlElement parent, string value)
    {
        XmlElement title = AppendTitleBlock(builder, document, parent, value);

        XmlElement nested = builder.CreateElement(document, title, builder.CreateSpec(ManifestStrings.ResolveString(-42239463), null, ManifestStrings.ResolveString(-42242814)));
        AppendLabeledBlock(builder, document, nested);

        return nested;
    }

    /// <summary>
    /// Appends the same outer and inner element pair that AppendLabeledBlock starts with, plus one
    /// more level. When omitInner is true, only the outer element is added. The outer element is
    /// returned either way.
    /// </summary>
    public static XmlElement AppendOptionalBlock(XmlBuilder builder, XmlDocument document, XmlElement parent, bool omitInner)
    {
        XmlElement result = builder.CreateElement(document, parent, builder.CreateSpec(ManifestStrings.ResolveString(-42239465), null, ManifestStrings.ResolveString(-42242814)));
        if (!omitInner)
        {
            XmlElement inner = builder.CreateElement(document, result, builder.CreateSpec(ManifestStrings.ResolveString(-42239379), null, ManifestStrings.ResolveString(-42242814)));
            builder.CreateElement(document, inner, builder.CreateSpec(ManifestStrings.ResolveString(-42239367), null, ManifestStrings.ResolveString(-42242814)));
        }

        return result;
    }

    /// <summary>
    /// Linear in value: 0 gives -25160000 and 1 gives -25158976. Casting a value above int.MaxValue
    /// wraps it negative.
    /// </summary>
    public static int ComputeOffset(uint value)
    {
        return -25160000 + (int)value * 1024;
    }

    /// <summary>
    /// Builds outer and inner elements, two attributed children inside inner, and a third
    /// attributed child of outer whose text is set. It returns outer.
    /// </summary>
    public static XmlElement AppendLabeledBlock(XmlBuilder builder, XmlDocument document, XmlElement parent)
    {
        XmlElement outer = builder.CreateElement(document, parent, builder.CreateSpec(ManifestStrings.ResolveString(-42239465), null, ManifestStrings.ResolveString(-42242814)));
        XmlElement inner = builder.CreateElement(document, outer, builder.CreateSpec(ManifestStrings.ResolveString(-42239379), null, ManifestStrings.ResolveString(-42242814)));
        builder.CreateElementWithAttributes(document, inner, builder.CreateSpec(ManifestStrings.ResolveString(-42239116), null, ManifestStrings.ResolveString(-42242814)), new XmlBuilder.XmlNodeSpec[]
        {
            builder.CreateSpec(ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42239137), ManifestStrings.ResolveString(-42242814))
        });
        builder.CreateElementWithAttributes(document, inner, builder.CreateSpec(ManifestStrings.ResolveString(-42239145), null, ManifestStrings.ResolveString(-42242814)), new XmlBuilder.XmlNodeSpec[]
        {
            builder.CreateSpec(ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42239137), ManifestStrings.ResolveString(-42242814))
        });
        builder.CreateElementWithAttributes(document, outer, builder.CreateSpec(ManifestStrings.ResolveString(-42239072), null, ManifestStrings.ResolveString(-42242814)), new XmlBuilder.XmlNodeSpec[]
        {
            builder.CreateSpec(ManifestStrings.ResolveString(-42239042), ManifestStrings.ResolveString(-42239090))
        }).InnerText = ManifestStrings.ResolveString(-42056028);

        return outer;
    }

}
/// <summary>
/// Only this class can create entries, and its one known entry wraps GuidIdentifier.Default.Id.
/// GetKnown hands out the shared array, so writes to it are seen by every caller.
/// </summary>
internal sealed class ClassIdEntry
{
    public readonly Guid Id;

    private static ClassIdEntry[] known = new ClassIdEntry[]{ new ClassIdEntry(GuidIdentifier.Default.Id) };

    private ClassIdEntry(Guid id)
    {
        Id = id;
    }

    public static ClassIdEntry[] GetKnown()
    {
        return known;
    }
}
/// <summary>
/// Node with two string keys, read and written through GetStringValue and SetStringValue, that are
/// visited in a fixed order.
/// </summary>
internal sealed class TextNode : ElementNode4
{
    public TextNode()
    {
    }

    /// <summary>
    /// Initialize returning false turns into an ArgumentException.
    /// </summary>
    public TextNode(WebAlvetor.IG.Atoms.Atom atom, IndirectObject source) : this()
    {
        if (!Initialize(atom, source))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public TextNode(IndirectObject source) : this()
    {
        if (!Initialize(source))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Owned and Shared set atom ownership explicitly, any other mode makes no SetOwnsAtom call,
    /// and the node joins element's document in every case.
    /// </summary>
    public TextNode(WebAlvetor.IG.Elements.Element element, CreateMode mode = CreateMode.Default) : this()
    {
        if (mode == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Shared)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(element.GetDocument());
    }

    /// <summary>
    /// The base result takes priority. Both keys this node adds report Simple, and any other key
    /// keeps the base value.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags result = base.GetKeyKind(key);
        if (result != ElementFlags.None)
        {
            return result;
        }
        if (!(key == ManifestStrings.ResolveString(-42045466)))
        {
            if (key == ManifestStrings.ResolveString(-42008641))
            {
                result = ElementFlags.Simple;
            }
            return result;
        }
        result = ElementFlags.Simple;
        return result;
    }

    /// <summary>
    /// Any exception is passed to ReportError, not rethrown. The finally block clears the visitor
    /// and calls EndElement on every path, including an early return when BeginElement declines.
    /// </summary>
    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string text = GetPrimaryText();
            // The primary text is sent to ProcessOperator only when it is non-null and differs
            // from one fixed resolved value.
            if (!(text == ManifestStrings.ResolveString(-42008694)) && text != null)
            {
                visitor.ProcessOperator(text);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42008641));
            GetSecondaryText();
        }
        catch (Exception ex)
        {
            visitor.ReportError(this, ex);
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetPrimaryText()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetPrimaryText(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public string GetSecondaryText()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42008641));
    }

    public void SetSecondaryText(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42008641), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
    }
}
internal sealed partial class ArrayNode : SampleElement
{
    /// <summary>
    /// Cached collections behind the three keys after the count. ResetElements sets all three to
    /// null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<SampleElement> Children;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<double> FirstValues2;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<double> SecondValues2;

    private static class ElementKindHolder
    {
        public static WebAlvetor.IG.Elements.Element.ElementFactory ElementKind;
    }

    public ArrayNode()
    {
    }

    public ArrayNode(WebAlvetor.IG.Atoms.Atom atom, IndirectObject source) : this()
    {
        if (!Initialize(atom, source))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public ArrayNode(IndirectObject source) : this()
    {
        if (!Initialize(source))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public ArrayNode(WebAlvetor.IG.Elements.Element element, CreateMode mode = CreateMode.Default) : this()
    {
        if (mode == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Shared)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(element.GetDocument());
    }

    /// <summary>
    /// Adds this node's four keys after the base keys, in the same order that Accept visits them.
    /// </summary>
    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        keys.AddRange(new string[]
        {
            ManifestStrings.ResolveString(-42020939),
            ManifestStrings.ResolveString(-42031694),
            ManifestStrings.ResolveString(-42022955),
            ManifestStrings.ResolveString(-42031188)
        });
    }

    /// <summary>
    /// Each of the four keys this node adds reports Simple, and other keys keep the base result.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags result = base.GetKeyKind(key);
        if (result != ElementFlags.None)
        {
            return result;
        }
        if (!(key == ManifestStrings.ResolveString(-42020939)))
        {
            if (key == ManifestStrings.ResolveString(-42031694) ||
                key == ManifestStrings.ResolveString(-42022955) ||
                key == ManifestStrings.ResolveString(-42031188))
            {
                result = ElementFlags.Simple;
            }
            return result;
        }
        result = ElementFlags.Simple;
        return result;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42020939));
            int? count;
            count = GetCount();
            // A missing count opens a block. A count of 3 sends nothing, so only other values
            // reach ProcessOperator, as text such as "5".
            if (!count.HasValue)
            {
                visitor.BeginBlock();
            }
            if (count != 3 && count != null)
            {
                visitor.ProcessOperator(count.ToString());
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42031694));
            WebAlvetor.IG.Elements.ArrayElement<SampleElement> children = GetChildren();
            if (children == null)
            {
                visitor.BeginBlock();
            }
            if (children != null)
            {
                int childCount = children.Count;
                SampleElement child;
                try
                {
                    // The visitor is set on the Children field while the loop walks the list from
                    // GetChildren. The finally block detaches it even if a child throws, and the
                    // outer catch then reports that exception.
                    Children.SetVisitor(GetVisitor());
                    int childIndex;
                    for (childIndex = 0; childIndex < childCount; childIndex++)
                    {
                        child = children[childIndex];
                        // Null slots are skipped, and every other child runs its own Accept with
                        // the same visitor.
                        if (child != null)
                        {
                            child.Accept(visitor);
                        }
                    }
                }
                finally
                {
                    Children.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42022955));
            var firstValues = GetFirstValues2();
            if (firstValues == null)
            {
                visitor.BeginBlock();
            }
            if (firstValues != null)
            {
                int firstCount = firstValues.Count;
                try
                {
                    FirstValues2.SetVisitor(GetVisitor());
                    int firstIndex;
                    for (firstIndex = 0; firstIndex < firstCount; firstIndex++)
                    {
                        // Each value is read with the visitor attached, and the values themselves
                        // are discarded.
                        _ = firstValues[firstIndex];
                    }
                }
                finally
                {
                    FirstValues2.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42031188));
            var secondValues = GetSecondValues2();
            if (secondValues == null)
            {
                visitor.BeginBlock();
            }
            if (secondValues != null)
            {
                int secondCount = secondValues.Count;
                try
                {
                    SecondValues2.SetVisitor(GetVisitor());
                    for (int secondIndex = 0; secondIndex < secondCount; secondIndex++)
                    {
                        _ = secondValues[secondIndex];
                    }
                }
                finally
                {
                    SecondValues2.SetVisitor(null);
                }
            }
        }
        catch (Exception ex)
        {
            visitor.ReportError(this, ex);
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    /// <summary>
    /// Calls the base reset and then drops the three cached collections.
    /// </summary>
    public override void ResetElements()
    {
        base.ResetElements();
        Children = null;
        FirstValues2 = null;
        SecondValues2 = null;
    }
}
