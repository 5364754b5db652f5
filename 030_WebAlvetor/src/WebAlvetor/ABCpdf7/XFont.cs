using System;
using System.Collections.Specialized;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7
{
    /// <summary>
    /// XFont Class.
    /// </summary>
    [Description("XFont Class.")]
    [Category("Component")]
    internal class XFont
    {
        /// <summary>
        /// Weights go in steps of 100. DontCare (0) is outside the 100 to 900 range reported by
        /// real fonts.
        /// </summary>
        public enum FontWeight
        {
            DontCare = 0, 
            Thin = 100, 
            ExtraLight = 200,
            Light = 300, 
            Normal = 400, 
            Medium = 500, 
            SemiBold = 600, 
            Bold = 700,  
            ExtraBold = 800, 
            Heavy = 900 
        }
    
        /// <summary>
        /// Find all the fonts currently installed on the system.
        /// </summary>
        [Category("Settings"), Description("Find all the fonts currently installed on the system.")]
        public static XFont[] FindAll()
        {
            // The cache only grows. If the system count falls, the larger cached array is returned
            // unchanged, including stale entries.
            int n = NFont.GetCount();
            if (n <= sFonts.Length)
                return sFonts;
            // Double-checked locking: another thread may have grown the cache while this thread
            // waited.
            lock (typeof(XFont))
            {
                if (n <= sFonts.Length)
                    return sFonts;
                XFont[] nf = new XFont[n];
                for (int i0 = 0; i0 < n; i0++)
                {
                    // Existing XFont instances are reused and only new indices are created. For
                    // example, with 10 cached and a count of 12, slots 0 to 9 are copied and 10
                    // and 11 are new.
                    if (i0 < sFonts.Length)
                        nf[i0] = sFonts[i0];
                    else
                        nf[i0] = new XFont(i0);
                }
                // The array is published only after it is fully filled, so the unlocked read above
                // never sees a partial array.
                sFonts = nf;
            }
            return sFonts;
        }

        /// <summary>
        /// Find all fonts belonging to a particular family.
        /// </summary>
        [Category("Settings"), Description("Find all fonts belonging to a particular family.")]
        public static XFont[] FindFamily(string family)
        {
            return GetFontsFromIds(NFont.FindFamily(family));
        }

        /// <summary>
        /// Find all fonts with a given name.
        /// </summary>
        [Category("Settings"), Description("Find all fonts with a given name.")]
        public static XFont[] FindByName(string name)
        {
            return GetFontsFromIds(NFont.FindName(name));
        }

        private static XFont[] GetFontsFromIds(string theIDsStr)
        {
            // A null or empty ID string means no match and gives an empty array, never null.
            if (String.IsNullOrEmpty(theIDsStr))
                return new XFont[0];
            // IDs are semicolon-separated font indices. For example, "3;7" gives the fonts at
            // indices 3 and 7.
            string[] theIDs = theIDsStr.Split(';');
            XFont[] theFonts = new XFont[theIDs.Length];
            for (int i0 = 0; i0 < theIDs.Length; i0++)
                try
                {
                    int index = Convert.ToInt32(theIDs[i0]);
                    theFonts[i0] = new XFont(index);
                }
                catch (Exception) {}
            return theFonts;
        }

        /// <summary>
        /// Return text width in TBD.
        /// </summary>
        [Category("Settings"), Description("Return text width in TBD.")]
        public int TextWidth(string text)
        {
            return NFont.TextWidth(mFontIndex, text);
        }

        /// <summary>
        /// The complete set of names by which this font is known.
        /// </summary>
        [Category("Settings"), Description("The complete set of names by which this font is known.")]
        public StringCollection Names
        {
            get
            {
                string namesEx = NFont.GetOptionString(mFontIndex, XMethod.Names);
                string[] namesBase = Utilities.UnescapeStringToStringArray(namesEx, ";");
                StringCollection names = new StringCollection();
                // Removes duplicate names while keeping first-seen order.
                for (int i0 = 0; i0 < namesBase.Length; i0++)
                    if (!names.Contains(namesBase[i0]))
                        names.Add(namesBase[i0]);
                // The PostScript name is appended last, unless it is empty or already listed.
                namesEx = PostScriptName;
                if (namesEx != "" && !names.Contains(namesEx))
                    names.Add(namesEx);
                return names;
            }
        }

        /// <summary>
        /// The weight of the font (which can be compared against the FontWeight enumeration).
        /// </summary>
        [Category("Settings"), Description("The weight of the font (which can be compared against the FontWeight enumeration).")]
        public int Weight
        {
            get
            {
                return NFont.GetOptionInt(mFontIndex, XMethod.Weight);
            }
        }
        /// <summary>
        /// Whether the font is in an italic style.
        /// </summary>
        [Category("Settings"), Description("Whether the font is in an italic style.")]
        public bool Italic
        {
            get
            {
                return NFont.GetOptionInt(mFontIndex, XMethod.Italic) != 0;
            }
        }
        /// <summary>
        /// Whether the font is in a fixed pitch (rather than proportional) style.
        /// </summary>
        [Category("Settings"), Description("Whether the font is in a fixed pitch (rather than proportional) style.")]
        public bool FixedPitch
        {
            get
            {
                return NFont.GetOptionInt(mFontIndex, XMethod.FixedPitch) != 0;
            }
        }
        /// <summary>
        /// Whether the font is in a script style.
        /// </summary>
        [Category("Settings"), Description("Whether the font is in a script style.")]
        public bool Script
        {
            get
            {
                return NFont.GetOptionInt(mFontIndex, XMethod.Script) != 0;
            }
        }
        /// <summary>
        /// Whether the font is in a serif style.
        /// </summary>
        [Category("Settings"), Description("Whether the font is in a serif style.")]
        public bool Serif
        {
            get
            {
                return NFont.GetOptionInt(mFontIndex, XMethod.Serif) != 0;
            }
        }
        /// <summary>
        /// The complete, hopefully unique, human readable name of the font.
        /// </summary>
        [Category("Settings"), Description("The complete, hopefully unique, human readable name of the font.")]
        public string Name
        {
            get
            {
                return NFont.GetOptionString(mFontIndex, XMethod.NameFace);
            }
        }
        /// <summary>
        /// The name of the family to which the font belongs.
        /// </summary>
        [Category("Settings"), Description("The name of the family to which the font belongs.")]
        public string FamilyName
        {
            get
            {
                return NFont.GetOptionString(mFontIndex, XMethod.NameFamily);
            }
        }
        /// <summary>
        /// The name the font will be known by on a PostScript printer.
        /// </summary>
        [Category("Settings"), Description("The name the font will be known by on a PostScript printer.")]
        public string PostScriptName
        {
            get
            {
                return NFont.GetOptionString(mFontIndex, XMethod.NamePS);
            }
        }

        private int mFontIndex;
        /// <summary>
        /// The index refers to the native font list and is not checked here.
        /// </summary>
        internal XFont(int index) { mFontIndex = index; }
        private static XFont[] sFonts = new XFont[0];
    }
}
