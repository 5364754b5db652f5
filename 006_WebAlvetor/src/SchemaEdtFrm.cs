/*
 * Two element types expose keyed values of an underlying atom through typed getters and setters
 * and report them to a ContentVisitor. Constructors throw ArgumentException when Initialize
 * rejects the atom or context. CollectKeys appends its keys after the base's, and GetKeyKind marks
 * its own keys Simple only when the base returns None. Accept walks the keys in a fixed order
 * between BeginElement and EndElement, routing any exception to ReportError. NamedIndexedElement
 * reads one string key and one nullable int key; TextListElement reads string keys and an item
 * list on top of its base's label.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal class NamedIndexedElement : Element
{
    public NamedIndexedElement()
    {
    }

    public NamedIndexedElement(Atom current, IndirectObject context) : this()
    {
        if (!Initialize(current, context))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public NamedIndexedElement(IndirectObject context) : this()
    {
        if (!Initialize(context))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Only sets atom ownership from mode, true for Copy and false for Reference, with Default
    /// leaving the constructor's setting, and attaches x's document.
    /// </summary>
    public NamedIndexedElement(Element x, CreateMode mode = CreateMode.Default) : this()
    {
        if (mode == CreateMode.Copy)
        {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Reference)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(x.GetDocument());
    }

    /// <summary>
    /// Accepts the atom only when the base accepts it and the resulting atom is a DictAtom, so the
    /// Atom constructor throws otherwise.
    /// </summary>
    public override bool Initialize(Atom potential, IndirectObject context)
    {
        return base.Initialize(potential, context) && GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> results)
    {
        // Base keys come first, then this type's index key.
        base.CollectKeys(results);
        results.AddRange(new[] { ManifestStrings.ResolveString(-42020882) });
    }

    public override ElementFlags GetKeyKind(string name)
    {
        // The base's classification wins; only keys it reports as None are checked here.
        ElementFlags uOut = base.GetKeyKind(name);
        if (uOut != ElementFlags.None) return uOut;
        if (name == ManifestStrings.ResolveString(-42045466) || name == ManifestStrings.ResolveString(-42020882))
        {
            uOut = ElementFlags.Simple;
        }
        return uOut;
    }

    public override void Accept(ContentVisitor d)
    {
        try
        {
            // A false return skips the body, but the finally still clears the visitor and calls
            // EndElement, so every BeginElement is paired with EndElement.
            if (!d.BeginElement(this)) return;
            base.Accept(d);
            SetVisitor(d);
            d.BeginKey(ManifestStrings.ResolveString(-42045466));
            string name = GetName4();
            // The value is reported only when non-null and not equal to this sentinel string.
            if (!(name == ManifestStrings.ResolveString(-42023521)) && name != null)
            {
                d.ProcessOperator(name);
            }
            d.BeginKey(ManifestStrings.ResolveString(-42020882));
            // A missing index (null) makes the visitor open a block instead.
            if (!GetIndex().HasValue)
            {
                d.BeginBlock();
            }
            return;
        }
        catch (Exception x)
        {
            // Errors are reported to the visitor instead of propagating to the caller.
            d.ReportError(this, x);
            return;
        }
        finally
        {
            SetVisitor(null);
            d.EndElement(this);
        }
    }

    public string GetName4()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetName(string x)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), x);
    }

    public int? GetIndex()
    {
        return GetIntValue(ManifestStrings.ResolveString(-42020882));
    }

    public void SetIndex(int? x)
    {
        SetIntValue(ManifestStrings.ResolveString(-42020882), x);
    }

    public override void ResetElements()
    {
        base.ResetElements();
    }
}

internal sealed partial class TextListElement : LabelElement3
{
    /// <summary>
    /// Hidden from the debugger; cleared in ResetElements.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> listItems;

    public TextListElement()
    {
    }

    public TextListElement(Atom current, IndirectObject context) : this()
    {
        if (!Initialize(current, context))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public TextListElement(IndirectObject context) : this()
    {
        if (!Initialize(context))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Same as NamedIndexedElement's: sets ownership from mode and attaches x's document.
    /// </summary>
    public TextListElement(Element x, CreateMode mode = CreateMode.Default) : this()
    {
        if (mode == CreateMode.Copy)
        {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Reference)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(x.GetDocument());
    }

    internal override void CollectKeys(List<string> results)
    {
        base.CollectKeys(results);
        // Adds two keys; GetKeyKind also classifies the key written for the label and the note key
        // as Simple.
        results.AddRange(new[] { ManifestStrings.ResolveString(-42070441), ManifestStrings.ResolveString(-42024209) });
    }

    public override ElementFlags GetKeyKind(string name)
    {
        ElementFlags uOut = base.GetKeyKind(name);
        if (uOut != ElementFlags.None) return uOut;
        if (name == ManifestStrings.ResolveString(-42045466)
            || name == ManifestStrings.ResolveString(-42070441)
            || name == ManifestStrings.ResolveString(-42024209)
            || name == ManifestStrings.ResolveString(-42073366))
        {
            uOut = ElementFlags.Simple;
        }
        return uOut;
    }

    public override void Accept(ContentVisitor d)
    {
        try
        {
            if (!d.BeginElement(this)) return;
            base.Accept(d);
            SetVisitor(d);
            d.BeginKey(ManifestStrings.ResolveString(-42045466));
            // GetLabel comes from the base; its value goes under the same key NamedIndexedElement
            // uses for its string.
            string label = GetLabel();
            if (!(label == ManifestStrings.ResolveString(-42010819)) && label != null)
            {
                d.ProcessOperator(label);
            }
            d.BeginKey(ManifestStrings.ResolveString(-42070441));
            string title = GetTitle();
            // A null title opens a block; a non-null title that matches none of three sentinel
            // strings is reported as an operator.
            if (title == null)
            {
                d.BeginBlock();
            }
            if (!(title == ManifestStrings.ResolveString(-42024901)) && !(title == ManifestStrings.ResolveString(-42024911)) && !(title == ManifestStrings.ResolveString(-42024957)) && title != null)
            {
                d.ProcessOperator(title);
            }
            d.BeginKey(ManifestStrings.ResolveString(-42024209));
            IList<string> items = GetItems();
            // Items are read by index with results discarded while listItems carries this
            // element's visitor; the inner finally clears it even if a read throws.
            if (items != null)
            {
                int count = items.Count;
                try
                {
                    listItems.SetVisitor(GetVisitor());
                    for (int counter = 0; counter < count; counter++)
                    {
                        _ = items[counter];
                    }
                }
                finally
                {
                    listItems.SetVisitor(null);
                }
            }
            d.BeginKey(ManifestStrings.ResolveString(-42073366));
            string note = GetNote();
            // The note is reported unless null or one of two sentinel strings.
            if (!(note == ManifestStrings.ResolveString(-42010873)) && !(note == ManifestStrings.ResolveString(-42061333)) && note != null)
            {
                d.ProcessOperator(note);
            }
            return;
        }
        catch (Exception x)
        {
            d.ReportError(this, x);
            return;
        }
        finally
        {
            SetVisitor(null);
            d.EndElement(this);
        }
    }

    public string GetTitle()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42070441));
    }

    public void SetTitle(string x)
    {
        SetStringValue(ManifestStrings.ResolveString(-42070441), x);
    }

    public string GetNote()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42073366));
    }

    public void SetNote(string x)
    {
        SetStringValue(ManifestStrings.ResolveString(-42073366), x);
    }

    public override void ResetElements()
    {
        base.ResetElements();
        // Drops the cached item list after the base reset.
        listItems = null;
    }
}
