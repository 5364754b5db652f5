/*
 * Wraps one native page handle as an element of a document store and exposes its rotation, content
 * streams, annotations and page boxes. It also offers page operations such as text extraction,
 * content merging, inlining of referenced forms, rotation and rasterization. Reads through Handle
 * are followed by GC.KeepAlive(this), so the wrapper and the native object it owns stay alive
 * until the native call returns. Operations that need store-wide state (PageId, Rect, Layer, the
 * per-page items key) set it for this page and restore the earlier value in a finally block.
 * Content lives as a list of stream references under a contents key on RootAtom, and several
 * methods replace or rebuild that list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// A page element backed by a native handle. Its page-box geometries are cached per instance and
/// released in Dispose2.
/// </summary>
[Category("Component")]
internal sealed class Page : ElementSource, IEquatable<Page> {
	/// <summary>
	/// Cached geometry for each of the five page boxes. Each is created lazily by the matching
	/// property getter and is hidden from the debugger view.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal PageGeometry mediaBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal PageGeometry cropBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal PageGeometry trimBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal PageGeometry artBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal PageGeometry bleedBox;

	/// <summary>
	/// The handle and key go straight to ElementSource, and no box geometry is created until a box
	/// property is first read.
	/// </summary>
	internal Page(NativePointer handle, ObjectKey key) : base(handle,key) {
	}

	/// <summary>
	/// Test whether the two Pages are the same.
	/// </summary>
	/// <param name="that">The Page with which to compare.</param>
	/// <returns>True if the Pages are the same.</returns>
	[Category("Settings")]
	[Description("Test whether the two Pages are the same.")]
	public bool Equals(Page that) {
		// The cast selects the base-class overload. Without it this call would bind back to
		// Equals(Page) and recurse forever.
		return base.Equals((ElementSource)that);
	}

	/// <summary>
	/// The parent of this page.
	/// </summary>
	[Category("Settings")]
	[Description("The parent of this page.")]
	public Document Parent {
		get;
	}

	/// <summary>
	/// The number of degrees to rotate the page before display. Should be a multiple of 90.
	/// </summary>
	[Category("Settings")]
	[Description("The number of degrees to rotate the page before display. Should be a multiple of 90.")]
	public int Rotation {
		get {
			// Index 0 is passed with the operation. The value is whatever the native side stores
			// and is not reduced to a multiple of 90 here.
			int ret = Handle.GetInt(PageOperation.Rotation,0);
			GC.KeepAlive(this);
			return ret;
		}
		set {
			// The setter does not check the value, so callers must keep it a multiple of 90
			// themselves.
			Handle.SetInt(PageOperation.Rotation,0,value);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// The page number (one is the first page).
	/// </summary>
	[Category("Settings")]
	[Description("The page number (one is the first page).")]
	public int PageNumber {
		get;
	}

	[Category("Settings")]
	public void AddReference(ContentStream stream) {
		// A null stream is ignored. Otherwise the stream's Id is recorded under a fixed info key
		// for this page.
		if (null != stream) {
			Store.SetInfo(Id,StringTable.Get(-1243836101),stream.Id);
		}
	}

	[Category("Settings")]
	public string[] GetFilters() {
		string str = Handle.GetString(PageOperation.Filters,0);
		GC.KeepAlive(this);

		// The native side returns all filter names as one string, which is split on a fixed
		// separator.
		return HashCombiner.Split(str,StringTable.Get(-1244055312));
	}

	[Category("Settings")]
	public ContentStream[] GetContents() {
		string str = Handle.GetString(PageOperation.Contents,0);
		GC.KeepAlive(this);

		// The native contents string holds object ids. These are split out and resolved against
		// OwnerDocument into stream wrappers.
		return ContentStream.FromIds(HashCombiner.SplitIds(str),OwnerDocument);
	}

	[Category("Settings")]
	public Annotation[] GetAnnotations() {
		string str = Handle.GetString(PageOperation.Annotations,0);
		GC.KeepAlive(this);

		// Annotations are resolved the same way as content streams, from an id list returned by
		// the native side.
		return Annotation.FromIds(HashCombiner.SplitIds(str),OwnerDocument);
	}

	[Category("Settings")]
	public int GetStructParentKey() {
		int key = Handle.GetInt(PageOperation.StructParentKey,0);
		GC.KeepAlive(this);
		return key;
	}

	[Category("Settings")]
	public byte[] GetContentBytes() {
		return GetContentBytes(null);
	}

	/// <summary>
	/// Joins the decoded bytes of the streams, defaulting to the page's own streams when null is
	/// passed. It works in two passes: CopyData with a null buffer only reports a length, and the
	/// second pass copies into the buffer. Streams are separated by one space byte. For example,
	/// streams of 10 and 5 bytes give 10 + 5 + 1 = 16 bytes, with the space at index 10.
	/// </summary>
	public byte[] GetContentBytes(ContentStream[] streams) {
		if (null == streams) {
			streams = GetContents();
		}

		// No streams yields an empty array. This also keeps the buffer size below from becoming i
		// - 1.
		if (streams.Length == 0) {
			return new byte[0];
		}

		int len;
		int i = 0;
		byte[] all;

		for (int j = 0 ; j < streams.Length ; j++) {
			ContentStream stream = streams[j];

			if (null == stream) {
				// A null entry is rejected before any bytes are copied, so the caller never
				// receives a partial result.
				throw new Exception(StringTable.Get(-1243726808));
			}
			i += stream.CopyData(null,0,int.MaxValue);
		}

		len = 0;
		// One separator byte is needed between each pair of streams, which gives streams.Length -
		// 1 extra bytes.
		all = new byte[i + streams.Length - 1];
		for (int j = 0 ; j < streams.Length ; j++) {
			if (j > 0) {
				all[len++] = (byte)' ';
			}
			len += streams[j].CopyData(all,len,int.MaxValue);
		}
		return all;
	}

	/// <summary>
	/// Reports the per-stream lengths that GetContentBytes would concatenate, without the separator
	/// bytes. A null entry throws in the same way.
	/// </summary>
	internal int[] GetContentLengths(ContentStream[] streams) {
		if (null == streams) {
			streams = GetContents();
		}

		int[] lengths = new int[streams.Length];
		for (int j = 0 ; j < lengths.Length ; j++) {
			ContentStream stream = streams[j];

			if (null == stream) {
				throw new Exception(StringTable.Get(-1243726808));
			}

			lengths[j] = stream.CopyData(null,0,int.MaxValue);
		}

		return lengths;
	}

	public ContentStream AddContentStream(byte[] data, bool compress) {
		// The whole array is used. A null array fails on data.Length before anything is added to
		// the store.
		return AddContentStream(data,0,data.Length,compress);
	}

	/// <summary>
	/// Creates a stream from the given range, adds it to the store and optionally compresses it.
	/// The new stream then becomes the page's only content. If the page already has exactly one
	/// stream with the same length, the same filter state and equal decoded data, the new stream is
	/// discarded and the existing one is returned instead.
	/// </summary>
	public ContentStream AddContentStream(byte[] data, int start, int end, bool compress) {
		DocumentStore store = Store;
		if (null == store) {
			throw new NullReferenceException(StringTable.Get(-1243725830));
		}

		ContentStream dst = new ContentStream((ObjectKey)null);
		dst.SetData(data,start,end,true);
		store.Objects.Add(dst);

		if (compress) {
			dst.Compress();
		}

		ContentStream[] streams = GetContents();
		AtomList arr;

		// The comparison uses dst.Length after the optional compression, so both streams are
		// compared in their stored form.
		if (streams.Length == 1 && streams[0].Length == dst.Length) {
			ContentStream org = streams[0];
			StreamFilter[] filters = org.Filters;
			// When compressing, the existing stream counts as a match only if it has exactly one
			// filter, Flate. Otherwise it must have no filters at all.
			if (compress ? filters.Length == 1 && filters[0] == StreamFilter.Flate : filters.Length == 0) {
				byte[] first = dst.GetData(true);
				byte[] second = org.GetData(true);
				if (ByteArrays.Equal(first,second)) {
					// The duplicate is taken out of the store before it is disposed, so the store
					// keeps no reference to a disposed object.
					store.Objects.Remove(dst);
					dst.Dispose();
					return org;
				}
			}
		}

		arr = Atom.GetChild(RootAtom,StringTable.Get(-1244044488)) as AtomList;
		if (null == arr) {
			arr = (AtomList)Atom.SetChild(RootAtom,StringTable.Get(-1244044488),new AtomList());
		}
		// Clearing the list means every earlier content reference is dropped, and the page draws
		// only the new stream.
		arr.Clear();
		arr.Add(new NumberAtom(dst));
		return dst;
	}

	[Category("Operation")]
	public void ExtractText(PageMeta page, bool add) {
		int[] ids;
		ExtractText(page,add,false,out ids);
	}

	[Category("Operation")]
	public void ExtractText(PageMeta page, bool add, out ImageItem[] items) {
		int[] ids;
		ExtractText(page,add,true,out ids);
		items = ImageItem.FromIds(ids,OwnerDocument);
	}

	/// <summary>
	/// Needs an OwnerDocument. The page meta is added to the document if it is not there yet, and
	/// its number n is passed to the native call.
	/// </summary>
	internal void ExtractText(PageMeta page, bool add, bool wantIds, out int[] ids) {
		if (null == OwnerDocument) {
			throw IGException.Create(StringTable.Get(-1243725937));
		}

		int n;
		if (!OwnerDocument.Contains(page)) {
			n = OwnerDocument.Add(page);
		} else {
			n = page.Id;
		}

		int flags = OperationArgs.GetFlags(wantIds);
		string args = OperationArgs.Build(null,null,null,null,0,0,null,0,0,add,false);
		string res = Handle.Execute(PageOperation.ExtractText,n,flags,args);
		GC.KeepAlive(this);
		// Ids are parsed only when they were asked for. Otherwise, or when the native call returns
		// null, ids is set to null.
		if (null != res && wantIds) {
			ids = HashCombiner.SplitIds(res);
			return;
		}

		ids = null;
	}

	[Category("Operation")]
	public void ExportData(bool decode) {
		int[] unused;
		ExportData(decode,false,out unused);
	}

	[Category("Operation")]
	public void ExportData(bool decode, out ImageItem[] remainder) {
		int[] ids;

		ExportData(decode,true,out ids);
		remainder = ImageItem.FromIds(ids,OwnerDocument);
	}

	internal void ExportData(bool decode, bool inclRemainder, out int[] remainder) {
		if (null == OwnerDocument) {
			throw IGException.Create(StringTable.Get(-1243725937));
		}

		// Bit 0 asks for decoding. The value 16777216 is bit 24 and asks the native side to report
		// the remaining items as an id list.
		int flags = (decode ? 1 : 0)
			| (inclRemainder ? 16777216 : 0);

		string res = Handle.Execute(PageOperation.ExportData,0,flags,null);
		GC.KeepAlive(this);

		// A null result or a call without inclRemainder leaves remainder as null. The public
		// overload then passes that null to ImageItem.FromIds.
		if (null != res && inclRemainder) {
			remainder = HashCombiner.SplitIds(res);
			return;
		}

		remainder = null;
	}

	[Category("Operation")]
	public void Flatten() {
		if (null == OwnerDocument) {
			throw IGException.Create(StringTable.Get(-1243725937));
		}

		// Runs the native flatten with flag value 1 and ignores the returned string.
		Handle.Execute(PageOperation.Flatten,0,1,null);
		GC.KeepAlive(this);
	}

	[Category("Operation")]
	public string GetContentAs(ExtractFormat type, bool decode) {
		// Only decoding is under the caller's control here. The position, path, image and shading
		// options are all switched on.
		return GetContentAs(type,new TextFlags(decode,true,true,true,true),null);
	}

	[Category("Operation")]
	public string GetContentAs(ExtractFormat type, bool decode, bool pos, bool path, bool img, bool shd) {
		return GetContentAs(type,new TextFlags(decode,pos,path,img,shd),null);
	}

	[Category("Operation")]
	public string GetContentAs(ExtractFormat type, bool decode, bool pos, bool path, bool img, bool shd, bool txt, bool aa) {
		return GetContentAs(type,new TextFlags(decode,pos,path,img,shd,txt,aa),null);
	}

	[Category("Operation")]
	public string GetContentAs(ExtractFormat type, bool decode, bool pos, bool path, bool img, bool shd, PageItem[] items) {
		// The items are serialized into one string. GetContentAs stores that string on the page
		// for the length of the extraction.
		return GetContentAs(type,new TextFlags(decode,pos,path,img,shd),ConcatenateItems(items));
	}

	/// <summary>
	/// Builds a list of number atoms that refer to the items and returns its text form. A null
	/// array gives the text of an empty list. The list is disposed even if serializing throws.
	/// </summary>
	internal static string ConcatenateItems(PageItem[] items) {
		AtomList arr = new AtomList();
		try {
			if (null != items) {
				foreach (PageItem item in items) {
					arr.Add(new NumberAtom(item));
				}
			}
			return arr.ToString();
		}
		finally { ((IDisposable)arr).Dispose(); }
	}

	/// <summary>
	/// Runs one extraction format. When items is given, the per-page items info key is set to it
	/// for the duration of the call, and the earlier value is written back in finally when it was
	/// not null. Text goes through the managed TextExtractor using the flag options. The other
	/// formats are native string reads that take the flags' native value. An unknown format returns
	/// an empty string.
	/// </summary>
	internal string GetContentAs(ExtractFormat type, TextFlags flags, string items) {
		DocumentStore store = Store;
		if (null == store) {
			throw new NullReferenceException(StringTable.Get(-1243725985));
		}

		string old = null;
		try {
			if (null != items) {
				old = store.GetInfo(Id,StringTable.Get(-1243932878));
				store.SetInfo(Id,StringTable.Get(-1243932878),items);
			}

			int nat = flags.NativeValue;
			string txt = string.Empty;

			switch (type) {
				case ExtractFormat.Text: {
				  txt = TextExtractor.GetText(store,flags.GetOptions());
				  break; }
				case ExtractFormat.RawText: {
				  txt = Handle.GetString(PageOperation.RawText,nat);
				  break; }
				case ExtractFormat.Svg: {
				  txt = Handle.GetString(PageOperation.Svg,nat);
				  break; }
				case ExtractFormat.SvgPlus: {
				  txt = Handle.GetString(PageOperation.SvgPlus,nat);
				  break; }
				case ExtractFormat.SvgPlus2: {
				  txt = Handle.GetString(PageOperation.SvgPlus2,nat);
				  break; }
			}

			GC.KeepAlive(this);
			return txt;
		}
		finally {
			if (null != old) {
				store.SetInfo(Id,StringTable.Get(-1243932878),old);
			}
		}
	}

	/// <summary>
	/// An unknown or empty format name falls back to plain Text, and decoding is always requested.
	/// </summary>
	internal string GetTextAs(string format) {
		ExtractFormat type = ExtractFormat.Text;
		TryParseFormat(format,ref type);
		return GetContentAs(type,true);
	}

	/// <summary>
	/// Returns false and leaves type unchanged for null or empty text. Otherwise one substring is
	/// replaced before the enum is parsed. On failure, type keeps whatever the parser leaves in it.
	/// </summary>
	internal static bool TryParseFormat(string text, ref ExtractFormat type) {
		if (string.IsNullOrEmpty(text)) {
			return false;
		}

		text = text.Replace(StringTable.Get(-1244054470),StringTable.Get(-1243725977));

		return HashCombiner.TryParseEnum<ExtractFormat>(text,null,ref type);
	}

	[Category("Operation")]
	public bool Normalize(bool apply) {
		// The defaults are to compress and to use index -1.
		return Normalize(apply,true,-1);
	}

	[Category("Operation")]
	public bool Normalize(bool apply, bool compress) {
		return Normalize(apply,compress,-1);
	}

	/// <summary>
	/// With apply false, only PageId and the target index are set on the store. With apply true,
	/// the contents are merged by force. Any failure is rethrown as IGException carrying the page
	/// Id. The result is true when an info count stored for this page is at most 1.
	/// </summary>
	[Category("Operation")]
	public bool Normalize(bool apply, bool compress, int index) {
		DocumentStore store = Store;
		int oldPage = store.PageId;
		try {
			if (!apply) {
				store.PageId = Id;
				store.SetTargetIndex(index);
			}

			if (apply) {
				MergeContents(true,compress,index);
			}
		}
		catch (Exception e) {
			throw IGException.Create(string.Format(StringTable.Get(-1243726062),Id),e);
		}
		finally {
			// PageId is restored even when merging throws. The target index set above is not reset
			// here.
			store.PageId = oldPage;
		}

		return store.GetInfoInt(Id,StringTable.Get(-1243726025)) <= 1;
	}

	/// <summary>
	/// Reduces the page to a single content stream. When not forced and there are several streams,
	/// it returns null as soon as any stream dictionary holds a key outside a fixed allowed set.
	/// Normalize always passes force as true.
	/// </summary>
	private ContentStream MergeContents(bool force, bool compress, int index) {
		DocumentStore store = Store;
		ContentStream[] streams = GetContents();

		if (!force && streams.Length > 1) {
			foreach (ContentStream stream in streams) {
				using (var keys = ((AtomDictionary)stream.RootAtom).Keys.GetEnumerator()) {
					while (keys.MoveNext()) {
						string key = keys.Current;
						if (null != key
							&& (key == StringTable.Get(-1244028702)
							|| key == StringTable.Get(-1244044654)
							|| key == StringTable.Get(-1244004474)
							|| key == StringTable.Get(-1244048632)
							|| key == StringTable.Get(-1244004440)
							|| key == StringTable.Get(-1244004442)
							|| key == StringTable.Get(-1244004535))) {
							continue;
						}
						return null;
					}
				}
			}
		}

		ContentStream merged = null;
		// A single stream is reused as it is. With several streams, their space-joined bytes
		// become a new stream, and the contents entry is replaced by a one-item list that refers
		// to it.
		if (1 == streams.Length) {
			merged = streams[0];
		}
		else {
			byte[] data = GetContentBytes();
			merged = new ContentStream(store.Objects,data);
			AtomList arr = new AtomList();
			arr.Add(new NumberAtom(merged));
			Atom.SetChild(RootAtom,StringTable.Get(-1244044488),arr);
		}

		// Streams that are already compressed are left alone, so merging never compresses twice.
		if (compress && null != merged && !merged.IsCompressed) {
			merged.Compress(force,index);
		}

		return merged;
	}

	[Category("Operation")]
	public ISet<Atom> GetAtoms(string search, bool wholeName, bool wholeString, bool ignoreCase, bool recurse, ISet<int> nbrs) {
		// A fresh set is used when the caller passes none. The same set is handed to FindAtoms so
		// its entries carry across the search.
		if (null == nbrs) {
			nbrs = new SortedSet<int>();
		}

		HashSet<Atom> ret = new HashSet<Atom>();

		// The search starts at this page's Id. Collecting into a HashSet means each atom appears
		// only once in the result.
		FindAtoms(Id,search,wholeName,wholeString,ignoreCase,recurse,nbrs,(ISet<Atom>)ret,(IDictionary<string,Atom>)null);

		return ret;
	}

	[Category("Operation")]
	public IList<AtomDictionary> GetAtomList(string search, bool wholeName, bool wholeString, bool ignoreCase, bool recurse, ISet<int> nbrs) {
		if (null == nbrs) {
			nbrs = new SortedSet<int>();
		}

		List<AtomDictionary> ret = new List<AtomDictionary>();

		FindAtoms(Id,search,wholeName,wholeString,ignoreCase,recurse,nbrs,(IList<AtomDictionary>)ret);

		return ret;
	}

	[Category("Operation")]
	public IDictionary<string,Atom> GetAtomDictionary(int nbr, string name) {
		ISet<int> nbrs = new SortedSet<int>();
		IDictionary<string,Atom> ret = new Dictionary<string,Atom>();

		// A fixed search: partial name and string matches, case-sensitive, recursive, with a fresh
		// number set and no found-set.
		FindAtoms(nbr,name,false,false,false,true,nbrs,(ISet<Atom>)null,ret);

		return ret;
	}

	[Category("Operation")]
	public IDictionary<string,Atom> GetAtomDictionary(int nbr, string name, bool wholeName, bool wholeString, bool ignoreCase, bool recurse, ISet<int> nbrs, ISet<Atom> found) {
		if (null == nbrs) {
			nbrs = new SortedSet<int>();
		}

		IDictionary<string,Atom> ret = new Dictionary<string,Atom>();
		// Unlike the overload above, this one passes the caller's found set through, so matches
		// also collect there.
		FindAtoms(nbr,name,wholeName,wholeString,ignoreCase,recurse,nbrs,found,ret);

		return ret;
	}

	[Category("Operation")]
	public PdfObject Clone() {
		byte[] data = GetContentBytes();

		PdfObject obj = new PdfObject(Store.Objects);
		obj.Geometry = Store.FrameRect;
		Atom resources = Atom.GetChild(RootAtom,StringTable.Get(-1244057426));
		if (null != resources) {
			Atom.SetChild(obj.RootAtom,StringTable.Get(-1244057426),resources.Clone());
		}
		obj.SetData(data);
		obj.Compress();
		return obj;
	}

	[Category("Operation")]
	public int RenameFields(bool all) {
		// int.MaxValue passes are allowed, but the guard inside the loop stops after 1000.
		return RenameFields(all,int.MaxValue);
	}

	[Category("Operation")]
	public int RenameFields(bool all, int max) {
		DocumentStore store = Store;
		Page page = this;

		bool complain = true;
		int total = 0;
		AtomList content = null;
		ContentStream stream = null;
		bool add = true;

		for (int loop = 0 ; loop < max ; loop++) {
			// More than 1000 passes raise an exception, because complain is true.
			if (loop > 1000) {
				if (complain) {
					throw new Exception(StringTable.Get(-1243726114));
				}

				return total;
			}

			IDictionary<string,Atom> objs = page.GetAtomDictionary(page.Id,StringTable.Get(-1244038885));
			Dictionary<string,PdfObject> lut = new Dictionary<string,PdfObject>();

			foreach (KeyValuePair<string,Atom> obj in objs) {
				PdfObject form = page.ResolveObject(obj.Value) as PdfObject;
				if (null == form) {
					continue;
				}
				if (store.GetInfo(form.Id,StringTable.Get(-1243726094)) != StringTable.Get(-1244009087) || all) {
					lut.Add(obj.Key,form);
				}
			}

			if (0 >= lut.Count) {
				break;
			}

			// The page content is normalized and parsed only on the first pass. Later passes keep
			// editing the same parsed list.
			if (null == content) {
				if (!page.Normalize(true,false)) {
					if (complain) {
						throw new Exception(StringTable.Get(-1243726110));
					}
					return total;
				}

				ContentStream[] streams = page.GetContents();
				if (streams.Length > 1) {
					if (complain) {
						throw new Exception(StringTable.Get(-1243726175));
					}
					return total;
				}

				stream = streams.Length > 0 ? streams[0] : null;
				if (null != stream && !stream.CanDecode()) {
					if (complain) {
						throw new Exception(StringTable.Get(-1243726226));
					}
					return total;
				}

				// A page with no stream starts from an empty list, so the replacement pass below
				// simply finds nothing to replace.
				content = null != stream ? AtomList.Parse(stream.GetData()) : new AtomList();
			}

			IList<Tuple<string,int>> refs = NodeFinder.FindAll(content,new string[] { StringTable.Get(-1244056584) });
			HashSet<string> names = new HashSet<string>();

			foreach (Tuple<string,int> let in refs) {
				// Each operator hit is located and its operand is read at the hit's position. Only
				// names are kept.
				NameAtom str = (NameAtom)NodeFinder.GetAt(content,let.Item2);
				if (null != str) {
					names.Add(str.Value);
				}
			}

			if (0 >= names.Count) {
				break;
			}

			Dictionary<string,AtomList> items = new Dictionary<string,AtomList>();
			List<string> pops = new List<string>();
			foreach (KeyValuePair<string,PdfObject> entry in lut) {
				// Names the content never uses still go into pops, so their resource entries are
				// removed as well.
				if (!names.Contains(entry.Key)) {
					pops.Add(entry.Key);
					continue;
				}

				PdfObject item = entry.Value;

				if (!item.CanDecode()) {
					if (complain) {
						throw new Exception(StringTable.Get(-1243726273));
					}
					continue;
				}

				PageGeometry bb = item.Geometry;
				Matrix scale = item.Matrix;
				// The prefix format differs when the item has a matrix. Box left, bottom, width
				// and height are hex-formatted into it.
				string pre = string.Format(null == scale ? StringTable.Get(-1243727377) : StringTable.Get(-1243727416),HexFilter.Format(bb.Left),HexFilter.Format(bb.Bottom),HexFilter.Format(bb.Width),HexFilter.Format(bb.Height),null == scale ? string.Empty : scale.ToString());
				string app = StringTable.Get(-1244048135);
				int alen = item.Length;
				// The body is laid out as prefix, then the item's raw data, then a fixed suffix.
				// The three copies below fill it in that order.
				byte[] body = new byte[pre.Length + alen + app.Length];

				NativeMethods.CopyChars(pre,0,body,0,pre.Length);
				item.ReadData(0,body,pre.Length,alen);
				NativeMethods.CopyChars(app,0,body,pre.Length + alen,app.Length);

				// Compression happens only after ReadData has copied the raw bytes into body.
				item.Compress();

				AtomList tar = AtomList.Parse(body);

				foreach (string key in new string[] { StringTable.Get(-1244031957),StringTable.Get(-1244037441),StringTable.Get(-1244052109),StringTable.Get(-1244038942),StringTable.Get(-1244038885),StringTable.Get(-1244047385) }) {
					IDictionary<string,Atom> pack = item.FindObjects(key);

					foreach (KeyValuePair<string,Atom> obj in pack) {
						// Names are tracked per resource kind, so the same name under two kinds is
						// not treated as a clash.
						string root = string.Concat(StringTable.Get(-1243727473),key,StringTable.Get(-1243729002));
						string uid = obj.Key;
						string suffix = null;
						int n = 0;
						string test;

						// Finds a page-level name for this resource. It reuses an entry that
						// already holds the same value, or claims a free one. Example: for uid
						// "F12" the prefix is "F". The loop tries "F12", then "F1", "F2" and so
						// on. A candidate other than uid is taken only if the item itself has no
						// entry by that name.
						while (true) {
							string prefix = uid.TrimEnd('1','2','3','4','5','6','7','8','9','0');
							suffix = 0 == n ? uid : prefix + n.ToString();

							test = store.GetInfo(page.Id,root + suffix);

							if (test == obj.Value.ToString()) {
								break;
							}
							else if (test == string.Empty) {
								if (suffix == uid || !pack.ContainsKey(suffix)) {
									store.SetInfo(page.Id,root + suffix,obj.Value.ToString());
									break;
								}
							}

							n += 1;
						}

						// When the name changed, every operand in the parsed body that still uses
						// the old name is rewritten.
						if (suffix != uid) {
							IList<Tuple<string,int>> ids = null;
							int mod = -1;

							if (key == StringTable.Get(-1244037441)) {
								ids = NodeFinder.FindAll(tar,new string[] { StringTable.Get(-1244057468),StringTable.Get(-1244056762) });
							}
							else if (key == StringTable.Get(-1244038885)) {
								ids = NodeFinder.FindAll(tar,new string[] { StringTable.Get(-1244056584) });
							}
							else if (key == StringTable.Get(-1244031957)) {
								ids = NodeFinder.FindAll(tar,new string[] { StringTable.Get(-1244056625) });
							}
							else if (key == StringTable.Get(-1244038942)) {
								ids = NodeFinder.FindAll(tar,new string[] { StringTable.Get(-1244042814) });
							}
							else if (key == StringTable.Get(-1244047385)) {
								ids = NodeFinder.FindAll(tar,new string[] { StringTable.Get(-1244056779) });
								// For this kind the name operand sits two atoms before the
								// operator. For every other kind it sits one before.
								mod = -2;
							}
							else if (key == StringTable.Get(-1244052109)) {
								ids = NodeFinder.FindAll(tar,new string[] { StringTable.Get(-1244056727),StringTable.Get(-1244056705) });
							}

							foreach (Tuple<string,int> him in ids) {
								int ndx = him.Item2 + mod;

								// A hit at the start of the list has no operand, so a negative
								// index is skipped rather than read.
								NameAtom pr = ndx < 0 ? null : tar[ndx] as NameAtom;

								if (null != pr && pr.Value == uid) {
									pr.Value = suffix;
								}
							}
						}
					}
				}

				pops.Add(entry.Key);
				// Only items that were parsed and renamed get a replacement list. Skipped items
				// are still counted through pops.
				items[entry.Key] = tar;
			}

			if (pops.Count <= 0) {
				break;
			}

			ElementSource.ClearCache(page);
			bool modified = false;
			// Walks backward so that replacing the two-atom name and operator pair with a longer
			// list does not shift the indices of the hits still to be handled.
			for (int j = refs.Count - 1 ; j >= 0 ; j--) {
				int id = refs[j].Item2 - 1;
				NameAtom or = id >= 0 ? content[id] as NameAtom : null;
				if (null != or) {
					AtomList sub = null;
					items.TryGetValue(or.Value,out sub);
					if (null != sub) {
						content.RemoveRange(id,2);
						content.InsertRange(id,sub);
						modified = true;
					}
				}
			}
			if (modified) {
				byte[] tmp = content.ToBytes();
				if (add) {
					// The first change adds a new content stream, which then becomes the page's
					// only content. Later passes overwrite that stream in place. The first and
					// last byte of the serialized list are left out.
					stream = page.AddContentStream(tmp,1,tmp.Length - 2,false);
					add = false;
				} else {
					stream.Clear();
					stream.SetData(tmp,1,tmp.Length - 2);
				}
			}
			stream.Compress();
			Atom resources = page.ResolveAtom(Atom.GetChild(page.RootAtom,StringTable.Get(-1244057426)));
			// The resource sub-dictionary under the same key used to collect forms is resolved,
			// and every name in pops is removed from it.
			AtomDictionary xobjects = page.ResolveAtom(Atom.GetChild(resources,StringTable.Get(-1244038885))) as AtomDictionary;
			foreach (string msg in pops) {
				xobjects.Remove(msg);
			}
			total += pops.Count;
			foreach (KeyValuePair<string,AtomList> pos in items) {
				// The parsed replacement lists are freed once they have been spliced into content.
				pos.Value.Free();
			}
			// A pass that inlined nothing ends the loop, because another pass would see the same
			// state.
			if (items.Count <= 0) {
				break;
			}
		}
		// The parsed content is freed only after the last pass.
		if (null != content) {
			content.Free();
			content = null;
		}

		return total;
	}

	[Category("Operation")]
	public string GetStringValue(ElementSource source, string key, string pattern) {
		// Delegates to GetValue with this page and a fixed value-type key.
		return GetValue(this,source,StringTable.Get(-1243933581),key,pattern);
	}

	[Category("Operation")]
	public int InsertContent(string data) {
		// Encoding.ASCII replaces characters outside ASCII with '?', so the data should already be
		// plain ASCII.
		return InsertContent(Encoding.ASCII.GetBytes(data));
	}

	[Category("Operation")]
	public int InsertContent(string data, int index) {
		return InsertContent(Encoding.ASCII.GetBytes(data),index);
	}

	[Category("Operation")]
	public int InsertContent(byte[] data) {
		// The new stream is created in this page's Objects collection before it is inserted.
		return InsertContent(new ContentStream(Objects,data));
	}

	[Category("Operation")]
	public int InsertContent(byte[] data, int index) {
		return InsertContent(new ContentStream(Objects,data),index);
	}

	[Category("Operation")]
	public int InsertContent(ContentStream stream) {
		return InsertContent(stream,int.MaxValue);
	}

	/// <summary>
	/// Adds a reference to the stream to the page's contents list at index and returns the stream's
	/// Id. If contents is missing or is not a list, a new list is created. Any single existing
	/// entry is kept as its first item. An index past the end is clamped, so int.MaxValue appends.
	/// </summary>
	[Category("Operation")]
	public int InsertContent(ContentStream stream, int index) {
		Atom contents = Atom.GetChild(RootAtom,StringTable.Get(-1244044488));
		AtomList arr = stream.ResolveAtom(contents) as AtomList;
		if (null == arr) {
			arr = (AtomList)Atom.SetChild(RootAtom,StringTable.Get(-1244044488),new AtomList());
			if (null != contents) {
				arr.Add(contents);
			}
		}
		if (index > arr.Count) {
			index = arr.Count;
		}
		arr.Insert(index,new NumberAtom(stream));
		return stream.Id;
	}

	/// <summary>
	/// Renders only the given items into a bitmap. Returns null for null or empty input or for a
	/// zero-sized union.
	/// </summary>
	public Bitmap Rasterize(PageItem[] items) {
		DocumentStore store = Store;
		if (null == store) {
			throw new NullReferenceException(StringTable.Get(-1243727438));
		}
		if (null == items || 0 == items.Length) {
			return null;
		}

		// Rect, Transparent and the per-page items key are saved here and always put back in
		// finally, even when rendering throws.
		string oldRect = store.Rect.Text;
		bool oldTransparent = store.Rendering.Transparent;
		string oldItems = store.GetInfo(Id,StringTable.Get(-1243932878));
		try {
			PageGeometry bounds = null;
			AtomList arr = new AtomList();
			foreach (PageItem item in items) {
				if (null == bounds) {
					bounds = item.Geometry;
				} else {
					bounds.Union(item.Geometry);
				}
				arr.Add(new NumberAtom(item));
			}

			// Converts points at 72 per inch to pixels. For example, a union 144 wide at 150 dpi
			// gives 300. This result is only used to reject empty areas.
			double width = bounds.Width * store.Rendering.DotsPerInchX / 72d;
			double height = bounds.Height * store.Rendering.DotsPerInchY / 72d;
			if (width <= 0d || height <= 0d) {
				return null;
			}

			// The union of the item bounds becomes the render rectangle, and the items list tells
			// rendering which items to draw.
			store.Rect.Text = bounds.Text;
			store.SetInfo(Id,StringTable.Get(-1243932878),arr.ToString());
			return store.Rendering.GetBitmap();
		}
		finally {
			store.SetInfo(Id,StringTable.Get(-1243932878),oldItems);
			store.Rect.Text = oldRect;
			store.Rendering.Transparent = oldTransparent;
		}
	}

	internal FoundObject FindObject(ObjectFinder finder, string name, Atom first, Atom second) {
		// Each wrapper passed to native code is kept alive until the call returns, so its
		// finalizer cannot free the handle in the middle of the call.
		FoundObject ret = finder.Find(Handle,name,first.Handle,second.Handle);
		GC.KeepAlive(this);
		GC.KeepAlive(first);
		GC.KeepAlive(second);
		return ret;
	}

	internal string MeasureText(int nbr, AtomDictionary font, RenderingIntent intent, Atom state, double[] matrix, ElementSource source, Atom image, double width, double height, PageGeometry box, out int scale, out int rotate, out bool horizontal, out nint begin, out nint end, out int size, out bool clockwise) {
		// Null managed arguments are passed as default handles. Every wrapper whose handle went to
		// native code is kept alive afterward.
		string res = NativeMethods.MeasureText(Handle,nbr,null != font ? font.Handle : default(NativeHandle),(int)intent,null != state ? state.Handle : default(NativeHandle),matrix,null != source ? source.Handle : default(NativePointer),null != image ? image.Handle : default(NativeHandle),width,height,box.Handle,out scale,out rotate,out horizontal,out begin,out end,out size,out clockwise);
		GC.KeepAlive(this);
		GC.KeepAlive(font);
		GC.KeepAlive(state);
		GC.KeepAlive(source);
		GC.KeepAlive(image);
		GC.KeepAlive(box);
		return res;
	}

	internal string GetWordInfo(int nbr, AtomDictionary font, RenderingIntent intent, ElementSource source, Atom image, double width, double height, PageGeometry box, out int scale, out int rotate, out bool horizontal, out nint begin, out nint end, out int size, out bool clockwise) {
		string res = NativeMethods.GetWordInfo(Handle,nbr,null != font ? font.Handle : default(NativeHandle),(int)intent,null != source ? source.Handle : default(NativePointer),null != image ? image.Handle : default(NativeHandle),width,height,box.Handle,out scale,out rotate,out horizontal,out begin,out end,out size,out clockwise);
		GC.KeepAlive(this);
		GC.KeepAlive(font);
		GC.KeepAlive(source);
		GC.KeepAlive(image);
		GC.KeepAlive(box);
		return res;
	}

	internal void GetPositionInfo(ElementSource source, Atom atom, int index, out int first, out int second, out string text) {
		// Null source or atom become default handles. The three out values come straight from the
		// native call.
		Handle.GetPositionInfo(null != source ? source.Handle : default(NativePointer),null != atom ? atom.Handle : default(NativeHandle),index,out first,out second,out text);
		GC.KeepAlive(this);
		GC.KeepAlive(source);
		GC.KeepAlive(atom);
	}

	internal bool TryGetBounds(FontEngine engine, byte[] data, ElementSource source, Atom atom, int start, int length, int mode, out int result) {
		// These font-engine helpers all pass this page's handle first. Null source or atom become
		// default handles.
		bool ret = engine.TryGetBounds(Handle,data,null != source ? source.Handle : default(NativePointer),null != atom ? atom.Handle : default(NativeHandle),start,length,mode,out result);
		GC.KeepAlive(this);
		GC.KeepAlive(source);
		GC.KeepAlive(atom);
		return ret;
	}

	internal void GetCharInfo(FontEngine engine, byte[] data, ElementSource source, Atom atom, string text, out nint begin, out int size) {
		engine.GetCharInfo(Handle,data,null != source ? source.Handle : default(NativePointer),null != atom ? atom.Handle : default(NativeHandle),text,text.Length,out begin,out size);
		GC.KeepAlive(this);
		GC.KeepAlive(source);
		GC.KeepAlive(atom);
	}

	internal int GetCharacter(FontEngine engine, byte[] data, ElementSource source, Atom atom, uint code, out char kind, out string name, out bool clockwise, out nint begin) {
		int ret = engine.GetCharacter(Handle,data,null != source ? source.Handle : default(NativePointer),null != atom ? atom.Handle : default(NativeHandle),code,out kind,out name,out clockwise,out begin);
		GC.KeepAlive(this);
		GC.KeepAlive(source);
		GC.KeepAlive(atom);
		return ret;
	}

	internal int GetGlyphIndices(FontEngine engine, byte[] data, ElementSource source, Atom atom, int count, uint[] codes, int start, GlyphBuffer buffer) {
		int ret = engine.GetGlyphIndices(Handle,data,null != source ? source.Handle : default(NativePointer),null != atom ? atom.Handle : default(NativeHandle),count,codes,start,buffer);
		GC.KeepAlive(this);
		GC.KeepAlive(source);
		GC.KeepAlive(atom);
		return ret;
	}

	internal int CountGlyphs(FontEngine engine, byte[] data, ElementSource source, Atom atom, uint first, uint last, GlyphBuffer buffer) {
		int ret = engine.CountGlyphs(Handle,data,null != source ? source.Handle : default(NativePointer),null != atom ? atom.Handle : default(NativeHandle),first,last,buffer);
		GC.KeepAlive(this);
		GC.KeepAlive(source);
		GC.KeepAlive(atom);
		return ret;
	}

	internal string ExtractNativeText(MatcherBase matcher, nint handle, uint flags, ref uint count, out AtomDictionary result) {
		nint atom;
		// Mode 0 takes a single native handle. It returns an error string, or null on success.
		string err = NativeMethods.Invoke(matcher,StringTable.Get(-1243727545),Handle,PageOperation.NativeText,0,handle,flags,ref count,out atom);
		GC.KeepAlive(this);
		// An error or a zero pointer leaves result null. A zero pointer with no error returns
		// null, the same as success.
		if (null != err || atom == IntPtr.Zero) {
			result = null;
			return err;
		}
		result = Atom.FromHandle(new NativeHandle(atom)) as AtomDictionary;
		return null;
	}

	/// <summary>
	/// Mode 1 passes the handles of all sources as an array. Error handling matches the
	/// single-handle overload.
	/// </summary>
	internal string ExtractNativeText(MatcherBase matcher, ElementSource[] sources, ref uint flags, out AtomDictionary result, out int count) {
		nint[] ids = new nint[sources.Length];
		nint rebuilt;
		string err;

		for (int j = 0 ; j < sources.Length ; j++) {
			ids[j] = sources[j].Handle.ToIntPtr();
		}
		err = NativeMethods.Invoke(matcher,StringTable.Get(-1243727545),Handle,PageOperation.NativeText,1,ids,ref flags,out rebuilt,out count);
		GC.KeepAlive(this);
		if (null != err || rebuilt == IntPtr.Zero) {
			result = null;
			return err;
		}
		result = Atom.FromHandle(new NativeHandle(rebuilt)) as AtomDictionary;
		return null;
	}

	/// <summary>
	/// ORs bit 2 (4) and bit 3 (8) onto a base value. Bases 0 and 1 are used for a single handle
	/// (image, font) and 2 and 3 for an array of handles. For example, base 2 with both options
	/// gives 14.
	/// </summary>
	private static int AddOptionFlags(int flags, bool optionA, bool optionB) {
		if (optionA) {
			flags |= 4;
		}
		if (optionB) {
			flags |= 8;
		}
		return flags;
	}

	internal string GetImage(MatcherBase matcher, bool optionA, bool optionB, nint handle, uint flags, ref uint count, out ImageItem image) {
		nint rebuilt;
		string err = NativeMethods.Invoke(matcher,StringTable.Get(-1243727606),Handle,PageOperation.Resources,AddOptionFlags(0,optionA,optionB),handle,flags,ref count,out rebuilt);
		GC.KeepAlive(this);
		if (null != err || rebuilt == IntPtr.Zero) {
			image = null;
			return err;
		}
		// The native result is wrapped through the element factory, and the as-cast gives null if
		// it is not an image.
		image = ElementFactory.Create(new NativePointer(rebuilt),(ObjectKey)null) as ImageItem;
		return null;
	}

	internal string GetFont(MatcherBase matcher, bool optionA, nint handle, uint flags, ref uint count, out AtomDictionary font) {
		nint rebuilt;
		string err = NativeMethods.Invoke(matcher,StringTable.Get(-1243727658),Handle,PageOperation.Resources,AddOptionFlags(1,optionA,false),handle,flags,ref count,out rebuilt);
		GC.KeepAlive(this);
		if (null != err || rebuilt == IntPtr.Zero) {
			font = null;
			return err;
		}
		font = Atom.FromHandle(new NativeHandle(rebuilt)) as AtomDictionary;
		return null;
	}

	/// <summary>
	/// Array form of GetImage, with base flag value 2.
	/// </summary>
	internal string GetImage(MatcherBase matcher, bool optionA, bool optionB, ElementSource[] sources, ref uint flags, out ImageItem image, out int count) {
		nint[] handles = new nint[sources.Length];
		for (int j = 0 ; j < sources.Length ; j++) {
			handles[j] = sources[j].Handle.ToIntPtr();
		}
		nint rebuilt;
		string err = NativeMethods.Invoke(matcher,StringTable.Get(-1243727606),Handle,PageOperation.Resources,AddOptionFlags(2,optionA,optionB),handles,ref flags,out rebuilt,out count);
		if (null != err || rebuilt == IntPtr.Zero) {
			image = null;
			return err;
		}
		image = ElementFactory.Create(new NativePointer(rebuilt),(ObjectKey)null) as ImageItem;
		return null;
	}

	/// <summary>
	/// Array form of GetFont, with base flag value 3. optionB is never set for fonts.
	/// </summary>
	internal string GetFont(MatcherBase matcher, bool optionA, ElementSource[] sources, ref uint flags, out AtomDictionary font, out int count) {
		nint[] handles = new nint[sources.Length];
		for (int j = 0 ; j < sources.Length ; j++) {
			handles[j] = sources[j].Handle.ToIntPtr();
		}
		nint rebuilt;
		string err = NativeMethods.Invoke(matcher,StringTable.Get(-1243727658),Handle,PageOperation.Resources,AddOptionFlags(3,optionA,false),handles,ref flags,out rebuilt,out count);
		if (null != err || rebuilt == IntPtr.Zero) {
			font = null;
			return err;
		}
		font = Atom.FromHandle(new NativeHandle(rebuilt)) as AtomDictionary;
		return null;
	}

	/// <summary>
	/// The MediaBox for the page.
	/// </summary>
	[Category("Settings")]
	[Description("The MediaBox for the page.")]
	public PageGeometry MediaBox {
	  // Without a store, the cached geometry is filled from the native page, and null is returned
	  // if the native side reports no box. With a store, the geometry is bound to a source naming
	  // this box and a fallback key, and it is resolved on every read.
	  get {
			if (null == Store) {
			  if (null == mediaBox) {
				mediaBox = new PageGeometry();
			  }

			  if (!Handle.GetMediaBox(mediaBox.Handle)) {
				return null;
			  }

			  GC.KeepAlive(this);

			  return mediaBox;
			}
			else {
			  if (null == mediaBox) {
				mediaBox = new PageGeometry(new PageBoxSource(this,StringTable.Get(-1243727728),StringTable.Get(-1243727744)));
			  }

			  return mediaBox.Resolve();
			}
	  }
	  set {
			if (null == value) {
			  throw new NullReferenceException();
			}

			// Reading the getter first ensures mediaBox exists before Assign copies the new value
			// into it.
			PageGeometry old = MediaBox;
			mediaBox.Assign(value);
	  }
	}

	/// <summary>
	/// The CropBox for the page.
	/// </summary>
	[Category("Settings")]
	[Description("The CropBox for the page.")]
	public PageGeometry CropBox {
	  // Same two paths as MediaBox, sharing the same fallback key.
	  get {
			if (null == Store) {
			  if (null == cropBox) {
				cropBox = new PageGeometry();
			  }

			  if (!Handle.GetCropBox(cropBox.Handle)) {
				return null;
			  }

			  GC.KeepAlive(this);

			  return cropBox;
			}
			else {
			  if (null == cropBox) {
				cropBox = new PageGeometry(new PageBoxSource(this,StringTable.Get(-1243727682),StringTable.Get(-1243727744)));
			  }

			  return cropBox.Resolve();
			}
	  }
	  set {
			if (null == value) {
			  throw new NullReferenceException();
			}

			// The getter call creates the cached geometry that Assign writes into.
			PageGeometry old = CropBox;
			cropBox.Assign(value);
	  }
	}

	/// <summary>
	/// The TrimBox for the page.
	/// </summary>
	[Category("Settings")]
	[Description("The TrimBox for the page.")]
	public PageGeometry TrimBox {
	  // Unlike MediaBox and CropBox, this box has no fallback key.
	  get {
			if (null == Store) {
			  if (null == trimBox) {
				trimBox = new PageGeometry();
			  }

			  if (!Handle.GetTrimBox(trimBox.Handle)) {
				return null;
			  }

			  GC.KeepAlive(this);

			  return trimBox;
			}
			else {
			  if (null == trimBox) {
				trimBox = new PageGeometry(new PageBoxSource(this,StringTable.Get(-1243727699),null));
			  }

			  return trimBox.Resolve();
			}
	  }
	  set {
			// There is no null check here, so null goes straight to Assign.
			PageGeometry old = TrimBox;
			trimBox.Assign(value);
	  }
	}

	/// <summary>
	/// The ArtBox for the page.
	/// </summary>
	[Category("Settings")]
	[Description("The ArtBox for the page.")]
	public PageGeometry ArtBox {
	  // Same pattern as TrimBox, with no fallback key.
	  get {
			if (null == Store) {
			  if (null == artBox) {
				artBox = new PageGeometry();
			  }

			  if (!Handle.GetArtBox(artBox.Handle)) {
				return null;
			  }

			  GC.KeepAlive(this);

			  return artBox;
			}
			else {
			  if (null == artBox) {
				artBox = new PageGeometry(new PageBoxSource(this,StringTable.Get(-1243727780),null));
			  }

			  return artBox.Resolve();
			}
	  }
	  set {
			PageGeometry old = ArtBox;
			artBox.Assign(value);
	  }
	}

	/// <summary>
	/// The BleedBox for the page.
	/// </summary>
	[Category("Settings")]
	[Description("The BleedBox for the page.")]
	public PageGeometry BleedBox {
	  // Same pattern as TrimBox, with no fallback key.
	  get {
			if (null == Store) {
			  if (null == bleedBox) {
				bleedBox = new PageGeometry();
			  }

			  if (!Handle.GetBleedBox(bleedBox.Handle)) {
				return null;
			  }

			  GC.KeepAlive(this);

			  return bleedBox;
			}
			else {
			  if (null == bleedBox) {
				bleedBox = new PageGeometry(new PageBoxSource(this,StringTable.Get(-1243727798),null));
			  }

			  return bleedBox.Resolve();
			}
	  }
	  set {
			PageGeometry old = BleedBox;
			bleedBox.Assign(value);
	  }
	}

	/// <summary>
	/// The Thumbnail for the page.
	/// </summary>
	[Category("Settings")]
	[Description("The Thumbnail for the page.")]
	public ImageItem Thumbnail {
		get {
			// Stored as an atom property, and the as-cast gives null if the value is not an image.
			return GetAtomProperty(StringTable.Get(-1243727750)) as ImageItem;
		}
		set {
			SetAtomProperty(StringTable.Get(-1243727750),value);
		}
	}

	/// <summary>
	/// Turns the page content by a multiple of 90 degrees and then adjusts Rotation by the opposite
	/// amount. Example: Rotation 0 with rotate(90) gives (0 - 90) % 360 = -90, which becomes 270.
	/// </summary>
	[Category("Operation")]
	public void Rotate(int rotation) {
		DocumentStore store = Store;
		string gs = string.Empty;

		// Normalizes to 0..359. For example, -90 becomes 270 and 450 becomes 90.
		rotation = rotation % 360;
		if (rotation < 0) {
			rotation = 360 + rotation;
		}

		// The bounds are read for this page, and the store's page id is restored afterwards.
		int oldPage = store.PageId;
		try {
			store.PageId = Id;
		switch (rotation) {
			// A zero rotation returns without touching content or Rotation. The finally block
			// still restores PageId.
			case 0   : { return; }
			case 90  : { gs = string.Format(StringTable.Get(-1243727753),store.Bounds.Height); break; }
			case 180 : { gs = string.Format(StringTable.Get(-1243727853),store.Bounds.Width,store.Bounds.Height); break; }
			case 270 : { gs = string.Format(StringTable.Get(-1243727831),store.Bounds.Width); break; }
			// Any angle that is not a multiple of 90 is rejected before the content changes.
			default  : { throw new ArgumentException(StringTable.Get(-1243726891)); }
		}
		}
		finally {
			store.PageId = oldPage;
		}

		SetContent(new Matrix(gs));

		int next = (Rotation - rotation) % 360;
		if (next < 0) {
			next = 360 + next;
		}
		Rotation = next;
	}

	[Category("Operation")]
	public void SetContent(Matrix matrix) {
		DocumentStore store = Store;

		// Adds a transform layer after the existing layers and a matching layer at the start, so
		// the whole existing content sits inside the transform. Each page box that is set or
		// inherited is then mapped through the same matrix. The store's page id is restored
		// afterwards.
		int oldPage = store.PageId;
		try {
			store.PageId = Id;
			// LayerCount + 1 appends a new layer after every existing one. It holds the transform
			// string built from the matrix.
			store.Layer = store.LayerCount + 1;
			store.SetInfo(store.GetCurrentId(),StringTable.Get(-1243932949),StringTable.Get(-1243726960) + matrix.ToString() + StringTable.Get(-1244048178));
			store.Layer = 1;
			store.SetInfo(store.GetCurrentId(),StringTable.Get(-1243932949),StringTable.Get(-1243615346));

			foreach (string key in new string[] { StringTable.Get(-1243726966),StringTable.Get(-1243726913),StringTable.Get(-1243726941),StringTable.Get(-1243727032),StringTable.Get(-1243838947) }) {
				// The box value may come from an ancestor. The transformed result is written on
				// this page itself.
				string before = GetInheritedValue(store,Id,key);
				if (!string.IsNullOrEmpty(before)) {
					PageGeometry after = PageGeometry.FromCorners(matrix.Transform(new PageGeometry(before).GetCorners()));
					store.SetInfo(Id,key,after.Text);
				}
			}
		}
		finally {
			store.PageId = oldPage;
		}
	}

	/// <summary>
	/// Walks from id up through parent ids stored under a fixed key. It stops at the first
	/// non-empty value, at a parent id of 0, or after 99 lookups. Returns an empty string if
	/// nothing is found.
	/// </summary>
	private static string GetInheritedValue(DocumentStore store, int id, string key) {
		string value = string.Empty;
		for (int i = 1 ; i < 100 ; i++) {
			value = store.GetInfo(id,key);
			if (value.Length > 0) {
				break;
			}
			id = store.GetInfoInt(id,StringTable.Get(-1243754302));
			if (0 == id) {
				break;
			}
		}
		return value;
	}

	internal ImageItem ToFormXObject(bool doit) {
		// The current MediaBox is used as the bounds of the written object.
		return StoreWriter.Write(this,MediaBox,doit);
	}

	/// <summary>
	/// Dispose of the Page.
	/// </summary>
	[Category("Settings")]
	[Description("Dispose of the Page.")]
	protected override void Dispose2(bool disposing) {
		// Each cached box geometry is disposed and cleared before the base class releases the page
		// handle.
		if (null != mediaBox) {
			mediaBox.Dispose();
			mediaBox = null;
		}
		if (null != cropBox) {
			cropBox.Dispose();
			cropBox = null;
		}
		if (null != trimBox) {
			trimBox.Dispose();
			trimBox = null;
		}
		if (null != artBox) {
			artBox.Dispose();
			artBox = null;
		}
		if (null != bleedBox) {
			bleedBox.Dispose();
			bleedBox = null;
		}
		base.Dispose2(disposing);
	}

	/// <summary>
	/// The numeric values are the ones GetContentAs switches on and TryParseFormat parses names
	/// into.
	/// </summary>
	internal enum ExtractFormat : int {
		Text = 0,
		RawText = 1,
		Svg = 2,
		SvgPlus = 3,
		SvgPlus2 = 4,
	}
}
