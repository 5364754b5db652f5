using Atom = WebAlvetor.IG.Atoms.Atom;
using Element = WebAlvetor.IG.Elements.Element;
using IGException = WebAlvetor.ImageGlue.Internal.IGException;

internal sealed class DocumentSink<T0, T1> : IDocumentWriter, System.IDisposable where T0 : Codecs.Builder<T0, T1>, new() {
	/// <summary>
	/// ApplyFilter, Finish and ResetWriter forward to AddEntry, PushScope and PopScope, so the
	/// order of those callbacks is the order of operations this stack sees.
	/// </summary>
	private ScopeStack<T0, T1> scopeStack;
	private ParseMode parseMode;
	private string outputDirectory;
	private string outputFileName;
	private string documentTitle;
	/// <summary>
	/// Replaced with a new empty list on every WriteToStream call, and null until the first such
	/// call.
	/// </summary>
	private System.Collections.Generic.List<ushort> codes;
	/// <summary>
	/// Incremented once per AddSection call; as a ushort, the 65536th call wraps it back to 0
	/// unless overflow checking is enabled.
	/// </summary>
	private ushort sectionCount;
	private SizeTracker sizeTracker;


	public DocumentSink()
	{
		scopeStack = new ScopeStack<T0, T1>();
		// Only the constructor assigns parseMode, so GetWriterState always reports Render.
		parseMode = ParseMode.Render;
		sizeTracker = new SizeTracker();
		sectionCount = 0;
	}

	public void Dispose()
	{
		Dispose(true);
		System.GC.SuppressFinalize(this);
	}

	private void Dispose(bool disposing)
	{
		System.GC.KeepAlive(this);
	}

	ParseMode IDocumentWriter.GetWriterState()
	{
		return parseMode;
	}

	void IDocumentWriter.WriteToStream(Document3 document, System.IO.Stream stream)
	{
		// yep returns the source path and fills outputDirectory and outputFileName through out
		// parameters, so each call overwrites the values from any earlier call.
		string sourcePath = IoHelper.yep(document, stream, out outputDirectory, out outputFileName);
		IoHelper.yeo(outputDirectory, true);

		// A title from yen takes priority; only when yen returns false and a source path exists
		// does the path decide, e.g. "C:\in\report.pdf" gives "report". If yen fails and
		// sourcePath is null, documentTitle keeps whatever yen wrote to its out parameter.
		if(!IoHelper.yen(document, out documentTitle) && sourcePath != null)
		{
			documentTitle = System.IO.Path.GetFileNameWithoutExtension(sourcePath);
		}

		// These initial values are always replaced, because yem takes both as out parameters.
		double scaleX = 1.0;
		double scaleY = 1.0;
		IoHelper.yem(document, out scaleX, out scaleY);
		// The X and Y factors go to the tracker separately, through gyw and gyy.
		sizeTracker.gyw(scaleX);
		sizeTracker.gyy(scaleY);
		codes = new System.Collections.Generic.List<ushort>();
	}

	void IDocumentWriter.Commit()
	{
		Complete();
	}

	void IDocumentWriter.AddSection(CounterEvent counterEvent)
	{
		sectionCount++;
	}

	void IDocumentWriter.AddResource(ScanSettings settings)
	{
	}

	bool IDocumentWriter.HasEntry(CurveData curve)
	{
		return false;
	}

	void IDocumentWriter.WriteHeader(NativeInvoker2 invoker)
	{
	}

	void IDocumentWriter.WriteFooter(CachedResource resource)
	{
	}

	void IDocumentWriter.ApplyFilter(ChunkEntry entry)
	{
		// The cast gives the null literal the type Matrix2, so it binds to a constructor parameter
		// of that type.
		scopeStack.AddEntry(new Codecs.CodecItem<T0, T1>(entry, (Matrix2)null));
	}

	void IDocumentWriter.Finish()
	{
		scopeStack.PushScope();
	}

