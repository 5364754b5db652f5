/*
 * Typed wrapper over a dictionary object with a label, a header and a footer key. Accept reports
 * the label as an operator unless it is null or one excluded value, then visits the header and
 * footer through their own Accept. ResetElements drops the cached Header and Footer fields.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class HeaderFooterElement : Element {
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected ContainerElement7 Header;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected LabelledTextElement Footer;

  #region Construct
  /// <summary>
  /// Unlike ContainerElement6, the default constructor does not set atom ownership, so only the two
  /// clone modes of the element-based constructor change it.
  /// </summary>
  public HeaderFooterElement() {
  }
  public HeaderFooterElement(Atom _attribname, IndirectObject _namespace) : this() {
    if (!Initialize(_attribname, _namespace)) {
      throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }
  }
  public HeaderFooterElement(IndirectObject _namespace) : this() {
    if (!Initialize(_namespace)) {
      throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }
  }
  public HeaderFooterElement(Element _node, CreateMode _mode = CreateMode.PreserveOriginalOwner) : this() {
    if (_mode == CreateMode.CloneInternalHandleAndOwnCloned) {SetOwnsAtom(true);}
    if (_mode == CreateMode.CloneInternalHandleAndConvertCloneToExportType) {SetOwnsAtom(false);}
    AttachDocument(_node.GetDocument());
  }
  #endregion

  #region Element Member Functions
  /// <summary>
  /// Accepts only dictionary atoms; a failure makes the initializing constructors throw
  /// ArgumentException.
  /// </summary>
  public override bool Initialize(Atom _attribname, IndirectObject _namespace) {
    return base.Initialize(_attribname, _namespace) && GetAtom() is DictAtom;
  }
  public override ElementFlags GetKeyKind(string _name) {
    ElementFlags _rslt = base.GetKeyKind(_name);
    if (_rslt != 0) {return _rslt;}
    if (_name == ManifestStrings.ResolveString(-42045466)
        || _name == ManifestStrings.ResolveString(-42030916)
        || _name == ManifestStrings.ResolveString(-42030963)) {
      _rslt = ElementFlags.Recognized;
    }
    return _rslt;
  }
  /// <summary>
  /// The header and footer are walked recursively rather than reported as resource references.
  /// Errors go to the visitor, and the finally always clears the visitor and calls EndElement, even
  /// after BeginElement returns false.
  /// </summary>
  public override void Accept(ContentVisitor _visitor) {
    try {
      if (!_visitor.BeginElement(this)) {return;}
      base.Accept(_visitor);
      SetVisitor(_visitor);
      _visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
      string _label = GetLabel();
      if (_label != ManifestStrings.ResolveString(-42022061) && _label != null) {_visitor.ProcessOperator(_label);}
      _visitor.BeginKey(ManifestStrings.ResolveString(-42030916));
      ContainerElement7 _header = GetHeader();
      if (_header != null) {_header.Accept(_visitor);}
      _visitor.BeginKey(ManifestStrings.ResolveString(-42030963));
      LabelledTextElement _footer = GetFooter();
      if (_footer != null) {_footer.Accept(_visitor);}
    } catch (Exception exc) {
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
  public override void ResetElements() {
    base.ResetElements();
    Header = null;
    Footer = null;
  }
  #endregion
}
