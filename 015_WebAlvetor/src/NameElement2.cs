/*
 * Defines a standalone element with one cached child field and one name-valued entry, read and
 * written through GetName and SetName. Its constructors use the same validate-or-throw and
 * copy-from-element pattern as the other elements. GetFlagsFor assigns Pdf10 to four keys, but
 * only when the base class reports Unknown.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed class NameElement2 : BaseElement
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected BaseElement Inner;
    private static class SharedHandler
    {
        public static WebAlvetor.IG.Elements.Element.ElementDefault Handler;
    }
    /// <summary>
    /// Marks the instance standalone; root is not set here, so only the InitMode constructor
    /// changes the root flag.
    /// </summary>
    public NameElement2()
    {
        SetStandalone(true);
    }

    public NameElement2(WebAlvetor.IG.Atoms.Atom a, ParseContext b): this()
    {
        if (!IsValidFor(a, b))
        {
            throw new System.ArgumentException(StringTable.Get(1990498551));
        }
    }

    public NameElement2(ParseContext a): this()
    {
        if (!IsValidFor(a))
        {
            throw new System.ArgumentException(StringTable.Get(1990500139));
        }
    }

    public NameElement2(WebAlvetor.IG.Elements.Element a, InitMode b = InitMode.AllowRoot): this()
    {
        if (b == InitMode.ForceRoot)
        {
            SetRoot(true);
        }

        if (b == InitMode.ForceNonRoot)
        {
            SetRoot(false);
        }

        LoadAtom(a.GetSourceAtom());
    }

    internal override void CollectNames(System.Collections.Generic.List<string> a)
    {
        base.CollectNames(a);
        a.AddRange(new string[]{StringTable.Get(1990483648), StringTable.Get(1990472918), StringTable.Get(1990481040)});
    }

    /// <summary>
    /// Within the else-if chain, at most one branch assigns. Every matching key yields Pdf10, and a
    /// key that matches none leaves the base Unknown in result.
    /// </summary>
    public override ElementFlags GetFlagsFor(string a)
    {
        ElementFlags result = base.GetFlagsFor(a);
        if (result != ElementFlags.Unknown)
        {
            return result;
        }

        if (a == StringTable.Get(1990524616))
        {
            result = ElementFlags.Pdf10;
        }
        else if (a == StringTable.Get(1990483648))
        {
            result = ElementFlags.Pdf10;
        }
        else if (a == StringTable.Get(1990473387))
        {
            result = ElementFlags.Pdf10;
        }
        else if (a == StringTable.Get(1990481040))
        {
            result = ElementFlags.Pdf10;
        }

        return result;
    }

    public string GetName()
    {
        return GetNameValue(StringTable.Get(1990473387));
    }

    public void SetName(string a)
    {
        SetNameValue(StringTable.Get(1990473387), a);
    }

    /// <summary>
    /// The base runs first, then the single cached child is dropped.
    /// </summary>
    public override void ClearReferences()
    {
        base.ClearReferences();
        this.Inner = null;
    }
}
