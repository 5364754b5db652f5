/*
 * Converts between character codes and Unicode using tables that FontHandle returns as native
 * arrays of 16-bit entries, and builds escaped literal strings from text through those maps. Each
 * table is cached in a static dictionary per key under that dictionary's lock, so every thread
 * shares it, and CodePageMaps keeps four lazily filled maps for each TextEncoding value. The rest
 * works with native handles: copying byte ranges into and out of property data, handing managed
 * atom lists to native callbacks, parsing comma-separated name and number lists, decoding an image
 * handle into a System.Drawing.Bitmap, parsing space-separated tokens, and computing the corners
 * of a rotated box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;

internal static partial class ImageGlueHelpers2 {
  /// <summary>
  /// Holds one instance per TextEncoding value, created by the static constructor, each with four
  /// map slots chosen by the two flags that GetCharMap passes to LoadCharMap as FromEncoding and
  /// Lowercase.
  /// </summary>
  internal sealed class CodePageMaps {
    /// <summary>
    /// Inclusive bounds of the first run of codes, counting up from 0, that map to themselves; both
    /// stay 0 when no such run is found.
    /// </summary>
    internal struct CharRange {
      public int Start;
      public int End;
    };
    /// <summary>
    /// ForKind indexes this list with (int)kind, so list position matches the enum only when its
    /// values run 0, 1, 2 and so on without gaps, because Enum.GetValues returns them sorted by
    /// value.
    /// </summary>
    static readonly List<ImageGlueHelpers2.CodePageMaps> instances = new List<ImageGlueHelpers2.CodePageMaps>();
    /// <summary>
    /// Slot index is FromEncoding*2 + Lowercase; a slot stays null until GetCharMap first loads it.
    /// </summary>
    IDictionary<Char,Char>[] charMaps = new IDictionary<Char,Char>[4];
    /// <summary>
    /// Parallel to charMaps: ranges[i] is filled in the same call that loads charMaps[i], and reads
    /// as 0..0 before that.
    /// </summary>
    CharRange[] ranges = new CharRange[4];
    TextEncoding kind;
    /// <summary>
    /// Runs once, before the first use of the class, so ForKind never sees an empty list.
    /// </summary>
    static CodePageMaps() {
      foreach (Object value in Enum.GetValues(typeof(TextEncoding))) {
        CodePageMaps maps = new CodePageMaps();
        maps.kind = (TextEncoding)value;
        instances.Add(maps);
      }
    }
    public CodePageMaps() {
    }
    /// <summary>
    /// Throws ArgumentOutOfRangeException when (int)a is not a position in the list.
    /// </summary>
    public static CodePageMaps ForKind(TextEncoding a) {
      return instances[(int)a];
    }
    /// <summary>
    /// Loads the map through LoadCharMap on first use, which also caches it globally, then records
    /// the identity run used by GetRange.
    /// </summary>
    public IDictionary<Char,Char> GetCharMap(bool a,bool b) { 
      // For example, a=true and b=false select slot 2, and a=false with b=true select slot 1.
      int index = (a ? 1 : 0) * 2 + (b ? 1 : 0);
      if (charMaps[index] == null) {
        // The enum name is passed as a string, and LoadCharMap parses it back into a TextEncoding.
        charMaps[index] = ImageGlueHelpers2.LoadCharMap(kind.ToString(),a,b);
        int code;
        // init Start & End
        bool inRange = false;
        for (code=0;code<charMaps[index].Count+1;code++) {
          // A code counts only when it is present in the map and maps to itself; codes missing
          // from the map end or prevent a run.
          bool identity = charMaps[index].TryGetValue((char)code,out Char mapped) && code==mapped;
          if (identity && !inRange) {
            ranges[index].Start = ranges[index].End = code;
            inRange = true;
          } else if (!identity & inRange) {
            // For example, if codes 32 through 126 map to themselves and 127 does not, the loop
            // sets Start=32 at code 32 and End=126 here.
            ranges[index].End = code-1;
            break;
          }
        }
      }
      return charMaps[index];
    }
    /// <summary>
    /// Loads the map first when needed, because ranges is filled only as a side effect of
    /// GetCharMap; the struct is returned by value.
    /// </summary>
    public CharRange GetRange(bool a,bool b) { 
      int index =(a ? 1 : 0) * 2 + (b ? 1 : 0);
      if (charMaps[index] == null) GetCharMap(a,b);
      return ranges[index];
    }
  };
  /// <summary>
  /// Shared by every caller and guarded by locking the dictionary itself; keys combine the flag
  /// prefixes with the encoding name.
  /// </summary>
  static Dictionary<string,IDictionary<char,char>> charMapCache = new Dictionary<string,IDictionary<char,char>>();
  /// <summary>
  /// Ordinal comparison against a resolved marker string; a null argument throws
  /// NullReferenceException.
  /// </summary>
  public static bool IsNullMarker(string a) {
    return a.Equals(ManifestStrings.ResolveString(-42243776),StringComparison.Ordinal);
  }
  /// <summary>
  /// Returns null for the marker string and the input unchanged otherwise.
  /// </summary>
  public static string NullIfMarker(string a) { 
    return a.Equals(ManifestStrings.ResolveString(-42243776),StringComparison.Ordinal) ? null : a;
  }
  /// <summary>
  /// True only when the seventh character is '+' and the first six are uppercase A to Z, so
  /// "ABCDEF+Name" passes while "ABCDeF+Name" and "ABC+Name" fail.
  /// </summary>
  public static bool IsSubsetFontName(string a) {
    if (a==null || a.Length<7 || a[6]!='+') return false;
    for (int i=0;i<6;i++) {
      if (a[i]<'A' || a[i]>'Z') return false;
    }
    return true;
  }
  // convert encoding's values to unicode characters
  // return character mapping
  public static IDictionary<Char,Char> LoadCharMap(string encodingName, bool FromEncoding,bool Lowercase) {
    TextEncoding encoding = TextEncoding.Latin;
    // Enum.TryParse sets encoding even on failure, leaving the enum's zero value, and that value
    // is what the encoding==0 test below checks.
    System.Enum.TryParse(encodingName,out encoding);
    // Key = optional Lowercase prefix + one of two direction prefixes + name; a Lowercase=true
    // call for the same name and direction produces exactly the mainKey built below.
    string key =(Lowercase ? ManifestStrings.ResolveString(-42243668) : string.Empty)+(FromEncoding ? ManifestStrings.ResolveString(-42073366) : ManifestStrings.ResolveString(-42072751))+encodingName;
    IDictionary<char,char> map;
    // Holding the lock across the native load means each key is loaded once, even when several
    // threads ask at the same moment.
    lock (charMapCache) {
      if (!charMapCache.TryGetValue(key, out map)) {
        IntPtr table = IntPtr.Zero;
        // len is the count of 16-bit entries at table; Lowercase selects the from-Unicode table
        // and otherwise the to-Unicode table is asked for.
        int len = Lowercase ? FontHandle.GetFromUnicodeMap(encodingName,FromEncoding,ref table) : FontHandle.GetToUnicodeMap(encodingName,FromEncoding,ref table);
        string mainKey = null;
        IDictionary<char,char> mainDic =null;
        // With no direct table and Lowercase false, the map is built by inverting the other table,
        // which is cached under mainKey and shared with Lowercase=true calls.
        if (len<=0 && !Lowercase) {
          mainKey = ManifestStrings.ResolveString(-42243668)+key;
          // When the other table is already cached, no native call is made, len stays at or below
          // zero, and the read loop below adds nothing.
          if (!charMapCache.TryGetValue(mainKey, out mainDic)) {
            len = FontHandle.GetFromUnicodeMap(encodingName,FromEncoding, ref table);
          }
        }
        map = new SortedDictionary<char, char>();
        int full = Marshal.SizeOf(typeof(short));
        int jk = 0;
        // Entry i of the native table is the character for code i, read two bytes apart; zero
        // entries are skipped, so an entry list of [0, 0x41] yields only 1 -> 'A'.
        for (int i=0;i<len;i++) {
          char ch = (char)NativeInterop.ReadInt16At(table,jk);
          if (ch!=0) {
            map.Add((char)i,ch);
          }
          jk+=full;
        }
        if (mainKey!=null) {
          // The table just read is the other direction's map: it is cached under mainKey so later
          // Lowercase=true calls reuse it, and a fresh map is started for the inverse.
          if (mainDic==null) {
            mainDic=map;
            charMapCache[mainKey]=map;
            map = new SortedDictionary<char, char>();
          }
          // Inverts value -> key; the SortedDictionary enumerates keys in ascending order and
          // ContainsKey keeps the first one, so when codes 5 and 9 both map to 'x' the result is
          // 'x' -> 5.
          foreach (KeyValuePair<char,char> pair in mainDic) {
            if (!map.ContainsKey(pair.Value)) map[pair.Value]=pair.Key;
          }
          if (encoding==0) {
            // Forces the bullet U+2022 to map to 0x95, replacing any entry the inversion produced.
            map['•']='\u0095';
          }
        } 
        // Empty maps are cached too, so a name with no native table is not queried again.
        charMapCache[key]=map;
      }
    }
    return map;
  }
  /// <summary>
  /// Kept apart from charMapCache because its maps use int keys; its keys carry no Lowercase
  /// prefix.
  /// </summary>
  static Dictionary<string,IDictionary<int,char>> intCharMapCache = new Dictionary<string,IDictionary<int,char>>();
  /// <summary>
  /// The int keys let AppendLiteral's code-point overload look up characters above 0xFFFF; without
  /// a native to-Unicode table the map is the inverse of LoadCharIntMap.
  /// </summary>
  public static IDictionary<int,char> LoadIntCharMap(string encodingName,bool FromEncoding) {
    TextEncoding encoding = TextEncoding.Latin;
    System.Enum.TryParse(encodingName,out encoding);
    string key =(FromEncoding ? ManifestStrings.ResolveString(-42073366) : ManifestStrings.ResolveString(-42072751))+encodingName;
    IDictionary<int,char> map;
    lock (intCharMapCache) {
      if (!intCharMapCache.TryGetValue(key, out map)) {
        IntPtr table = IntPtr.Zero;
        int len = FontHandle.GetToUnicodeMap(encodingName,FromEncoding,ref table);
        map = new SortedDictionary<int, char>(); 
        if (len<=0) {
          // Holds intCharMapCache's lock while LoadCharIntMap takes charIntMapCache's, so those
          // two locks are always nested in this order.
          foreach (KeyValuePair<char,int> pair in ImageGlueHelpers2.LoadCharIntMap(encodingName,FromEncoding)) {
            if (!map.ContainsKey(pair.Value)) map[pair.Value]=pair.Key;
          }
          if (encoding==0) {
            // 8226 is U+2022, the same bullet override that LoadCharMap applies.
            map[8226]='\u0095';
          }
        } else {
          int full = Marshal.SizeOf(typeof(short));
          int jk = 0;
          for (int i=0;i<len;i++) {
            // Same table layout as LoadCharMap: entry i, two bytes apart, with zero entries left
            // out.
            char ch = (char)NativeInterop.ReadInt16At(table,jk);
            if (ch!=0) map.Add(i,ch);
            jk+=full;
          }
        }
        intCharMapCache[key]=map;
      }
    }
    return map;
  }
  static Dictionary<string,IDictionary<char,int>> charIntMapCache = new Dictionary<string,IDictionary<char,int>>();
  /// <summary>
  /// Keys are code positions in the native from-Unicode table and values its 16-bit entries, cached
  /// per direction and name.
  /// </summary>
  public static IDictionary<char,int> LoadCharIntMap(string encodingName,bool FromEncoding) {
    string key =(FromEncoding ? ManifestStrings.ResolveString(-42073366) : ManifestStrings.ResolveString(-42072751))+encodingName;
    IDictionary<char,int> map;
    lock (charIntMapCache) {
      if (!charIntMapCache.TryGetValue(key, out map)) {
        IntPtr table = IntPtr.Zero;
        int len = FontHandle.GetFromUnicodeMap(encodingName,FromEncoding, ref table);
        map = new SortedDictionary<char, int>(); 
        int full = Marshal.SizeOf(typeof(short));
        int jk = 0;
        for (int i=0;i<len;i++) {
          // The ushort cast keeps entries at or above 0x8000 positive: a raw short of -1 is stored
          // as 65535, not -1.
          int ch = (ushort)NativeInterop.ReadInt16At(table,jk);
          if (ch!=0) map.Add((char)i,ch);
          jk+=full;
        }
        charIntMapCache[key]=map;
      }
    }
    return map;
  }
  /// <summary>
  /// Writes one character in escaped form: five control characters use resolved escape strings, '('
  /// ')' and '\' get a backslash prefix, 32..126 and 161 or higher (except 173) pass through, and
  /// the rest become three-digit octal.
  /// </summary>
  private static void AppendEscaped(char a,char b,StringBuilder c) {
    switch (a) {
      case '\n': c.Append(ManifestStrings.ResolveString(-42054733));break;
      case '\r': c.Append(ManifestStrings.ResolveString(-42054828));break;
      case '\t': c.Append(ManifestStrings.ResolveString(-42054817));break;
      case '\b': c.Append(ManifestStrings.ResolveString(-42054842));break;
      case '\f': c.Append(ManifestStrings.ResolveString(-42054726));break;
      case '(':case ')':case '\\': c.Append('\\');c.Append(a);break;
      default : if ((a>=32 && a<=126) || (a>=161 && a!=173)) c.Append(a); 
        else {  
          // For example 7 gives "7", padded below to "\007", and 127 gives "\177"; b is written
          // instead when the octal form is longer than three digits.
          string octal = Convert.ToString(a, 8); 
          if (octal.Length>3) 
            c.Append(b); 
          else {
            c.Append('\\'); 
            if (octal.Length<3) c.Append('0',3-octal.Length); 
            c.Append(octal);
          }
        } break;
    }
  }
  /// <summary>
  /// Each UTF-16 unit is mapped through b on its own, and codes missing from b become '?'; with b
  /// null the text is escaped unchanged, so "a(b" is written as "(a\(b)".
  /// </summary>
  public static StringBuilder AppendLiteral(string a,IDictionary<char,char> b,StringBuilder c) {
    c.Append('(');  
    for (int i=0;i<a.Length;i++) {  
      char ch = a[i];  
      if (b!=null && !b.TryGetValue(ch, out ch)) ch='?';  
      AppendEscaped(ch,'?',c);  
    }  
    c.Append(')');
    return c;
  }
  public static StringBuilder AppendLiteral(string a,IDictionary<int,char> b,StringBuilder c) {
    c.Append('(');  
    for (int i=0;i<a.Length;) {  
      // The i+1 bound keeps IsSurrogatePair from reading past the end when the last character is a
      // lone high surrogate.
      bool pair = i+1<a.Length && char.IsSurrogatePair(a, i);
      // A surrogate pair is looked up as one code point: U+1F600 is looked up as 128512 and
      // consumes two chars.
      int code = pair ? char.ConvertToUtf32(a, i) : a[i];  
      char ch;
      // With no map, a code point above 65535 cannot fit in one char and becomes '?'.
      if (b==null) ch = (char)(code<0 || code>65535 ? '?' : ((ushort)code));
      else if (!b.TryGetValue(code, out ch)) ch='?';
      AppendEscaped(ch,'?',c);  
      i+= pair ? 2 : 1;
    }  
    c.Append(')');
    return c;
  }
  /// <summary>
  /// Same lookup as the char-map AppendLiteral, but each resulting code is written as a number in a
  /// resolved format between '&lt;' and '&gt;'.
  /// </summary>
  public static StringBuilder AppendAngleCodes(string a,IDictionary<char,char> b,StringBuilder c) {
    c.Append('<');  
    for (int i=0;i<a.Length;i++) {  
      char ch = a[i];  
      if (b!=null && !b.TryGetValue(ch, out ch)) ch='?';  
      c.Append(((int)ch).ToString(ManifestStrings.ResolveString(-42243656)));  
    }  
    c.Append('>');
    return c;
  }
  /// <summary>
  /// Copies e characters from a, starting at index b, into c starting at d, keeping only each
  /// character's low byte: U+0141 becomes 0x41.
  /// </summary>
  public static void CopyStringBytes(string a,int b,byte[] c,int d,int e) {
    for (int end=b+e;b<end;b++) {
      c[d]=(byte)a[b];
      d++;
    }
  }
  /// <summary>
  /// Each character is cut to its low byte, so only text in the 0..255 range round-trips.
  /// </summary>
  public static byte[] ToByteArray(string a) {
    byte[] b = new byte[a.Length];
    for (int i=0;i<b.Length;i++) b[i]=(byte)a[i];
    return b;
  }
  public static byte[] ToByteArray(StringBuilder a) {
    byte[] b = new byte[a.Length];
    for (int i=0;i<b.Length;i++) b[i]=(byte)a[i];
    return b;
  }
  /// <summary>
  /// Hands native code a pointer to d[e] with length f after the checks: for a 10-byte d, e=4 and
  /// f=6 pass bytes 4..9, while e=4 and f=7 throw ArgumentException; a null d with f=0 clears the
  /// property data.
  /// </summary>
  public static void WriteBufferSegment(NativeThingHandle a, int b, int c, byte[] d, int e, int f) {
    if (e < 0) {
      throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42243663), e, ManifestStrings.ResolveString(-42046519));
    }
    // A null d counts as length 0, so any positive f with a null array throws here.
    if (f < 0 || e + f > (d == null ? 0 : d.Length)) {
      throw new ArgumentException(ManifestStrings.ResolveString(-42047077), ManifestStrings.ResolveString(-42046991));
    }
    if (d == null || f <= 0 || e >= d.Length) {
      a.SetPropData(b, c, IntPtr.Zero, 0);
      return;
    }
    GCHandle handle = default(GCHandle);
    try {
      // The array is pinned so the garbage collector cannot move it while SetPropData reads from
      // its address; the finally frees the handle even when SetPropData throws.
      handle = NativeInterop.AllocGCHandle(d, GCHandleType.Pinned);
      IntPtr buf = NativeInterop.GetPinnedObjectAddress(ref handle);
      a.SetPropData(b, c, IntPtr.Add(buf, e), Math.Min(f, d.Length - e));
    } finally {
      if (handle.IsAllocated) {
        NativeInterop.FreeGCHandle(ref handle);
      }
    }
  }
  public static void WriteBufferPointer(NativeThingHandle a, int b, int c, IntPtr d, int e) {
    // A null pointer or a non-positive length is turned into (IntPtr.Zero, 0), so native code
    // never gets a pointer without a size or a size without a pointer.
    if (d == IntPtr.Zero || e <= 0) {
      e=0;
      d=IntPtr.Zero;
    }
    a.SetPropData(b, c, d, e);
  }
  /// <summary>
  /// Reads property data into d at offset e, with f as an optional maximum count; a null d gets a
  /// new array of e+size bytes whose first e bytes are zero, and the native data is always freed.
  /// </summary>
  public static byte[] ReadNativeBytes(NativeThingHandle a, int b, int c, byte[] d, int e, int? f) {
    if (d != null) {
      // A non-positive f returns d untouched without calling into native code; the checks that
      // follow run only when d is given.
      if (f != null && f<=0) return d;
      if (e < 0) {
        throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42243700), e, ManifestStrings.ResolveString(-42046519));
      }
      if (f != null && e + f.Value > d.Length) {
        throw new ArgumentException(ManifestStrings.ResolveString(-42047077), ManifestStrings.ResolveString(-42046991));
      }
    }
    IntPtr data=IntPtr.Zero;
    int size=0;
    a.GetPropData(b, c, out data, out size);
    try {
      if (size<0) size=0;
      if (size<=0 || data==IntPtr.Zero) {
        // With no data, a given d and f zero the requested window d[e..e+f), so stale bytes never
        // look like read data.
        if (d==null) d=new byte[size];
        else if (f!=null) Array.Clear(d,e,f.Value);
        return d;
      }
      // Trims the copy to f and zeroes the rest of the window: d of 16, e=2, f=8 and native size 5
      // copy into d[2..6] and clear d[7..9].
      if (f!=null && size>f.Value) size=f.Value;
      if (d==null) d=new byte[e+size];
      else if (f!=null && f.Value>size) Array.Clear(d,e+size, f.Value-size);
      NativeInterop.CopyArray(data, d, e, size);
      return d;
    } catch (IGException) {
      throw;
    } catch (Exception ex) {
      throw IGException.Transcode(ex,true);
    } finally {
      NativeThingHandle.FreeData(data);
    }
  }
  /// <summary>
  /// Drops d bytes from the front and e bytes from the end of the property data: size 10 with d=2
  /// and e=3 returns the 5 bytes at offsets 2..6.
  /// </summary>
  public static byte[] ReadBytesSkipping(AtomHandle a,int b,int c,int d,int e) {
    if (d<0 || e<0) throw IGException.Create(ManifestStrings.ResolveString(-42243685));
    int skip = d+e;
    IntPtr data=IntPtr.Zero;
    int size=0;
    a.GetDataProp(b, c, out data, out size);
    // A negative size returns null, while data no longer than d+e returns an empty array, so
    // callers can tell the two apart.
    if (size<0) return null;
    try {
      if (size<=skip || data==IntPtr.Zero) return new byte[0];
      byte[] result = new byte[size-skip];
      // The copy length is size minus both skips; the source is advanced by d and the copy starts
      // at the beginning of result.
      NativeInterop.CopyArray(IntPtr.Add(data, d), result, 0,size-skip);
      return result;
    } catch (IGException) {
      throw;
    } catch (Exception ex) {
      throw IGException.Transcode(ex,true);
    } finally {
      AtomHandle.FreeHandle(data);
    }
  }
  public static NativeBuffer2 CreateAtomArray<AtomT,ArrayAtomT>(IListConverter<AtomT,ArrayAtomT> a,AtomHandle b,out int c,int d,bool e,bool f) where AtomT:IHandleProvider<AtomHandle> where ArrayAtomT:IHandleProvider<AtomHandle>,IList<AtomT> {
    return CreateAtomArray<AtomT,ArrayAtomT>(a.ConvertList(), b,out c,d,e,f);
  }
  /// <summary>
  /// Carries the managed atom list into the native callback; the caller sets PtrSize and IntSize,
  /// which give the field offsets in the native block.
  /// </summary>
  private sealed class AtomListMarshaler<T0,T1> where T0:IHandleProvider<AtomHandle> where T1:IHandleProvider<AtomHandle>,IList<T0> {
    public int PtrSize;
    public int IntSize;
    public IList<T0> Atoms;
    /// <summary>
    /// Reads the requested array pointer at PtrSize, start at 2*PtrSize and count at
    /// 2*PtrSize+IntSize, then writes one handle per slot from Atoms[start] onward.
    /// </summary>
    internal void FillAtomArray(NativeHandle4 pack,IntPtr atomList) {
      if (atomList==IntPtr.Zero || pack.IsNull()) return;
      IntPtr target = NativeInterop.ReadIntPtrAt(atomList, PtrSize);
      int start = NativeInterop.ReadInt32At(atomList, PtrSize*2);
      int count = NativeInterop.ReadInt32At(atomList, PtrSize*2+IntSize);
      // Bad requests return without calling pack, so native code gets no answer for them.
      if (target==IntPtr.Zero || start<0 || start>=Atoms.Count || count<=0) return;
      int i=0;
      int j=0;
      // Stops at the end of Atoms: with 5 atoms, start 3 and count 4, two handles are written and
      // the count field below is set to 2.
      while (i<count && start+i<Atoms.Count) {
        NativeInterop.WriteIntPtrAt(target,j,Atoms[start+i].NPtr.GetHandle());
        i++;
        j+=PtrSize;
      }
      // The array pointer field is cleared and the real count written back before the block goes
      // to pack.
      NativeInterop.WriteIntPtrAt(atomList,PtrSize,IntPtr.Zero);
      if (i!=count) NativeInterop.WriteInt32At(atomList,PtrSize*2+IntSize,i);
      NativeHandle5.Call(pack,atomList);
    }
  }
  /// <summary>
  /// A list that already is, or converts to, the native array type is asked for its data directly;
  /// any other list is served through GetListData calling FillAtomArray back for handles.
  /// </summary>
  public static NativeBuffer2 CreateAtomArray<AtomT,ArrayAtomT>(IList<AtomT> a,AtomHandle b,out int c,int d,bool e,bool f) where AtomT:IHandleProvider<AtomHandle> where ArrayAtomT:IHandleProvider<AtomHandle>,IList<AtomT> {
    AtomListMarshaler<AtomT,ArrayAtomT> marshaler = new AtomListMarshaler<AtomT,ArrayAtomT>();
    marshaler.Atoms = a;
    IntPtr handle = b.GetHandle();
    c=-1;
    int size = 0;
    marshaler.PtrSize=Marshal.SizeOf(typeof(IntPtr));
    marshaler.IntSize=Marshal.SizeOf(typeof(int));
    // e sets bit 2 and f sets bit 4 of the flags passed to native code.
    int flags = (e?2:0)|(f?4:0);
    // The detour through object is needed because C# will not cast a generic IList<AtomT> straight
    // to another generic interface.
    IListConverter<AtomT,ArrayAtomT> converter = (object)marshaler.Atoms as IListConverter<AtomT,ArrayAtomT>;
    if (converter!=null || marshaler.Atoms is ArrayAtomT) {
      ArrayAtomT array = converter!=null ? converter.ConvertList() : (ArrayAtomT)(object)marshaler.Atoms;
      array.NPtr.GetArrayData(flags,0,marshaler.Atoms.Count,d,ref handle,ref size,ref c);
      // Keeps the array, and with it the handles native code was given, reachable until the native
      // call returns.
      GC.KeepAlive(array);
    } else {
      AtomHandle.GetListData(marshaler.Atoms.Count,new ArrayOpKind(marshaler.FillAtomArray),IntPtr.Zero,flags,d,ref handle,ref size,ref c);
      GC.KeepAlive(marshaler.Atoms);
    }
    // When native code leaves handle equal to b's own handle, the buffer gets a zero pointer, so
    // it never refers to b's handle.
    return new NativeBuffer2(handle==b.GetHandle() ? IntPtr.Zero : handle,size);
  }
  /// <summary>
  /// Gets text from a under LookupKey27, passing b joined with a resolved separator (or null), and
  /// reads it as "number,name" pairs: "3,Foo,12,Bar" gives (Foo,3) and (Bar,12).
  /// </summary>
  public static IList<Tuple<string,int>> ParseTupleList(AtomHandle a,IEnumerable<string> b) {
    int lookupKey = LookupKeys.LookupKey27;
    string text = a.GetNamedString(lookupKey,b is string[] ? string.Join(ManifestStrings.ResolveString(-42047742),(string[])b) : b==null ? null : string.Join(ManifestStrings.ResolveString(-42047742),b));
    int i,j,k;
    List<Tuple<string,int>> result = new List<Tuple<string, int>>();
    for (i=0;i<text.Length;i=j) {
      k=text.IndexOf(',',i); 
      // A number with no comma after it throws, and names cannot contain commas because a comma
      // ends them.
      if (k<0) throw new IndexOutOfRangeException(ManifestStrings.ResolveString(-42243587));
      j=text.IndexOf(',',k+1);
      if (j<0) j=text.Length;
      int l;
      Utilities.TryParseInt(text.AsSpan(i, k-i), out l);
      result.Add(new Tuple<string,int>(text.Substring(k+1,j-(k+1)),l));
      // Skips the comma after the name, or stops at the end of the text when the name was the last
      // item.
      j= j<text.Length ? (j+1) : text.Length;
    }
    return result;
  }
  /// <summary>
  /// Same text and parsing as ParseTupleList, returning Pair values instead of Tuple.
  /// </summary>
  public static IList<Pair<string, int>> ParseCountList(AtomHandle a, IEnumerable<string> b) {
    int lookupKey = LookupKeys.LookupKey27;
    string text = a.GetNamedString(lookupKey, b is string[] ? string.Join(ManifestStrings.ResolveString(-42047742), (string[])b) : b == null ? null : string.Join(ManifestStrings.ResolveString(-42047742), b));
    int i, j, k;
    List<Pair<string, int>> result = new List<Pair<string, int>>();
    for (i = 0; i < text.Length; i = j) {
      k=text.IndexOf(',',i); 
      if (k<0) throw new IndexOutOfRangeException(ManifestStrings.ResolveString(-42243587));
      j=text.IndexOf(',',k+1);
      if (j<0) j=text.Length;
      int l;
      Utilities.TryParseInt(text.AsSpan(i, k-i), out l);
      result.Add(new Pair<string,int>(text.Substring(k+1,j-(k+1)),l));
      j= j<text.Length ? (j+1) : text.Length;
    }
    return result;
  }
  public static IList<Pair<String,int>> ParseCountList<AtomT,ArrayAtomT>(IListConverter<AtomT,ArrayAtomT> a,IEnumerable<string> b) where AtomT:IHandleProvider<AtomHandle> where ArrayAtomT:IHandleProvider<AtomHandle>,IList<AtomT> {
    return ParseCountList<AtomT,ArrayAtomT>(a.ConvertList(), b);
  }
  /// <summary>
  /// Collects name and count pairs through native callbacks into marshaler.Results; the callback
  /// may run several times, and each run appends to the same list.
  /// </summary>
  public static IList<Pair<string, int>> ParseCountList<AtomT, ArrayAtomT>(IList<AtomT> a, IEnumerable<string> b) where AtomT : IHandleProvider<AtomHandle> where ArrayAtomT : IHandleProvider<AtomHandle>, IList<AtomT> {
    NamedCountMarshaler<AtomT,ArrayAtomT> marshaler = new NamedCountMarshaler<AtomT,ArrayAtomT>();
    marshaler.Atoms=a;
    string joined= b is string[] ? string.Join(ManifestStrings.ResolveString(-42047742),(string[])b) : b==null ? null : string.Join(ManifestStrings.ResolveString(-42047742),b);
    marshaler.Results = new List<Pair<String,int>>();
    marshaler.PtrSize=Marshal.SizeOf(typeof(IntPtr));
    marshaler.IntSize=Marshal.SizeOf(typeof(int));
    IListConverter<AtomT,ArrayAtomT> converter = (object)marshaler.Atoms as IListConverter<AtomT,ArrayAtomT>;
    // With native atoms the callback only collects pairs; otherwise it must also supply atom
    // handles, as FillAtomArray does.
    marshaler.UsesNativeAtoms = converter!=null || marshaler.Atoms is ArrayAtomT;
    ArrayOpKind op = new ArrayOpKind(marshaler.FillNativeResults);
    if (marshaler.UsesNativeAtoms) {
      ArrayAtomT array = converter!=null ? converter.ConvertList() : (ArrayAtomT)(object)marshaler.Atoms;
      // The whole range, from 0 to Atoms.Count, is searched with the joined names.
      array.NPtr.FindArrayOpAtoms(0,marshaler.Atoms.Count,op,IntPtr.Zero,joined);
      GC.KeepAlive(array);
    } else {
      AtomHandle.FindListOpAtoms(marshaler.Atoms.Count,op,IntPtr.Zero,joined);
      GC.KeepAlive(marshaler.Atoms);
    }
    return marshaler.Results;
  }
  private sealed class NamedCountMarshaler<T0,T1> where T0:IHandleProvider<AtomHandle> where T1:IHandleProvider<AtomHandle>,IList<T0> {
    public bool UsesNativeAtoms;
    public int PtrSize;
    public List<Pair<string, int>> Results;
    public int IntSize;
    public IList<T0> Atoms;
    /// <summary>
    /// Reads the pair count at 2*PtrSize and the pair array at PtrSize; each pair is two
    /// pointer-sized slots, a name string pointer and an integer stored in a pointer slot.
    /// </summary>
    internal void FillNativeResults(NativeHandle4 pack,IntPtr atomList) {
      if (atomList==IntPtr.Zero || (!this.UsesNativeAtoms && pack.IsNull())) return;
      int k,m,o;
      int count = NativeInterop.ReadInt32At(atomList, PtrSize*2);
      if (count>0) {
        IntPtr pairs = NativeInterop.ReadIntPtrAt(atomList,PtrSize);
        // A null pair array is treated as zero pairs instead of being read.
        if (pairs==IntPtr.Zero) count=0;
        k=0;
        m=0;
        while (k<count) {
          IntPtr name = NativeInterop.ReadIntPtrAt(pairs, m);
          Results.Add(new Pair<String,int>(Utilities.PointerToString(name),NativeInterop.ReadIntPtrAt(pairs, m+PtrSize).ToInt32()));
          k++;
          m+=PtrSize*2;
        }
      }
      // Handle requests are read only for managed lists: the target pointer at 2*PtrSize+IntSize,
      // start at 3*PtrSize+IntSize and count at 3*PtrSize+2*IntSize.
      int total = this.UsesNativeAtoms ? 0 : NativeInterop.ReadInt32At(atomList, PtrSize*3+IntSize*2);
      if (total<=0) return;
      IntPtr target = NativeInterop.ReadIntPtrAt(atomList, PtrSize*2+IntSize);
      o=NativeInterop.ReadInt32At(atomList, PtrSize*3+IntSize);
      if (target==IntPtr.Zero || o<0 || o>=Atoms.Count) return;
      k=0;
      m=0;
      // Fills handles as FillAtomArray does, stopping at the end of Atoms and writing back the
      // smaller count.
      while (k<total && o+k<Atoms.Count) {
        NativeInterop.WriteIntPtrAt(target,m,Atoms[o+k].NPtr.GetHandle());
        k++;
        m+=PtrSize;
      }
      NativeInterop.WriteIntPtrAt(atomList,PtrSize*2,IntPtr.Zero);
      if (k!=total) NativeInterop.WriteInt32At(atomList,PtrSize*3+IntSize*2,k);
      NativeHandle5.Call(pack,atomList);
    }
  }
  /// <summary>
  /// Registers c with b and runs d on a with a parameter string built from c's id, e and a resolved
  /// choice for f; nothing happens when a's current entry already equals c.
  /// </summary>
  public static void WriteStreamMetadata(ImageHandle a,DocumentHandle b,NativeHandle5 d,NativeThingHandle c,int e,bool f) {
    NativeThingHandle g = default(NativeThingHandle);
    try {
      // g is a's current entry, and the finally commits it when needed, even after the early
      // return.
      g = ImageGlueHelpers.FetchEntry(b,a.GetSizeY(),false, null);
      if (NativeThingHandle.AreEqual(c,g)) return;
      if (a.IsLocked()) throw IGException.Create(ManifestStrings.ResolveString(-42243631));
      if (!b.TryAssign(c)) b.FindItem(c);
    } finally { if (!g.IsSatisfied()) g.Commit(); }
    IFormatProvider culture = System.Globalization.NumberFormatInfo.InvariantInfo;
    // Numbers use the invariant format, so the parameter string does not change with the thread's
    // culture.
    string paramvalue = ManifestStrings.ResolveString(-42242453)+c.GetId().ToString(culture)+ManifestStrings.ResolveString(-42047742)+e.ToString(culture)+ManifestStrings.ResolveString(-42047742)+(f ? ManifestStrings.ResolveString(-42061333) : ManifestStrings.ResolveString(-42046743));
    a.Execute(d,paramvalue);
  }
  public static bool HasNullFilter(NativeThingHandle c) { 
    return c.GetInfo(ManifestStrings.ResolveString(-42242438),null)==ManifestStrings.ResolveString(-42047718); 
  }
  /// <summary>
  /// Uses the parsed info value and falls back to c's own id when that value is 0.
  /// </summary>
  public static int ReadObjectNumber(NativeThingHandle c) {
    int have;
    Utilities.TryParseInt(c.GetInfo(ManifestStrings.ResolveString(-42242489),null), out have);
    return have!=0 ? have : c.GetId();
  }
  public static FontObject.PatternType ResolveResourceObject(NativeHandle5 c,NativeThingHandle t) {
    int subpack = ReadObjectNumber(t);
    // Object number 0 gives the enum's default value without reading any attribute.
    return subpack==0 ? default(FontObject.PatternType) : (FontObject.PatternType)(c.GetIntAttribute(subpack, ManifestStrings.ResolveString(-42242394),null));
  }
  /// <summary>
  /// False unless HasNullFilter; then a resolved info value is checked for the same two suffix
  /// strings that LoadCharMap uses as direction prefixes, and without either suffix a numeric info
  /// value of 1 decides.
  /// </summary>
  public static bool IsFlagEnabled(NativeThingHandle t) {
    if (!HasNullFilter(t)) return false;
    string value = t.GetInfo(ManifestStrings.ResolveString(-42242425),null);
    if (value!=null && value.Length>0) {
      if (value.EndsWith(ManifestStrings.ResolveString(-42072751), StringComparison.InvariantCulture)) return false;
      if (value.EndsWith(ManifestStrings.ResolveString(-42073366), StringComparison.InvariantCulture)) return true;
    }
    int number;
    Utilities.TryParseInt(t.GetInfo(ManifestStrings.ResolveString(-42242327),null), out number);
    return number==1;
  }
  /// <summary>
  /// Follows the object number to a parent attribute, then returns the first nonzero of three
  /// attributes read from that parent, in the order shown, or 0.
  /// </summary>
  public static int ResolveNestedInt(NativeHandle5 c,NativeThingHandle t) {
    int subpack = ReadObjectNumber(t);
    int parent = subpack==0 ? 0 : c.GetIntAttribute(subpack,ManifestStrings.ResolveString(-42180666),null);
    if (parent==0) return 0;
    int result=0;
    if (result==0) result=c.GetIntAttribute(parent,ManifestStrings.ResolveString(-42181588),null);
    if (result==0) result=c.GetIntAttribute(parent,ManifestStrings.ResolveString(-42181584),null);
    if (result==0) result=c.GetIntAttribute(parent,ManifestStrings.ResolveString(-42181627),null);
    return result;
  }
  /// <summary>
  /// Decodes an image handle into a new Bitmap in two phases: native decoding with cleanup in a
  /// finally, then copying rows into locked bitmap memory; the caller owns the returned bitmap.
  /// </summary>
  public static System.Drawing.Bitmap DecodeImageToBitmap(ImageHandle a,DocumentHandle b,NativeHandle5 c) {
    System.Drawing.Bitmap bitmap=null;
    System.Drawing.Imaging.BitmapData bitmapData=null;
    System.Drawing.Imaging.PixelFormat fmt;
    byte[] data;
    int width,height,components,bits;
    ImageHandle d=default(ImageHandle);
    NativeThingHandle filter = default(NativeThingHandle);
    try {
      if (a.IsLocked()) {
        // A locked image must report 1 from GetOffsetX, which is the value read below as the
        // component count.
        if (a.GetOffsetX()!=1) throw IGException.Create(ManifestStrings.ResolveString(-42242316));
        d = a.CheckedCast();
        b.FindItem(d.GetInner());
        NativeThingHandle g = default(NativeThingHandle);
        try {
          c.SetStringValue(d.GetId(), ManifestStrings.ResolveString(-42242295),string.Empty);
          c.SetStringValue(d.GetId(), ManifestStrings.ResolveString(-42242286),ManifestStrings.ResolveString(-42061333));
          g = ImageGlueHelpers.FetchEntry(b,d.GetSizeY(),false, null);
          filter = NativeThingHandle.Create(ManifestStrings.ResolveString(-42242182));
          // The new filter is registered and set as d's SizeY only when it differs from d's
          // current entry.
          if (!NativeThingHandle.AreEqual(filter,g)) {
            b.FindItem(filter);
            d.SetSizeY(filter.GetId());
          }
        } finally {
          if (!g.IsSatisfied()) g.Commit();
          if (!filter.IsSatisfied()) { filter.Commit(); filter=default(NativeThingHandle); }
        }
      } else {
        d = a.CheckedCast();
        b.FindItem(d.GetInner());
      }
      d.Run(c);
      NativeHandle6 handle = d.GetHandle();
      if (!handle.GetFlag()) throw new ArgumentException(ManifestStrings.ResolveString(-42242232));
      // Gray images keep 1, 4 or 8 bits and are converted to 4 or 8 bits otherwise; every other
      // color space is converted to 8 bits and written as 24-bit color.
      switch ((ColorSpaceKind)d.GetSizeX()) {
        case ColorSpaceKind.DeviceGray:
        case ColorSpaceKind.CalGray:
          switch (d.GetOffsetY()){
            case 1:
              fmt=System.Drawing.Imaging.PixelFormat.Format1bppIndexed; 
              break;
            case 2:
              d.ExecuteIndexed(c,4);
              fmt=System.Drawing.Imaging.PixelFormat.Format4bppIndexed;
              break;
            case 4:
              fmt=System.Drawing.Imaging.PixelFormat.Format4bppIndexed;
              break;
            case 8:
              fmt=System.Drawing.Imaging.PixelFormat.Format8bppIndexed;
              break;
            default:
              d.ExecuteIndexed(c,8); 
              fmt=System.Drawing.Imaging.PixelFormat.Format8bppIndexed;
              break;
          }
          data = handle.GetBytesValue();
          break;
        default:
          d.ExecuteIndexed(c,8);
          filter = NativeThingHandle.Create(ManifestStrings.ResolveString(-42028373));
          WriteStreamMetadata(d,b,c,filter,-1,false);
          data = handle.GetBytesValue();
          // GDI+ stores 24bpp pixels in B,G,R byte order, so bytes 0 and 2 of each triple are
          // swapped; last stops the loop before a trailing partial triple.
          for (int i=0,last=data.Length-3;i<=last;i+=3) {
            byte swap=data[i];
            data[i]=data[i+2];
            data[i+2]=swap;
          }
          fmt=System.Drawing.Imaging.PixelFormat.Format24bppRgb;
          break;
      }
      // Dimensions and depth are read after conversion, so bits reflects the converted depth.
      width = d.GetMode();
      height = d.GetDepth();
      components = d.GetOffsetX();
      bits = d.GetOffsetY();
    } finally {
      // d is removed from b only when b still holds its inner item, and both handles are committed
      // whether decoding succeeded or threw.
      if (!filter.IsSatisfied()) filter.Commit();
      if (!d.IsSatisfied()) {
        if (b.TryAssign(d.GetInner())) b.RemoveItem(d.GetId());
        d.Commit();
      }
    }
    try {
      bitmap = new System.Drawing.Bitmap(width,height,fmt);
      // Indexed formats need an explicit palette; Bitmap.Palette returns a copy, which is why it
      // is assigned back after editing.
      if ((fmt&System.Drawing.Imaging.PixelFormat.Indexed)!=0) {
        System.Drawing.Imaging.ColorPalette pal = bitmap.Palette;
        switch (fmt) {
          case System.Drawing.Imaging.PixelFormat.Format1bppIndexed:pal.Entries[0]=System.Drawing.Color.Black;pal.Entries[1]=System.Drawing.Color.White;break;
          // The 4-bit palette is a gray ramp in steps of 17, from 0 to 255, so the last entry is
          // white.
          case System.Drawing.Imaging.PixelFormat.Format4bppIndexed:for (int k=0;k<16;k++) pal.Entries[k]=System.Drawing.Color.FromArgb(k*17,k*17,k*17);break;
          // The 8-bit palette is a linear gray ramp, where entry k is (k,k,k).
          case System.Drawing.Imaging.PixelFormat.Format8bppIndexed:for (int k=0;k<256;k++) pal.Entries[k]=System.Drawing.Color.FromArgb(k,k,k);break;
        }
        bitmap.Palette = pal;
      }
      System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0,0,width,height); 
      bitmapData = bitmap.LockBits(rect,System.Drawing.Imaging.ImageLockMode.WriteOnly,fmt);
      int offset=0;
      long row = bitmapData.Scan0.ToInt64();
      // Rounds bits up to whole bytes: width 10 at 1 bit gives 2 bytes, and width 3 with 3
      // components at 8 bits gives 9 bytes, which GDI+ pads to a stride of 12.
      int rowBytes = (width * components * bits+7)/8;
      int stride = bitmapData.Stride;
      // Rows are copied one at a time because the source is tightly packed while bitmap rows are
      // stride bytes apart.
      for (int y=0;y<height;y++) {
        NativeInterop.CopyArray(data,offset,new IntPtr(row),rowBytes); offset+=rowBytes;
        row+=stride;
      }
    } finally {
      if (bitmapData!=null) bitmap.UnlockBits(bitmapData); 
    }
    return bitmap;
  }
  /// <summary>
  /// Returns null on success, a unchanged when it lacks the resolved prefix, and b when a is null
  /// or any field is malformed; characters 3 and 4 set e and k ('1' or '0').
  /// </summary>
  static string ParseFrameToken(string a,string b,out int c,out int d,out bool e,out IntPtr f,out IntPtr g,out int j,out bool k) {
    c=d=j=0;e=k=false;f=g=IntPtr.Zero;
    if (a==null) return b;
    if (!a.StartsWith(ManifestStrings.ResolveString(-42242961),StringComparison.Ordinal)) return a;
    if (a.Length<7) return b;
    int pos=3;
    {
      switch (a[pos]) {
        case '1':e=true;break;
        case '0':break;
        default: return b;
      } 
    }
    pos++;
    {
      switch (a[pos]) {
        case '1':k=true;break;
        case '0':break;
        default: return b;
      }
    }
    // Text from index 5 up to the first space is skipped; then come space-separated c and d
    // (integers), f and g (read by TryParseHexPointer) and j, the last field reaching to the end.
    int end=a.IndexOf(' ',++pos);
    if (end<pos || end+1>=a.Length) return b;
    pos=end+1;
    end=a.IndexOf(' ',pos);
    // Each field but the last needs a non-empty value and something after its space, so "... 3 4"
    // with nothing after d returns b.
    if (end<=pos || end+1>=a.Length || !Utilities.TryParseInt(a.Substring(pos,end-pos), out c)) return b;
    pos=end+1;
    end=a.IndexOf(' ',pos);
    if (end<=pos || end+1>=a.Length || !Utilities.TryParseInt(a.Substring(pos,end-pos), out d)) return b;
    pos=end+1;
    end=a.IndexOf(' ',pos);
    if (end<=pos || end+1>=a.Length || !Utilities.TryParseHexPointer(a,pos,end-pos, out f)) return b;
    pos=end+1;
    end=a.IndexOf(' ',pos);
    if (end<=pos || end+1>=a.Length || !Utilities.TryParseHexPointer(a,pos,end-pos, out g)) return b;
    pos=end+1;
    end=a.IndexOf(' ',pos);
    if (end<=pos) end=a.Length;
    if (!Utilities.TryParseInt(a.Substring(pos,end-pos), out j)) return b;
    return null;
  }
  /// <summary>
  /// Returns 0 when index extraction reports an error; otherwise the index is returned even if the
  /// image step below sets z.
  /// </summary>
  public static int ExtractFrameIndex(NativeHandle5 a,ImageHandle2 b,bool y,bool x,bool i,ImageHandle2? q,bool p,out string z){
    z = null;
    int o = ExtractFrameIndex(a,b,y,x,i,out z);
    if (z!=null) return 0;
    if (o!=0 && q.HasValue) ExtractFrameImage(a,o,q.Value,p,out z);
    return o;
  }
  public static int ExtractFrameIndex(NativeHandle5 a,ImageHandle2 b,bool y,bool x,bool i,out string z){
    z = null;
    return a.Extract(b,y,x,i,out z);
  }
  /// <summary>
  /// Extracts q as object o, converts that object to 8 bits per component, thresholds it at 75
  /// unless it is JPEG, and links object b's PixMap to it; any exception becomes z's message and a
  /// return value of 0.
  /// </summary>
  public static int ExtractFrameImage(NativeHandle5 a,int b,ImageHandle2 q,bool p,out string z) {
    z=null;
    try{
      int o = a.Extract(q,false,true,true,out z);
      if (!String.IsNullOrEmpty(z)) return 0;
      PooledSource source = new PooledSource();
      try {
        source.Initialize(a,null);
        // The cast throws InvalidCastException when object o is not a PixMap, and the catch below
        // turns that into z.
        PixMap pixMap = (PixMap)(object)source.IndirectObjectStore[o];
        pixMap.Normalize();
        if (pixMap.BitsPerComponent!=8) pixMap.ConvertBitsPerComponent(8);
        if (pixMap.CompressionType!=CompressionMethod.Jpeg) pixMap.Threshold(75);
        if (p) {
          a.SetStringValue(pixMap.ObjectId,ManifestStrings.ResolveString(-42242971),ManifestStrings.ResolveString(-42242953));
        }
        IndirectObject item = source.IndirectObjectStore[b];
        ImageLayer layer = (object)item as ImageLayer;
        // Accepts either an ImageLayer, through its PixMap, or a PixMap itself.
        PixMap target = layer!=null ? layer.PixMap : (object)item as PixMap;
        if (target==null) throw new Exception(ManifestStrings.ResolveString(-42243005));
        source.SetInfo(target.ObjectId, ManifestStrings.ResolveString(-42242929),pixMap.ObjectId);
        return pixMap.ObjectId;
      } finally { if (source!=null) source.Dispose(); }
    } catch (Exception ex) {
      z=ex.Message;
    }
    return 0;
  }
  /// <summary>
  /// Same return convention as ParseFrameToken, reading fields from index 3: a pointer d, an int e,
  /// then a uint into c; c is left as passed when an earlier field fails.
  /// </summary>
  static string ParsePointerToken(string a,string b,ref uint c,out IntPtr d,out int e) {
    d=IntPtr.Zero;
    e=0;
    if (a==null) return b;
    if (!a.StartsWith(ManifestStrings.ResolveString(-42242961), StringComparison.Ordinal)) return a;
    int start=3,end;
    end=a.IndexOf(' ',start);
    if (end<=start || end+1>=a.Length || !Utilities.TryParseHexPointer(a, start,end-start, out d)) return b;
    start=end+1;
    end=a.IndexOf(' ',start);
    if (end<=start || end+1>=a.Length || !Utilities.TryParseInt(a.Substring(start,end-start), out e)) return b;
    start=end+1;
    end=a.IndexOf(' ',start);
    if (end<=start) end=a.Length;
    if (!Utilities.TryParseUInt(a.Substring(start,end-start), out c)) return b;
    return null;
  }
  /// <summary>
  /// Returns four (x,y) corners as (a,d),(c,d),(a,b),(c,b); with flag 0x100, a, b, c and d are
  /// rewritten in place for a rotation, and flag 1 then shifts the corners by mode-dependent
  /// fractions.
  /// </summary>
  public static double[] ComputeRotatedCorners(ref double a,ref double b,ref double c,ref double d,int e,RotationMode y,RotationFlags t) {
    if ((t&(RotationFlags)0x100)!= 0) {
      // Without flag 0x010000 the angle counts as 0, so no rotation case matches and only the
      // Fleuron shift below can apply.
      if ((t&(RotationFlags)0x010000)== 0) e=0;
      double f,g;
      // C#'s % keeps the sign, so 450 falls into the 90 case, and -450 gives -90, which is treated
      // as 270.
      switch (e%360) {
        case 90: case -270:
          // Height and width swap: a=0, b=0, c=10, d=20 becomes x 0..20 and y -10..0; in mode None
          // the corners then move by (+2.357, -3.607).
          f=(d-b);g=(c-a);
          c=a+f;
          d=b;
          b=b-g;
          // Without flag 1 the break leads to the final return, which gives the corners of the
          // rotated box with no shift.
          if ((t&(RotationFlags)1)== 0) break;
          switch (y) {
            case RotationMode.Vertical: f=g*2357d/10000d;g=g*2982d/10000d;break;
            case RotationMode.None: case RotationMode.Horizontal: f=g*2357d/10000d;g=g*3607d/10000d;break;
            case RotationMode.Fleuron: f=g*2357d/10000d;g=g*2482d/10000d+1d;break;
            default: f=0d;g=0d; break;
          }
          return new double[]{a+f,d-g, c+f,d-g, a+f,b-g, c+f,b-g};
        case 180: case -180:
          // The box moves right by its width and down by its height: a=0, b=0, c=10, d=20 becomes
          // x 10..20 and y -20..0.
          f=(c-a);g=(d-b);
          a=c;
          c=c+f;
          d=b;
          b=b-g;
          if ((t&(RotationFlags)1)== 0) break;
          switch (y) {
            case RotationMode.Vertical: f=g*5339d/10000d;g/=16d;break;
            case RotationMode.None: case RotationMode.Horizontal: f=g*5964d/10000d;g/=8d;break;
            case RotationMode.Fleuron: f=g*4839d/10000d+1d;g=1d;break;
            default: f=0d;g=0d; break;
          }
          return new double[]{a+f,d-g, c+f,d-g, a+f,b-g, c+f,b-g};
        case 270: case -90:
          // Width and height swap with the box placed right of the old one: a=0, b=0, c=10, d=20
          // becomes x 10..30 and y 10..20, and the offsets here are added to y.
          f=(d-b);g=(c-a);
          a=c;
          c=c+f;
          b=d-g;
          if ((t&(RotationFlags)1)== 0) break;
          switch (y) {
            case RotationMode.Vertical: f=g*2982d/10000d;g=g*2357d/10000d;break;
            case RotationMode.None: case RotationMode.Horizontal: f=g*3607d/10000d;g=g*2357d/10000d;break;
            case RotationMode.Fleuron: f=g*2357d/10000d+1d;g=g*2482d/10000d;break;
            default: f=0d;g=0d; break;
          }
          return new double[]{a+f,d+g, c+f,d+g, a+f,b+g, c+f,b+g};
      }
      // With no rotation and mode Fleuron, the corners move left by a fraction of the height: a
      // height of 20 shifts them by 0.25.
      if ((t&(RotationFlags)1)!= 0 && y==RotationMode.Fleuron) {
        f=(d-b)/80.0d;
        return new double[]{a-f,d, c-f,d, a-f,b, c-f,b};
      }
    }
    return new double[]{a,d, c,d, a,b, c,b};
  }
}
