/*
 * Models an element built on ElementBase3 that holds a type name, an enabled flag, a name, a hint,
 * a tooltip and a text value, and replays them to a ContentVisitor. It owns its atom by default
 * unless created with Merge. Otherwise it follows the shared pattern: loaded from an atom or
 * indirect object with ArgumentException on rejection, or created empty in an owner's document.
 * GetKeyKind sorts its keys into three treatments (pruning on error, ignoring on merge, and
 * content), and Accept visits each of them in a fixed order. It keeps no cached child elements, so
 * ResetElements only defers to the base.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;

internal sealed partial class SettingsElement : ElementBase3
{
    public SettingsElement() : 
            base()
    {
        // New instances own their atom by default; in the shown constructors only the Merge option
        // turns this off.
        SetOwnsAtom( true );
    }

    public SettingsElement(Atom atom, IndirectObject source)
        : this()
    {
        if (!Initialize( atom, source ))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public SettingsElement(IndirectObject source)
        : this()
    {
        if (!Initialize( source ))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public SettingsElement(Element owner, CreateMode where = CreateMode.Append)
        : this()
    {
        // Append keeps the owned default from the parameterless constructor, Prepend sets it
        // again, and Merge clears it.
        if (where == CreateMode.Prepend)
        {
            SetOwnsAtom( true );
        }
        if (where == CreateMode.Merge)
        {
            SetOwnsAtom( false );
        }
        AttachDocument( owner.GetDocument() );
    }

    internal override void CollectKeys(List<string> what)
    {
        base.CollectKeys( what );
        // Only two of the six keys classified in GetKeyKind are added here, after the base keys.
        what.AddRange( new string[]{ ManifestStrings.ResolveString(-42070989), ManifestStrings.ResolveString(-42032679) } );
    }

    public override ElementFlags GetKeyKind(string tag)
    {
        ElementFlags o = base.GetKeyKind( tag );
        if (o != ElementFlags.Ignore)
        {
            return o;
        }
        // Keys the base ignores are checked in order: three are pruned on error, two are ignored
        // when merging, one is treated as content, and anything else stays Ignore.
        if (tag == ManifestStrings.ResolveString(-42070989)
            || tag == ManifestStrings.ResolveString(-42017063)
            || tag == ManifestStrings.ResolveString(-42008641))
        {
            o = ElementFlags.PruneWhenError;
        }
        else if (tag == ManifestStrings.ResolveString(-42030862)
            || tag == ManifestStrings.ResolveString(-42032679))
        {
            o = ElementFlags.IgnoreMerge;
        }
        else if (tag == ManifestStrings.ResolveString(-42074012))
        {
            o = ElementFlags.Content;
        }
        return o;
    }

    public override void Accept(ContentVisitor out_doc)
    {
        try
        {
            // Returning here still runs finally, so EndElement is always called after
            // BeginElement.
            if (!out_doc.BeginElement( this ))
            {
                return;
            }
            base.Accept( out_doc );
            SetVisitor( out_doc );
            out_doc.BeginKey( ManifestStrings.ResolveString(-42070989) );
            string href = GetTypeName();
            if (href == null)
            {
                out_doc.BeginBlock();
            }
            // A null type name opens a block instead; one specific resolved value is also kept
            // from ProcessOperator.
            if (href != ManifestStrings.ResolveString(-42022451) && href != null)
            {
                out_doc.ProcessOperator( href );
            }
            out_doc.BeginKey( ManifestStrings.ResolveString(-42017063) );
            // Each remaining value is read after its key is opened, in the same order as the keys.
            GetEnabled();
            out_doc.BeginKey( ManifestStrings.ResolveString(-42008641) );
            GetName();
            out_doc.BeginKey( ManifestStrings.ResolveString(-42030862) );
            GetHint();
            out_doc.BeginKey( ManifestStrings.ResolveString(-42032679) );
            GetTooltip();
            out_doc.BeginKey( ManifestStrings.ResolveString(-42074012) );
            _ = Text;
        }
        catch (System.Exception ex)
        {
            // Exceptions are reported to the visitor, not rethrown.
            out_doc.ReportError( this, ex );
        }
        finally
        {
            SetVisitor( null );
            out_doc.EndElement( this );
        }
    }

    public bool? GetEnabled()
    {
        // The nullable result can also carry no value, besides true and false.
        return this.GetBoolValue( ManifestStrings.ResolveString(-42017063) );
    }

    public void SetEnabled(bool? value)
    {
        this.SetBoolValue( ManifestStrings.ResolveString(-42017063), value );
    }

    public string GetName()
    {
        return this.GetStringValue( ManifestStrings.ResolveString(-42008641) );
    }

    public void SetName(string value)
    {
        this.SetStringValue( ManifestStrings.ResolveString(-42008641), value );
    }

    public string GetHint()
    {
        return this.GetNameValue( ManifestStrings.ResolveString(-42030862) );
    }

    public void SetHint(string value)
    {
        this.SetNameValue( ManifestStrings.ResolveString(-42030862), value );
    }

    public string GetTooltip()
    {
        return this.GetNameValue( ManifestStrings.ResolveString(-42032679) );
    }

    public void SetTooltip(string value)
    {
        this.SetNameValue( ManifestStrings.ResolveString(-42032679), value );
    }

    public override string Text
    {
        // Text is kept as a string value under the key that GetKeyKind marks as Content.
        get { return this.GetStringValue( ManifestStrings.ResolveString(-42074012) ); }
        set { this.SetStringValue( ManifestStrings.ResolveString(-42074012), value ); }
    }

    public override void ResetElements()
    {
        base.ResetElements();
    }
}
