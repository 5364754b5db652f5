/*
 * Represents a node that holds a label, a title and an array of GroupElement children, and walks
 * them for a ContentVisitor. The atom and indirect-object constructors throw ArgumentException
 * when Initialize fails. The source-based constructor takes only the source's document.
 * CollectKeys and GetKeyKind add this type's keys after the base class has had its turn. Accept
 * runs the base visit first, then the label, the title and each child in that fixed order, passing
 * the same visitor to every non-null child's own Accept.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed partial class ChildListElement : GroupElement {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<GroupElement> Children;
    public ChildListElement() {}

    public ChildListElement(Atom atom, IndirectObject indirectObject) : this() {
        if (!this.Initialize(atom, indirectObject)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public ChildListElement(IndirectObject indirectObject) : this() {
        if (!this.Initialize(indirectObject)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Owned sets atom ownership to true and Referenced sets it to false, while Default leaves it
    /// untouched. Nothing but the document is read from the source, and a null source throws
    /// NullReferenceException at GetDocument.
    /// </summary>
    public ChildListElement(Element source, CreateMode mode = CreateMode.Default) : this() {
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
        // Appends two of the three keys that GetKeyKind recognises, after the base keys.
        keys.AddRange(new string[] {
            ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42055027)
        });
    }

    public override ElementFlags GetKeyKind(string key) {
        // A non-None base result is returned unchanged, so a key the base knows is never
        // reclassified here. A key matching none of the branches returns None.
        ElementFlags flags = base.GetKeyKind(key);
        if (flags != ElementFlags.None) {
            return flags;
        }
        if (key == ManifestStrings.ResolveString(-42045466)) {
            flags = ElementFlags.Defined;
        } else if (key == ManifestStrings.ResolveString(-42045496)) {
            flags = ElementFlags.Defined;
        } else if (key == ManifestStrings.ResolveString(-42055027)) {
            flags = ElementFlags.Defined;
        }
        return flags;
    }

    public override void Accept(ContentVisitor visitor) {
        try {
            // Returning here still runs the finally block, so SetVisitor(null) and EndElement run
            // even for an element the visitor declined.
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            this.SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            {
                string label = this.GetLabel();
                // The label reaches the visitor only when it is non-null and differs from one
                // fixed string.
                if (!(label == ManifestStrings.ResolveString(-42070201) || label == null)) {
                    visitor.ProcessOperator(label);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
            {
                string title = this.GetTitle();
                if (title == null) {
                    visitor.BeginBlock();
                }
                if (!(title == ManifestStrings.ResolveString(-42020947) || title == null)) {
                    visitor.ProcessOperator(title);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42055027));
            {
                int i;
                ArrayElement<GroupElement> children = this.GetChildren();
                if (children == null) {
                    visitor.BeginBlock();
                }
                if (children != null) {
                    GroupElement child;
                    // Count is read once before the loop, and null entries are skipped rather than
                    // visited.
                    int count = children.Count;
                    try {
                        this.Children.SetVisitor(this.GetVisitor());
                        for (i = 0; i < count; i++) {
                            child = children[i];
                            if (child != null) {
                                child.Accept(visitor);
                            }
                        }
                    } finally {
                        // This runs in a finally block, so a throwing child cannot leave the array
                        // holding this visitor. The exception then reaches the outer catch.
                        this.Children.SetVisitor(null);
                    }
                }
            }
        } catch (Exception ex) {
            // Any exception from the walk is handed to the visitor and not rethrown, so it does
            // not reach the caller of Accept.
            visitor.ReportError(this, ex);
        } finally {
            this.SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public override void ResetElements() {
        base.ResetElements();
        this.Children = null;
    }

    private static class ArrayDescriptorCache {
        public static Element.ElementFactory Descriptor;
    }
}