	void IDocumentWriter.ResetWriter()
	{
		scopeStack.PopScope();
	}

	bool IDocumentWriter.TryWriteEntry(Candidate candidate)
	{
		// On a false result the sink disposes the candidate itself, so the caller must not use it
		// afterwards. On true the candidate is left undisposed.
		if(!candidate.aaet())
		{
			candidate.Dispose();

			return false;
		}

		return true;
	}

	void IDocumentWriter.WriteBookmark(GlyphRun run)
	{
	}

	void IDocumentWriter.WriteItem(dje_zS2LHQCNN8UCA2S42WGVU3JDFAB7T2G6NBFV6F59FRHK6JB2_ejd item)
	{
	}

	void IDocumentWriter.WriteLink(Annotation2 annotation)
	{
	}

	void IDocumentWriter.WriteAnnotation(BoundsInfo bounds)
	{
	}

	private void Complete()
	{
	}
}

/// <summary>
/// Holds one of two shapes: an atom, index and text from the first constructor, or a ParseContext
/// whose index is copied at construction. Its fields never change afterwards, so the cached key
/// stays valid.
/// </summary>
internal sealed class ObjectKey {
	private Atom atom;
	private int index;
	private string text;
	private ParseContext source;
	private string key;
	private byte[] keyBytes;


	public ObjectKey(Atom atom, int index, string text)
	{
		this.atom = atom;
		this.index = index;
		this.text = text;
	}

	public ObjectKey(ParseContext source)
	{
		this.source = source;
		// Takes a snapshot of amud; later changes to the context do not affect this key.
		index = this.source.amud;
	}

	public Atom GetAtom()
	{
		return atom;
	}

	public int GetIndex()
	{
		return index;
	}

	public string GetText()
	{
		return text;
	}

	public ParseContext GetSource()
	{
		return source;
	}

	/// <summary>
	/// Without an atom, the answer comes from the source's amuj. This means a key built from a null
	/// atom and no ParseContext throws NullReferenceException here. With an atom, only a NullAtom
	/// counts.
	/// </summary>
	public bool IsDirectReference()
	{
		if(atom == null)
		{
			return TokenReaderBase.IsMissingAtom(source.amuj);
		}

		return atom is NullAtom;
	}

	public string BuildKey()
	{
		// Built on the first call and reused afterwards. With null text the key is the index plus
		// one fixed suffix; otherwise it is the index, a separator entry and the text, so index 7
		// and text "a" give "7", the separator, then "a".
		if(key == null)
		{
			if(text == null)
			{
				key = index.ToString() + StringTable.adwg(1990288288);
			}
			else
			{
				key = index.ToString() + StringTable.adwg(1990468113) + text;
			}
		}

		return key;
	}

	public byte[] GetKeyBytes()
	{
		// Cached like key, so every call returns the same array instance and a caller that changes
		// it changes it for all callers.
		if(keyBytes == null)
		{
			string value = BuildKey();
			keyBytes = new byte[value.Length];

			for(int position = 0; position < value.Length; position++)
			{

				// Each char keeps only its low 8 bits: characters above U+00FF lose their high
				// byte, e.g. U+0100 becomes 0, and the array length always equals the string's
				// char count.
				keyBytes[position] = (byte)value[position];
			}
		}

		return keyBytes;
	}
}

internal sealed partial class ContentElement5 : Element {
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element ParentElement;
	/// <summary>
	/// While WriteTo walks the list from GetChildren, this field is given algj(), and it is reset
	/// to null in a finally block even if writing a child throws.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.ArrayElement<NamedValueElement3> Children;


	public ContentElement5()
	{
		// Every constructor chains here, so algc(true) runs before any validation or copying.
		algc(true);
	}

