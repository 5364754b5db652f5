/*
 * Gives typed access to a title, an integer array and a nullable integer limit in a dictionary
 * atom, and checks them for a ContentVisitor. The atom-based constructors throw ArgumentException
 * when Initialize fails, including when the atom is not a DictAtom. Accept visits the title, then
 * the array, then the limit key. For the array it reports a size other than two and each negative
 * entry. The Indices field holds the array wrapper, whose visitor is set during that check and
 * cleared afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;
internal sealed partial class IndexPairElement : Element {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> Indices;
    public IndexPairElement() {}

    public IndexPairElement(Atom atom, IndirectObject indirectObject) : this() {
        if (!this.Initialize(atom, indirectObject)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public IndexPairElement(IndirectObject indirectObject) : this() {
        if (!this.Initialize(indirectObject)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public IndexPairElement(Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.Owned) {
            this.SetOwnsAtom(true);
        }
        if (mode == CreateMode.Referenced) {
            this.SetOwnsAtom(false);
        }
        this.AttachDocument(source.GetDocument());
    }

    public override bool Initialize(Atom atom, IndirectObject indirectObject) {
        // The DictAtom test runs only after the base initialisation has returned true.
        return base.Initialize(atom, indirectObject) && this.GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> keys) {
        base.CollectKeys(keys);
        // Appends one key after the base keys, while GetKeyKind recognises three.
        keys.AddRange(new string[] {
            ManifestStrings.ResolveString(-42073366)
        });
    }

    public override ElementFlags GetKeyKind(string key) {
        // The base classification takes precedence. The local keys are marked Defined only when
        // the base returns None.
        ElementFlags flags = base.GetKeyKind(key);
        if (flags != ElementFlags.None) {
            return flags;
        }
        if (key == ManifestStrings.ResolveString(-42045466)) {
            flags = ElementFlags.Defined;
        } else if (key == ManifestStrings.ResolveString(-42073366)) {
            flags = ElementFlags.Defined;
        } else if (key == ManifestStrings.ResolveString(-42046231)) {
            flags = ElementFlags.Defined;
        }
        return flags;
    }

    public override void Accept(ContentVisitor visitor) {
        try {
            // The finally block still runs after this return, so EndElement is always paired with
            // BeginElement.
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            this.SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            {
                string title = this.GetTitle();
                if (!(title == ManifestStrings.ResolveString(-42022580) || title == null)) {
                    visitor.ProcessOperator(title);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42073366));
            {
                int i;
                IList<int> indices = this.GetIndices();
                if (indices == null) {
                    visitor.BeginBlock();
                }
                if (indices != null) {
                    int count = indices.Count;
                    // Any count other than two is reported with the expected and actual sizes, but
                    // the loop still walks every entry. For [3, -1, 5] the visitor gets SetSize(2,
                    // 3) and then ProcessOperator("-1"). An empty list gives SetSize(2, 0) and no
                    // loop.
                    if (count != 2) {
                        visitor.SetSize(2, count);
                    }
                    try {
                        this.Indices.SetVisitor(this.GetVisitor());
                        for (i = 0; i < count; i++) {
                            int index = indices[i];
                            // Only negative indices are passed on, as their decimal text. Zero and
                            // positive values produce no call.
                            if (index < 0) {
                                visitor.ProcessOperator(index.ToString());
                            }
                        }
                    } finally {
                        // Clears the array's visitor even when an entry check throws, before the
                        // outer catch reports the exception.
                        this.Indices.SetVisitor(null);
                    }
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42046231));
            {
                this.GetLimit();
            }
        } catch (Exception ex) {
            visitor.ReportError(this, ex);
        } finally {
            this.SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetTitle() {
        return this.GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetTitle(string value) {
        this.SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public int? GetLimit() {
        return this.GetIntValue(ManifestStrings.ResolveString(-42046231));
    }

    public void SetLimit(int? value) {
        this.SetIntValue(ManifestStrings.ResolveString(-42046231), value);
    }

    public override void ResetElements() {
        base.ResetElements();
        // Runs the base reset first, then sets the cached array wrapper to null.
        this.Indices = null;
    }
}
