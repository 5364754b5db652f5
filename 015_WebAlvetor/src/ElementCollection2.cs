/*
 * Holds three keyed parts: an array of nested collections, a flat list of alternating name and
 * value elements, and a string array. WriteTo reports each key to the writer in that order and
 * reports counts that break the shape rules, so an odd-length pair list or a string array whose
 * length is not two is flagged. CreateChild builds nested collections that share this collection's
 * definition. CreateItem builds pair entries: even positions get a plain Element, and odd
 * positions get the definition's result, a type-specific default, or a validated new T0. Every
 * constructor first runs the parameterless one, then validates or copies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Element that represents tagged data each of whose values is an element of the type specified
/// by the type parameter.
/// </summary>
/// <typeparam name="T0">The type of the data associated with each tag.</typeparam>
sealed partial class ElementCollection2<T0> : ResourceElement where T0 : Element, new()
{
  #region Private Data

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  ArrayElement<ElementCollection2<T0>> fastF;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  ArrayElement<Element> fastG;

  /// <summary>
  /// WriteTo attaches this field, not the list returned by jgv, to the writer during the string
  /// pass, and detaches it in a finally block.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  AtomicArrayElement<String> fastH;

  #endregion // Private Data

  /// <summary>
  /// Every other constructor chains here, so algc(true) always runs first. Only the copy
  /// constructor's Write mode replaces it with false.
  /// </summary>
  public ElementCollection2() {
    algc(true);
  }

  /// <summary>
  /// The constructor throws ArgumentException when Validate rejects the atom, so a constructed
  /// instance has always passed validation.
  /// </summary>
  public ElementCollection2(Atom atom, ParseContext context) : this() {
    if (!Validate(atom, context)) throw new ArgumentException(StringTable.adwg(1990498551));
  }

  public ElementCollection2(ParseContext context) : this() {
    if (!__nd9102399f31803ef01d79549(context)) throw new ArgumentException(StringTable.adwg(1990500139));
  }

  /// <summary>
  /// Default mode keeps the true setting from the parameterless constructor, Read repeats it, and
  /// Write switches it to false. The element's algm() value is then passed on.
  /// </summary>
  public ElementCollection2(Element element, InitMode mode = InitMode.Default) : this() {
    if (mode == InitMode.Read) algc(true);
    if (mode == InitMode.Write) algc(false);
    __ne206b58d82add01ce440cdd3(element.algm());
  }

  /// <summary>
  /// The base class decides first. Only when it returns Unknown are the three own keys checked, and
  /// these are the same three keys WriteTo reports.
  /// </summary>
  public override ElementFlags GetKeyKind(string tag) {
    var b = base.GetKeyKind(tag);
    if (b != ElementFlags.Unknown) return b;

    if (tag == StringTable.adwg(1990483343) || tag == StringTable.adwg(1990496761) || tag == StringTable.adwg(1990476609))
      return ElementFlags.Valid;
    return ElementFlags.Unknown;
  }

  /// <summary>
  /// The early return below still runs the outer finally, so algk(null) and the closing writer call
  /// happen even for an element that was already written. Exceptions are handed to the writer
  /// instead of escaping.
  /// </summary>
  public override void WriteTo(ElementWriter writer) {
    try {

      // Return immediately if written.
      if (!writer.__n44b977c5a62e178b77d1971d((Element)this)) return;

      base.WriteTo(writer);
      algk(writer);

      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990483343));
      // Each non-null nested collection is written recursively while the array is attached to the
      // writer. Null entries are skipped silently.
      ArrayElement<ElementCollection2<T0>> children = jgp();
      if (children != null) {
        try {
          children.algk(writer);
          int count = children.Count;
          for (int idx = 0; idx < count; ++idx) {
            ElementCollection2<T0> child = children[idx];
            if (child != null) child.WriteTo(writer);
          }
        }
        finally { children.algk(null); }
      }

      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496761));
      ArrayElement<Element> list = jgs();
      if (list != null) {
        try {
          list.algk(writer);
          int count = list.Count;
          // An odd count means the last name has no value. For example, 5 entries is reported as
          // (5, 6).
          if (count % 2 == 1) writer.__n5db584360d07c81a5d3b3759(count, count + 1);
          for (int idx = 0; idx < count; ++idx) {
            Element element = list[idx];
            if (element != null) {
              // Even positions are names. The writer gets the index and the name, and if algv() is
              // null, a NameAtom is reported as expected against the actual atom type.
              if (idx % 2 == 0) {
                writer.__n44b977c5a62e178b77d1971d(idx);
                writer.__nf263c38df661fc96378e06d6(element.algn());
                if (element.algv() == null) writer.__neddfe75ca795c36e5a3997c6(typeof(NameAtom).Name, element.algo().GetType().Name, element.algo());
              }
              if (idx % 2 == 1) {
                // Values are written only when they are T0. Otherwise the index and a mismatch
                // between T0 and the actual type are reported.
                if (element is T0) element.WriteTo(writer);
                else {
                  writer.__n44b977c5a62e178b77d1971d(idx);
                  writer.__neddfe75ca795c36e5a3997c6(typeof(T0).Name, element.GetType().Name, element.algo());
                }
              }
            }
          }
        }
        finally { list.algk(null); }
      }

      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476609));
      IList<string> str = jgv();
      if (str != null) {
        try {
          fastH.algk(writer);
          int count = str.Count;
          // Exactly two strings are expected, so 3 strings reports (2, 3). The entries are read
          // but nothing is written for them.
          if (count != 2) writer.__n5db584360d07c81a5d3b3759(2, count);
          for (int idx = 0; idx < count; ++idx) {
            _ = str[idx];
          }
        }
        finally { fastH.algk(null); }
      }

    } catch (Exception e) { writer.__n5af374e949600c2c55db5594(this, e); }
    finally { algk(null); writer.__nc727bfa483894b81e42e2a03(this); }
  }

  /// <summary>
  /// The atom goes through table.nxd before construction. The new child inherits this collection's
  /// definition, so its own items use the same factory. It returns null when validation fails.
  /// </summary>
  private Element CreateChild(Atom atom, ParseContext table, object context)
  {
    // Validate and Ensure ownership.
    table.nxd(atom);

    // Construct.
    ElementCollection2<T0> instance = new ElementCollection2<T0>();
    if (instance.Validate(atom, table))
    {
      instance.SetDefinition(GetDefinition());
      return instance;
    }
    return null;
  }

  private Element CreateItem(Atom atom, ParseContext table, object context)
  {
    // The context must be a boxed int, since any other value throws InvalidCastException. Its
    // parity picks the slot: index 4 builds a plain name Element, and index 5 builds data.
    if ((int)context % 2 == 0)
    {
      // Create default object for everything but data.

      return new Element(atom, table);
    }
    else
    {
      // Use factories for creating data objects.

      if (GetDefinition() != null)
        return GetDefinition().Invoke(atom, table, context);

      // A definition, when present, overrides these type checks. Three of the listed types share
      // the same DefaultContext builder.
      if (typeof(T0) == typeof(ContentElement7))
        return DefaultContext.ajxj(atom, table, context);
      else if (typeof(T0) == typeof(CompositeElement2))
        return DefaultContext.ajwx(atom, table, context);
      else if (typeof(T0) == typeof(ListElement2))
        return DefaultContext.ajwx(atom, table, context);
      else if (typeof(T0) == typeof(Element))
        return DefaultContext.ajwx(atom, table, context);

      // Default: Create and initialize.

      T0 data = new T0();
      // It returns null rather than throwing when the new T0 rejects the atom.
      return data.Validate(atom, table) ? data : null;
    }
  }
}