	public ContentElement5(Atom atom, ParseContext context) : this()
	{
		// this() has already run when validation fails, so the ArgumentException is thrown from a
		// fully initialised object.
		if(!IsValidFor(atom, context))
		{
			throw new System.ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public ContentElement5(ParseContext context) : this()
	{
		if(!IsValidFor(context))
		{
			throw new System.ArgumentException(StringTable.adwg(1990500139));
		}
	}

	public ContentElement5(Element source, InitMode mode = InitMode.Default) : this()
	{
		// Enable repeats the constructor's algc(true), Disable overrides it with false, and
		// Default leaves the true in place. A null source throws on source.algm().
		if(mode == InitMode.Enable)
		{
			algc(true);
		}

		if(mode == InitMode.Disable)
		{
			algc(false);
		}

		__ne206b58d82add01ce440cdd3(source.algm());
	}

	public override bool IsValidFor(Atom atom, ParseContext context)
	{
		// Both conditions must hold: the base check, and algo() being an AtomDictionary.
		return base.IsValidFor(atom, context) && algo() is AtomDictionary;
	}

	public override ElementFlags GetFlagsFor(string name)
	{
		ElementFlags flags = base.GetFlagsFor(name);

		// A non-zero base result wins. Otherwise only the four names that WriteTo emits get
		// Container, and every other name, including null, gets the base's zero.
		if(flags != 0)
		{
			return flags;
		}

		if(name == StringTable.adwg(1990524616) || name == StringTable.adwg(1990499613) || name == StringTable.adwg(1990487697) || name == StringTable.adwg(1990474282))
		{
			flags = ElementFlags.Container;
		}

		return flags;
	}

	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			// When the writer declines this element the method returns at once, but the finally
			// block still runs algk(null) and __nc727bfa483894b81e42e2a03.
			if(!writer.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}

			base.WriteTo(writer);
			// algk receives the writer for the duration of the write, and the outer finally clears
			// it again.
			algk(writer);

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
			string id = GetId();

			// The id goes to the writer only when it is non-null and differs from the one excluded
			// entry; the name has already been passed either way.
			if(id != StringTable.adwg(1990485202) && id != null)
			{
				writer.__nb37deacc37298ade0c624e89(id);
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
			string kind = GetKind();

			// Four entries are excluded for kind, so only other non-null kinds are written.
			if(kind != StringTable.adwg(1990487155) && kind != StringTable.adwg(1990474298) && kind != StringTable.adwg(1990500284) && kind != StringTable.adwg(1990474318) && kind != null)
			{
				writer.__nb37deacc37298ade0c624e89(kind);
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487697));
			Element parent = GetParent();

			// Both the parent and algj() must be non-null for the parent's algn() to be passed on.
			if(parent != null && algj() != null)
			{
				algj().__nf263c38df661fc96378e06d6(parent.algn());
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474282));
			WebAlvetor.IG.Elements.ArrayElement<NamedValueElement3> children = GetChildren();

			if(children != null)
			{
				try
				{
					Children.algk(algj());

					for(int index = 0, count = children.Count; index < count; index++)
					{
						NamedValueElement3 child = children[index];

						// Null entries in the list are skipped without writing anything for them.
						if(child != null)
						{
							child.WriteTo(writer);
						}
					}
				}
				finally
				{
					Children.algk(null);
				}
			}
		}
		catch(System.Exception exception)
		{
			// Any exception from the body is handed to the writer instead of propagating, so
			// WriteTo itself does not throw for failures inside the try block.
			writer.__n5af374e949600c2c55db5594(this, exception);
		}
		finally
		{
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetId()
	{
		// GetId and SetId use the same StringTable key that WriteTo passes first and GetFlagsFor
		// marks as Container.
		return alhb(StringTable.adwg(1990524616));
	}

	public void SetId(string value)
	{
		alhc(StringTable.adwg(1990524616), value);
	}

	public string GetKind()
	{
		return alhb(StringTable.adwg(1990499613));
	}

	public void SetKind(string value)
	{
		alhc(StringTable.adwg(1990499613), value);
	}

	public override void ClearReferences()
	{
		base.ClearReferences();
		// The base class clears its references first, then this class drops its own two.
		ParentElement = null;
		Children = null;
	}
}

/// <summary>
/// Creates a child shutdown node and a render handle in its constructor, and gives both back in
/// Dispose on both the explicit and the finalizer path.
/// </summary>
[System.ComponentModel.Category(("Component"))]
internal sealed class RenderOperation : EffectBase {
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ShutdownNode shutdownNode;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private RenderHandle renderHandle;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Page2 page;
	/// <summary>
	/// Order matters here: the child node is created first, then the page at index anrm is
	/// selected. If that entry is not a Page2, the as-cast yields null and page.nwj throws.
	/// anso.aero() runs before alvp() supplies the handle, and GC.KeepAlive holds page until that
	/// call returns.
	/// </summary>
	[System.ComponentModel.Category(("Settings"))]
	[System.ComponentModel.Description(("RenderOperation constructor."))]
	public RenderOperation(Document3 document)
	{
		shutdownNode = document.ajqi.CreateChild();
		page = document.ajpv[document.anrm] as Page2;
		renderHandle = default(RenderHandle);
		document.anso.aero();
		renderHandle = page.nwj.alvp();
		System.GC.KeepAlive(page);
	}

