/*
 * Document2 wraps a native document handle and exposes its drawing state, page navigation, content
 * insertion, loading, saving and metadata as managed members. Initialize binds each managed
 * wrapper (color, rectangles, position, text style, transform, encryption, object collection) to a
 * part of that handle. Because of this, every setter that swaps a wrapper first gives the outgoing
 * wrapper its own copy of the native part and then pushes the new part into the handle. Insertion
 * methods check DrawRectangle and DefaultTransformation, then call the handle directly or send
 * HTML and URL input through RenderWebContent to one of three engines. Reset and Dispose tear down
 * shared state (registered disposables, font sessions, temp file, callbacks) in a fixed order, and
 * Reset ends by reapplying the defaults Initialize set. GC.KeepAlive follows most native calls so
 * the finalizer cannot run before the call returns.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[Category("Component")]
internal partial class Document2 : IDisposable
{
	/// <summary>
	/// Set once by Dispose(bool); after that Dispose skips all teardown and Reset returns without
	/// doing anything.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool isDisposed;
	/// <summary>
	/// Every native call goes through this handle. When IsSatisfied() returns true the handle is
	/// treated as unusable: Initialize and PrivateFontStore throw, and Dispose skips Commit.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal NativeHandle5 nativeDocument;
	/// <summary>
	/// Delegate given to the native side through SetOptions. Holding it in a field keeps it
	/// reachable from managed code while native code may call it. UpdateCallbacks creates or drops
	/// it to match messageHandler.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal NativeHandle5.NotifyCallback messageCallbackHandle;
	/// <summary>
	/// Delegate given to the native side through SetMode. UpdateCallbacks creates or drops it to
	/// match fontHandler, the same way as for the message callback.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal NativeHandle5.OpenCallback fontCallbackHandle;
	/// <summary>
	/// Wraps the native color part returned by GetBounds. AddLine and AddMask refuse to run while
	/// it is null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal PdfColor drawColor;
	/// <summary>
	/// Page box wrapper over the native part from GetBorder. UpdateUnits reapplies units and origin
	/// to it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal XRect2 pageSize;
	/// <summary>
	/// Crop box wrapper. It is the only rectangle built with this document as its third argument,
	/// and Dispose disposes it directly.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal XRect2 visibleSize;
	/// <summary>
	/// Target rectangle for placed content. Almost every Add method throws ArgumentNullException
	/// while it is null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal XRect2 drawRectangle;
	/// <summary>
	/// Current drawing point. Its setter passes the draw rectangle along to the native side.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal PointD2 drawPosition;
	/// <summary>
	/// Text style wrapper. Its nativeStyle backs CurrentFontId, the obsolete positioning setters
	/// and the default LayoutText metrics.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal TextStyle3 textStyle;
	/// <summary>
	/// Base transform for placed content. PlaceXObject and BuildLineEnding clone it and append to
	/// the clone, so the field itself is never changed by them.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal AffineTransform defaultTransformation;
	/// <summary>
	/// ReloadFromSaved reads the passwords from this object before reading the saved copy and
	/// writes them back afterwards.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal DocumentEncryption encryption;
	/// <summary>
	/// Exposed through IndirectObjectStore. PlaceXObject compares its nativeDocument with an
	/// object's store to decide whether the object must be added first.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ObjectCollection indirectObjects;
	/// <summary>
	/// Holds the engine choice and the HTML defaults. Dispose sets it to null, so HTML members fail
	/// after disposal.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal HtmlConverterSettings htmlOptions;
	/// <summary>
	/// Supplies the default extension, templates, writer and the optimize and strict flags that
	/// PrepareForSave toggles.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ExportSettings3 saveOptions;
	/// <summary>
	/// SaveRendered calls SaveToBytes on it once per page.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ColorModels pdfOptions;
	/// <summary>
	/// ApplyDefaults turns RunCalculations on, and Reset clears its caches.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal FormDocument formSettings;
	/// <summary>
	/// Returned by GetRedrawer. Page changes sync its scope when it is enabled, and PrepareForSave
	/// flushes and resets it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal WriteContext redrawer;
	/// <summary>
	/// The last provider pushed to the native side. SetFormatProvider compares against it to skip
	/// repeated native calls.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal IFormatProvider formatProvider;
	/// <summary>
	/// User handler invoked by OnMessage. Reset clears it, and the native callback exists only
	/// while it is set.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal HtmlRenderingHandler messageHandler;
	/// <summary>
	/// User handler invoked by OnFontRequest. Reset clears it as well.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal FontCallback fontHandler;
	/// <summary>
	/// Created with false in Initialize; cleared by Reset and by Dispose(true).
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal IntList resourceTable;
	/// <summary>
	/// Path of a temp file owned by the document. SetTempFile deletes the previous path whenever it
	/// is replaced.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string tempFileName;
	/// <summary>
	/// Created on first use by EnsureTempFiles. Reset clears its entries and Dispose disposes it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TempFileCache tempFileCache;
	/// <summary>
	/// Filled by RegisterDisposable; Reset and Dispose dispose the entries in reverse order of
	/// registration.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<IDisposable> disposables;
	/// <summary>
	/// Pending image tasks. Dispose waits for them with Complete, while Reset stops them with
	/// Cancel, both with the default timeout.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal TaskGroup imageCache;
	/// <summary>
	/// Created lazily by the default engine branch of RenderWebContent and reused for later calls.
	/// NextObject and HasResource consult it before the native chain.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal PageRenderer webRenderer;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal List<string> pendingFiles;
	/// <summary>
	/// Font store currently attached to the native handle, or null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private InstalledFont.FontSession fontSession;
	/// <summary>
	/// Sessions replaced through PrivateFontStore, each listed at most once. Reset and Dispose
	/// release every entry that is not the current session.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<InstalledFont.FontSession> previousFontSessions;

	#region Construction

	/// <summary>
	/// Doc constructor.
	/// </summary>
	[Category("Settings")]
	[Description("Document constructor.")]
	public Document2()
	{
		// Creates a fresh native handle and builds the managed state around it without connection
		// options.
		nativeDocument = NativeHandle5.Create();
		Initialize(null);
	}
	
	/// <summary>
	/// Wraps an existing handle without running Initialize, so every wrapper field stays null here.
	/// </summary>
	internal Document2(NativeHandle5 a) { nativeDocument = a; }
		
	/// <summary>
	/// Binds the managed wrappers to the native handle and sets defaults. It must run once per
	/// handle before the other members are used.
	/// </summary>
	internal void Initialize(ConnectionOptions connectionOptions)
	{
		// Housekeeping that runs before anything else: removes stale temp files and trims the
		// exception log.
		TempFile.CleanupOldFiles();
		WebAlvetor.ImageGlue.Internal.IGException.ExceptionFactory.TrimLog();
		// Refuses to build state over an unusable handle.
		if (nativeDocument.IsSatisfied())
			throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42060020));
		// Starts with no native callbacks; UpdateCallbacks attaches them later when handlers are
		// set.
		messageCallbackHandle = null;
		fontCallbackHandle = null;
		// Each wrapper takes the native part it edits, so changing a wrapper changes the document
		// directly.
		drawColor = new PdfColor(nativeDocument.GetBounds());
		pageSize = new XRect2(nativeDocument.GetBorder(),null,null);
		visibleSize = new XRect2(nativeDocument.GetCropBox(),null,this);
		drawRectangle = new XRect2(nativeDocument.GetPadding(),null,null);
		drawPosition = new PointD2(nativeDocument.GetMargin(),null,null);
		textStyle = new TextStyle3(nativeDocument.GetFormat(),this);
		defaultTransformation = new AffineTransform(nativeDocument.GetFont(),null);
		encryption = new DocumentEncryption(nativeDocument.GetSnapshot(),this);
		indirectObjects = new ObjectCollection(nativeDocument.GetInfo(),this);
		// The connection options reach only the HTML settings; they are null when called from the
		// public constructor.
		htmlOptions = new HtmlConverterSettings(this,connectionOptions);
		saveOptions = new ExportSettings3(this);
		pdfOptions = new ColorModels(this);
		formSettings = new FormDocument(this);
		redrawer = new WriteContext(this);
		resourceTable = new IntList(false);
		imageCache = new TaskGroup(this);
		// Must follow the wrapper construction, because it pushes the current units and origin
		// into the position and rectangles.
		UpdateUnits();
		// Shared with Reset, so a new document and a reset document start from the same settings.
		ApplyDefaults();
		ScriptEngineLoader.EnsureLoaded();
		// Keeps the native licensing state alive for this handle.
		NativeLicensing.KeepLicenseAlive();
		// Keeps this object reachable until the native calls above have returned.
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Sets scripting on, the Chrome146 engine, a page timeout of 20000 and form calculations on.
	/// It also sets four document-level entries and the synthetic bold method. Reset calls it last,
	/// so these values always come back after a reset.
	/// </summary>
	void ApplyDefaults()
	{
		htmlOptions.EnableScripting3 = true;
		htmlOptions.Engine = HtmlEngine.Chrome146;
		htmlOptions.PageTimeout3 = 20000;
		formSettings.RunCalculations = true;
		
		// Object ID 0 writes to the document info dictionary. The first entry is set to false and
		// the next three to true.
		SetInfo(0,ManifestStrings.ResolveString(-42059933),false);
		SetInfo(0,ManifestStrings.ResolveString(-42059955),true);
		SetInfo(0,ManifestStrings.ResolveString(-42059939),true);
		SetInfo(0,ManifestStrings.ResolveString(-42059859),true);
		TextStyle.SyntheticBoldMethod = SyntheticBold.YLine;
	}

	/// <summary>
	/// Doc destructor.
	/// </summary>
	[Category("Settings")]
	[Description("Doc destructor.")]
	~Document2()
	{
		// Finalizer path: Dispose(false) skips clearing the resource table and the callback
		// fields, but still releases native resources.
		Dispose(false);
	}

	/// <summary>
	/// Dispose of the Doc.
	/// </summary>
	[Category("Settings")]
	[Description("Dispose of the Doc.")]
	public void Dispose()
	{
		// Runs the full teardown.
		Dispose(true);
		// The finalizer is suppressed because the teardown has already run.
		GC.SuppressFinalize(this);
	}

    /// <summary>
    /// Internal disposal code.
    /// </summary>
    [Category("Settings")]
    protected virtual void Dispose(bool final)
	{
		// The isDisposed guard makes a second call do nothing except the final KeepAlive.
		if (!isDisposed)
		{
			// Set before any teardown step so that a re-entrant call returns at once.
			isDisposed = true;
			// Waits for outstanding image work, up to the default timeout, before the handle it
			// uses is committed.
			if (imageCache != null) imageCache.Complete(TaskGroup.GetDefaultTimeout());
			// Failures from the native culture reset are ignored, so disposal always continues.
			try { SetFormatProvider(null); } catch { }
			// Steps that touch managed objects run only on an explicit Dispose, not from the
			// finalizer.
			if (final)
			{
				if (resourceTable != null) resourceTable.Clear();
				messageCallbackHandle = null;
				fontCallbackHandle = null;
			}
			// Registered objects are disposed from last to first, the reverse of registration
			// order.
			if (disposables != null)
			{
				int m = disposables.Count;
				while (m-- > 0) disposables[m].Dispose();
			}
			// The object store, the encryption and the crop box wrappers are disposed before the
			// handle they use is committed.
			if (indirectObjects != null) indirectObjects.Dispose();
			if (encryption != null) encryption.Dispose();
			if (visibleSize != null) visibleSize.Dispose();
			// The renderer is cleared after disposal so NextObject and HasResource stop consulting
			// it.
			if (webRenderer != null)
			{
				webRenderer.Dispose();
				webRenderer = null;
			}
			// The current session is skipped here because it is released once below, which avoids
			// releasing it twice.
			if (previousFontSessions != null)
			{
				for (int i=0; i<previousFontSessions.Count; i++)
				{
					InstalledFont.FontSession f = previousFontSessions[i];
					if ((f != fontSession)) f.ReleaseRef(false,false);
				}
			}
			// Detaches the font store from the native side before dropping the worker and ordinary
			// references to the session.
			if (fontSession!=null)
			{
				nativeDocument.Attach(default(NativeFontStore),null);
				fontSession.ReleaseWorkerRef();
				fontSession.ReleaseRef(false, false);
			}
			// The handle is committed only while it is still usable, then replaced by default so
			// later checks see it as gone.
			if (!nativeDocument.IsSatisfied())
			{
				nativeDocument.Commit();
				nativeDocument = default(NativeHandle5);
			}
			// Dropping the HTML settings makes HTML members fail after disposal.
			if (htmlOptions!=null) htmlOptions=null;
			if (saveOptions!=null) saveOptions.Reset();
			// Deletes the document's temp file, if one is recorded.
			SetTempFile(null);
			if (tempFileCache != null) tempFileCache.Dispose();
		}
		// Keeps the object reachable until the teardown has finished.
		GC.KeepAlive(this);
	}

	#endregion
	
	/// <summary>
	/// Returns the same text as StyleString, so printing the document shows its graphic state.
	/// </summary>
	[Category("Settings")]
	[Description("A string representation of the graphic style of the document.")]
	public override string ToString() { return StyleString; }

	/// <summary>
	/// A string representation of the graphic style of the document.
	/// </summary>
	[Category("Settings")]
	[Description("A string representation of the graphic style of the document.")]
	public virtual string StyleString
	{
		// Writes seven fields, each followed by ';': transform, color space, color, font, text
		// style, line width and line options. The trailing ';' makes Split yield eight parts, of
		// which the setter reads seven. A null transform or color is written as a fixed
		// placeholder, and numbers use the invariant culture so they parse back on any thread
		// culture.
		get
		{
			StringBuilder s = new StringBuilder();
			s.Append((DefaultTransformation==null) ? ManifestStrings.ResolveString(-42045152) : DefaultTransformation.StringForm).Append(';');
			s.Append(ColorSpaceId.ToString(CultureInfo.InvariantCulture)).Append(';');
			s.Append((DrawColor==null) ? ManifestStrings.ResolveString(-42045152) : DrawColor.ColorString).Append(';');
			s.Append(CurrentFontId.ToString(CultureInfo.InvariantCulture)).Append(';');
			s.Append(TextStyle.StyleDescription).Append(';');
			s.Append(LineWidth.ToString(CultureInfo.InvariantCulture)).Append(';');
			s.Append(LineOptions).Append(';');
			return s.ToString();
		}
	 	// Reads the parts in the same order as the getter. Fewer than seven parts raise
	 	// IndexOutOfRangeException from the array, and numbers must be in invariant form.
	 	set
		{
			int n = 0;
			string[] a = value.Split(';');
			DefaultTransformation.StringForm = a[n++];
			ColorSpaceId = int.Parse(a[n++],CultureInfo.InvariantCulture);
			DrawColor.ColorString = a[n++];
			CurrentFontId = int.Parse(a[n++],CultureInfo.InvariantCulture);
			TextStyle.StyleDescription = a[n++];
			LineWidth = double.Parse(a[n++],CultureInfo.InvariantCulture);
			LineOptions = a[n++];
		}
	}

	/// <summary>
	/// The ID of the current page.
	/// </summary>
	[Category("Settings")]
	[Description("The ID of the current page.")]
	public virtual int CurrentPage
	{
		// Reads the current page ID from the native handle.
		get { return nativeDocument.GetCount(); }
		// After the change, the redrawer's scope is synced when the redrawer is enabled, so later
		// redrawing targets the new page.
		set
		{
			nativeDocument.SetCount(value);
			GC.KeepAlive(this);
			if (GetRedrawer().IsEnabled()) GetRedrawer().SyncScope();
		}
	}

	/// <summary>
	/// The ID of the current font.
	/// </summary>
	[Category("Settings")]
	[Description("The ID of the current font.")]
	public virtual int CurrentFontId
	{
		// Reads from and writes to the text style's native part, not the document handle.
		get { return textStyle.nativeStyle.GetInt5(); }
		set
		{
			textStyle.nativeStyle.SetInt5(value);
			// Keeps the style alive, because the native call was made on its part.
			GC.KeepAlive(textStyle);
		}
	}

	/// <summary>
	/// The current text size (points).
	/// </summary>
	[Category("Settings")]
	[Description("The current text size (points).")]
	public virtual int TextSize
	{
		// The int cast drops any fractional part of the style's size.
		get { return (int)textStyle.Size; }
		set
		{
			textStyle.Size = value;
		}
	}

	/// <summary>
	/// The current line width (points).
	/// </summary>
	[Category("Settings")]
	[Description("The current line width (points).")]
	public virtual double LineWidth
	{
		// Line width is held by the native document, not by a wrapper.
		get { return nativeDocument.GetDoubleValue(); }
		set
		{
			nativeDocument.SetDoubleValue(value);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Write-only and obsolete; it writes straight into the text style's native part.
	/// </summary>
	[Category("Settings")]
	[Description("The horizontal positioning factor (0 to 1).")]
	[System.Obsolete("Use 'Doc.TextStyle.HPos' instead.")]
	public virtual double HorizontalPosition { set { textStyle.nativeStyle.SetDouble10(value); GC.KeepAlive(textStyle); } }
	
	/// <summary>
	/// Write-only and obsolete; it is the vertical counterpart of the setter above.
	/// </summary>
	[Category("Settings")]
	[Description("The vertical positioning factor (0 to 1).")]
	[System.Obsolete("Use 'Doc.TextStyle.VPos' instead.")]
	public virtual double VerticalPosition { set { textStyle.nativeStyle.SetDouble11(value); GC.KeepAlive(textStyle); } }		

	/// <summary>
	/// The current drawing color.
	/// </summary>
	[Category("Settings")]
	[Description("The current drawing color.")]
	public virtual PdfColor DrawColor
	{
		// Returns the wrapper bound to the live native color.
		get { return drawColor; }
		set
		{
			// Swapping to the same reference does nothing.
			if (value != drawColor)
			{
				// The outgoing wrapper gets its own copy, so later edits to it no longer change
				// the document's color.
				if (drawColor!=null) drawColor.NativeColor = drawColor.NativeColor.Copy();
				// A null value detaches the old color but leaves the native color as it was. The
				// field then becomes null, and AddLine and AddMask throw until a color is set
				// again.
				if (value!=null) nativeDocument.SetBounds(value.NativeColor);
				drawColor = value;
			}
			GC.KeepAlive(drawColor);
			GC.KeepAlive(value);
			GC.KeepAlive(this);
		}
	}

	
	/// <summary>
	/// The current drawing position.
	/// </summary>
	[Category("Settings")]
	[Description("The current drawing position.")]
	public virtual PointD2 DrawPosition
	{
		// Returns the wrapper bound to the live native point.
		get { return drawPosition; }
		set
		{
			// The cast to object makes this a reference comparison.
			if (value != (object)drawPosition)
			{
				if (drawPosition!=null) drawPosition.nativePoint = drawPosition.nativePoint.Copy();
				// The native setter takes both the point and the current draw rectangle; a null
				// point or rectangle is sent as a default value.
				nativeDocument.SetMargin((value==null) ? default(NativePoint) : value.nativePoint, (DrawRectangle==null) ? default(NativeRect) : DrawRectangle.nativeRect);
				drawPosition = value;
				// The new point is told the current units, origin and page size, so its
				// coordinates are read in the document's terms.
				if (drawPosition!=null) drawPosition.SetContext(MeasurementUnits,MeasureFromTop,PageSize,false);
			}
			GC.KeepAlive(drawPosition);
			GC.KeepAlive(value);
			GC.KeepAlive(this);
		}
	}
	
	/// <summary>
	/// The current drawing rectangle.
	/// </summary>
	[Category("Settings")]
	[Description("The current drawing rectangle.")]
	public virtual XRect2 DrawRectangle
	{
		// Returns the wrapper bound to the live native rectangle.
		get { return drawRectangle; }
		set
		{
			// Same swap order as DrawColor: copy out the old part, push the new one, then store
			// the new wrapper.
			if (value != drawRectangle)
			{
				if (drawRectangle!=null) drawRectangle.nativeRect = drawRectangle.nativeRect.Copy();
				if (value!=null) nativeDocument.SetPadding(value.nativeRect);
				drawRectangle = value;
				// The new rectangle takes the current units, origin and page box, and receives
				// this document.
				if (drawRectangle!=null) drawRectangle.Apply(MeasurementUnits,MeasureFromTop,PageSize,false,this);
			}
			GC.KeepAlive(drawRectangle);
			GC.KeepAlive(value);
			GC.KeepAlive(this);
		}
	}
	
	/// <summary>
	/// The page size.
	/// </summary>
	[Category("Settings")]
	[Description("The page size.")]
	public virtual XRect2 PageSize
	{
		// Returns the wrapper bound to the live native page box.
		get { return pageSize; }
		set
		{
			if (value != pageSize)
			{
				// The old page box keeps its own copy once it stops being the document's page
				// size.
				if (pageSize!=null) pageSize.nativeRect = pageSize.nativeRect.Copy();
				if (value!=null) nativeDocument.SetBorder(value.nativeRect);
				pageSize = value;
				// By this point PageSize already returns the new value, so the rectangle is
				// applied against itself.
				if (pageSize!=null) pageSize.Apply(MeasurementUnits,MeasureFromTop,PageSize,false,this);
			}
			GC.KeepAlive(pageSize);
			GC.KeepAlive(value);
			GC.KeepAlive(this);
		}
	}
	
	/// <summary>
	/// The visible page size.
	/// </summary>
	[Category("Settings")]
	[Description("The visible page size.")]
	public virtual XRect2 VisiblePageSize
	{
		// The value returned by GetCropBox is discarded. The wrapper returned is the one bound in
		// Initialize.
		get
		{
			nativeDocument.GetCropBox();
			GC.KeepAlive(this);
			return visibleSize;
		}
	}
	
	/// <summary>
	/// The current text style.
	/// </summary>
	[Category("Settings")]
	[Description("The current text style.")]
	public virtual TextStyle3 TextStyle
	{
		// There is no setter; the style changes through its own members.
		get { return textStyle; }
	}
	
	/// <summary>
	/// The current default transformation.
	/// </summary>
	[Category("Settings")]
	[Description("The current default transformation.")]
	public virtual AffineTransform DefaultTransformation
	{
		// Returns the wrapper bound to the live native matrix.
		get { return defaultTransformation; }
		set
		{
			// Same swap order as the other wrapper setters.
			if (value != defaultTransformation)
			{
				if (defaultTransformation!=null) defaultTransformation.NativeMatrix = defaultTransformation.NativeMatrix.Copy();
				if (value!=null) nativeDocument.SetFont(value.NativeMatrix);
				defaultTransformation = value;
			}
			GC.KeepAlive(defaultTransformation);
			GC.KeepAlive(value);
			GC.KeepAlive(this);
		}
	}
	
	/// <summary>
	/// The current encryption settings.
	/// </summary>
	[Category("Settings")]
	[Description("The current encryption settings.")]
	public virtual DocumentEncryption Encryption
	{
		// Read-only; the encryption settings change through the returned object.
		get { return encryption; }
	}
	
	/// <summary>
	/// The current license details.
	/// </summary>
	[Category("Settings")]
	[Description("The current license details.")]
	[System.Obsolete("Use 'XSettings.LicenseDescription' instead.")]
	public virtual string LicenseDetails { get { return nativeDocument.GetLicense(); } }

	/// <summary>
	/// The ID of the root catalog.
	/// </summary>
	[Category("Settings")]
	[Description("The ID of the root catalog.")]
	public virtual int RootCatalogId { get { return nativeDocument.GetRoot(); } }
	
	/// <summary>
	/// The content insertion position (one is top).
	/// </summary>
	[Category("Settings")]
	[Description("The content insertion position (one is top).")]
	public virtual int InsertionPosition
	{
		// Insertion position is stored by the native document; per the summary, one means the top.
		get { return nativeDocument.GetWidth(); }
		set
		{
			nativeDocument.SetWidth(value);
			GC.KeepAlive(this);
		}
	}
	
	/// <summary>
	/// The number of layers in the current page.
	/// </summary>
	[Category("Settings")]
	[Description("The number of layers in the current page.")]
	public virtual int LayerCount { get { return nativeDocument.GetLayerCount(); } }

	/// <summary>
	/// Perform layout on the text using the current text style.
	/// </summary>
	[Category("Operation")]
	public virtual double LayoutText(string a)
	{
		// Lays out the text with metrics taken from the current text style; -1 is passed as the
		// last argument.
		return TemplateSearcher.MatchWithOptions(this,a,new ImageGlueHelpers.TextMetricsSettings(textStyle.nativeStyle,textStyle),-1);
	}
	
	/// <summary>
	/// Perform layout on the text using the supplied metrics.
	/// </summary>
	[Category("Operation")]
	public virtual double LayoutText(string a,double b,double c,double d,bool e,bool f,double g)
	{
		// The seven metric arguments become a metrics object, with -1 as the final argument, as in
		// the other overloads.
		return TemplateSearcher.MatchWithOptions(this,a,new ImageGlueHelpers.TextMetricsSettings(b,c,d,e,f,g),-1);
	}

	/// <summary>
	/// Perform layout on the text using the supplied metrics.
	/// </summary>
	public virtual double LayoutText(string a,double s1,double s2,double s3,bool s4,bool s5,double s6,int s7)
	{
		// Identical to the overload above except that s7 replaces the fixed -1.
		return TemplateSearcher.MatchWithOptions(this,a,new ImageGlueHelpers.TextMetricsSettings(s1,s2,s3,s4,s5,s6),s7);
	}

	/// <summary>
	/// Places a pixmap on the current page through PlaceXObject, with no bounding box to normalize.
	/// </summary>
	[Category("Operation")]
	public virtual int AddXObject(PixMap pixMap)
	{
		// Both the draw rectangle and the default transform are needed to build the placement
		// matrix.
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		// The resource string names the argument if PlaceXObject finds the pixmap null.
		return PlaceXObject(pixMap,ManifestStrings.ResolveString(-42059881),null);
	}

	/// <summary>
	/// Places a form object on the current page through PlaceXObject.
	/// </summary>
	[Category("Operation")]
	public virtual int AddXObject(FormXObject s1)
	{
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		// A null form reaches PlaceXObject, which throws ArgumentNullException for it.
		XRect2 s2 = null;
		if (s1!=null)
		{
			s2 = s1.BoundingBox;
			double n1 = s2.Width;
			double n2 = s2.Height;
			// True when the width or the height lies within plus or minus double.Epsilon, so a
			// zero-size box is rejected before PlaceXObject divides by its width and height.
			if ((!(n1>double.Epsilon) && !(n1<-double.Epsilon)) || (!(n2>double.Epsilon) && !(n2<-double.Epsilon)))
				throw new ArgumentException(ManifestStrings.ResolveString(-42059808));
		}
		// The bounding box goes along so that PlaceXObject can map it to the unit square.
		return PlaceXObject(s1,ManifestStrings.ResolveString(-42059834),s2);
	}

	/// <summary>
	/// Draws an XObject into the draw rectangle of the current page. It adds a page when the
	/// document has none, makes sure the object belongs to this document, appends a content stream
	/// that paints it, and returns that stream's ID, not the object's.
	/// </summary>
	private int PlaceXObject(StreamObject xObject,string s2,XRect2 s3)
	{
		// s2 is the parameter name reported for a null object.
		if (xObject==null) throw new ArgumentNullException(s2);
		// In an empty document a page is created and made current, so placement always has a page
		// to target.
		if ((CurrentPage==0) && (PageCount==0)) CurrentPage = AddPage();
		PageRef xc = IndirectObjectStore[CurrentPage] as PageRef;
		// Fails when the current ID does not resolve to a page.
		if (xc==null) throw new ArgumentException(ManifestStrings.ResolveString(-42059811));
		StreamObject yc;
		// The object ID is reused when the object already lives in this document's store.
		// Otherwise AddObject stores it here and returns the new ID.
		int r = ((xObject.ObjectSoup!=null) && (xObject.ObjectSoup.nativeDocument==IndirectObjectStore.nativeDocument)) ? xObject.ObjectId : IndirectObjectStore.AddObject(xObject);
		// After an add, the object is fetched back from the store so the later steps use the copy
		// that belongs to this document.
		if ((xObject==null) || (xObject.ObjectId!=r)) xObject = (StreamObject)IndirectObjectStore[r];
		double r2,r3;
		// Gets the name the page uses for the object, passing a candidate made of a fixed prefix
		// and the object ID.
		string s = xc.GetNamedValue(xObject,ManifestStrings.ResolveString(-42064151),ManifestStrings.ResolveString(-42064238)+r.ToString());
		// A clone is used so that appending the placement does not change DefaultTransformation;
		// the finally block disposes it.
		AffineTransform zc = DefaultTransformation.Clone();
		string s4;
		try
		{
			NativeRect.NativeRectView st = new NativeRect.NativeRectView(DrawRectangle.nativeRect);
			// Maps the unit square onto the draw rectangle. For left 100, bottom 200, width 300
			// and height 400 the matrix is [300 0 0 400 100 200], so the corner (1,1) lands at
			// (400,600).
			zc.Append(st.GetWidth(),0,0,st.GetHeight(),st.GetLeft(),st.GetBottom());
			GC.KeepAlive(DrawRectangle);
			// Only form objects carry a box; pixmaps pass null and are drawn as the unit square
			// directly.
			if (s3!=null)
			{
				r2 = s3.Width;
				r3 = s3.Height;
				// This matrix on its own maps the bounding box onto the unit square. For left 10,
				// bottom 20, width 50 and height 100, the point (60,120) goes to ((60-10)/50,
				// (120-20)/100) = (1,1).
				zc.Append(1/r2,0,0,1/r3,-s3.Left/r2,-s3.Bottom/r3);
			}
			// The content text is built from a template holding the matrix and the resource name.
			s4 = string.Format(ManifestStrings.ResolveString(-42060763),zc.ToString(),s);
		}
		finally { if (zc!=null) zc.Dispose(); }
		// A new stream in the same store holds the drawing text, and the page gains it as another
		// content stream.
		yc = new StreamObject(IndirectObjectStore);
		yc.WriteText(s4);
		xc.AddContentStream(yc);
		return yc.ObjectId;
	}

	[Category("Operation")]
	public virtual int AddLine(double s1,double s2,double s3,double s4,LineEndingStyle ld,LineEndingStyle ld5)
	{
		// A color is also required here, because the line is stroked in the current color.
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DrawColor==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42048983));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		// Forwards to the eight-argument overload with 1 for both extra arguments.
		return AddLine(s1,s2,s3,s4,ld,ld5,1,1);
	}
	
	/// <summary>
	/// Builds the drawing text for one line-end decoration. It returns null for None or an unknown
	/// style; otherwise it returns the text together with a number that is 0, 1 or 2 depending on
	/// the style. s3 is a rotation, s4 the anchor point, and nd times nd1 the uniform scale.
	/// </summary>
	internal virtual Tuple<string,double> BuildLineEnding(double s3,PointD2 s4,double nd,double nd1,LineEndingStyle ld)
	{
		string s5 = null;
		// A document-level value that is spliced into the returned text.
		string s = GetInfo(0,ManifestStrings.ResolveString(-42060797));
		double d4 = 0;
		switch (ld)
		{
			case LineEndingStyle.None: return null;
			case LineEndingStyle.Dash: s5 = ManifestStrings.ResolveString(-42060680); break;
			case LineEndingStyle.Dot: s5 = ManifestStrings.ResolveString(-42060714); d4 = 2; break;
			case LineEndingStyle.BigDot: s5 = ManifestStrings.ResolveString(-42060412); d4 = 2; break;
			case LineEndingStyle.DashDot: s5 = ManifestStrings.ResolveString(-42060302); d4 = 1; break;
			case LineEndingStyle.DoubleDotDash: s5 = ManifestStrings.ResolveString(-42071495); d4 = 2; break;
			case LineEndingStyle.DoubleDash: s5 = ManifestStrings.ResolveString(-42071521); break;
			case LineEndingStyle.DoubleDot: s5 = ManifestStrings.ResolveString(-42071430); break;
			// The chevron offset comes from its half-angle atan2(1.5,4), about 0.3588 rad. With
			// nd1 = 1: 1/cos is about 1.0680 and tan is 0.375, so d2 = (1 - 1.0680) / 0.75, about
			// -0.0907, and 0.0907 is written.
			case LineEndingStyle.Chevron1:
				double d1 = Math.Atan2(1.5,4);
				double d2 = ((1/nd1)-(1/Math.Cos(d1)))/(2*Math.Tan(d1));
				s5 = ManifestStrings.ResolveString(-42071487)+NumberAtom.FormatNumber(-d2)+ManifestStrings.ResolveString(-42071472);
				break;
			// Same formula with atan2(1.5,3), about 0.4636 rad. With nd1 = 1: 1/cos is about 1.118
			// and tan is 0.5, so about 0.118 is written.
			case LineEndingStyle.Chevron2:
				double d3 = Math.Atan2(1.5,3);
				double d4d1 = ((1/nd1)-(1/Math.Cos(d3)))/(2*Math.Tan(d3));
				s5 = ManifestStrings.ResolveString(-42071487)+NumberAtom.FormatNumber(-d4d1)+ManifestStrings.ResolveString(-42071416);
				break;
			case LineEndingStyle.Ant: s5 = ManifestStrings.ResolveString(-42071321); break;
			case LineEndingStyle.Parking: s5 = ManifestStrings.ResolveString(-42071346); d4 = 2; break;
			default: return null;
		}
		// Scale, rotation and anchor translation are applied by calling Magnify, Rotate and
		// Translate in that order.
		AffineTransform zc = new AffineTransform();
		zc.Magnify(nd1*nd,nd1*nd,0,0);
		zc.Rotate(s3,0,0);
		zc.Translate(s4.X,s4.Y);
		// The decoration transform is appended to a clone of the default transform, so
		// document-level placement also applies to it.
		AffineTransform zc2 = DefaultTransformation.Clone();
		zc2.Append(zc);
		// The result is fixed text around the combined matrix, the document value and the style's
		// drawing text, paired with the number chosen above.
		return new Tuple<string, double>(ManifestStrings.ResolveString(-42071257)+zc2.StringForm+ManifestStrings.ResolveString(-42071236)+s+ManifestStrings.ResolveString(-42056028)+s5+ManifestStrings.ResolveString(-42071285),d4);
	}

	/// <summary>
	/// Add an image into the document.
	/// </summary>
	[Category("Operation")]
	public virtual int AddImage(ManagedImage file)
	{
		// Same preconditions as the other insertion methods.
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));	
		// Transparency is kept only when the image has a loader with PreserveTransparency set.
		return AddImageObject(file,(file.loader!=null) && (file.loader.PreserveTransparency));
	}
	
	/// <summary>
	/// Add an external buffer into the document.
	/// </summary>
	[Category("Operation")]
	public virtual int AddImage(byte[] buf) { return AddImage(buf,1); }
	
	/// <summary>
	/// Add an external buffer into the document.
	/// </summary>
	[Category("Operation")]
	public virtual int AddImage(byte[] a,int b)
	{
		// Adds encoded image data and returns the new object ID.
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		string r;
		// A null buffer is sent with length 0. The native call returns an ID and may set an error
		// message.
		int v = nativeDocument.AddImageData(a,(a==null) ? 0 : a.Length,b,out r);
		GC.KeepAlive(this);
		// A native error message takes precedence over the ID.
		if (r!=null) throw WebAlvetor.ImageGlue.Internal.IGException.Create(r);
		// With no message, an ID of zero still counts as failure and gets a generic message.
		if (v==0) throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42071296));
		return v;
	}

	/// <summary>
	/// Add an external file, URL or HTML into the document.
	/// </summary>
	[Category("Operation")]
	public virtual int AddImage(string path)
	{
		// Forwards with 0 as the second argument, which later means not multi-paged for HTML and
		// URL input.
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		return AddImage(path,0);
	}

	/// <summary>
	/// Add an external file, URL or HTML into the document.
	/// </summary>
	[Category("Operation")]
	public virtual int AddImage(string s1,int s2)
	{
		// Null or empty input is rejected before the draw-state checks.
		if (string.IsNullOrEmpty(s1)) throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42071185));
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		int r;
		// A valid path is loaded natively. Otherwise text starting with '<' is treated as HTML
		// markup, and anything else, such as a web address that is not a valid path, is treated as
		// a URL.
		if (FileIO.IsValidPath(s1,true))
		{
			string s5; r = nativeDocument.AddImagePath(s1,s2,out s5);
			GC.KeepAlive(this);
			// Same error order as the buffer overload: the message first, then a zero ID.
			if (s5!=null) throw WebAlvetor.ImageGlue.Internal.IGException.Create(s5);
			if (r==0) throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42071296));
		}
		else if (s1[0]=='<') r = AddHtml(s1,s2!=0,-1,false);
		else r = AddUrl(s1,s2!=0,-1,false);
		// For HTML and URL input a nonzero s2 means multi-paged, and -1 means the virtual width
		// comes from the settings.
		return r;
	}

	/// <summary>
	/// Add a bitmap into the document.
	/// </summary>
	[Category("Operation")]
	public virtual int AddImage(System.Drawing.Bitmap v) { return (DrawRectangle==null) ? throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854)) : (DefaultTransformation==null) ? throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897)) : AddImage(BitmapConverter.EncodeRgb24(v)); }

	/// <summary>
	/// Add a page of another document into the target rectangle of the current page.
	/// </summary>
	[Category("Operation")]
	public virtual int AddImage(Document2 x,int g,XRect2 w)
	{
		// Draws page g of document x into the rectangle w on the current page; a null w sends a
		// default rectangle.
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		int r = nativeDocument.Process(x.nativeDocument,g,(w==null) ? default(NativeRect) : w.nativeRect);
		GC.KeepAlive(this);
		// Both documents and the rectangle must stay alive until the native call returns.
		GC.KeepAlive(x);
		GC.KeepAlive(w);
		return r;
	}
	
	
	/// <summary>
	/// Add a page of another document into the current page.
	/// </summary>
	[Category("Operation")]
	public virtual int AddImage(Document2 a,int b)
	{
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		// Same as the overload above with a default target rectangle.
		int r = nativeDocument.Process(a.nativeDocument,b,default(NativeRect));
		GC.KeepAlive(this);
		GC.KeepAlive(a);
		return r;
	}

	/// <summary>
	/// Add a bitmap into the document.
	/// </summary>
	[Category("Operation")]
	public virtual int AddImageBitmap(System.Drawing.Bitmap x,bool b)
	{
		// Encodes the bitmap before adding it.
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		// Bitonal encoding is tried first. When it returns null, b chooses RGBA, which keeps
		// alpha, over RGB.
		byte[] bs = BitmapConverter.EncodeBitonal(x);
		if (bs != null) return AddImage(bs);
		return AddImage((b) ? BitmapConverter.EncodeRgba32(x) : BitmapConverter.EncodeRgb24(x));
	}

	/// <summary>
	/// Add an external buffer into the document.
	/// </summary>
	[Category("Operation")]
	public virtual int AddImageData(byte[] buf)
	{
		// Forwards with 1 as the second argument, the same default as AddImage(byte[]).
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		return AddImageData(buf,1);
	}

	/// <summary>
	/// Add an external buffer into the document.
	/// </summary>
	[Category("Operation")]
	public virtual int AddImageData(byte[] a,int b)
	{
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		// Same path as AddImage with a buffer and an integer argument.
		return AddImage(a,b);
	}
	
	/// <summary>
	/// Import a page from another document to the current page.
	/// </summary>
	[Category("Operation")]
	public virtual int ImportPage(Document2 d,int p,XRect2 t)
	{
		// Imports page p of d into rectangle t through the transform helper, with false and null
		// as the remaining arguments.
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
        return ElementTransformHelper.InvokeNative(this,d,p,t,false,null);
	}
	
	/// <summary>
	/// Import a page from another document to the current page.
	/// </summary>
	[Category("Operation")]
	public virtual int ImportPage(Document2 a,int b,XRect2 c,bool d)
	{
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		// Forwards with no scale value and both flags false.
		return ImportPage(a,b,c,d,false,null,false);
	}
	
	/// <summary>
	/// Import a page from another document to the current page.
	/// </summary>
	[Category("Operation")]
	public virtual int ImportPage(Document2 a,int b,XRect2 c,bool d,double e)
	{
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		// Passes e as the nullable value; both extra flags are false.
		return ImportPage(a,b,c,d,false,e,false);
	}
	
	/// <summary>
	/// Import a page from another document to the current page.
	/// </summary>
	[Category("Operation")]
	public virtual int ImportPage(Document2 d,int a,XRect2 c,bool b,bool g,double e)
	{
		// The argument names are shuffled relative to the internal overload: b is its fourth
		// argument and g its fifth.
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		return ImportPage(d,a,c,b,g,e,false);
	}

	/// <summary>
	/// All public overloads that pass a flag end here and are handled by ApplyCorrection.
	/// </summary>
	internal virtual int ImportPage(Document2 d,int a,XRect2 c,bool b,bool g,double? e,bool ly2) { return ElementTransformHelper.ApplyCorrection(this,d,a,c,b,g,e,ly2,null); }

	/// <summary>
	/// Same native call as AddImage(Document2,int,XRect2) but with a raw handle in place of a
	/// document.
	/// </summary>
	private int ImportPage(NativeHandle5 a,int b,XRect2 c)
	{
		int o = nativeDocument.Process(a,b,(c==null) ? default(NativeRect) : c.nativeRect);
		GC.KeepAlive(this);
		GC.KeepAlive(c);
		return o;
	}

	/// <summary>
	/// Add an external file into the document as an indirect object.
	/// </summary>
	[Category("Operation")]
	public virtual int AddFileObject(string file)
	{
		// Forwards with 1 as the second argument.
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		return AddFileObject(file,1);
	}

	/// <summary>
	/// Add an external file into the document as an indirect object.
	/// </summary>
	[Category("Operation")]
	public virtual int AddFileObject(string s1,int s2)
	{
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		// The native call returns an ID and may set an error message; the message wins over a zero
		// ID.
		string s3; int r = nativeDocument.AddImageFile(s1,s2,out s3);
		GC.KeepAlive(this);
		if (s3!=null) throw WebAlvetor.ImageGlue.Internal.IGException.Create(s3);
		if (r==0) throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42071296));
		return r;
	}

	/// <summary>
	/// Add an image into the document as an indirect object.
	/// </summary>
	[Category("Operation")]
	public virtual int AddImageObject(ManagedImage a)
	{
		// Transparency is kept only when the image's loader asks for it.
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		return AddImageObject(a,(a.loader!=null) && (a.loader.PreserveTransparency),false,false);
	}

	/// <summary>
	/// Add an image into the document as an indirect object.
	/// </summary>
	[Category("Operation")]
	public virtual int AddImageObject(ManagedImage a,bool b)
	{
		// Both extra flags are false for public callers.
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		return AddImageObject(a,b,false,false);
	}

	/// <summary>
	/// An image with a loader delegates page fetching to that loader; any other image is imported
	/// directly.
	/// </summary>
	internal int AddImageObject(ManagedImage file, bool removeMetadata, bool suspendDelegateLoad, bool fromList)
	{
		if (file.loader!=null) return file.loader.FetchPages(this,file,removeMetadata,suspendDelegateLoad,fromList);
		return ImportInternal(file, removeMetadata, suspendDelegateLoad, fromList);
	}

	internal int ImportInternal(ImageHandle2 a, bool b, bool e, bool g, ImageHandle2? s1,bool s2)
	{
		// The helper returns the object ID and may set an error message.
		string re; int r = ImageGlueHelpers2.ExtractFrameIndex(nativeDocument,a,b,e,g,s1,s2,out re);
		GC.KeepAlive(this);
		// The error message is thrown even if an ID was returned.
		if (re!=null) throw WebAlvetor.ImageGlue.Internal.IGException.Create(re);
		return r;
	}
	
	/// <summary>
	/// Move on from an object to the next one loaded from the same source.
	/// </summary>
	[Category("Operation")]
	public virtual int NextObject(int oi)
	{
		// Returns the next object from the same source, or 0 when there is none; LoadDocument's
		// loop stops on 0.
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		// Objects produced by the web renderer are advanced by the renderer and never by the
		// native chain.
		if ((webRenderer!=null) && (webRenderer.HasEntry(oi))) return webRenderer.AdvancePage(oi);
		int r = nativeDocument.AddImageToChain(oi);
		// Only a real next object triggers normalization of the current page entry.
		if (r!=0) ImageGlueHelpers.NormalizeEntry(nativeDocument,CurrentPage);
		GC.KeepAlive(this);
		return r;
	}
	
	/// <summary>
	/// Add HTML into the document.
	/// </summary>
	[Category("Operation")]
	public virtual int AddHtml(string url)
	{
		// Uses the settings' multi-page and virtual-width values and searches the cache first
		// unless SearchCacheFirst2 is set.
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		return AddHtml(url,htmlOptions.MultiPaged,htmlOptions.VirtualWidth,!htmlOptions.SearchCacheFirst2);
	}
	
	
	/// <summary>
	/// Add HTML into the document.
	/// </summary>
	[Category("Operation")]
	public virtual int AddHtml(string a,bool b,int c,bool d)
	{
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		// An error recorded by the engine settings is thrown before any rendering is attempted.
		System.Exception re = htmlOptions.GetEngineError();
		if (re!=null) throw re;
		// true marks a as markup rather than an address.
		int o = RenderWebContent(a,true,b,c,d);
		// The current page entry is normalized after rendering.
		ImageGlueHelpers.NormalizeEntry(nativeDocument,CurrentPage);
		GC.KeepAlive(this);
		return o;
	}

	/// <summary>
	/// Add a URL or an existing local file into the document.
	/// </summary>
	[Category("Operation")]
	public virtual int AddUrl(string url)
	{
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		// Same defaults as AddHtml(string).
		return AddUrl(url,htmlOptions.MultiPaged,htmlOptions.VirtualWidth,!htmlOptions.SearchCacheFirst2);
	}
	
	/// <summary>
	/// Add a URL or an existing local file into the document.
	/// </summary>
	[Category("Operation")]
	public virtual int AddUrl(string a,bool b,int c,bool d)
	{
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		System.Exception re = htmlOptions.GetEngineError();
		if (re!=null) throw re;
		// A local archive is tried first; a result of 0 means it did not apply and the input is
		// rendered as a URL.
		int r = TryLoadArchive(a,b,c,d);
		if (r==0) r = RenderWebContent(a,false,b,c,d);
		// Normalization runs on both paths.
		ImageGlueHelpers.NormalizeEntry(nativeDocument,CurrentPage);
		GC.KeepAlive(this);
		return r;
	}

	/// <summary>
	/// Sends a to the engine chosen in the settings: b true means a is markup and false means a is
	/// a URL. Any engine that returns 0 causes an exception whose message depends on b.
	/// </summary>
	private int RenderWebContent(string a,bool b,bool e,int g,bool i)
	{
		int r;
		switch (htmlOptions.Engine)
		{
		case HtmlEngine.MSHtml:
			// Each branch validates the worker options first when they are present.
			if (htmlOptions.workerOptions!=null) htmlOptions.workerOptions.ValidateEngine();
			// Only this engine wires the native message and font callbacks before loading.
			UpdateCallbacks();
			ImageUrlLoader yw = new ImageUrlLoader(nativeDocument,htmlOptions.connectionOptions,e,g,i);
			r = b ? yw.LoadPath(a) : yw.LoadUrl(a);
			GC.KeepAlive(this);
			// The loader keeps its own error state, and that error is thrown after the load.
			if (yw.GetErrorMessage()!=null) throw yw.GetException();
			break;
		case HtmlEngine.Gecko:
			if (htmlOptions.workerOptions!=null) htmlOptions.workerOptions.ValidateEngine();
			GeckoRenderer de = new GeckoRenderer(nativeDocument,htmlOptions.connectionOptions,g);
			r = b ? de.RenderHtml(a) : de.RenderUrl(a);
			GC.KeepAlive(this);
			// The Gecko renderer reports errors as an exception object, which is thrown as it is.
			if (de.GetError()!=null) throw de.GetError();
			break;
		default:
			if (htmlOptions.workerOptions!=null) htmlOptions.workerOptions.ValidateEngine();
			// One renderer is created on first use and then kept for the document's life, or until
			// Dispose.
			if (webRenderer==null) webRenderer = new PageRenderer(this,false);
			webRenderer.UsePrintLayout = htmlOptions.GetThemeFlag();
			// Only this branch replaces a negative width with the settings' virtual width; the
			// other engines get g unchanged.
			g = (g>=0) ? g : htmlOptions.VirtualWidth;
			r = b ? webRenderer.LoadContent(a,g) : webRenderer.RenderPage(a,g);
			break;
		}
		// A zero result means nothing was added.
		if (r==0) throw WebAlvetor.ImageGlue.Internal.IGException.Create(b ? ManifestStrings.ResolveString(-42071204) : ManifestStrings.ResolveString(-42071177));
		return r;
	}

	/// <summary>
	/// Creates the temp-file cache on first use. When a font session has been superseded, the new
	/// cache is handed to the most recent one through AddFiles.
	/// </summary>
	internal TempFileCache EnsureTempFiles()
	{
		if (tempFileCache==null)
		{
			tempFileCache = new TempFileCache();
			if ((previousFontSessions!=null) && (previousFontSessions.Count>0)) previousFontSessions[previousFontSessions.Count-1].AddFiles(tempFileCache);
		}
		return tempFileCache;
	}

	/// <summary>
	/// Handles a local archive by extracting it to temp files and rendering the extracted main
	/// file. It returns 0 for any other input, so AddUrl falls back to normal URL rendering.
	/// </summary>
	private int TryLoadArchive(string a,bool b,int e,bool g)
	{
		int i; string r;
		int m = 0;
		if (a!=null)
		{
			// When the input starts with the fixed prefix, its first seven characters and one
			// following slash, if present, are removed, and the rest is used as a local path.
			if (a.StartsWith(ManifestStrings.ResolveString(-42071110),StringComparison.OrdinalIgnoreCase))
			{
				i = 7;
				if ((i<a.Length) && (a[i]=='/')) ++i;
				a = a.Substring(i);
			}
			// Only an existing file whose extension matches is extracted; anything else leaves the
			// result at 0.
			if (Utilities.GetExtension(a).StartsWith(ManifestStrings.ResolveString(-42071116),StringComparison.OrdinalIgnoreCase) && File.Exists(a))
			{
				TempFile q = new TempFile(ManifestStrings.ResolveString(-42071166));
				MhtmlExtractor t = new MhtmlExtractor();
				try
				{
					// The cache must exist before paths are registered in it.
					EnsureTempFiles();
					r = q.TakePath();
					// The output file, the main file and the resource folder are all registered so
					// the cache can remove them later.
					tempFileCache.RegisterPath(r);
					t.SaveAll(a,r,true,true);
					tempFileCache.RegisterPath(t.mainFilePath);
					tempFileCache.RegisterPath(t.resourceFolderPath);
					if (File.Exists(r))
					{
						// Uri turns the local path into an absolute file URI, which is then
						// rendered as a URL.
						string url = new Uri(r).AbsoluteUri;
						m = RenderWebContent(url,false,b,e,g);
					}
				}
				catch (WebAlvetor.ImageGlue.Internal.IGException) { throw; }
				catch (System.Exception aa) { throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(aa,true); }
			}
		}
		return m;
	}

	/// <summary>
	/// Remove an indirect object from the document.
	/// </summary>
	/// <param name="oi">The indirect object ID.</param>
	[Category("Operation")]
	public virtual void DeletePage(int oi)
	{
		// Releases the indirect object with ID oi, per the summary.
		nativeDocument.Release(oi);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Save the document to a file.
	/// </summary>
	[Category("Operation")]
	public virtual void Save(string a)
	{
		// Chooses the writer by the path's ending: one fixed extension exports an image, another
		// writes rendered output, a recognized path format uses the configured writer, and
		// anything else uses the native save.
		string s = null;
		if (a.EndsWith(ManifestStrings.ResolveString(-42071063),StringComparison.OrdinalIgnoreCase))
		{
			// When no image template is set, a default one scaled with 72 is created and kept on
			// the save options.
			if (SaveOptionsProperty.TemplateContent==null)
			{
				SaveOptionsProperty.TemplateContent = new ImageExportOptions();
				SaveOptionsProperty.TemplateContent.ApplyScale(72);
			}
			SaveAsImage(a,saveOptions.TemplatePath,saveOptions.TemplateContent,out s);
		}
		else if (a.EndsWith(ManifestStrings.ResolveString(-42071068),StringComparison.OrdinalIgnoreCase)) SaveRendered(a);
		else if (PathHandlers.IsPathFormat(a))
		{
			// The configured writer reports failure through s.
			ImageGlueHelpers.SaveDocument(this,nativeDocument,saveOptions.writer,a,out s);
			GC.KeepAlive(this);
		}
		else s = SaveInternal(a,null,null);
		// Each branch reports failure as a message, which is thrown once here.
		if (s!=null) throw WebAlvetor.ImageGlue.Internal.IGException.Create(s);
	}
	
	/// <summary>
	/// Save the document to a stream.
	/// </summary>
	[Category("Operation")]
	public virtual void Save(System.IO.Stream a)
	{
		// Chooses the writer by DefaultFileExtension instead of a path; each branch accepts one of
		// two extensions.
		string s = null;
		string t = saveOptions.DefaultFileExtension;
		// With no default extension, a stream save writes the native format.
		if (t==null) { s = SaveInternal(null,a,null); }
		else if (t.Equals(ManifestStrings.ResolveString(-42071063),StringComparison.OrdinalIgnoreCase) || t.Equals(ManifestStrings.ResolveString(-42071054),StringComparison.OrdinalIgnoreCase)) SaveAsImage(a,saveOptions.TemplatePath,saveOptions.TemplateContent,out s);
		else if (t.Equals(ManifestStrings.ResolveString(-42071068),StringComparison.OrdinalIgnoreCase) || t.Equals(ManifestStrings.ResolveString(-42071096),StringComparison.OrdinalIgnoreCase)) SaveRendered(a);
		else if (PathHandlers.IsPathFormat(t))
		{
			// The extension is passed as the format, because a stream carries no name.
			ImageGlueHelpers.SaveDocumentToStream(this,nativeDocument,saveOptions.writer,a,t,out s,null);
			GC.KeepAlive(this);
		}
		else s = SaveInternal(null,a,null);
		// As in the path overload, a failure message from any branch is thrown here.
		if (s!=null) throw WebAlvetor.ImageGlue.Internal.IGException.Create(s);
	}

	/// <summary>
	/// Writes the native format to a path or to a stream, and returns the native error message for
	/// path saves. Stream saves always return null.
	/// </summary>
	internal string SaveInternal(string a,System.IO.Stream b,NativeCallDispatcher.DispatchCallback sp)
	{
		// At least one destination is required, and the path wins when both are given.
		if ((a==null) && (b==null)) throw new ArgumentNullException(ManifestStrings.ResolveString(-42071103));
		// Pending redraws and any content-stream merging happen before the bytes are written.
		PrepareForSave();
		string r = null;
		if (a!=null) nativeDocument.GetPathText(a,sp,out r);
		else ImageGlueHelpers.WriteToStream(nativeDocument,sp,b);
		GC.KeepAlive(this);
		return r;
	}

	private void SaveAsImage(string a,string b,ImageExportOptions e,out string g)
	{
		// FileMode.Create creates the file or truncates it, and the finally block closes it even
		// if the export fails.
		FileStream i = new FileStream(a,FileMode.Create,FileAccess.Write);
		try { SaveAsImage(i,b,e,out g); }
		finally { i.Dispose(); }
	}
	
	private void SaveAsImage(System.IO.Stream a,string b,ImageExportOptions e,out string g)
	{
		// The options object is optional; its Settings are passed only when it exists.
		NullableHelper.SaveImage(this,a,b,(e==null) ? null : e.Settings,out g);
	}
	
	private void SaveRendered(string a)
	{
		// Same create-or-truncate and close behavior as SaveAsImage.
		FileStream f = new FileStream(a,FileMode.Create,FileAccess.Write);
		try { SaveRendered(f); }
		finally { f.Dispose(); }
	}
	
	private void SaveRendered(System.IO.Stream a)
	{
		// StreamWriter closes the stream it wraps on Dispose, so the caller's stream is wrapped
		// before it is handed over.
		StreamWriter b = new StreamWriter(new NonClosingWriteStream(a));
		try
		{
			int c = PageCount;
			double[] d = new double[4];
			// Starts the union of visible boxes with page 1. With pages [0 0 612 792] and [0 0 842
			// 595] the union becomes [0 0 842 792].
			PageNumber = 1; d[0] = VisiblePageSize.Left; d[1] = VisiblePageSize.Bottom; d[2] = VisiblePageSize.Right; d[3] = VisiblePageSize.Top;
			// Widens the union over the remaining pages; the loop leaves PageNumber at the last
			// page.
			for (int i=2; i<=c; i++)
			{
				PageNumber = i;
				if (VisiblePageSize.Left<d[0]) d[0] = VisiblePageSize.Left;
				if (VisiblePageSize.Bottom<d[1]) d[1] = VisiblePageSize.Bottom;
				if (VisiblePageSize.Right>d[2]) d[2] = VisiblePageSize.Right;
				if (VisiblePageSize.Top>d[3]) d[3] = VisiblePageSize.Top;
			}
			// Coordinates are written with the invariant culture, because ToString is given that
			// provider.
			SetInfo(0,ManifestStrings.ResolveString(-42071076),d[0].ToString(CultureInfo.InvariantCulture)+ManifestStrings.ResolveString(-42072029)+d[1].ToString(CultureInfo.InvariantCulture)+ManifestStrings.ResolveString(-42072029)+d[2].ToString(CultureInfo.InvariantCulture)+ManifestStrings.ResolveString(-42072029)+d[3].ToString(CultureInfo.InvariantCulture));
			for (int i=1; i<=c; i++)
			{
				PageNumber = i;
				// Each page's draw rectangle is set to its visible box before that page is
				// rendered.
				DrawRectangle.Text = VisiblePageSize.Text;
				// Records the page position, so page 2 of 5 gives "2" + separator + "5".
				SetInfo(0,ManifestStrings.ResolveString(-42072005),i.ToString()+ManifestStrings.ResolveString(-42072029)+c.ToString());
				// The rendered text is copied line by line, so line endings follow the writer's
				// NewLine.
				using (MemoryStream m = new MemoryStream(PdfOptionsProperty.SaveToBytes(ManifestStrings.ResolveString(-42072050))))
				{
					using (StreamReader n = new StreamReader(m))
					{
						string t;
						while((t=n.ReadLine())!=null) b.WriteLine(t);
					}
				}
			}
		}
		finally { b.Dispose(); }
	}

	/// <summary>
	/// Save the document to a temporary PDF file and then read that file back in.
	/// </summary>
	[Category("Operation")]
	internal virtual void ReloadFromSaved()
	{
		// Saves the document to a temp file and reads that file back, keeping passwords and the
		// page number.
		TempFile q = new TempFile(ManifestStrings.ResolveString(-42072034));
		int n;
		try
		{
			// Save picks its writer from the temp file's extension.
			Save(q.GetPath());
			ReadOptions y = new ReadOptions();
			try
			{
				// The saved copy is read with the Pdf module.
				y.Module = ImportModuleKind.Pdf;
				string s2 = null, s1 = null;
				if (encryption.EncryptionLevel!=0)
				{
					s2 = encryption.UserPassword;
					s1 = encryption.OwnerPassword;
					// The owner password is preferred for opening; the user password is used when
					// no owner password is set.
					y.Password = !string.IsNullOrEmpty(s1) ? s1 : s2;
				}
				n = PageNumber;
				Read(q.GetPath(),y);
				// Both passwords are written back after reading, so the reloaded document keeps
				// the same encryption settings.
				if (encryption.EncryptionLevel!=0)
				{
					Encryption.UserPassword = s2;
					Encryption.OwnerPassword = s1;
				}
			}
			finally { y.Dispose(); }
			// The temp file becomes the document's own temp file and is deleted when it is later
			// replaced.
			SetTempFile(q.TakePath());
		}
		finally { q.Dispose(); }
		// Later saves use incremental updates over the reloaded file.
		saveOptions.UseIncrementalUpdate = true;
		// The page number is restored only if it was at least 1.
		if (n>=1) PageNumber = n;
	}
	
	/// <summary>
	/// Serialize the document to a byte array.
	/// </summary>
	/// <returns>The document serialized to a byte array.</returns>
	[Category("Operation")]
	public virtual byte[] ToBytes() { return ToBytes(null); }
	
	/// <summary>
	/// Serialize the document to a stream.
	/// </summary>
	/// <returns>The document serialized to a stream.</returns>
	[Category("Operation")]
	public virtual System.IO.Stream ToStream() { return ToStream(null); }

	/// <summary>
	/// Writes the native format into a native buffer and wraps it as a stream of b bytes.
	/// </summary>
	internal System.IO.Stream ToStream(NativeCallDispatcher.DispatchCallback a)
	{
		PrepareForSave();
		long b = 0;
		MemoryHandle c = ImageGlueHelpers.ReadBuffer(nativeDocument,a,null,out b);
		GC.KeepAlive(this);
		return new NativeImageStream(c,b);
	}

	/// <summary>
	/// Flushes pending redraws and, in strict mode without incremental updates, merges each page's
	/// content streams. Both flags are switched off while this runs and restored afterwards, even
	/// on failure.
	/// </summary>
	private void PrepareForSave()
	{
		bool tiBool1 = saveOptions.GetOptimizeEnabled();
		bool tiBool2 = saveOptions.GetStrictEnabled();
		try
		{
			saveOptions.SetOptimizeEnabled(false);
			saveOptions.SetStrictEnabled(false);
			// The flush happens only when optimize was on when the call started.
			if (tiBool1) redrawer.Flush();
			if (tiBool2 && !saveOptions.UseIncrementalUpdate)
			{
				// Each page's content streams are merged into one.
				foreach (PageRef xc in IndirectObjectStore.Catalog.Pages.CollectPages()) xc.MergeContentStreams(false);
			}
		}
		finally
		{
			saveOptions.SetOptimizeEnabled(tiBool1);
			saveOptions.SetStrictEnabled(tiBool2);
			// The redrawer is reset after every save attempt, whether or not it succeeded.
			redrawer.ResetState();
		}
	}

	/// <summary>
	/// Read a document from a file.
	/// </summary>
	[Category("Operation")]
	public virtual void Read(string a)
	{
		// Uses temporary options with default settings and disposes them after the read.
		ReadOptions b = new ReadOptions();
		try { b.Read(this,a); }
		finally { b.Dispose(); }
	}
	
	/// <summary>
	/// Read a document from a file.
	/// </summary>
	/// <param name="a">The file to read.</param>
	/// <param name="b">The password to open the document with.</param>
	[Category("Operation")]
	public virtual void Read(string a,string b)
	{
		ReadOptions c = new ReadOptions();
		// The password is set before reading, and the temporary options are disposed afterwards.
		try { c.Password = b; c.Read(this,a); }
		finally { c.Dispose(); }
	}
	
	/// <summary>
	/// Read a document from a file.
	/// </summary>
	/// <param name="a">The file to read.</param>
	/// <param name="b">Read options.</param>
	[Category("Operation")]
	public virtual void Read(string a,ReadOptions b)
	{
		// Options supplied by the caller are not disposed here; with null, temporary options are
		// created and disposed.
		if (b!=null) b.Read(this,a);
		else { using (b = new ReadOptions()) b.Read(this,a); }
	}

	/// <summary>
	/// Replaces the document with the file at path, opened with password. When v3 is set, path
	/// becomes the document's temp file afterwards, whatever it was before. It returns the native
	/// error message, or null.
	/// </summary>
	internal string SetSecurity(string path,string password,bool v3,ReadOptions si)
	{
		string s = null;
		bool b1 = (si!=null) && (si.RepairCorrupt);
		int n = (si!=null) ? si.SkipRevisions : 0;
		try
		{
			// Reset deletes the recorded temp file, so the name is cleared first when it is the
			// file about to be read.
			if (v3 && (path==tempFileName)) tempFileName = null;
			Reset();
			// The repair flag is sent as 1 or 0, and the revision count goes through OffsetByOne.
			nativeDocument.ReadFromPath(path,password,((b1) ? 1 : 0),ImageGlueHelpers.OffsetByOne(n),null,out s);
			GC.KeepAlive(this);
		}
		finally { if (v3) tempFileName = path; }
		// Broken references are cleared only after a repair read that returned no error message.
		if (((string.IsNullOrEmpty(s)) & b1)) ClearBrokenReferences();
		return s;
	}
	
	/// <summary>
	/// After a repair read, replaces the content of each referenced non-font object on every page
	/// with a fixed atom. The visited set is shared across pages.
	/// </summary>
	private void ClearBrokenReferences()
	{
		Catalog xc = IndirectObjectStore.Catalog;
		HashSet<int> hs = new HashSet<int>();
		foreach (PageRef c in xc.Pages.CollectPages())
		{
			foreach (WebAlvetor.IG.Atoms.Atom os in c.CollectAtoms(ManifestStrings.ResolveString(-42072043),true,true,true,true,hs))
			{
				IndirectObject q = xc.ResolveObject(os);
				// Fonts are excluded; every other object that resolves has its content replaced.
				if (((q!=null) && (!(q is FontObject)))) q.Content = WebAlvetor.IG.Atoms.Atom.FromString(ManifestStrings.ResolveString(-42071968));
			}
		}
	}
	
	/// <summary>
	/// Converts a file into a temp file with a helper, then reads that temp file with the Pdf
	/// module. When b is set, it returns false without touching the document unless the extension
	/// is a known format.
	/// </summary>
	internal bool LoadFromFile(string a,bool b,ReadOptions e)
	{
		if (b && !ImageFileHelpers.IsKnownFormatName(Utilities.GetExtension(a).ToLowerInvariant())) return false;
		Reset();
		SessionOptions session = new SessionOptions();
		// The read options, when given, supply the conversion timeout and settings.
		if (e!=null) { session.Timeout = TimeSpan.FromMilliseconds(e.TimeoutMs,0); session.Settings = e.OpenOfficeParams; }
		try
		{
			TempFile q = new TempFile(ManifestStrings.ResolveString(-42072034));
			try
			{
				ImageFileHelpers.SaveImageFile(a,q,session);
				if (e!=null)
				{
					ImportModuleKind ic = e.Module;
					try
					{
						// The Pdf module is forced only for this read and restored in the finally
						// block, so the caller's options come back unchanged.
						e.Module = ImportModuleKind.Pdf;
						Read(q.GetPath(),e);
					}
					finally { e.Module = ic; }
				}
				else Read(q.GetPath(),(string)null);
				// The converted file stays on disk as the document's temp file.
				SetTempFile(q.TakePath());
			}
			finally { q.Dispose(); }
		}
		catch (WebAlvetor.ImageGlue.Internal.IGException) { throw; }
		catch (System.Exception c) { throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(c,true); }
		return true;
	}

	internal bool AddImageFile(string path,bool b,XRect2 wh,bool f,string i,double? l)
	{
		// When b is set, only the two fixed extensions are accepted; any other path returns false
		// before Reset.
		if (b && (!path.EndsWith(ManifestStrings.ResolveString(-42071928),StringComparison.OrdinalIgnoreCase)) && (!path.EndsWith(ManifestStrings.ResolveString(-42071929),StringComparison.OrdinalIgnoreCase)))
			return false;
		Reset();
		// The optional rectangle is passed as its builder's title, or null when it is missing.
		ImageGlueHelpers.RenderPage(this,path,(wh==null) ? null : wh.ToBuilder().GetTitle(),f,i,l);
		return true;
	}
	
	internal bool LoadImageFile(string a,bool b)
	{
		// When b is set, only the two fixed extensions are handled.
		if (b && (!Utilities.ExtensionMatchesAny(a,new string[]{ManifestStrings.ResolveString(-42071917),ManifestStrings.ResolveString(-42071826)}))) return false;
		Reset();
		DocumentImporter z = null;
		// The importer is disposed in the finally block, whether the import succeeds or fails.
		try { z = new DocumentImporter(); z.ImportToFile(this,a); return true; }
		catch (WebAlvetor.ImageGlue.Internal.IGException) { throw; }
		catch (System.Exception g) { throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(g,true); }
		finally { if (z!=null) z.Dispose(); }
	}

	/// <summary>
	/// Returns the box with its edges ordered so width and height are not negative. For left 100
	/// and right 20 the result has left 20 and right 100; a box with no area is returned with its
	/// edges unchanged.
	/// </summary>
	internal XRect2 NormalizeBox(XRect2 a)
	{
		double n1 = a.Left, n2 = a.Right;
		double n3 = a.Top, n4 = a.Bottom;
		if (a.HasArea)
		{
			if (a.Width<0) { double t = n2; n2 = n1; n1 = t; }
			if (a.Height<0) { double t = n3; n3 = n4; n4 = t; }
		}
		// Edges are passed as left, bottom, right, top.
		return XRect2.FromEdges(n1,n4,n2,n3);
	}
	
	/// <summary>
	/// Opens an image from a path, bytes or stream (in that priority) and, for two image types,
	/// places each frame on its own page. It returns true when at least one frame was placed.
	/// </summary>
	internal bool LoadDocument(string a,byte[] b,System.IO.Stream c,ReadOptions g,RenderContext2 i)
	{
		Reset();
		ManagedImage m = null;
		int n = 0;
		bool v3 = false;
		try
		{
			m = (a!=null) ? ManagedImage.OpenFile(a,g) : (b!=null) ? ManagedImage.OpenBytes(b,g) : ManagedImage.OpenStream(c,g);
			string s2 = m.ImageType;
			// Other image types place nothing and the method returns false.
			if ((s2==ManifestStrings.ResolveString(-42071814)) || (s2==ManifestStrings.ResolveString(-42071824)))
			{
				System.Text.StringBuilder s3 = null;
				// Orientation is reset before the bounds are read, and the bounds are normalized
				// so edges are ordered.
				m.AppliedOrientation = 0;
				string s = NormalizeBox(m.PhysicalBounds).Text;
				// g must not be null here. When size detection is off, the default size is used
				// and also recorded in the document info.
				if (!g.DetermineDocumentSize) { s = g.DefaultDocumentSize.Text; SetInfo(0,ManifestStrings.ResolveString(-42071863),s); }
				SetInfo(0,ManifestStrings.ResolveString(-42071850),ManifestStrings.ResolveString(-42061333));
				PageSize.Text = s;
				DrawRectangle.Text = s;
				// Walks the frames: the first comes from AddImageObject and each next one from
				// NextObject, until 0.
				for (int oi=AddImageObject(m); oi!=0; oi=NextObject(oi))
				{
					if (g.DetermineDocumentSize)
					{
						string s4 = GetInfo(oi,ManifestStrings.ResolveString(-42071750));
						// A frame with its own size overrides the running size; an empty value
						// keeps the previous frame's size.
						if (s4!=string.Empty) s = s4;
					}
					PageSize.Text = s;
					DrawRectangle.Text = s;
					++n;
					// Per-frame log text is concatenated, and the builder is created only when
					// there is text.
					string t = GetInfo(oi,ManifestStrings.ResolveString(-42071796));
					if (t.Length>0)
					{
						if (s3==null) s3 = new System.Text.StringBuilder(t); else s3.Append(t);
					}
					// The flag reflects the last frame read, and it decides whether its resolution
					// is copied in the finally block.
					v3 = GetInfo(oi,ManifestStrings.ResolveString(-42071778)) == ManifestStrings.ResolveString(-42045803);
					// The loop stops before adding a page when no further frame exists, so no
					// empty page is left at the end.
					if (!HasResource(oi)) break;
					CurrentPage = AddPage();
				}
				if (s3!=null) g.ImportLog = s3.ToString();
			}
		}
		catch (WebAlvetor.ImageGlue.Internal.IGException) { throw; }
		catch (System.Exception e) { throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(e,true); }
		finally
		{
			if (m!=null)
			{
				if (v3)
				{
					// i must not be null when the flag is set.
					i.SetDpiX(m.HorizontalResolution);
					i.SetDpiY(m.VerticalResolution);
				}
				// Only options and streams the image opened itself are disposed; the caller's g
				// and c stay open.
				ReadOptions t; m.DetachSource(out t,out System.IO.Stream s2);
				if ((t!=null) && (t != g)) t.Dispose();
				if ((s2!=null) && (s2 != c)) s2.Dispose();
			}
		}
		return n>0;
	}

	/// <summary>
	/// Read a document from a buffer.
	/// </summary>
	[Category("Operation")]
	public virtual void Read(byte[] a)
	{
		// Same pattern as the file overloads: temporary options are disposed after the read.
		ReadOptions b = new ReadOptions();
		try { b.Read(this,a); }
		finally { b.Dispose(); }
	}

	/// <summary>
	/// Read a document from a buffer.
	/// </summary>
	[Category("Operation")]
	public virtual void Read(byte[] a,string b)
	{
		ReadOptions c = new ReadOptions();
		try { c.Password = b; c.Read(this,a); }
		finally { c.Dispose(); }
	}

	/// <summary>
	/// Read a document from a buffer.
	/// </summary>
	[Category("Operation")]
	public virtual void Read(byte[] a,ReadOptions b)
	{
		// Caller options stay with the caller; with null, temporary options are used.
		if (b!=null) b.Read(this,a);
		else { using (b = new ReadOptions()) b.Read(this,a); }
	}
	
	/// <summary>
	/// Read a document from a stream.
	/// </summary>
	[Category("Operation")]
	public virtual void Read(System.IO.Stream a)
	{
		// Stream reads use temporary options that are disposed afterwards.
		ReadOptions b = new ReadOptions();
		try { b.Read(this,a); }
		finally { b.Dispose(); }
	}

	/// <summary>
	/// Read a document from a stream.
	/// </summary>
	/// <param name="a">The stream to read.</param>
	/// <param name="b">The password to open the document with.</param>
	[Category("Operation")]
	public virtual void Read(System.IO.Stream a,string b)
	{
		ReadOptions c = new ReadOptions();
		try { c.Password = b; c.Read(this,a); }
		finally { c.Dispose(); }
	}

	/// <summary>
	/// Read a document from a stream.
	/// </summary>
	/// <param name="a">The stream to read.</param>
	/// <param name="b">Read options.</param>
	[Category("Operation")]
	public virtual void Read(System.IO.Stream a,ReadOptions b)
	{
		// Caller options are not disposed; with null, temporary options are created and disposed.
		if (b!=null) b.Read(this,a);
		else { using (b = new ReadOptions()) b.Read(this,a); }
	}
	
	/// <summary>
	/// Set a document metadata entry.
	/// </summary>
	/// <param name="oi">Indirect object ID of the object to set this value in (zero for document info dictionary).</param>
	/// <param name="a">Name of the metadata entry.</param>
	/// <param name="b">The value to store.</param>
	[Category("Operation")]
	public virtual void SetInfo(int oi,string a,string b)
	{
		// An oi of zero targets the document info dictionary, per the parameter docs.
		nativeDocument.SetStringValue(oi,a,b);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Integer overload; each typed overload uses the matching native setter.
	/// </summary>
	[Category("Operation")]
	public virtual void SetInfo(int a,string b,int c)
	{
		nativeDocument.SetInt(a,b,c);
		GC.KeepAlive(this);
	}

	[Category("Operation")]
	public virtual void SetInfo(int a,string b,long c)
	{
		nativeDocument.SetLong(a,b,c);
		GC.KeepAlive(this);
	}

	[Category("Operation")]
	public virtual void SetInfo(int a,string b,double c)
	{
		nativeDocument.SetDouble(a,b,c);
		GC.KeepAlive(this);
	}

	[Category("Operation")]
	public virtual void SetInfo(int a,string b,DateTime c)
	{
		nativeDocument.SetDateTime(a,b,c);
		GC.KeepAlive(this);
	}
	
	/// <summary>
	/// Set a document metadata entry.
	/// </summary>
	/// <param name="a">Indirect object ID of the object to set this value in (zero for document info dictionary).</param>
	/// <param name="b">Name of the metadata entry.</param>
	/// <param name="c">The value to store.</param>
	[Category("Operation")]
	public void SetInfo(int a,string b,bool c)
	{
		// The boolean overload is the one ApplyDefaults uses.
		nativeDocument.SetBool(a,b,c);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Passes -1 to the overload that takes an argument.
	/// </summary>
	[Category("Operation")]
	public virtual int FindNext() { return FindNext(-1); }

	/// <summary>
	/// Clear the previous document state, and start a new one.
	/// </summary>
	[Category("Operation")]
	public virtual void Reset()
	{
		// Returns the document to a fresh state over the same handle; the managed wrappers stay
		// bound and are not rebuilt.
		if (isDisposed) return;
		// Pending image work is cancelled here, not awaited as in Dispose.
		imageCache.Cancel(TaskGroup.GetDefaultTimeout());
		if (disposables!=null)
		{
			int n = disposables.Count;
			while (n-- > 0) disposables[n].Dispose();
			// The list is dropped after its entries are disposed, so registration starts empty.
			disposables = null;
		}
		// Releases the native document content.
		nativeDocument.Release();
		formSettings.ResetCaches();
		redrawer.ResetState();
		SetFormatProvider(null);
		resourceTable.Clear();
		// Deletes any recorded temp file.
		SetTempFile(null);
		htmlOptions.ResetEngineSettings();
		messageHandler = null;
		fontHandler = null;
		// The handlers are now null, so this unregisters any native callbacks still attached.
		UpdateCallbacks();
		if (tempFileCache!=null) tempFileCache.ClearAll();
		if (previousFontSessions!=null)
		{
			for (int i=0; i<previousFontSessions.Count; i++)
			{
				InstalledFont.FontSession f = previousFontSessions[i];
				// Superseded sessions are released except the current one, which is released
				// below; the list is then emptied.
				if (f != fontSession) f.ReleaseRef(false,false);
			}
			previousFontSessions.Clear();
		}
		if (fontSession!=null)
		{
			// Same detach-then-release order as Dispose, and the field is cleared afterwards.
			nativeDocument.Attach(default(NativeFontStore),null);
			fontSession.ReleaseWorkerRef();
			fontSession.ReleaseRef(false, false);
			fontSession = null;
		}
		saveOptions.Release();
		// Sets this document-level entry to 0 before the defaults are reapplied.
		SetInfo(0,ManifestStrings.ResolveString(-42071703),0);
		// Restores the engine, timeout and form defaults that Initialize set.
		ApplyDefaults();
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Clear the error feedback status.
	/// </summary>
	[Category("Operation")]
	public virtual void ClearErrors() { ClearErrors((ErrorKinds)(-1)); }
	
	/// <summary>
	/// Clear the error feedback status.
	/// </summary>
	[Category("Operation")]
	public virtual void ClearErrors(ErrorKinds m1) { GetInfo(0,ManifestStrings.ResolveString(-42071687)+((int)m1).ToString(NumberFormatInfo.InvariantInfo)); }
	
	/// <summary>
	/// The page number (one is the first page).
	/// </summary>
	[Category("Settings")]
	[Description("The page number (one is the first page).")]
	public virtual int PageNumber
	{
		// Page numbers start at one.
		get { return nativeDocument.GetPageNumber(); }
		set
		{
			// Like CurrentPage, the redrawer scope is synced after the change.
			nativeDocument.SetPageNumber(value);
			GC.KeepAlive(this);
			if (GetRedrawer().IsEnabled()) GetRedrawer().SyncScope();
		}
	}
	
	/// <summary>
	/// The number of pages in the document.
	/// </summary>
	[Category("Settings")]
	[Description("The number of pages in the document.")]
	public virtual int PageCount { get { return nativeDocument.GetPageCount(); } }
	
	/// <summary>
	/// Copy from another document.
	/// </summary>
	[Category("Operation")]
	public virtual void CopyPagesFrom(Document2 a) { nativeDocument.CopyFrom(a.nativeDocument); GC.KeepAlive(this); GC.KeepAlive(a); }
	
	/// <summary>
	/// The current line options.
	/// </summary>
	[Category("Settings")]
	[Description("The current line options.")]
	public virtual string LineOptions
	{
		// The native option text is returned as it is.
		get { return nativeDocument.GetOptions(); }
		set
		{
			// The value is passed to the native LoadUrl call.
			nativeDocument.LoadUrl(value);
			GC.KeepAlive(this);
		}
	}
	
	/// <summary>
	/// The current measurement units.
	/// </summary>
	[Category("Settings")]
	[Description("The current measurement units.")]
	public virtual UnitType MeasurementUnits
	{
		// Enum.Parse throws ArgumentException if the native unit name is not a UnitType name.
		get { return (UnitType)Enum.Parse(typeof(UnitType), nativeDocument.GetUnits()); }
		set
		{
			string s = value.ToString();
			// Setting the current units does nothing, so the wrappers are not touched needlessly.
			if (nativeDocument.GetUnits()==s) return;
			nativeDocument.RunScript(s);
			// Position and rectangles are reapplied so they use the new units.
			UpdateUnits();
			GC.KeepAlive(this);
		}
	}
	
	/// <summary>
	/// Whether to measure from the top of the page.
	/// </summary>
	[Category("Settings")]
	[Description("Whether to measure from the top of the page.")]
	public virtual bool MeasureFromTop
	{
		// The native flag says whether coordinates are measured from the top.
		get { return nativeDocument.IsLoaded(); }
		set
		{
			// An unchanged value does nothing.
			if (nativeDocument.IsLoaded()==value) return;
			nativeDocument.SetEnabled(value);
			// Wrappers are reapplied so they use the new origin.
			UpdateUnits();
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Reapplies units, origin and page box to the position and to each rectangle, with true as the
	/// fourth argument, where the setters pass false. The crop box gets no page box.
	/// </summary>
	private void UpdateUnits()
	{
		if (drawPosition!=null) drawPosition.SetContext(MeasurementUnits,MeasureFromTop,PageSize,true);
		if (drawRectangle!=null) drawRectangle.Apply(MeasurementUnits,MeasureFromTop,PageSize,true,this);
		if (visibleSize!=null) visibleSize.Apply(MeasurementUnits,MeasureFromTop,null,true,this);
		if (pageSize!=null) pageSize.Apply(MeasurementUnits,MeasureFromTop,PageSize,true,this);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// The ID of the current color space.
	/// </summary>
	[Category("Settings")]
	[Description("The ID of the current color space.")]
	public virtual int ColorSpaceId
	{
		// Color space ID is read through GetSize and written through SetFlags.
		get { return nativeDocument.GetSize(); }
		set
		{
			nativeDocument.SetFlags(value);
			GC.KeepAlive(this);
		}
	}
	
	/// <summary>
	/// The private font store for font look-up and font addition in addition to the system font store.
	/// </summary>
	[Category("Settings")]
	[Description("The private font store for font look-up and font addition in addition to the system font store.")]
	public InstalledFont.FontSession PrivateFontStore
	{
		// The font session currently attached, or null.
		get { return fontSession; }
		set
		{
			// Assigning the current session does nothing.
			if (value != fontSession)
			{
				// A session cannot be attached to an unusable handle.
				if (nativeDocument.IsSatisfied()) throw new ObjectDisposedException(ManifestStrings.ResolveString(-42071737));
				if (fontSession!=null)
				{
					// The outgoing session is listed once, so it stays referenced until Reset or
					// Dispose releases it.
					if ((previousFontSessions==null) || (previousFontSessions.IndexOf(fontSession)<0))
					{
						if (previousFontSessions==null) previousFontSessions = new List<InstalledFont.FontSession>();
						previousFontSessions.Add(fontSession);
					}
				}
				// A null value sends a default store and a null callback, which detaches fonts.
				NativeFontStore iFrom = (value!=null) ? value.GetNativeSet() : default(NativeFontStore);
				WebAlvetor.IG.Internal.Gecko.GeckoWorker.StringCallback to = null;
				if (value!=null)
				{
					// A session not seen before receives the temp files from the latest superseded
					// session, or from the cache, and gets one ordinary reference. For example,
					// assigning A, then B, then A again does not add a second ordinary reference
					// to A, because A is already listed.
					if ((previousFontSessions==null) || (previousFontSessions.IndexOf(value)<0))
					{
						if ((previousFontSessions!=null) && (previousFontSessions.Count>0)) previousFontSessions[previousFontSessions.Count-1].TransferFrom(value,false);
						else if (tempFileCache!=null) value.AddFiles(tempFileCache);
						value.AddRef();
					}
					// A worker reference is added on every assignment; Reset and Dispose release
					// the current session's worker reference.
					value.AddWorkerRef();
					to = value.GetCallback();
				}
				fontSession = value;
				// The native side gets the new store and its callback.
				nativeDocument.Attach(iFrom,to);
				GC.KeepAlive(this);
			}
		}
	}

	/// <summary>
	/// Load a font file into the document.
	/// </summary>
	[Category("Operation")]
	public virtual int LoadFontFile(string path)
	{
		// A nonzero ID means success; an error message is thrown first, and zero gets a generic
		// failure.
		string s; int n = nativeDocument.amcd(path,out s);
		GC.KeepAlive(this);
		if (s!=null) throw WebAlvetor.ImageGlue.Internal.IGException.Create(s);
		if (n==0) throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42071715));
		return n;
	}

	/// <summary>
	/// Create a mask from the current drawing rectangle.
	/// </summary>
	[Category("Operation")]
	public virtual int AddMask(bool isTransparent)
	{
		// Color is needed besides the usual draw state.
		if (DrawRectangle==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059854));
		if (DrawColor==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42048983));
		if (DefaultTransformation==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42059897));
		double[] coords = new double[10];
		// The four corners of the draw rectangle fill eight values.
		PointD2.CopyCoordinates(DrawRectangle.GetCorners(),coords,4);
		// The first point is repeated at the end to close the outline, giving ten values, or five
		// points.
		coords[8] = coords[0];
		coords[9] = coords[1];
		return AddPolygonMask(coords,isTransparent);
	}

	/// <summary>
	/// Returns true when another object from the same source exists; LoadDocument uses it to decide
	/// whether to add a page.
	/// </summary>
	[Category("Operation")]
	public virtual bool HasResource(int oi)
	{
		// Pending web renderer pages take priority over the stored flag.
		if ((webRenderer!=null) && (webRenderer.HasMorePages(oi))) return true;
		return ReadBool(oi,ManifestStrings.ResolveString(-42071143));
	}

	[Category("Operation")]
	public virtual string GetPageText(string a)
	{
		// Returns empty when the current ID is not a page.
		PageRef b = IndirectObjectStore[CurrentPage] as PageRef;
		if (b==null) return string.Empty;
		return b.ExtractText(a);
	}

	[Category("Operation")]
	public virtual string GetPageText(PageRef.TextFormat a,bool b)
	{
		// Same guard as the overload above, with a format and a flag passed on.
		PageRef c = IndirectObjectStore[CurrentPage] as PageRef;
		if (c==null) return string.Empty;
		return c.ExtractText(a,b);
	}
	
	/// <summary>
	/// Set a unicode mapping.
	/// </summary>
	[Category("Operation")]
	public virtual void SetUnicodeMap(string a) { ImageGlueHelpers.ParseAndStoreInts(nativeDocument,a); GC.KeepAlive(this); }

	/// <summary>
	/// Set a unicode mapping.
	/// </summary>
	[Category("Operation")]
	public virtual void SetUnicodeMap(int[] a) { SetUnicodeMap(a,0,(a==null) ? 0 : a.Length,false); }

	/// <summary>
	/// Set a unicode mapping.
	/// </summary>
	/// <param name="a">The unicode mapping array.</param>
	/// <param name="b">The index of the first value.</param>
	/// <param name="c">The number of values to read.</param>
	[Category("Operation")]
	public virtual void SetUnicodeMap(int[] a,int b,int c) { SetUnicodeMap(a,b,c,false); }

	/// <summary>
	/// Set a unicode mapping.
	/// </summary>
	/// <param name="a">The unicode mapping array.</param>
	/// <param name="b">The index of the first value.</param>
	/// <param name="c">The number of values to read.</param>
	/// <param name="d">Passed on to the native document with the array.</param>
	[Category("Operation")]
	public virtual void SetUnicodeMap(int[] a,int b,int c,bool d)
	{
		// b and c must be non-negative, and b + c must not exceed the array length, where a null
		// array counts as length 0. For length 10, b = 8 and c = 3 give 11, which throws.
		if (b<0) throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42071676),b,ManifestStrings.ResolveString(-42046519));
		if (c<0) throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42071661),c,ManifestStrings.ResolveString(-42047047));
		if (b+c > ((a==null) ? 0 : a.Length)) throw new ArgumentException(ManifestStrings.ResolveString(-42047077),ManifestStrings.ResolveString(-42046991));
		// The native call gets the array, the range and the flag.
		nativeDocument.SetArray(a,b,c,d);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// The PDF Indirect Object Collection.
	/// </summary>
	[Category("Settings")]
	[Description("The PDF Indirect Object Collection.")]
	public virtual ObjectCollection IndirectObjectStore { get { return indirectObjects; } }

	/// <summary>
	/// The HTML and URL rendering options and control.
	/// </summary>
	[Category("Settings")]
	[Description("The HTML and URL rendering options and control.")]
	public virtual HtmlConverterSettings HtmlOptionsProperty { get { return htmlOptions; } }
	
	/// <summary>
	/// The save options and control.
	/// </summary>
	[Category("Settings")]
	[Description("The save options and control.")]
	public virtual ExportSettings3 SaveOptionsProperty { get { return saveOptions; } }
	
	/// <summary>
	/// The PDF rendering options and control.
	/// </summary>
	[Category("Settings")]
	[Description("The PDF rendering options and control.")]
	public virtual ColorModels PdfOptionsProperty { get { return pdfOptions; } }
	
	/// <summary>
	/// The document form and fields.
	/// </summary>
	[Category("Settings")]
	[Description("The document form and fields.")]
	public virtual FormDocument FormFields { get { return formSettings; } }	

	/// <summary>
	/// Page setters call this to reach the redrawer.
	/// </summary>
	public virtual WriteContext GetRedrawer() { return redrawer; }

	/// <summary>
	/// Pushes culture settings to the native side only when the provider reference changes.
	/// </summary>
	internal void SetFormatProvider(System.IFormatProvider s1)
	{
		if (formatProvider==s1) return;
		ImageGlueHelpers.ApplyCultureSettings(nativeDocument,s1);
		GC.KeepAlive(this);
		// The field is updated after the native call, so if that call throws, the old provider
		// stays recorded.
		formatProvider = s1;
	}

	/// <summary>
	/// The top level bookmark for the document.
	/// </summary>
	[Category("Settings")]
	[Description("The top level bookmark for the document.")]
	public virtual Bookmark TopBookmark { get; }

	/// <summary>
	/// Adds the image's engine as a pattern; an error message is thrown, otherwise the native
	/// result is returned.
	/// </summary>
	internal int ReadObjectAt(ManagedImage a)
	{
		string s; int n = nativeDocument.AddPattern(a.Engine,out s);
		GC.KeepAlive(this);
		GC.KeepAlive(a);
		if (s!=null) throw WebAlvetor.ImageGlue.Internal.IGException.Create(s);
		return n;
	}
	
	/// <summary>
	/// Passes the layer value to the native SetLimit.
	/// </summary>
	internal void SetLayer(int a)
	{
		nativeDocument.SetLimit(a);
		GC.KeepAlive(this);
	}
	
	/// <summary>
	/// Creates or drops each native callback only when its handler's presence differs from the
	/// callback's. Setting a handler when no callback exists registers one; clearing the handler
	/// unregisters it; swapping one non-null handler for another changes nothing, because the
	/// callbacks read the handler fields at call time.
	/// </summary>
	private void UpdateCallbacks()
	{
		if ((messageHandler!=null) != (messageCallbackHandle!=null))
		{
			// A new delegate bound to OnMessage is created, or null when the handler is gone.
			messageCallbackHandle = (messageHandler==null) ? null : new NativeHandle5.NotifyCallback(OnMessage);
			nativeDocument.SetOptions(messageCallbackHandle);
		}
		if ((fontHandler!=null) != (fontCallbackHandle!=null))
		{
			// The same for fonts, bound to OnFontRequest.
			fontCallbackHandle = (fontHandler==null) ? null : new NativeHandle5.OpenCallback(OnFontRequest);
			nativeDocument.SetMode(fontCallbackHandle);
		}
		GC.KeepAlive(this);
	}
	
	/// <summary>
	/// Forwards a native message to the handler and then releases a.
	/// </summary>
	internal void OnMessage(string message,object a)
	{
		if (messageHandler!=null)
		{
			// Exceptions from the handler are swallowed so they never reach native code.
			try { messageHandler(message,a); } catch { }
		}
		// a is released whether or not a handler is set.
		if (a!=null) NativeInterop.ReleaseComObject(a);
	}
	
	/// <summary>
	/// Forwards a native font request to the handler and sends the handler's answers back. Any
	/// exception stops the reply and is swallowed.
	/// </summary>
	internal void OnFontRequest(string a,string b,int c,bool d,nint e,int f,nint g,int h,nint i)
	{
		if (fontHandler==null) return;
		try
		{
			// The dictionary and settings are built from the native arguments before the handler
			// sees them.
			HtmlParameterDictionary j = new HtmlParameterDictionary(f,g,h,d); EmbedSettings k = new EmbedSettings(d,j);
			k.SetLocation(a,b); k.SetContentType((ContentKind)c);
			fontHandler(this,k);
			// Entries the handler leaves in the dictionary are exported for the reply.
			int[] l; HtmlParameterJSON[] m; j.ExportEntries(out l,out m);
			// Counts are 0 for null arrays, and the entry size comes from Marshal.SizeOf.
			nativeDocument.Initialize(b,e,l,(l==null) ? 0 : l.Length,Marshal.SizeOf(typeof(HtmlParameterJSON)),m,(m==null) ? 0 : m.Length,i);
		} catch { }
	}

	/// <summary>
	/// Records a as the temp file and deletes the previous one; null just deletes the current one.
	/// </summary>
	internal void SetTempFile(string a)
	{
		string s = tempFileName;
		tempFileName = a;
		// Deletion failures are ignored.
		if (s!=null) { try { File.Delete(s); } catch { } }
	}
	
	/// <summary>
	/// Registers an object for disposal by Reset or Dispose, in reverse order; null is ignored.
	/// </summary>
	internal void RegisterDisposable(System.IDisposable u)
	{
		if (u==null) return;
		// The list is created on first registration.
		if (disposables==null) disposables = new List<IDisposable>();
		disposables.Add(u);
	}
}
