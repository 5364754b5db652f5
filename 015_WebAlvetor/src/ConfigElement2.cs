using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Light-weight element that holds a label, a pair of numbers, a set of optional values and a list of strings.
/// </summary>
sealed partial class ConfigElement2 : Element {

  // Data.
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<Int32> numberSlots;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<String> textSlots;

  public ConfigElement2() { }

  // Constructors.

    /// <summary>Construct from the specified atom if it is valid else throw.</summary>
    /// <param name="atom">The atom from which the object is constructed.</param>
    /// <param name="context">The context that owns the atoms.</param>
    /// <exception cref="ArgumentException"> If the specified atom is not valid as determined by
    /// <see cref="IsValid(Atom, ParseContext)"/>.
    /// </exception>
    public ConfigElement2(Atom atom, ParseContext context) : this() {
      if (!IsValid(atom, context)) throw new ArgumentException(StringTable.adwg(1990498551));
    }

    /// <summary>Construct an element from the specified context if it contains a valid instance else throw.</summary>
    /// <param name="context">The context to use for generating any and all atoms.</param>
    /// <exception cref="ArgumentException"> If no valid instance of the object is available in the specified context.</exception>
    public ConfigElement2(ParseContext context) : this() {
      if (!__nd9102399f31803ef01d79549(context)) throw new ArgumentException(StringTable.adwg(1990500139));
    }

    /// <summary>Construct a copy of the specified element.</summary>
    /// <param name="element">The element to copy.</param>
    /// <param name="mode">How the copy is initialized.</param>
    public ConfigElement2(Element element, InitMode mode = InitMode.Default) : this() {
      if (mode == InitMode.Read) algc(true);
      if (mode == InitMode.Write) algc(false);
      __ne206b58d82add01ce440cdd3(element.algm());
    }

  // Element overrides.

    public override bool IsValid(Atom atom, ParseContext context) {
      // Valid only when the underlying atom is a dictionary.
      return base.IsValid(atom, context) && algo() is AtomDictionary;
    }

    internal override void AddKeys(List<string> keys) {
      base.AddKeys(keys);
      // Adds the key for the two-number entry, which is written second in WriteTo.
      keys.AddRange(new string[] { StringTable.adwg(1990499597) });
    }

    public override ElementFlags GetKeyKind(string tag) {
      var b = base.GetKeyKind(tag);
      if (b != ElementFlags.Unknown) return b;

      // These single-letter tags are accepted alongside the four keys used by WriteTo.
      switch (tag) {
      case "D":
      case "O":
      case "P":
      case "R":
      case "T":
        b = ElementFlags.Valid;
        break;
      default:
        if (tag == StringTable.adwg(1990524616) || tag == StringTable.adwg(1990480218) || tag == StringTable.adwg(1990480227) || tag == StringTable.adwg(1990480244))
          b = ElementFlags.Valid;
        break;
      }
      return b;
    }

    public override void WriteTo(ElementWriter target) {
      try {

      // Return immediately if written.
      if (!target.__n44b977c5a62e178b77d1971d((Element)this)) return;

      base.WriteTo(target);
      algk(target);

      target.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
      string label = GetLabel();
      // The label is skipped when it is null or equal to a fixed default string.
      if (!(label == StringTable.adwg(1990482895)) && label != null) target.__nb37deacc37298ade0c624e89(label);

      target.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499597));
      IList<int> list = jhb();
      if (list == null) target.__n939bf9a9f8b22deef6899a7c();
      else {
        int count = list.Count;
        // Exactly two numbers are expected; a different count is reported, and the numbers are
        // still processed.
        if (count != 2) target.__n5db584360d07c81a5d3b3759(2, count);
        try {
          // algk binds the slot array only for the duration of the loop; the finally block always
          // unsets it.
          numberSlots.algk(algj());
          for (int idx = 0; idx < count; ++idx) {
            int value = list[idx];
            // Only negative values are written out as text.
            if (value < 0) target.__nb37deacc37298ade0c624e89(value.ToString());
          }
        }
        finally { numberSlots.algk(null); }
      }

      target.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480218));
      // Each getter reads its own key right after that key is selected; the returned values are
      // not used.
      GetWidth();
      target.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499619));
      GetHeight();
      target.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499519));
      GetOffsetX();
      target.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990515627));
      GetVisible();
      target.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480227));
      GetEnabled();
      target.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990515619));
      GetDepth();

      target.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480244));
      IList<string> str = jhp();
      if (str != null) {
        int count = str.Count;
        try {
          // As with numberSlots, the binding is scoped to the loop, and the entries are only read.
          textSlots.algk(algj());
          for (int idx = 0; idx < count; ++idx) {
            _ = str[idx];
          }
        }
        finally { textSlots.algk(null); }
      }

      } catch (Exception e) { target.__n5af374e949600c2c55db5594(this, e); }
      finally { algk(null); target.__nc727bfa483894b81e42e2a03(this); }
    }

  // Value Accessors.
  public string GetLabel() { return alhb(StringTable.adwg(1990524616)); }
  public void SetLabel(string value) { alhc(StringTable.adwg(1990524616), value); }
  public int? GetWidth() { return alhd(StringTable.adwg(1990480218)); }
  public void SetWidth(int? value) { alhe(StringTable.adwg(1990480218), value); }
  public int? GetHeight() { return alhd(StringTable.adwg(1990499619)); }
  public void SetHeight(int? value) { alhe(StringTable.adwg(1990499619), value); }
  public int? GetOffsetX() { return alhd(StringTable.adwg(1990499519)); }
  public void SetOffsetX(int? value) { alhe(StringTable.adwg(1990499519), value); }
  public bool? GetVisible() { return alhj(StringTable.adwg(1990515627)); }
  public void SetVisible(bool? value) { alhk(StringTable.adwg(1990515627), value); }
  public bool? GetEnabled() { return alhj(StringTable.adwg(1990480227)); }
  public void SetEnabled(bool? value) { alhk(StringTable.adwg(1990480227), value); }
  public int? GetDepth() { return alhd(StringTable.adwg(1990515619)); }
  public void SetDepth(int? value) { alhe(StringTable.adwg(1990515619), value); }

  // Element overrides.
  public override void Reset() {
    base.Reset();
    // The cached slot arrays are dropped so they are rebuilt from the reset state.
    numberSlots = null;
    textSlots = null;
  }
}