	[System.ComponentModel.Category(("Settings"))]
	[System.ComponentModel.Description(("RenderOperation destructor."))]
	~RenderOperation()
	{
		// Called with false, so the finalizer path still detaches the node and releases the handle
		// but leaves page set.
		Dispose(false);
	}

	[System.ComponentModel.Category(("Settings"))]
	[System.ComponentModel.Description(("Dispose of the Operation."))]
	protected override void Dispose(bool disposing)
	{
		// Detaching and releasing happen whether or not disposing is true. The handle is then
		// replaced with its default value, and only explicit disposal clears page.
		shutdownNode.Detach();
		renderHandle.__n6029f74b2bef518f5fc5f6ec();
		renderHandle = default(RenderHandle);

		if(disposing)
		{
			page = null;
		}

		base.Dispose(disposing);
	}

	[System.ComponentModel.Category(("Operation"))]
	public void Render(string path)
	{
		// Every render overload follows the same steps: acquire the node, require a resolver, bind
		// a session callback into a Renderer, render, call tjl, and release in finally.
		try
		{
			shutdownNode.Acquire();
			AtomResolver2 resolver = page.nwk;

			if(resolver == null)
			{
				// A page without a resolver fails with an IGException before any session or
				// renderer is created.
				throw IGException.Create(StringTable.adwg(1990455905));
			}

			EffectBase.RenderSession session = new EffectBase.RenderSession(this, resolver);
			Renderer renderer = new Renderer(new ProcCallback(session.__n3156d0972d1d4f98568c3982));
			renderer.aegq(page.nwj, renderHandle, path, page.amuk.ajpk.amek());
			// tjl runs only after aegq returns normally; if rendering throws, it is skipped and
			// only Release runs.
			session.tjl();
			// Keeps page reachable until the render has returned.
			System.GC.KeepAlive(page);
		}
		finally
		{
			shutdownNode.Release();
		}
	}

	[System.ComponentModel.Category(("Operation"))]
	public void Render(string path, System.IO.Stream stream)
	{
		try
		{
			shutdownNode.Acquire();
			AtomResolver2 resolver = page.nwk;

			if(resolver == null)
			{
				throw IGException.Create(StringTable.adwg(1990455905));
			}

			EffectBase.RenderSession session = new EffectBase.RenderSession(this, resolver);
			Renderer renderer = new Renderer(new ProcCallback(session.__n3156d0972d1d4f98568c3982));
			// Same as the path overload, except that the stream is also passed to this aegq
			// overload.
			renderer.aegq(page.nwj, renderHandle, path, stream, page.amuk.ajpk.amek());
			session.tjl();
			System.GC.KeepAlive(page);
		}
		finally
		{
			shutdownNode.Release();
		}
	}

