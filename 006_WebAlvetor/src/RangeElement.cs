/*
 * Gives typed access to two nullable double entries of a dictionary atom, read and written through
 * the base class's double helpers. The atom-based constructors throw ArgumentException when
 * Initialize fails. Initialize fails when the base initialisation fails or the atom is not a
 * DictAtom. GetKeyKind marks both keys as Defined once the base returns None. Accept announces the
 * minimum key and then the maximum key to the visitor, and makes no ProcessOperator call for
 * either value.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed class RangeElement : Element {
    public RangeElement() {}

    public RangeElement(Atom atom, IndirectObject indirectObject) : this() {
        if (!this.Initialize(atom, indirectObject)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public RangeElement(IndirectObject indirectObject) : this() {
        if (!this.Initialize(indirectObject)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public RangeElement(Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.Owned) {
            this.SetOwnsAtom(true);
        }
        if (mode == CreateMode.Referenced) {
            this.SetOwnsAtom(false);
        }
        this.AttachDocument(source.GetDocument());
    }

    public override bool Initialize(Atom atom, IndirectObject indirectObject) {
        // Short-circuit evaluation skips the DictAtom check when the base call returns false.
        return base.Initialize(atom, indirectObject) && this.GetAtom() is DictAtom;
    }

    public override ElementFlags GetKeyKind(string key) {
        // A non-None base result is returned unchanged, and a key matching neither branch returns
        // None.
        ElementFlags flags = base.GetKeyKind(key);
        if (flags != ElementFlags.None) {
            return flags;
        }
        if (key == ManifestStrings.ResolveString(-42054104)) {
            flags = ElementFlags.Defined;
        } else if (key == ManifestStrings.ResolveString(-42055214)) {
            flags = ElementFlags.Defined;
        }
        return flags;
    }

    public override void Accept(ContentVisitor visitor) {
        try {
            // After this return the finally block still clears the visitor and calls EndElement.
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            this.SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42054104));
            {
                this.GetMinimum();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42055214));
            {
                this.GetMaximum();
            }
        } catch (Exception ex) {
            // Exceptions are reported to the visitor and swallowed.
            visitor.ReportError(this, ex);
        } finally {
            this.SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public double? GetMinimum() {
        return this.GetDoubleValue(ManifestStrings.ResolveString(-42054104));
    }

    public void SetMinimum(double? value) {
        // Takes a nullable value. How a null is stored is left to SetDoubleValue.
        this.SetDoubleValue(ManifestStrings.ResolveString(-42054104), value);
    }

    public double? GetMaximum() {
        return this.GetDoubleValue(ManifestStrings.ResolveString(-42055214));
    }

    public void SetMaximum(double? value) {
        this.SetDoubleValue(ManifestStrings.ResolveString(-42055214), value);
    }

    public override void ResetElements() {
        base.ResetElements();
    }
}
