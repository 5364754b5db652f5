/*
 * An element whose value must be an AtomDictionary, holding a label, a description, two value
 * elements and a link to a following ReferenceElement. Write visits these keys in a fixed order
 * and announces each one to the writer. It reports a null label, passes most non-null labels on,
 * and then writes the next item recursively, so one call writes a whole chain of items.
 * GetFirstElement and GetSecondElement resolve their keys on first use through algr() and algm()
 * and cache the result. Reset clears those caches and the next link.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ReferenceElement : Element
{
    /// <summary>
    /// Built only when its key resolves to an AtomValue or TextAtom. Otherwise it stays null and
    /// the lookup is repeated on every call.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element FirstElement;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element SecondElement;
    /// <summary>
    /// Next item in the chain. Write recurses into it after writing this item's own keys.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ReferenceElement NextItem;

    public ReferenceElement()
    {
    }

    public ReferenceElement(Atom name, ParseContext context)
    : this()
    {
        if (!IsValid(name, context))
            throw new ArgumentException(StringTable.adwg(1990498551));
    }

    public ReferenceElement(ParseContext context)
    : this()
    {
        if (!IsValid(context))
            throw new ArgumentException(StringTable.adwg(1990500139));
    }

    public ReferenceElement(Element source, InitMode mode = InitMode.Full)
    : this()
    {
        if (mode == InitMode.Empty)
            algc(true);
        if (mode == InitMode.TopLevelOnly)
            algc(false);
        __ne206b58d82add01ce440cdd3(source.algm());
    }

    public override bool IsValid(Atom name, ParseContext context)
    {
        return base.IsValid(name, context) && algo() is AtomDictionary;
    }

    internal override void AddKeys(List<string> keys)
    {
        base.AddKeys(keys);
        // Four keys are added here. GetNodeType also marks a fifth key, the one announced just
        // before the next item is written, as Known.
        keys.AddRange(new string[] { StringTable.adwg(1990515619), StringTable.adwg(1990503333), StringTable.adwg(1990499619), StringTable.adwg(1990494997) });
    }

    public override ElementFlags GetNodeType(string key)
    {
        ElementFlags flags = base.GetNodeType(key);
        // A classification from the base class wins; the five keys are checked only when the base
        // returns None.
        if (flags != ElementFlags.None)
            return flags;
        if (key == StringTable.adwg(1990515619)
            || key == StringTable.adwg(1990503333)
            || key == StringTable.adwg(1990499619)
            || key == StringTable.adwg(1990494997)
            || key == StringTable.adwg(1990515627))
            flags = ElementFlags.Known;
        return flags;
    }

    public override void Write(ElementWriter writer)
    {
        try
        {
            if (!writer.__n44b977c5a62e178b77d1971d(this))
                return;
            base.Write(writer);
            algk(writer);
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990515619));
            string label = GetLabel();
            if (label == null)
                writer.__n939bf9a9f8b22deef6899a7c();
            // The label goes to the writer only when it is non-null and differs from two table
            // strings, one of which is the same entry used as the first element's key.
            if (label != StringTable.adwg(1990499619) && label != StringTable.adwg(1990499804) && label != null)
                writer.__nb37deacc37298ade0c624e89(label);
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990503333));
            // The description is read, but its value is not used.
            GetDescription();
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499619));
            Element first = GetFirstElement();
            // Each value is read as an integer or as text depending on its atom type, and the
            // result is discarded.
            if (first != null && first.algo() is AtomValue firstValue)
                _ = firstValue.IntegerValue;
            if (first != null && first.algo() is TextAtom firstText)
                _ = firstText.amxf;
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990494997));
            Element second = GetSecondElement();
            if (second != null && second.algo() is AtomValue secondValue)
                _ = secondValue.IntegerValue;
            if (second != null && second.algo() is TextAtom secondText)
                _ = secondText.amxf;
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990515627));
            ReferenceElement next = GetNextItem();
            // The next item is written inside this item's try block, so its own failures are
            // caught and reported by its own Write.
            if (next != null)
                next.Write(writer);
        }
        catch (Exception ex)
        {
            writer.__n5af374e949600c2c55db5594(this, ex);
        }
        finally
        {
            algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }

    public string GetLabel()
    {
        // Label and description use different accessor pairs, alhb/alhc and alhh/alhi, each under
        // its own key.
        return alhb(StringTable.adwg(1990515619));
    }

    public void SetLabel(string value)
    {
        alhc(StringTable.adwg(1990515619), value);
    }

    public string GetDescription()
    {
        return alhh(StringTable.adwg(1990503333));
    }

    public void SetDescription(string value)
    {
        alhi(StringTable.adwg(1990503333), value);
    }

    public Element GetFirstElement()
    {
        if (FirstElement == null)
        {
            // The key atom comes from the dictionary in algr() and is resolved through algm().nxd.
            // Any other atom type leaves FirstElement null.
            Atom key = algr()[StringTable.adwg(1990499619)];
            Atom target = algm().nxd(key);
            if (target != null && (target is AtomValue || target is TextAtom))
                FirstElement = new Element(key, algm());
        }
        return FirstElement;
    }

    public Element GetSecondElement()
    {
        if (SecondElement == null)
        {
            // The same lookup as GetFirstElement, but under the second key.
            Atom key = algr()[StringTable.adwg(1990494997)];
            Atom target = algm().nxd(key);
            if (target != null && (target is AtomValue || target is TextAtom))
                SecondElement = new Element(key, algm());
        }
        return SecondElement;
    }

    public override void Reset()
    {
        base.Reset();
        // Clearing these caches makes the next getter call rebuild them from the current
        // dictionary.
        FirstElement = null;
        SecondElement = null;
        NextItem = null;
    }

    private static class ItemDoaHolder
    {
        public static Element.ElementDefault ItemDoa;
    }
}
