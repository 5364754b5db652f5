/*
 * Wraps a native atom handle of the name kind, whose text lives in a string property, with
 * equality and ordering delegated to Atom. NormalizeName turns a string into a text form of a
 * name, with a shortcut for names made only of ASCII letters and digits.
 */
using System;
using System.ComponentModel;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;

[Category("Component")]
sealed internal class NameAtom : Atom, IEquatable<NameAtom>, IComparable<NameAtom> {
  internal NameAtom(AtomHandle handle): base(handle) { }
  [Category("Settings")]
  [System.ComponentModel.Description("Create a name atom.")]
  public NameAtom() => Handle = AtomHandle.Create(AtomFlags.Name);
  [Category("Settings")]
  [System.ComponentModel.Description("Create a name atom from a string.")]
  public NameAtom(String text) { Handle = AtomHandle.Create(AtomFlags.Name); Handle.SetStringProp(LookupKeys.LookupKey16, 0, text); System.GC.KeepAlive(this); }
  [Category("Settings")]
  [System.ComponentModel.Description("The text of the name.")]
  public String Text { get { return Handle.GetStringProp(LookupKeys.LookupKey16, 0); } set { Handle.SetStringProp(LookupKeys.LookupKey16, 0, value); System.GC.KeepAlive(this); } }
  [Category("Settings")]
  [System.ComponentModel.Description("Test whether the two NameAtoms are the same.")]
  public new bool Equals(NameAtom other) => base.Equals(other);
  public int CompareTo(NameAtom other) { return base.CompareTo(other); }
  [Category("Settings")]
  public static String NormalizeName(String name) { Boolean plain = false;
    for (Int32 index = 0; index < name.Length; index++) { Char c = name[index];
      plain = (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9');
      if (!plain) break; }
    // Other names are formatted by a temporary NameAtom, which the using block disposes once
    // ToString returns.
    if (plain) return ManifestStrings.ResolveString(-42045708) + name; using (NameAtom atom = new NameAtom(name)) { return atom.ToString(); } }
}
