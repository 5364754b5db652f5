/*
 * An element built from an atom, from a parse context or as a copy of another element; the first
 * two constructors throw ArgumentException when validation fails. Its name lives under one
 * string-table key, which is registered as a required name and, with a second key, resolves to
 * built-in actions. Rendering runs inside a guarded block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ElementWrapper3 : Element {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element wrappedElement;
    public ElementWrapper3() { }
    public ElementWrapper3(Atom atom, ParseContext context) : this() {
        if (!this.IsValidFor(atom, context))
            throw new ArgumentException(StringTable.adwg(1990498551));
    }
    public ElementWrapper3(ParseContext context) : this() {
        if (!this.__nd9102399f31803ef01d79549(context))
            throw new ArgumentException(StringTable.adwg(1990500139));
    }
    public ElementWrapper3(Element source, InitMode mode = default) : this() {
        // The default mode calls algc in neither branch; PreserveCopy passes true and FlattenCopy
        // false, before the source's algm() result is taken over.
        if (mode is InitMode.PreserveCopy)
            this.algc(true);
        if (mode is InitMode.FlattenCopy)
            this.algc(false);
        this.__ne206b58d82add01ce440cdd3(source.algm());
    }
    public override bool IsValidFor(Atom atom, ParseContext context) =>
        base.IsValidFor(atom, context) && algo() is AtomDictionary;
    internal override void AddRequiredNames(List<string> names) {
        base.AddRequiredNames(names);
        names.AddRange(new string[] { StringTable.adwg(1990481799) });
    }
    public override ElementFlags ResolveKeyword(string keyword) {
        ElementFlags flags = base.ResolveKeyword(keyword);
        // A non-None flag from the base wins, so these two keywords apply only when the base does
        // not already recognise them.
        if (flags is not ElementFlags.None)
            return flags;
        return keyword == StringTable.adwg(1990481799) ? ElementFlags.BuiltInActions : keyword == StringTable.adwg(1990477756) ? ElementFlags.BuiltInActions : ElementFlags.None;
    }
    public override void Render(ElementWriter writer) {
        try {
            // Returning here still runs the finally block, so algk(null) and the closing writer
            // call happen even when the writer declines this element.
            if (!writer.__n44b977c5a62e178b77d1971d(this))
                return;
            base.Render(writer);
            this.algk(writer);
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990481799));
            if (this.GetName() == null)
                writer.__n939bf9a9f8b22deef6899a7c();
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477756));
            Element target = this.zij();
            if (target != null && this.algj() != null)
                this.algj().__nf263c38df661fc96378e06d6(target.algn());
        } catch (Exception ex) {
            // Exceptions go to the writer and are not rethrown, so one failing element does not
            // abort the surrounding render.
            writer.__n5af374e949600c2c55db5594(this, ex);
        } finally {
            this.algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }
    public string GetName() => alhh(StringTable.adwg(1990481799));
    public void SetName(string value) { alhi(StringTable.adwg(1990481799), value); }
    public override void Reset() {
        base.Reset();
        this.wrappedElement = null;
    }
}
