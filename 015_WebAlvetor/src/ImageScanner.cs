/*
 * Scans content streams for image statistics and feeds counts into a shared ImageInfo. ProcessPage
 * parses a page's content into atoms and hands each operator to ProcessOperator, which dispatches
 * on operator length and first character to count path painting, clipping, text objects, raster
 * and vector images and patterns. It also records colour-space atoms, and it scans form XObjects
 * and tiling patterns through nested scanners that share one cancel flag, visited-pattern set and
 * colour-space set. After the page is scanned, the recorded colour spaces become ColorProfile
 * entries. The file also holds two key-checking element types, tab-separated metric records,
 * equality helpers, a native free wrapper and a singleton list selector.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.ImageGlue9;

internal sealed partial class ResourceArrayElement
  : NamedValueElement2 {

  /// <summary>
  /// Only ClearReferences touches this field here; it is nulled there together with the other three
  /// references.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ResourceArrayElement parent;
  /// <summary>
  /// Bound to algj() for the duration of the list step in WriteTo and reset to null in a finally
  /// block, so it is unbound again even if that step throws.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<string> Items;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected Element primaryEntry;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected Element secondaryEntry;

  public ResourceArrayElement() { }

  /// <summary>
  /// Throws ArgumentException when CanAttach rejects the atom and context pair; otherwise the
  /// element is left as the parameterless constructor made it.
  /// </summary>
  public ResourceArrayElement(Atom a, ParseContext b)
    : this() {
    if (!CanAttach(a, b)) { throw new ArgumentException(StringTable.adwg(1990498551)); }
  }

  public ResourceArrayElement(ParseContext a)
    : this() {
    if (!CanAttach(a)) { throw new ArgumentException(StringTable.adwg(1990500139)); }
  }

  /// <summary>
  /// InitMode.Enabled and InitMode.Disabled pass true or false to algc, while Default skips that
  /// call; in every case the element is then set up from a.algm().
  /// </summary>
  public ResourceArrayElement(Element a, InitMode b = InitMode.Default)
    : this() {
    if (b == InitMode.Enabled) { algc(true); } else if (b == InitMode.Disabled) { algc(false); }
    __ne206b58d82add01ce440cdd3(a.algm());
  }


  /// <summary>
  /// Appends two keys after whatever the base supplies; these two are a subset of the six keys that
  /// GetKeyCategory accepts.
  /// </summary>
  internal override void AddSupportedKeys(System.Collections.Generic.List<string> a) {
    base.AddSupportedKeys(a);
    a.AddRange(new string[] {
      StringTable.adwg(1990524646),
      StringTable.adwg(1990499597),
    });
  }


  /// <summary>
  /// A non-default category from the base always wins; otherwise six specific keys are reported as
  /// Known, and any other key gets the default value back.
  /// </summary>
  public override ElementFlags GetKeyCategory(string a) {
    ElementFlags k = base.GetKeyCategory(a);
    if (k != default(ElementFlags)) { return k; }

    if (a == StringTable.adwg(1990524616)) { return ElementFlags.Known; }
    if (a == StringTable.adwg(1990524646)) { return ElementFlags.Known; }
    if (a == StringTable.adwg(1990499597)) { return ElementFlags.Known; }
    if (a == StringTable.adwg(1990478025)) { return ElementFlags.Known; }
    if (a == StringTable.adwg(1990478016)) { return ElementFlags.Known; }
    if (a == StringTable.adwg(1990497683)) { return ElementFlags.Known; }
    return k;
  }


  /// <summary>
  /// If the writer's first call rejects this element, the early return still runs the finally
  /// block, so algk(null) and the closing writer call always pair with the opening one. Exceptions
  /// are handed to the writer with this element instead of propagating. Each key is announced
  /// before its value is written.
  /// </summary>
  public override void WriteTo(ElementWriter a) {
    try {
      if (!a.__n44b977c5a62e178b77d1971d(this)) { return; }
      base.WriteTo(a);
      algk(a);

      a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
      string uri = GetLabel();
      // The label is written only when it is non-null and differs from one particular string
      // constant.
      if (StringTable.adwg(1990478035) != uri && uri != null) {
        a.__nb37deacc37298ade0c624e89(uri);
      }
      a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524646));
      string uri0 = GetText();
      // A null text makes the writer's argument-less call instead of writing a value.
      if (uri0 == null) { a.__n939bf9a9f8b22deef6899a7c(); }
      if (StringTable.adwg(1990483500) != uri0 && uri0 != null) {
        a.__nb37deacc37298ade0c624e89(uri0);
      }
      a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499597));
      // A nested ResourceArrayElement is written recursively through the same writer, so its own
      // begin and end calls nest inside this one's.
      ResourceArrayElement nl = aflm();
      if (nl == null) { a.__n939bf9a9f8b22deef6899a7c(); }
      if (nl != null) { nl.WriteTo(a); }
      a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990478025));
      System.Collections.Generic.IList<string> list = aflo();
      if (list != null) {
        int len = list.Count;
        try {
          Items.algk(algj());
          for (int i = 0; i < len; i++) { uri0 = list[i]; }
        } finally { Items.algk(null); }
      }
      a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990478016));
      Element nl0 = aflq();
      if (nl0 != null) { nl0.WriteTo(a); }
      a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497683));
      Element nl1 = afls();
      if (nl1 != null) { nl1.WriteTo(a); }
    } catch (System.Exception erq) { a.__n5af374e949600c2c55db5594(this, erq); } finally {
      algk(null);
      a.__nc727bfa483894b81e42e2a03(this);
    }
  }


  public override void ClearReferences() {
    base.ClearReferences();
    parent = null;
    Items = null;
    primaryEntry = null;
    secondaryEntry = null;
  }

}

/// <summary>
/// Counts are accumulated into the ImageInfo given at construction, and nested scanners created
/// through the copy constructor write into that same object.
/// </summary>
internal sealed class ImageScanner
  : bpe {

  private ParseContext currentElement;
  private ImageInfo imageInfo;
  private Func<bool> cancelCheck;
  private ScanState state;
  /// <summary>
  /// Shared with nested scanners, so a pattern reached from inside a form or another pattern is
  /// still scanned at most once per page scan.
  /// </summary>
  private HashSet<Atom> visitedPatterns;
  /// <summary>
  /// Filled during operator processing and only turned into profiles by CollectColorProfiles after
  /// the whole page has been scanned.
  /// </summary>
  private HashSet<Atom> colorSpaces;

  private NameAtom firstDefaultName = new NameAtom(StringTable.adwg(1990524513));
  private NameAtom secondDefaultName = new NameAtom(StringTable.adwg(1990504531));
  private NameAtom thirdDefaultName = new NameAtom(StringTable.adwg(1990495103));

  /// <summary>
  /// The operator name set passed to woo is one constant plus six groups from bpe.bpg. The scan
  /// state and both sets start fresh here and are shared only with scanners copied from this one.
  /// </summary>
  public ImageScanner(ImageInfo a, Func<bool> b) {
    List<string> all = new List<string>();
    all.Add(StringTable.adwg(1990524179));
    all.AddRange(bpe.bpg.wqg);
    all.AddRange(bpe.bpg.wqh);
    all.AddRange(bpe.bpg.wqi);
    all.AddRange(bpe.bpg.wqn);
    all.AddRange(bpe.bpg.wqp);
    all.AddRange(bpe.bpg.wqq);

    woo(new HashSet<string>(all));
    SetImageInfo(a);
    SetCancelCheck(b);

    state = new ScanState();

    visitedPatterns = new HashSet<Atom>();
    colorSpaces = new HashSet<Atom>();
  }

  /// <summary>
  /// Besides the state and sets, the ImageInfo and cancel callback are the same objects as the
  /// parent's, so nested scans add to the parent's counts.
  /// </summary>
  protected ImageScanner(ImageScanner a)
  : base(a) {
    woo(a.won());
    SetImageInfo(a.GetImageInfo());
    SetCancelCheck(a.GetCancelCheck());
    state = a.state;
    visitedPatterns = a.visitedPatterns;
    colorSpaces = a.colorSpaces;
  }

  public ParseContext GetCurrentElement() {
    return currentElement;
  }

  public void SetCurrentElement(ParseContext a) {
    currentElement = a;
  }

  public ImageInfo GetImageInfo() {
    return imageInfo;
  }

  private void SetImageInfo(ImageInfo a) {
    imageInfo = a;
  }

  public Func<bool> GetCancelCheck() {
    return cancelCheck;
  }

  private void SetCancelCheck(Func<bool> a) {
    cancelCheck = a;
  }

  /// <summary>
  /// The colour profiles are gathered last because colorSpaces is only complete after the content,
  /// including every nested form and pattern, has been processed.
  /// </summary>
  public void ProcessPage(Page2 a) {
    AtomList d = AtomList.jyb(a.GetContentData());
    SetCurrentElement(a);
    __n91d8d0a7e197b4849434f9eb(a, d);
    CollectColorProfiles(a);
  }

  /// <summary>
  /// Each recorded atom is resolved against the page, and anything that is not a ColorSpace4 is
  /// skipped. The HashSet collapses results the type's equality treats as the same. ColorProfiles
  /// is replaced with a new list on every call and not appended to.
  /// </summary>
  private void CollectColorProfiles(Page2 a) {

    HashSet<ColorSpace4> cpSet = new HashSet<ColorSpace4>();
    foreach (Atom i in colorSpaces) {
      ColorSpace4 p = a.nxf(i) as ColorSpace4;
      if (p != null) { cpSet.Add(p); }
    }

    GetImageInfo().ColorProfiles = new List<ColorProfile>();
    foreach (ColorSpace4 i in cpSet) {
      GetImageInfo().ColorProfiles.Add(new ColorProfile(i));
    }
  }


  /// <summary>
  /// The base handler runs first, and then the operator is filtered by length and first character
  /// before a full string comparison; unmatched operators fall through untouched. The cancel check
  /// at the end runs after every operator, so a cancellation set by a nested scanner through the
  /// shared state also stops this one.
  /// </summary>
  public override void ProcessOperator(ParseContext a, AtomList b, string c, int d) {
    base.ProcessOperator(a, b, c, d);

    if (c != null) {
      switch (c.Length) {
        case 2: {
          switch (c[0]) {
            // Three different two-character operators share the leading 'B': one counts as path
            // painting, one adds to TextObjectCount and one adds to RasterImageCount.
            case 'B':
              if (c == StringTable.adwg(1990500566)) { CountPathPaint(); }
              else if (c == StringTable.adwg(1990524383)) { GetImageInfo().TextObjectCount++; CheckCancel(); }
              else if (c == StringTable.adwg(1990502300)) { GetImageInfo().RasterImageCount++; CheckCancel(); }
              break;
            case 'C': if (c == StringTable.adwg(1990524504)) { RecordColorSpace(a, wpd().wsj()); CheckCancel(); } break;
            case 'D': if (c == StringTable.adwg(1990524196)) { ScanXObject(a, b, c, d); } break;
            case 'R': if (c == StringTable.adwg(1990524305)) { RecordColorSpace(a, wpd().wsj()); CheckCancel(); } break;
            case 'W': if (c == StringTable.adwg(1990524262)) { CountPathClip(); } break;
            case 'b': if (c == StringTable.adwg(1990500557)) { CountPathPaint(); } break;
            case 'c': if (c == StringTable.adwg(1990524314)) { RecordColorSpace(a, wpd().wsl()); CheckCancel(); } break;
            case 'f': if (c == StringTable.adwg(1990524279)) { CountPathPaint(); } break;
            case 'g': if (c == StringTable.adwg(1990524179)) { CheckVectorAlpha(a, b, d); } break;
            case 'r': if (c == StringTable.adwg(1990524296)) { RecordColorSpace(a, wpd().wsl()); CheckCancel(); } break;
          }
          break;
        }
        // Single-character operators are identified exactly by length plus character, so no string
        // comparison is needed. The upper- and lower-case colour operators pass different current
        // values (wsj versus wsl) to RecordColorSpace.
        case 1: {
          switch (c[0]) {
            case 'B':
            case 'F':
            case 'S':
            case 'b':
            case 'f':
            case 'n':
            case 's':
              CountPathPaint();
              break;
            case 'G':
            case 'K':
              RecordColorSpace(a, wpd().wsj());
              CheckCancel();
              break;
            case 'W':
              CountPathClip();
              break;
            case 'g':
            case 'k':
              RecordColorSpace(a, wpd().wsl());
              CheckCancel();
              break;
          }
          break;
        }
        // The two three-character operators both lead to ScanPattern but pass different current
        // values, wsp or wst.
        case 3: {
          switch (c[0]) {
            case 'S': if (c == StringTable.adwg(1990524341)) { ScanPattern(a, wpd().wsp()); CheckCancel(); } break;
            case 's': if (c == StringTable.adwg(1990524323)) { ScanPattern(a, wpd().wst()); CheckCancel(); } break;
          }
          break;
        }
      }
    }
    if (state.Cancelled) {
      __ndad767499e0be91e8c7aef5d();
    }
  }

  /// <summary>
  /// A null callback means the scan can never be cancelled. The flag is only ever set, never
  /// cleared, and the actual stop happens at the end of ProcessOperator.
  /// </summary>
  private void CheckCancel() {
    if (GetCancelCheck() == null) { return; }
    if (!GetCancelCheck()()) { return; }
    state.Cancelled = true;
  }

  private void CountPathPaint() {
    GetImageInfo().PathPaintCount++;
    CheckCancel();
  }

  private void CountPathClip() {
    GetImageInfo().PathClipCount++;
    CheckCancel();
  }

  /// <summary>
  /// Once HasVectorAlpha is true the lookup is skipped for the rest of the scan. The operand just
  /// before the operator is resolved as an ExtGState, and the flag is set when that dictionary
  /// holds either of two keys.
  /// </summary>
  private void CheckVectorAlpha(ParseContext a, AtomList b, int d) {
    if (GetImageInfo().HasVectorAlpha) { return; }
    qz result = wol().orr(a, ajc.ExtGState, b.jyk(d - 1, null));
    AtomDictionary someDict = a.nxd(result?.iyn()) as AtomDictionary;
    GetImageInfo().HasVectorAlpha = someDict != null && (someDict.abyw(StringTable.adwg(1990523951)) || someDict.abyw(StringTable.adwg(1990523942)));
    if (!GetImageInfo().HasVectorAlpha) { return; }
    CheckCancel();
  }

  /// <summary>
  /// One name is ignored outright. A name that fails to resolve as a ColorSpace resource is still
  /// recorded when it is one of the three default names; any other unresolved name is dropped.
  /// </summary>
  private void RecordColorSpace(ParseContext a, string b) {
    if (b == StringTable.adwg(1990495151)) { return; }
    qz result = wol().orr(a, ajc.ColorSpace, b);
    if (result == null || result.iyn() == null) {
      if (b == StringTable.adwg(1990524513)) { colorSpaces.Add(firstDefaultName); }
      else if (b == StringTable.adwg(1990504531)) { colorSpaces.Add(secondDefaultName); }
      else if (b == StringTable.adwg(1990495103)) { colorSpaces.Add(thirdDefaultName); }
      return;
    }
    colorSpaces.Add(result.iyn());
  }

  /// <summary>
  /// The pattern is marked visited before its type is read, so a pattern without a type is not
  /// retried and a pattern reached again while its own content is being scanned returns at once.
  /// Type 1 counts as tiling and has its stream scanned, type 2 counts as shading, and other types
  /// are only marked visited.
  /// </summary>
  private void ScanPattern(ParseContext a, string b) {
    if (string.IsNullOrEmpty(b)) { return; }
    qz result = wol().orr(a, ajc.Pattern, b);
    if (result == null || result.iyn() == null || visitedPatterns.Contains(result.iyn())) { return; }

    visitedPatterns.Add(result.iyn());
    ContentStream stream;
    AtomDictionary dict;

    int? patternType = a.amul.amzv.hju(result.iyn(), StringTable.adwg(1990483638));
    if (!patternType.HasValue) { return; }

    if (patternType.Value == 1) {
      GetImageInfo().TilingPatternCount++;
      stream = result.iyp() as ContentStream;
      if (stream != null) {
        // Two-pass read: the call with a null buffer returns the byte count, and the second call
        // fills an array of that size.
        byte[] r = new byte[stream.qke(null, 0, int.MaxValue)];
        stream.qke(r, 0, int.MaxValue);
        AtomList d = AtomList.jyb(r);
        // The nested scanner is built from this one, so it shares the same scan state,
        // visited-pattern set and colour-space set by reference; cancellation and recorded colour
        // spaces reach the outer scan. The pattern stream is then processed through the new one.
        ImageScanner newty = new ImageScanner(this);
        newty.SetCurrentElement(stream);
        newty.__n91d8d0a7e197b4849434f9eb(stream, d);
      }
    }
    else if (patternType.Value == 2) {
      GetImageInfo().ShadingPatternCount++;
      if (!GetImageInfo().HasVectorAlpha) {
        // Resolves one entry of the pattern dictionary and checks it for the same two keys as
        // CheckVectorAlpha.
        dict = a.nxd(Atom.albi(a.nxd(result.iyn()), StringTable.adwg(1990482679))) as AtomDictionary;
        GetImageInfo().HasVectorAlpha = dict != null && (dict.abyw(StringTable.adwg(1990523951)) || dict.abyw(StringTable.adwg(1990523942)));
      }
    }
  }

  /// <summary>
  /// The operand before the operator is taken as the XObject name, and an unresolved name returns
  /// without counting anything.
  /// </summary>
  private void ScanXObject(ParseContext a, AtomList b, string c, int d) {
    string str = ((NameAtom)b[d - 1]).Text;

    qz result = wol().orr(a, ajc.XObject, str);
    if (result == null) { return; }

    FormXObject vecImg = result.iyp() as FormXObject;
    PixMap rasImg = result.iyp() as PixMap;

    if (vecImg != null) {
      byte[] r = new byte[vecImg.qke(null, 0, int.MaxValue)];
      vecImg.qke(r, 0, int.MaxValue);

      AtomList a1 = AtomList.jyb(r);
      ImageScanner newty = new ImageScanner(this);

      // The nested scanner's wsi() object is given this scanner's wsi() and then, when the form
      // has a Transform, that transform, before the form content is scanned.
      newty.wpd().wsi().__nd90723100fe9c000f05c37fd(wpd().wsi());
      if (vecImg.Transform != null) {
        newty.wpd().wsi().__ncd521ab1befb9e27aee067d3(vecImg.Transform);
      }
      newty.SetCurrentElement(vecImg);
      newty.__n91d8d0a7e197b4849434f9eb(vecImg, a1);

      // A form is counted only after its content has been scanned, so nested counts land first.
      GetImageInfo().VectorImageCount++;
    }
    else if (rasImg != null) {

      if (rasImg.amxt != null) {
        colorSpaces.Add(Atom.albi(rasImg.amuj, StringTable.adwg(1990504547)));
      }
      GetImageInfo().RasterImageCount++;
      // The alpha and matte flags are OR-ed, so once any raster image sets them they stay true.
      GetImageInfo().HasRasterAlpha = GetImageInfo().HasRasterAlpha || rasImg.amxx != null;
      GetImageInfo().HasRasterMatte = GetImageInfo().HasRasterMatte || rasImg.amxw != null;
    }
  }


  /// <summary>
  /// Being a class, one instance is shared by reference between a scanner and its nested copies; a
  /// bool field copied directly would not carry cancellation back.
  /// </summary>
  private sealed class ScanState {
    public bool Cancelled;
    public ScanState() {
      Cancelled = false;
    }
  }

}

/// <summary>
/// Selects an element by index from a list, and Wrap pairs the single shared instance with a list
/// in a CharRangeList.
/// </summary>
internal sealed class SingletonListAccessor
  : ISequenceSelector<IndexRange> {

  private static SingletonListAccessor instance;

  private SingletonListAccessor() { }

  public static SingletonListAccessor GetInstance() {
    // Created lazily, and the memory barrier orders the construction before the reference is
    // published in the static field.
    if (instance == null) { SingletonListAccessor created = new SingletonListAccessor(); Thread.MemoryBarrier(); instance = created; }
    return instance;
  }

  public static CharRangeList<IndexRange> Wrap(System.Collections.Generic.IList<IndexRange> a) {
    return new CharRangeList<IndexRange>(GetInstance(), a);
  }

  public IndexRange SelectSequence(System.Collections.Generic.IList<IndexRange> a, int b) {
    return a[b];
  }

}

/// <summary>
/// Frees native data through the 32- or 64-bit library according to Product.Uses32Bit; both imports
/// bind the same export name and pass the runtime handle from ComRuntime.aejd().
/// </summary>
[SecuritySafeCritical]
internal static class NativeMemory2 {

  public static void FreeNativeData(nint a) {
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) {
      NativeImports.NMetaDataFreeData2(ComRuntime.aejd(), a);
    } else {
      NativeImports.NMetaDataFreeData(ComRuntime.aejd(), a);
    }
  }

  [SuppressUnmanagedCodeSecurity]
  private static class NativeImports {
    [DllImport("ImageGlue9-32.dll", EntryPoint="NMetaData_FreeData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NMetaDataFreeData2(nint runtime, nint data);
    [DllImport("ImageGlue9-64.dll", EntryPoint="NMetaData_FreeData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    public static extern void NMetaDataFreeData(nint runtime, nint data);
  }

}

internal static class ArrayEquality {

  /// <summary>
  /// Two nulls compare equal and one null compares unequal; otherwise lengths must match and
  /// elements are compared with Equals in order. For example, {1,2} and {1,3} differ at index 1,
  /// and two empty arrays are equal.
  /// </summary>
  public static bool ArraysEqual<T>(T[] a, T[] b) where T : struct {
    if (a == null && b == null) { return true; }
    if (a == null || b == null) { return false; }
    if (a.Length != b.Length) { return false; }
    for (int i = 0; i < a.Length; i++) {
      if (!a[i].Equals(b[i])) { return false; }
    }
    return true;
  }

  public static bool ListsEqual<T>(IList<T> a, IList<T> b) where T : struct {
    if (a == null && b == null) { return true; }
    if (a == null || b == null) { return false; }
    if (a.Count != b.Count) { return false; }
    for (int i = 0; i < a.Count; i++) {
      if (!a[i].Equals(b[i])) { return false; }
    }
    return true;
  }

}

/// <summary>
/// Built from one tab-separated line: key, label, two numbers and a comma-separated number list.
/// </summary>
[Category("Component")]
internal sealed class MetricRecord {
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly string key;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly string label;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly double firstValue;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly double secondValue;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private double[] values;

  private MetricRecord() { }

  /// <summary>
  /// Needs at least five fields or indexing throws. Numbers are parsed with the invariant culture,
  /// and double.TryParse leaves 0 on failure. For example, "k\tL\t1.5\tx\t2,,3" gives 1.5, 0 and
  /// values [2,3] because empty list entries are removed.
  /// </summary>
  internal MetricRecord(string[] a) {
    key = a[0];
    label = a[1];
    double.TryParse(
      a[2],
      System.Globalization.NumberStyles.Float,
      System.Globalization.NumberFormatInfo.InvariantInfo,
      out firstValue);
    double.TryParse(
      a[3],
      System.Globalization.NumberStyles.Float,
      System.Globalization.NumberFormatInfo.InvariantInfo,
      out secondValue);
    string[] all = a[4].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
    values = new double[all.Length];
    for (int i = 0; i < all.Length; i++) {
      double.TryParse(
        all[i],
        System.Globalization.NumberStyles.Float,
        System.Globalization.NumberFormatInfo.InvariantInfo,
        out values[i]);
    }
  }

  /// <summary>
  /// Splitting on both CR and LF with empty entries removed means CRLF endings produce no blank
  /// records; when a key repeats, the later line replaces the earlier one.
  /// </summary>
  internal static Dictionary<string, MetricRecord> ParseRecords(string a) {
    string[] all = a.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

    Dictionary<string, MetricRecord> result = new Dictionary<string, MetricRecord>();

    for (int i = 0; i < all.Length; i++) {
      MetricRecord item = new MetricRecord(all[i].Split('\t'));
      result[item.GetKey()] = item;
    }

    return result;
  }

  public string GetKey() {
    return key;
  }

  public string GetLabel() {
    return label;
  }

  public double GetFirstValue() {
    return firstValue;
  }

  public double GetSecondValue() {
    return secondValue;
  }

  /// <summary>
  /// A null or empty list reads as 0.
  /// </summary>
  public double GetPrimaryValue() {
    if (values == null || values.Length == 0) { return 0; }
    return values[0];
  }

  /// <summary>
  /// A null or empty list is replaced by a one-element array; otherwise only the first entry
  /// changes.
  /// </summary>
  public void SetPrimaryValue(double a) {
    if (values == null || values.Length < 1) { values = new double[1]; }
    values[0] = a;
  }

  /// <summary>
  /// The stored array itself is returned and SetValues stores the caller's array, so both sides
  /// share it.
  /// </summary>
  public double[] GetValues() {
    return values;
  }

  public void SetValues(double[] a) {
    values = a;
  }

  /// <summary>
  /// Produces the comma-separated invariant form the constructor parses, for example [2,3.5]
  /// becomes "2,3.5"; a null or empty list gives an empty string.
  /// </summary>
  internal string ValuesToString() {
    StringBuilder sb = new StringBuilder();
    int len = (values != null ? values.Length : 0);
    for (int i = 0; i < len; i++) {
      if (i > 0) { sb.Append(','); }
      sb.Append(values[i].ToString(System.Globalization.CultureInfo.InvariantCulture));
    }
    return sb.ToString();
  }

}

internal sealed class ImageOptionsElement
  : PlainElement {

  public ImageOptionsElement() { }

  public ImageOptionsElement(Atom a, ParseContext b)
    : this() {
    if (!CanAttach(a, b)) { throw new ArgumentException(StringTable.adwg(1990498551)); }
  }

  public ImageOptionsElement(ParseContext a)
    : this() {
    if (!CanAttach(a)) { throw new ArgumentException(StringTable.adwg(1990500139)); }
  }

  public ImageOptionsElement(Element a, InitMode b = InitMode.Default)
    : this() {
    if (b == InitMode.Enabled) { algc(true); } else if (b == InitMode.Disabled) { algc(false); }
    __ne206b58d82add01ce440cdd3(a.algm());
  }


  /// <summary>
  /// The length switch prefilters before the string comparison; eight keys are Known, and anything
  /// else, including null, returns the base's default.
  /// </summary>
  public override ElementFlags GetKeyCategory(string a) {
    ElementFlags k = base.GetKeyCategory(a);
    if (k != default(ElementFlags)) { return k; }
    if (a != null) {
      switch (a.Length) {
        case 1: { if (a == StringTable.adwg(1990497803)) { return ElementFlags.Known; } break; }
        case 9: { if (a == StringTable.adwg(1990497811)) { return ElementFlags.Known; } break; }
        case 16: { if (a == StringTable.adwg(1990497827)) { return ElementFlags.Known; } break; }
        case 7: { if (a == StringTable.adwg(1990497850)) { return ElementFlags.Known; } break; }
        case 4: { if (a == StringTable.adwg(1990497864)) { return ElementFlags.Known; } break; }
        case 10: { if (a == StringTable.adwg(1990497875)) { return ElementFlags.Known; } break; }
        case 8: { if (a == StringTable.adwg(1990497900)) { return ElementFlags.Known; } break; }
        case 22: { if (a == StringTable.adwg(1990497907)) { return ElementFlags.Known; } break; }
      }
    }
    return k;
  }


  /// <summary>
  /// Uses the same pairing as ResourceArrayElement: a rejected element returns early, exceptions go
  /// to the writer, and the finally block always closes the element.
  /// </summary>
  public override void WriteTo(ElementWriter a) {
    try {
      if (!a.__n44b977c5a62e178b77d1971d(this)) { return; }
      base.WriteTo(a);
      algk(a);

      a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497803));
      GetFirstInt();
      a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497811));
      GetFirstBool();
      a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497827));
      GetSecondBool();
      a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497850));
      {
        int? nl = GetThirdInt();
        if (nl.HasValue && nl.Value < 0) { a.__nb37deacc37298ade0c624e89(nl.ToString()); }
      }
      a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497864));
      {
        int? nl = GetFourthInt();
        if (nl.HasValue && nl.Value < 0) { a.__nb37deacc37298ade0c624e89(nl.ToString()); }
      }
      a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497875));
      GetFifthBool();
      a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497900));
      GetSixthBool();
      a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497907));
      {
        int? nl = GetSeventhInt();
        if (nl.HasValue && nl.Value < 0) { a.__nb37deacc37298ade0c624e89(nl.ToString()); }
      }
    } catch (System.Exception erq) { a.__n5af374e949600c2c55db5594(this, erq); } finally {
      algk(null);
      a.__nc727bfa483894b81e42e2a03(this);
    }
  }


  /// <summary>
  /// Each accessor pair reads and writes one of the eight keys from GetKeyCategory, with alhd/alhe
  /// for the int? keys and alhj/alhk for the bool? keys.
  /// </summary>
  public int? GetFirstInt() {
    return alhd(StringTable.adwg(1990497803));
  }

  public void SetFirstInt(int? a) {
    alhe(StringTable.adwg(1990497803), a);
  }

  public bool? GetFirstBool() {
    return alhj(StringTable.adwg(1990497811));
  }

  public void SetFirstBool(bool? a) {
    alhk(StringTable.adwg(1990497811), a);
  }

  public bool? GetSecondBool() {
    return alhj(StringTable.adwg(1990497827));
  }

  public void SetSecondBool(bool? a) {
    alhk(StringTable.adwg(1990497827), a);
  }

  public int? GetThirdInt() {
    return alhd(StringTable.adwg(1990497850));
  }

  public void SetThirdInt(int? a) {
    alhe(StringTable.adwg(1990497850), a);
  }

  public int? GetFourthInt() {
    return alhd(StringTable.adwg(1990497864));
  }

  public void SetFourthInt(int? a) {
    alhe(StringTable.adwg(1990497864), a);
  }

  public bool? GetFifthBool() {
    return alhj(StringTable.adwg(1990497875));
  }

  public void SetFifthBool(bool? a) {
    alhk(StringTable.adwg(1990497875), a);
  }

  public bool? GetSixthBool() {
    return alhj(StringTable.adwg(1990497900));
  }

  public void SetSixthBool(bool? a) {
    alhk(StringTable.adwg(1990497900), a);
  }

  public int? GetSeventhInt() {
    return alhd(StringTable.adwg(1990497907));
  }

  public void SetSeventhInt(int? a) {
    alhe(StringTable.adwg(1990497907), a);
  }



  public override void ClearState() {
    base.ClearState();
  }

}
