/*
 * An element, direct by default, whose content must be a ContentStream. Attribute flags come first
 * from the base class, then from an optional child group, then from four local keys: three
 * required and one array. Write emits the child group or a null, the count, the color space, walks
 * the value list while the value array borrows the owner, and writes a list item. Load validates
 * against a ContentStream built over the given context's data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

  internal sealed partial class DoubleArrayElement : Element
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ColorSpaceElement CachedOverlay;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> ValueArray;

    /// <summary>
    /// New instances start direct; only the InitMode constructor can turn this off.
    /// </summary>
    public DoubleArrayElement()
      : base()
    {
      this.SetDirect(true);
    }

    public DoubleArrayElement(Atom atom, ParseContext context)
      : this()
    {
      if (!this.IsValidFor(atom, context))
        throw new ArgumentException(StringTable.Get(1990498551));
    }

    public DoubleArrayElement(ParseContext context)
      : this()
    {
      if (!this.IsValidFor(context))
        throw new ArgumentException(StringTable.Get(1990500139));
    }

    public DoubleArrayElement(Element that, InitMode option = InitMode.Default)
      : this()
    {
      if (option == InitMode.Enabled)
        this.SetDirect(true);
      if (option == InitMode.Disabled)
        this.SetDirect(false);
      this.Load(that.GetParseContext());
    }

    /// <summary>
    /// Wraps the incoming data in a ContentStream and validates against it; the result of
    /// IsValidFor is not checked, so a failed check does not throw here as it does in the
    /// validating constructors.
    /// </summary>
    protected override void Load(ParseContext that)
    {
      this.IsValidFor((ParseContext) new ContentStream(that.Data));
    }

    /// <summary>
    /// Both the base check and a ContentStream as the element's stream are required.
    /// </summary>
    public override bool IsValidFor(Atom atom, ParseContext from)
    {
      return base.IsValidFor(atom, from) && this.GetStream() is ContentStream;
    }

    internal override void CollectAttributeNames(List<string> values)
    {
      base.CollectAttributeNames(values);
      values.AddRange((IEnumerable<string>) new string[1]
      {
        StringTable.Get(1990503333)
      });
    }

    /// <summary>
    /// Lookup order is base flags, then the child group's flags, then this type's own keys; the
    /// first result other than None wins.
    /// </summary>
    public override ElementFlags GetAttributeKind(string field)
    {
      ElementFlags kind = base.GetAttributeKind(field);
      if (kind != ElementFlags.None)
        return kind;
      ElementGroup6 group = this.GetChildNode();
      if (group != null)
      {
        kind = group.GetFlagsForName(field);
        if (kind != ElementFlags.None)
          return kind;
      }
      if (field == StringTable.Get(1990503333) || field == StringTable.Get(1990481088) || field == StringTable.Get(1990505674))
        return ElementFlags.Required;
      if (field == StringTable.Get(1990496354))
        return ElementFlags.Array;
      return kind;
    }

    public override void Write(ElementWriter theWriter)
    {
      try
      {
        if (!theWriter.Begin((Element) this))
          return;
        base.Write(theWriter);
        this.SetOwner(theWriter);
        ElementGroup6 group = this.GetChildNode();
        // A missing child group is written as an explicit null, so the slot is filled either way.
        if (group != null)
          group.WriteTo(theWriter);
        else
          theWriter.WriteNull();
        theWriter.Begin(StringTable.Get(1990503333));
        if (!this.GetItemCount().HasValue)
          theWriter.WriteNull();
        theWriter.Begin(StringTable.Get(1990481088));
        ColorSpaceElement colorSpace = this.GetColorSpace();
        if (colorSpace != null)
          colorSpace.Write(theWriter);
        theWriter.Begin(StringTable.Get(1990505674));
        IList<double> values = this.GetValues();
        if (values != null)
        {
          int count = values.Count;
          // The value array holds the element's owner only while the values are walked; finally
          // clears it again, even if the walk throws.
          try
          {
            this.ValueArray.SetOwner(this.GetOwner());
            for (int index = 0; index < count; ++index)
            {
              _ = values[index];
            }
          }
          finally
          {
            this.ValueArray.SetOwner(null);
          }
        }
        theWriter.Begin(StringTable.Get(1990496354));
        ListItemElement item = this.GetListItem();
        if (item != null)
        {
          // A list item with no reference makes the owner ensure its resources before the item is
          // written; without an owner the item is written directly.
          if (item.GetReference() == null && this.GetOwner() != null)
            this.GetOwner().EnsureResources();
          item.Write(theWriter);
        }
      }
      catch (Exception ex)
      {
        // Any exception is reported to the writer and not rethrown.
        theWriter.ReportError(this, ex);
      }
      finally
      {
        // Clears the owner on every exit, including the early return when Begin refuses the
        // element.
        this.SetOwner(null);
        theWriter.End(this);
      }
    }

    public ElementGroup6 GetChildNode() => this.GetGroup();

    public int? GetItemCount() => this.GetInt32(StringTable.Get(1990503333));

    public void SetItemCount(int? value) => this.SetInt32(StringTable.Get(1990503333), value);

    public override void Reset()
    {
      // Drops the cached color-space overlay and value array along with the base state.
      base.Reset();
      this.CachedOverlay = (ColorSpaceElement) null;
      this.ValueArray = (AtomicArrayElement<double>) null;
    }

    private static class DefaultStyleHolder
    {
      public static Element.ElementDefault DefaultStyle;
    }
  }
