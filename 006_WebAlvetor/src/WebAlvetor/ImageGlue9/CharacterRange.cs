using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue9
{
    /// <summary>
    /// Specifies a range of character positions within a string.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    public struct CharacterRange
    {
        /// <summary>
        /// Initializes a new CharacterRange structure with the specified First and Length properties.
        /// </summary>
        /// <param name="first">The index of the first position in the range.</param>
        /// <param name="length">The number of positions in the range.</param>
        public CharacterRange(int first, int length)
        {
            // Negative or oversized values are stored as given.
            First = first;
            Length = length;
        }

        /// <summary>
        /// Gets or sets the index of the first position in the range.
        /// </summary>
        /// <returns>An integer specifying the first position in the range.</returns>
        public int First { get; set; }

        /// <summary>
        /// Gets or sets the number of positions in the range.
        /// </summary>
        /// <returns>An integer specifying the number of positions in the range.</returns>
        public int Length { get; set; }

        /// <summary>
        /// Indicates whether this instance of CharacterRange and a CharacterRange structure are equal.
        /// </summary>
        /// <param name="obj">The CharacterRange structure to test for equality with this instance.</param>
        /// <returns>This method returns true if obj is a CharacterRange structure and is equal to this instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // A null or any other boxed type returns false before the unboxing cast is reached.
            if (obj is CharacterRange)
            {
                CharacterRange ocr = (CharacterRange)obj;
                return this == ocr;
            }
            return false;
        }

        /// <summary>
        /// Gets the hash code for this CharacterRange structure.
        /// </summary>
        /// <returns>The hash code for this CharacterRange.</returns>
        public override int GetHashCode()
        {
            int hash = 0;
            // Both fields that equality compares are hashed, so equal ranges always give equal
            // hash codes.
            HashCodeHelper.CombineHash(ref hash, First.GetHashCode());
            HashCodeHelper.CombineHash(ref hash, Length.GetHashCode());
            return hash;
        }

        internal GridPoint ToIndexRange()
        {
            // The end is exclusive and is computed without a range check, so First = 3, Length = 4
            // gives (3, 7), and First + Length past int.MaxValue wraps in an unchecked context.
            return new GridPoint(First, First + Length);
        }

        /// <summary>
        /// Tests whether two specified CharacterRange structures are equivalent.
        /// </summary>
        /// <param name="r1">The char range that is to the left of the equality operator.</param>
        /// <param name="r2">The char range that is to the right of the equality operator.</param>
        /// <returns>This operator returns true if the two CharacterRange structures are exactly equal by comparing
        /// their respective First and length properties; otherwise, false.</returns>
        public static bool operator ==(CharacterRange r1, CharacterRange r2)
        {
            // Comparison is field by field with no normalisation, so two empty ranges such as (2,
            // 0) and (5, 0) are unequal.
            return r1.First == r2.First && r1.Length == r2.Length;
        }

        /// <summary>
        /// Tests whether two specified CharacterRange structures are different.
        /// </summary>
        /// <param name="r1">The char range that is to the left of the equality operator.</param>
        /// <param name="r2">The char range that is to the right of the equality operator.</param>
        /// <returns>This operator returns true if either of the two properties (First, Length) 
        /// of the two CharacterRange are unequal; otherwise false.</returns>
        public static bool operator !=(CharacterRange r1, CharacterRange r2)
        {
            // This must stay the exact negation of the equality operator.
            return r1.First != r2.First || r1.Length != r2.Length;
        }
    }
}
