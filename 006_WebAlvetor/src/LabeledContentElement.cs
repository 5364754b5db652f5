/*
 * Gives typed access to a name-valued label and a nested SimpleElement3 content element of a
 * dictionary atom, and walks them for a ContentVisitor. Initialize requires a DictAtom after the
 * base initialisation. A failed Initialize in the atom-based constructors throws
 * ArgumentException. Accept only signals a missing label and delegates the content to the nested
 * element's own Accept with the same visitor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed partial class LabeledContentElement : Element {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected SimpleElement3 Content;
    public LabeledContentElement() {}

    public LabeledContentElement(Atom atom, IndirectObject indirectObject) : this() {
        if (!this.Initialize(atom, indirectObject)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public LabeledContentElement(IndirectObject indirectObject) : this() {
        if (!this.Initialize(indirectObject)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public LabeledContentElement(Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.Owned) {
            this.SetOwnsAtom(true);
        }
        if (mode == CreateMode.Referenced) {
            this.SetOwnsAtom(false);
        }
        this.AttachDocument(source.GetDocument());
    }

    public override bool Initialize(Atom atom, IndirectObject indirectObject) {
        // The atom is checked for DictAtom only when the base initialisation succeeds.
        return base.Initialize(atom, indirectObject) && this.GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> keys) {
        base.CollectKeys(keys);
        keys.AddRange(new string[] {
            ManifestStrings.ResolveString(-42008641)
        });
    }

    public override ElementFlags GetKeyKind(string key) {
        // The base classification wins when it is not None. CollectKeys adds only the label key,
        // although both keys listed here are classed as Defined.
        ElementFlags flags = base.GetKeyKind(key);
        if (flags != ElementFlags.None) {
            return flags;
        }
        if (key == ManifestStrings.ResolveString(-42008641)) {
            flags = ElementFlags.Defined;
        } else if (key == ManifestStrings.ResolveString(-42070790)) {
            flags = ElementFlags.Defined;
        }
        return flags;
    }

    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            this.SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42008641));
            {
                // A missing label triggers BeginBlock. A present label is not passed to the
                // visitor at all.
                if (this.GetLabel() == null) {
                    visitor.BeginBlock();
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42070790));
            {
                SimpleElement3 content = this.GetContent();
                // A null content element is skipped without any visitor call, unlike a missing
                // label.
                if (content != null) {
                    content.Accept(visitor);
                }
            }
        } catch (Exception ex) {
            // Exceptions are reported to the visitor rather than rethrown, and the finally block
            // clears the visitor and ends the element.
            visitor.ReportError(this, ex);
        } finally {
            this.SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetLabel() {
        // Read through GetNameValue, the same helper SetLabel uses to write this key.
        return this.GetNameValue(ManifestStrings.ResolveString(-42008641));
    }

    public void SetLabel(string value) {
        this.SetNameValue(ManifestStrings.ResolveString(-42008641), value);
    }

    public override void ResetElements() {
        base.ResetElements();
        this.Content = null;
    }

    /// <summary>
    /// Its Descriptor field is static, so one value is shared by every LabeledContentElement and is
    /// null until something assigns it.
    /// </summary>
    private static class ElementDescriptorCache {
        public static Element.ElementFactory Descriptor;
    }
}
