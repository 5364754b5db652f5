/*
 * Wraps an atom of the name kind. Constructors create its data and can store an initial text, and
 * Text replaces that stored string. Equality and ordering come from the base Atom. QuoteIfNeeded
 * prefixes purely alphanumeric text and formats any other text through a temporary NameAtom.
 */
using System;
using System.ComponentModel;

using WebAlvetor.IG.Atoms;

[Category("Component")]
internal sealed class NameAtom : Atom, IEquatable<NameAtom>, IComparable<NameAtom>
{
    internal NameAtom(AtomData data) : base(data)
    {
    }

    [Category("Settings")]
    [Description("Create a name atom.")]
    public NameAtom()
    {
        Data = AtomData.Create(AtomKind2.Name);
    }

    [Category("Settings")]
    [Description("Create a name atom from a string.")]
    public NameAtom(string text)
    {
        Data = AtomData.Create(AtomKind2.Name);
        Data.SetString(KeyHashes.KeyHash16, 0, text);
        // GC.KeepAlive keeps this object reachable until after Data has been written.
        GC.KeepAlive(this);
    }

    [Category("Settings")]
    [Description("The text of the name.")]
    public string Text
    {
        set
        {
            Data.SetString(KeyHashes.KeyHash16, 0, value);
            GC.KeepAlive(this);
        }
    }

    [Category("Settings")]
    [Description("Test whether the two NameAtoms are the same.")]
    public bool Equals(NameAtom other)
    {
        return base.Equals(other);
    }

    public int CompareTo(NameAtom other)
    {
        return base.CompareTo(other);
    }

    [Category("Settings")]
    public static string QuoteIfNeeded(string text)
    {
        // plain ends true only if every character is an ASCII letter or digit. For example, "Ab1"
        // is plain, while "a b" stops at the space. An empty string skips the loop, so plain stays
        // false and takes the atom path. A null text throws NullReferenceException at text.Length.
        bool plain = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            plain = (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9');
            if (!plain)
            {
                break;
            }
        }
        if (plain)
        {
            return StringTable.Get(1990524890) + text;
        }
        // The temporary atom is disposed by using after ToString produces the result.
        using (NameAtom atom = new NameAtom(text))
        {
            return atom.ToString();
        }
    }
}
