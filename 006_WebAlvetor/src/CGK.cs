/*
 * Holds export settings for a document, plus element classes that check dictionary-style entries
 * through a visitor. ExportSettings3 stores most settings in an AttributeStateWrapper built from
 * the document's native handle. It keeps the template path and content in plain fields, and it
 * stores a few flags and a nullable level through the document's info calls. Each accessor that
 * reaches the wrapper or document calls GC.KeepAlive on the document, so the document stays
 * reachable until the call returns. A SeparatorHandler, installed as the wrapper's change
 * listener, passes version-change events to a user callback and lets that callback write a page
 * header. The element classes share one pattern: their constructors throw when initialization
 * fails, GetKeyKind classifies keys, and Accept announces each key in order with BeginKey and
 * reports unexpected values through ProcessOperator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

[Category("Component")]
internal sealed partial class ExportSettings3
{
	/// <summary>
	/// The object whose nativeDocument supplied the wrapper's handle. Every GC.KeepAlive below
	/// refers to this same instance.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal readonly Document2 document;

	/// <summary>
	/// The wrapper that most setting accessors forward to. It is not readonly because Reset
	/// replaces it with the default value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal AttributeStateWrapper
		writer;

	/// <summary>
	/// The path to the template file.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	string templatePath=null;

	/// <summary>
	/// The template data.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	ImageExportOptions templateContent=null;

	/// <summary>
	/// Builds the wrapper from nativeDocument. The KeepAlive afterwards keeps the document
	/// reachable until the wrapper has taken the handle.
	/// </summary>
	internal ExportSettings3(Document2 a)
	{document=a;writer=new AttributeStateWrapper(document.nativeDocument);GC.KeepAlive(document);}

	/// <summary>
	/// Unlike Release, this neither calls writer.Reset nor clears the template fields. It only
	/// swaps in the default wrapper value.
	/// </summary>
	internal void Reset()
	{writer=default(AttributeStateWrapper);}

	/// <summary>
	/// Resets the current wrapper in place and drops the template path and content, so TemplatePath
	/// and TemplateContent read null afterwards.
	/// </summary>
	internal void Release()
	{writer.Reset();templatePath=null;templateContent=null;}


	/// <summary>
	/// Whether to reduce size by remapping objects.
	/// </summary>
	[Category("Settings")]
	[Description("Whether to reduce size by remapping objects.")]
	public bool RemapObjects{set{writer.SetVisible(value);GC.KeepAlive(document);}}


	/// <summary>
	/// Whether to linearize the output for fast web viewing.
	/// </summary>
	[Category("Settings")]
	[Description("Whether to linearize the output for fast web viewing.")]
	public bool LinearizeOutput{set{writer.SetLocked(value);GC.KeepAlive(document);}}


	/// <summary>
	/// Whether to use incremental update to preserve the validity of signature fields.
	/// </summary>
	[Category("Settings")]
	[Description("Whether to use incremental update to preserve the validity of signature fields.")]
	public bool UseIncrementalUpdate{get{bool a=writer.GetSelectable();GC.KeepAlive(document);return a;}set{writer.SetSelectable(value);GC.KeepAlive(document);}}


	/// <summary>
	/// Whether to use object stream compression to reduce the size of documents.
	/// </summary>
	[Category("Settings")]
	[Description("Whether to use object stream compression to reduce the size of documents.")]
	public bool CompressObjectStreams{set{writer.SetPrintable(value);GC.KeepAlive(document);}}


	/// <summary>
	/// Whether to update the file version identifier.
	/// </summary>
	[Category("Settings")]
	[Description("Whether to update the file version identifier.")]
	public bool UpdateFileVersion{set{writer.SetEditable(value);GC.KeepAlive(document);}}


	/// <summary>
	/// Whether to assign a constant file version identifier.
	/// </summary>
	[Category("Settings")]
	[Description("Whether to assign a constant file version identifier.")]
	public bool ConstantFileVersion{set{writer.SetHidden(value);GC.KeepAlive(document);}}


	/// <summary>
	/// Whether to assign non-ASCII file identifiers.
	/// </summary>
	[Category("Settings")]
	[Description("Whether to assign non-ASCII file identifiers.")]
	public bool NonAsciiFileIds{set{writer.SetFrozen(value);GC.KeepAlive(document);}}


	/// <summary>
	/// The file extension when the target is specified not with a path or a file name.
	/// </summary>
	[Category("Settings")]
	[Description("The file extension when the target is specified not with a path or a file name.")]
	public string DefaultFileExtension{get{string a=writer.GetLabel();GC.KeepAlive(document);return a;}set{writer.SetLabel(value);GC.KeepAlive(document);}}


	/// <summary>
	/// The path to the template file.
	/// </summary>
	[Category("Settings")]
	[Description("The path to the template file.")]
	public string TemplatePath{get{return templatePath;}set{templatePath=value;}}


	/// <summary>
	/// The template data.
	/// </summary>
	[Category("Settings")]
	[Description("The template data.")]
	public ImageExportOptions TemplateContent{get{return templateContent;}set{templateContent=value;}}


	/// <summary>
	/// The folder in which additional files are saved (images, fonts, etc).
	/// </summary>
	[Category("Settings")]
	[Description("The folder in which additional files are saved (images, fonts, etc).")]
	public string AdditionalFilesFolder{set{writer.SetDescription(value);GC.KeepAlive(document);}}


	/// <summary>
	/// The quality for lossy image compression (0 to 100).
	/// </summary>
	[Category("Settings")]
	[Description("The quality for lossy image compression (0 to 100).")]
	public int LossyImageQuality{get{int a=writer.GetLevel();GC.KeepAlive(document);return a;}set{writer.SetLevel(value);GC.KeepAlive(document);}}


	/// <summary>
	/// Forwards to SetFlagX. There is no matching getter, so this setting can only be written.
	/// </summary>
	public void SetOptimizeEnabled(bool a)
	{writer.SetFlagX(a);GC.KeepAlive(document);}


	/// <summary>
	/// Forwards to SetFlagY. Like SetOptimizeEnabled, it is write-only.
	/// </summary>
	public void SetStrictEnabled(bool a)
	{writer.SetFlagY(a);GC.KeepAlive(document);}

	/// <summary>
	/// How to implement paths, valid values depend on exporter format.
	/// </summary>
	[Category("Settings")]
	[Description("How to implement paths, valid values depend on exporter format.")]
	public GraphicPathMode GraphicPaths
	{
		// Reads the wrapper's fill-style slot. KeepAlive sits between the read and the return, so
		// the document survives the whole native call.
		get
		{
			GraphicPathMode a=writer.GetFillStyle();
			GC.KeepAlive(document);

			return a;
		}
		// No range check is made here. Any GraphicPathMode value, including a number the enum does
		// not define, goes to the wrapper as given.
		set
		{
			writer.SetFillStyle(value);GC.KeepAlive(document);
		}
	}


	/// <summary>
	/// The font substitution type.
	/// </summary>
	[Category("Settings")]
	[Description("The font substitution type.")]
	public OutputFormatKind FontSubstitution
	{
		// Uses the wrapper's stroke-style slot, with the same read, then KeepAlive, then return
		// order as GraphicPaths.
		get
		{
			OutputFormatKind a=writer.GetStrokeStyle();
			GC.KeepAlive(document);

			return a;
		}
		set
		{
			writer.SetStrokeStyle(value);GC.KeepAlive(document);
		}
	}


	/// <summary>
	/// Whether duplicate objects should be detected and factored out.
	/// </summary>
	[Category("Settings")]
	[Description("Whether duplicate objects should be detected and factored out.")]
	public bool DeduplicateObjects{get{return document.ReadBool(0,ManifestStrings.ResolveString(-42399259));}set{document.SetInfo(0,ManifestStrings.ResolveString(-42399259),value);}}


	/// <summary>
	/// Whether to preflight objects in the document.
	/// </summary>
	[Category("Settings")]
	[Description("Whether to preflight objects in the document.")]
	public bool PreflightObjects{get{return document.ReadBool(0,ManifestStrings.ResolveString(-42399244));}set{document.SetInfo(0,ManifestStrings.ResolveString(-42399244),value);}}


	/// <summary>
	/// Whether to compress catalog metadata in the document.
	/// </summary>
	[Category("Settings")]
	[Description("Whether to compress catalog metadata in the document.")]
	public bool CompressCatalog{get{return document.ReadBool(0,ManifestStrings.ResolveString(-42399292));}set{document.SetInfo(0,ManifestStrings.ResolveString(-42399292),value);}}


	/// <summary>
	/// The compression level to apply when performing lossless compression.
	/// </summary>
	[Category("Settings")]
	[Description("The compression level to apply when performing lossless compression.")]
	public int? LosslessCompressionLevel{
		// int.MinValue means "not set": a stored int.MinValue reads back as null. Example: after
		// setting null the getter returns null; after setting 6 it returns 6.
		get{int b=document.GetInfoInt(0,ManifestStrings.ResolveString(-42398161));if(b==int.MinValue) return null;return b;}
		// GetValueOrDefault turns null into int.MinValue, so assigning int.MinValue explicitly
		// cannot be told apart from clearing the level.
		set{var a=value.GetValueOrDefault(int.MinValue);document.SetInfo(0,ManifestStrings.ResolveString(-42398161),a);}}


	/// <summary>
	/// The delegate called to write the page separator for export.
	/// </summary>
	[Category("Settings")]
	[Description("The delegate called to write the page separator for export.")]
	public PageSeparatorCallback2 PageSeparatorCallback
	{
		// Only a SeparatorHandler listener is recognised. If the wrapper holds some other listener
		// or none, the getter returns null.
		get
		{
			var handler=writer.GetListener() as SeparatorHandler;

			if(handler!=null)
				return handler.callback;

			return null;
		}
		set
		{
			// Looks up the existing handler, so repeated assignments reuse it instead of
			// installing a new listener each time.
			var handler=writer.GetListener() as SeparatorHandler;

			// A handler is created and installed only when a non-null callback is assigned.
			// Assigning null when no handler exists installs nothing.
			if(handler==null && value!=null)
				writer.SetListener(handler=new SeparatorHandler());

			// With a handler in place, assigning null clears its callback but leaves the handler
			// installed. OnVersionChanged then calls nothing.
			if(handler!=null)
			{
				handler.callback=value;
			}
		}
	}


	/// <summary>
	/// The delegate called to write the page separator for export.
	/// </summary>
	[Category("Settings")]
	[Description("The delegate called to write the page separator for export.")]
	internal delegate void PageSeparatorCallback2(int p0,SeparatorHandler p1);

	/// <summary>
	/// A listener attached to the wrapper. It keeps the latest change info, exposes that info's
	/// writer object, and forwards version changes to callback as a page index together with
	/// itself.
	/// </summary>
	[Category("Settings")]
	internal sealed class SeparatorHandler:AttributeStateWrapper.IChangeListener
	{
		/// <summary>
		/// Set through the PageSeparatorCallback property. OnVersionChanged reads it once into a
		/// local before invoking it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal PageSeparatorCallback2
			callback;

		/// <summary>
		/// The last ChangeInfo passed to OnChanged. SetPageNumber needs it to be an IMarkupHost.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ChangeInfo
			target;

		/// <summary>
		/// Refreshed by OnChanged and set to null when the change info is not an IMarkupHost, so
		/// Writer does not return an object from an earlier change.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object writerObject;

		public SeparatorHandler()
		{}

		/// <summary>
		/// The writer. It is an XmlWriter for HTML export.
		/// </summary>
		[Category("Settings")]
		[Description("The writer. It is an XmlWriter for HTML export.")]
		public object Writer
		{get{return writerObject;}}

		/// <summary>
		/// This must run before SetPageNumber can succeed, because it sets target. Both target and
		/// writerObject are overwritten on every call.
		/// </summary>
		void AttributeStateWrapper.IChangeListener.OnChanged(ChangeInfo a)
		{target=a;	
			var info=a as IMarkupHost;
			if(info!=null)
				writerObject=info.GetWriterObject();
			else
				writerObject=null;
		}

		/// <summary>
		/// The version number is passed on as the page index through an unchecked cast, so values
		/// above int.MaxValue turn negative; nothing is called if no callback has been set.
		/// </summary>
		void AttributeStateWrapper.IChangeListener.OnVersionChanged(uint a)
		{
			// Copying the field to a local means the callback that passed the null check is the
			// one invoked, even if the property is reassigned in between.
			var cb=callback;
			if(cb!=null)
				cb((int)a,this);
		}

		/// <summary>
		/// Negative numbers are rejected before any host call; any other number goes to
		/// TryWritePageHeader as uint. NotSupportedException is thrown if target is not an
		/// IMarkupHost or the host returns false. Example: SetPageNumber(3) returns normally when
		/// the host accepts it, and throws if OnChanged has not yet run, since target is still
		/// null.
		/// </summary>
		[Category("Settings")]
		public void SetPageNumber(int a)
		{
			if(a<0)
				throw new System.ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42399417),ManifestStrings.ResolveString(-42399406));

			var info=target as IMarkupHost;

			if(info!=null && info.TryWritePageHeader((uint)a))
				return;

			throw new System.NotSupportedException(ManifestStrings.ResolveString(-42399298));
		}
	};


	/// <summary> 
	/// Specify the type of graphic paths.
	/// </summary>
	[Category("Settings")]
	[Description("Specify the type of graphic paths.")]
	internal enum GraphicPathMode
	{
		/// <summary>Use a sensible default type for the exporter.</summary>
		[Category("Settings")]
		[Description("Use a sensible default type for the exporter.")]
		Automatic=0,
		/// <summary>Do not embed graphics in the final output.</summary>
		[Category("Settings")]
		[Description("Do not embed graphics in the final output.")]
		None=1,
		/// <summary>Render graphics using images, valid for MS Word and HTML exporters.</summary>
		[Category("Settings")]
		[Description("Render graphics using images, valid for MS Word and HTML exporters.")]
		Image=2,
		/// <summary>Render graphics via VML, valid for MS Word exporter.</summary>
		[Category("Settings")]
		[Description("Render graphics via VML, valid for MS Word exporter.")]
		Vml=3,
		/// <summary>Render graphics via HTML 5 Canvas, valid for HTML exporter.</summary>
		[Category("Settings")]
		[Description("Render graphics via HTML 5 Canvas, valid for HTML exporter.")]
		Html5Canvas=4,
		/// <summary>Render graphics via HTML 5 Canvas, valid for HTML exporter.</summary>
		[Category("Settings")]
		[Description("Render graphics via HTML 5 Canvas, valid for HTML exporter.")]
		Html5WebGL=5

	};

};



internal sealed partial class ListElement2:WebAlvetor.IG.Elements.Element
{
	/// <summary>
	/// The three protected fields are cleared by ResetElements. During the walk in Accept, items
	/// also receives the visitor.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element
		parentElement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.AtomicArrayElement<System.String> items;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element
		content;

	/// <summary>
	/// The other constructors chain here through this(). It does no initialization, so the element
	/// stays empty until Initialize or AttachDocument runs.
	/// </summary>
	public ListElement2():base()
	{}

	/// <summary>
	/// Throws ArgumentException when Initialize rejects the atom, so an instance built this way
	/// wraps a dictionary atom.
	/// </summary>
	public
		ListElement2(
		WebAlvetor.IG.Atoms.Atom a,
		IndirectObject b):this()
	{
		if(!Initialize(a,b))
			throw	new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
	}

	/// <summary>
	/// Throws ArgumentException when the one-argument Initialize returns false.
	/// </summary>
	public
		ListElement2(
		IndirectObject a):this()
	{
		if(!Initialize(a))
			throw	new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
	}

	/// <summary>
	/// CreateMode.Default keeps the ownership flag set by the default constructor. Only Owned and
	/// Shared change it, and they do so before attaching to the given element's document.
	/// </summary>
	public
		ListElement2(
		WebAlvetor.IG.Elements.Element a,
		CreateMode b=CreateMode.Default):this()
	{
		if(b==CreateMode.Owned) SetOwnsAtom(true);
		if(b==CreateMode.Shared) SetOwnsAtom(false);			

		AttachDocument(a.GetDocument());
	}

	/// <summary>
	/// Succeeds only when the base initialization succeeds and the atom is then a DictAtom. Because
	/// &amp;&amp; short-circuits, the atom type is not checked when the base fails.
	/// </summary>
	public override bool Initialize(WebAlvetor.IG.Atoms.Atom a,IndirectObject b)
	{return
		base.Initialize(a,b) &&
		GetAtom() is DictAtom;
	}

	/// <summary>
	/// Appends one key after the base keys, so base keys stay first in the list.
	/// </summary>
	internal override void CollectKeys(System.Collections.Generic.List<System.String> a)
	{
		base.CollectKeys(a);
		a.AddRange(new[]{ManifestStrings.ResolveString(-42012385)});
	}


	/// <summary>
	/// A non-None base result wins. Otherwise the three keys announced in Accept are Supported, and
	/// every other key stays None.
	/// </summary>
	public override	ElementFlags
		GetKeyKind(
		System.String a)
	{
		ElementFlags b=base.GetKeyKind(a);

		if(b!=ElementFlags.None) return b;

		if(a==ManifestStrings.ResolveString(-42012317) ||
			a==ManifestStrings.ResolveString(-42012385) ||
			a==ManifestStrings.ResolveString(-42012304))
			b=ElementFlags.Supported;

		return b;
	}

	/// <summary>
	/// If the visitor declines the element, the method returns early, but the finally block still
	/// clears the visitor and calls EndElement. So EndElement runs for declined elements too. Any
	/// exception goes to ReportError instead of propagating.
	/// </summary>
	public override void
		Accept(
		ContentVisitor a)
	{try{
		if(!(a).BeginElement(this)) return;

		base.Accept(a);
		// Stores the visitor so code reached through GetVisitor can use it. The outer finally
		// clears it again.
		SetVisitor(a);

		(a).BeginKey(ManifestStrings.ResolveString(-42012317));
		WebAlvetor.IG.Elements.Element c=ParentElement();
		if(c!=null)
			c.Accept(a);

		(a).BeginKey(ManifestStrings.ResolveString(-42012385));
		System.Collections.Generic.IList<System.String> d=Items();
		if(d!=null)
		{int count;int i;

			// items gets the visitor only while the entries are read. The inner finally detaches
			// it even if reading an entry throws.
			count=d.Count;try{
				items.SetVisitor(GetVisitor());
				for(i=0;i<count;i++)
				{System.String v=d[i];}
			}finally{items.SetVisitor(null);}
		}

		(a).BeginKey(ManifestStrings.ResolveString(-42012304));
		WebAlvetor.IG.Elements.Element e=Content();
		if(e!=null)
			e.Accept(a);

		return;
}catch(System.Exception ex){(a).ReportError(this,ex);return;}finally{
SetVisitor(null);(a).EndElement(this);}}

	/// <summary>
	/// Drops the three cached child references after the base reset has run.
	/// </summary>
	public override void ResetElements()
	{
		base.ResetElements();
		parentElement=null;			
		items=null;			
		content=null;			
	}
};





internal sealed partial class ResourceElement2:WebAlvetor.IG.Elements.Element
{
	/// <summary>
	/// The cached child fields, which ResetElements clears.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RectangleElement
		resourceRef;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected SimpleElement2
		filterRef;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ContainerElement2
		containerRef;

	public ResourceElement2():base()
	{}

	/// <summary>
	/// Same rule as ListElement2: a failed Initialize throws ArgumentException.
	/// </summary>
	public
		ResourceElement2(
		WebAlvetor.IG.Atoms.Atom a,
		IndirectObject b):this()
	{
		if(!Initialize(a,b))
			throw	new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
	}

	public
		ResourceElement2(
		IndirectObject a):this()
	{
		if(!Initialize(a))
			throw	new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
	}

	public
		ResourceElement2(
		WebAlvetor.IG.Elements.Element a,
		CreateMode b=CreateMode.Default):this()
	{
		if(b==CreateMode.Owned) SetOwnsAtom(true);
		if(b==CreateMode.Shared) SetOwnsAtom(false);			

		AttachDocument(a.GetDocument());
	}

	/// <summary>
	/// After base initialization, the atom must be a DictAtom, as in ListElement2.
	/// </summary>
	public override bool Initialize(WebAlvetor.IG.Atoms.Atom a,IndirectObject b)
	{return
		base.Initialize(a,b) &&
		GetAtom() is DictAtom;
	}

	internal override void CollectKeys(System.Collections.Generic.List<System.String> a)
	{
		base.CollectKeys(a);
		a.AddRange(new[]{ManifestStrings.ResolveString(-42045524)});
	}


	/// <summary>
	/// Four keys are Supported and one is Deferred. The Deferred key is the one announced just
	/// before the Container child is visited in Accept.
	/// </summary>
	public override	ElementFlags
		GetKeyKind(
		System.String a)
	{
		ElementFlags b=base.GetKeyKind(a);

		if(b!=ElementFlags.None) return b;

		if(a==ManifestStrings.ResolveString(-42045466) ||
			a==ManifestStrings.ResolveString(-42045524) ||
			a==ManifestStrings.ResolveString(-42008641) ||
			a==ManifestStrings.ResolveString(-42023296))
			b=ElementFlags.Supported;
		else if(a==ManifestStrings.ResolveString(-42022370))
			b=ElementFlags.Deferred;

		return b;
	}

	private static class DescriptorHolder
	{
		public static WebAlvetor.IG.Elements.Element.ElementFactory
			Descriptor;
	}

	/// <summary>
	/// Keys are announced in a fixed order. Any exception is passed to ReportError, and EndElement
	/// always runs from the finally block.
	/// </summary>
	public override void
		Accept(
		ContentVisitor a)
	{try{
		if(!(a).BeginElement(this)) return;

		base.Accept(a);
		SetVisitor(a);

		(a).BeginKey(ManifestStrings.ResolveString(-42045466));
		// Reports the name when it is present and differs from one accepted value. A null name
		// passes silently.
		System.String
			b=Name();if(b!=ManifestStrings.ResolveString(-42022205) && b!=(null))
			{(a).ProcessOperator(b);};

		(a).BeginKey(ManifestStrings.ResolveString(-42045524));
		RectangleElement c=Resource();
		// Exactly one of two things happens: a missing resource is signalled with BeginBlock, or a
		// present one is visited recursively.
		if(c==null) (a).BeginBlock();
		if(c!=null)
			c.Accept(a);

		(a).BeginKey(ManifestStrings.ResolveString(-42008641));
		Filter();

		(a).BeginKey(ManifestStrings.ResolveString(-42023296));
		// An optional child; a null filter object is skipped without any report.
		SimpleElement2 d=FilterObject();
		if(d!=null)
			d.Accept(a);

		(a).BeginKey(ManifestStrings.ResolveString(-42022370));
		// An optional child; a null container is skipped without any report.
		ContainerElement2 e=Container();
		if(e!=null)
			e.Accept(a);

		return;
}catch(System.Exception ex){(a).ReportError(this,ex);return;}finally{
SetVisitor(null);(a).EndElement(this);}}

	/// <summary>
	/// Uses the same key as the first key announced in Accept, so SetName changes the value Accept
	/// checks.
	/// </summary>
	public System.String Name()
	{return GetStringValue(ManifestStrings.ResolveString(-42045466));}

	public void SetName(System.String a)
	{SetStringValue(ManifestStrings.ResolveString(-42045466),a);}

	/// <summary>
	/// Uses the name-valued accessors, not the string-valued ones that Name uses.
	/// </summary>
	public System.String Filter()
	{return GetNameValue(ManifestStrings.ResolveString(-42008641));}

	public void SetFilter(System.String a)
	{SetNameValue(ManifestStrings.ResolveString(-42008641),a);}

	/// <summary>
	/// Clears the three cached child references after the base reset.
	/// </summary>
	public override void ResetElements()
	{
		base.ResetElements();
		resourceRef=null;			
		filterRef=null;			
		containerRef=null;			
	}
};





/// <summary>
/// Derives from ElementNode4 and overrides neither Initialize nor CollectKeys, so atom checks and
/// key lists come from that base.
/// </summary>
internal sealed class PredictorParametersElement:ElementNode4
{
	public PredictorParametersElement():base()
	{}

	public
		PredictorParametersElement(
		WebAlvetor.IG.Atoms.Atom a,
		IndirectObject b):this()
	{
		if(!Initialize(a,b))
			throw	new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
	}

	public
		PredictorParametersElement(
		IndirectObject a):this()
	{
		if(!Initialize(a))
			throw	new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
	}

	public
		PredictorParametersElement(
		WebAlvetor.IG.Elements.Element a,
		CreateMode b=CreateMode.Default):this()
	{
		if(b==CreateMode.Owned) SetOwnsAtom(true);
		if(b==CreateMode.Shared) SetOwnsAtom(false);			

		AttachDocument(a.GetDocument());
	}

	/// <summary>
	/// Classification depends on the current values, and a missing value counts as 0. The colors
	/// key is Supported up to 4 and Extended above. The bits key is Supported below 16 and Wide at
	/// 16 or more. Example: Colors() = 3 gives Supported, Colors() = 6 gives Extended,
	/// BitsPerComponent() = 16 gives Wide.
	/// </summary>
	public override	ElementFlags
		GetKeyKind(
		System.String a)
	{
		ElementFlags b=base.GetKeyKind(a);

		if(b!=ElementFlags.None) return b;

		if(a==ManifestStrings.ResolveString(-42024860))
			b=ElementFlags.Supported;
		else if(a==ManifestStrings.ResolveString(-42072760))
			b=(Colors().GetValueOrDefault()<=4)?ElementFlags.Supported:ElementFlags.Extended;
		else if(a==ManifestStrings.ResolveString(-42065582))
			b=(BitsPerComponent().GetValueOrDefault()<16)?ElementFlags.Supported:ElementFlags.Wide;
		else if(a==ManifestStrings.ResolveString(-42072300) ||
			a==ManifestStrings.ResolveString(-42018532))
			b=ElementFlags.Supported;

		return b;
	}

	/// <summary>
	/// Checks five integer entries in turn. Each value outside its accepted set is passed to
	/// ProcessOperator as text, and missing values are mostly left unreported.
	/// </summary>
	public override void
		Accept(
		ContentVisitor a)
	{try{
		if(!(a).BeginElement(this)) return;

		base.Accept(a);
		SetVisitor(a);

		(a).BeginKey(ManifestStrings.ResolveString(-42024860));
		// Only predictors 1, 2 and 10 to 15 pass. Any other present value is reported, and a
		// missing predictor is not checked. Example: 5 is reported, 12 is not.
		System.Nullable<System.Int32>
			d=Predictor();if( d!=(null))
			switch(d.Value)
			{
				case 1 :
				case 2 :
				case 10 :
				case 11 :
				case 12 :
				case 13 :
				case 14 :
				case 15 :
					break;
				default :
				{(a).ProcessOperator(d.ToString());}break;
			};

		(a).BeginKey(ManifestStrings.ResolveString(-42072760));
		// A nullable comparison is false when the value is null, so only a present value below 1
		// is reported. Example: 0 is reported; 1 and null are not.
		System.Nullable<System.Int32>
			b=Colors();if(b<1)
			{(a).ProcessOperator(b.ToString());};

		(a).BeginKey(ManifestStrings.ResolveString(-42065582));
		// The listed depths pass only when the predictor is above 1. With predictor 1 or no
		// predictor (read as 0), even these are reported, and any other present depth is always
		// reported. Example: predictor 2 with 8 bits passes; no predictor with 8 bits is reported.
		System.Nullable<System.Int32>
			c=BitsPerComponent();if( c!=(null))
			switch(c.Value)
			{
				case 1 :
				case 2 :
				case 4 :
				case 8 :
				case 16 :
				if(d.GetValueOrDefault()<=1)
					{(a).ProcessOperator(c.ToString());}
				break;
				default :
				{(a).ProcessOperator(c.ToString());}break;
			};

		(a).BeginKey(ManifestStrings.ResolveString(-42072300));
		// Only a present negative column count is reported; zero and null pass.
		System.Nullable<System.Int32>
			f=Columns();if(f<0)
			{(a).ProcessOperator(f.ToString());};

		(a).BeginKey(ManifestStrings.ResolveString(-42018532));
		// A present row count outside 0 to 1 is reported, such as -1 or 2. Null fails both
		// comparisons and passes.
		System.Nullable<System.Int32>
			e=Rows();if( (e<0) || (e>1))
			{(a).ProcessOperator(e.ToString());};

		return;
}catch(System.Exception ex){(a).ReportError(this,ex);return;}finally{
SetVisitor(null);(a).EndElement(this);}}

	/// <summary>
	/// Each getter and setter pair uses the key that Accept and GetKeyKind check, so setting a
	/// value changes how the element is classified and reported.
	/// </summary>
	public System.Nullable<System.Int32> Predictor()
	{return GetIntValue(ManifestStrings.ResolveString(-42024860));}

	public void SetPredictor(System.Nullable<System.Int32> a)
	{SetIntValue(ManifestStrings.ResolveString(-42024860),a);}

	public System.Nullable<System.Int32> Colors()
	{return GetIntValue(ManifestStrings.ResolveString(-42072760));}

	public void SetColors(System.Nullable<System.Int32> a)
	{SetIntValue(ManifestStrings.ResolveString(-42072760),a);}

	public System.Nullable<System.Int32> BitsPerComponent()
	{return GetIntValue(ManifestStrings.ResolveString(-42065582));}

	public void SetBitsPerComponent(System.Nullable<System.Int32> a)
	{SetIntValue(ManifestStrings.ResolveString(-42065582),a);}

	public System.Nullable<System.Int32> Columns()
	{return GetIntValue(ManifestStrings.ResolveString(-42072300));}

	public void SetColumns(System.Nullable<System.Int32> a)
	{SetIntValue(ManifestStrings.ResolveString(-42072300),a);}

	public System.Nullable<System.Int32> Rows()
	{return GetIntValue(ManifestStrings.ResolveString(-42018532));}

	public void SetRows(System.Nullable<System.Int32> a)
	{SetIntValue(ManifestStrings.ResolveString(-42018532),a);}

	/// <summary>
	/// There are no cached child fields here, so only the base reset runs.
	/// </summary>
	public override void ResetElements()
	{
		base.ResetElements();
	}
};





internal sealed partial class NamedElement3:WebAlvetor.IG.Elements.Element
{
	/// <summary>
	/// Cleared by ResetElements.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element
		innerElement;

	/// <summary>
	/// Unlike the other elements, the default constructor marks the atom as owned. Every
	/// constructor chains here, so only CreateMode.Shared turns ownership off.
	/// </summary>
	public	NamedElement3():base()
	{SetOwnsAtom(true);}

	public
		NamedElement3(
		WebAlvetor.IG.Atoms.Atom a,
		IndirectObject b):this()
	{
		if(!Initialize(a,b))
			throw	new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
	}

	public
		NamedElement3(
		IndirectObject a):this()
	{
		if(!Initialize(a))
			throw	new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
	}

	public
		NamedElement3(
		WebAlvetor.IG.Elements.Element a,
		CreateMode b=CreateMode.Default):this()
	{
		if(b==CreateMode.Owned) SetOwnsAtom(true);
		if(b==CreateMode.Shared) SetOwnsAtom(false);			

		AttachDocument(a.GetDocument());
	}

	/// <summary>
	/// Initializes from a new StreamObject built on the given object's ObjectSoup, not from the
	/// object itself.
	/// </summary>
	protected override	void
		AttachDocument(
		IndirectObject a)
	{
		Initialize(new StreamObject(a.ObjectSoup));
	}

	/// <summary>
	/// Checks the owning document's type, not the atom's type: it must be a StreamObject.
	/// </summary>
	public override bool Initialize(WebAlvetor.IG.Atoms.Atom a,IndirectObject b)
	{return
		base.Initialize(a,b) &&
		GetOwningDocument() is StreamObject;
	}

	internal override void CollectKeys(System.Collections.Generic.List<System.String> a)
	{
		base.CollectKeys(a);
		a.AddRange(new[]{ManifestStrings.ResolveString(-42055027)});
	}


	/// <summary>
	/// Precedence runs in order: the base result, then the inner element's result, then the
	/// single-letter keys B, C, E and R, then three named keys. Anything else stays None.
	/// </summary>
	public override	ElementFlags
		GetKeyKind(
		System.String a)
	{
		ElementFlags b=base.GetKeyKind(a);

		if(b!=ElementFlags.None) return b;

		TypedArrayElement c=InnerElement();
		if(c!=null) {
			b=c.GetKeyKind(a);

			if(b!=ElementFlags.None) return b;
		}

		switch(a)
		{
			case "B" :
			case "C" :
			case "E" :
			case "R" :
				b=ElementFlags.Supported;
				break;
			default :
				if(a==ManifestStrings.ResolveString(-42045466) ||
					a==ManifestStrings.ResolveString(-42011760) ||
					a==ManifestStrings.ResolveString(-42018666))
					b=ElementFlags.Supported;
				break;
		}

		return b;
	}

	/// <summary>
	/// Visits the inner element first, or calls BeginBlock if it is missing. Major, Minor and
	/// Subtype are then read while their keys are announced.
	/// </summary>
	public override void
		Accept(
		ContentVisitor a)
	{try{
		if(!(a).BeginElement(this)) return;

		base.Accept(a);
		SetVisitor(a);

		TypedArrayElement
			c=InnerElement();if(c!=null)
			c.Accept(a);
		if(c==null) (a).BeginBlock();

		(a).BeginKey(ManifestStrings.ResolveString(-42045466));
		// A null name, or one equal to a single accepted value, passes. Any other name is
		// reported.
		System.String
			b=Name();if(b!=ManifestStrings.ResolveString(-42070382) && b!=(null))
			{(a).ProcessOperator(b);};

		(a).BeginKey(ManifestStrings.ResolveString(-42055027));
		// A missing size triggers BeginBlock. A present size is not range-checked.
		if(!Size().HasValue) (a).BeginBlock();

		(a).BeginKey(ManifestStrings.ResolveString(-42070798));
		Major();

		(a).BeginKey(ManifestStrings.ResolveString(-42055011));
		Minor();

		(a).BeginKey(ManifestStrings.ResolveString(-42055399));
		// The identifier passes when null or equal to one of three accepted values. Any other
		// value is reported.
		System.String
			d=Identifier();if(d!=ManifestStrings.ResolveString(-42029231) && d!=ManifestStrings.ResolveString(-42029137) && d!=ManifestStrings.ResolveString(-42029128) && d!=(null))
			{(a).ProcessOperator(d);};

		(a).BeginKey(ManifestStrings.ResolveString(-42011760));
		Subtype();

		(a).BeginKey(ManifestStrings.ResolveString(-42018666));
		// The linked element is not visited. Only its reference is passed to ProcessResource, and
		// only while a visitor is set.
		WebAlvetor.IG.Elements.Element
			e=LinkedElement();if(e!=null && GetVisitor()!=null)
			GetVisitor().ProcessResource(e.GetReference());

		return;
}catch(System.Exception ex){(a).ReportError(this,ex);return;}finally{
SetVisitor(null);(a).EndElement(this);}}

	/// <summary>
	/// Comes from GetBindingElement, so GetKeyKind and Accept both act on the element the base
	/// binds.
	/// </summary>
	public TypedArrayElement InnerElement()
	{return GetBindingElement();}

	public System.String Name()
	{return GetStringValue(ManifestStrings.ResolveString(-42045466));}

	public void SetName(System.String a)
	{SetStringValue(ManifestStrings.ResolveString(-42045466),a);}

	/// <summary>
	/// Stored as a double, unlike the integer Major and Minor values.
	/// </summary>
	public System.Nullable<System.Double> Size()
	{return GetDoubleValue(ManifestStrings.ResolveString(-42055027));}

	public void SetSize(System.Nullable<System.Double> a)
	{SetDoubleValue(ManifestStrings.ResolveString(-42055027),a);}

	public System.Nullable<System.Int32> Major()
	{return GetIntValue(ManifestStrings.ResolveString(-42070798));}

	public void SetMajor(System.Nullable<System.Int32> a)
	{SetIntValue(ManifestStrings.ResolveString(-42070798),a);}

	public System.Nullable<System.Int32> Minor()
	{return GetIntValue(ManifestStrings.ResolveString(-42055011));}

	public void SetMinor(System.Nullable<System.Int32> a)
	{SetIntValue(ManifestStrings.ResolveString(-42055011),a);}

	public System.String Identifier()
	{return GetStringValue(ManifestStrings.ResolveString(-42055399));}

	public void SetIdentifier(System.String a)
	{SetStringValue(ManifestStrings.ResolveString(-42055399),a);}

	public System.String Subtype()
	{return GetStringValue(ManifestStrings.ResolveString(-42011760));}

	public void SetSubtype(System.String a)
	{SetStringValue(ManifestStrings.ResolveString(-42011760),a);}

	/// <summary>
	/// Clears innerElement after the base reset.
	/// </summary>
	public override void ResetElements()
	{
		base.ResetElements();
		innerElement=null;			
	}
};
