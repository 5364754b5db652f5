/*
 * Gives typed access to three string entries and two nullable double entries of a dictionary atom,
 * and checks them for a ContentVisitor. Construction follows the same pattern as its sibling
 * element types. A failed Initialize throws ArgumentException, and Initialize also requires the
 * atom to be a DictAtom. GetKeyKind marks every local key as Extension rather than Defined. Accept
 * visits title, caption, subtitle, width and height in that order. It passes a string only when it
 * matches none of the fixed strings, and a number only when it is present and not positive.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed class FrameElement2 : Element {
    public FrameElement2() {}

    public FrameElement2(Atom atom, IndirectObject indirectObject) : this() {
        if (!this.Initialize(atom, indirectObject)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public FrameElement2(IndirectObject indirectObject) : this() {
        if (!this.Initialize(indirectObject)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Owned and Referenced fix atom ownership, and Default leaves it as it was. Only the source's
    /// document is copied onto the new element.
    /// </summary>
    public FrameElement2(Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.Owned) {
            this.SetOwnsAtom(true);
        }
        if (mode == CreateMode.Referenced) {
            this.SetOwnsAtom(false);
        }
        this.AttachDocument(source.GetDocument());
    }

    public override bool Initialize(Atom atom, IndirectObject indirectObject) {
        // Both conditions must hold, and the atom check is skipped when the base call fails.
        return base.Initialize(atom, indirectObject) && this.GetAtom() is DictAtom;
    }

    public override ElementFlags GetKeyKind(string key) {
        // A non-None base result is returned as is. Only when the base returns None are the five
        // local keys classed as Extension, and any other key yields None.
        ElementFlags flags = base.GetKeyKind(key);
        if (flags != ElementFlags.None) {
            return flags;
        }
        if (key == ManifestStrings.ResolveString(-42045466)) {
            flags = ElementFlags.Extension;
        } else if (key == ManifestStrings.ResolveString(-42031045)) {
            flags = ElementFlags.Extension;
        } else if (key == ManifestStrings.ResolveString(-42031052)) {
            flags = ElementFlags.Extension;
        } else if (key == ManifestStrings.ResolveString(-42031103)) {
            flags = ElementFlags.Extension;
        } else if (key == ManifestStrings.ResolveString(-42031085)) {
            flags = ElementFlags.Extension;
        }
        return flags;
    }

    public override void Accept(ContentVisitor visitor) {
        try {
            // Even on this early return the finally block clears the visitor and calls EndElement.
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            this.SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            {
                string title = this.GetTitle();
                if (!(title == ManifestStrings.ResolveString(-42021957) || title == null)) {
                    visitor.ProcessOperator(title);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42031045));
            {
                string caption = this.GetCaption();
                // Caption and subtitle are filtered by the same three fixed strings, and any other
                // non-null value is handed to the visitor.
                if (!(caption == ManifestStrings.ResolveString(-42030995) || caption == ManifestStrings.ResolveString(-42056974) || caption == ManifestStrings.ResolveString(-42030984) || caption == null)) {
                    visitor.ProcessOperator(caption);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42031052));
            {
                string subtitle = this.GetSubtitle();
                if (!(subtitle == ManifestStrings.ResolveString(-42030995) || subtitle == ManifestStrings.ResolveString(-42056974) || subtitle == ManifestStrings.ResolveString(-42030984) || subtitle == null)) {
                    visitor.ProcessOperator(subtitle);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42031103));
            {
                double? width = this.GetWidth();
                // The non-short-circuit & evaluates both sides, and the value is passed on only
                // when it is present and at most zero. A width of 0 sends "0", a width of -2.5
                // sends "-2.5", and 12.5 sends nothing. A null width makes GetValueOrDefault
                // return 0, but HasValue is false, so nothing is sent.
                if (width.GetValueOrDefault() <= 0d & width.HasValue) {
                    visitor.ProcessOperator(width.ToString());
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42031085));
            {
                double? height = this.GetHeight();
                // Same rule as the width: only a present value of zero or below reaches the
                // visitor, formatted by double.ToString.
                if (height.GetValueOrDefault() <= 0d & height.HasValue) {
                    visitor.ProcessOperator(height.ToString());
                }
            }
        } catch (Exception ex) {
            // Exceptions from any key check are reported to the visitor and swallowed, and the
            // finally block still runs.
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

    public string GetCaption() {
        return this.GetStringValue(ManifestStrings.ResolveString(-42031045));
    }

    public void SetCaption(string value) {
        this.SetStringValue(ManifestStrings.ResolveString(-42031045), value);
    }

    public string GetSubtitle() {
        return this.GetStringValue(ManifestStrings.ResolveString(-42031052));
    }

    public void SetSubtitle(string value) {
        this.SetStringValue(ManifestStrings.ResolveString(-42031052), value);
    }

    /// <summary>
    /// Uses the same key that Accept checks for a non-positive width, and SetWidth writes it.
    /// </summary>
    public double? GetWidth() {
        return this.GetDoubleValue(ManifestStrings.ResolveString(-42031103));
    }

    public void SetWidth(double? value) {
        this.SetDoubleValue(ManifestStrings.ResolveString(-42031103), value);
    }

    public double? GetHeight() {
        return this.GetDoubleValue(ManifestStrings.ResolveString(-42031085));
    }

    public void SetHeight(double? value) {
        this.SetDoubleValue(ManifestStrings.ResolveString(-42031085), value);
    }

    public override void ResetElements() {
        base.ResetElements();
    }
}
