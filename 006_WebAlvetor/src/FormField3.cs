/*
 * Wraps one native form-field object and exposes its name, type, value, options, flags, page,
 * widgets, tree of children and text appearance. Values are read and written three ways: through
 * native property keys on NativeBridge, through Document info entries keyed by ObjectId, and
 * through child atoms of Content. Font, size and colour are parsed from the default-appearance
 * operator array, and SetFont and the TextColor setter edit that array and assign it back through
 * DefaultAppearance. Widgets and descendants are found by recursive walks that track visited
 * object ids. Options, children and text colour are cached per instance, and each cache is
 * refreshed or discarded only where noted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

[Category("Component")]
sealed partial class FormField3 : IndirectObject, IEquatable<FormField3>
{
  /// <summary>
  /// Built on the first read of Children and reused after that.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal FieldCollection ChildrenCache;
  /// <summary>
  /// Filled by the Options getter and set back to null by the Options setter, so the next read goes
  /// to the native object again.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string[] OptionsCache;
  /// <summary>
  /// Created by the TextColor getter with a change handler attached; dropped when a different
  /// colour instance is assigned, and released in Dispose.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal PdfColor TextColorCache;
  
  /// <summary>
  /// Instances are made through FromObject, which checks the raw handle first.
  /// </summary>
  internal FormField3(NativeThingHandle a, ObjectCollection b) : base(a, b)
  {
  }
  
  [Category("Settings")]
  [Description("Test whether the two Fields are the same.")]
  public bool Equals(FormField3 a)
  {
    return base.Equals(a);
  }
  
  [Category ("Settings")]
  [Description("The value of the field.")]
  public string Value { set { NativeBridge.SetPropString(LookupKeys3.LookupKey020, 0, value); GC.KeepAlive(this); } }

  [Category("Settings")]
  [Description("The type of the field.")]
  public FormFieldType FieldType { get { FormFieldType a = ReadFieldType(NativeBridge); GC.KeepAlive(this); return a; } }
  
  [Category("Settings")]
  [Description("The possible values for this field.")]
  public string[] Options
  {
    get
    {
      // Options are read once and then served from the cache; the setter clears it, so a later
      // read picks up the list just written.
      if (OptionsCache == null) OptionsCache = ReadOptions();
      return OptionsCache;
    }
    set
    {
      // Passing null for the value list writes only the item strings. The cache is cleared after
      // the write so that the next get reads the new list.
      WriteOptions(value, null);
      OptionsCache = null;
    }
  }
  
  [Category("Settings")]
  [Description("The fully qualified field name.")]
  public string FullName { get; }
  
  [Category("Settings")]
  [Description("The Page on which this field is located.")]
  public PageRef Page { get { var b = Soup; if (b != null) return b[PageId] as PageRef; return null; } set { GetSingleWidget(true).Page = value; } }

  [Category("Settings")]
  [Description("The ID of the Page on which this field is located.")]
  public int PageId { get { Annotation2 widget = GetSingleWidget(false); return widget == null || widget.Page == null ? 0 : widget.Page.ObjectId; } set { Page = Soup == null ? null : Soup[value] as PageRef; } }

  [Category("Settings")]
  [Description("The Parent of this field.")]
  public FormField3 Parent
  {
    // Reads the reference stored under the parent key, resolves it, and makes a new wrapper for
    // that object id, so the result is a new instance and not a cached one.
    get { IndirectObject a = ResolveObject(Atom.GetChild(Content, ManifestStrings.ResolveString(-42010631))); if (a == null) return null; return FromObject(a.ObjectId, ObjectSoup); }
    // Assigning null removes the parent entry; any other value stores an indirect reference to it.
    set { if (value == null) Atom.RemoveChild(Content, ManifestStrings.ResolveString(-42010631)); else Atom.SetChild(Content, ManifestStrings.ResolveString(-42010631), new ReferenceAtom2(value)); }
  }
  
  [Category("Settings")]
  [Description("The rectangle which defines the position and area of the annotation on the page.")]
  public XRect2 Rect { set { if (value == null) throw new NullReferenceException(); GetSingleWidget(true).Rect = value; } }
  
  [Category("Settings")]
  [Description("All the immediate children of this field.")]
  public FieldCollection Children
  {
    get
    {
      if (ChildrenCache == null) ChildrenCache = new FieldCollection(this);
      return ChildrenCache;
    }
  }
  
  [Category("Settings")]
  public void ClearDescendants()
  {
    if (ObjectId == 0) return;
    List<FormField3> b = new List<FormField3>();
    HashSet<int> set = new HashSet<int>();
    // The depth limit of 100 and the shared id set stop the walk on deep or cyclic trees.
    CollectDescendants(this, 100, set, b);
    // The field itself is added last, so it is deleted after its descendants, and it is skipped if
    // the walk already reached it through a cycle.
    if (!set.Contains(ObjectId)) b.Add(this);
    foreach (FormField3 field in b)
    {
      // Only entries with a non-zero id that still count as form fields, meaning a widget or a
      // known field type, are removed through DeletePage.
      if (field != null && field.ObjectId != 0 && field.IsFormField()) Document.DeletePage(field.ObjectId);
    }
  }
  
  [Category("Settings")]
  public Annotation2[] GetWidgets()
  {
    HashSet<int> b = new HashSet<int> ();
    // Walks this object and everything reachable through its kids array with no depth limit. The
    // field itself is included, so a field merged with its widget returns itself, and the order
    // follows HashSet enumeration.
    CollectObjectTree(this, int.MaxValue, b, null);
    List<Annotation2> b2 = new List<Annotation2>();
    foreach (var t in b) {
      if(Document.IndirectObjectStore[t] as Annotation2 is Annotation2 b3)
        b2.Add(b3);
    }
    return b2.ToArray ();
  }

  /// <summary>
  /// With a true, having no widget or several widgets throws ArgumentOutOfRangeException; with
  /// false, either case returns null.
  /// </summary>
  Annotation2 GetSingleWidget (bool a) { Annotation2[] da = GetWidgets (); if (da.Length == 0 && a) throw new ArgumentOutOfRangeException (ManifestStrings.ResolveString (-42429267)); if (da.Length > 1 && a) throw new ArgumentOutOfRangeException (ManifestStrings.ResolveString (-42429308)); if (da.Length != 1) return null; return da[0]; }
  
  [Category("Settings")]
  public FormField3[] GetDescendants(int a)
  {
    List<FormField3> b = new List<FormField3>();
    // A depth of 0 or less gives an empty array and 1 gives only the immediate children; deeper
    // results come in depth-first pre-order.
    CollectDescendants(this, a, new HashSet<int>(), b);
    return b.ToArray();
  }
  
  [Category("Settings")]
  [Description("The partial field name.")]
  public string PartialName { get { string a = ObjectSoup.AtomConverter.GetString(Content, ManifestStrings.ResolveString(-42055035)); if (a != null) return a; return string.Empty; } set { if (value == null) Atom.RemoveChild(Content, ManifestStrings.ResolveString(-42055035)); else Atom.SetChild(Content, ManifestStrings.ResolveString(-42055035), new StringAtom(value)); } }
  
  [Category("Settings")]
  [Description("The format for this field.")]
  public string Format { get; }
  
  [Category("Settings")]
  [Description("Whether the field supports multiple selections.")]
  public bool IsMultiSelect { get; }
  
  [Category("Settings")]
  [Description("The Field Flags (Ff) entry.")]
  public FieldFlags Flags { get { return (FieldFlags)(Document.GetInfoInt(ObjectId, ManifestStrings.ResolveString(-42429238))); } set { Document.SetInfo(ObjectId, ManifestStrings.ResolveString(-42429243), ((int)(value)).ToString()); } }
  
  [Category("Settings")]
  [Description("The quadding or alignment for the text.")]
  public Quadding TextAlignment { get { string s = GetInheritedString(Document, ObjectId, ManifestStrings.ResolveString(-42429225)); if (s.Length <= 0) return 0; return (Quadding)(int.Parse(s)); } set { Document.SetInfo(ObjectId, ManifestStrings.ResolveString(-42429151), ((int)value).ToString()); } }
  
  [Category("Settings")]
  [Description("The default appearance (DA) used for the text.")]
  public ArrayAtom DefaultAppearance { get { string a = GetInheritedString(Document, ObjectId, ManifestStrings.ResolveString(-42429134)); if (a == null) return null; return ArrayAtom.FromText(a); } set { if (value == null) Document.SetInfo(ObjectId, ManifestStrings.ResolveString(-42429184), string.Empty); else { string s = value.ToString(); Document.SetInfo(ObjectId, ManifestStrings.ResolveString(-42429166), s.Substring(1, s.Length - 2)); } } }
  
  [Category("Settings")]
  [Description("The font used for the text.")]
  public FontObject Font { get { Tuple<FontObject, double> a = GetFontAndSize(false); if (a == null) return null; return a.Item1; } }
  
  [Category("Settings")]
  [Description("The font size used for the text.")]
  public double? FontSize { get { Tuple<FontObject, double> a = GetFontAndSize(false); if (a == null) return null; return a.Item2; } }
  
  /// <summary>
  /// With a true, any parse or lookup failure, including a bad cast of an operand, is rethrown;
  /// with false, it gives null. The last font operator in the array wins.
  /// </summary>
  Tuple<FontObject, double> GetFontAndSize (bool a)
  {
    Tuple<FontObject, double> aa;
    try
    {
      ArrayAtom da = DefaultAppearance; if (da == null) return null; IList<Tuple<string, int>> f = OperatorAtom.GetTokens(da, new string[] { ManifestStrings.ResolveString(-42046265) }); if (f.Count == 0) throw new ArgumentException(ManifestStrings.ResolveString(-42429085)); int db = f[f.Count - 1].Item2; Atom[] aw = OperatorAtom.FindOperands(da, db); if (aw == null) throw new ArgumentException(ManifestStrings.ResolveString(-42429090));
      string key = ((NameAtom)(aw[0])).Text;
      // The font is looked up on the root catalog under a key built from a prefix, the resource
      // name and a suffix, and 0 means no entry.
      int ptr = Document.GetInfoInt(Document.RootCatalogId, ManifestStrings.ResolveString(-42429025) + key + ManifestStrings.ResolveString(-42071614));
      if (ptr == 0) throw new ArgumentException(ManifestStrings.ResolveString(-42428933));
      if (Document.IndirectObjectStore[ptr] is not FontObject font) throw new ArgumentException(ManifestStrings.ResolveString(-42374623));
      double size = ((NumberAtom)(aw[1])).RealValue;
      aa = new Tuple<FontObject, double>(font, size);
    }
    catch
    {
      if (a) throw;
      aa = null;
    }
    return aa;
  }
  
  [Category("Operation")]
  public void SetFont(FontObject a, double b)
  {
    ArrayAtom da = DefaultAppearance, toAdd;
    int toAddIndex = 0;

    // Registers the font in the form's catalog and returns the resource name to write into the
    // appearance; a null font gets no name.
    string fontName = (a == null) ? null : Document.FormFields.AddCatalogEntry (a, ManifestStrings.ResolveString (-42072043), ManifestStrings.ResolveString (-42220274));
    if (da != null) {
      var paramListPositions = OperatorAtom.GetTokens(da, new string[] { ManifestStrings.ResolveString(-42046265) });
      int paramListStart = (paramListPositions.Count > 0) ? paramListPositions[paramListPositions.Count - 1].Item2 + 1 : 0;
      // For example, with the tokens [/name, 12, op, 0, g] the font operator is at index 2, so
      // paramListStart is 3 and toAddIndex is 0, and the three old tokens are removed. With no
      // font operator the new triple is placed at index 0.
      if (paramListStart > 0) {
        // Include fontName & size
        toAddIndex = Math.Max(0, paramListStart - 3);
        // Remove old text params string & old fontSize+fontName.
        da.RemoveRange(toAddIndex, paramListStart - toAddIndex);
      }
    }
    // A null font still removes the old font triple but adds nothing in its place.
    if (a != null) {
      if (da == null) da = new ArrayAtom();
      toAdd = da;
      // Each insert goes at the same index, so writing them in reverse leaves them in the order
      // name, size, operator.
      toAdd.Insert(toAddIndex, new OperatorAtom(ManifestStrings.ResolveString(-42046265)));
      toAdd.Insert(toAddIndex, new NumberAtom(b));
      toAdd.Insert(toAddIndex, new NameAtom(fontName));
    }
    // Writing back through the property stores the array text, or an empty string when da is still
    // null.
    DefaultAppearance = da;
  }
  
  [Category("Settings")]
  [Description("The color used for the text.")]
  public PdfColor TextColor
  {
    get
    {
      // Parsed from the appearance once; without an appearance or a colour operator it falls back
      // to gray 0.
      if (TextColorCache == null)
      {
        ArrayAtom aa = DefaultAppearance;
        if (aa != null) TextColorCache = PdfColor.FromAtomSequence(aa);
        if (TextColorCache == null) TextColorCache = PdfColor.FromGray(0);
        // A single static delegate is shared by every field, and this field is passed as its
        // context, so changes to the returned colour object are written back through the setter.
        TextColorCache.SetChangeHandler(ColorCallbacks.CachedCallback ??= ((a, b) => ((FormField3)b).TextColor = a), this);
      }
      return TextColorCache;
    }
    set
    {
      if (value == null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42374639));
      ArrayAtom aa = DefaultAppearance;
      int ii = aa == null ? -1 : PdfColor.FindOperatorIndex(aa);
      if (ii >= 0)
      {
        Atom[] aw = OperatorAtom.FindOperands(aa, ii);
        int dd = aw != null ? aw.Length : 0;
        // The operands sit just before the operator. For example, [/name, 12, op, 0, g] with the
        // colour operator at 4 and one operand gives ii = 3, removes two items, and writes the new
        // colour at 3. With no colour operator the colour is appended; with no appearance it goes
        // into a new array.
        ii -= dd;
        aa.RemoveRange(ii, dd + 1);
      }
      else if (aa != null)
      {
        ii = aa.Count;
      }
      else
      {
        aa = new ArrayAtom();
        ii = 0;
      }
      value.WriteOperator(aa, ii, false);
      // When the change handler of the cached colour calls this setter with itself as the value,
      // the cache is kept. Any other value disposes the cache so the next get parses it again.
      if (TextColorCache != null && !ReferenceEquals(value, TextColorCache))
      {
        TextColorCache.Dispose();
        TextColorCache = null;
      }
      DefaultAppearance = aa;
    }
  }
  
  [Category("Settings")]
  public void UpdateWidgets()
  {
    // Stops at the first widget that reports an error.
    foreach (Annotation2 widget in GetWidgets())
    {
      widget.ThrowIfError();
    }
  }
  
  /// <summary>
  /// Walks up the parent chain for at most 100 levels and returns the first value that is non-empty
  /// and not a null marker. Otherwise it falls back to the root catalog entry formed from a prefix
  /// and the key, turning a null marker into null.
  /// </summary>
  internal static string GetInheritedString(Document2 a, int b, string e)
  {
    string text = string.Empty;
    for (int i = 0; i < 100; i++)
    {
      text = a.GetInfo(b, e);
      if (text.Length > 0 && !ImageGlueHelpers2.IsNullMarker(text)) return text;
      b = a.GetInfoInt(b, ManifestStrings.ResolveString(-42299613));
      if (b == 0) break;
    }
    text = a.GetInfo(a.RootCatalogId, ManifestStrings.ResolveString(-42374548) + e);
    return ImageGlueHelpers2.NullIfMarker(text);
  }
  
  internal static void CollectDescendants(FormField3 a, int b, HashSet<int> e, List<FormField3> g)
  {
    // b is the remaining depth, and each level of recursion uses up one.
    if (a == null || b <= 0) return;
    foreach (FormField3 child in a.Children)
    {
      // The visited set is shared across branches, so an object reached by two paths is listed
      // once, at its first visit.
      if (child != null && !e.Contains(child.ObjectId))
      {
        e.Add(child.ObjectId);
        g.Add(child);
        CollectDescendants(child, b - 1, e, g);
      }
    }
  }
  
  static void CollectObjectTree(IndirectObject a, int b, HashSet<int> e, List<IndirectObject> g)
  {
    // Objects are marked as visited before their kids are walked, which ends cycles; g is optional
    // and gets every visited object in pre-order.
    if (b <= 0 || a == null || e.Contains(a.ObjectId)) return;
    e.Add(a.ObjectId);
    if (g != null) g.Add(a);
    // An object without a kids array ends that branch.
    if (a.ResolveAtom(Atom.GetChild(a.Content, ManifestStrings.ResolveString(-42021727))) is not ArrayAtom b2) return;
    for (int i = 0; i < b2.Count; i++) CollectObjectTree(a.ResolveObject(b2[i]), b - 1, e, g);
  }
  
  internal static FormField3 FromObject(int a, ObjectCollection b)
  {
    FormField3 result = null;
    NativeThingHandle handle = b.GetRawObject(a);
    // A handle for which IsSatisfied returns true gives null instead of a wrapper.
    if (handle.IsSatisfied()) result = null;
    else { result = new FormField3(handle, b); }
    return result;
  }
  
  internal static FormFieldType ReadFieldType(NativeThingHandle a)
  {
    string b = a.GetPropString(LookupKeys3.LookupKey019, 0);
    FormFieldType result = FormFieldType.Unknown;
    if (b != null)
    {

      // Switching on length, then on the first character, narrows the choice before the full
      // string comparison. A null string or one that matches nothing stays Unknown.
      switch (b.Length)
      {
        case 5:
          switch (b[0])
          {
            case 'R':
              if (b == ManifestStrings.ResolveString(-42374563))
              {
                result = FormFieldType.Radio;
              }
              break;
            case 'C':
              if (b == ManifestStrings.ResolveString(-42374487))
              {
                result = FormFieldType.Combo;
              }
              break;
          }
          break;
        case 4:
          switch (b[0])
          {
            case 'T':
              if (b == ManifestStrings.ResolveString(-42022451))
              {
                result = FormFieldType.Text;
              }
              break;
            case 'L':
              if (b == ManifestStrings.ResolveString(-42070534))
              {
                result = FormFieldType.List;
              }
              break;
          }
          break;
        case 10:
          if (b == ManifestStrings.ResolveString(-42374531))
          {
            result = FormFieldType.Pushbutton;
          }
          break;
        case 8:
          if (b == ManifestStrings.ResolveString(-42374590))
          {
            result = FormFieldType.Checkbox;
          }
          break;
        case 9:
          if (b == ManifestStrings.ResolveString(-42026435))
          {
            result = FormFieldType.Signature;
          }
          break;
      }
    }
    return result;
  }
  
  internal bool IsFormField()
  {
    bool isWidget = Soup[ObjectId] is Annotation2;
    if (isWidget) NativeBridge.GetPropInt32(LookupKeys3.LookupKey023, 0);
    // An object counts if it is a widget annotation or has a recognised field type.
    bool result = isWidget || FieldType != FormFieldType.Unknown;
    GC.KeepAlive(this);
    return result;
  }
  
  internal string[] ReadOptions()
  {
    string s = NativeBridge.GetPropString(LookupKeys3.LookupKey022, 0);
    GC.KeepAlive(this);
    if (s == null) return null;
    // A null native value gives null; otherwise the string is split on a separator with escapes
    // removed.
    return Utilities.SplitUnescape(s, ManifestStrings.ResolveString(-42047742));
  }
  
  internal void WriteOptions (string[] da, int[] aw)
  {
    var csv = new IntegerListElement2 (this);
    // Either list may be null, and then that part is left unwritten.
    if (da != null) csv.SetElementItems (new ArrayElement<Element> (ArrayAtom.FromStrings (da), this));
    if (aw != null) csv.SetValues(aw);
  }

  [Category("Settings")]
  public string[] GetExportValues ()
  {
    {
      // A missing array gives an empty result. An entry that is an array contributes its first
      // element, and anything that is not a string becomes an empty string.
      ArrayAtom aa = ResolveAtom(Atom.GetChild (Content, ManifestStrings.ResolveString (-42024090))) as ArrayAtom;
      string[] bb = new string[aa != null ? aa.Count : 0];
      for (int i = 0; i < bb.Length; i++) {
        Atom aw = ResolveAtom (aa[i]);
        if (aw is ArrayAtom) aw = ResolveAtom(Atom.GetChild (aw, 0));
        bb[i] = (aw is StringAtom) ? ((StringAtom)aw).Text : string.Empty;
      }
      return bb;
    }
  }
  
  [Category("Settings")]
  [Description("Dispose of the Field.")]
  protected override void Dispose(bool a)
  {
    // On explicit disposal the cached colour is disposed; on the finalizer path only its change
    // handler is detached.
    if (TextColorCache != null) { if (a) TextColorCache.Dispose(); else TextColorCache.SetChangeHandler(null, null); }
    base.Dispose(a);
  }
  
  [Serializable]
  sealed class ColorCallbacks
  {
    public static readonly ColorCallbacks Instance = new ColorCallbacks();
    public static PdfColor.ColorChangedHandler CachedCallback;
    
    internal void SetColor(PdfColor a, object z)
    {
      ((FormField3)z).TextColor = a;
    }
  }
}

/// <summary>
/// A default instance holds IntPtr.Zero, so IsNull returns true for it.
/// </summary>
struct NativeHandle2
{
  internal IntPtr Handle;
  
  public NativeHandle2(IntPtr a)
  {
    Handle = a;
  }

  public bool IsNull ()
  {
    return Handle == IntPtr.Zero;
  }
}
