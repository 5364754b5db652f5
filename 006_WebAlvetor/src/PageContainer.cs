/*
 * Represents a dictionary-backed page container with nine cached child elements, a name-valued
 * title and six nullable integer properties, and walks them for a ContentVisitor. GetKeyKind
 * classifies its keys and CollectKeys adds two of them to the base list. Accept sends
 * BeginElement, the base content, then each key in a fixed order, with EndElement sent from a
 * finally block. The typed getters and setters go through base value helpers keyed by resolved
 * strings, and ResetElements drops the cached children.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class PageContainer : Element {
    /// <summary>
    /// Cached child elements for the container's keys; each is set back to null by ResetElements,
    /// and Entries and Items also carry the visitor while Accept iterates them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<CompositeElement5> Entries;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element Content;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected SequenceElement2 Header;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected SequenceElement2 Footer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AttributeElement Border;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> Items;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement15 Shading;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ChildGroupElement2 TextStyle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element Caption;

    public PageContainer() {
    }

    /// <summary>
    /// Throws ArgumentException when Initialize fails, which includes an atom that is not a dictionary.
    /// </summary>
    public PageContainer(Atom atom, IndirectObject source) : this() {
        if (!Initialize(atom, source)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    /// <summary>
    /// Success here depends on the single-argument Initialize overload; when it returns false an
    /// ArgumentException is raised with its own message.
    /// </summary>
    public PageContainer(IndirectObject source) : this() {
        if (!Initialize(source)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public PageContainer(Element parent, CreateMode mode = CreateMode.Default) : this() {
        // Owned and Borrowed set atom ownership explicitly, Default leaves it unchanged; the
        // parent's document is attached, so parent must be non-null.
        if (mode == CreateMode.Owned) {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Borrowed) {
            SetOwnsAtom(false);
        }
        AttachDocument(parent.GetDocument());
    }

    public sealed override bool Initialize(Atom atom, IndirectObject source) {
        // Only a DictAtom passes, even when the base accepts the atom.
        return base.Initialize(atom, source) && GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> keys) {
        base.CollectKeys(keys);
        // Appends the title key and the items key after the base keys, so they follow whatever the
        // base lists.
        keys.AddRange(new[] {ManifestStrings.ResolveString(-42055035), ManifestStrings.ResolveString(-42024090)});
    }

    public override ElementFlags GetKeyKind(string key) {
        // Returns the base kind when non-zero. Otherwise it dispatches on key length and then on
        // one character, so each key needs at most one string comparison; a null or unmatched key
        // gives 0. Example: a two-character key whose second character is F is compared with one
        // resolved string only and, if equal, is a Reference.
        var kind = base.GetKeyKind(key);
        if (kind != 0) {
            return kind;
        }

        if (key != null) {
            switch (key.Length) {
                case 4:
                    switch (key[0]) {
                        case 'C':
                            if (key == ManifestStrings.ResolveString(-42024117)) {
                                kind = ElementFlags.Direct;
                            }

                            break;
                        case 'K':
                            if (key == ManifestStrings.ResolveString(-42021727)) {
                                kind = ElementFlags.Direct;
                            }

                            break;
                        case 'S':
                            if (key == ManifestStrings.ResolveString(-42024068)) {
                                kind = ElementFlags.Direct;
                            }

                            break;
                    }

                    break;
                case 1:
                    // One-character keys A, F, T and V are Direct by their character alone, with
                    // no string comparison.
                    switch (key[0]) {
                        case 'A':
                            kind = ElementFlags.Direct;
                            break;
                        case 'F':
                            kind = ElementFlags.Direct;
                            break;
                        case 'T':
                            kind = ElementFlags.Direct;
                            break;
                        case 'V':
                            kind = ElementFlags.Direct;
                            break;
                    }

                    break;
                case 2:
                    // Two-character keys branch on the second character rather than the first.
                    switch (key[1]) {
                        case 'A':
                            if (key == ManifestStrings.ResolveString(-42073682)) {
                                kind = ElementFlags.Direct;
                            }

                            break;
                        case 'F':
                            if (key == ManifestStrings.ResolveString(-42070669)) {
                                // Most keys here are Direct; this one is a Reference, and the key
                                // under V below is a TextString.
                                kind = ElementFlags.Reference;
                            }

                            break;
                        case 'P':
                            if (key == ManifestStrings.ResolveString(-42070976)) {
                                kind = ElementFlags.Direct;
                            }

                            break;
                        case 'V':
                            if (key == ManifestStrings.ResolveString(-42024122)) {
                                kind = ElementFlags.TextString;
                            }

                            break;
                        case 'f':
                            if (key == ManifestStrings.ResolveString(-42073031)) {
                                kind = ElementFlags.Direct;
                            }

                            break;
                    }

                    break;
                case 5:
                    switch (key[0]) {
                        case 'A':
                            if (key == ManifestStrings.ResolveString(-42024025)) {
                                // This five-character key is the only Reference among the
                                // five-character keys.
                                kind = ElementFlags.Reference;
                            }

                            break;
                        case 'C':
                            if (key == ManifestStrings.ResolveString(-42024021)) {
                                kind = ElementFlags.Direct;
                            }

                            break;
                        case 'S':
                            if (key == ManifestStrings.ResolveString(-42024097)) {
                                kind = ElementFlags.Direct;
                            }

                            break;
                    }

                    break;
                case 3:
                    // This three-character key is the same one CollectKeys adds and Accept uses
                    // for Items.
                    if (key == ManifestStrings.ResolveString(-42024090)) {
                        kind = ElementFlags.Direct;
                    }

                    break;
            }
        }

        return kind;
    }

    public override void Accept(ContentVisitor visitor) {
        try {
            // Returning here still runs finally, so EndElement is sent even for a declined
            // element.
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42021727));
            {
                var entries = GetEntries();
                if (entries != null) {
                    // The count is read once before iterating; the visitor is placed on Entries
                    // for the loop and cleared in finally even if an entry throws, and null
                    // entries are skipped.
                    var count = entries.Count;
                    try {
                        Entries.SetVisitor(GetVisitor());
                        for (var i = 0; i < count; i++) {
                            var entry = entries[i];
                            entry?.Accept(visitor);
                        }
                    }
                    finally {
                        Entries.SetVisitor(null);
                    }
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42055035));
            // When no title is stored, BeginBlock is called under the title key; a present title
            // leads to no call here.
            if (GetTitle() == null) {
                visitor.BeginBlock();
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42073366));
            {
                var content = GetContent();
                if (content != null) {
                    if ((content.GetAtom() is NameAtom name)) {
                        _ = name.Text;
                    }
                }
                if (content != null && content.GetType().IsGenericType && content.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>)) {
                    var values = (IList<string>) (object) content;
                    if (values != null) {
                        var count = values.Count;
                        for (var i = 0; i < count; i++) {
                            _ = values[i];
                        }
                    }
                }
                // Content is handed to the visitor whatever its type, as long as it is non-null.
                content?.Accept(visitor);
            }
            // From here the remaining keys follow in a fixed order; changing it changes the
            // sequence of BeginKey calls the visitor sees.
            visitor.BeginKey(ManifestStrings.ResolveString(-42073031));
            GetNumber2();
            visitor.BeginKey(ManifestStrings.ResolveString(-42024097));
            GetGeneration();
            visitor.BeginKey(ManifestStrings.ResolveString(-42024021));
            GetRevision();
            visitor.BeginKey(ManifestStrings.ResolveString(-42070790));
            GetVersion();
            visitor.BeginKey(ManifestStrings.ResolveString(-42024068));
            GetPriority();
            visitor.BeginKey(ManifestStrings.ResolveString(-42024117));
            GetOrder();
            visitor.BeginKey(ManifestStrings.ResolveString(-42070976));
            {
                var header = GetHeader();
                header?.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42024025));
            {
                var footer = GetFooter();
                if (footer != null) {
                    footer.Accept(visitor);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42070669));
            {
                var border = GetBorder();
                if (border != null) {
                    border.Accept(visitor);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42024090));
            {
                var items = GetItems();
                // A missing Items array makes BeginBlock get called under this key instead of
                // iterating.
                if (items == null) {
                    visitor.BeginBlock();
                }
                if (items != null) {
                    var count = items.Count;
                    try {
                        // Same visitor handling as for Entries: set for the loop, cleared in
                        // finally even when an item throws.
                        Items.SetVisitor(GetVisitor());
                        for (var i = 0; i < count; i++) {
                            var item = items[i];
                            item?.Accept(visitor);
                        }
                    }
                    finally {
                        Items.SetVisitor(null);
                    }
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42067397));
            {
                var shading = GetShading();
                if (shading != null) {
                    shading.Accept(visitor);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42073682));
            {
                var textStyle = GetTextStyle();
                textStyle?.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42024122));
            {
                var caption = GetCaption();
                if (caption != null) {
                    if ((caption.GetAtom() is StringAtom text)) {
                        _ = text.Text;
                    }
                }
                caption?.Accept(visitor);
            }
        }
        catch (Exception e) {
            // Any exception ends the walk early and is reported to the visitor; finally still
            // clears the visitor and sends EndElement.
            visitor.ReportError(this, e);
        }
        finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    /// <summary>
    /// The title is stored as a name value, not as a string value.
    /// </summary>
    public string GetTitle() {
        return GetNameValue(ManifestStrings.ResolveString(-42055035));
    }

    public void SetTitle(string title) {
        SetNameValue(ManifestStrings.ResolveString(-42055035), title);
    }

    /// <summary>
    /// GetNumber2 and SetNumber read and write the same key as a nullable integer.
    /// </summary>
    public int? GetNumber2() {
        return GetIntValue(ManifestStrings.ResolveString(-42073031));
    }

    public void SetNumber(int? value) {
        SetIntValue(ManifestStrings.ResolveString(-42073031), value);
    }

    /// <summary>
    /// Each getter and setter pair below uses one resolved key for both directions, through the
    /// base integer helpers.
    /// </summary>
    public int? GetGeneration() {
        return GetIntValue(ManifestStrings.ResolveString(-42024097));
    }

    public void SetGeneration(int? value) {
        SetIntValue(ManifestStrings.ResolveString(-42024097), value);
    }

    public int? GetRevision() {
        return GetIntValue(ManifestStrings.ResolveString(-42024021));
    }

    public void SetRevision(int? value) {
        SetIntValue(ManifestStrings.ResolveString(-42024021), value);
    }

    public int? GetVersion() {
        return GetIntValue(ManifestStrings.ResolveString(-42070790));
    }

    public void SetVersion(int? value) {
        SetIntValue(ManifestStrings.ResolveString(-42070790), value);
    }

    public int? GetPriority() {
        return GetIntValue(ManifestStrings.ResolveString(-42024068));
    }

    public void SetPriority(int? value) {
        SetIntValue(ManifestStrings.ResolveString(-42024068), value);
    }

    public int? GetOrder() {
        return GetIntValue(ManifestStrings.ResolveString(-42024117));
    }

    public void SetOrder(int? value) {
        SetIntValue(ManifestStrings.ResolveString(-42024117), value);
    }

    /// <summary>
    /// Calls the base reset first, then drops all nine cached children.
    /// </summary>
    public sealed override void ResetElements() {
        base.ResetElements();
        Entries = null;
        Content = null;
        Header = null;
        Footer = null;
        Border = null;
        Items = null;
        Shading = null;
        TextStyle = null;
        Caption = null;
    }

    /// <summary>
    /// Two static ElementFactory slots, one for reading and one for writing, shared by every
    /// PageContainer.
    /// </summary>
    static class HandlerCache {
        public static Element.ElementFactory ReadHandler;
        public static Element.ElementFactory WriteHandler;
    }
}
