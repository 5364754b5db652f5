/*
 * Holds an ElementBase3 element with an info string and a Text property, each stored under its own
 * resolved key. GetKeyKind gives the info key Version20 and the text key Version16, while
 * CollectKeys adds only the info key to the base list. Accept reports the info value and then
 * enters the text key.
 */
using System;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;
using System.Collections.Generic;

internal sealed partial class TextElement6 : ElementBase3
{
    public TextElement6()
    {
        // Instances own their atom by default, and of these constructors only CreateMode.Borrowed
        // clears this.
        SetOwnsAtom(true);
    }
    
    /// <summary>
    /// Throws ArgumentException when Initialize returns false.
    /// </summary>
    public TextElement6(Atom atom, IndirectObject document) : this()
    {
        if (!Initialize(atom, document))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public TextElement6(IndirectObject document) : this()
    {
        if (!Initialize(document))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public TextElement6(Element element, CreateMode mode = default) : this()
    {
        switch (mode)
        {
            case CreateMode.Owned:
                SetOwnsAtom(true);
                break;
            case CreateMode.Borrowed:
                SetOwnsAtom(false);
                break;
        }
        AttachDocument(element.GetDocument());
    }

    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        keys.AddRange(new string[] {ManifestStrings.ResolveString(-42070989)});
    }

    public override ElementFlags GetKeyKind(string key)
    {
        // Base classification comes first, and keys other than the two below return 0.
        var kind = base.GetKeyKind(key);
        if (kind != 0)
        {
            return kind;
        }

        if (key == ManifestStrings.ResolveString(-42070989))
        {
            kind = ElementFlags.Version20;
        }
        else if (key == ManifestStrings.ResolveString(-42074012))
        {
            kind = ElementFlags.Version16;
        }
        return kind;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            // A false from BeginElement skips both keys, and EndElement still runs in the finally
            // block.
            if (!visitor.BeginElement(this))
            {
                return;
            }

            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
            string info = GetInfo();
            // A missing info value gives one BeginBlock. A present one reaches ProcessOperator
            // unless it equals one resolved string.
            if (info == null)
            {
                visitor.BeginBlock();
            }

            if (info != ManifestStrings.ResolveString(-42070825) && (info != null))
            {
                visitor.ProcessOperator(info);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42074012));
            // Text is read only to run its lookup under the key just entered.
            _ = Text;
            return;
        }
        catch (Exception ex)
        {
            // Exceptions are reported with this element and end the walk.
            visitor.ReportError(this, ex);
            return;
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    /// <summary>
    /// The override stores Text among the element's string values under the same key that Accept
    /// enters, so reads go through GetStringValue and writes through SetStringValue.
    /// </summary>
    public override string Text
    {
        get
        {
            return GetStringValue(ManifestStrings.ResolveString(-42074012));
        }
        set
        {
            SetStringValue(ManifestStrings.ResolveString(-42074012), value);
        }
    }

    public override void ResetElements()
    {
        base.ResetElements();
    }
}
