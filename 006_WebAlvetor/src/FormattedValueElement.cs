/*
 * Gives typed access to four entries of a dictionary atom: two strings, a name value and a
 * nullable integer. It also walks those four keys for a ContentVisitor. Initialize succeeds only
 * when the base initialisation works and the atom is a DictAtom, and the atom-based constructors
 * turn a failed Initialize into ArgumentException. Each Get/Set pair reads or writes one key
 * through the base class's typed helpers. Accept compares the two string entries against fixed
 * strings and hands any other non-null value to the visitor.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed class FormattedValueElement : Element {
    public FormattedValueElement() {}

    public FormattedValueElement(Atom atom, IndirectObject indirectObject) : this() {
        if (!this.Initialize(atom, indirectObject)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public FormattedValueElement(IndirectObject indirectObject) : this() {
        if (!this.Initialize(indirectObject)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Owned and Referenced set atom ownership to true and false, and Default leaves it alone. Only
    /// the source's document is taken, so the new element starts without the source's entries.
    /// </summary>
    public FormattedValueElement(Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.Owned) {
            this.SetOwnsAtom(true);
        }
        if (mode == CreateMode.Referenced) {
            this.SetOwnsAtom(false);
        }
        this.AttachDocument(source.GetDocument());
    }

    public override bool Initialize(Atom atom, IndirectObject indirectObject) {
        // Short-circuits, so the atom's type is checked only after the base call succeeds. A false
        // base result is returned as false.
        return base.Initialize(atom, indirectObject) && this.GetAtom() is DictAtom;
    }

    public override ElementFlags GetKeyKind(string key) {
        // The base classification wins whenever it is not None. The four local keys are marked
        // Defined, and any other key stays None.
        ElementFlags flags = base.GetKeyKind(key);
        if (flags != ElementFlags.None) {
            return flags;
        }
        if (key == ManifestStrings.ResolveString(-42045466)) {
            flags = ElementFlags.Defined;
        } else if (key == ManifestStrings.ResolveString(-42045496)) {
            flags = ElementFlags.Defined;
        } else if (key == ManifestStrings.ResolveString(-42071027)) {
            flags = ElementFlags.Defined;
        } else if (key == ManifestStrings.ResolveString(-42019272)) {
            flags = ElementFlags.Defined;
        }
        return flags;
    }

    public override void Accept(ContentVisitor visitor) {
        try {
            // The early return still passes through finally, so EndElement is called even when the
            // visitor declines the element.
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            this.SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            {
                string title = this.GetTitle();
                // Passes the title on only when it is non-null and differs from one fixed string.
                if (!(title == ManifestStrings.ResolveString(-42022871) || title == null)) {
                    visitor.ProcessOperator(title);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
            {
                string format = this.GetFormat();
                // The format goes to the visitor only when it is non-null and equal to none of
                // five fixed strings. A null format, or one matching any of the five, produces no
                // ProcessOperator call.
                if (!(format == ManifestStrings.ResolveString(-42071005) || format == ManifestStrings.ResolveString(-42055027) || format == ManifestStrings.ResolveString(-42044199) || format == ManifestStrings.ResolveString(-42067397) || format == ManifestStrings.ResolveString(-42041679) || format == null)) {
                    visitor.ProcessOperator(format);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42071027));
            {
                this.GetValue();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42019272));
            {
                this.GetIndex();
            }
        } catch (Exception ex) {
            // Exceptions are reported to the visitor with this element and are not rethrown. The
            // finally block then clears the visitor and ends the element.
            visitor.ReportError(this, ex);
        } finally {
            this.SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetTitle() {
        // Reads the same key that Accept visits first and that SetTitle writes.
        return this.GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetTitle(string value) {
        this.SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public string GetFormat() {
        return this.GetStringValue(ManifestStrings.ResolveString(-42045496));
    }

    public void SetFormat(string value) {
        this.SetStringValue(ManifestStrings.ResolveString(-42045496), value);
    }

    public string GetValue() {
        // This entry is read through GetNameValue, not GetStringValue as the title and format are,
        // and SetValue writes it the same way.
        return this.GetNameValue(ManifestStrings.ResolveString(-42071027));
    }

    public void SetValue(string value) {
        this.SetNameValue(ManifestStrings.ResolveString(-42071027), value);
    }

    public int? GetIndex() {
        // Typed as int?, so reading and writing may both use null instead of a number. What null
        // means is left to GetIntValue and SetIntValue.
        return this.GetIntValue(ManifestStrings.ResolveString(-42019272));
    }

    public void SetIndex(int? value) {
        this.SetIntValue(ManifestStrings.ResolveString(-42019272), value);
    }

    public override void ResetElements() {
        base.ResetElements();
    }
}
