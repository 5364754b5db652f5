/// <summary>
/// Describes one element kind through its attribute keys: AppendAttributeNames lists eight keys
/// after the base names, and GetKeyKind classifies a key. The typed getters and setters read and
/// store each value under its table key. Write emits the base element, then announces each key
/// through the writer in a fixed order. Absent name, order, prefix, suffix and limit values are
/// reported through writer.__n939bf9a9f8b22deef6899a7c, and the name and order are written only
/// when they pass the checks in Write. Exceptions raised while writing go to
/// writer.__n5af374e949600c2c55db5594, and the finally block always runs algk(null) and
/// writer.__nc727bfa483894b81e42e2a03(this).
/// </summary>
internal sealed class LayoutElement7 : BorderElement2 {
  /// <summary>Default constructor.</summary>
  public LayoutElement7() {
  }
  /// <summary>Atom constructor.</summary>
  public LayoutElement7(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this() {
    // Every constructor chains to the default constructor first. A failed check on the atom or
    // context throws ArgumentException.
    if (!__nd9102399f31803ef01d79549(atom, context)) {
      throw new System.ArgumentException(StringTable.adwg(1990498551));
    }
  }
  /// <summary>Context constructor.</summary>
  public LayoutElement7(ParseContext context) : this() {
    if (!__nd9102399f31803ef01d79549(context)) {
      throw new System.ArgumentException(StringTable.adwg(1990500139));
    }
  }
  /// <summary>Element constructor.</summary>
  public LayoutElement7(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Shallow) : this() {
    // Deep calls algc(true), Clone calls algc(false), and Shallow calls neither. Values are then
    // copied from source.algm(), so a null source throws NullReferenceException.
    if (mode == InitMode.Deep) {
      algc(true);
    }
    if (mode == InitMode.Clone) {
      algc(false);
    }
    __ne206b58d82add01ce440cdd3(source.algm());
  }
  internal override void AppendAttributeNames(System.Collections.Generic.List<string> names) {
    // The base names come first, so the eight keys added here follow them; the list is appended
    // to, not cleared.
    base.AppendAttributeNames(names);
    names.AddRange(new string[] {
                  StringTable.adwg(1990503502), 
                  StringTable.adwg(1990515619), 
                  StringTable.adwg(1990499519), 
                  StringTable.adwg(1990499605), 
                  StringTable.adwg(1990475426), 
                  StringTable.adwg(1990475435), 
                  StringTable.adwg(1990499619), 
                  StringTable.adwg(1990496757)});
  }
  public override ElementFlags GetKeyKind(string name) {
    // A non-None base result is returned unchanged. The name key and the one-letter keys R, O, U
    // and P are Standard; the first name, last name and note keys are Restricted; the enabled key
    // is Required; any other name stays None.
    ElementFlags flags = base.GetKeyKind(name);
    if (flags != ElementFlags.None) {
      return flags;
    }
    if (name == StringTable.adwg(1990503502) || name == "R" || name == "O" || name == "U" || name == "P") {
      flags = ElementFlags.Standard;
    }
    else if (name == StringTable.adwg(1990475426) || name == StringTable.adwg(1990475435) || name == StringTable.adwg(1990496757)) {
      flags = ElementFlags.Restricted;
    }
    else if (name == StringTable.adwg(1990477304)) {
      flags = ElementFlags.Required;
    }
    return flags;
  }
  public override void Write(ElementWriter writer) {
    try {
      if (!writer.__n44b977c5a62e178b77d1971d(this)) {
        return;
      }
      base.Write(writer);
      algk(writer);
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990503502));
      string name = Name();
      // A null name is reported through writer.__n939bf9a9f8b22deef6899a7c and not written. A
      // non-null name is written unless it equals the one table string it is compared with.
      if (name == null) {
        writer.__n939bf9a9f8b22deef6899a7c();
      }
      if (!(name == StringTable.adwg(1990483320)) && (name != null)) {
        writer.__nb37deacc37298ade0c624e89(name);
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990515619));
      {
        System.Nullable<int> order = GetOrder();
        // An absent order is reported the same way as a null name. A present order is written only
        // outside 2 through 5 inclusive: 7 or 1 is written as text, while 2, 3, 4 and 5 are not.
        if (!order.HasValue) {
          writer.__n939bf9a9f8b22deef6899a7c();
        }
        if (order.HasValue) {
          int value = order.GetValueOrDefault();
          if (value < 2 || value > 5) {
            writer.__nb37deacc37298ade0c624e89(order.ToString());
          }
        }
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499519));
      // For prefix, suffix and limit, the only call made after the key is the absence report, made
      // when the value is null or has no value.
      if (GetPrefix() == null) {
        writer.__n939bf9a9f8b22deef6899a7c();
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499605));
      if (GetSuffix() == null) {
        writer.__n939bf9a9f8b22deef6899a7c();
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990475426));
      GetFirstName();
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990475435));
      GetLastName();
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499619));
      if (!GetLimit().HasValue) {
        writer.__n939bf9a9f8b22deef6899a7c();
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496757));
      GetNote();
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477304));
      GetEnabled();
    }
    catch (System.Exception exception) {
      writer.__n5af374e949600c2c55db5594(this,exception);
    }
    finally {
      algk(null);
      writer.__nc727bfa483894b81e42e2a03(this);
    }
  }
  public System.Nullable<int> GetOrder() {
    // Order and limit are stored as nullable ints through alhd/alhe, and the name parts and note
    // as strings through alhh/alhi. Enabled is stored as a nullable bool through alhj/alhk. Each
    // uses the key that Write announces for it.
    return alhd(StringTable.adwg(1990515619));
  }
  public void SetOrder(System.Nullable<int> value) {
    alhe(StringTable.adwg(1990515619),value);
  }
  public string GetPrefix() {
    return alhh(StringTable.adwg(1990499519));
  }
  public void SetPrefix(string value) {
    alhi(StringTable.adwg(1990499519),value);
  }
  public string GetSuffix() {
    return alhh(StringTable.adwg(1990499605));
  }
  public void SetSuffix(string value) {
    alhi(StringTable.adwg(1990499605),value);
  }
  public string GetFirstName() {
    return alhh(StringTable.adwg(1990475426));
  }
  public void SetFirstName(string value) {
    alhi(StringTable.adwg(1990475426),value);
  }
  public string GetLastName() {
    return alhh(StringTable.adwg(1990475435));
  }
  public void SetLastName(string value) {
    alhi(StringTable.adwg(1990475435),value);
  }
  public System.Nullable<int> GetLimit() {
    return alhd(StringTable.adwg(1990499619));
  }
  public void SetLimit(System.Nullable<int> value) {
    alhe(StringTable.adwg(1990499619),value);
  }
  public string GetNote() {
    return alhh(StringTable.adwg(1990496757));
  }
  public void SetNote(string value) {
    alhi(StringTable.adwg(1990496757),value);
  }
  public System.Nullable<bool> GetEnabled() {
    return alhj(StringTable.adwg(1990477304));
  }
  public void SetEnabled(System.Nullable<bool> value) {
    alhk(StringTable.adwg(1990477304),value);
  }
  public override void ReleaseChildren() {
    base.ReleaseChildren();
  }
}