	[System.ComponentModel.Category(("Operation"))]
	public byte[] RenderToBytes(string path)
	{
		try
		{
			shutdownNode.Acquire();
			AtomResolver2 resolver = page.nwk;

			if(resolver == null)
			{
				throw IGException.Create(StringTable.adwg(1990455905));
			}

			EffectBase.RenderSession session = new EffectBase.RenderSession(this, resolver);
			Renderer renderer = new Renderer(new ProcCallback(session.__n3156d0972d1d4f98568c3982));
			// aegr takes no extra argument from page.amuk and returns the data that this method
			// hands back after tjl.
			byte[] data = renderer.aegr(page.nwj, renderHandle, path);
			session.tjl();
			System.GC.KeepAlive(page);

			return data;
		}
		finally
		{
			shutdownNode.Release();
		}
	}

	[System.ComponentModel.Category(("Operation"))]
	public System.Drawing.Bitmap RenderToBitmap()
	{
		try
		{
			shutdownNode.Acquire();
			AtomResolver2 resolver = page.nwk;

			if(resolver == null)
			{
				throw IGException.Create(StringTable.adwg(1990455905));
			}

			EffectBase.RenderSession session = new EffectBase.RenderSession(this, resolver);
			Renderer renderer = new Renderer(new ProcCallback(session.__n3156d0972d1d4f98568c3982));
			// No path is used; the returned Bitmap is disposable, and nothing here keeps or
			// disposes it.
			System.Drawing.Bitmap bitmap = renderer.aegs(page.nwj, renderHandle);
			session.tjl();
			System.GC.KeepAlive(page);

			return bitmap;
		}
		finally
		{
			shutdownNode.Release();
		}
	}
}

internal sealed partial class AttributeElement : Element {
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<int> IntValues;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<string> StringValues;


	/// <summary>
	/// Unlike ContentElement5, this constructor does not call algc, so Default mode leaves the
	/// base's setting unchanged.
	/// </summary>
	public AttributeElement() { }

