/*
 * Holds four pieces of rendering and font plumbing. The first is a renderer that draws another
 * element, found by id, under its own x/y offset and scope. The second is a struct that reads list
 * items as points through a selector. The third is the InstalledFont wrapper, with a shared,
 * lock-guarded array of system fonts plus a nested FontHandle and FontSession that load font files
 * into a native store, cache them per full path and count references. The last is a singleton kind
 * provider. Font lookups run from FontSession through FontHandle.FindCore and FontLoader.Read,
 * which hands out one InstalledFont per native handle and tags it with the owning subscription for
 * later removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
	/// <summary>
	/// Renders no content of its own: Write draws the element named by the reference attribute,
	/// shifted by the parsed x/y offsets.
	/// </summary>
	internal sealed class DelegatingTagRenderer : StyledElementBase {
		/// <summary>
		/// Scope stack captured at the end of Load; Write falls back to it when the caller passes
		/// no scopes.
		/// </summary>
		private ScopeStack scopeSnapshot;
		/// <summary>
		/// Scope attributes read at load time and pushed around the target's write only when the
		/// caller supplies a scope stack.
		/// </summary>
		private AttributeReader2 scopeAttributes;
		private string reference;
		/// <summary>
		/// Both offsets start as zero lengths, so a missing attribute still yields a usable value
		/// in Write.
		/// </summary>
		private CssLength offsetX=new CssLength(0);
		private CssLength offsetY=new CssLength(0);
		/// <summary>
		/// Load runs inside the constructor, so every field is populated as soon as the object
		/// exists.
		/// </summary>
		public DelegatingTagRenderer(ElementNode2 node) : base(node,new StyledElementBase.StyleData()) { TagName=ManifestStrings.ResolveString(-42219867);
			Load(); }
		/// <summary>
		/// The base Load runs first so that Reader, Context and LocalTransform are set up before
		/// the attributes are read.
		/// </summary>
		public override void Load() { base.Load();
			ExportSettings2 settings=GetContext().GetSettings();
			scopeAttributes=Context.GetLoadContext().ReadScope(Reader);
			reference=Reader.GetAttribute(ManifestStrings.ResolveString(-42217696));
			offsetX=ValueParser.ParseMeasurement(Reader.GetAttribute(ManifestStrings.ResolveString(-42041456)),settings);
			offsetY=ValueParser.ParseMeasurement(Reader.GetAttribute(ManifestStrings.ResolveString(-42041368)),settings);
			// Write calls SetOffset on LocalTransform unconditionally, so an identity matrix is
			// created here when none was set.
			if (LocalTransform==null) { LocalTransform=new AffineMatrix3(); }
			// The snapshot is built before PopScope, so it reflects the load context's scopes as
			// they stood while this element was being read.
			scopeSnapshot=new ScopeStack(Context.GetLoadContext()); Context.GetLoadContext().PopScope(); }
		/// <summary>
		/// Offsets are converted to points on every write against the holder's reference size, so
		/// lengths that depend on that size follow the store in use at write time.
		/// </summary>
		public sealed override void Write(ContentWriter writer,ContextHolder holder,ScopeStack scopes) { LocalTransform.SetOffset(offsetX.ToPoints(holder.Store.ReferenceSize),offsetY.ToPoints(holder.Store.ReferenceSize));
			// A null reference writes nothing; otherwise one configured substring is stripped from
			// the reference to form the lookup id.
			if (reference!=null) { string id=reference.Replace(ManifestStrings.ResolveString(-42046930),string.Empty); ElementNode2 target;
				// An id with no matching element also writes nothing; the pending state is
				// advanced only when a scope stack is given and is restored afterwards.
				if (Context.ElementsById.TryGetValue(id,out target)) { ElementNode2.PendingState pending=scopes==null?null:AdvanceState(scopes);
					if (scopes!=null && scopeAttributes!=null) { scopes.PushScope(scopeAttributes); }
					// Concatenate and Render apply this element's transform before the target is
					// written, and ResetMatrix after the write undoes it; the order keeps the
					// offset scoped to the target.
					writer.Concatenate(); Render(writer);
					target.Write(writer,holder,scopes ?? scopeSnapshot);
					// The pop uses the same condition as the push above, so the caller's stack is
					// left as it was.
					writer.ResetMatrix(); if (scopes!=null && scopeAttributes!=null) { scopes.PopScope(); }
					if (pending!=null) { SetPending(pending); } } } } }
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	internal struct IndexedView<T> {
		/// <summary>
		/// Holds the selector and list as given; no items are copied.
		/// </summary>
		private IListItemSelector<T> selector; private System.Collections.Generic.IList<T> items;
		public IndexedView(IListItemSelector<T> selector,System.Collections.Generic.IList<T> items) { this.selector=selector; this.items=items; }
		public int GetCount() { return items.Count; }
		/// <summary>
		/// The indexer is exposed under the name Point and asks the selector for the item at the
		/// index; index range handling is left to the selector and the list.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Point")] public Point2D this[int index]{get{ return selector.ItemAt(items,index); }} }
	[System.ComponentModel.Category("Component")] internal sealed partial class InstalledFont : IHandleProvider<global::FontHandle>,NameMap.ILinked { [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]private global::FontHandle handle; [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]private NameMap.Sentinel token; [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]private int[] charWidths; [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]private static int installedVersion; internal InstalledFont(global::FontHandle handle) { this.handle=handle; } [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]private static InstalledFont[] installedFonts=new InstalledFont[0]; [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]private static readonly System.Threading.ReaderWriterLock installedLock=new System.Threading.ReaderWriterLock();
		/// <summary>
		/// Takes the reader lock with no timeout, makes sure the shared array is loaded, and
		/// returns a copy so callers cannot change the shared array.
		/// </summary>
		[System.ComponentModel.Category("Settings")] public static InstalledFont[] GetInstalledFonts() { installedLock.AcquireReaderLock(-1); try { EnsureInstalledFonts(); InstalledFont[] result=new InstalledFont[installedFonts.Length]; System.Array.Copy(installedFonts,result,installedFonts.Length); return result; } finally { installedLock.ReleaseReaderLock(); } }
		/// <summary>
		/// The version counter and the array are passed by reference so the helper can replace both
		/// under the given lock.
		/// </summary>
		private static void EnsureInstalledFonts() { ImageGlueHelpers.EnsureLoaded<InstalledFont,InstalledFont.FontLoader>(installedLock,ref installedVersion,ref installedFonts); }
		/// <summary>
		/// The HashSet drops duplicate family names; result order follows set enumeration, not
		/// installation order, and the array is built after the lock is released.
		/// </summary>
		[System.ComponentModel.Category("Settings")] public static string[] GetFamilyNames() { installedLock.AcquireReaderLock(-1); System.Collections.Generic.HashSet<string> names;
			try { EnsureInstalledFonts(); names=new System.Collections.Generic.HashSet<string>(); for (int index=0;index<installedFonts.Length;index++) { names.Add(installedFonts[index].FamilyName); } } finally { installedLock.ReleaseReaderLock(); } string[] result=new string[names.Count]; names.CopyTo(result); return result; }
		/// <summary>
		/// Names from the session come first, after Prepare has loaded them, followed by the
		/// installed fonts. A null session or a session with no cached fonts yields only installed
		/// names.
		/// </summary>
		[System.ComponentModel.Category("Settings")] public static string[] GetFamilyNames(InstalledFont.FontSession session) { installedLock.AcquireReaderLock(-1); System.Collections.Generic.HashSet<string> names; int sessionIndex,installedIndex; InstalledFont[] sessionFonts;
			try { EnsureInstalledFonts(); names=new System.Collections.Generic.HashSet<string>(); if (session!=null) { session.Prepare(); sessionFonts=session.GetCachedFonts();
					{ int count=sessionFonts==null?0:sessionFonts.Length; sessionIndex=0; for (;sessionIndex<count;sessionIndex++) { names.Add(sessionFonts[sessionIndex].FamilyName); } } }
				for (installedIndex=0;installedIndex<installedFonts.Length;installedIndex++) { names.Add(installedFonts[installedIndex].FamilyName); } } finally { installedLock.ReleaseReaderLock(); } string[] result=new string[names.Count]; names.CopyTo(result); return result; }
		/// <summary>
		/// The enum overloads cast the weight to int and forward; the string overloads first map
		/// the name through MatchFamily and pass 0 as the third argument.
		/// </summary>
		[System.ComponentModel.Category("Settings")] public static InstalledFont Resolve(string name,InstalledFont.FontWeight weight,bool italic) { return Resolve(name,(int)weight,italic); }
		[System.ComponentModel.Category("Settings")] public static InstalledFont Resolve(string name,InstalledFont.FontWeight weight,bool italic,InstalledFont.FontSession session) { return Resolve(name,(int)weight,italic,session); }
		[System.ComponentModel.Category("Settings")] public static InstalledFont Resolve(string name,int weight,bool italic) { return Resolve(MatchFamily(name),weight,0,italic); }
		[System.ComponentModel.Category("Settings")] public static InstalledFont Resolve(string name,int weight,bool italic,InstalledFont.FontSession session) { return Resolve(MatchFamily(name,session),weight,0,italic); }
		[System.ComponentModel.Category("Settings")] public int GetGlyphIndex(string text) { return handle.GetGlyphIndex(text); }
		/// <summary>
		/// The token is set only when FontLoader reads a font with a cache, so fonts built without
		/// one report false.
		/// </summary>
		[System.ComponentModel.Category("Settings")][System.ComponentModel.Description("Whether the font is in a font store. It is false if the font is installed on the system.")] public bool IsInStore { get{ return token!=null; } }
		/// <summary>
		/// A disposed font holds the shared sentinel, which is non-null, so it also reports
		/// IsInStore as true; Remove checks IsDisposed first for that reason.
		/// </summary>
		[System.ComponentModel.Category("Settings")][System.ComponentModel.Description("Whether the font has been disposed of if it is a private font. It is false if the font is installed on the system.")] public bool IsDisposed { get{ return token==NameMap.Sentinel.GetShared();} }
		[System.ComponentModel.Category("Settings")][System.ComponentModel.Description("The complete set of names by which this font is known.")] public System.Collections.Specialized.StringCollection Names { get{ return handle.GetAliases(); } }
		[System.ComponentModel.Category("Settings")][System.ComponentModel.Description("The weight of the font (which can be compared against the FontWeight enumeration).")] public int Weight { get{ return handle.Weight(); } }
		[System.ComponentModel.Category("Settings")][System.ComponentModel.Description("Whether the font is in an italic style.")] public bool IsItalic { get{ return handle.IsItalic(); } }
		[System.ComponentModel.Category("Settings")][System.ComponentModel.Description("Whether the font is in a fixed pitch (rather than proportional) style.")] public bool IsFixedPitch { get{ return handle.IsFixedPitch(); } }
		[System.ComponentModel.Category("Settings")][System.ComponentModel.Description("Whether the font is in a script style.")] public bool IsScript { get{ return handle.IsScript(); } }
		[System.ComponentModel.Category("Settings")][System.ComponentModel.Description("Whether the font is in a serif style.")] public bool IsSerif { get{ return handle.IsSerif(); } }
		[System.ComponentModel.Category("Settings")][System.ComponentModel.Description("Whether the font contains symbolic rather than Unicode glyphs.")] public bool IsSymbolic { get{ return handle.IsSymbolic(); } }
		[System.ComponentModel.Category("Settings")][System.ComponentModel.Description("The complete, hopefully unique, human readable name of the font.")] public string FullName { get{ return handle.FullName(); } }
		[System.ComponentModel.Category("Settings")][System.ComponentModel.Description("The name of the family to which the font belongs.")] public string FamilyName { get{ return handle.FamilyName(); } }
		[System.ComponentModel.Category("Settings")][System.ComponentModel.Description("The name the font will be known by on a PostScript printer.")] public string PostScriptName { get{ return handle.PostScriptName(); } }
		[System.ComponentModel.Category("Settings")][System.ComponentModel.Description("The baseline of the font in thousandths of a unit.")] public int Baseline { get{ return handle.Baseline(); } }
		[System.ComponentModel.Category("Settings")][System.ComponentModel.Description("Whether the licensing rights in the font indicate that it may be embedded. TrueType and OpenType fonts contain licensing rights flags. If this property is true it indicates that either the editable embedding or bitmap embedding flags are true.")][System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]public bool IsEmbeddable { get{ return handle.IsEmbeddable(); } }
		/// <summary>
		/// The stored option is split at a separator with unescaping, so a path containing the
		/// separator can still be represented.
		/// </summary>
		[System.ComponentModel.Category("Settings")][System.ComponentModel.Description("The paths to the files that contain the font definition. Most fonts are contained in only one font file, however PostScript fonts can consist of both a PFM and PFB file. If there is no font file this property may be null.")][System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]public string[] FilePaths { get{ return Utilities.SplitUnescape(handle.GetStringOption(LookupKeys2.LookupKey031,0),ManifestStrings.ResolveString(-42070574)); } }
		/// <summary>
		/// Parsed once and cached; later calls return the same array instance.
		/// </summary>
		[System.ComponentModel.Category("Settings")][System.ComponentModel.Description("The character widths in thousandths of a unit for all the characters in the font.")] public int[] CharWidths { get{ if (charWidths==null) { string widths=handle.GetStringOption(LookupKeys2.LookupKey026,0); charWidths=Utilities.ParseCommaIntList(widths); } return charWidths; } }
		/// <summary>
		/// Returns null when the font has no language option, otherwise a list that may be empty.
		/// </summary>
		internal System.Collections.Generic.IList<TextEncoding> GetFaceInfos() { string languages=handle.GetStringOption(LookupKeys2.LookupKey027,0); if (languages==null) { return null; } System.Collections.Generic.List<TextEncoding> result=new System.Collections.Generic.List<TextEncoding>();
			foreach (TextEncoding encoding in ImageGlueHelpers.EnumerateLanguages(languages)) { result.Add(encoding); } return result; }
		/// <summary>
		/// A missing file throws before any parsing. If a direct read yields no fonts, the file is
		/// added to a temporary Document2 and read again; an AddFont result of 0 throws
		/// InvalidDataException.
		/// </summary>
		[System.ComponentModel.Category("Settings")] public static InstalledFont[] LoadFromFile(string path) { if (!System.IO.File.Exists(path)) { throw new System.IO.FileNotFoundException(ManifestStrings.ResolveString(-42385510),path); } InstalledFont[] fonts=ReadFontFile(path);
			if (fonts!=null && fonts.Length!=0) { return fonts; } using (Document2 document=new Document2()) { if (document.AddFont(path)==0) { throw new System.IO.InvalidDataException(ManifestStrings.ResolveString(-42385439)); }
				return ReadFontFile(path); } }
		/// <summary>
		/// The explicit interface members let NameMap read and replace the token. FontLoader's
		/// default constructor leaves entry null, so fonts it caches carry a null token.
		/// </summary>
		[System.ComponentModel.Category("Settings")] public void Release() { handle.Execute(LookupKeys2.LookupKey028,0); } global::FontHandle IHandleProvider<global::FontHandle>.NPtr{ get{ return handle;} } NameMap.Sentinel NameMap.ILinked.AcquireToken() { return token; } void NameMap.ILinked.ReleaseToken(NameMap.Sentinel value) { token=value; } internal struct FontLoader : IDescriptorReader<InstalledFont,global::FontHandle> { public NameMap.LockNode<InstalledFont> cache; public NameMap.LockNode<InstalledFont>.Subscription entry; public bool ownsEntry; public FontLoader(NameMap.LockNode<InstalledFont> cache,bool ownsEntry=false) { entry=null; this.cache=cache; this.ownsEntry=ownsEntry; }
			/// <summary>
			/// Building a loader from a subscription takes the cache from the subscription's owner
			/// and marks the entry as owned.
			/// </summary>
			public FontLoader(NameMap.LockNode<InstalledFont>.Subscription entry) { cache=entry.owner; this.entry=entry; ownsEntry=true; } public InstalledFont Read(global::FontHandle.FontRecord record) { global::FontHandle font=new global::FontHandle(record.Handle);
				// Unset records, or a loader without a cache, give a new uncached wrapper on every
				// call; otherwise the dictionary, created lazily, keeps one InstalledFont per
				// native handle.
				if (!record.IsSet() || cache==null) { return new InstalledFont(font); } InstalledFont result; if (cache.entries==null || !cache.entries.TryGetValue(font,out result)) { if (cache.entries==null) { cache.entries=new System.Collections.Generic.Dictionary<global::FontHandle,InstalledFont>(); }
					// The token is the loader's subscription; Remove later casts it back to a
					// Subscription to find the owning bucket.
					result=new InstalledFont(font) {token=entry}; cache.entries.Add(font,result); } return result; } }
		internal sealed partial class FontHandle : NameMap.LockNode<InstalledFont> { [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]private int refCount; [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]private int workerRefCount; [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]private NativeFontStore nativeSet; [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]private WebAlvetor.IG.Internal.Gecko.GeckoWorker.StringCallback callback; [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]private TempFileCache tempFiles; [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]private bool pinned; [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]private int reserved; [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]internal InstalledFont[] fonts; public FontHandle() { refCount=1; } ~FontHandle() { Release(false); } internal void Release(bool disposing) { System.Collections.Generic.List<global::FontHandle.FontRecord> released=null;
				// IsSatisfied() being true marks the absence of a store, since GetNativeSet
				// creates one in that case. An existing store has its fonts detached and committed
				// and is then reset to default.
				if (!nativeSet.IsSatisfied()) { released=nativeSet.DetachFonts(); nativeSet.Commit(); nativeSet=default(NativeFontStore); }
				callback=null;
				// Temp files are disposed only on an explicit release, not from the finalizer.
				// Zeroing refCount makes IsReleased true, so AddRef and GetNativeSet throw
				// afterwards.
				if (disposing && tempFiles!=null) { tempFiles.Dispose(); tempFiles=null; } System.Threading.Interlocked.Exchange(ref refCount,0); System.GC.SuppressFinalize(this);
				// Detached records are removed from the root while it is locked; if locking walked
				// to a different node, that node becomes the recorded root.
				if (released!=null && released.Count>0) { NameMap.LockNode<InstalledFont> locked=LockToRoot(false);
					try { locked.Detach(id,released); } finally { UnlockUntil(false,locked,true); } if (locked != this) { root=(NameMap.LockRoot<InstalledFont>)locked; } }
				// CompareExchange with 0,0 is an atomic read of the count. ApplyOption creates a
				// store when enabling but only updates an existing one when disabling.
				System.GC.KeepAlive(this); } public bool IsReleased() { return System.Threading.Interlocked.CompareExchange(ref refCount,0,0)<=0; } public bool IsPinnedState() { return pinned; } public void ApplyOption(bool enabled) { if (enabled || !nativeSet.IsSatisfied()) { GetNativeSet().SetIntProperty(NativeFontStore.NativeFontOption.Persistent,0,enabled?1:0); }
				// Without a store there is nothing to query, so the flags are 0.
				System.GC.KeepAlive(this); } public int GetFlags() { if (nativeSet.IsSatisfied()) { return 0; } int first=0,second=0; int flags=global::FontHandle.QueryFlags(nativeSet.CreateArgs(true),ref first,ref second);
				// Pinning adds a reference. Unpinning releases one with deferRelease set, so that
				// when the count reaches zero Release(true) runs only after pinned has been
				// updated. Example: a new handle starts at 1, pinning raises it to 2 and unpinning
				// returns it to 1 with no release.
				System.GC.KeepAlive(this); return flags; } public void SetPinned(bool value) { if (value!=pinned) { bool release=false; if (value) { AddRef(); }
					else { release=ReleaseRef(true,true); } pinned=value; if (release) { Release(true); } } } internal NativeFontStore GetNativeSet() { if (nativeSet.IsSatisfied()) { if (IsReleased()) { throw new System.ObjectDisposedException(ManifestStrings.ResolveString(-42385646)); } nativeSet=NativeFontStore.Create(); } return nativeSet; }
			/// <summary>
			/// The CAS loop increments only while the count is positive; a count of 0 or below
			/// throws ObjectDisposedException. Example: 2 becomes 3, while 0 throws.
			/// </summary>
			internal override TempFileCache GetBounds() { return tempFiles ?? (tempFiles=new TempFileCache()); } internal void AddRef() { int current=refCount; if (current>0) { int expected; do { expected=current; current=System.Threading.Interlocked.CompareExchange(ref refCount,expected+1,expected); } while (current!=expected && current>0); }
				// Reaching 0 releases at once, or returns true when deferred so the caller
				// releases. Going below 0 resets to 0 and returns false, throwing first if
				// throwOnUnderflow is set.
				if (current<=0) { throw new System.ObjectDisposedException(ManifestStrings.ResolveString(-42385646)); } } internal bool ReleaseRef(bool throwOnUnderflow,bool deferRelease) { int count=System.Threading.Interlocked.Decrement(ref refCount);
				// The worker counter is separate from refCount and never triggers Release.
				if (count<=0) { if (count<0) { System.Threading.Interlocked.Exchange(ref refCount,0); if (throwOnUnderflow) { throw new System.InvalidOperationException(ManifestStrings.ResolveString(-42385568)); } return false; } if (deferRelease) { return true; } Release(true); } return false; } internal void AddWorkerRef() { int current=System.Threading.Interlocked.Increment(ref workerRefCount);
				// Once the counter is at or below zero, it is forced to -1073741824, so later adds
				// cannot climb back to zero. Example: -1073741824 + 1 = -1073741823, which is
				// reset to -1073741824.
				if (current<=0) { int expected; do { expected=current; current=System.Threading.Interlocked.CompareExchange(ref workerRefCount,-1073741824,expected); } while (current!=expected); } } internal void ReleaseWorkerRef() { int current=System.Threading.Interlocked.Decrement(ref workerRefCount);
				// Dropping to exactly zero clears the callback, and a negative result is clamped
				// as in AddWorkerRef. GetCallback creates the delegate once and keeps it
				// referenced in the field until cleared.
				if (current==0) { callback=null; return; } if (current<0) { int expected; do { expected=current; current=System.Threading.Interlocked.CompareExchange(ref workerRefCount,-1073741824,expected); } while (current!=expected); } } internal void AddFiles(TempFileCache files) { if (tempFiles==null) { tempFiles=new TempFileCache(); } tempFiles.MergeFrom(files); } internal WebAlvetor.IG.Internal.Gecko.GeckoWorker.StringCallback GetCallback() { return callback ?? (callback=new WebAlvetor.IG.Internal.Gecko.GeckoWorker.StringCallback(OnResolveFont)); }
			/// <summary>
			/// A zero name pointer resolves nothing; a negative length reads the string without a
			/// length. The lookup goes through Find without registering files, and the target is
			/// written only when a font is found.
			/// </summary>
			private void OnResolveFont(nint target,nint name,int length) { string path=name==System.IntPtr.Zero?null:length<0?NativeInterop.ReadUnicodeString(name):NativeInterop.ReadUnicodeString(name,length); InstalledFont font=path==null?null:Find(path,false);
				if (font!=null) { NativeInterop.WriteIntPtrAt(target,font.handle.ToIntPtr()); } }
			private void RegisterFiles(string path,InstalledFont font) { if (tempFiles==null) { tempFiles=new TempFileCache(); } tempFiles.Register(path);
				// Only when FontKind() is 1 are the font's own file paths registered as well. The
				// path already registered above is skipped once, so it is not added twice.
				if (font.handle.FontKind()==1) { foreach (string file in font.FilePaths) { string fullPath=System.IO.Path.GetFullPath(file); if (path==null || fullPath!=path) { tempFiles.Register(fullPath); } else { path=null; } } } } public InstalledFont Find(string path,bool register) { InstalledFont[] all; return FindCore(path,register,false,out all); }
			/// <summary>
			/// The path is normalised with GetFullPath so different spellings of the same file
			/// share one bucket. The whole lookup and load runs with the root node locked.
			/// </summary>
			public InstalledFont Find(string path,bool register,out InstalledFont[] all) { return FindCore(path,register,true,out all); } public InstalledFont FindCore(string path,bool register,bool wantAll,out InstalledFont[] all) { path=System.IO.Path.GetFullPath(path); InstalledFont[] matches; NameMap.LockNode<InstalledFont>.KeyBucket bucket; InstalledFont primary=null; NameMap.LockNode<InstalledFont> node; InstalledFont first=null; NameMap.LockNode<InstalledFont>.Subscription subscription; System.Collections.Generic.List<global::FontHandle.FontRecord> records; int index; global::FontHandle.FontRecord record; bool isNew; global::FontHandle native; NativeFontStore store=GetNativeSet(); bucket=null; all=null; node=LockToRoot(false); bool cached=false;
				try { if (node.groups!=null && node.groups.TryGetValue(path,out bucket)) { bool? owned; bool? resolved;
						// A null answer from ResolveOwner counts as resolved and false forces a
						// reload. When this handle owns the subscription, its fonts are first
						// released into this handle's store.
						if ((resolved=owned=bucket.ResolveOwner(id,out subscription)).GetValueOrDefault(true)) {
							if (owned.GetValueOrDefault(false)) { store.ReleaseFonts(subscription); } primary=subscription.value; matches=subscription.values;
							// With wantAll and no multi-face array, all becomes a one-element
							// array holding primary, or null when primary is null.
							if (!wantAll || matches==null) { all=wantAll && primary!=null?new InstalledFont[] { primary }:null; } else { all=new InstalledFont[matches.Length]; System.Array.Copy(matches,all,matches.Length); }
							InstalledFont candidate;
							// A bucket that is already flagged leaves first null, so the file
							// registration below is skipped. Otherwise first falls back to the
							// first non-null face.
							if (!bucket.flagged) { candidate=primary; if (primary==null) { candidate=matches!=null?System.Array.Find(matches,font => font!=null):null; } } else { candidate=null; }
							first=candidate; cached=true; } }
					if (!cached) { records=new System.Collections.Generic.List<global::FontHandle.FontRecord>(); native=store.LoadFile(path,records); primary=null; first=null; all=null;
						// matches stays null when no records came back, or when the single record
						// is the native handle itself, as with a single-face file whose font is
						// then read from native below.
						if (!native.IsSatisfied() || records.Count>0) { matches=records.Count<=0 || (records.Count==1 && records[0].Handle==native.ToIntPtr())?null:new InstalledFont[records.Count]; isNew=bucket==null; if (isNew) { NameMap.LockNode<InstalledFont>.KeyBucket newBucket=new NameMap.LockNode<InstalledFont>.KeyBucket(); newBucket.key=path; bucket=newBucket; }
							NameMap.LockNode<InstalledFont>.Subscription newSubscription=new NameMap.LockNode<InstalledFont>.Subscription(); newSubscription.group=bucket; newSubscription.owner=node; subscription=newSubscription; InstalledFont.FontLoader loader=new InstalledFont.FontLoader(subscription);
							// Records with a zero handle leave null slots. first is the first
							// non-null face and primary is the one whose handle matches the native
							// font.
							if (matches!=null) { for (index=0;index<matches.Length;index++) { record=records[index]; if (record.Handle!=System.IntPtr.Zero) { matches[index]=loader.Read(record); if (first==null) { first=matches[index]; }
											if (native.ToIntPtr()==record.Handle) { primary=matches[index]; } } } } if (primary==null && !native.IsSatisfied()) { primary=loader.Read(new global::FontHandle.FontRecord(native,true)); first=primary; }
							// A new bucket is added to the node only once at least one font
							// loaded, so a failed load leaves no cached entry for the path.
							if (first!=null) { if (isNew) { if (node.groups==null) { node.groups=new System.Collections.Generic.Dictionary<string,NameMap.LockNode<InstalledFont>.KeyBucket>(); }
									node.groups.Add(bucket.key,bucket); } subscription.value=primary; subscription.values=matches; bucket.TryAdd(id,subscription);
								if (wantAll) {
									if (matches==null) { all=new InstalledFont[] { primary }; }
									else { all=new InstalledFont[matches.Length]; System.Array.Copy(matches,all,matches.Length); } } } } } }
				finally { UnlockUntil(false,node,true); } if (node != this) { root=(NameMap.LockRoot<InstalledFont>)node; } if (register && first!=null) { if (bucket==null || !bucket.flagged) { RegisterFiles(path,first); if (bucket != null) { bucket.flagged=true; } } }
				// Registration above runs after the lock is released and flags the bucket, so a
				// path's files are registered once. Remove validates null, disposed and store
				// membership in that order.
				System.GC.KeepAlive(this); return primary; } public int Remove(InstalledFont font) { if (font==null) { throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42385594)); } if (font.IsDisposed) { throw new System.ObjectDisposedException(ManifestStrings.ResolveString(-42056917)); }
				// Both this node and the font's owner are locked together before any changes are
				// made.
				if (!font.IsInStore) { throw new System.ArgumentException(ManifestStrings.ResolveString(-42385571),ManifestStrings.ResolveString(-42385488)); } NameMap.LockNode<InstalledFont>.Subscription subscription; NameMap.LockNode<InstalledFont> other; int count; NameMap.LockNode<InstalledFont> self,owner; NativeFontStore store=GetNativeSet(); subscription=(NameMap.LockNode<InstalledFont>.Subscription)font.token; self=this; owner=subscription.owner; other=subscription.owner; LockPair(ref self,ref other,true);
				// Disposal is checked again under the lock, because it can change between the
				// first check and acquiring the lock.
				try { if (font.IsDisposed) { throw new System.ObjectDisposedException(ManifestStrings.ResolveString(-42056917)); }
					// The owner is merged into this node before the font's token is read again.
					// Fonts are released only when the bucket accepts the insert; otherwise the
					// count is 0. Transfer returns 0 for the same instance.
					Merge(other,false); subscription=(NameMap.LockNode<InstalledFont>.Subscription)font.token; if (subscription.group.TryInsert(id,subscription).GetValueOrDefault(false)) { count=store.ReleaseFonts(subscription); } else { count=0; } } finally { UnlockUntil(true,self,true); owner.UnlockUntil(true,other,true); } return count; } public int Transfer(InstalledFont.FontHandle other) { if (other==null) { throw new System.ArgumentNullException(ManifestStrings.ResolveString(-42385521)); } if (other.IsReleased()) { throw new System.ObjectDisposedException(ManifestStrings.ResolveString(-42385658)); } if (this == other) { return 0; } int count;
				// When the other handle has no store, no fonts are moved but the handles are still
				// merged, after checking that this one is not released. GetFonts returns the
				// cached empty array directly and copies a non-empty one.
				if (other.nativeSet.IsSatisfied()) { if (IsReleased()) { throw new System.ObjectDisposedException(ManifestStrings.ResolveString(-42385646)); } count=0; } else { count=GetNativeSet().ReleaseFonts(other.nativeSet); } Merge(other,true); return count; } public InstalledFont[] GetFonts() { EnsureFonts(); if (fonts==null || fonts.Length==0) { return fonts ?? (fonts=new InstalledFont[0]); } InstalledFont[] result=new InstalledFont[fonts.Length]; System.Array.Copy(fonts,result,fonts.Length); return result; } }
		/// <summary>
		/// Owns a single FontHandle. Dispose releases it and clears the field, so a second Dispose
		/// does nothing.
		/// </summary>
		internal sealed class FontSession : System.IDisposable { [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]private InstalledFont.FontHandle handle;
			/// <summary>
			/// IsClosed is the only member that handles a cleared handle; the others use it
			/// directly. Remove returns the font it was given rather than the count, and FindAll
			/// returns every face found at the path.
			/// </summary>
			public FontSession() { handle=new InstalledFont.FontHandle(); } public FontSession(InstalledFont.FontSession other) { handle=new InstalledFont.FontHandle(other.handle); } public void Dispose() { if (handle==null) { return; } handle.Release(true); handle=null; } internal bool IsClosed() { if (handle==null) { return true; } return handle.IsReleased(); } public bool IsPinned() { return handle.IsPinnedState(); } public void SetPinned(bool value) { if (!handle.IsReleased()) { handle.SetPinned(value); } } internal int GetFlags() { return handle.GetFlags(); } public InstalledFont Find(string path,bool register) { return handle.Find(path,register); } public InstalledFont Remove(InstalledFont font) { handle.Remove(font); return font; } public InstalledFont[] FindAll(string path,bool register) { InstalledFont[] all; handle.Find(path,register,out all); return all; } public int Merge(InstalledFont.FontSession other) { return handle.Transfer(other.handle); } public InstalledFont[] GetFonts() { return handle.GetFonts(); } internal void SetPinnedState(bool value) { handle.SetPinned(value); } internal NativeFontStore GetNativeSet() { return handle.GetNativeSet(); } internal void AddRef() { handle.AddRef(); } internal bool ReleaseRef(bool throwOnUnderflow,bool deferRelease) { return handle.ReleaseRef(throwOnUnderflow,deferRelease); } internal void AddWorkerRef() { handle.AddWorkerRef(); } internal void ReleaseWorkerRef() { handle.ReleaseWorkerRef(); } internal void AddFiles(TempFileCache files) { handle.AddFiles(files); } internal WebAlvetor.IG.Internal.Gecko.GeckoWorker.StringCallback GetCallback() { return handle.GetCallback(); } internal void TransferFrom(InstalledFont.FontSession other,bool take) { handle.Merge(other.handle,take); } internal void Prepare() { handle.EnsureFonts(); } internal InstalledFont[] GetCachedFonts() { return handle.fonts; } } }
	/// <summary>
	/// A private constructor and a static instance make this the only instance.
	/// </summary>
	internal sealed class DefaultKindProvider : ElementHolder { private DefaultKindProvider() { }
		public static readonly DefaultKindProvider Instance=new DefaultKindProvider();
		/// <summary>
		/// Always reports the Default element kind.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]public override ElementKind2 Holder() { return ElementKind2.Default; } }
