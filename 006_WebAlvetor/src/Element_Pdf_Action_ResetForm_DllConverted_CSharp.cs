/*
 * Wraps a dictionary-backed element that holds colour arrays, captions, icon streams, an icon-fit
 * attribute element, a rotation and a text position, each read and written under a key resolved
 * from ManifestStrings. Cached sub-element fields are filled by the getters and dropped again by
 * ResetElements. Accept walks these entries in a fixed order for a ContentVisitor, flagging colour
 * components outside 0 to 1 and handing nested icons and the fit element to the same visitor.
 * GetKeyKind reports which keys the element recognises. Two stack-based evaluator operations
 * follow: one pushes a string's length and one pushes its first character's code.
 */
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ActionElement : Element {
    /// <summary>
    /// Cached wrappers for sub-entries; ResetElements sets all six back to null so the next getter
    /// call rebuilds them from the atom.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> borderColor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> backgroundColor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AppearanceStream normalIcon;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AppearanceStream rolloverIcon;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AppearanceStream alternateIcon;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AttributeElement iconFit;

    public ActionElement() {
    }
    /// <summary>
    /// Throws ArgumentException instead of leaving a half-built element when Initialize rejects the
    /// atom, including when it is not a dictionary.
    /// </summary>
    public ActionElement(Atom atom, IndirectObject document) : this() {
        if (!Initialize(atom, document)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public ActionElement(IndirectObject document) : this() {
        if (!Initialize(document)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    /// <summary>
    /// Only ownership and the source's document are taken here; OwnAtom and ShareAtom set ownership
    /// explicitly, and any other mode leaves it as it was.
    /// </summary>
    public ActionElement(Element source, CreateMode mode = default(CreateMode)) : this() {
        if (mode == CreateMode.OwnAtom) {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.ShareAtom) {
            SetOwnsAtom(false);
        }
        AttachDocument(source.GetDocument());
    }
    /// <summary>
    /// Base initialization must succeed and the resulting atom must be a DictAtom, because every
    /// accessor reads keyed entries.
    /// </summary>
    public override bool Initialize(Atom atom, IndirectObject document) {
        return base.Initialize(atom, document) && GetAtom() is DictAtom;
    }
    /// <summary>
    /// A kind already reported by the base class wins; only keys it leaves as None are checked
    /// here, and a null key stays None.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None) {
            return kind;
        }
        if (key == null) {
            return kind;
        }
        // Single-character keys are accepted by character alone, so only 'I' and 'R' become Known
        // and any other one-letter key stays None.
        if (key.Length == 1) {
            if (key[0] == 'I' || key[0] == 'R') {
                kind = ElementFlags.Known;
            }
        } else if (key.Length == 2) {
            // The switch on the second character only narrows the candidates; the exact string
            // comparison decides, so a two-character key ending in 'C' becomes Known only if it
            // equals one of the three resolved strings.
            switch (key[1]) {
            case 'C':
                if (key == ManifestStrings.ResolveString(-42070775)
                    || key == ManifestStrings.ResolveString(-42070778)
                    || key == ManifestStrings.ResolveString(-42070753)) {
                    kind = ElementFlags.Known;
                }
                break;
            case 'G':
                if (key == ManifestStrings.ResolveString(-42070764)) {
                    kind = ElementFlags.Known;
                }
                break;
            case 'A':
                if (key == ManifestStrings.ResolveString(-42046207)) {
                    kind = ElementFlags.Known;
                }
                break;
            case 'I':
                if (key == ManifestStrings.ResolveString(-42070675)) {
                    kind = ElementFlags.Known;
                }
                break;
            case 'X':
                if (key == ManifestStrings.ResolveString(-42070662)) {
                    kind = ElementFlags.Known;
                }
                break;
            case 'F':
                if (key == ManifestStrings.ResolveString(-42070669)) {
                    kind = ElementFlags.Known;
                }
                break;
            case 'P':
                if (key == ManifestStrings.ResolveString(-42070712)) {
                    kind = ElementFlags.Known;
                }
                break;
            }
        }
        return kind;
    }
    public override void Accept(ContentVisitor visitor) {
        // A false BeginElement returns from inside the try, so the finally block still clears the
        // visitor and calls EndElement; exceptions are passed to ReportError and not rethrown.
        try {
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            // The visitor is stored on this element so the colour arrays can pick it up through
            // GetVisitor while they are walked.
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42055027));
            GetRotation();

            visitor.BeginKey(ManifestStrings.ResolveString(-42070775));
            IList<double> border = GetBorderColor();
            if (border != null) {
                int borderCount = border.Count;
                try {
                    borderColor.SetVisitor(GetVisitor());
                    // Each component is expected within 0 to 1; for example 1.5 or -0.2 is passed
                    // to ProcessOperator as text, while 0.5 passes silently.
                    for (int index = 0; index < borderCount; index++) {
                        double component = border[index];
                        if (component < 0d) {
                            visitor.ProcessOperator(component.ToString());
                        }
                        if (component > 1d) {
                            visitor.ProcessOperator(component.ToString());
                        }
                    }
                } finally {
                    // Clearing in finally keeps the array from holding the visitor after an
                    // exception inside the loop.
                    borderColor.SetVisitor(null);
                }
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42070764));
            IList<double> background = GetBackgroundColor();
            if (background != null) {
                int backgroundCount = background.Count;
                try {
                    backgroundColor.SetVisitor(GetVisitor());
                    for (int index = 0; index < backgroundCount; index++) {
                        double component = background[index];
                        if (component < 0d) {
                            visitor.ProcessOperator(component.ToString());
                        }
                        if (component > 1d) {
                            visitor.ProcessOperator(component.ToString());
                        }
                    }
                } finally {
                    backgroundColor.SetVisitor(null);
                }
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42046207));
            GetNormalCaption();
            visitor.BeginKey(ManifestStrings.ResolveString(-42070778));
            GetRolloverCaption();
            visitor.BeginKey(ManifestStrings.ResolveString(-42070753));
            GetAlternateCaption();

            visitor.BeginKey(ManifestStrings.ResolveString(-42070719));
            AppearanceStream normal = GetNormalIcon();
            if (normal != null) {
                // An icon with no reference is treated as inline, so the current block is ended
                // before the icon visits itself; referenced icons skip this step.
                if (normal.GetReference() == null && GetVisitor() != null) {
                    GetVisitor().EndBlock();
                }
                normal.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42070675));
            AppearanceStream rollover = GetRolloverIcon();
            if (rollover != null) {
                if (rollover.GetReference() == null && GetVisitor() != null) {
                    GetVisitor().EndBlock();
                }
                rollover.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42070662));
            AppearanceStream alternate = GetAlternateIcon();
            if (alternate != null) {
                if (alternate.GetReference() == null && GetVisitor() != null) {
                    GetVisitor().EndBlock();
                }
                alternate.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42070669));
            AttributeElement fit = GetIconFit();
            if (fit != null) {
                fit.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42070712));
            GetTextPosition();
        } catch (System.Exception ex) {
            visitor.ReportError(this, ex);
        } finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    public int? GetRotation() {
        return GetIntValue(ManifestStrings.ResolveString(-42055027));
    }
    public void SetRotation(int? value) {
        SetIntValue(ManifestStrings.ResolveString(-42055027), value);
    }
    public string GetNormalCaption() {
        return GetNameValue(ManifestStrings.ResolveString(-42046207));
    }
    public void SetNormalCaption(string value) {
        SetNameValue(ManifestStrings.ResolveString(-42046207), value);
    }
    public string GetRolloverCaption() {
        return GetNameValue(ManifestStrings.ResolveString(-42070778));
    }
    public void SetRolloverCaption(string value) {
        SetNameValue(ManifestStrings.ResolveString(-42070778), value);
    }
    public string GetAlternateCaption() {
        return GetNameValue(ManifestStrings.ResolveString(-42070753));
    }
    public void SetAlternateCaption(string value) {
        SetNameValue(ManifestStrings.ResolveString(-42070753), value);
    }
    public int? GetTextPosition() {
        return GetIntValue(ManifestStrings.ResolveString(-42070712));
    }
    public void SetTextPosition(int? value) {
        SetIntValue(ManifestStrings.ResolveString(-42070712), value);
    }
    /// <summary>
    /// Base state is reset first, then the cached wrappers, so stale sub-elements are not reused
    /// after the underlying atom changes.
    /// </summary>
    public override void ResetElements() {
        base.ResetElements();
        borderColor = null;
        backgroundColor = null;
        normalIcon = null;
        rolloverIcon = null;
        alternateIcon = null;
        iconFit = null;
    }
}
internal sealed class StringLengthFunction2 : Operation {
    public StringLengthFunction2() {
    }
    public override string ToString() {
        return ManifestStrings.ResolveString(-42059512);
    }
    public override OperatorKind Kind() { return OperatorKind.StringLength; }
    public override Expression2 Accept(Evaluator2 evaluator) {
        return EvaluateLength(evaluator);
    }
    /// <summary>
    /// Pops one string from the evaluator stack; if that fails, the error expression is returned
    /// through NullToUndefined and nothing is pushed. On success the length is pushed, for example
    /// 3 for "abc".
    /// </summary>
    public static Expression2 EvaluateLength(Evaluator2 evaluator) {
        string text;
        Expression2 error = evaluator.PopString(out text);
        if (error != null) {
            return evaluator.NullToUndefined(error);
        }
        return evaluator.PushInt(text.Length);
    }
}
internal sealed class CharCodeFunction : Operation {
    public CharCodeFunction() {
    }
    public override string ToString() {
        return ManifestStrings.ResolveString(-42049404);
    }
    public override OperatorKind Kind() { return OperatorKind.CharToAscii; }
    public override Expression2 Accept(Evaluator2 evaluator) {
        return EvaluateCharCode(evaluator);
    }
    /// <summary>
    /// Pops one string; an empty string pushes NaN, otherwise the UTF-16 code of the first
    /// character is pushed, for example 65 for a string starting with 'A'. Values above 127 are
    /// pushed unchanged.
    /// </summary>
    public static Expression2 EvaluateCharCode(Evaluator2 evaluator) {
        string text;
        Expression2 error = evaluator.PopString(out text);
        if (error != null) {
            return evaluator.NullToUndefined(error);
        }
        if (text.Length <= 0) {
            return evaluator.PushNaN();
        }
        return evaluator.PushInt(text[0]);
    }
}