	public AttributeElement(Atom atom, ParseContext context) : this()
	{
		if(!IsValidFor(atom, context))
		{
			throw new System.ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public AttributeElement(ParseContext context) : this()
	{
		if(!IsValidFor(context))
		{
			throw new System.ArgumentException(StringTable.adwg(1990500139));
		}
	}

	public AttributeElement(Element source, InitMode mode = InitMode.Default) : this()
	{
		if(mode == InitMode.Enable)
		{
			algc(true);
		}

		if(mode == InitMode.Disable)
		{
			algc(false);
		}

		__ne206b58d82add01ce440cdd3(source.algm());
	}

	public override bool IsValidFor(Atom atom, ParseContext context)
	{
		// The same two conditions as ContentElement5: the base check and an AtomDictionary from
		// algo().
		return base.IsValidFor(atom, context) && algo() is AtomDictionary;
	}

	public override ElementFlags GetFlagsFor(string name)
	{
		ElementFlags flags = base.GetFlagsFor(name);

		if(flags != 0)
		{
			return flags;
		}

		if(name != null)
		{
			// The switch narrows candidates by length, then by one character, and only then
			// compares the full string. For example, a 9-char name with 't' at index 5 is compared
			// only against the Named entry; the character tests never decide a result on their
			// own.
			int length = name.Length;

			switch(length)
			{
				case 11:
					if(name[4] == 'T')
					{
						if(name == StringTable.adwg(1990470385))
						{
							flags = ElementFlags.Simple;
						}
					}
					else if(name[4] == 'M')
					{
						if(name == StringTable.adwg(1990469891))
						{
							flags = ElementFlags.Simple;
						}
					}
					break;

				case 12:
					if(name[0] == 'H')
					{
						if(name == StringTable.adwg(1990469917))
						{
							flags = ElementFlags.Simple;
						}
					}
					else if(name[0] == 'C')
					{
						if(name == StringTable.adwg(1990469928))
						{
							flags = ElementFlags.Simple;
						}
					}
					else if(name[0] == 'P')
					{
						if(name == StringTable.adwg(1990469947))
						{
							// This 12-char key is the only one given Text.
							flags = ElementFlags.Text;
						}
					}
					break;

				case 9:
					if(name[5] == 'n')
					{
						if(name == StringTable.adwg(1990469974))
						{
							flags = ElementFlags.Simple;
						}
					}
					else if(name[5] == 't')
					{
						if(name == StringTable.adwg(1990495018))
						{
							flags = ElementFlags.Named;
						}
					}
					else if(name[5] == 'A')
					{
						if(name == StringTable.adwg(1990469990))
						{
							flags = ElementFlags.Optional | ElementFlags.Inherited;
						}
					}
					else if(name[5] == 'C')
					{
						if(name == StringTable.adwg(1990470006))
						{
							flags = ElementFlags.Optional | ElementFlags.Inherited;
						}
					}
					else if(name[5] == 'p')
					{
						if(name == StringTable.adwg(1990470022))
						{
							flags = ElementFlags.Extended;
						}
					}
					break;

				case 8:
					if(name[4] == 'A')
					{
						if(name == StringTable.adwg(1990470080))
						{
							flags = ElementFlags.Optional | ElementFlags.Inherited;
						}
					}
					else if(name[4] == 'C')
					{
						if(name == StringTable.adwg(1990470103))
						{
							flags = ElementFlags.Optional | ElementFlags.Inherited;
						}
					}
					break;

				case 15:
					if(name == StringTable.adwg(1990470038))
					{
						flags = ElementFlags.Optional;
					}
					break;

				case 21:
					if(name == StringTable.adwg(1990470060))
					{
						flags = ElementFlags.Simple;
					}
					break;

				case 6:
					if(name == StringTable.adwg(1990470118))
					{
						flags = ElementFlags.Extended;
					}
					break;

				case 17:
					if(name == StringTable.adwg(1990470123))
					{
						flags = ElementFlags.Extended;
					}
					break;

				case 14:
					if(name == StringTable.adwg(1990469635))
					{
						flags = ElementFlags.Extended;
					}
					break;

				case 7:
					if(name == StringTable.adwg(1990469656))
					{
						flags = ElementFlags.Container;
					}
					break;
			}
		}

		// Null names, unlisted lengths and failed comparisons all return the base's zero.
		return flags;
	}

	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			if(!writer.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}

			base.WriteTo(writer);
			algk(writer);

			// Property names are passed to the writer in this fixed order, which differs from the
			// order of the cases in GetFlagsFor; changing the sequence changes what the writer
			// receives.
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470385));
			GetEnabled();

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990469891));
			GetVisible();

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990469917));
			GetLocked();

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990469974));
			GetSelected();

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990469928));
			GetChecked();

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470038));
			GetHidden();

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470060));
			string mode = GetMode();

			// Mode is written only when it is non-null and none of four excluded entries.
			if(mode != StringTable.adwg(1990498214) && mode != StringTable.adwg(1990498228) && mode != StringTable.adwg(1990498246) && mode != StringTable.adwg(1990498279) && mode != null)
			{
				writer.__nb37deacc37298ade0c624e89(mode);
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990495018));
			string tag = GetTag();

			if(tag != StringTable.adwg(1990469678) && tag != StringTable.adwg(1990469680) && tag != null)
			{
				writer.__nb37deacc37298ade0c624e89(tag);
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470080));
			string kind = GetKind();

			// Kind, label, caption and hint share the same five excluded entries, so each of them
			// is written only when it is non-null and matches none of those five.
			if(kind != StringTable.adwg(1990477599) && kind != StringTable.adwg(1990497239) && kind != StringTable.adwg(1990497274) && kind != StringTable.adwg(1990497268) && kind != StringTable.adwg(1990497253) && kind != null)
			{
				writer.__nb37deacc37298ade0c624e89(kind);
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470103));
			string label = GetLabel();

			if(label != StringTable.adwg(1990477599) && label != StringTable.adwg(1990497239) && label != StringTable.adwg(1990497274) && label != StringTable.adwg(1990497268) && label != StringTable.adwg(1990497253) && label != null)
			{
				writer.__nb37deacc37298ade0c624e89(label);
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990469990));
			string caption = GetCaption();

			if(caption != StringTable.adwg(1990477599) && caption != StringTable.adwg(1990497239) && caption != StringTable.adwg(1990497274) && caption != StringTable.adwg(1990497268) && caption != StringTable.adwg(1990497253) && caption != null)
			{
				writer.__nb37deacc37298ade0c624e89(caption);
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470006));
			string hint = GetHint();

			if(hint != StringTable.adwg(1990477599) && hint != StringTable.adwg(1990497239) && hint != StringTable.adwg(1990497274) && hint != StringTable.adwg(1990497268) && hint != StringTable.adwg(1990497253) && hint != null)
			{
				writer.__nb37deacc37298ade0c624e89(hint);
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990469947));
			string title = GetTitle();

			// Title excludes two entries, and value below excludes three.
			if(title != StringTable.adwg(1990523923) && title != StringTable.adwg(1990469690) && title != null)
			{
				writer.__nb37deacc37298ade0c624e89(title);
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470118));
			string value = GetValue();

			if(value != StringTable.adwg(1990469707) && value != StringTable.adwg(1990469721) && value != StringTable.adwg(1990469747) && value != null)
			{
				writer.__nb37deacc37298ade0c624e89(value);
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470123));
			GetActive();

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990469635));
			System.Collections.Generic.IList<int> intValues = GetIntValues();

			if(intValues != null)
			{
				try
				{
					IntValues.algk(algj());

					for(int index = 0, count = intValues.Count; index < count; index++)
					{
						_ = intValues[index];
					}
				}
				finally
				{
					IntValues.algk(null);
				}
			}

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470022));
			GetCount();

			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990469656));
			System.Collections.Generic.IList<string> stringValues = GetStringValues();

			if(stringValues != null)
			{
				try
				{
					// The field holds algj() only while the list is walked; the finally resets it
					// even if the writer throws.
					StringValues.algk(algj());

					for(int index = 0, count = stringValues.Count; index < count; index++)
					{
						string item = stringValues[index];

						// Null items and items equal to one StringTable entry are skipped; every
						// other item is written in list order.
						if(item != StringTable.adwg(1990469947) && item != null)
						{
							writer.__nb37deacc37298ade0c624e89(item);
						}
					}
				}
				finally
				{
					StringValues.algk(null);
				}
			}
		}
		catch(System.Exception exception)
		{
			writer.__n5af374e949600c2c55db5594(this, exception);
		}
		finally
		{
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	/// <summary>
	/// Each nullable bool property reads through alhj and writes through alhk, with the same key
	/// that WriteTo and GetFlagsFor use for it.
	/// </summary>
	public System.Nullable<bool> GetEnabled()
	{
		return alhj(StringTable.adwg(1990470385));
	}

	public void SetEnabled(System.Nullable<bool> value)
	{
		alhk(StringTable.adwg(1990470385), value);
	}

	public System.Nullable<bool> GetVisible()
	{
		return alhj(StringTable.adwg(1990469891));
	}

	public void SetVisible(System.Nullable<bool> value)
	{
		alhk(StringTable.adwg(1990469891), value);
	}

	public System.Nullable<bool> GetLocked()
	{
		return alhj(StringTable.adwg(1990469917));
	}

	public void SetLocked(System.Nullable<bool> value)
	{
		alhk(StringTable.adwg(1990469917), value);
	}

	public System.Nullable<bool> GetSelected()
	{
		return alhj(StringTable.adwg(1990469974));
	}

	public void SetSelected(System.Nullable<bool> value)
	{
		alhk(StringTable.adwg(1990469974), value);
	}

	public System.Nullable<bool> GetChecked()
	{
		return alhj(StringTable.adwg(1990469928));
	}

	public void SetChecked(System.Nullable<bool> value)
	{
		alhk(StringTable.adwg(1990469928), value);
	}

	public System.Nullable<bool> GetHidden()
	{
		return alhj(StringTable.adwg(1990470038));
	}

	public void SetHidden(System.Nullable<bool> value)
	{
		alhk(StringTable.adwg(1990470038), value);
	}

	/// <summary>
	/// String properties use alhb and alhc with their own key.
	/// </summary>
	public string GetMode()
	{
		return alhb(StringTable.adwg(1990470060));
	}

	public void SetMode(string value)
	{
		alhc(StringTable.adwg(1990470060), value);
	}

	public string GetTag()
	{
		return alhb(StringTable.adwg(1990495018));
	}

	public void SetTag(string value)
	{
		alhc(StringTable.adwg(1990495018), value);
	}

	public string GetKind()
	{
		return alhb(StringTable.adwg(1990470080));
	}

	public void SetKind(string value)
	{
		alhc(StringTable.adwg(1990470080), value);
	}

	public string GetLabel()
	{
		return alhb(StringTable.adwg(1990470103));
	}

	public void SetLabel(string value)
	{
		alhc(StringTable.adwg(1990470103), value);
	}

	public string GetCaption()
	{
		return alhb(StringTable.adwg(1990469990));
	}

	public void SetCaption(string value)
	{
		alhc(StringTable.adwg(1990469990), value);
	}

	public string GetHint()
	{
		return alhb(StringTable.adwg(1990470006));
	}

	public void SetHint(string value)
	{
		alhc(StringTable.adwg(1990470006), value);
	}

	public string GetTitle()
	{
		return alhb(StringTable.adwg(1990469947));
	}

	public void SetTitle(string value)
	{
		alhc(StringTable.adwg(1990469947), value);
	}

	public string GetValue()
	{
		return alhb(StringTable.adwg(1990470118));
	}

	public void SetValue(string value)
	{
		alhc(StringTable.adwg(1990470118), value);
	}

	public System.Nullable<bool> GetActive()
	{
		return alhj(StringTable.adwg(1990470123));
	}

	public void SetActive(System.Nullable<bool> value)
	{
		alhk(StringTable.adwg(1990470123), value);
	}

	/// <summary>
	/// The one int property uses alhd and alhe.
	/// </summary>
	public System.Nullable<int> GetCount()
	{
		return alhd(StringTable.adwg(1990470022));
	}

	public void SetCount(System.Nullable<int> value)
	{
		alhe(StringTable.adwg(1990470022), value);
	}

	public override void ClearReferences()
	{
		base.ClearReferences();
		IntValues = null;
		StringValues = null;
	}
}

/// <summary>
/// Nothing enforces Left &lt;= Right or Top &lt;= Bottom, and the parameterless constructor leaves
/// all four values at 0.
/// </summary>
internal sealed class Bounds3 {
	public double Left;
	public double Top;
	public double Right;
	public double Bottom;


	public Bounds3() { }

	public Bounds3(double left, double top, double right, double bottom)
	{
		Left = left;
		Top = top;
		Right = right;
		Bottom = bottom;
	}

	public bool IsFinite()
	{
		// True only when all four coordinates pass EngineSettings.IsWithinRange; the && chain
		// stops at the first coordinate that fails.
		return EngineSettings.IsWithinRange(this.Left) && EngineSettings.IsWithinRange(this.Top) && EngineSettings.IsWithinRange(this.Right) && EngineSettings.IsWithinRange(this.Bottom);
	}
}
