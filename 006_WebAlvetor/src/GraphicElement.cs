/*
 * Wraps a dictionary atom as an element with typed accessors, a key classifier and a visitor walk.
 * The constructors first mark the element as owning its atom, then either initialize it from an
 * atom or reference, throwing if that fails, or attach it to a parent's document. GetKeyKind maps
 * a key to a flag by its length and first character before an exact string compare. Accept reports
 * this class's keys to a visitor in one fixed order and descends into child elements and arrays.
 * ResetElements drops the cached child wrappers that Accept iterates.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class GraphicElement : Element {
/// <summary>
/// Cached wrappers for child values start null. Accept sets a visitor on the array ones only while
/// it iterates them, and ResetElements clears all twelve.
/// </summary>
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> DoubleValues = null;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> StringValues = null;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected FormFieldElement2 Field = null;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AppearanceStream Border = null;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected NumericArrayElement2 Background = null;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected ContainerElement12 Names = null;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected NamedElement6 Link = null;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected ArrayElement<ColorValue2> Segments = null;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected ArrayElement<ImageRecordElement> Markers = null;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected ArrayElement<MetadataElement> Annotations = null;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected ImageElement2 Anchor = null;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected ArrayElement<Line2> Lines = null;
/// <summary>
/// Every other constructor chains here, so each instance starts out owning its atom unless the
/// parent-based constructor changes that.
/// </summary>
public GraphicElement() { SetOwnsAtom(true); }
/// <summary>
/// Initialize, including the dictionary check, must succeed or construction fails with
/// ArgumentException; the reference-only overload below behaves the same way with its own message.
/// </summary>
public GraphicElement(Atom atom, IndirectObject reference) : this() { if (!Initialize(atom, reference)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); }
public GraphicElement(IndirectObject reference) : this() { if (!Initialize(reference)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); }
/// <summary>
/// Default leaves ownership as this() set it, OwnAtom keeps it on, and ShareAtom turns it off.
/// Parent must not be null, because its document is read.
/// </summary>
public GraphicElement(Element parent, CreateMode mode = CreateMode.Default) : this() { if(mode == CreateMode.OwnAtom) SetOwnsAtom(true); if(mode == CreateMode.ShareAtom) SetOwnsAtom(false); AttachDocument(parent.GetDocument()); }

/// <summary>
/// Because of &amp;&amp;, the atom type is checked only after the base succeeds; a non-dictionary
/// atom makes this return false even when the base accepted it.
/// </summary>
public override bool Initialize(Atom atom, IndirectObject reference) { return base.Initialize(atom, reference) && GetAtom() is DictAtom; }
/// <summary>
/// Appends three keys after the base's list. GetKeyKind classifies all three as Atomic: the 'X'
/// two-character case, the three-character case and the seven-character case.
/// </summary>
internal override void CollectKeys(System.Collections.Generic.List<string> keys) { base.CollectKeys(keys); keys.AddRange(new string[]{ ManifestStrings.ResolveString(-42011718), ManifestStrings.ResolveString(-42011725), ManifestStrings.ResolveString(-42011767)}); }

private static class SharedStateHolder
{
  public static Element.ElementFactory Registry = null;
}

/// <summary>
/// A non-None result from the base wins. Otherwise the key's length and first character pick at
/// most a few exact string compares, so a null key or one of length 5 ends with the base's None.
/// </summary>
public override ElementFlags GetKeyKind(string key)
    {
      ElementFlags retVal = base.GetKeyKind(key);
      if (retVal != ElementFlags.None) return (retVal);
      if (key!=null) switch (key.Length)
        {
          // Single-character keys O and P are classified without any string compare; any other
          // single character falls through to None.
          case 1: switch (key[0])
            {
              case 'O' : return (ElementFlags.Atomic);
              case 'P' : return (ElementFlags.Atomic);
            }
            break;
          // For two-character keys the first character only narrows the candidates and the full
          // string must still match, so a key that shares just the first letter gets None.
          case 2: switch (key[0])
            {
              case 'B' : if (key == ManifestStrings.ResolveString(-42070764)) return (ElementFlags.Atomic); break;
              case 'C' : if (key == ManifestStrings.ResolveString(-42011760)) return (ElementFlags.Atomic); break;
              case 'I' : if (key == ManifestStrings.ResolveString(-42011749)) return (ElementFlags.Atomic); break;
              case 'L' : if (key == ManifestStrings.ResolveString(-42011671)) return (ElementFlags.Indirect); break;
              // 'M' has two candidates with different kinds: one is Atomic and the other
              // Inheritable.
              case 'M' :
                if (key == ManifestStrings.ResolveString(-42011699)) return (ElementFlags.Atomic);
                if (key == ManifestStrings.ResolveString(-42011686)) return (ElementFlags.Inheritable);
                break;
              case 'N' :
                if (key == ManifestStrings.ResolveString(-42011649)) return (ElementFlags.Indirect);
                if (key == ManifestStrings.ResolveString(-42011660)) return (ElementFlags.Indirect);
                break;
              case 'R' : if (key == ManifestStrings.ResolveString(-42012017)) return (ElementFlags.Indirect); break;
              case 'S' : if (key == ManifestStrings.ResolveString(-42011674)) return (ElementFlags.Indirect); break;
              case 'X' : if (key == ManifestStrings.ResolveString(-42011718)) return (ElementFlags.Atomic); break;
            }
            break;
          // Lengths 3, 4, 6, 7 and 8 each have exactly one candidate; length 5 and lengths above 8
          // have none.
          case 3: if (key == ManifestStrings.ResolveString(-42011725)) return (ElementFlags.Atomic); break;
          case 4: if (key == ManifestStrings.ResolveString(-42045466)) return (ElementFlags.Atomic); break;
          case 6: if (key == ManifestStrings.ResolveString(-42012638)) return (ElementFlags.Inheritable); break;
          case 7: if (key == ManifestStrings.ResolveString(-42011767)) return (ElementFlags.Atomic); break;
          case 8: if (key == ManifestStrings.ResolveString(-42011693)) return (ElementFlags.Inheritable); break;
        }
      return (retVal);
    }
/// <summary>
/// Walks the properties in a fixed order, calling visitor.Visit with each key name before handling
/// that key, so visitors can rely on the sequence. Any exception is passed to ReportError instead
/// of propagating, and the finally block always clears the visitor and calls EndElement, even when
/// BeginElement(this) returns false.
/// </summary>
public override void Accept(ContentVisitor visitor)
    {
      try
      {
        // base.Accept runs after BeginElement accepts this element and before any of this class's
        // own keys are reported.
        if (!visitor.BeginElement(this)) return;
        base.Accept(visitor);
        // Stores the visitor so that GetVisitor() returns it for the array fields and for the
        // EndBlock calls below.
        SetVisitor(visitor);
        visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
        string label;
        label = GetLabel();
        // The label goes to ProcessOperator only when it is non-null and differs from one resolved
        // string; its key has already been announced either way.
        if (!(label == ManifestStrings.ResolveString(-42012609) || label == null)) visitor.ProcessOperator(label);
        visitor.BeginKey(ManifestStrings.ResolveString(-42011718));
        // BeginBlock is called only when no caption is set.
        if (GetCaption() == null) visitor.BeginBlock();
        visitor.BeginKey(ManifestStrings.ResolveString(-42011749));
        GetDescription();
        visitor.BeginKey(ManifestStrings.ResolveString(-42011725));
        System.Collections.Generic.IList<double> doubles;
        doubles = GetDoubleValues();
        if(doubles!=null)
        {
          int count;
          count = doubles.Count;
          // A list whose length is not 12 is reported through SetSize(12, count) but is still
          // walked to its real length. For example, 10 values give SetSize(12, 10) followed by ten
          // reads.
          if (count != 12) visitor.SetSize(12, count);
          try
          {
            // The field's visitor is set only while elements are read by index, and the finally
            // block resets it even if a read throws; the values read are discarded.
            DoubleValues.SetVisitor(GetVisitor());
            for (int i=0; i<count; i += 1)
            {
              _ = doubles[i];
            }
          }
          finally
          {
            DoubleValues.SetVisitor(null);
          }
        }
        visitor.BeginKey(ManifestStrings.ResolveString(-42011767));
        System.Collections.Generic.IList<string> strings;
        strings = GetStringValues();
        if(strings!=null)
        {
          int count;
          count = strings.Count;
          try
          {
            // Follows the double-list pattern but has no expected-length check.
            StringValues.SetVisitor(GetVisitor());
            for (int i=0; i<count; i += 1)
            {
              _ = strings[i];
            }
          }
          finally
          {
            StringValues.SetVisitor(null);
          }
        }
        visitor.BeginKey(ManifestStrings.ResolveString(-42011760));
        System.Nullable<double> offset;
        offset = GetOffset();
        // Only a negative offset is reported. A null value makes the lifted < comparison false,
        // and an offset of 0 or 3 is skipped.
        if(offset < 0 && offset!=null) visitor.ProcessOperator(offset.ToString());
        visitor.BeginKey(ManifestStrings.ResolveString(-42071027));
        FormFieldElement2 transform;
        transform = GetField();
        // Child elements are passed the same visitor instance that this element received.
        if(transform!=null) transform.Accept(visitor);
        visitor.BeginKey(ManifestStrings.ResolveString(-42070639));
        AppearanceStream border;
        border = GetBorder();
        if(border!=null) {
                    // EndBlock is sent before descending only when the border has no reference and
                    // a visitor is stored.
                    if (border.GetReference() == null && GetVisitor() != null)
                        GetVisitor().EndBlock();
                    border.Accept(visitor);
                }
        visitor.BeginKey(ManifestStrings.ResolveString(-42070764));
        NumericArrayElement2 background;
        background = GetBackground();
        if(background!=null) background.Accept(visitor);
        visitor.BeginKey(ManifestStrings.ResolveString(-42012017));
        ContainerElement12 stroke;
        stroke = GetNames();
        if(stroke!=null) stroke.Accept(visitor);
        visitor.BeginKey(ManifestStrings.ResolveString(-42011671));
        NamedElement6 shadow;
        shadow = GetLink();
        if(shadow!=null) shadow.Accept(visitor);
        visitor.BeginKey(ManifestStrings.ResolveString(-42011674));
        ArrayElement<ColorValue2> segments;
        segments = GetSegments();
        if(segments!=null)
        {
          int count;
          count = segments.Count;
          try
          {
            // Null entries are skipped and non-null ones are visited in index order; the marker,
            // annotation and line arrays below follow the same rule.
            Segments.SetVisitor(GetVisitor());
            for (int i=0; i<count; i += 1)
            {
              ColorValue2 segment = segments[i];
              if(segment!=null) segment.Accept(visitor);
            }
          }
          finally
          {
            Segments.SetVisitor(null);
          }
        }
        visitor.BeginKey(ManifestStrings.ResolveString(-42011649));
        ArrayElement<ImageRecordElement> markers;
        markers = GetMarkers();
        if(markers!=null)
        {
          int count;
          count = markers.Count;
          try
          {
            Markers.SetVisitor(GetVisitor());
            for (int i=0; i<count; i += 1)
            {
              ImageRecordElement marker = markers[i];
              if(marker!=null) marker.Accept(visitor);
            }
          }
          finally
          {
            Markers.SetVisitor(null);
          }
        }
        visitor.BeginKey(ManifestStrings.ResolveString(-42011660));
        GetEnabled();
        visitor.BeginKey(ManifestStrings.ResolveString(-42011699));
        string hint;
        hint = GetHint();
        // The hint is reported unless it is null or equals either of two resolved strings.
        if (!(hint == ManifestStrings.ResolveString(-42046231) || hint == ManifestStrings.ResolveString(-42011889) || hint == null)) visitor.ProcessOperator(hint);
        visitor.BeginKey(ManifestStrings.ResolveString(-42011686));
        ArrayElement<MetadataElement> annotations;
        annotations = GetAnnotations();
        if(annotations!=null)
        {
          int count;
          count = annotations.Count;
          try
          {
            Annotations.SetVisitor(GetVisitor());
            for (int i=0; i<count; i += 1)
            {
              MetadataElement annotation = annotations[i];
              if(annotation!=null) annotation.Accept(visitor);
            }
          }
          finally
          {
            Annotations.SetVisitor(null);
          }
        }
        visitor.BeginKey(ManifestStrings.ResolveString(-42011693));
        ImageElement2 anchor;
        anchor = GetAnchor();
        if(anchor!=null) {
                    // Follows the border rule: EndBlock comes before visiting an anchor that has
                    // no reference.
                    if (anchor.GetReference() == null && GetVisitor() != null)
                        GetVisitor().EndBlock();
                    anchor.Accept(visitor);
                }
        visitor.BeginKey(ManifestStrings.ResolveString(-42012638));
        ArrayElement<Line2> lines;
        lines = GetLines();
        if(lines!=null)
        {
          int count;
          count = lines.Count;
          try
          {
            Lines.SetVisitor(GetVisitor());
            for (int i=0; i<count; i += 1)
            {
              Line2 line = lines[i];
              if(line!=null) line.Accept(visitor);
            }
          }
          finally
          {
            Lines.SetVisitor(null);
          }
        }
        return;
      }
      catch(Exception ex)
      {
        // After an exception the remaining keys are not visited, but everything reported before it
        // stands.
        visitor.ReportError(this, ex);
        return;
      }
      finally
      {
        // The stored visitor is cleared before EndElement, so GetVisitor() already returns null
        // when the visitor sees the element end.
        SetVisitor(null);
        visitor.EndElement(this);
      }
    }
         /// <summary>
         /// Each accessor pair reads or writes one dictionary key through the base's typed helpers.
         /// The label key is the one GetKeyKind classifies as Atomic in its length-4 case, and the
         /// first key Accept reports.
         /// </summary>
         public string GetLabel() { return GetStringValue(ManifestStrings.ResolveString(-42045466)); }
         public void SetLabel(string value) { SetStringValue(ManifestStrings.ResolveString(-42045466), value); }
         /// <summary>
         /// Caption and description are stored as name values rather than strings; their keys are
         /// the Atomic 'X' and 'I' cases of GetKeyKind.
         /// </summary>
         public string GetCaption() { return GetNameValue(ManifestStrings.ResolveString(-42011718)); }
         public void SetCaption(string value) { SetNameValue(ManifestStrings.ResolveString(-42011718), value); }
         public string GetDescription() { return GetNameValue(ManifestStrings.ResolveString(-42011749)); }
         public void SetDescription(string value) { SetNameValue(ManifestStrings.ResolveString(-42011749), value); }
         /// <summary>
         /// GetKeyKind marks the offset key as Atomic (the 'C' case) and the enabled key as
         /// Indirect (one of the 'N' cases).
         /// </summary>
         public System.Nullable<double> GetOffset() { return GetDoubleValue(ManifestStrings.ResolveString(-42011760)); }
         public void SetOffset(System.Nullable<double> value) { SetDoubleValue(ManifestStrings.ResolveString(-42011760), value); }
         public System.Nullable<bool> GetEnabled() { return GetBoolValue(ManifestStrings.ResolveString(-42011660)); }
         public void SetEnabled(System.Nullable<bool> value) { SetBoolValue(ManifestStrings.ResolveString(-42011660), value); }
         /// <summary>
         /// The hint key is the Atomic one of the two 'M' candidates in GetKeyKind.
         /// </summary>
         public string GetHint() { return GetStringValue(ManifestStrings.ResolveString(-42011699)); }
         public void SetHint(string value) { SetStringValue(ManifestStrings.ResolveString(-42011699), value); }
/// <exclude/>
///<summary>Release managed states here in derived instances.</summary>
 public override void ResetElements() {
  // The base is reset first, then all twelve cached child wrappers are dropped.
  base.ResetElements();
  DoubleValues = null;
  StringValues = null;
  Field = null;
  Border = null;
  Background = null;
  Names = null;
  Link = null;
  Segments = null;
  Markers = null;
  Annotations = null;
  Anchor = null;
  Lines = null;
}
}
