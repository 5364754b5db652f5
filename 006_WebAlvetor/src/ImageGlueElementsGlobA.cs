/*
 * Defines two sealed element types that read and write typed values by key in a document and walk
 * those keys through a ContentVisitor. Each constructor either fills the element from an atom or
 * indirect object or ties a new element to another element's document. GetKeyKind gives the base
 * class's answer first and adds its own kinds only for keys the base leaves as None. Accept calls
 * BeginElement, base Accept and SetVisitor in that order, then a BeginKey and a read for each key
 * in a fixed sequence. Errors go to ReportError rather than out of Accept, and the visitor is
 * always cleared and EndElement always called.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

  #region ImageGlue9_Element_ElementWithTwoTexts
  internal sealed class ElementWithTwoTexts : AnnotatedElement {
    public ElementWithTwoTexts() {}
    public ElementWithTwoTexts(Atom atom,IndirectObject obj) : this() {
      // If Initialize fails, construction throws ArgumentException instead of leaving a half-built
      // element.
      if (!Initialize(atom,obj)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }
    public ElementWithTwoTexts(IndirectObject obj) : this() {
      if (!Initialize(obj)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }
    /// <summary>
    /// Required sets atom ownership to true and Optional sets it to false; any other mode,
    /// including the default 0 unless it equals one of these, leaves ownership as the base class
    /// set it. Only the source's document is taken, not its contents.
    /// </summary>
    public ElementWithTwoTexts(Element source,CreateMode mode=0) : this() {
      if (mode==CreateMode.Required) SetOwnsAtom(true);
      if (mode==CreateMode.Optional) SetOwnsAtom(false);
      AttachDocument(source.GetDocument());
    }
    public override bool Initialize(Atom atom,IndirectObject obj) {
      // Base success alone is not enough: the element is also rejected unless its atom is a
      // DictAtom, so the constructors above throw for any other atom type.
      return base.Initialize(atom,obj) && GetAtom() is DictAtom;
    }
    /// <summary>
    /// Base kinds win. Only when the base returns None are this class's two keys marked HalfWord; a
    /// null key just falls through to None.
    /// </summary>
    public override ElementFlags GetKeyKind(string atom) {
      ElementFlags result=base.GetKeyKind(atom);
      if (result!=ElementFlags.None) return result;
      if (atom==ManifestStrings.ResolveString(-42008893) || atom==ManifestStrings.ResolveString(-42045496)) return ElementFlags.HalfWord;
      return ElementFlags.None;
    }
    /// <summary>
    /// A false BeginElement returns early, but the finally block still runs, so SetVisitor(null)
    /// and EndElement are called even then. Exceptions are caught and passed to ReportError, never
    /// rethrown.
    /// </summary>
    public override void Accept(ContentVisitor writer) {try{
      if (!writer.BeginElement(this)) return;
      base.Accept(writer);
      SetVisitor(writer);
      writer.BeginKey(ManifestStrings.ResolveString(-42008893));
      // The value is read only while the visitor is set; the result is discarded.
      ReadPrimaryText();
      writer.BeginKey(ManifestStrings.ResolveString(-42045496));
      ReadSecondaryText();
    }catch(Exception exc){writer.ReportError(this,exc);
    }finally{SetVisitor(null);writer.EndElement(this);}}
    public string ReadPrimaryText() {
      return GetNameValue(ManifestStrings.ResolveString(-42008893));
    }
    public void WritePrimaryText(string a) {
      SetNameValue(ManifestStrings.ResolveString(-42008893),a);
    }
    /// <summary>
    /// Unlike the primary text, which is read as a name value, this key is read as a string value,
    /// so the two accessors are not interchangeable.
    /// </summary>
    public string ReadSecondaryText() {
      return GetStringValue(ManifestStrings.ResolveString(-42045496));
    }
    public void WriteSecondaryText(string a) {
      SetStringValue(ManifestStrings.ResolveString(-42045496),a);
    }
  }
  #endregion
  #region ImageGlue9_Element_ArrayElement2
  internal sealed partial class ArrayElement2 : MetadataElement {
    /// <summary>
    /// Array wrappers for the seven number-list keys, plus a child element. Accept hands each array
    /// wrapper the current visitor for the length of its loop and clears it afterwards.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> startValues;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> endValues;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> midValues;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> weights;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> limits;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> spacings;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> tripletValues;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected TextElement6 childElement;
    public ArrayElement2() {}
    public ArrayElement2(Atom atom,IndirectObject obj) : this() {
      if (!Initialize(atom,obj)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }
    public ArrayElement2(IndirectObject obj) : this() {
      if (!Initialize(obj)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }
    public ArrayElement2(Element source,CreateMode mode=0) : this() {
      if (mode==CreateMode.Required) SetOwnsAtom(true);
      if (mode==CreateMode.Optional) SetOwnsAtom(false);
      AttachDocument(source.GetDocument());
    }
    internal override void CollectKeys(List<string> names) {
      base.CollectKeys(names);
      // Adds nine keys after the base keys. Some keys that GetKeyKind accepts or that Accept
      // visits are not in this list.
      names.AddRange(new string[] {ManifestStrings.ResolveString(-42070989),ManifestStrings.ResolveString(-42070976),ManifestStrings.ResolveString(-42009505),ManifestStrings.ResolveString(-42009427),ManifestStrings.ResolveString(-42009516),ManifestStrings.ResolveString(-42070712),ManifestStrings.ResolveString(-42009464),ManifestStrings.ResolveString(-42073366),ManifestStrings.ResolveString(-42070981)});
    }
    public override ElementFlags GetKeyKind(string atom) {
      ElementFlags result=base.GetKeyKind(atom);
      if (result!=ElementFlags.None) return result;
      // A null key keeps the base result, which is None at this point. Other keys are grouped by
      // length first and, for two-character keys, by their second character. This limits how many
      // string comparisons are made. Example: a two-character key ending in '2' is compared
      // against just two resolved keys.
      if (atom!=null) {
        bool known=false;
        switch(atom.Length) {
        case 2:
          switch(atom[1]) {
          case '1': known=atom==ManifestStrings.ResolveString(-42009505) || atom==ManifestStrings.ResolveString(-42009471) || atom==ManifestStrings.ResolveString(-42009516); break;
          case '2': known=atom==ManifestStrings.ResolveString(-42009427) || atom==ManifestStrings.ResolveString(-42009442); break;
          case 'P': known=atom==ManifestStrings.ResolveString(-42070976) || atom==ManifestStrings.ResolveString(-42070712); break;
          case 'S': known=atom==ManifestStrings.ResolveString(-42009449); break;
          case 'T': known=atom==ManifestStrings.ResolveString(-42009364); break;
          case 'Y': known=atom==ManifestStrings.ResolveString(-42009464); break;
          }
          break;
        // One-character keys C, P, S, U and V are accepted from the character alone, with no
        // string comparison.
        case 1:
          switch(atom[0]) {
          case 'C':
          case 'P':
          case 'S':
          case 'U':
          case 'V': known=true; break;
          }
          break;
        case 4:
          known=atom==ManifestStrings.ResolveString(-42045466);
          break;
        case 7:
          known=atom==ManifestStrings.ResolveString(-42070989);
          break;
        }
        // Every key recognised here gets StartTag; anything else stays None.
        if (known) result=ElementFlags.StartTag;
      }
      return result;
    }
    public override void Accept(ContentVisitor writer) {try{
      if (!writer.BeginElement(this)) return;
      base.Accept(writer);
      SetVisitor(writer);
      writer.BeginKey(ManifestStrings.ResolveString(-42045466));
      string label=GetLabel();
      // A null label is skipped. A label equal to the one resolved string is also skipped; any
      // other label goes to ProcessOperator.
      if (label!=ManifestStrings.ResolveString(-42009358) && label!=null) writer.ProcessOperator(label);
      writer.BeginKey(ManifestStrings.ResolveString(-42070989));
      string caption=GetCaption();
      // A missing caption opens a block. A caption equal to the resolved string is not reported,
      // and any other caption goes to ProcessOperator.
      if (caption==null) writer.BeginBlock();
      if (caption!=ManifestStrings.ResolveString(-42012015) && caption!=null) writer.ProcessOperator(caption);
      writer.BeginKey(ManifestStrings.ResolveString(-42070976));
      IList<double> starts=GetStartValues();
      // This null-then-block pattern repeats for ends, mids, weights, limits and spacings. For a
      // present list, each entry is read while the wrapper holds this element's visitor. The
      // finally block detaches the visitor again even if a read throws.
      if (starts==null) writer.BeginBlock();
      if (starts!=null) {int count=starts.Count;
        try {startValues.SetVisitor(GetVisitor());
        for (int i=0;i<count;++i) {_=starts[i];}}finally{
        startValues.SetVisitor(null);}}
      writer.BeginKey(ManifestStrings.ResolveString(-42009505));
      IList<double> ends=GetEndValues();
      if (ends==null) writer.BeginBlock();
      if (ends!=null) {int count=ends.Count;
        try {endValues.SetVisitor(GetVisitor());
        for (int i=0;i<count;++i) {_=ends[i];}}finally{
        endValues.SetVisitor(null);}}
      writer.BeginKey(ManifestStrings.ResolveString(-42009471));
      // Read only while the visitor is set; the value is not used.
      ReadFirstName();
      writer.BeginKey(ManifestStrings.ResolveString(-42009427));
      IList<double> mids=GetMidValues();
      if (mids==null) writer.BeginBlock();
      if (mids!=null) {int count=mids.Count;
        try {midValues.SetVisitor(GetVisitor());
        for (int i=0;i<count;++i) {_=mids[i];}}finally{
        midValues.SetVisitor(null);}}
      writer.BeginKey(ManifestStrings.ResolveString(-42009442));
      ReadSecondName();
      writer.BeginKey(ManifestStrings.ResolveString(-42009516));
      IList<double> weightList=GetWeights();
      if (weightList==null) writer.BeginBlock();
      if (weightList!=null) {int count=weightList.Count;
        try {weights.SetVisitor(GetVisitor());
        for (int i=0;i<count;++i) {_=weightList[i];}}finally{
        weights.SetVisitor(null);}}
      writer.BeginKey(ManifestStrings.ResolveString(-42070712));
      IList<double> limitList=GetLimits();
      if (limitList==null) writer.BeginBlock();
      if (limitList!=null) {int count=limitList.Count;
        try {limits.SetVisitor(GetVisitor());
        for (int i=0;i<count;++i) {_=limitList[i];}}finally{
        limits.SetVisitor(null);}}
      writer.BeginKey(ManifestStrings.ResolveString(-42009464));
      IList<double> spacingList=GetSpacings();
      if (spacingList==null) writer.BeginBlock();
      if (spacingList!=null) {int count=spacingList.Count;
        try {spacings.SetVisitor(GetVisitor());
        for (int i=0;i<count;++i) {_=spacingList[i];}}finally{
        spacings.SetVisitor(null);}}
      writer.BeginKey(ManifestStrings.ResolveString(-42009449));
      ReadFirstNumber();
      writer.BeginKey(ManifestStrings.ResolveString(-42070798));
      // Unlike the other lists, a missing triplet opens no block.
      IList<double> triplet=GetTripletValues();
      if (triplet!=null) {int count=triplet.Count;
      // The triplet is expected to hold three entries; any other count is reported with SetSize(3,
      // count) and the entries are still checked. Values outside the range 0 to 1 are passed as
      // text to ProcessOperator. Example: [0.5, 1.2] gives SetSize(3,2) and then
      // ProcessOperator("1.2").
      if (count!=3) writer.SetSize(3,count);
      try {tripletValues.SetVisitor(GetVisitor());
      for (int i=0;i<count;++i) {double value=triplet[i];
        if (value<0d) writer.ProcessOperator(value.ToString());
        if (value>1d) writer.ProcessOperator(value.ToString());}}finally{
      tripletValues.SetVisitor(null);}}
      writer.BeginKey(ManifestStrings.ResolveString(-42073366));
      // An absent second number or third name opens a block. The count and fourth name that follow
      // are only read.
      if (!ReadSecondNumber().HasValue) writer.BeginBlock();
      writer.BeginKey(ManifestStrings.ResolveString(-42070981));
      if (ReadThirdName()==null) writer.BeginBlock();
      writer.BeginKey(ManifestStrings.ResolveString(-42071027));
      ReadCount();
      writer.BeginKey(ManifestStrings.ResolveString(-42009364));
      ReadFourthName();
      writer.BeginKey(ManifestStrings.ResolveString(-42045496));
      TextElement6 child=GetChildElement();
      if (child!=null) {
        // The block is ended before visiting only for a child with no reference, and only while a
        // visitor is attached. The child is then visited with the same writer, so its own
        // BeginElement and EndElement calls nest inside this element's.
        if (child.GetReference()==null && GetVisitor()!=null) GetVisitor().EndBlock();
        child.Accept(writer);}
    }catch(Exception exc){writer.ReportError(this,exc);
    }finally{SetVisitor(null);writer.EndElement(this);}}
    public string ReadFirstName() {
      return GetNameValue(ManifestStrings.ResolveString(-42009471));
    }
    public void WriteFirstName(string value) {
      SetNameValue(ManifestStrings.ResolveString(-42009471),value);
    }
    public string ReadSecondName() {
      return GetNameValue(ManifestStrings.ResolveString(-42009442));
    }
    public void WriteSecondName(string value) {
      SetNameValue(ManifestStrings.ResolveString(-42009442),value);
    }
    /// <summary>
    /// Numbers are nullable, so a missing key reads as null rather than 0. Passing null to the
    /// matching writer is allowed by its signature.
    /// </summary>
    public double? ReadFirstNumber() {
      return GetDoubleValue(ManifestStrings.ResolveString(-42009449));
    }
    public void WriteFirstNumber(double? value) {
      SetDoubleValue(ManifestStrings.ResolveString(-42009449),value);
    }
    public double? ReadSecondNumber() {
      return GetDoubleValue(ManifestStrings.ResolveString(-42073366));
    }
    public void WriteSecondNumber(double? value) {
      SetDoubleValue(ManifestStrings.ResolveString(-42073366),value);
    }
    public string ReadThirdName() {
      return GetNameValue(ManifestStrings.ResolveString(-42070981));
    }
    public void WriteThirdName(string value) {
      SetNameValue(ManifestStrings.ResolveString(-42070981),value);
    }
    /// <summary>
    /// Read as an int, whereas the other two numeric keys are read as doubles.
    /// </summary>
    public int? ReadCount() {
      return GetIntValue(ManifestStrings.ResolveString(-42071027));
    }
    public void WriteCount(int? value) {
      SetIntValue(ManifestStrings.ResolveString(-42071027),value);
    }
    public string ReadFourthName() {
      return GetNameValue(ManifestStrings.ResolveString(-42009364));
    }
    public void WriteFourthName(string value) {
      SetNameValue(ManifestStrings.ResolveString(-42009364),value);
    }
    /// <summary>
    /// Base state is reset first. Then the seven array wrappers and the child are set to null, so
    /// no wrapper from before the reset is kept.
    /// </summary>
    public override void ResetElements() {
      base.ResetElements();
      startValues=null;
      endValues=null;
      midValues=null;
      weights=null;
      limits=null;
      spacings=null;
      tripletValues=null;
      childElement=null;
    }
  }
  #endregion
