/*
 * Represents a content element with four string-keyed properties: a label, leading text, a
 * rectangle child and trailing text. It can be built from an atom and an indirect object, from an
 * indirect object alone, or from another element's document. Accept walks the four keys in a fixed
 * order, announcing each key to the visitor before its value. It forwards text to ProcessOperator
 * unless the text is one of a set of skipped values. Exceptions raised during the walk go to the
 * visitor's ReportError and are not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ContentElement : AnnotatedElement
{
    /// <summary>
    /// Holds the rectangle child; ResetElements sets it back to null after the base reset runs.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement childElement;

    public ContentElement()
    {
    }

    public ContentElement(Atom atom, IndirectObject indirectObject) : this()
    {
        // Initialize signals failure by returning false, and that is turned into an
        // ArgumentException here.
        if (!Initialize(atom, indirectObject)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }

    public ContentElement(IndirectObject indirectObject) : this()
    {
        if (!Initialize(indirectObject)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }

    public ContentElement(Element element, CreateMode mode = CreateMode.Default) : this()
    {
        // In Default mode neither branch runs, so the ownership setting is left as it was. Only
        // the source element's document is attached.
        if (mode == CreateMode.Owned) SetOwnsAtom(true);
        if (mode == CreateMode.Shared) SetOwnsAtom(false);
        AttachDocument(element.GetDocument());
    }

    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        // Only the first of the four keys that GetKeyKind recognizes is appended, and it comes
        // after the base's keys.
        keys.AddRange(new string[] { ManifestStrings.ResolveString(-42070639) });
    }

    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags kind = base.GetKeyKind(key);
        // A nonzero kind from the base takes precedence, so the four local keys are classified
        // only when the base returns zero. Any other key also yields zero.
        if (kind != 0) return kind;
        if (key == ManifestStrings.ResolveString(-42070639)) kind = ElementFlags.btpARPropString_single_lowercase;
        else if (key == ManifestStrings.ResolveString(-42045466)) kind = ElementFlags.btpARPropString_single_lowercase;
        else if (key == ManifestStrings.ResolveString(-42045524)) kind = ElementFlags.btpARPropString_single_lowercase;
        else if (key == ManifestStrings.ResolveString(-42070989)) kind = ElementFlags.btpARPropString_single_lowercase;
        return kind;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            // Returning here still runs the finally block, so EndElement is called even when
            // BeginElement declines the element.
            if (!visitor.BeginElement(this)) return;
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42070639));
            string label = GetLabel();
            // A null label opens a block instead of emitting an operator. A label equal to any of
            // the five listed strings emits nothing, and any other non-null label is passed to
            // ProcessOperator.
            if (label == null) visitor.BeginBlock();
            if (label == ManifestStrings.ResolveString(-42070551)) { }
            else if (label == ManifestStrings.ResolveString(-42070534)) { }
            else if (label == ManifestStrings.ResolveString(-42070543)) { }
            else if (label == ManifestStrings.ResolveString(-42070586)) { }
            else if (label == ManifestStrings.ResolveString(-42070748)) { }
            else if (label != null)
            {
                visitor.ProcessOperator(label);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string leadingText = GetLeadingText();
            // Leading text follows the same pattern as the label, with its own five skipped
            // values, but a null value emits nothing.
            if (leadingText == ManifestStrings.ResolveString(-42070574)) { }
            else if (leadingText == ManifestStrings.ResolveString(-42073558)) { }
            else if (leadingText == ManifestStrings.ResolveString(-42070551)) { }
            else if (leadingText == ManifestStrings.ResolveString(-42070943)) { }
            else if (leadingText == ManifestStrings.ResolveString(-42073541)) { }
            else if (leadingText != null)
            {
                visitor.ProcessOperator(leadingText);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42045524));
            RectangleElement child = GetChildElement();
            if (child != null)
            {
                // A null child leaves this key with no value after BeginKey.
                child.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
            string trailingText = GetTrailingText();
            // Trailing text has a single skipped value; null also emits nothing.
            if (trailingText == ManifestStrings.ResolveString(-42073548)) { }
            else if (trailingText != null)
            {
                visitor.ProcessOperator(trailingText);
            }
        }
        catch (Exception exception)
        {
            // Any exception thrown from the walk, including from the child's Accept, ends the walk
            // early and is handed to the visitor.
            visitor.ReportError(this, exception);
        }
        finally
        {
            // The visitor is cleared before EndElement on every exit path: a normal finish, an
            // early return or an exception.
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetLeadingText()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetLeadingText(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public string GetTrailingText()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42070989));
    }

    public void SetTrailingText(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42070989), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
        childElement = null;
    }
}
