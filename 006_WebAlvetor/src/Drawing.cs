/*
 * Turns a stream of parsed entries into indented text, one buffer per object group, and wraps
 * native object handles with helpers for resource lookup and keyed value storage.
 * ContentStreamWriter is driven by two callbacks: OnGroupChanged picks the buffer for a group and
 * restores that group's block state, and OnEntry writes each entry. OnEntry sends positions listed
 * in ContentsByKey to WriteTagged or WriteChains, and brackets recognised operators with resolved
 * marker lines; the inherited MatchCount sets the indent depth. GraphicLayer only adds typed
 * equality over its base. IndirectObject pairs a native handle with its owning ObjectCollection
 * and keeps itself alive across each native call. It walks linked objects with an explicit stack
 * and a visited set to gather category dictionaries, reuse or name references, and read or write
 * suffixed info values.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using WebAlvetor.IG.Atoms;

internal sealed partial class ContentStreamWriter : XmlEntryReader {
    /// <summary>
    /// Maps each (row, column) of an entry to the resolvers registered for it; OnEntry looks
    /// entries up by this key before any operator handling.
    /// </summary>
    public System.Collections.Generic.Dictionary<GridPosition, System.Collections.Generic.List<CodeResolver>> ContentsByKey;
    /// <summary>
    /// Object ids seen by OnGroupChanged; an id with no entry is added as mapping to itself.
    /// </summary>
    public System.Collections.Generic.IDictionary<int, int> ObjectIdMap;
    /// <summary>
    /// One output buffer per group id; being a SortedDictionary, enumeration yields buffers in
    /// ascending id order.
    /// </summary>
    public System.Collections.Generic.IDictionary<int, System.Text.StringBuilder> Buffers = new System.Collections.Generic.SortedDictionary<int, System.Text.StringBuilder>();
    /// <summary>
    /// Rows of entries written while the flagged state was on, collected by OnEntry.
    /// </summary>
    public System.Collections.Generic.ISet<int> FlaggedIds = new System.Collections.Generic.HashSet<int>();
    /// <summary>
    /// Buffer of the current group; Append and AppendLine write here, so OnGroupChanged must have
    /// selected a group first.
    /// </summary>
    private System.Text.StringBuilder buffer;
    /// <summary>
    /// Set and cleared by two specific operators in OnEntry; saved and restored per group.
    /// </summary>
    private bool flagged;
    /// <summary>
    /// True between an opening operator and its matching closing operator, so a second opening
    /// operator is not bracketed again.
    /// </summary>
    private bool blockOpen;
    /// <summary>
    /// Per group id, the pair {flagged, blockOpen} saved when the writer leaves that group.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, bool[]> savedStates = new System.Collections.Generic.Dictionary<int, bool[]>();

    /// <summary>
    /// Fills the inherited Included and Required sets by splitting two resolved comma-separated
    /// lists; repeated items collapse because the targets are hash sets.
    /// </summary>
    public ContentStreamWriter(PageContents contents, System.Collections.Generic.HashSet<string> names) : base(contents, names) {
        var required = ManifestStrings.ResolveString(-42390312);
        var included = ManifestStrings.ResolveString(-42390230);

        Included = new System.Collections.Generic.HashSet<string>(included.Split(','));
        Required = new System.Collections.Generic.HashSet<string>(required.Split(','));
    }

    /// <summary>
    /// Switches output from one group to another; an id of 0 on either side means there is no group
    /// to leave or enter. Leaving lowers the indent by one and saves the block state. Entering gets
    /// or creates the group's buffer and raises the indent by one, so a switch from group 3 to
    /// group 5 keeps the depth unchanged.
    /// </summary>
    public override void OnGroupChanged(int previousId, int nextId) {
        if (previousId != 0) {
            MatchCount--;
            var previous = ObjectIdMap[previousId];
            // Saving here lets a group that is entered again resume with the block and flag state
            // it had when it was left.
            savedStates[previousId] = new bool[] { flagged, blockOpen };
        }
        if (nextId != 0) {
            var mapped = 0;
            // Ids seen for the first time map to themselves, so later lookups of the id always
            // succeed.
            if (!ObjectIdMap.TryGetValue(nextId, out mapped)) {
                mapped = nextId;
                ObjectIdMap[nextId] = mapped;
            }
            // With nextId 0 this branch is skipped and the previous buffer stays selected.
            Buffers.TryGetValue(nextId, out buffer);
            if (buffer == null) {
                buffer = new System.Text.StringBuilder();
                Buffers[nextId] = buffer;
                // A fresh buffer starts with no open block and the flag cleared, whatever the
                // previous group had.
                flagged = false;
                blockOpen = false;
            } else {
                bool[] state;
                // An existing buffer with no saved state keeps the flags that are currently set.
                if (savedStates.TryGetValue(nextId, out state)) {
                    flagged = state[0];
                    blockOpen = state[1];
                }
            }
            MatchCount++;
        }
    }

    /// <summary>
    /// Writes one entry to the current buffer. An entry whose (row, column) is in ContentsByKey is
    /// handled only by the resolvers and returns early. Otherwise the op decides the form: it may
    /// open or close a bracketed block, toggle the flagged state, or be wrapped in markers; any
    /// other op is written as a plain indented line.
    /// </summary>
    public override void OnEntry(Document2 document, string text, string op, int row, int column, int index) {
        GridPosition position = new GridPosition(row, column);

        System.Collections.Generic.List<CodeResolver> resolvers = null;

        if (ContentsByKey.TryGetValue(position, out resolvers)) {
            // Only a list holding exactly one ElementDescriptor takes the tagged path; a longer
            // list, or one whose single item is another resolver, goes to WriteChains.
            ElementDescriptor descriptor = resolvers.Count == 1 ? resolvers[0] as ElementDescriptor : null;
            if (descriptor != null) {
                WriteTagged(document, position, text, descriptor.Priority);
                return;
            }
            WriteChains(text, resolvers);
            return;
        }

        // One of nine opening operators, accepted only while no block is open. The opening marker
        // is written at the current depth, then the indent grows so the entry text sits one space
        // deeper.
        if ((op == ManifestStrings.ResolveString(-42046445) || op == ManifestStrings.ResolveString(-42046357) || op == ManifestStrings.ResolveString(-42046365) || op == ManifestStrings.ResolveString(-42037690) || op == ManifestStrings.ResolveString(-42041368) || op == ManifestStrings.ResolveString(-42046437) || op == ManifestStrings.ResolveString(-42046341) || op == ManifestStrings.ResolveString(-42046352) || op == ManifestStrings.ResolveString(-42046392)) && !blockOpen) {
            AppendLine(ManifestStrings.ResolveString(-42390236));
            // The indent is raised after the marker and before the text, so the marker lines up
            // with the surrounding lines while the text is nested.
            MatchCount++;
            AppendLine(text);
            blockOpen = true;
            return;
        }

        // One of ten closing operators, accepted only while a block is open; an opening op seen
        // while a block is already open falls through to the generic handling below.
        if ((op == ManifestStrings.ResolveString(-42041719) || op == ManifestStrings.ResolveString(-42055011) || op == ManifestStrings.ResolveString(-42061341) || op == ManifestStrings.ResolveString(-42061320) || op == ManifestStrings.ResolveString(-42046399) || op == ManifestStrings.ResolveString(-42070790) || op == ManifestStrings.ResolveString(-42046375) || op == ManifestStrings.ResolveString(-42046378) || op == ManifestStrings.ResolveString(-42045496) || op == ManifestStrings.ResolveString(-42046461)) && blockOpen) {
            AppendLine(text);
            // The text is written at the inner depth, then the indent drops before the closing
            // marker so it lines up with its opening marker.
            MatchCount--;
            AppendLine(ManifestStrings.ResolveString(-42060149));
            blockOpen = false;
            return;
        }

        // These three ops do not return early; after updating the flag state they are still
        // written below like any other entry.
        if (op == ManifestStrings.ResolveString(-42046223)) {
            flagged = true;
        } else if (op == ManifestStrings.ResolveString(-42046258)) {
            flagged = false;
        } else if (op == ManifestStrings.ResolveString(-42046428)) {
            if (flagged) {
                // The row, not the column or index, is what is recorded.
                FlaggedIds.Add(row);
            }
        }

        bool wrap = false;
        // Six ops are written between an opening and a closing marker line without changing the
        // indent depth.
        if (op == ManifestStrings.ResolveString(-42046454) || op == ManifestStrings.ResolveString(-42060240) || op == ManifestStrings.ResolveString(-42060173) || op == ManifestStrings.ResolveString(-42060166) || op == ManifestStrings.ResolveString(-42054799) || op == ManifestStrings.ResolveString(-42053583)) {
            wrap = true;
        }

        if (wrap) {
            AppendLine(ManifestStrings.ResolveString(-42390236));
        }

        AppendLine(text);

        if (wrap) {
            AppendLine(ManifestStrings.ResolveString(-42060149));
        }
    }

    /// <summary>
    /// Writes an entry that is shared by several resolvers; only the ChainTracker items produce
    /// output. Consecutive chains with the same Name share one named group that is closed by a
    /// marker line when the name changes or the list ends. Each chain with Priority 0 or more is
    /// wrapped in its own formatted priority line and closing marker. A partial chain rewrites the
    /// entry token by token and keeps only the strings whose level lies in the chain's range.
    /// </summary>
    private void WriteChains(string text, System.Collections.Generic.List<CodeResolver> resolvers) {
        string currentName = null;
        double total = 0.0;
        double[] widths = null;
        bool[] isString = null;

        foreach (var resolver in resolvers) {
            var chain = resolver as ChainTracker;
            if (chain != null) {
                // A change of name closes the previous group, if any, and opens the next one; a
                // null name closes without opening, and null becomes the current name.
                if (chain.Name != currentName) {
                    if (currentName != null) {
                        AppendLine(ManifestStrings.ResolveString(-42060149));
                    }
                    if (chain.Name != null) {
                        AppendLine(chain.Name);
                    }
                    currentName = chain.Name;
                }
                if (chain.IsPartial) {
                    if (chain.Priority >= 0) {
                        AppendLine(string.Format(ManifestStrings.ResolveString(-42390244), chain.Priority));
                    }
                    Append(ManifestStrings.ResolveString(-42061193));
                    var tokens = Tokenize(text);
                    // Token widths and kinds are worked out once, from the first partial chain,
                    // and reused for every later partial chain of the same entry.
                    if (widths == null) {
                        widths = new double[tokens.Count];
                        isString = new bool[tokens.Count];
                        int runIndex = 0;
                        for (int i = 0; i < tokens.Count; i++) {
                            var token = tokens[i];
                            // A token is a string when it starts with '(' or '<'; every other
                            // token came from the number scanner.
                            isString[i] = token[0] == '(' || token[0] == '<';
                            if (isString[i]) {
                                // String tokens consume head children in order, so the n-th string
                                // token pairs with the n-th head child of this chain.
                                var run = chain.GetHeadChildren()[runIndex++];
                                widths[i] = run.SumOffsets(0, run.Size.Length);
                            } else {
                                var number = 0.0;
                                Utilities.TryParseDouble(token, out number);
                                // Numbers are stored negated: the token "-120" gives a width of
                                // 120 and "30" gives -30; a token that fails to parse stays 0. The
                                // total is the sum of all widths, string and numeric.
                                widths[i] = number * -1;
                            }
                            total += widths[i];
                        }
                    } else {
                        // Later partial chains start with the total from the first pass, written
                        // as a number and followed by a separator.
                        Append(NumberAtom.FormatNumber(total));
                        Append(ManifestStrings.ResolveString(-42056028));
                    }
                    // Levels from the head depth up to head depth plus segment count minus one are
                    // kept; with a head depth of 2 and 3 segments the range is 2 to 4.
                    var first = chain.GetHeadDepth();
                    var last = first + chain.Segments.Count - 1;
                    int childIndex = 0;
                    for (int i = 0; i < tokens.Count; i++) {
                        var token = tokens[i];
                        if (isString[i]) {
                            var run = chain.GetHeadChildren()[childIndex];
                            // A string in the range is written as is; one outside it is replaced
                            // by its width negated, so a run of width 12 becomes -12.
                            if (run.Level >= first && run.Level <= last) {
                                Append(token);
                            } else {
                                Append(NumberAtom.FormatNumber(-widths[i]));
                            }
                            childIndex++;
                        } else {
                            // Numeric tokens are written back as the negation of their stored
                            // width, which returns the parsed value.
                            Append(NumberAtom.FormatNumber(-widths[i]));
                        }
                        Append(ManifestStrings.ResolveString(-42056028));
                    }
                    AppendLine(ManifestStrings.ResolveString(-42390148));
                    if (chain.Priority >= 0) {
                        AppendLine(ManifestStrings.ResolveString(-42060149));
                    }
                } else {
                    if (chain.Priority >= 0) {
                        AppendLine(string.Format(ManifestStrings.ResolveString(-42390244), chain.Priority));
                    }
                    AppendLine(text);
                    if (chain.Priority >= 0) {
                        AppendLine(ManifestStrings.ResolveString(-42060149));
                    }
                }
            }
        }
        // Closes the named group left open by the last chain.
        if (currentName != null) {
            AppendLine(ManifestStrings.ResolveString(-42060149));
        }
    }

    /// <summary>
    /// Strips the first character and the last two from the text, trims it, and looks the result up
    /// as an atom on the current page at the given index; the text must be at least 3 characters
    /// long or Substring throws. Returns the first item of the match, or null when nothing is
    /// found.
    /// </summary>
    private IndirectObject FindResource(Document2 document, string text, int index) {
        var name = text.Substring(1, text.Length - 3).Trim();
        var found = Source.FindAtom(document.CurrentPage, index, ManifestStrings.ResolveString(-42064151), name);
        if (found == null) {
            return null;
        }
        return found.Item1;
    }

    /// <summary>
    /// Writes the entry between a priority line formatted with the descriptor's Priority and a
    /// closing marker; the document and position arguments are not used.
    /// </summary>
    private void WriteTagged(Document2 document, GridPosition position, string text, int priority) {
        AppendLine(string.Format(ManifestStrings.ResolveString(-42390197), priority));
        AppendLine(text);
        AppendLine(ManifestStrings.ResolveString(-42060149));
    }

    private void Append(string text) {
        buffer.Append(text);
    }

    /// <summary>
    /// Indents by one space per MatchCount level before the text; at depth 2 the text "q" becomes "
    /// q". Append writes without an indent or a line break.
    /// </summary>
    private void AppendLine(string text) {
        for (int i = 0; i < MatchCount; i++) {
            buffer.Append(' ');
        }
        buffer.AppendLine(text);
    }

    /// <summary>
    /// Splits an entry into string, hex and number tokens and skips every other character. For
    /// "(ab) -120 &lt;0F&gt; x" the result is "(ab)", "-120", "&lt;0F&gt;". An end before the start
    /// stops the scan, so the tokens after an unterminated string or hex token are dropped.
    /// </summary>
    private static System.Collections.Generic.List<string> Tokenize(string text) {
        var tokens = new System.Collections.Generic.List<string>();
        for (int start = 0; start < text.Length; start++) {
            int end = -1;
            if (text[start] == '(') {
                end = FindStringEnd(start, text);
                if (end < start) {
                    break;
                }
            } else if (text[start] == '<') {
                end = FindHexEnd(start, text);
                if (end < start) {
                    break;
                }
            } else if (text[start] >= '0' && text[start] <= '9' || text[start] == '.' || text[start] == '-') {
                end = FindNumberEnd(start, text);
                if (end < start) {
                    break;
                }
            }
            // The loop's own increment then steps past the token's last character.
            if (end >= 0 && end >= start) {
                tokens.Add(text.Substring(start, (end - start) + 1));
                start = end;
            }
        }
        return tokens;
    }

    /// <summary>
    /// Returns the index of the ')' that balances the '(' at start, counting nested pairs: for
    /// "(a(b)c)" it returns 6. Returns 0 when the string is not closed.
    /// </summary>
    private static int FindStringEnd(int start, string text) {
        var position = start + 1;
        var depth = 1;
        for (; position < text.Length; position++) {
            switch (text[position]) {
            // A backslash skips the next character, so an escaped parenthesis does not change the
            // depth.
            case '\\':
                position++;
                break;
            case '(':
                depth++;
                break;
            case ')':
                depth--;
                if (depth == 0) {
                    return position;
                }
                break;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the index of the first '&gt;' after start, or 0 when none follows.
    /// </summary>
    private static int FindHexEnd(int start, string text) {
        for (var position = start + 1; position < text.Length; position++) {
            if (text[position] == '>') {
                return position;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the index of the last character of a number that begins at start, so "-12.5 Tc" from
    /// 0 gives 4. After the first character only digits and '.' continue the number, so a second
    /// '-' ends it.
    /// </summary>
    private static int FindNumberEnd(int start, string text) {
        int position = start + 1;
        for (; position < text.Length; position++) {
            if ((text[position] < '0' || text[position] > '9') && text[position] != '.') {
                break;
            }
        }
        return position - 1;
    }
}


/// <summary>
/// Layer object built over a native handle and an ObjectCollection; it adds only typed equality to
/// LayerInfo2.
/// </summary>
[CategoryAttribute("Component")]
internal sealed class GraphicLayer : LayerInfo2, System.IEquatable<GraphicLayer> {
    internal GraphicLayer(NativeThingHandle handle, ObjectCollection soup) : base(handle, soup) {
    }

    /// <summary>
    /// Delegates to the base class equality.
    /// </summary>
    [CategoryAttribute("Settings"), DescriptionAttribute("Test whether the two GraphicLayers are the same.")]
    public bool Equals(GraphicLayer other) {
        return base.Equals(other);
    }
}

[CategoryAttribute("Component")]
partial class IndirectObject : System.ICloneable, System.IDisposable, System.IEquatable<IndirectObject> {
    /// <summary>
    /// Handle is the native object that every member works through, and Soup is the owning
    /// collection, null for a detached object. Members that depend on Soup return null when it is
    /// missing, or throw in AttachObject.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal NativeThingHandle Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ObjectCollection Soup;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ObjectKind2 Kind;

    /// <summary>
    /// GC.KeepAlive after each native access keeps the wrapper and its finalizer from running while
    /// the native call is still in progress; the same pattern appears in most members below.
    /// </summary>
    internal IndirectObject(NativeThingHandle handle, ObjectCollection soup) {
        Handle = handle;
        Soup = soup;
        GC.KeepAlive(this);
    }
    internal IndirectObject(string text) : this(text, null) {
    }
    /// <summary>
    /// Builds a native handle from text; the two-argument form lets a caller attach a collection at
    /// construction.
    /// </summary>
    internal IndirectObject(string text, ObjectCollection soup) {
        Handle = NativeThingHandle.Create(text);
        Soup = soup;
        GC.KeepAlive(this);
    }

    #region Constructors -

    [CategoryAttribute("Settings"), DescriptionAttribute("IndirectObject constructor.")]
    public IndirectObject() {
        Handle = NativeThingHandle.Create(null);
        Soup = null;
        GC.KeepAlive(this);
    }

    #endregion Constructors
    #region Factory Methods -

    [CategoryAttribute("Settings")]
    public static IndirectObject Create(string text) {
        return ObjectFactory.CreateObject(NativeThingHandle.Create(text), null);
    }

    [CategoryAttribute("Settings")]
    public static IndirectObject Create(string text, ObjectCollection soup) {
        var created = Create(text);
        soup.AddObject(created);
        return created;
    }

    #endregion Factory Methods

    [CategoryAttribute("Settings"), DescriptionAttribute("IndirectObject destructor.")]
    ~IndirectObject() {
        Dispose(false);
    }

    [CategoryAttribute("Settings"), DescriptionAttribute("Whether the two IndirectObjects are the same.")]
    public override bool Equals(object obj) {
        if (obj == null || GetType() != obj.GetType()) {
            return false;
        }
        var other = (IndirectObject)obj;
        var same = NativeThingHandle.AreEqual(Handle, other.Handle);
        GC.KeepAlive(this);GC.KeepAlive(other);
        return same;
    }

    [CategoryAttribute("Settings"), DescriptionAttribute("Test whether the two IndirectObjects are the same.")]
    public bool Equals(IndirectObject other) {
        if (other == null) {
            return false;
        }
        var same = NativeThingHandle.AreEqual(Handle, other.Handle);
        GC.KeepAlive(this);GC.KeepAlive(other);
        return same;
    }

    [CategoryAttribute("Settings")]
    public IndirectObject CloneObject() {
        var clone = ObjectFactory.CreateDetached(Handle);
        GC.KeepAlive(this);
        return clone;
    }

    [CategoryAttribute("Settings")]
    public IndirectObject Copy() {
        var copy = ObjectFactory.TryCreate(Handle, Soup);
        GC.KeepAlive(this);
        return copy;
    }

    [CategoryAttribute("Settings"), DescriptionAttribute("Dispose of the IndirectObject.")]
    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    [CategoryAttribute("Settings")]
    protected virtual void Dispose(bool disposing) {
        if (!Handle.IsSatisfied()) {
            Handle.Commit();
            Handle = default(NativeThingHandle);
        }
        GC.KeepAlive(this);
    }

    #region Operators -

    /// <summary>
    /// Null-aware equality: two nulls are the same, one null is not, and otherwise the native
    /// handles are compared.
    /// </summary>
    internal static bool AreSame(IndirectObject first, IndirectObject second) {
        bool same = first == null ? second == null : second != null && NativeThingHandle.AreEqual(first.Handle, second.Handle);
        GC.KeepAlive(first); GC.KeepAlive(second);
        return same;
    }

    #endregion Operators
    #region IndirectObject Properties -

    [CategoryAttribute("Settings"), DescriptionAttribute("The ID of the PDF object.")]
    public int ObjectId {
        get;
    }

    [CategoryAttribute("Settings"), DescriptionAttribute("The Generation of the PDF object.")]
    public int Generation {
        get;
    }

    [CategoryAttribute("Settings"), DescriptionAttribute("The revision of the document in which this object is stored. One is the oldest update and larger values are more recent. A value of zero indicates that the object was not read from stream.")]
    public int Revision {
        get;
    }

    [CategoryAttribute("Settings"), DescriptionAttribute("The minimum version of the PDF specification required to support this object.")]
    public int MinPdfVersion {
        get { return Handle.GetVersion(); }
        set {
            Handle.SetVersion(value);
            GC.KeepAlive(this);
        }
    }

    [CategoryAttribute("Settings"), DescriptionAttribute("The minimum extension level of Adobe Supplement to the PDF specification required to support this object.")]
    public int[] AdobeExtensionLevel {
        get {
            var baseVersion = 0;
            var level = 0;
            if (!Handle.TryGetExtLevel(ref baseVersion, ref level)) {
                return null;
            }

            GC.KeepAlive(this);

            return new int[] { baseVersion, level };
        }

        // Null clears the level by storing (0, int.MinValue). An array is applied only if it has
        // two or more items, a base above 0 and a level of 0 or more: {3, 1} is stored, while {0,
        // 1} or {3} are ignored without an error.
        set {
            if (value == null) {
                Handle.SetExtLevel(0, int.MinValue);
            } else if (value.Length >= 2 && value[0] > 0 && value[1] >= 0) {
                Handle.SetExtLevel(value[0], value[1]);
            }
            GC.KeepAlive(this);
        }
    }

    [CategoryAttribute("Settings"), DescriptionAttribute("Whether the IndirectObject is currently alive.")]
    public bool IsAlive {
        get;
    }

    [CategoryAttribute("Settings"), DescriptionAttribute("The atom contained by the IndirectObject.")]
    public Atom Content {
        get {
            return GetContent();
        }
        set {
            if (!Equals(value)) {
                value = value.EnsureOwned();
                Handle.SetAtom(value.Handle);
                GC.KeepAlive(this);GC.KeepAlive(value);
            }
        }
    }

    #endregion IndirectObject Properties

    System.Object ICloneable.Clone() {
        return CloneObject();
    }

    [CategoryAttribute("Settings")]
    public Atom ResolveAtom(Atom atom) {
        if (Soup == null) {
            return atom is ReferenceAtom2 ? null : atom;
        }
        return Soup.ResolveAtomValue(atom);
    }

    [CategoryAttribute("Settings")]
    public ReferenceAtom2 GetReference(Atom atom) {
        if (Soup == null) {
            return null;
        }
        return Soup.ResolveAtom(atom);
    }

    [CategoryAttribute("Settings")]
    public IndirectObject ResolveObject(Atom atom) {
        if (Soup == null) {
            return null;
        }

        return Soup.FindObject(atom);
    }

    #region Parent Properties -
    #region Doc -

    [CategoryAttribute("Settings"), DescriptionAttribute("The Doc containing this IndirectObject.")]
    public Document2 Document {
        get {
            if (Soup == null) {
                return null;
            }
            return Soup.GetRootHandle();
        }
    }

    [CategoryAttribute("Settings"), DescriptionAttribute("The ObjectSoup containing this IndirectObject.")]
    public ObjectCollection ObjectSoup {
        get {
            return Soup;
        }
    }
    #endregion Doc

    #endregion Parent Properties
    #region Internal Methods -

    /// <summary>
    /// Returns the stream data from the handle; raw selects the form of data requested.
    /// </summary>
    internal NativeBuffer GetData(bool raw) {
        NativeBuffer data = Handle.GetData(raw);
        GC.KeepAlive(this);
        return data;
    }

    /// <summary>
    /// Clears the cached raw stream data on the handle.
    /// </summary>
    internal void Reload() {
        Handle.ClearStreamRawData();
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Looks each id up in the collection; the result has one slot per id in the same order, and
    /// ids that are missing or of another type leave null.
    /// </summary>
    internal static ObjT[] ResolveAll<ObjT>(int[] ids, ObjectCollection soup) where ObjT : IndirectObject {
        ObjT[] result = new ObjT[ids.Length];
        for (int i = 0; i < ids.Length; i++) {
            IndirectObject found = soup[ids[i]];
            result[i] = found as ObjT;
        }
        return result;
    }

    /// <summary>
    /// Step of the walk in CollectEntries: objectNumber is the object to visit next and the return
    /// value replaces it. A null value, id 0, or an id already in visited leaves it unchanged.
    /// Otherwise the pending id is pushed, creating the stack on first use, and the new id is
    /// returned. With pending 5 and a new object 7, 5 is pushed and 7 returned.
    /// </summary>
    private static int PushVisited(ref System.Collections.Generic.Stack<int> stack, int objectNumber, IndirectObject value, System.Collections.Generic.ISet<int> visited) {
        int newObjectNumber = value == null ? 0 : value.ObjectId;
        if (newObjectNumber == 0 || !visited.Add(newObjectNumber)) {
            return objectNumber;
        }
        if (objectNumber != 0) {
            if (stack == null) {
                stack = new System.Collections.Generic.Stack<int>();
            }
            stack.Push(objectNumber);
        }
        return newObjectNumber;
    }

    /// <summary>
    /// Reads or creates the dictionary under a fixed key in the source content, then the
    /// sub-dictionary named by type inside it. It then sets name there to a reference to
    /// destination, replacing any previous entry of that name.
    /// </summary>
    internal static void SetNamedReference(IndirectObject source, string type, string name, IndirectObject destination) {
        DictAtom resources = source.ResolveAtom(Atom.GetChild(source.Content, ManifestStrings.ResolveString(-42045604))) as DictAtom;
        if (resources == null) {
            resources = new DictAtom();
            Atom.SetChild(source.Content, ManifestStrings.ResolveString(-42045604), resources);
        }
        DictAtom category = source.ResolveAtom(Atom.GetChild(resources, type)) as DictAtom;
        if (category == null) {
            category = new DictAtom();
            Atom.SetChild(resources, type, category);
        }
        Atom.SetChild(category, name, new ReferenceAtom2(destination));
    }

    /// <summary>
    /// Reads the same two nested dictionaries as SetNamedReference without creating them, and
    /// removes name from the inner one.
    /// </summary>
    internal static void RemoveNamedReference(IndirectObject source, string type, string name) {
        DictAtom resources = source.ResolveAtom(Atom.GetChild(source.Content, ManifestStrings.ResolveString(-42045604))) as DictAtom;
        DictAtom category = source.ResolveAtom(Atom.GetChild(resources, type)) as DictAtom;
        Atom.RemoveChild(category, name);
    }

    /// <summary>
    /// Resolves the atom found by AtomResolver for the page, type and name to an object of the
    /// source's collection; the three-argument overload passes no page.
    /// </summary>
    internal static IndirectObject Lookup(IndirectObject source, PageRef page, string type, string name) {
        return source.ResolveObject(AtomResolver.ResolveAtom(source, page, type, name));
    }

    internal static IndirectObject Lookup(IndirectObject source, string type, string name) {
        return Lookup(source, null, type, name);
    }

    /// <summary>
    /// Runs the walk below and then flattens every dictionary it found. Each value goes into atoms
    /// when given. A name goes into dictionary only when it is not already there, so the first
    /// dictionary in walk order wins: the starting object is visited first, so its entry for a name
    /// beats one found on a linked object.
    /// </summary>
    internal void CollectEntries(int objectNumber, string key, bool includeAnnotations, bool includeFonts, bool includeXObjects, bool includeParent, System.Collections.Generic.ISet<int> visited, System.Collections.Generic.ISet<Atom> atoms, System.Collections.Generic.IDictionary<string, Atom> dictionary) {
        var result = new System.Collections.Generic.List<DictAtom>();
        CollectEntries(objectNumber, key, includeAnnotations, includeFonts, includeXObjects, includeParent, visited, result);
        foreach (var node in result) {
            using (var enumerator = node.GetPairEnumerator()) {
                while (enumerator.MoveNext()) {
                    var pair = enumerator.Current;
                    var name = pair.Key;
                    var value = pair.Value;
                    if (atoms != null) {
                        atoms.Add(value);
                    }

                    if (dictionary != null) {
                        if (!dictionary.ContainsKey(name)) {
                            dictionary[name] = value;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Iterative walk over linked objects starting at objectNumber, collecting the sub-dictionary
    /// under key inside each object's resources dictionary. The include flags choose which links
    /// are followed. Every id is added to visited before it is processed, so cycles and shared
    /// objects are visited only once. A start id of 0, or one already visited, returns with nothing
    /// added.
    /// </summary>
    internal void CollectEntries(int objectNumber, string key, bool includeAnnotations, bool includeFonts, bool includeXObjects, bool includeParent, System.Collections.Generic.ISet<int> visited, System.Collections.Generic.IList<DictAtom> foundNodes) {
        if (objectNumber == 0 || !visited.Add(objectNumber)) {
            return;
        }
        System.Collections.Generic.Stack<int> stack = null;
        do {
            // The loop only repeats with an empty slot when the stack has items, so Pop cannot run
            // on an empty or null stack here.
            if (objectNumber == 0) {
                objectNumber = stack.Pop();
            }
            IndirectObject current = Soup[objectNumber];
            // An id not present in the collection is skipped and the next pending id is taken.
            if (current == null) {
                objectNumber = 0;
                continue;
            }
            var resources = current.ResolveAtom(Atom.GetChild(current.Content, ManifestStrings.ResolveString(-42045604))) as DictAtom;
            var resourcesCat = current.ResolveAtom(Atom.GetChild(resources, key)) as DictAtom;
            if (resourcesCat != null) {
                foundNodes.Add(resourcesCat);
            }
            // The slot is cleared so that the links found below decide what is visited next; if
            // none is found, the stack supplies the next id.
            objectNumber = 0;
            if (includeParent) {
                var parent = current.ResolveObject(Atom.GetChild(current.Content, ManifestStrings.ResolveString(-42010631)));
                objectNumber = PushVisited(ref stack, objectNumber, parent, visited);
            }
            // Follows each object listed in an array of the content: inside each child, every
            // value of one of its dictionaries is followed directly when it resolves to an object,
            // or through one more dictionary level when it does not.
            if (includeAnnotations) {
                var array = current.ResolveAtom(Atom.GetChild(current.Content, ManifestStrings.ResolveString(-42024203))) as ArrayAtom;
                if (array != null) {
                    int count = array.Count;
                    for (int i = 0; i < count; i++) {
                        var child = current.ResolveObject(array[i]);
                        if (child != null) {
                            var appearance = current.ResolveAtom(Atom.GetChild(child.Content, ManifestStrings.ResolveString(-42070976))) as DictAtom;
                            if (appearance != null) {
                                using (var items = appearance.GetPairEnumerator()) {
                                    while (items.MoveNext()) {
                                        var item = items.Current;
                                        var grandChild = current.ResolveObject(item.Value);
                                        if (grandChild != null) {
                                            objectNumber = PushVisited(ref stack, objectNumber, grandChild, visited);
                                        } else {
                                            var subCat = current.ResolveAtom(item.Value) as DictAtom;
                                            if (subCat != null) {
                                                using (var subItems = subCat.GetPairEnumerator()) {
                                                    while (subItems.MoveNext()) {
                                                        var subItem = subItems.Current;
                                                        grandChild = current.ResolveObject(subItem.Value);
                                                        objectNumber = PushVisited(ref stack, objectNumber, grandChild, visited);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The links followed below are read from the same resources dictionary that supplied
            // the collected entry, one for each of two category keys.
            if (includeXObjects) {
                var xObjects = current.ResolveAtom(Atom.GetChild(resources, ManifestStrings.ResolveString(-42067327))) as DictAtom;
                if (xObjects != null) {
                    using (var items = xObjects.GetPairEnumerator()) {
                        while (items.MoveNext()) {
                            var item = items.Current;
                            var xObject = current.ResolveObject(item.Value);
                            objectNumber = PushVisited(ref stack, objectNumber, xObject, visited);
                        }
                    }
                }
            }

            if (includeFonts) {
                var fonts = current.ResolveAtom(Atom.GetChild(resources, ManifestStrings.ResolveString(-42064151))) as DictAtom;
                if (fonts != null) {
                    using (var items = fonts.GetPairEnumerator()) {
                        while (items.MoveNext()) {
                            var item = items.Current;
                            var font = current.ResolveObject(item.Value);
                            objectNumber = PushVisited(ref stack, objectNumber, font, visited);
                        }
                    }
                }
            }
        } while (objectNumber != 0 || stack != null && stack.Count > 0);
    }

    /// <summary>
    /// Returns the name under which target is already referenced in the owner's category
    /// dictionary, matched on object number and generation. If no such name exists, it reserves a
    /// new name in the document info and returns it. Only the owner itself is searched, since every
    /// include flag is false. The info lookups use this object's Document rather than the owner's.
    /// </summary>
    internal string FindOrCreateKey(IndirectObject owner, IndirectObject target, string type, string category, string baseName) {
        var visited = new System.Collections.Generic.SortedSet<int>();
        var dictionary = new System.Collections.Generic.Dictionary<string, Atom>();
        CollectEntries(owner.ObjectId, category, false, false, false, false, visited, null, dictionary);

        foreach (var item in dictionary) {
            if (item.Value is ReferenceAtom2 xref && xref.ObjectNumber == target.ObjectId && xref.GenerationNumber == target.Generation) {
                return item.Key;
            }
        }

        // Tries baseName, then baseName1, baseName2 and so on inside a prefixed, suffixed info
        // key, until the info read for the owner comes back empty. If the keys for "Im" and "Im1"
        // are taken, the target id is stored under the key for "Im2" and "Im2" is returned.
        var suffix = 0;
        var prefix = type + ManifestStrings.ResolveString(-42373258) + category + ManifestStrings.ResolveString(-42373258) + baseName;
        string name;
        while (true) {
            name = prefix + (suffix == 0 ? string.Empty : suffix.ToString()) + ManifestStrings.ResolveString(-42071614);
            var existing = Document.GetInfo(owner.ObjectId, name);
            if (existing.Length == 0) {
                break;
            }
            suffix++;
        }
        Document.SetInfo(owner.ObjectId, name, target.ObjectId);
        // The returned name omits the type and category prefix and the trailing suffix used in the
        // info key.
        return baseName + (suffix == 0 ? string.Empty : suffix.ToString());
    }

    /// <summary>
    /// Makes sure the object's content holds its own resources dictionary and returns it; content
    /// that is not a DictAtom makes the cast throw. A missing entry, or one that does not resolve
    /// to a dictionary, is replaced by a new empty dictionary that is returned at once. Otherwise
    /// each of eight category entries held as a reference is replaced by a duplicate of the
    /// dictionary it points to.
    /// </summary>
    internal static DictAtom GetOrCreateDictionary(IndirectObject obj) {
        var content = (DictAtom)obj.Content;
        var resources = GetOwnedDictionary(obj, content, ManifestStrings.ResolveString(-42045604));
        if (resources == null) {
            return (DictAtom)Atom.SetChild(content, ManifestStrings.ResolveString(-42045604), new DictAtom());
        }
        System.Collections.Generic.IEnumerable<string> categories = new string[] { ManifestStrings.ResolveString(-42021927), ManifestStrings.ResolveString(-42065587), ManifestStrings.ResolveString(-42067327), ManifestStrings.ResolveString(-42064112), ManifestStrings.ResolveString(-42064151), ManifestStrings.ResolveString(-42072043), ManifestStrings.ResolveString(-42064256), ManifestStrings.ResolveString(-42030458) };
        foreach (var category in categories) {
            GetOwnedDictionary(obj, resources, category);
        }

        return resources;
    }

    /// <summary>
    /// Returns the dictionary under key, or null when dict is null or the entry is not a
    /// dictionary. A reference entry is resolved, and the entry is then overwritten with Duplicate
    /// of the resolved dictionary, which is returned; a reference that does not resolve to a
    /// dictionary is left untouched.
    /// </summary>
    static DictAtom GetOwnedDictionary(IndirectObject obj, DictAtom dict, string key) {
        if (dict == null) {
            return null;
        }
        var resources = Atom.GetChild(dict, key);
        if (resources is ReferenceAtom2) {
            var myResources = obj.ResolveAtom(resources) as DictAtom;
            if (myResources == null) {
                return null;
            }
            return Atom.SetChild(dict, key, myResources.Duplicate()) as DictAtom;
        } else {
            return resources as DictAtom;
        }
    }

    /// <summary>
    /// Puts obj into this object's collection: a detached obj is added, one already in the same
    /// collection is left alone, and one in another collection throws. It also throws when this
    /// object has no collection. Null passes through, and the argument is returned either way.
    /// </summary>
    internal IndirectObject AttachObject(IndirectObject obj) {
        if (obj != null) {
            if (Soup == null) {
                throw new System.InvalidOperationException(ManifestStrings.ResolveString(-42373297));
            } else if (obj.Soup == null) {
                Soup.AddObject(obj);
            } else if (!ReferenceEquals(obj.Soup, Soup)) {
                throw new System.InvalidOperationException(ManifestStrings.ResolveString(-42373195));
            }
        }
        return obj;
    }

    /// <summary>
    /// Reads an object id stored as text under name plus a suffix and returns that object from the
    /// collection; text that does not parse gives null.
    /// </summary>
    internal IndirectObject GetObject(string name) {
        var id = 0;

        if (Utilities.TryParseInt(GetValue(name + ManifestStrings.ResolveString(-42071614)), out id)) {
            return Soup[id];
        }

        return null;
    }

    /// <summary>
    /// Every setter in this group clears with the same suffix and an empty string, while a value is
    /// written under a suffix chosen for its type.
    /// </summary>
    internal void SetObject(string name, IndirectObject obj) {
        if (obj == null) {
            SetValue(name + ManifestStrings.ResolveString(-42071558), string.Empty);
        } else {
            AttachObject(obj);
            SetValue(name + ManifestStrings.ResolveString(-42071614), obj.ObjectId.ToString());
        }
    }

    /// <summary>
    /// The stored text goes through NullIfMarker, so a marker value reads back as null.
    /// </summary>
    internal string GetText(string name) {
        return ImageGlueHelpers2.NullIfMarker(GetValue(name + ManifestStrings.ResolveString(-42373171)));
    }

    internal void SetText(string name, string value) {
        if (value == null) {
            SetValue(name + ManifestStrings.ResolveString(-42071558), string.Empty);
        } else {
            SetValue(name + ManifestStrings.ResolveString(-42373156), value);
        }
    }

    /// <summary>
    /// Empty and missing values both read back as null.
    /// </summary>
    internal string GetOptionalString(string name) {
        var value = GetValue(name + ManifestStrings.ResolveString(-42374098));

        if (string.IsNullOrEmpty(value)) {
            return null;
        }

        return value;
    }

    internal void SetOptionalString(string name, string value) {
        if (value == null) {
            SetValue(name + ManifestStrings.ResolveString(-42071558), string.Empty);
        } else {
            SetValue(name + ManifestStrings.ResolveString(-42374085), value);
        }
    }

    /// <summary>
    /// Null when the stored text does not parse as an integer.
    /// </summary>
    internal int? GetOptionalInt(string name) {
        var value = 0;

        if (Utilities.TryParseInt(GetValue(name + ManifestStrings.ResolveString(-42374089)), out value)) {
            return value;
        }

        return null;
    }

    internal void SetOptionalInt(string name, int? value) {
        if (value == null) {
            SetValue(name + ManifestStrings.ResolveString(-42071558), string.Empty);
        } else {
            SetValue(name + ManifestStrings.ResolveString(-42374141), value.Value.ToString());
        }
    }

    /// <summary>
    /// Parses non-strictly; a result of DateTime.MinValue is treated as a failed parse and gives
    /// null, like empty text.
    /// </summary>
    internal System.DateTime? GetOptionalDate(string name) {
        var text = GetValue(name + ManifestStrings.ResolveString(-42374228));

        if (string.IsNullOrEmpty(text)) {
            return null;
        }

        DateTime date = Utilities.ParsePdfDate(text, false);

        if (date == DateTime.MinValue) {
            return null;
        }

        return date;
    }

    internal void SetOptionalDate(string name, System.DateTime? value) {
        if (value == null) {
            SetValue(name + ManifestStrings.ResolveString(-42071558), string.Empty);
        } else {
            SetValue(name + ManifestStrings.ResolveString(-42374228), Utilities.FormatDateWithOffset(value.Value));
        }
    }

    /// <summary>
    /// Only an exact ordinal match to one of two resolved strings gives true or false; any other
    /// text gives null.
    /// </summary>
    internal System.Nullable<bool> GetOptionalBool(string name) {
        var text = GetValue(name + ManifestStrings.ResolveString(-42208626));

        if (text.Equals(ManifestStrings.ResolveString(-42045803), StringComparison.Ordinal)) {
            return true;
        }
        if (text.Equals(ManifestStrings.ResolveString(-42045799), StringComparison.Ordinal)) {
            return false;
        }

        return null;
    }

    internal void SetOptionalBool(string name, System.Nullable<bool> value) {
        if (value == null) {
            SetValue(name + ManifestStrings.ResolveString(-42071558), string.Empty);
        } else {
            // The bool is stored under name plus the same suffix that the getter reads.
            SetValue(name + ManifestStrings.ResolveString(-42208626), value.Value ? ManifestStrings.ResolveString(-42045803) : ManifestStrings.ResolveString(-42045799));
        }
    }

    /// <summary>
    /// Returns whatever TryParseInt leaves in its out argument; the success flag is discarded.
    /// </summary>
    internal int GetInt(string name) {
        var value = 0;

        Utilities.TryParseInt(GetValue(name), out value);

        return value;
    }

    /// <summary>
    /// Same as GetInt for a long value.
    /// </summary>
    internal long GetLong(string name) {
        var value = 0L;

        Utilities.TryParseLong(GetValue(name), out value);

        return value;
    }

    internal System.DateTime GetDate(string name) {
        return GetDate(name, false);
    }

    /// <summary>
    /// The one-argument overload uses non-strict parsing.
    /// </summary>
    internal System.DateTime GetDate(string name, bool strict) {
        return Utilities.ParsePdfDate(GetValue(name), strict);
    }

    /// <summary>
    /// Every setter funnels through here: the value is written to the handle's info under the given
    /// name.
    /// </summary>
    internal void SetValue(string name, string value) {
        Handle.SetInfo(name, value);
        GC.KeepAlive(this);
    }

    internal void SetInt(string name, int value) {
        SetValue(name, value.ToString());
    }

    internal void SetDate(string name, System.DateTime value) {
        SetValue(name, Utilities.FormatDateWithOffset(value));
    }

    #endregion Internal Methods
}
