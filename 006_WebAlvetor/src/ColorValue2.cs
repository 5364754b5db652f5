/*
 * Defines document-model types: two dictionary-backed elements (an image overlay and a color
 * value), a scaled numeric node, a native-backed image layer, an ordering attribute and a layer
 * set that sorts records into per-plane diff sets. The two elements follow one pattern. Each reads
 * and writes typed values under keys resolved through ManifestStrings and classifies key names in
 * GetKeyKind, consulting the base class first. Each walks its entries for a ContentVisitor in
 * Accept, keeps the visitor set on itself for the walk, and clears it in a finally block. LayerSet
 * turns tag or node records into up to four DiffSets, choosing planes from each record's state
 * bitmask.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Element holding an overlaid image with its size, caption and description.
/// </summary>
internal sealed partial class ImageOverlayElement : Element
{
  /// <summary>
  /// Cached element slot, hidden from the debugger; ResetElements sets it back to null.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected Element WrappedElement;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected AlignedElement Resource;

  #region Constructors and Finalizers

  /// <summary>
  /// Constructor.
  /// </summary>
  public ImageOverlayElement() : base()
  {
    // The parameterless constructor marks the element as owning its atom, and the other
    // constructors chain to it, so ownership starts as true unless the cloning constructor changes
    // it.
    SetOwnsAtom(true);
  }

  /// <summary>
  /// Constructor.
  /// </summary>
  public ImageOverlayElement(Atom theAtom, IndirectObject theDocumentContext) : this()
  {
    // Initialize fails when base binding fails or the bound atom is not a DictAtom; the
    // constructor turns that failure into an ArgumentException, so a constructed instance is bound
    // to a dictionary.
    if (!Initialize(theAtom, theDocumentContext)) { throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); }
  }

  /// <summary>
  /// Constructor.
  /// </summary>
  public ImageOverlayElement(IndirectObject theDocumentContext) : this()
  {
    // A failed context-only initialization is also turned into an ArgumentException rather than
    // leaving an unbound instance.
    if (!Initialize(theDocumentContext)) { throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); }
  }

  /// <summary>
  /// Constructor.
  /// </summary>
  public ImageOverlayElement(Element theElement, CreateMode theCloning = CreateMode.Default) : this()
  {
    // Copy keeps ownership true, Reference sets it to false, and Default leaves the true value
    // from the parameterless constructor.
    switch (theCloning)
    {
      case CreateMode.Copy: { SetOwnsAtom(true); break; }
      case CreateMode.Reference: { SetOwnsAtom(false); break; }
      default: break;
    }
    // Only the source element's document is attached; no atom from theElement is bound here.
    AttachDocument(theElement.GetDocument());
  }
  #endregion

  #region Methods

  /// <summary>
  /// Binds the element to an atom, which must be a dictionary.
  /// </summary>
  public override bool Initialize(Atom theAtom, IndirectObject theDocumentContext) => base.Initialize(theAtom, theDocumentContext) && GetAtom() is DictAtom;

  /// <summary>
  /// Adds the keys of this element to the list.
  /// </summary>
  internal override void CollectKeys(List<string> theList)
  {
    base.CollectKeys(theList);
    // Base keys come first in the list, then the one key this class adds.
    theList.AddRange(new[] { ManifestStrings.ResolveString(-42073020) });
  }

  /// <summary>
  /// Identify the kind of the given key.
  /// </summary>
  public override ElementFlags GetKeyKind(string theName)
  {
    // A classification from the base class takes precedence; this class checks its own names only
    // when the base returns None.
    ElementFlags myResult = base.GetKeyKind(theName);
    if (myResult != ElementFlags.None) { return myResult; }
    if (theName != null)
    {
      // Dispatching on length avoids string comparisons for most names. For example, "H" has
      // length 1 and matches 'H', giving Known; "Q" gives None. A null name skips the switch and
      // returns the base result.
      switch (theName.Length)
      {
        case 1:
          switch (theName[0])
          {
            case 'F':
            case 'H':
            case 'L':
            case 'P':
            case 'S':
              myResult = ElementFlags.Known;
              break;
            default: break;
          }
          break;
        case 3:
          // Only the title key is recognised at length 3.
          if (theName == ManifestStrings.ResolveString(-42073020)) { myResult = ElementFlags.Known; }
          break;
        case 2:
          // Only the caption key is recognised at length 2.
          if (theName == ManifestStrings.ResolveString(-42018408)) { myResult = ElementFlags.Known; }
          break;
        default:
          break;
      }
    }
    return myResult;
  }

  /// <summary>
  /// Passes the entries of this element to the visitor.
  /// </summary>
  public override void Accept(ContentVisitor theVisitor)
  {
    // Exceptions thrown during the walk go to ReportError instead of propagating. Because a return
    // inside try still runs finally, EndElement is called even when BeginElement declines the
    // element.
    try
    {
      if (!theVisitor.BeginElement(this)) { return; }
      base.Accept(theVisitor);
      // The visitor stays set on this element while its keys are read and is cleared again in
      // finally.
      SetVisitor(theVisitor);
      // Each BeginKey call marks the key whose value is read next, so the order of these calls is
      // the order in which the visitor sees the keys.
      theVisitor.BeginKey(ManifestStrings.ResolveString(-42073020));
      // BeginBlock is signalled only when the title is absent.
      if (GetTitle() == null) { theVisitor.BeginBlock(); }
      theVisitor.BeginKey(ManifestStrings.ResolveString(-42054987));
      // The width is read while its key is current; the value is not kept here.
      GetWidth();
      theVisitor.BeginKey(ManifestStrings.ResolveString(-42070790));
      GetHeight();
      theVisitor.BeginKey(ManifestStrings.ResolveString(-42071027));
      Element myContent = GetContent();
      if (myContent != null && myContent.GetAtom() is StringAtom myText)
      {
        _ = myText.Text;
      }
      // Present content is visited recursively with the same visitor, so its BeginElement and
      // EndElement calls nest inside this element's.
      if (myContent != null) { myContent.Accept(theVisitor); }
      theVisitor.BeginKey(ManifestStrings.ResolveString(-42018408));
      GetCaption();
      theVisitor.BeginKey(ManifestStrings.ResolveString(-42072751));
      GetDescription();
      theVisitor.BeginKey(ManifestStrings.ResolveString(-42045496));
      AlignedElement myAlignment = GetAlignment();
      // Alignment is visited only when present.
      if (myAlignment != null) { myAlignment.Accept(theVisitor); }
    }
    catch (Exception theException)
    {
      theVisitor.ReportError(this, theException);
    }
    finally
    {
      SetVisitor(null);
      theVisitor.EndElement(this);
    }
  }

  /// <summary>
  /// The title is stored as a name value under the same key that CollectKeys adds and that
  /// GetKeyKind accepts at length 3.
  /// </summary>
  public string GetTitle() => GetNameValue(ManifestStrings.ResolveString(-42073020));

  public void SetTitle(string theValue) => SetNameValue(ManifestStrings.ResolveString(-42073020), theValue);

  /// <summary>
  /// Width and height are nullable ints read and written through the base integer helpers.
  /// </summary>
  public int? GetWidth() => GetIntValue(ManifestStrings.ResolveString(-42054987));

  public void SetWidth(int? theValue) => SetIntValue(ManifestStrings.ResolveString(-42054987), theValue);

  public int? GetHeight() => GetIntValue(ManifestStrings.ResolveString(-42070790));

  public void SetHeight(int? theValue) => SetIntValue(ManifestStrings.ResolveString(-42070790), theValue);

  /// <summary>
  /// Caption and description are name values, like the title.
  /// </summary>
  public string GetCaption() => GetNameValue(ManifestStrings.ResolveString(-42018408));

  public void SetCaption(string theValue) => SetNameValue(ManifestStrings.ResolveString(-42018408), theValue);

  public string GetDescription() => GetNameValue(ManifestStrings.ResolveString(-42072751));

  public void SetDescription(string theValue) => SetNameValue(ManifestStrings.ResolveString(-42072751), theValue);

  /// <summary>
  /// Releases the cached elements.
  /// </summary>
  public override void ResetElements()
  {
    // The base caches are released first, then the two slots this class holds.
    base.ResetElements();
    WrappedElement = null;
    Resource = null;
  }

  #endregion Methods

  /// <summary>
  /// Per-class static slot for an element factory, separate from the one ColorValue2 holds.
  /// </summary>
  private static class ElementTypeCache
  {
    public static Element.ElementFactory Registry;
  }
}

/// <summary>
/// Node created in the default action group with a given version, carrying a fixed scale factor.
/// </summary>
internal sealed class ScaledNumericNode : FlaggedBase
{
  /// <summary>
  /// Set once in the constructor and read-only afterwards.
  /// </summary>
  public readonly double Scale;

  /// <summary>
  /// Constructor.
  /// </summary>
  public ScaledNumericNode(int theVersion, double theScale)
    : base(ActionGroup.Default, theVersion)
  {
    Scale = theScale;
  }

  /// <summary>
  /// Reports the Scaled kind for this node type.
  /// </summary>
  public override ActionKind2 CreateNode() => ActionKind2.Scaled;
}

/// <summary>
/// An image layer on a page.
/// </summary>
[System.ComponentModel.Category("Component")]
internal sealed class ImageLayer : LayerInfo2, System.IEquatable<ImageLayer>
{
  /// <summary>
  /// Constructor.
  /// </summary>
  internal ImageLayer(NativeThingHandle theHandle, ObjectCollection theObjects) : base(theHandle, theObjects) { }

  /// <summary>
  /// Equality is decided entirely by the base class comparison.
  /// </summary>
  [System.ComponentModel.Category("Settings")]
  [System.ComponentModel.Description("Test whether the two ImageLayers are the same.")]
  public bool Equals(ImageLayer other) => base.Equals(other);

  [System.ComponentModel.Category("Settings")]
  [System.ComponentModel.Description("The PixMap containing the image data.")]
  public PixMap PixMap { get; }

  [System.ComponentModel.Category("Settings")]
  [System.ComponentModel.Description("The name used to identify the PixMap in the Page resources.")]
  public string ResourceName { get; }

  [System.ComponentModel.Category("Settings")]
  [System.ComponentModel.Description("The clipping path to be applied to the image.")]
  internal string ClippingPath
  {
    set
    {
      // The value goes to the native property store under a fixed lookup key at index 0; the
      // setter has no matching getter.
      NativeBridge.SetPropString(LookupKeys3.LookupKey099, 0, value);
      // Keeps this wrapper reachable until the native call returns, so it cannot be collected or
      // finalized while the call is still running.
      GC.KeepAlive(this);
    }
  }
}

/// <summary>
/// Attribute holding an ordering value.
/// </summary>
[AttributeUsage(AttributeTargets.All)]
internal sealed class OrderAttribute : Attribute
{
  /// <summary>
  /// Set only by the constructor; GetOrder returns it unchanged.
  /// </summary>
  private int order;
  public OrderAttribute(int theOrder) { order = theOrder; }

  public int GetOrder() => order;
}

/// <summary>
/// Resource reference that holds up to four per-plane DiffSets built from records, plus slots of
/// pending batches.
/// </summary>
internal sealed class LayerSet : ResourceReference
{
  /// <summary>
  /// Assigned only by the node constructor; the tag constructor leaves it at its default value.
  /// </summary>
  private MenuTrackFlags trackFlags;
  private DiffSet[] diffSets;
  private List<PendingBatch>[] pendingBatches;

  public LayerSet(ClipActionsTag theTag) : base(theTag.Context, theTag.Context.GetExportName(theTag))
  {
    // The tag constructor creates ten batch slots and fills only slot 3, with one batch wrapping
    // the tag's actions; the other slots stay null.
    pendingBatches = new List<PendingBatch>[10];
    List<PendingBatch> myBatches = new List<PendingBatch>(1);
    myBatches.Add(new PendingBatch(theTag.actions));
    pendingBatches[3] = myBatches;
    // Four planes, matching the four mask bits tested below; each applier is created together with
    // its plane's set.
    diffSets = new DiffSet[4];
    DiffSet.Applier[] myAppliers = new DiffSet.Applier[4];

    ISystemSnapshot mySnapshot;
    // One snapshot, taken from the event handler or null when there is none, is shared by every
    // entry built below.
    if (theTag.EventHandler != null)
    {
      mySnapshot = theTag.EventHandler.handler;
    }
    else
    {
      mySnapshot = null;
    }

    for (int myIndex = 0; myIndex < theTag.events.Count; myIndex++)
    {
      ResourceRecord myRecord = theTag.events[myIndex];
      // One entry per event. The same entry object is appended to every plane whose bit is set,
      // not a separate copy per plane.
      CloneableEntry myEntry = new CloneableEntry();
      myEntry._renderMode = myRecord.Flags;
      myEntry._painter = myRecord.Parent;
      myEntry._strokePaint = myRecord.Content;
      myEntry._fillPaint = mySnapshot;

      // Only bits 0 to 3 of the mask are used. For example, a mask of 5 (binary 0101) puts the
      // entry into planes 0 and 2; bits 4 to 7 are ignored.
      byte myPlanes = myRecord.Info.GetStateMask();
      for (int myPlane = 0; myPlane < 4; myPlane++)
      {
        if ((myPlanes & (1 << myPlane)) != 0)
        {
          // Sets are created lazily, so a plane that no record selects stays null and GetPlane
          // reports it as None.
          if (diffSets[myPlane] == null)
          {
            diffSets[myPlane] = new DiffSet();
            myAppliers[myPlane] = new DiffSet.Applier(diffSets[myPlane], null, null);
          }
          myAppliers[myPlane].AppendItem(myEntry);
        }
      }
    }
  }  // constructor

  public LayerSet(ElementNode5 theNode) : base(theNode.Context, theNode.Context.GetExportName(theNode))
  {
    trackFlags = theNode.Definition;
    // The node's groups array is assigned by reference, so this object and the node share the same
    // array.
    pendingBatches = theNode.Groups;
    diffSets = new DiffSet[4];
    DiffSet.Applier[] myAppliers = new DiffSet.Applier[4];

    for (int myIndex = 0; myIndex < theNode.Items.Count; myIndex++)
    {
      SourceEntry mySource = theNode.Items[myIndex];
      ObjectRecord myRecord = new ObjectRecord();
      // Character, matrix and color transform are always marked present; filters and blend mode
      // follow the source record's info.
      myRecord.Target.SetHasCharacter(true);
      myRecord.Target.SetHasMatrix(true);
      myRecord.Target.SetHasColorTransform(true);
      myRecord.Target.SetHasFilters(mySource.Info.GetHasFilters());
      myRecord.Target.SetHasBlendMode(mySource.Info.GetHasBlendMode());
      myRecord._renderMode = mySource.Flags;
      myRecord._painter = mySource.Parent;
      myRecord._strokePaint = mySource.Content;
      myRecord._fillPaint = mySource.Snapshot;
      myRecord.Items = mySource.Children;
      myRecord.Parent = mySource.Owner;

      // Same plane selection as the tag constructor, but records are added through AppendHandle
      // instead of AppendItem.
      byte myPlanes = mySource.Info.GetStateMask();
      for (int myPlane = 0; myPlane < 4; myPlane++)
      {
        if ((myPlanes & (1 << myPlane)) != 0)
        {
          if (diffSets[myPlane] == null)
          {
            diffSets[myPlane] = new DiffSet();
            myAppliers[myPlane] = new DiffSet.Applier(diffSets[myPlane], null, null);
          }
          myAppliers[myPlane].AppendHandle(myRecord);
        }
      }
    }
  }  // constructor

  /// <summary>
  /// Get the table for a given plane.
  /// </summary>
  public DiffSet GetPlane(PlaneIndex theIndex, out PlaneIndex theFoundIndex)
  {
    // The enum value is used directly as the array index, so it must lie from 0 to 3 or the array
    // access throws.
    if (diffSets[(int)theIndex] != null)
    {
      theFoundIndex = theIndex;
      return diffSets[(int)theIndex];
    }
    else
    {
      // An empty plane returns null and reports None as the found index.
      theFoundIndex = PlaneIndex.None;
      return null;
    }
  }
}

/// <summary>
/// Element holding a color with its components, opacity and visibility flags.
/// </summary>
internal sealed partial class ColorValue2 : Element
{
  /// <summary>
  /// Cached component array; Accept gives it the visitor only while looping over the components.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> Components;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double?> OptionalComponents;
  /// <summary>
  /// Cached child and annotation arrays, each given the visitor only during its own loop in Accept.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected ArrayElement<Element> Children;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected ArrayElement<Element> Annotations;

  #region Constructors and Finalizers

  /// <summary>
  /// Constructor.
  /// </summary>
  public ColorValue2() : base() { }

  /// <summary>
  /// Constructor.
  /// </summary>
  public ColorValue2(Atom theAtom, IndirectObject theDocumentContext) : this()
  {
    // A failed binding, including an atom that is not a DictAtom, becomes an ArgumentException.
    if (!Initialize(theAtom, theDocumentContext)) { throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); }
  }

  /// <summary>
  /// Constructor.
  /// </summary>
  public ColorValue2(IndirectObject theDocumentContext) : this()
  {
    // Context-only initialization failure also throws.
    if (!Initialize(theDocumentContext)) { throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); }
  }

  /// <summary>
  /// Constructor.
  /// </summary>
  public ColorValue2(Element theElement, CreateMode theCloning = CreateMode.Default) : this()
  {
    // Unlike ImageOverlayElement, the parameterless constructor here does not set ownership, so
    // Default leaves it as the base constructor set it.
    switch (theCloning)
    {
      case CreateMode.Copy: { SetOwnsAtom(true); break; }
      case CreateMode.Reference: { SetOwnsAtom(false); break; }
      default: break;
    }
    // Only the source element's document is attached.
    AttachDocument(theElement.GetDocument());
  }
  #endregion

  #region Methods

  /// <summary>
  /// Binds the element to an atom, which must be a dictionary.
  /// </summary>
  public override bool Initialize(Atom theAtom, IndirectObject theDocumentContext) => base.Initialize(theAtom, theDocumentContext) && GetAtom() is DictAtom;

  /// <summary>
  /// Adds the keys of this element to the list.
  /// </summary>
  internal override void CollectKeys(List<string> theList)
  {
    base.CollectKeys(theList);
    // The one key this class adds follows the base keys.
    theList.AddRange(new[] { ManifestStrings.ResolveString(-42070639) });
  }

  /// <summary>
  /// Identify the kind of the given key.
  /// </summary>
  public override ElementFlags GetKeyKind(string theName)
  {
    // The base classification wins; own names are checked only when it returns None.
    ElementFlags myResult = base.GetKeyKind(theName);
    if (myResult != ElementFlags.None) { return myResult; }
    if (theName != null)
    {
      int myLength = theName.Length;
      // Single letters 'C' and 'O' are Known. Two-letter names are sorted by their second
      // character and then compared in full. One four-letter name, the type key, is Known.
      switch (myLength)
      {
        case 1:
          switch (theName[0])
          {
            case 'C':
            case 'O':
              myResult = ElementFlags.Known;
              break;
            default: break;
          }
          break;
        case 2:
          switch (theName[1])
          {
            case 'C':
              // Two names ending in 'C' are Known and a third is only an Extension.
              if (theName == ManifestStrings.ResolveString(-42070075) || theName == ManifestStrings.ResolveString(-42072924)) { myResult = ElementFlags.Known; }
              else if (theName == ManifestStrings.ResolveString(-42060123)) { myResult = ElementFlags.Extension; }
              break;
            case 'O':
              if (theName == ManifestStrings.ResolveString(-42070068)) { myResult = ElementFlags.Known; }
              break;
            case 'T':
              // The two-letter name ending in 'T' is classed as an Extension, not Known.
              if (theName == ManifestStrings.ResolveString(-42009110)) { myResult = ElementFlags.Extension; }
              break;
            case 'V':
              if (theName == ManifestStrings.ResolveString(-42009187)) { myResult = ElementFlags.Known; }
              break;
            default: break;
          }
          break;
        case 4:
          if (theName == ManifestStrings.ResolveString(-42045466)) { myResult = ElementFlags.Known; }
          break;
        default:
          break;
      }
    }
    return myResult;
  }

  /// <summary>
  /// Passes the entries of this element to the visitor.
  /// </summary>
  public override void Accept(ContentVisitor theVisitor)
  {
    // Errors in the walk are reported through ReportError; finally clears the visitor and calls
    // EndElement, even after an early return.
    try
    {
      if (!theVisitor.BeginElement(this)) { return; }
      base.Accept(theVisitor);
      SetVisitor(theVisitor);
      theVisitor.BeginKey(ManifestStrings.ResolveString(-42045466));
      string myTypeName = GetTypeName();
      // The type name is passed to ProcessOperator only when it is present and differs from one
      // specific resolved value.
      if (!(myTypeName == ManifestStrings.ResolveString(-42009117)) && myTypeName != null) { theVisitor.ProcessOperator(myTypeName); }
      theVisitor.BeginKey(ManifestStrings.ResolveString(-42070798));
      IList<double> myComponents = GetComponents();
      if (myComponents != null)
      {
        int myComponentsCount = myComponents.Count;
        // A count other than 3 is reported through SetSize(3, count); for example, four components
        // give SetSize(3, 4), and the loop still runs over all four.
        if (myComponentsCount != 3) { theVisitor.SetSize(3, myComponentsCount); }
        try
        {
          // The component array holds the visitor only inside this try, and finally clears it even
          // if indexing throws.
          Components.SetVisitor(GetVisitor());
          for (int myComponentIndex = 0; myComponentIndex < myComponentsCount; myComponentIndex++)
          {
            double myComponent = myComponents[myComponentIndex];
          }
        }
        finally
        {
          Components.SetVisitor(null);
        }
      }
      theVisitor.BeginKey(ManifestStrings.ResolveString(-42070639));
      IList<double?> myOptionalComponents = GetOptionalComponents();
      // BeginBlock is signalled only when the optional components are absent.
      if (myOptionalComponents == null) { theVisitor.BeginBlock(); }
      if (myOptionalComponents != null)
      {
        int myOptionalCount = myOptionalComponents.Count;
        // Same size rule as the required components: any count other than 3 is reported.
        if (myOptionalCount != 3) { theVisitor.SetSize(3, myOptionalCount); }
        try
        {
          OptionalComponents.SetVisitor(GetVisitor());
          for (int myOptionalIndex = 0; myOptionalIndex < myOptionalCount; myOptionalIndex++)
          {
            double? myOptional = myOptionalComponents[myOptionalIndex];
          }
        }
        finally
        {
          OptionalComponents.SetVisitor(null);
        }
      }
      theVisitor.BeginKey(ManifestStrings.ResolveString(-42070068));
      double? myOpacity = GetOpacity();
      // A missing opacity reports nothing, because comparisons on a null double? are false. A
      // value of 1.5 fails only the upper check and is passed to ProcessOperator as its string
      // form.
      if (myOpacity < 0) { theVisitor.ProcessOperator(myOpacity.ToString()); }
      if (myOpacity > 1) { theVisitor.ProcessOperator(myOpacity.ToString()); }
      theVisitor.BeginKey(ManifestStrings.ResolveString(-42070075));
      ArrayElement<Element> myChildren = GetChildren();
      if (myChildren != null)
      {
        int myChildrenCount = myChildren.Count;
        try
        {
          Children.SetVisitor(GetVisitor());
          for (int myChildIndex = 0; myChildIndex < myChildrenCount; myChildIndex++)
          {
            Element myChild = myChildren[myChildIndex];
            // Null children are skipped; each child is visited with the same visitor, so its calls
            // nest inside this element's.
            if (myChild != null) { myChild.Accept(theVisitor); }
          }
        }
        finally
        {
          Children.SetVisitor(null);
        }
      }
      theVisitor.BeginKey(ManifestStrings.ResolveString(-42009187));
      // Visibility is read while its key is current.
      GetVisible();
      theVisitor.BeginKey(ManifestStrings.ResolveString(-42072924));
      ArrayElement<Element> myAnnotations = GetAnnotations();
      if (myAnnotations != null)
      {
        int myAnnotationsCount = myAnnotations.Count;
        try
        {
          Annotations.SetVisitor(GetVisitor());
          for (int myAnnotationIndex = 0; myAnnotationIndex < myAnnotationsCount; myAnnotationIndex++)
          {
            Element myAnnotation = myAnnotations[myAnnotationIndex];
            // Annotations are handled like children: null entries are skipped and the rest are
            // visited recursively.
            if (myAnnotation != null) { myAnnotation.Accept(theVisitor); }
          }
        }
        finally
        {
          Annotations.SetVisitor(null);
        }
      }
      // Locked and hidden are the two keys GetKeyKind classes as Extension; they are read last.
      theVisitor.BeginKey(ManifestStrings.ResolveString(-42009110));
      GetLocked();
      theVisitor.BeginKey(ManifestStrings.ResolveString(-42060123));
      GetHidden();
    }
    catch (Exception theException)
    {
      theVisitor.ReportError(this, theException);
    }
    finally
    {
      SetVisitor(null);
      theVisitor.EndElement(this);
    }
  }

  /// <summary>
  /// The type name is a plain string value under the four-letter key.
  /// </summary>
  public string GetTypeName() => GetStringValue(ManifestStrings.ResolveString(-42045466));

  public void SetTypeName(string theValue) => SetStringValue(ManifestStrings.ResolveString(-42045466), theValue);

  /// <summary>
  /// Opacity is a nullable double; the setter stores whatever it is given, and range is only
  /// reported during Accept.
  /// </summary>
  public double? GetOpacity() => GetDoubleValue(ManifestStrings.ResolveString(-42070068));

  public void SetOpacity(double? theValue) => SetDoubleValue(ManifestStrings.ResolveString(-42070068), theValue);

  /// <summary>
  /// Visible, locked and hidden are nullable booleans under separate keys.
  /// </summary>
  public bool? GetVisible() => GetBoolValue(ManifestStrings.ResolveString(-42009187));

  public void SetVisible(bool? theValue) => SetBoolValue(ManifestStrings.ResolveString(-42009187), theValue);

  public bool? GetLocked() => GetBoolValue(ManifestStrings.ResolveString(-42009110));

  public void SetLocked(bool? theValue) => SetBoolValue(ManifestStrings.ResolveString(-42009110), theValue);

  public bool? GetHidden() => GetBoolValue(ManifestStrings.ResolveString(-42060123));

  public void SetHidden(bool? theValue) => SetBoolValue(ManifestStrings.ResolveString(-42060123), theValue);

  /// <summary>
  /// Releases the cached elements.
  /// </summary>
  public override void ResetElements()
  {
    // The base caches are released first, then the four array slots this class holds.
    base.ResetElements();
    Components = null;
    OptionalComponents = null;
    Children = null;
    Annotations = null;
  }

  #endregion Methods

  /// <summary>
  /// Per-class static slot for an element factory, separate from the one ImageOverlayElement holds.
  /// </summary>
  private static class ColorTypeCache
  {
    public static Element.ElementFactory Registry;
  }
}
