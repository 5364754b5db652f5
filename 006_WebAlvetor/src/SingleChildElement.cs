/*
 * Represents a GroupElement15 node with a kind string and one nested SimpleElement3 child, and
 * walks both for a ContentVisitor. The atom-based constructors throw ArgumentException when
 * Initialize fails, and the source-based constructor takes only the source's document. Accept runs
 * the base visit first, then checks the kind, then delegates to the child's own Accept with the
 * same visitor. A missing kind or child is signalled with BeginBlock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed partial class SingleChildElement : GroupElement15 {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected SimpleElement3 Child;
    public SingleChildElement() {}

    public SingleChildElement(Atom atom, IndirectObject indirectObject) : this() {
        if (!this.Initialize(atom, indirectObject)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public SingleChildElement(IndirectObject indirectObject) : this() {
        if (!this.Initialize(indirectObject)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public SingleChildElement(Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.Owned) {
            this.SetOwnsAtom(true);
        }
        if (mode == CreateMode.Referenced) {
            this.SetOwnsAtom(false);
        }
        this.AttachDocument(source.GetDocument());
    }

    internal override void CollectKeys(List<string> keys) {
        base.CollectKeys(keys);
        // Adds both of the keys that GetKeyKind recognises here, after the base keys.
        keys.AddRange(new string[] {
            ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42070790)
        });
    }

    public override ElementFlags GetKeyKind(string key) {
        // The base classification takes precedence, and the two local keys are Defined only when
        // it is None.
        ElementFlags flags = base.GetKeyKind(key);
        if (flags != ElementFlags.None) {
            return flags;
        }
        if (key == ManifestStrings.ResolveString(-42045496)) {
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
            visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
            {
                string kind = this.GetKind();
                // There are three outcomes. A null kind causes only BeginBlock, a kind equal to
                // the fixed string causes no call, and any other kind is passed to
                // ProcessOperator.
                if (kind == null) {
                    visitor.BeginBlock();
                }
                if (!(kind == ManifestStrings.ResolveString(-42070272) || kind == null)) {
                    visitor.ProcessOperator(kind);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42070790));
            {
                SimpleElement3 child = this.GetChild();
                // A missing child is signalled with BeginBlock. A present child is visited through
                // its own Accept, whose own error handling applies.
                if (child == null) {
                    visitor.BeginBlock();
                }
                if (child != null) {
                    child.Accept(visitor);
                }
            }
        } catch (Exception ex) {
            // Exceptions are reported with this element and not rethrown, and EndElement still
            // follows in the finally block.
            visitor.ReportError(this, ex);
        } finally {
            this.SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public override void ResetElements() {
        base.ResetElements();
        this.Child = null;
    }

    /// <summary>
    /// The static Descriptor field is shared by all SingleChildElement instances and stays null
    /// until assigned.
    /// </summary>
    private static class SingleChildDescriptorCache {
        public static Element.ElementFactory Descriptor;
    }
}
