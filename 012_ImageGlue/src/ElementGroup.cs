/*
 * An element holding three arrays, Children, Strings and Records, plus a label kept under a named
 * key. It adds four key names to its base names, and its flag lookup answers those keys and one
 * more. Publishing writes a marker for each key and then that key's content. While an array is
 * iterated, its algk is set to algj() and reset to null in a finally. Errors are reported to the
 * writer rather than thrown, and the closing calls run on every path.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed partial class ElementGroup : FlagHelpers
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> Children;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> Strings;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<bmi> Records;
    /// <summary>
    /// Every other constructor chains here, so algc(true) is the default.
    /// </summary>
    public ElementGroup()
    {
        algc(true);
    }
    public ElementGroup(Atom atom, ElementSource context)
        : this()
    {
        // A false result from initialisation becomes an ArgumentException.
        if (!__n5f9ad7b0bc63e4dfce07837f(atom, context))
            throw new ArgumentException(StringTable.akyj(-1244047829));
    }
    public ElementGroup(ElementSource context)
        : this()
    {
        if (!__n5f9ad7b0bc63e4dfce07837f(context))
            throw new ArgumentException(StringTable.akyj(-1244048905));
    }
    public ElementGroup(Element wrapper, CreateMode flags = 0)
        : this()
    {
        // Flags are compared with ==, not tested as bits. WrapAtoms switches to algc(false),
        // HomogeneousAtoms repeats the default, and 0 or a combined value keeps true.
        if (flags == CreateMode.HomogeneousAtoms)
        {
            algc(true);
        }
        if (flags == CreateMode.WrapAtoms)
        {
            algc(false);
        }
        // A null wrapper throws NullReferenceException here.
        __n3b4daa83e2591d7dec20af44(wrapper.algm());
    }
    internal override void __n2459c1dab77c001398796ba0(List<string> names)
    {
        base.__n2459c1dab77c001398796ba0(names);
        names.AddRange(new string[] {
            StringTable.akyj(-1244048447),
            StringTable.akyj(-1244030629),
            StringTable.akyj(-1244045385),
            StringTable.akyj(-1244006069)
        });
    }
    public override ElementFlags __n287c6bcb7df5859dbd54518a(string key)
    {
        // A nonzero answer from the base wins; keys that neither the base nor this class knows
        // give 0.
        ElementFlags flags = base.__n287c6bcb7df5859dbd54518a(key);
        if (flags != 0) return flags;
        if (key == StringTable.akyj(-1244048447)) { flags = ElementFlags.Core; }
        else if (key == StringTable.akyj(-1244030629)) { flags = ElementFlags.Text; }
        else if (key == StringTable.akyj(-1244045385)) { flags = ElementFlags.Core; }
        else if (key == StringTable.akyj(-1244006069)) { flags = ElementFlags.Core; }
        else if (key == StringTable.akyj(-1244006019)) { flags = ElementFlags.Core; }
        return flags;
    }
    public override void __nf3a88f246e8d2dfce9357070(ElementWriter publish)
    {
        try
        {
            // Returning here still runs the finally, so algk(null) and the closing call happen
            // even when the writer declines this element.
            if (!publish.__n56304f509b014d6fe9a27dc5(this)) return;
            base.__nf3a88f246e8d2dfce9357070(publish);
            algk(publish);
            publish.__n56304f509b014d6fe9a27dc5(StringTable.akyj(-1244048447));
            // A null ojj() and the one special value take different paths: null is written through
            // a separate call, and the special value is not written at all.
            string t414 = ojj();
            if (t414 == null)
            {
                publish.__ne6bbdf14ac8918b9ae7c323d();
            }
            else if (t414 != StringTable.akyj(-1244032575))
            {
                publish.__nd352346653c566a90690a32c(t414);
            }
            publish.__n56304f509b014d6fe9a27dc5(StringTable.akyj(-1244030629));
            GetLabel();
            publish.__n56304f509b014d6fe9a27dc5(StringTable.akyj(-1244045385));
            int i;
            ArrayElement<Element> props = qaf();
            if (props != null)
            {
                int cnt = props.Count;
                try
                {
                    // Each array's algk is set for its loop and cleared in a finally, so an
                    // exception from a child does not leave it pointing at algj(). Null children
                    // are skipped.
                    Children.algk(algj());
                    for (i = 0; i < cnt; i++)
                    {
                        Element a = props[i];
                        if (a != null)
                        {
                            a.__nf3a88f246e8d2dfce9357070(publish);
                        }
                    }
                }
                finally
                {
                    Children.algk(null);
                }
            }
            publish.__n56304f509b014d6fe9a27dc5(StringTable.akyj(-1244006069));
            IList<string> vals = qah();
            if (vals != null)
            {
                int cnt = vals.Count;
                try
                {
                    Strings.algk(algj());
                    for (i = 0; i < cnt; i++)
                    {
                        _ = vals[i];
                    }
                }
                finally
                {
                    Strings.algk(null);
                }
            }
            publish.__n56304f509b014d6fe9a27dc5(StringTable.akyj(-1244006019));
            ArrayElement<bmi> store = qaj();
            if (store != null)
            {
                int cnt = store.Count;
                try
                {
                    Records.algk(algj());
                    for (i = 0; i < cnt; i++)
                    {
                        bmi a = store[i];
                        if (a != null)
                        {
                            a.__nf3a88f246e8d2dfce9357070(publish);
                        }
                    }
                }
                finally
                {
                    Records.algk(null);
                }
            }
            return;
        }
        catch (Exception e)
        {
            // The exception is handed to the writer and swallowed, so the caller sees a normal
            // return.
            publish.__n619cce9df4145b7237e4a67a(this, e);
            return;
        }
        finally
        {
            algk(null);
            publish.__n828734a569e1625b75192828(this);
        }
    }
    public string GetLabel()
    {
        return alhh(StringTable.akyj(-1244030629));
    }
    public void SetLabel(string value)
    {
        // The label is stored under the same key whose marker precedes GetLabel during publishing.
        alhi(StringTable.akyj(-1244030629), value);
    }
    public override void __n1765fc12e51556b913d2f035()
    {
        // Base cleanup runs first, then the three arrays are dropped.
        base.__n1765fc12e51556b913d2f035();
        Children = null;
        Strings = null;
        Records = null;
    }
    private static class ElementKeyCache
    {
        public static Element.dnz Key;
    }
}
