using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// Text layer that reads its counts, offsets and full text from the native object on first access
/// and caches them. Later native changes are not seen, except through the NextOffset setter and
/// ResetLayout.
/// </summary>
[Category("Component")]
internal sealed class TextLayer : LayerInfo2, IEquatable<TextLayer>
{
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    internal int? cachedCharCount = null;
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    internal string cachedFullText = null;
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    internal int? cachedStartOffset = null;
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    internal int? cachedNextOffset = null;
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    internal TextOperation cachedOperation = null;
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    internal IList<TextSegment> cachedFragments = null;
    [System.Diagnostics.DebuggerBrowsableAttribute( System.Diagnostics.DebuggerBrowsableState.Never )]
    private Dictionary<string, LayerEntry> cachedEntries = null;

    internal TextLayer(NativeThingHandle source, ObjectCollection modus)
        : base( source, modus )
    {
    }

    /// <summary>
    /// Tests whether the two TextLayers are the same.
    /// </summary>
    [Category("Settings")]
    [Description("Test whether the two TextLayers are the same.")]
    public bool Equals(TextLayer second)
    {
        // Equality is delegated entirely to the base class.
        return base.Equals( second );
    }

    /// <summary>
    /// Gets the number of characters appearing on the page.
    /// </summary>
    /// <value>The number of characters appearing on the page.</value>
    [Category("Settings")]
    [Description("The number of characters appearing on the page.")]
    public int CharCount
    {
        get
        {
            if (cachedCharCount == null)
            {
                // The native value is fetched once, and a null cache means not yet read. A value
                // of 0 is cached like any other value.
                cachedCharCount = NativeBridge.GetPropInt32(LookupKeys3.LookupKey102, 0);
                // Keeps this wrapper alive until the native read returns, so finalisation cannot
                // release the handle during the call.
                GC.KeepAlive( this );
            }
            return cachedCharCount.Value;
        }
    }

    /// <summary>
    /// Gets the number of lines appearing on the page.
    /// </summary>
    /// <value>The number of lines appearing on the page.</value>
    [Category("Settings")]
    [Description("The number of lines appearing on the page.")]
    public int LineCount { get; }

    /// <summary>
    /// Gets a value indicating whether the text had to be truncated.
    /// </summary>
    /// <value>Whether the text had to be truncated.</value>
    [Category("Settings")]
    [Description("Whether the text had to be truncated.")]
    public bool IsTruncated { get; }

    /// <summary>
    /// Gets the previous text object in the text chain.
    /// </summary>
    /// <value>The previous text object in the text chain.</value>
    [Category("Settings")]
    [Description("The previous text object in the text chain.")]
    public TextLayer PreviousLayer { get; }

    /// <summary>
    /// Shares the truncation description, though its type is PointD2 and not a bool.
    /// </summary>
    [Category("Settings")]
    [Description("Whether the text had to be truncated.")]
    public PointD2 TruncationKind { get; }

    /// <summary>
    /// Gets the full text provided in the initial call to AddHtml or AddText.
    /// This text is shared between all the items in a chain.
    /// </summary>
    /// <value>
    /// The full text provided in the initial call to AddHtml or AddText. This
    /// text is shared between all the items in a chain.
    /// </value>
    [Category("Settings")]
    [Description("The full text provided in the initial call to AddHtml or AddText. This text is shared between all the items in a chain.")]
    public string FullText
    {
        get
        {
            if (cachedFullText == null)
            {
                // A null result leaves the cache empty, so every access calls the native side
                // again until it returns a string.
                cachedFullText = NativeBridge.GetPropString(LookupKeys3.LookupKey106, 0);
                GC.KeepAlive( this );
            }
            return cachedFullText;
        }
    }

    /// <summary>
    /// Gets the offset to the first character (in the
    /// <see cref="FullText">full text</see>) to be drawn onto this layer.
    /// </summary>
    /// <value>
    /// The offset to the first character (in the
    /// <see cref="FullText">full text</see>) to be drawn onto this layer.
    /// </value>
    [Category("Settings")]
    [Description("The offset to the first character (in the full text) to be drawn onto this layer.")]
    public int StartOffset
    {
        get
        {
            if (cachedStartOffset == null)
            {
                cachedStartOffset = NativeBridge.GetPropInt32(LookupKeys3.LookupKey107, 0);
                GC.KeepAlive( this );
            }
            return cachedStartOffset.Value;
        }
    }

    /// <summary>
    /// Gets the offset to the last character (in the
    /// <see cref="FullText">full text</see>) to be drawn onto this layer.
    /// </summary>
    /// <value>
    /// The offset to the last character (in the
    /// <see cref="FullText">full text</see>) to be drawn onto this layer.
    /// </value>
    [Category("Settings")]
    [Description("The offset to the last character (in the full text) to be drawn onto this layer.")]
    public int EndOffset
    {
        get
        {
            // Derived value, never cached itself. For example, StartOffset 10 with CharCount 25
            // gives 35.
            return StartOffset + CharCount;
        }
    }

