/*
 * Models a text element derived from TextElement7 whose Visit walks six keys in order: label,
 * title and caption strings, a target element, an array of MetadataElement2 items and an
 * ElementGroup6 group. A null label, title, caption or item list triggers a dedicated writer call.
 * A label or title that differs from a fixed string-table entry is passed to the writer as text.
 * The target, each non-null item and the group all write into the same writer, so nested elements
 * report through it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class FormattedTextElement : TextElement7
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected Element Target;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ArrayElement<MetadataElement2> Items;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ElementGroup6 Group;

  /// <summary>
  /// Every other constructor chains here, so algc(true) always runs first. InitMode.Exclude in the
  /// parent constructor then calls algc(false) after it.
  /// </summary>
  public FormattedTextElement() { algc(true); }
  public FormattedTextElement(Atom element, ParseContext source) : this() { if (!IsValidFor(element, source)) throw new ArgumentException(StringTable.adwg(1990498551)); }
  public FormattedTextElement(ParseContext source) : this() { if (!IsValidFor(source)) throw new ArgumentException(StringTable.adwg(1990500139)); }
  public FormattedTextElement(Element parent, InitMode state = InitMode.Default) : this()
  {
    if (state == InitMode.Include) algc(true);
    if (state == InitMode.Exclude) algc(false);
    __ne206b58d82add01ce440cdd3(parent.algm());
  }

  /// <summary>
  /// Appends five names after the base class's names, in the order Visit walks the first five keys.
  /// </summary>
  internal override void CollectNames(List<string> a)
  {
    base.CollectNames(a);
    a.AddRange(new[] {
      StringTable.adwg(1990524616), StringTable.adwg(1990499613), StringTable.adwg(1990496783), StringTable.adwg(1990482910), StringTable.adwg(1990473304)
    });
  }

  /// <summary>
  /// The base class answers first; only a key it returns ElementFlags.None for is checked against
  /// the six child keys here.
  /// </summary>
  public override ElementFlags ResolveKey(string element)
  {
    ElementFlags a = base.ResolveKey(element);
    if (a != ElementFlags.None) return a;
    if (element == StringTable.adwg(1990524616))
      a = ElementFlags.Child;
    else if (element == StringTable.adwg(1990499613))
      a = ElementFlags.Child;
    else if (element == StringTable.adwg(1990496783))
      a = ElementFlags.Child;
    else if (element == StringTable.adwg(1990482910))
      a = ElementFlags.Child;
    else if (element == StringTable.adwg(1990473304))
      a = ElementFlags.Child;
    else if (element == StringTable.adwg(1990473288))
      a = ElementFlags.Child;
    return a;
  }

  public override void Visit(ElementWriter result)
  {
    try
    {
      if (result.__n44b977c5a62e178b77d1971d((Element)this) == false) return;
      base.Visit(result);

      algk(result);

      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
      string label = GetLabel();
      if (label == null)
        result.__n939bf9a9f8b22deef6899a7c();
      // A label goes to the writer only when it is non-null and differs from a fixed string-table
      // value. A null label was already reported just above, so it is not reported a second time.
      if (label != StringTable.adwg(1990498619) && label != null)
        result.__nb37deacc37298ade0c624e89(label);

      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
      string title = GetTitle();
      if (title == null)
        result.__n939bf9a9f8b22deef6899a7c();
      // Follows the same rule as the label, but compares against a different string-table value.
      if (title != StringTable.adwg(1990482108) && title != null)
        result.__nb37deacc37298ade0c624e89(title);

      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496783));
      if (GetCaption() == null)
        result.__n939bf9a9f8b22deef6899a7c();

      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990482910));
      Element target = GetTarget();
      // When the target's atom is a NameAtom, its Text is read before the target visits the writer
      // itself.
      if (target != null && target.algo() is NameAtom)
        _ = ((NameAtom)target.algo()).Text;
      if (target != null)
        target.Visit(result);

      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473304));
      ArrayElement<MetadataElement2> items = GetItems();
      if (items == null)
        result.__n939bf9a9f8b22deef6899a7c();
      else
      {
        int count = items.Count;
        try
        {
          // Items holds algj() while the loop runs and is cleared in finally. Null entries are
          // skipped, so three items with one null give two nested visits.
          Items.algk(algj());
          for (int i = 0; i < count; i++)
          {
            MetadataElement2 item = items[i];
            if (item != null)
              item.Visit(result);
          }
        }
        finally { Items.algk(null); }
      }

      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473288));
      ElementGroup6 group = GetGroup();
      if (group != null)
      {
        // When the group's algn() is null and this element's algj() is not,
        // __ne3881a5bc3975940b2d1c5f9 is called on algj() before the group writes into the writer.
        if (group.algn() == null && algj() != null)
          algj().__ne3881a5bc3975940b2d1c5f9();
        group.WriteTo(result);
      }
    }
    catch (Exception ex) { result.__n5af374e949600c2c55db5594(this, ex); }
    finally
    {
      algk(null);
      result.__nc727bfa483894b81e42e2a03(this);
    }
  }

  public string GetTitle() { return alhb(StringTable.adwg(1990499613)); }
  public void SetTitle(string value) { alhc(StringTable.adwg(1990499613), value); }

  public string GetCaption() { return alhb(StringTable.adwg(1990496783)); }
  public void SetCaption(string value) { alhc(StringTable.adwg(1990496783), value); }

  /// <summary>
  /// The base release runs first, then the target, items and group fields are set to null.
  /// </summary>
  public override void Release()
  {
    base.Release();
    Target = null;
    Items = null;
    Group = null;
  }

  /// <summary>
  /// SharedState has no initializer here, so it starts as null.
  /// </summary>
  private static class Defaults
  {
    public static Element.ElementDefault SharedState;
  }
}
