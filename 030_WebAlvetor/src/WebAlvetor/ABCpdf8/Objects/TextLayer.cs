using System;
using System.ComponentModel;

using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>Represents a TextLayer within a PDF document.</summary>
    [Description("A multistyled text object appearing on a page.")]
    [Category("Component")]
    class TextLayer : Layer
	{
        // retain these for fast access
        internal string mFullText;
        /// <summary>
        /// Each cached count is fetched from the native object on first read and then reused; a
        /// null value means "not yet fetched", not zero.
        /// </summary>
        internal Nullable<int> mCharacters = null;
        internal Nullable<int> mTextStart = null;
        internal Nullable<int> mTextNext = null;


        /// <exclude/>
        internal TextLayer(NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
		{
		}

        /// <summary>Gets the number of characters appearing on the page.</summary>
        [Description("The number of characters appearing on the page.")]
        [Category("Settings")]
        public int Characters
        {
            get
            {
                // Once cached, Characters never re-reads the native property, so a later change
                // made natively is not seen through this object.
                if (!mCharacters.HasValue)
                    mCharacters = mIndirectObject.get_PropInt32(ObjectMethod.Characters, 0);
                // Keeps this wrapper reachable until the native read completes, so a finalizer
                // cannot release the underlying object mid-call.
                GC.KeepAlive(this);
                return mCharacters.Value;
            }
        }

        /// <summary>Gets the number of lines appearing on the page.</summary>
        [Description("The number of lines appearing on the page.")]
        [Category("Settings")]
        public int Lines
        {
            get
            {
                // Lines is read from the native object on every access and is never cached.
                int ret = mIndirectObject.get_PropInt32(ObjectMethod.Lines, 0);
                GC.KeepAlive(this);
                return ret;
            }
        }

        /// <summary>Gets whether the text had to be truncated.</summary>
        [Description("Whether the text had to be truncated.")]
        [Category("Settings")]
        public bool Truncated
        {
            get
            {
                // Any nonzero native value counts as truncated.
                int ret = mIndirectObject.get_PropInt32(ObjectMethod.Truncated, 0);
                GC.KeepAlive(this);
                return ret != 0;
            }
        }

        /// <summary>Returns the previous TextLayer object in the text chain.</summary>
        [Description("The previous text object in the text chain.")]
        [Category("Settings")]
        public TextLayer Previous
        {
            get
            {
                // A layer outside an ObjectSoup has no chain to walk, so Previous is null rather
                // than an exception.
                if (mObjects == null) return null;
                int ret = mIndirectObject.get_PropInt32(ObjectMethod.Previous, 0);
                GC.KeepAlive(this);
                // The "as" cast gives null when the ID does not resolve to a TextLayer, including
                // when the chain has no previous item.
                return mObjects[ret] as TextLayer;
            }
        }

        /// <summary>Gets the position at which the text ended.</summary>
        [Description("Whether the text had to be truncated.")]
        [Category("Settings")]
        public XPoint EndPos
        {
            get
            {
                string s = mIndirectObject.get_PropString(ObjectMethod.EndPos, 0);
                GC.KeepAlive(this);
                // EndPos is parsed from the native string form each time, so each call returns a
                // new XPoint.
                return new XPoint(s);
            }
        }

        /// <summary>Gets the full text provided in the initial call to AddHtml or AddText. This text is shared between all the items in a chain.</summary>
        [Description("The full text provided in the initial call to AddHtml or AddText. This text is shared between all the items in a chain.")]
        [Category("Settings")]
        public string FullText
        {
            get
            {
                // FullText is shared across the whole chain but cached per layer, so each layer in
                // the chain fetches its own copy once.
                if (mFullText == null)
                    mFullText = mIndirectObject.get_PropString(ObjectMethod.FullText, 0);
                GC.KeepAlive(this);
                return mFullText;
            }
        }

        /// <summary>Gets the offset to the first character (in the full text) to be drawn onto this layer.</summary>
        [Description("The offset to the first character (in the full text) to be drawn onto this layer.")]
        [Category("Settings")]
        public int TextStart
        {
            get
            {
                if (!mTextStart.HasValue)
                    mTextStart = mIndirectObject.get_PropInt32(ObjectMethod.TextStart, 0);
                GC.KeepAlive(this);
                return mTextStart.Value;
            }
        }

        /// <summary>Gets the offset to the last character (in the full text) to be drawn onto this layer.</summary>
        [Description("The offset to the last character (in the full text) to be drawn onto this layer.")]
        [Category("Settings")]
        public int TextEnd
        {
            // Derived rather than stored: with TextStart 10 and Characters 25, TextEnd is 35, one
            // past the last drawn character.
            get { return TextStart + Characters; }
        }

        /// <summary>Gets or sets the offset to the character (in the full text) which will be drawn at the start of the next item in the chain.</summary>
        [Description("The offset to the character (in the full text) which will be drawn at the start of the next item in the chain.")]
        [Category("Settings")]
        public int TextNext
        {
            get
            {
                if (!mTextNext.HasValue)
                    mTextNext = mIndirectObject.get_PropInt32(ObjectMethod.TextNext, 0);
                GC.KeepAlive(this);
                return mTextNext.Value;
            }
            set
            {
                // Writes through to the native object only when the value differs, so setting the
                // same value costs no native call; an uncached null compares unequal and always
                // writes.
                if (mTextNext != value)
                {
                    mIndirectObject.set_PropInt32(ObjectMethod.TextNext, 0, value);
                    // The cache is updated only after the native write returns, so a failing write
                    // leaves the old cached value.
                    mTextNext = value;
                }
                GC.KeepAlive(this);
            }
        }

        internal static TextLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return MakeArray<TextLayer>(inIDs, inObjects);
        }
    }
}
