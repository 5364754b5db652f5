/*
 * Typed wrapper over a dictionary object with four recognized keys: a label, a title, a content
 * element and an array of typed children. Accept walks these keys in a fixed order for a
 * ContentVisitor: label and title go out as operators, the content as a resource reference, and
 * each child through its own Accept. Content and Children are cached element fields that
 * ResetElements clears.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement6 : Element {
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected Element Content;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected ArrayElement<TypedElement> Children;

  #region Construct
  public ContainerElement6() {
    SetOwnsAtom(true);
  }
  public ContainerElement6(Atom _attribname, IndirectObject _namespace) : this() {
    if (!Initialize(_attribname, _namespace)) {
      throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }
  }
  public ContainerElement6(IndirectObject _namespace) : this() {
    if (!Initialize(_namespace)) {
      throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }
  }
  /// <summary>
  /// Only the document of _node is attached. Both the default mode and
  /// CloneInternalHandleAndOwnCloned leave ownership at the true value set by this(); only the
  /// convert mode turns it off.
  /// </summary>
  public ContainerElement6(Element _node, CreateMode _mode = CreateMode.PreserveOriginalOwner) : this() {
    if (_mode == CreateMode.CloneInternalHandleAndOwnCloned) {SetOwnsAtom(true);}
    if (_mode == CreateMode.CloneInternalHandleAndConvertCloneToExportType) {SetOwnsAtom(false);}
    AttachDocument(_node.GetDocument());
  }
  #endregion

  #region Element Member Functions
  /// <summary>
  /// Initialization fails unless the underlying atom is a dictionary, and that failure makes the
  /// two initializing constructors throw ArgumentException.
  /// </summary>
  public override bool Initialize(Atom _attribname, IndirectObject _namespace) {
    return base.Initialize(_attribname, _namespace) && GetAtom() is DictAtom;
  }
  /// <summary>
  /// Keys known to the base element take precedence. Otherwise only the four keys that Accept reads
  /// are marked Recognized, and any other name yields 0.
  /// </summary>
  public override ElementFlags GetKeyKind(string _name) {
    ElementFlags _rslt = base.GetKeyKind(_name);
    if (_rslt != 0) {return _rslt;}
    if (_name == ManifestStrings.ResolveString(-42045466)
        || _name == ManifestStrings.ResolveString(-42070989)
        || _name == ManifestStrings.ResolveString(-42008641)
        || _name == ManifestStrings.ResolveString(-42030332)) {
      _rslt = ElementFlags.Recognized;
    }
    return _rslt;
  }
  public override void Accept(ContentVisitor _visitor) {
    try {
      // Returning here still runs the finally block, so EndElement is called even when
      // BeginElement declines the element.
      if (!_visitor.BeginElement(this)) {return;}
      base.Accept(_visitor);
      SetVisitor(_visitor);
      _visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
      string _label = GetLabel();
      // A null label, or one equal to a single resolved string, is not passed to the visitor.
      if (_label != ManifestStrings.ResolveString(-42011140) && _label != null) {_visitor.ProcessOperator(_label);}
      _visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
      string _title = GetTitle();
      // The title is reported only when it is non-null and differs from each of four resolved
      // strings.
      if (_title != ManifestStrings.ResolveString(-42009251)
          && _title != ManifestStrings.ResolveString(-42030316)
          && _title != ManifestStrings.ResolveString(-42070382)
          && _title != ManifestStrings.ResolveString(-42030240)
          && _title != null) {
        _visitor.ProcessOperator(_title);
      }
      _visitor.BeginKey(ManifestStrings.ResolveString(-42008641));
      Element _content = GetContent();
      // The content element is not visited itself; only its reference is passed on, and only while
      // a visitor is set.
      if (_content != null && GetVisitor() != null) {GetVisitor().ProcessResource(_content.GetReference());}
      _visitor.BeginKey(ManifestStrings.ResolveString(-42030332));
      ArrayElement<TypedElement> _children = GetChildren();
      if (_children != null) {
        int _count = _children.Count;
        try {
          // The inner finally clears the children's visitor even if iterating over the children
          // throws.
          Children.SetVisitor(GetVisitor());
          for (int i = 0; i < _count; ++i) {
            TypedElement _item = _children[i];
            if (_item != null) {_item.Accept(_visitor);}
          }
        } finally {Children.SetVisitor(null);}
      }
    } catch (Exception exc) {
      // Errors are reported to the visitor instead of propagating, and the outer finally always
      // detaches the visitor and ends the element.
      _visitor.ReportError(this, exc);
    } finally {
      SetVisitor(null);
      _visitor.EndElement(this);
    }
  }
  public string GetLabel() {
    return GetStringValue(ManifestStrings.ResolveString(-42045466));
  }
  public void SetLabel(string _value) {
    SetStringValue(ManifestStrings.ResolveString(-42045466), _value);
  }
  public string GetTitle() {
    return GetStringValue(ManifestStrings.ResolveString(-42070989));
  }
  public void SetTitle(string _value) {
    SetStringValue(ManifestStrings.ResolveString(-42070989), _value);
  }
  public override void ResetElements() {
    base.ResetElements();
    Content = null;
    Children = null;
  }
  #endregion
}
