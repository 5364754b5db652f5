/*
 * Wraps a dictionary atom as an element whose atom ownership depends on which keys the dictionary
 * holds, and answers three yes/no questions about two of those keys. Every constructor chains to
 * the parameterless one, which marks the atom as owned. It then initialises from an atom or an
 * indirect object, or attaches to another element's document.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal class DisplayElement : Element {

    private Element.ElementFactory settings;

    public DisplayElement() {
      SetOwnsAtom(true);
    }

    public DisplayElement(Atom a,IndirectObject b):this() {
      if (!Initialize(a,b))
        throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }

    public DisplayElement(IndirectObject a):this() {
      if (!Initialize(a))
        throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }

    public DisplayElement(Element a,CreateMode b=CreateMode.Default):this() {
      if (b==CreateMode.Owned) SetOwnsAtom(true);
      if (b==CreateMode.Borrowed) SetOwnsAtom(false);
      AttachDocument(a.GetDocument());
    }

    internal Element.ElementFactory GetSettings() {
      return settings;
    }

    internal void SetSettings(Element.ElementFactory a) {
      settings=a;
    }

    public override bool Initialize(Atom a,IndirectObject b) {
      DictAtom dict = b.ResolveAtom(a) as DictAtom;
      // A dictionary that holds any of the first three keys but lacks the key IsUnset tests is
      // borrowed, not owned. An empty or unresolved atom keeps ownership.
      if (dict!=null && dict.Count>0) {
        if (dict.HasKey(ManifestStrings.ResolveString(-42021727))||
            dict.HasKey(ManifestStrings.ResolveString(-42073897))||
            dict.HasKey(ManifestStrings.ResolveString(-42019992))) {
          if (!dict.HasKey(ManifestStrings.ResolveString(-42020241)))
            SetOwnsAtom(false);
        }
      }
      return base.Initialize(a,b) && GetAtom() is DictAtom;
    }

    /// <summary>
    /// When GetDictionary returns null, this check and both checks below all return false.
    /// </summary>
    public bool IsUnset() {
      return GetDictionary()!=null && GetDictionary()[ManifestStrings.ResolveString(-42020241)]==null;
    }

    public bool HasPositiveValue() {
      return !IsUnset() && GetDictionary()!=null && GetDictionary()[ManifestStrings.ResolveString(-42021727)]!=null;
    }

    public bool HasNoValue() {
      return !IsUnset() && GetDictionary()!=null && GetDictionary()[ManifestStrings.ResolveString(-42021727)]==null;
    }

}
