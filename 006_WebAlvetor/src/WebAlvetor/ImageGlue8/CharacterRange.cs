using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue8
{
    /// <summary>
    /// Auto layout lets the runtime order the fields, so this struct cannot be marshalled to native
    /// code.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    public struct CharacterRange
    {
        public CharacterRange(int first, int length)
        {
            First = first;
            Length = length;
        }

        /// <summary>
        /// Get and sets the position in the string of the first character in this System.Drawing.CharacterRange.
        /// </summary>
        public int First { get; set; }

        /// <summary>
        /// Gets and sets the number of character positions in this System.Drawing.CharacterRange.
        /// </summary>
        public int Length { get; set; }

        // Summary:
        //     Determines whether the specified System.Object is the same type of object
        //     as this System.Drawing.CharacterRange and has the same value.
        //
        // Parameters:
        //   obj:
        //     The System.Object being compared to this System.Drawing.CharacterRange.
        //
        // Returns:
        //     true if the specified System.Object is a System.Drawing.CharacterRange and
        //     has the same value as this System.Drawing.CharacterRange; otherwise, false.
        public override bool Equals(object obj)
        {
            // Null or any other type gives false.
            if (obj is CharacterRange)
            {
                CharacterRange range = (CharacterRange)obj;
                return this == range;
            }
            return false;
        }

        // Summary:
        //     Gets the hash code of this System.Drawing.CharacterRange.
        //
        // Returns:
        //     An System.Int32 representing the hash code for this System.Drawing.CharacterRange.
        public override int GetHashCode()
        {
            int n = 0;
            // First and Length are the only inputs, the same fields operator == compares, so equal
            // ranges always hash alike.
            HashCodeHelper.CombineHash(ref n, this.First.GetHashCode());
            HashCodeHelper.CombineHash(ref n, this.Length.GetHashCode());
            return n;
        }
        internal GridPoint ToIndexRange()
        {
            // Gives a half-open start/end pair: First 3 and Length 4 give (3, 7), the end being
            // one past the last character. In the default unchecked context a sum past
            // int.MaxValue wraps to a negative value.
            return new GridPoint(First, First + Length);
        }

        public static bool operator ==(CharacterRange r1, CharacterRange r2)
        {
            return r1.First == r2.First && r1.Length == r2.Length;
        }

        public static bool operator !=(CharacterRange r1, CharacterRange r2)
        {
            return r1.First != r2.First || r1.Length != r2.Length;
        }
    }
}
