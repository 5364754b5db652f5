/*
 * Answers encoding lookups for one code page number and for three names fetched from StringTable.
 * Each match gets a new EncodingImpl and anything else gets null, which for an EncodingProvider
 * means the request is not handled here. Instance is a shared ready-made provider, though the
 * public constructor still allows others.
 */
using System;
using System.Text;

    ///<summary>
    /// Private
    ///</summary>
    //======================================================================================
    internal sealed class CodePageEncodingProvider : EncodingProvider {
        //----------------------------------------------------------------------------------
        public CodePageEncodingProvider() {
        }
        //----------------------------------------------------------------------------------
        public static readonly CodePageEncodingProvider Instance = new CodePageEncodingProvider();
        
        /// <summary>
        /// Only 0x4e4 matches; every other number falls through to the null at the end.
        /// </summary>
        public override System.Text.Encoding GetEncoding(int a)
        {
            switch (a)
            {
                case 0x4e4:
                    {
                        return new EncodingImpl();
                    }
                default:
                    {
                        break;
                    }
            }
            return null;
        }
        
        public override System.Text.Encoding GetEncoding(string a)
        {
            if (a == null)
            {
                return null;
            }
            // The three names are compared ignoring case under the invariant culture, so any
            // casing of them selects EncodingImpl.
            if (a.Equals(StringTable.adwg(1990645249), StringComparison.InvariantCultureIgnoreCase) == true || a.Equals(StringTable.adwg(1990645268), StringComparison.InvariantCultureIgnoreCase) == true || a.Equals(StringTable.adwg(1990645287), StringComparison.InvariantCultureIgnoreCase) == true)
            {
                return new EncodingImpl();
            }
            return null;
        }
    }
    //======================================================================================
