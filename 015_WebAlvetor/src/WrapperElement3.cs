/*
 * A colour-space element subclass. It reports every attribute name its base leaves unclassified as
 * Recursive. When written, it emits one key followed by the element returned from kvx(), using the
 * same writer open, error and close sequence as the other elements.
 */
using System;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class WrapperElement3 : ColorSpaceElement
{
    public WrapperElement3() : base()
    {
    }

    /// <summary>

    /// インスタンスを初期化します。

    /// </summary>

    public WrapperElement3(Atom name, ParseContext data) : this()
    {
        if (!IsValid(name, data)) {throw new System.ArgumentException(StringTable.adwg(1990498551));}
    }

    /// <summary>

    /// インスタンスを初期化します。

    /// </summary>

    public WrapperElement3(ParseContext data) : this()
    {
        if (!__nd9102399f31803ef01d79549(data)) {throw new System.ArgumentException(StringTable.adwg(1990500139));}
    }

    /// <summary>

    /// インスタンスを初期化します。

    /// </summary>

    public WrapperElement3(WebAlvetor.IG.Elements.Element elem, InitMode copyType = InitMode.DataReference ): this()
    {
        if (copyType == InitMode.DataReferenceByValue) algc(true);
        if (copyType == InitMode.CloneByValue) algc(false);
        __ne206b58d82add01ce440cdd3(elem.algm());
    }

    public override ElementFlags GetAttributeKind(System.String name)
    {
        var baseResult = base.GetAttributeKind(name);
        if (baseResult != 0) return baseResult;
        // Any name the base returns 0 for is treated as Recursive.
        return ElementFlags.Recursive;
    }

    /// <summary>
    /// Exceptions go to the writer's error call and are swallowed, and the finally block always
    /// resets algk and closes the element.
    /// </summary>
    public override void Write(ElementWriter a)
    {
        try
        {
            if (!a.__n44b977c5a62e178b77d1971d(this)) return;

            base.Write(a);
            algk(a);

            a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496559));
            var v0 = kvx();
            if (v0 == null) {
                a.__n939bf9a9f8b22deef6899a7c();
            }
            if (v0 != null) {
                v0.Write(a);
            }
        }
        catch (Exception ex)
        {
            a.__n5af374e949600c2c55db5594(this, ex);
            return;
        }
        finally
        {
            algk(null);
            a.__nc727bfa483894b81e42e2a03(this);
        }
    }
}
