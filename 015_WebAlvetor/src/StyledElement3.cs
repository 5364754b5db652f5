/*
 * A document element whose four accessor pairs read and write attribute values by key through base
 * helpers: two string pairs through alhb/alhc, a third through alhh/alhi and a nullable double
 * through alhf/alhg. GetAttributeKind and CollectPropertyNames describe these keys to the base
 * element, and Write serialises them with a fifth value from kwi() through an ElementWriter.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class StyledElement3 : WebAlvetor.IG.Elements.Element
{
    /// <summary>
    /// The cached value is hidden from the debugger and cleared by ResetState.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]

    protected FormField cachedStyle;

    public StyledElement3() : base()

    {

    }

    /// <summary>

    /// インスタンスを初期化します。

    /// </summary>

    public StyledElement3(WebAlvetor.IG.Atoms.Atom name, ParseContext data) : this()
    {
        // Throws ArgumentException when CanAttach rejects the pair, which also requires algo() to
        // be an AtomDictionary.
        if (!CanAttach(name, data)) {throw new System.ArgumentException(StringTable.adwg(1990498551));}
    }

    /// <summary>

    /// インスタンスを初期化します。

    /// </summary>

    public StyledElement3(ParseContext data) : this()
    {
        if (!__nd9102399f31803ef01d79549(data)) {throw new System.ArgumentException(StringTable.adwg(1990500139));}
    }

    /// <summary>

    /// インスタンスを初期化します。

    /// </summary>

    public StyledElement3(WebAlvetor.IG.Elements.Element elem, InitMode copyType = InitMode.DataReference ): this()
    {
        // DataReferenceByValue calls algc(true) and CloneByValue calls algc(false). The default
        // DataReference calls neither before taking elem.algm().
        if (copyType == InitMode.DataReferenceByValue) algc(true);
        if (copyType == InitMode.CloneByValue)         algc(false);
        __ne206b58d82add01ce440cdd3(elem.algm());
    }

    public override bool CanAttach(WebAlvetor.IG.Atoms.Atom name, ParseContext data)
    {
        return base.CanAttach(name, data) && algo() is AtomDictionary;
    }

    /// <summary>
    /// Adds the caption, width and kwi() keys. The two name keys are reported only by
    /// GetAttributeKind.
    /// </summary>
    internal override void CollectPropertyNames(System.Collections.Generic.List<string> atoms)
    {
        base.CollectPropertyNames(atoms);
        atoms.AddRange(new []
        {
             StringTable.adwg(1990487697)
            ,StringTable.adwg(1990487737)
            ,StringTable.adwg(1990494997)
        });
    }

    /// <summary>
    /// A non-zero base result wins. Otherwise the five keys written by Write are reported as Memory
    /// and any other name gives 0.
    /// </summary>
    public override ElementFlags GetAttributeKind(System.String name)
    {
        var baseResult = base.GetAttributeKind(name);
        if (baseResult != 0) return baseResult;
        if (name == StringTable.adwg(1990524616)
            || name == StringTable.adwg(1990499613)
            || name == StringTable.adwg(1990487697)
            || name == StringTable.adwg(1990487737)
            || name == StringTable.adwg(1990494997))
        {
            baseResult = ElementFlags.Memory;
        }
        return baseResult;
    }

    /// <summary>
    /// Nothing is written if the writer's opening call refuses this element. Each key is emitted
    /// before its value, in a fixed order.
    /// </summary>
    public override void Write(ElementWriter a)
    {
        try
        {
            if (!a.__n44b977c5a62e178b77d1971d(this)) return;

            base.Write(a);
            algk(a);

            a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
            var v0 = GetPrimaryName();
            // The value is skipped when it equals a fixed default string or is null. The secondary
            // name below has two such defaults.
            if (v0 != StringTable.adwg(1990487756) && v0 != null) {
                a.__nb37deacc37298ade0c624e89(v0);
            }
            a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
            var v1 = GetSecondaryName();
            if (v1 != StringTable.adwg(1990487763) && v1 != StringTable.adwg(1990487788) && v1 != null) {
                a.__nb37deacc37298ade0c624e89(v1);
            }
            a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487697));
            if (GetCaption() == null) {
                a.__n939bf9a9f8b22deef6899a7c();
            }
            a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487737));
            if (!GetWidth().HasValue) {
                a.__n939bf9a9f8b22deef6899a7c();
            }
            a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990494997));
            var v4 = kwi();
            if (v4 == null) {
                a.__n939bf9a9f8b22deef6899a7c();
            }
            if (v4 != null) {
                v4.Write(a);
            }
        }
        catch (Exception ex)
        {
            // Any exception is passed to the writer with this element and is not rethrown. The
            // finally block still runs after this return.
            a.__n5af374e949600c2c55db5594(this, ex);
            return;
        }
        finally
        {
            // Clears the writer set by algk(a) and makes the writer's closing call, whether the
            // body returned early, finished or failed.
            algk(null);
            a.__nc727bfa483894b81e42e2a03(this);
        }
    }

    public System.String GetPrimaryName()
    {
        return alhb(StringTable.adwg(1990524616));
    }

    public void SetPrimaryName(System.String value)
    {
        alhc(StringTable.adwg(1990524616), value);
    }

    public System.String GetSecondaryName()
    {
        return alhb(StringTable.adwg(1990499613));
    }

    public void SetSecondaryName(System.String value)
    {
        alhc(StringTable.adwg(1990499613), value);
    }

    public System.String GetCaption()
    {
        return alhh(StringTable.adwg(1990487697));
    }

    public void SetCaption(System.String value)
    {
        alhi(StringTable.adwg(1990487697), value);
    }

    public double? GetWidth()
    {
        return alhf(StringTable.adwg(1990487737));
    }

    public void SetWidth(double? value)
    {
        alhg(StringTable.adwg(1990487737), value);
    }

    public override void ResetState()
    {
        base.ResetState();
        cachedStyle = null;

    }
    private static class StaticDefaults

    {

       public static WebAlvetor.IG.Elements.Element.ElementDefault DefaultSettings;

    }
}