    /// <summary>
    /// Gets the offset to the character (in the
    /// <see cref="FullText">full text</see>) which
    /// will be drawn at the start of the next item in the chain.
    /// </summary>
    /// <value>
    /// The offset to the character (in the
    /// <see cref="FullText">full text</see>) which
    /// will be drawn at the start of the next item in the chain.
    /// </value>
    [Category("Settings")]
    [Description("The offset to the character (in the full text) which will be drawn at the start of the next item in the chain.")]
    public int NextOffset
    {
        get
        {
            if (cachedNextOffset == null)
            {
                cachedNextOffset = NativeBridge.GetPropInt32(LookupKeys3.LookupKey108, 0);
                GC.KeepAlive( this );
            }
            return cachedNextOffset.Value;
        }
        set
        {
            // Writes only when the value differs from the cache or has not been read yet, which
            // avoids redundant native calls. After the write the cache holds the new value without
            // re-reading it.
            if (cachedNextOffset == null || cachedNextOffset.Value != value)
            {
                NativeBridge.SetPropInt32(LookupKeys3.LookupKey108, 0, value);
                GC.KeepAlive( this );
                cachedNextOffset = value;
            }
        }
    }

    /// <summary>
    /// Parses and caches a flat list in which every 4 fields form one entry. For example, 9 fields
    /// give 2 entries and the last field is ignored. An unparsable third value becomes -1.
    /// </summary>
    internal Dictionary<string, LayerEntry> LoadEntries()
    {
        if (cachedEntries != null)
        {
            return cachedEntries;
        }
        string t = NativeBridge.GetPropString( LookupKeys3.LookupKey109, 0 );
        GC.KeepAlive( this );
        int i;
        string[] fields = Utilities.SplitUnescape( t, ManifestStrings.ResolveString(-42070574) );
        System.Collections.Generic.Dictionary<string, LayerEntry>result = new System.Collections.Generic.Dictionary<string, LayerEntry>();
        for (int j = 0; j < (fields.Length / 4); j++)
        {
            i = j * 4;
            long ticks;
            string script_id = fields[ i++ ];
            string code_page_string = fields[ i++ ];
            string lang_id = fields[ i++ ];
            string cookie_string = fields[ i++ ];
            int code_page = 0;
            // A code page that fails to parse becomes -1, and any negative value is stored as
            // null.
            if (!int.TryParse( code_page_string, out code_page ))
            {
                code_page = -1;
            }
            ticks = 0;
            if (!long.TryParse( cookie_string, out ticks ))
            {
                ticks = -1;
            }
            // Indexing, not Add, so a duplicate first field overwrites the earlier entry instead
            // of throwing.
            result[ script_id ] = new LayerEntry( code_page < 0 ? null : code_page , lang_id , ticks );
        }
        // Cached even when empty, so the native string is read only once per layer.
        cachedEntries = result;
        return cachedEntries;
    }

    /// <summary>
    /// Gets a <see cref="TextOperation"/> describing the precise
    /// layout of this text layer.
    /// </summary>
    /// <value>
    /// A <see cref="TextOperation"/> describing the precise layout of this
    /// text layer.
    /// </value>
    [Category("Settings")]
    [Description("A TextOperation describing the precise layout of this text layer.")]
    public TextOperation Operation
    {
        // Built once, bound to this layer alone with an infinite gap ratio. Cleared only by
        // ResetLayout.
        get
        {
            if (cachedOperation == null)
            {
                TextOperation operation = new TextOperation( Document );
                operation.GetDocument().AttachLayers( Page, new LayerInfo2[]{ this } );
                operation.SetGapRatio( double.PositiveInfinity );
                cachedOperation = operation;
            }
            return cachedOperation;
        }
    }

    /// <summary>
    /// Gets the TextFragments describing the precise
    /// layout of this text layer.
    /// </summary>
    /// <value>
    /// The TextFragments describing the precise layout of this
    /// text layer.
    /// </value>
    [Category("Settings")]
    [Description("The TextFragments describing the precise layout of this text layer.")]
    public IList<TextSegment> Fragments
    {
        get
        {
            if (cachedFragments == null)
            {
                TextOperation operation = Operation;
                if (operation == null)
                {
                    return null;
                }
                string text = operation.GetText();
                // Slices the whole operation text from offset 0 to its full length, and the result
                // is cached until ResetLayout.
                cachedFragments = operation.SliceRuns( 0 , text.Length );
            }
            return cachedFragments;
        }
    }

    /// <summary>
    /// Drops only the layout caches. The counts, offsets, full text and entries stay cached.
    /// </summary>
    [Category("Settings")]
    public void ResetLayout()
    {
        cachedOperation = null;
        cachedFragments = null;
    }

    /// <summary>
    /// Holds one parsed entry. Index is the parsed code page or null, Name is the third field and
    /// Length is the parsed fourth field or -1.
    /// </summary>
    internal sealed class LayerEntry
    {
        public readonly int? Index;

        public readonly string Name;

        public readonly long Length;

        private LayerEntry()
        {
        }

        internal LayerEntry(int? code_page , string lang_id , long cookie)
        {
            Index = code_page;
            Name = lang_id;
            Length = cookie;
        }
    }
}
