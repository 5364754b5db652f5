/*
 * Wraps dictionary-like document atoms as typed elements and walks their entries with a
 * ContentVisitor, alongside a few small helpers: a holder for two PixMaps, a tile factory, a
 * wrapper for an unmanaged call, and a collection-to-array copier. Every element's Accept follows
 * the same order: it opens itself on the visitor, lets the base class visit its own keys, binds
 * the visitor to itself, then announces each key with BeginKey and visits that key's value.
 * Several keys call BeginBlock when their value is null. Exceptions are passed to ReportError
 * rather than rethrown, and a finally block always unbinds the visitor and calls EndElement.
 * ResetElements runs the base reset and then drops the cached child wrappers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class GeometryElement : DoubleArrayElement
{
  /// <summary>
  /// Cached wrapper for one child array; Accept binds the visitor to it only while reading entries,
  /// and ResetElements sets it back to null.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> Samples;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> SamplePair;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ArrayElement<SampleElement> SubElements;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<bool> Toggles;

  /// <summary>
  /// The other constructors chain through here, so atom ownership starts at whatever the base class
  /// sets.
  /// </summary>
  public GeometryElement()
  {
  }

  public GeometryElement(Atom atom, IndirectObject document)
    : this()
  {
    // A false result from Initialize becomes an ArgumentException, so no caller ever receives a
    // partly initialized element.
    if (!this.Initialize(atom, document))
      throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
  }

  public GeometryElement(IndirectObject document)
    : this()
  {
    if (!this.Initialize(document))
      throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
  }

  public GeometryElement(Element parent, CreateMode mode = CreateMode.Default)
    : this()
  {
    // CreateMode.Default matches neither case, which leaves atom ownership as the parameterless
    // constructor set it.
    switch (mode)
    {
      case CreateMode.OwnAtom:
        this.SetOwnsAtom(true);
        break;
      case CreateMode.ShareAtom:
        this.SetOwnsAtom(false);
        break;
    }
    // The new element joins its parent's document; a null parent throws NullReferenceException at
    // this point.
    this.AttachDocument(parent.GetDocument());
  }

  /// <summary>
  /// Adds three names after the base keys, while GetKeyKind recognises five, so two of the
  /// recognised keys are classified but not listed here.
  /// </summary>
  internal override void CollectKeys(List<string> keys)
  {
    base.CollectKeys(keys);
    keys.AddRange(new string[3]
    {
      ManifestStrings.ResolveString(-42064030),
      ManifestStrings.ResolveString(-42064016),
      ManifestStrings.ResolveString(-42041916)
    });
  }

  public override ElementFlags GetKeyKind(string key)
  {
    // The base classification takes priority, and this class's own keys are checked only when the
    // base returns None.
    ElementFlags flags = base.GetKeyKind(key);
    if (flags != ElementFlags.None)
      return flags;
    if (!(key == ManifestStrings.ResolveString(-42064030)))
    {
      if (!(key == ManifestStrings.ResolveString(-42064016)) && !(key == ManifestStrings.ResolveString(-42064051)) && !(key == ManifestStrings.ResolveString(-42041916)) && !(key == ManifestStrings.ResolveString(-42063989)))
        return ElementFlags.None;
    }
    return ElementFlags.Known;
  }

  public override void Accept(ContentVisitor visitor)
  {
    try
    {
      if (!visitor.BeginElement(this))
        return;
      base.Accept(visitor);
      this.SetVisitor(visitor);
      visitor.BeginKey(ManifestStrings.ResolveString(-42064030));
      // A null bit depth opens a block, a value of 2 emits nothing, and any other value is emitted
      // as text; for example, 8 becomes the operator "8".
      int? bitDepth = this.GetBitDepth();
      if (!bitDepth.HasValue)
        visitor.BeginBlock();
      if (bitDepth.HasValue && bitDepth.GetValueOrDefault() != 2)
        visitor.ProcessOperator(bitDepth.ToString());
      visitor.BeginKey(ManifestStrings.ResolveString(-42064016));
      IList<double> samples = this.GetSamples();
      if (samples == null)
        visitor.BeginBlock();
      if (samples != null)
      {
        int sampleCount = samples.Count;
        // A count other than four is reported through SetSize(4, count), for example SetSize(4, 3)
        // for three samples, but every present entry is still read.
        if (sampleCount != 4)
          visitor.SetSize(4, sampleCount);
        try
        {
          // For the duration of the index reads the array wrapper receives this element's visitor,
          // and the finally block clears it so the visitor is not kept if a read throws.
          this.Samples.SetVisitor(this.GetVisitor());
          for (int index = 0; index < sampleCount; ++index)
          {
            _ = samples[index];
          }
        }
        finally
        {
          this.Samples.SetVisitor(null);
        }
      }
      visitor.BeginKey(ManifestStrings.ResolveString(-42064051));
      // Unlike the samples, a null pair does not open a block; a non-null pair is expected to hold
      // two entries.
      IList<double> samplePair = this.GetSamplePair();
      if (samplePair != null)
      {
        int pairCount = samplePair.Count;
        if (pairCount != 2)
          visitor.SetSize(2, pairCount);
        try
        {
          this.SamplePair.SetVisitor(this.GetVisitor());
          for (int index = 0; index < pairCount; ++index)
          {
            _ = samplePair[index];
          }
        }
        finally
        {
          this.SamplePair.SetVisitor(null);
        }
      }
      visitor.BeginKey(ManifestStrings.ResolveString(-42041916));
      ArrayElement<SampleElement> subElements = this.GetSubElements();
      // Entries are visited recursively with the same visitor and null entries are skipped; no
      // expected count is checked for this array.
      if (subElements == null)
        visitor.BeginBlock();
      if (subElements != null)
      {
        int subCount = subElements.Count;
        try
        {
          this.SubElements.SetVisitor(this.GetVisitor());
          for (int index = 0; index < subCount; ++index)
          {
            SampleElement sample = subElements[index];
            if (sample != null)
              sample.Accept(visitor);
          }
        }
        finally
        {
          this.SubElements.SetVisitor(null);
        }
      }
      visitor.BeginKey(ManifestStrings.ResolveString(-42063989));
      // Follows the same pattern as the pair: nothing happens on null, and any count other than
      // two is reported through SetSize.
      IList<bool> toggles = this.GetToggles();
      if (toggles != null)
      {
        int toggleCount = toggles.Count;
        if (toggleCount != 2)
          visitor.SetSize(2, toggleCount);
        try
        {
          this.Toggles.SetVisitor(this.GetVisitor());
          for (int index = 0; index < toggleCount; ++index)
          {
            _ = toggles[index];
          }
        }
        finally
        {
          this.Toggles.SetVisitor(null);
        }
      }
    }
    catch (Exception ex)
    {
      // Any exception from a nested visit stops the walk for this element and is reported against
      // it. Because the early return after BeginElement is inside the try, EndElement still runs
      // when BeginElement refuses the element.
      visitor.ReportError(this, ex);
    }
    finally
    {
      this.SetVisitor(null);
      visitor.EndElement(this);
    }
  }

  public override void ResetElements()
  {
    base.ResetElements();
    // The cached wrappers are dropped after the base reset, so the next access rebuilds them from
    // the current atom.
    this.Samples = null;
    this.SamplePair = null;
    this.SubElements = null;
    this.Toggles = null;
  }

  private static class ElementDefaults
  {
    public static Element.ElementFactory Default;
  }
}

/// <summary>
/// Stores two PixMaps that are fixed at construction; Context is a separate public field that the
/// constructor leaves null.
/// </summary>
internal sealed class SourcePair
{
  private PixMap first;
  private PixMap second;
  public IndirectObject Context;

  public SourcePair(PixMap first, PixMap second)
  {
    this.first = first;
    this.second = second;
  }

  public PixMap GetFirst() => this.first;

  public PixMap GetSecond() => this.second;
}

/// <summary>
/// Each call to GetChild builds a new entry object, so two calls with the same index return
/// distinct objects. Each entry reports the same paint kind as the factory and returns the factory
/// as its parent.
/// </summary>
internal sealed class AntiAliasedTileFactory : LayerSourceBase
{
  public AntiAliasedTileFactory()
  {
  }

  [SpecialName]
  public override PaintKind GetPaintKind() => PaintKind.AntiAliasedBitmapTile;

  public override IHierarchyNode GetChild(ushort index) => new AntiAliasedTileFactory.AntiAliasedTile(this, index);

  private sealed class AntiAliasedTile : LayerSourceBase.LayerSourceEntry
  {
    private AntiAliasedTileFactory factory;

    public AntiAliasedTile(AntiAliasedTileFactory factory, ushort index)
      : base(factory, index)
    {
      this.factory = factory;
    }

    [SpecialName]
    public override PaintKind GetPaintKind() => PaintKind.AntiAliasedBitmapTile;

    [SpecialName]
    public override IPaintable GetParent() => factory;
  }
}

/// <summary>
/// Calls an unmanaged function through a pointer and then checks a status block. The delegate is
/// created on the first call and reused afterwards. The result and status locations are given as
/// pointers that must stay valid for the life of this object.
/// </summary>
internal sealed class NativeCallSite
{
  private IntPtr target;
  private IntPtr procPointer;
  private NativeCallSite.NativeProc proc;
  private IntPtr resultPointer;
  private IntPtr statusPointer;

  public NativeCallSite(IntPtr target, IntPtr procPointer, IntPtr resultPointer, IntPtr statusPointer)
  {
    this.target = target;
    this.procPointer = procPointer;
    this.proc = null;
    this.resultPointer = resultPointer;
    this.statusPointer = statusPointer;
  }

  /// <summary>
  /// Passes the process handle from NativeHandleHolder, the target and the value. After the call it
  /// follows statusPointer to a status block, reads a 16-bit code there, and for any code other
  /// than 6 throws with the text read from that same block.
  /// </summary>
  public void InvokeNative(int value)
  {
    if (this.proc == null)
      this.proc = (NativeCallSite.NativeProc) NativeInterop.GetDelegateFromFunctionPointer(this.procPointer, typeof (NativeCallSite.NativeProc));
    ErrorThrower.Default();
    this.proc(NativeHandleHolder.GetHandle(), this.target, value);
    IntPtr status = NativeInterop.ReadIntPtrAt(this.statusPointer);
    if ((ushort) NativeInterop.ReadInt16At(status) != 6)
      throw new InvalidOperationException(NativeInterop.ReadUnicodeString(status));
  }

  /// <summary>
  /// Dereferences twice: it reads the pointer stored at resultPointer, then reads the pointer
  /// stored at that address.
  /// </summary>
  public IntPtr ResolvePointer() => NativeInterop.ReadIntPtrAt(NativeInterop.ReadIntPtrAt(this.resultPointer));

  /// <summary>
  /// Returns this same instance, typed as object.
  /// </summary>
  public object AsObject() => this;

  /// <summary>
  /// Winapi selects the platform's default unmanaged convention, which is stdcall on 32-bit
  /// Windows.
  /// </summary>
  [UnmanagedFunctionPointer(CallingConvention.Winapi)]
  private delegate void NativeProc(IntPtr handle, IntPtr target, int value);
}

/// <summary>
/// Keeps a reference to the collection rather than a copy, so each call to ToArray reflects the
/// collection's contents at the moment of that call.
/// </summary>
internal sealed class CollectionSnapshot2<T>
{
  private ICollection<T> collection;

  public CollectionSnapshot2(ICollection<T> collection)
  {
    // A null collection is rejected here, which means ToArray never has to check for it.
    if (collection == null)
      throw new ArgumentNullException(ManifestStrings.ResolveString(-42010842));
    this.collection = collection;
  }

  public T[] ToArray()
  {
    // The array is sized from Count at the time of the call and CopyTo fills it from index 0; an
    // empty collection gives an empty array.
    T[] array = new T[this.collection.Count];
    this.collection.CopyTo(array, 0);
    return array;
  }
}

internal sealed partial class StyledTextElement : CaptionElement3
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> Offsets;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected GraphicElement2 Content;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected Element Owner;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected TypedArrayElement Extra;

  /// <summary>
  /// Owning the atom is the default for every constructor, and only CreateMode.ShareAtom turns it
  /// off.
  /// </summary>
  public StyledTextElement()
  {
    this.SetOwnsAtom(true);
  }

  public StyledTextElement(Atom atom, IndirectObject document)
    : this()
  {
    if (!this.Initialize(atom, document))
      throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
  }

  public StyledTextElement(IndirectObject document)
    : this()
  {
    if (!this.Initialize(document))
      throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
  }

  public StyledTextElement(Element parent, CreateMode mode = CreateMode.Default)
    : this()
  {
    switch (mode)
    {
      case CreateMode.OwnAtom:
        this.SetOwnsAtom(true);
        break;
      case CreateMode.ShareAtom:
        this.SetOwnsAtom(false);
        break;
    }
    this.AttachDocument(parent.GetDocument());
  }

  internal override void CollectKeys(List<string> keys)
  {
    base.CollectKeys(keys);
    // Lists eight keys, while GetKeyKind recognises ten; the two keys classified but not listed
    // are the one checked under 'E' and the one that returns Optional.
    keys.AddRange(new string[8]
    {
      ManifestStrings.ResolveString(-42045466),
      ManifestStrings.ResolveString(-42070989),
      ManifestStrings.ResolveString(-42008641),
      ManifestStrings.ResolveString(-42073311),
      ManifestStrings.ResolveString(-42031350),
      ManifestStrings.ResolveString(-42031334),
      ManifestStrings.ResolveString(-42031339),
      ManifestStrings.ResolveString(-42073340)
    });
  }

  public override ElementFlags GetKeyKind(string key)
  {
    ElementFlags flags = base.GetKeyKind(key);
    if (flags != ElementFlags.None)
      return flags;
    if (key != null)
    {
      // Switching on length and then on the first character narrows each key to at most one string
      // comparison. A null key, or a key of any other length such as five characters, returns None
      // without resolving any string.
      switch (key.Length)
      {
        case 4:
          switch (key[0])
          {
            case 'N':
              // This key is the only one that also gets Inherited and Shared, and the 'T' key of
              // length nine further down is the only one marked Optional instead of Known.
              if (key == ManifestStrings.ResolveString(-42008641))
                return ElementFlags.Known | ElementFlags.Inherited | ElementFlags.Shared;
              break;
            case 'T':
              if (key == ManifestStrings.ResolveString(-42045466))
                return ElementFlags.Known;
              break;
          }
          break;
        case 6:
          if (key == ManifestStrings.ResolveString(-42031339))
            return ElementFlags.Known;
          break;
        case 7:
          if (key == ManifestStrings.ResolveString(-42070989))
            return ElementFlags.Known;
          break;
        case 8:
          switch (key[0])
          {
            case 'B':
              if (key == ManifestStrings.ResolveString(-42073311))
                return ElementFlags.Known;
              break;
            case 'E':
              if (key == ManifestStrings.ResolveString(-42022160))
                return ElementFlags.Known;
              break;
            case 'L':
              if (key == ManifestStrings.ResolveString(-42031334))
                return ElementFlags.Known;
              break;
          }
          break;
        case 9:
          switch (key[0])
          {
            case 'F':
              if (key == ManifestStrings.ResolveString(-42031350))
                return ElementFlags.Known;
              break;
            case 'T':
              if (key == ManifestStrings.ResolveString(-42031258))
                return ElementFlags.Optional;
              break;
          }
          break;
        case 14:
          if (key == ManifestStrings.ResolveString(-42073340))
            return ElementFlags.Known;
          break;
      }
    }
    return ElementFlags.None;
  }

  public override void Accept(ContentVisitor visitor)
  {
    try
    {
      if (!visitor.BeginElement(this))
        return;
      base.Accept(visitor);
      this.SetVisitor(visitor);
      visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
      string text = this.GetText();
      if (text == null)
        visitor.BeginBlock();
      // A null text opens a block, text equal to the one excluded value emits nothing, and any
      // other text is emitted as an operator.
      if (!(text == ManifestStrings.ResolveString(-42072043)) && text != null)
        visitor.ProcessOperator(text);
      visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
      string title = this.Title();
      if (title == null)
        visitor.BeginBlock();
      // Two title values are treated as producing no output, and every other non-null title is
      // emitted.
      if (!(title == ManifestStrings.ResolveString(-42022518)) && !(title == ManifestStrings.ResolveString(-42022441)) && title != null)
        visitor.ProcessOperator(title);
      visitor.BeginKey(ManifestStrings.ResolveString(-42008641));
      this.Caption();
      visitor.BeginKey(ManifestStrings.ResolveString(-42073311));
      string identifier = this.Identifier();
      if (identifier == null)
        visitor.BeginBlock();
      // The flag becomes true when the identifier equals one of twelve listed names. When it is
      // true, a missing minimum, maximum, offsets or content no longer opens a block. A null
      // identifier opens a block and leaves the flag false.
      bool relaxed = false;
      if (identifier != null && identifier != null)
      {
        switch (identifier.Length)
        {
          case 7:
            if (identifier == ManifestStrings.ResolveString(-42065730))
            {
              relaxed = true;
              break;
            }
            break;
          case 9:
            if (identifier == ManifestStrings.ResolveString(-42065746))
            {
              relaxed = true;
              break;
            }
            break;
          case 10:
            if (identifier == ManifestStrings.ResolveString(-42065821))
            {
              relaxed = true;
              break;
            }
            break;
          case 11:
            if (identifier == ManifestStrings.ResolveString(-42065891))
            {
              relaxed = true;
              break;
            }
            break;
          case 12:
            switch (identifier[0])
            {
              case 'C':
                if (identifier == ManifestStrings.ResolveString(-42065727))
                {
                  relaxed = true;
                  break;
                }
                break;
              case 'T':
                if (identifier == ManifestStrings.ResolveString(-42065808))
                {
                  relaxed = true;
                  break;
                }
                break;
            }
            break;
          case 14:
            if (identifier == ManifestStrings.ResolveString(-42065784))
            {
              relaxed = true;
              break;
            }
            break;
          case 15:
            if (identifier == ManifestStrings.ResolveString(-42065708))
            {
              relaxed = true;
              break;
            }
            break;
          case 16:
            if (identifier == ManifestStrings.ResolveString(-42065849))
            {
              relaxed = true;
              break;
            }
            break;
          case 17:
            if (identifier == ManifestStrings.ResolveString(-42065763))
            {
              relaxed = true;
              break;
            }
            break;
          case 19:
            if (identifier == ManifestStrings.ResolveString(-42065602))
            {
              relaxed = true;
              break;
            }
            break;
          case 21:
            if (identifier == ManifestStrings.ResolveString(-42065691))
            {
              relaxed = true;
              break;
            }
            break;
        }
      }
      visitor.BeginKey(ManifestStrings.ResolveString(-42031350));
      if (!this.MinIndex().HasValue && !relaxed)
        visitor.BeginBlock();
      visitor.BeginKey(ManifestStrings.ResolveString(-42031334));
      if (!this.MaxIndex().HasValue && !relaxed)
        visitor.BeginBlock();
      visitor.BeginKey(ManifestStrings.ResolveString(-42031339));
      IList<double> offsets = this.GetOffsets();
      if (offsets == null && !relaxed)
        visitor.BeginBlock();
      if (offsets != null)
      {
        int count = offsets.Count;
        try
        {
          this.Offsets.SetVisitor(this.GetVisitor());
          for (int index = 0; index < count; ++index)
          {
            _ = offsets[index];
          }
        }
        finally
        {
          this.Offsets.SetVisitor(null);
        }
      }
      visitor.BeginKey(ManifestStrings.ResolveString(-42073340));
      GraphicElement2 content = this.GetContent();
      if (content == null && !relaxed)
        visitor.BeginBlock();
      if (content != null)
      {
        // Content that has no reference is inline, so the current visitor's block is closed before
        // visiting it; referenced content is visited without closing the block.
        if (content.GetReference() == null && this.GetVisitor() != null)
          this.GetVisitor().EndBlock();
        content.Accept(visitor);
      }
      visitor.BeginKey(ManifestStrings.ResolveString(-42022160));
      Element owner = this.GetOwner();
      // Only an owner backed by a NameAtom emits its name, and three names are excluded. The owner
      // itself is visited afterwards whatever kind of atom it has.
      if (owner != null && owner.GetAtom() is NameAtom)
      {
        string ownerName = ((NameAtom) owner.GetAtom()).Text;
        if (!(ownerName == ManifestStrings.ResolveString(-42021393)) && !(ownerName == ManifestStrings.ResolveString(-42021386)) && !(ownerName == ManifestStrings.ResolveString(-42021410)) && ownerName != null)
          visitor.ProcessOperator(ownerName);
      }
      if (owner != null && owner != null)
        owner.Accept(visitor);
      visitor.BeginKey(ManifestStrings.ResolveString(-42031258));
      // Unlike content, a null extra value never opens a block; an inline value closes the current
      // block before it is visited, in the same way as content.
      TypedArrayElement extra = this.GetExtra();
      if (extra != null)
      {
        if (extra.GetReference() == null && this.GetVisitor() != null)
          this.GetVisitor().EndBlock();
        extra.Accept(visitor);
      }
    }
    catch (Exception ex)
    {
      visitor.ReportError(this, ex);
    }
    finally
    {
      this.SetVisitor(null);
      visitor.EndElement(this);
    }
  }

  /// <summary>
  /// Each accessor reads or writes one key by the same name that Accept announces, so values set
  /// through these methods are what the visitor sees.
  /// </summary>
  public string Title() => this.GetStringValue(ManifestStrings.ResolveString(-42070989));

  public void SetTitle(string value) => this.SetStringValue(ManifestStrings.ResolveString(-42070989), value);

  public string Caption() => this.GetStringValue(ManifestStrings.ResolveString(-42008641));

  public void SetCaption(string value) => this.SetStringValue(ManifestStrings.ResolveString(-42008641), value);

  public string Identifier() => this.GetStringValue(ManifestStrings.ResolveString(-42073311));

  public void SetIdentifier(string value) => this.SetStringValue(ManifestStrings.ResolveString(-42073311), value);

  public int? MinIndex() => this.GetIntValue(ManifestStrings.ResolveString(-42031350));

  public void SetMinIndex(int? value) => this.SetIntValue(ManifestStrings.ResolveString(-42031350), value);

  public int? MaxIndex() => this.GetIntValue(ManifestStrings.ResolveString(-42031334));

  public void SetMaxIndex(int? value) => this.SetIntValue(ManifestStrings.ResolveString(-42031334), value);

  public override void ResetElements()
  {
    base.ResetElements();
    this.Offsets = null;
    this.Content = null;
    this.Owner = null;
    this.Extra = null;
  }

  private static class TextDefaults
  {
    public static Element.ElementFactory Default;
  }
}

internal sealed partial class LayerElement : Element
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected SimpleElement3 Shape;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<int> Orders;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected Element Parent;

  public LayerElement()
  {
  }

  public LayerElement(Atom atom, IndirectObject document)
    : this()
  {
    if (!this.Initialize(atom, document))
      throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
  }

  public LayerElement(IndirectObject document)
    : this()
  {
    if (!this.Initialize(document))
      throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
  }

  public LayerElement(Element parent, CreateMode mode = CreateMode.Default)
    : this()
  {
    switch (mode)
    {
      case CreateMode.OwnAtom:
        this.SetOwnsAtom(true);
        break;
      case CreateMode.ShareAtom:
        this.SetOwnsAtom(false);
        break;
    }
    this.AttachDocument(parent.GetDocument());
  }

  /// <summary>
  /// Short-circuits on the base result and then also requires a DictAtom, so the atom constructor
  /// throws ArgumentException for any other kind of atom.
  /// </summary>
  public override bool Initialize(Atom atom, IndirectObject document)
  {
    return base.Initialize(atom, document) && this.GetAtom() is DictAtom;
  }

  internal override void CollectKeys(List<string> keys)
  {
    base.CollectKeys(keys);
    // Lists one key, while GetKeyKind recognises four.
    keys.AddRange(new string[1]
    {
      ManifestStrings.ResolveString(-42070790)
    });
  }

  public override ElementFlags GetKeyKind(string key)
  {
    ElementFlags flags = base.GetKeyKind(key);
    // Every recognised key, including those the base class recognises, has Inherited added; for
    // example, Known from the base becomes Known | Inherited.
    if (flags != ElementFlags.None)
      return flags | ElementFlags.Inherited;
    if (!(key == ManifestStrings.ResolveString(-42070790)))
    {
      if (!(key == ManifestStrings.ResolveString(-42016970)) && !(key == ManifestStrings.ResolveString(-42017021)) && !(key == ManifestStrings.ResolveString(-42016996)))
        return ElementFlags.None;
    }
    return ElementFlags.Known | ElementFlags.Inherited;
  }

  public override void Accept(ContentVisitor visitor)
  {
    try
    {
      if (!visitor.BeginElement(this))
        return;
      base.Accept(visitor);
      this.SetVisitor(visitor);
      visitor.BeginKey(ManifestStrings.ResolveString(-42070790));
      SimpleElement3 shape = this.GetShape();
      if (shape == null)
        visitor.BeginBlock();
      if (shape != null)
        shape.Accept(visitor);
      visitor.BeginKey(ManifestStrings.ResolveString(-42016970));
      IList<int> orders = this.GetOrders();
      // Any count other than two is reported through SetSize. Only negative entries are emitted:
      // for example, [-1, 3] emits the operator "-1" and nothing for 3.
      if (orders != null)
      {
        int count = orders.Count;
        if (count != 2)
          visitor.SetSize(2, count);
        try
        {
          this.Orders.SetVisitor(this.GetVisitor());
          for (int index = 0; index < count; ++index)
          {
            int order = orders[index];
            if (order < 0)
              visitor.ProcessOperator(order.ToString());
          }
        }
        finally
        {
          this.Orders.SetVisitor(null);
        }
      }
      visitor.BeginKey(ManifestStrings.ResolveString(-42017021));
      this.Order();
      visitor.BeginKey(ManifestStrings.ResolveString(-42016996));
      // The parent element is visited last, after the shape and the order values.
      Element parentElement = this.GetParentElement();
      if (parentElement != null && parentElement != null)
        parentElement.Accept(visitor);
    }
    catch (Exception ex)
    {
      visitor.ReportError(this, ex);
    }
    finally
    {
      this.SetVisitor(null);
      visitor.EndElement(this);
    }
  }

  public int? Order() => this.GetIntValue(ManifestStrings.ResolveString(-42017021));

  public void SetOrder(int? value) => this.SetIntValue(ManifestStrings.ResolveString(-42017021), value);

  public override void ResetElements()
  {
    base.ResetElements();
    this.Shape = null;
    this.Orders = null;
    this.Parent = null;
  }

  private static class LayerDefaults
  {
    public static Element.ElementFactory Default;
    public static Element.ElementFactory Fallback;
  }
}

internal sealed partial class OffsetElement : Element
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected TypedArrayElement Child;

  public OffsetElement()
  {
  }

  public OffsetElement(Atom atom, IndirectObject document)
    : this()
  {
    if (!this.Initialize(atom, document))
      throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
  }

  public OffsetElement(IndirectObject document)
    : this()
  {
    if (!this.Initialize(document))
      throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
  }

  public OffsetElement(Element parent, CreateMode mode = CreateMode.Default)
    : this()
  {
    switch (mode)
    {
      case CreateMode.OwnAtom:
        this.SetOwnsAtom(true);
        break;
      case CreateMode.ShareAtom:
        this.SetOwnsAtom(false);
        break;
    }
    this.AttachDocument(parent.GetDocument());
  }

  /// <summary>
  /// Applies the same DictAtom requirement as LayerElement, so any other kind of atom makes the
  /// atom constructor throw.
  /// </summary>
  public override bool Initialize(Atom atom, IndirectObject document)
  {
    return base.Initialize(atom, document) && this.GetAtom() is DictAtom;
  }

  public override ElementFlags GetKeyKind(string key)
  {
    ElementFlags flags = base.GetKeyKind(key);
    // Every recognised key has Shared added, including those the base class recognises. With no
    // CollectKeys override, only the base keys are listed.
    if (flags != ElementFlags.None)
      return flags | ElementFlags.Shared;
    if (!(key == ManifestStrings.ResolveString(-42070989)))
    {
      if (!(key == ManifestStrings.ResolveString(-42010786)) && !(key == ManifestStrings.ResolveString(-42018462)))
        return ElementFlags.None;
    }
    return ElementFlags.Known | ElementFlags.Shared;
  }

  public override void Accept(ContentVisitor visitor)
  {
    try
    {
      if (!visitor.BeginElement(this))
        return;
      base.Accept(visitor);
      this.SetVisitor(visitor);
      visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
      this.Left();
      visitor.BeginKey(ManifestStrings.ResolveString(-42010786));
      this.Top();
      visitor.BeginKey(ManifestStrings.ResolveString(-42018462));
      TypedArrayElement child = this.GetChildElement();
      if (child != null)
      {
        // A child without a reference closes the visitor's current block before it is visited, the
        // same rule StyledTextElement applies to content and extra.
        if (child.GetReference() == null && this.GetVisitor() != null)
          this.GetVisitor().EndBlock();
        child.Accept(visitor);
      }
    }
    catch (Exception ex)
    {
      visitor.ReportError(this, ex);
    }
    finally
    {
      this.SetVisitor(null);
      visitor.EndElement(this);
    }
  }

  /// <summary>
  /// Left is stored under the key that Accept announces first and that GetKeyKind checks first.
  /// </summary>
  public int? Left() => this.GetIntValue(ManifestStrings.ResolveString(-42070989));

  public void SetLeft(int? value) => this.SetIntValue(ManifestStrings.ResolveString(-42070989), value);

  public int? Top() => this.GetIntValue(ManifestStrings.ResolveString(-42010786));

  public void SetTop(int? value) => this.SetIntValue(ManifestStrings.ResolveString(-42010786), value);

  public override void ResetElements()
  {
    // Child is the only cached wrapper this class holds, so it is the only one cleared after the
    // base reset.
    base.ResetElements();
    this.Child = null;
  }
}
