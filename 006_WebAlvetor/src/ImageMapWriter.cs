/*
 * Turns a stream of drawing callbacks into one markup document, reported as FormatKind.Html, plus
 * a stylesheet, a script and font and tile files in an output directory. SaveTo must come first:
 * it reads the settings, computes the resolution scale, opens the XmlWriter and leaves the outer
 * elements open until EndDocument closes them. For each page, SetOptions sets up the page matrices
 * and clears the per-page elements. The Add callbacks then register images, text, and filters
 * under digest keys and hand back reference strings through Validate. SetEncoding resolves those
 * references with FindEntry and writes the page. Graphics state lives in stateStack, and style
 * entries are deduplicated in entries and counted in entryCounts to pick the page's primary entry.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// The new() constraint on T0 is needed because FlushLayouts creates a fresh T0 for each flush.
/// </summary>
internal sealed class ImageMapWriter<T0,T1>:IMarkupHost,ChangeInfo,IDisposable
	where T0 : PdfImageSupport.ICodec<T0,T1>, new() {

	private static WeakReference<string> cachedScript;
	private PdfImageSupport.DisposableResource codecResource;
	private PdfImageSupport.ImageFlags imageFlags;
	private ExportSettings3 settings;
	private FormatKind formatKind;
	private XmlWriter xmlWriter;
	private TextWriter styleWriter;
	private ReportWriter2 scriptWriter;
	private BidiResolver bidiResolver;
	private string outputDirectory;
	private string urlPrefix;
	private string title;
	private ExportSettings3.GraphicPathMode graphicPathMode;
	private ExportSettings3.OutputFormatKind fontSubstitution;
	private Dictionary<string,string> fontNames;
	private Dictionary<string,TimedEntry<T0,T1>> entries;
	private Dictionary<string,HashedNameBase> elements;
	private Dictionary<string,int> entryCounts;
	private uint pageNumber;
	private AffineMatrix3 pageMatrix;
	private AffineMatrix3 flippedMatrix;
	private XRect2 pageBounds;
	private ElementRegistry registry;
	private double totalHeight;
	private uint nextElementId;
	private TimedEntry<T0,T1> primaryEntry;
	private StateStack<T0,T1> stateStack;
	private uint entrySequence;
	private uint sequence;
	private int imageQuality = 75;
	private double scaleX = 1.0;
	private double scaleY = 1.0;

	public ImageMapWriter(PdfImageSupport.DisposableResource a) {
		codecResource = a;
		// imageFlags is derived once from the codec resource and later feeds the colour-space
		// resolution in AddFilter.
		imageFlags = codecResource.Process((PdfImageSupport.ImageFlags)2827);
		formatKind = FormatKind.Html;
		fontNames = new Dictionary<string,string>();
		entries = new Dictionary<string,TimedEntry<T0,T1>>();
		elements = new Dictionary<string,HashedNameBase>();
		entryCounts = new Dictionary<string,int>();
		registry=new ElementRegistry();
		stateStack=new StateStack<T0,T1>();
		bidiResolver=new BidiResolver(default(BidiResolver.TextDirection),default(BidiResolver.EmbeddingLevel));
	}

	public void Dispose() {
		// ReleaseResources also runs from EndDocument, so every release there is guarded by a null
		// check; codecResource gets Finish there and Dispose only here.
		ReleaseResources();
		if(codecResource!=null) codecResource.Dispose();
	}

	FormatKind ChangeInfo.GetResult() {
		return formatKind;
	}

	void ChangeInfo.SaveTo(Document2 a, Stream b) {
		// settings must be assigned before ReadSettings, which reads it. ReadSettings in turn
		// supplies title and outputDirectory for BeginXml and the stylesheet and script files.
		// ComputeResolution supplies the scales that SetupPage later puts into pageMatrix.
		settings = a.SaveOptionsProperty;
		ReadSettings(a, b);
		ComputeResolution(a);
		BeginXml(b);
		WriteStylesheetLink();
		WriteScriptInclude();

		// Closes the element that BeginXml left open, so the stylesheet link and script include
		// sit inside it.
		xmlWriter.WriteFullEndElement();

		// These two elements stay open across all pages; EndDocument's first two closes match them
		// and its third closes the root.
		xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42291389));
		xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42291362));
		xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42281484),ManifestStrings.ResolveString(-42291372));
	}

	void ChangeInfo.EndDocument() {
		xmlWriter.WriteFullEndElement();
		xmlWriter.WriteFullEndElement();
		xmlWriter.WriteFullEndElement();

		// Side writers are closed before the XmlWriter, and ReleaseResources then disposes them
		// and drops the references.
		if (scriptWriter!=null) scriptWriter.Close();
		if (styleWriter!=null) styleWriter.Close();
		xmlWriter.Close();
		ReleaseResources();
	}

	void ChangeInfo.SetOptions(NativeStateWriter a) {
		// SetupPage must run first, since it rebuilds pageBounds and both matrices used below.
		SetupPage(a);
		// Element ids restart at 1 and the previous page's elements are disposed, so references
		// only resolve on the page that made them.
		nextElementId=1;
		foreach(HashedNameBase m in elements.Values) {
			IDisposable i=m as IDisposable;
			if(i!=null) i.Dispose();
		}
		elements.Clear();
		entryCounts.Clear();
		primaryEntry=null;
		// pageNumber starts at 0, so the first page becomes 1.
		pageNumber+=1;
		XRect2 b=XRect2.FromSpan(pageBounds.Left,pageBounds.Bottom,pageBounds.Width,pageBounds.Height);
		XRect2 e=new XRect2();
		// ResetState gets pageMatrix before the vertical flip below; the flip of both matrices
		// then uses the possibly rotation-swapped height.
		a.ResetState(pageMatrix,b,e);
		pageMatrix.ScaleWithOffset(1,-1);
		pageMatrix.Translate(0,pageBounds.Height);
		flippedMatrix.ScaleWithOffset(1,-1);
		flippedMatrix.Translate(0,pageBounds.Height);
		// Only pageMatrix gets the crop-box offset; flippedMatrix keeps the plain flip.
		if (a.GetSource().CropBox!=null) pageMatrix.Translate(pageBounds.Left,pageBounds.Bottom);

		// The state writer is disposed here once the page is set up.
		a.Dispose();
	}

	void ChangeInfo.SetEncoding(LayoutState a) {
		// A page writer from the save settings takes over the page header; otherwise the built-in
		// header is written.
		if (settings.writer.GetPageWriter()!=null) settings.writer.GetPageWriter().WritePage(pageNumber);
		else WritePageHeader(pageNumber);
		xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42291362));
		xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42281484),string.Format(ManifestStrings.ResolveString(-42291270),NumberFormatter.ToInvariantString(pageBounds.Width),NumberFormatter.ToInvariantString(pageBounds.Height)));
		// The inner content element is written only when the layout is initialized and has at
		// least one shape group.
		if(a.GetIsInitialized() && a.GetShapes().Length>0) {
			string p=string.Format(ManifestStrings.ResolveString(-42291224),NumberFormatter.ToInvariantString(pageBounds.Width),NumberFormatter.ToInvariantString(pageBounds.Height));
			xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42291362));
			xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42281484),string.Format(ManifestStrings.ResolveString(-42291256),p));
			// FindPrimaryElement caches its result in primaryEntry, so the second call returns the
			// cached entry.
			if (FindPrimaryElement()!=null) xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42292218),FindPrimaryElement().GetLabel());
			List<ShapeLayout<T0,T1>> r=new List<ShapeLayout<T0,T1>>();
			// q holds the lowest source id still queued, and uint.MaxValue means nothing is
			// queued. The final flush with uint.MaxValue writes whatever remains.
			uint q=uint.MaxValue;
			foreach(ItemGroup c in a.GetShapes()) { foreach(ArrayPair d in c.GetItems()) {
				if (d.GetSources()!=null && d.GetSources().Length>0) WriteSources(d,r,ref q);
				if (d.GetContexts()!=null && d.GetContexts().Length>0) WriteContexts(d,r,ref q);
			}}
			FlushLayouts(r,ref q,uint.MaxValue);
			xmlWriter.WriteFullEndElement();
		}
		xmlWriter.WriteFullEndElement();
		// A script block is added only when the script writer holds entries for this page.
		if(scriptWriter!=null && scriptWriter.GetEntries().ContainsKey(GetPageNumber())) {
			xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42292206));
			xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42043153),ManifestStrings.ResolveString(-42292113));
			xmlWriter.WriteString(string.Format(ManifestStrings.ResolveString(-42292111),scriptWriter.FormatKey(GetPageNumber())));
			xmlWriter.WriteFullEndElement();
		}
	}

	bool ChangeInfo.IsSupported(ImageOptions a) {
		// Each call uses up one element id. Dictionary.Add throws if the digest is already
		// registered.
		SnapshotReference b = new SnapshotReference(a,nextElementId++);
		elements.Add(b.GetDigest(),b);
		AffineMatrix3 p=new AffineMatrix3(a.GetPixelBuffer().NativeMatrix, a.GetPixelBuffer());
		p.Append(pageMatrix);
		// The vertical scale of the pixel buffer in page space becomes part of the style entry key
		// through FormatReference.
		double r=p.GetScaleY();
		a.Validate(FormatReference(b.GetDigest(),r));
		return true;
	}

	void ChangeInfo.AddResource(NativeTextRun a) {
		// In Image mode, text is rendered into a template, and an existing template with the same
		// digest is reused. Html5Canvas falls through to a shape layout, and every other mode
		// returns without registering or validating anything.
		switch (graphicPathMode) {
		case ExportSettings3.GraphicPathMode.Image: {
			TemplateRenderer<T0,T1> b=new TemplateRenderer<T0,T1>(GetEntry(),pageMatrix,nextElementId,registry);
			string m=b.RenderText(codecResource,a,new ElementRegistry.ElementFactory(CreateRenderer));
			HashedNameBase s;
			if (!elements.TryGetValue(b.GetDigest(),out s)) {
				IDrawingContext t = b.GetRenderer();
				ImageOutput.ExportOptions p = CreateExportOptions();
				t.SetTransform(in p);
				// The id is used up only when the template is new; a reused digest leaves
				// nextElementId unchanged.
				nextElementId++;
				elements.Add(b.GetDigest(),b);
			} else {
				// The new duplicate is disposed, and the stored renderer takes its place for the
				// reference string.
				b.Dispose();
				b=(TemplateRenderer<T0,T1>)s;
			}
			a.Validate(FormatReference(b.GetDigest(),m));
			return;
		}
		case ExportSettings3.GraphicPathMode.Html5Canvas:
			break;
		default:
			return;
		}
		// Shape layouts always use up an id, and WriteSources later orders them by source id.
		ShapeLayout<T0,T1> e=new ShapeLayout<T0,T1>(GetEntry(),pageMatrix,flippedMatrix,nextElementId++,registry);
		ImageOutput.ExportOptions o = CreateExportOptions();
		string r=e.Layout(a,null,in o,new ElementRegistry.ElementFactory(CreateRenderer));
		elements.Add(e.GetDigest(),e);
		a.Validate(FormatReference(e.GetDigest(),r));
	}

	void ChangeInfo.AddFilter(DeferredTag a) {
		TemplateRenderer<T0,T1> b;
		string g;
		PairStoreResultBase<T0,T1> q=GetEntry();
		PdfImageSupport.ImageEncoderFactory.ColorSettings i;
		// The key depends on the tag's space name and filter matrix, so tags sharing both reuse
		// one template and only call Render.
		string e = ElementBase2.BuildSourceKey(a, imageFlags, out i);
		HashedNameBase j;
		if (!elements.TryGetValue(e,out j)) {
			b = new TemplateRenderer<T0,T1>(q,pageMatrix,nextElementId,registry);
			g = b.Prepare(a,e,in i,new ElementRegistry.ElementFactory(CreateRenderer));
			IDrawingContext n = b.GetRenderer();
			ImageOutput.ExportOptions p = CreateExportOptions();
			n.SetTransform(in p);
			nextElementId++;
			elements.Add(b.GetDigest(),b);
		} else {
			b=(TemplateRenderer<T0,T1>)j;
			g=b.Render(a);
		}
		a.Validate(FormatReference(b.GetDigest(),g));
	}

	void ChangeInfo.AddLink(RuleSet a) {
		// AddLink, SaveState and RestoreState only change stateStack; their effect shows up
		// through GetEntry, which keys style entries on stateStack.Current().
		stateStack.ApplyFrame(new PdfImageSupport.ValueWrapper<T0,T1>(a, null));
	}

	void ChangeInfo.SaveState() {
		stateStack.Push();
	}

	void ChangeInfo.RestoreState() {
		stateStack.Pop();
	}

	bool ChangeInfo.TryAddFrame(FontDescriptor a) {
		// Every false return disposes the descriptor first. Fonts are refused when there is no
		// stylesheet, no PostScript name, or a Type3 font.
		if (styleWriter==null|| a.GetPostScriptName()==null || a.GetFontType()==FontDescriptor.FontFileType.Type3 ) {
			a.Dispose();
			return false;
		}
		// Standard substitution loads only the descriptor; other modes try the embedded file first
		// and fall back to the descriptor.
		if(fontSubstitution == ExportSettings3.OutputFormatKind.Standard) {
			if(!a.TryLoadDescriptor()) {
				a.Dispose();
				return false;
		   }
		} else {
			if(!a.TryLoadEmbeddedFile() && !a.TryLoadDescriptor()) {
				a.Dispose();
				return false;
		}	}
		if(!a.TryLoadMetrics()) {
			a.Dispose();
			return false;
		}
		stateStack.SetSpacing(a);
		// A font file is written only when a stream exists, IsItalic() is true and the PostScript
		// name is new. The method still returns true when nothing is written.
		if (a.GetStream()!=null && a.IsItalic() && !fontNames.ContainsKey(a.GetPostScriptName())){
			// fontNames.Count in the name keeps written names apart: the first font gets 0 and the
			// second gets 1.
			string b=string.Format(ManifestStrings.ResolveString(-42292158),a.GetDisplayName(),a.GetFontType().ToString(),NumberFormatter.ToInvariantString(fontNames.Count));
			b=b.Replace(' ','_');
			b=b.Replace('+','_');
			b=ToFileName(b);
			string u=Path.Combine(outputDirectory,b)+(a.GetFontType() == FontDescriptor.FontFileType.TrueType ? ManifestStrings.ResolveString(-42292049) : ManifestStrings.ResolveString(-42292144));
			// FileMode.Create overwrites a file that already has this name.
			using (FileStream n=new System.IO.FileStream(u,System.IO.FileMode.Create,System.IO.FileAccess.Write)) {
					FileIO.CopyStream(a.GetStream(),n);
			}
			styleWriter.WriteLine(ManifestStrings.ResolveString(-42292038));
			styleWriter.WriteLine(string.Format(ManifestStrings.ResolveString(-42292087),b));
			styleWriter.WriteLine(string.Format(ManifestStrings.ResolveString(-42292076),b));
			styleWriter.WriteLine(string.Format(ManifestStrings.ResolveString(-42291982),Path.GetFileName(u),(a.GetFontType() == FontDescriptor.FontFileType.TrueType ? ManifestStrings.ResolveString(-42291929) : ManifestStrings.ResolveString(-42292012))));
			styleWriter.WriteLine(ManifestStrings.ResolveString(-42011302));
			styleWriter.WriteLine();
			// Recording the name stops the same font from being written again in this document,
			// since fontNames is never cleared.
			fontNames.Add(a.GetPostScriptName(),b);
		}
		return true;
	}

	void ChangeInfo.SetPage(PathSegment2 a) {
	}

	void ChangeInfo.SetBlendMode(ImageColor a) {
		// Fill colours set the primary style and Stroke colours the secondary; any other source is
		// ignored.
		if (a.GetSource()==EventKind.Fill) {
			stateStack.SetPrimaryStyle(new PdfImageSupport.ColorSpaceInfo(a));
			return ;
		}
		if (a.GetSource()==EventKind.Stroke) {
			stateStack.SetSecondaryStyle(new PdfImageSupport.ColorSpaceInfo(a));
			return ;
		}
	}

	void ChangeInfo.SetLayer(CellOptions a) {
	}

	void ChangeInfo.SetStroke(StrokeParameters a) {
	}

	object IMarkupHost.GetWriterObject() {
		return xmlWriter;
	}

	bool IMarkupHost.TryWritePageHeader(uint a) {
		// Always reports success after writing the header.
		WritePageHeader(a);
		return true;
	}

	private void ReleaseResources() {
		if (settings != null) settings=null;
		if(scriptWriter!=null) {
			scriptWriter.Dispose();
			scriptWriter=null;
		}
		if(styleWriter!=null) {
			styleWriter.Dispose();
			styleWriter=null;
		}
		// The XmlWriter is only dropped here; EndDocument closes it before calling this.
		if(xmlWriter!=null) {
			xmlWriter=null;
		}

		if(pageBounds!=null) {
			pageBounds.Dispose();
			pageBounds=null;
		}
		if(elements!=null) {
			foreach(HashedNameBase n in elements.Values) {
				IDisposable c=n as IDisposable;
				if(c!=null) c.Dispose();
			}
			elements.Clear();
		}
		// The registry and codec are finished last, after the elements that may use them are
		// disposed.
		if(registry!=null) registry.DisposeAll();
		if(codecResource!=null) codecResource.Finish();
	}

	private void BeginXml(System.IO.Stream a) {
		XmlWriterSettings b=new XmlWriterSettings();
		// Indentation only affects layout; WriteRaw text from WriteContexts is passed through as
		// is.
		b.Indent=true;
		xmlWriter=XmlWriter.Create(a,b);
		xmlWriter.WriteStartDocument();
		xmlWriter.WriteDocType(ManifestStrings.ResolveString(-42054176), ManifestStrings.ResolveString(-42291914), ManifestStrings.ResolveString(-42291863), null);
		xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42054176), ManifestStrings.ResolveString(-42291887));
		xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42291788), ManifestStrings.ResolveString(-42052629), null, ManifestStrings.ResolveString(-42291838));
		xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42052629),ManifestStrings.ResolveString(-42291838));
			// This element is left open on return; SaveTo adds the link and script and then closes
			// it.
			xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42291813));
				xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42291818));
				xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42291731),ManifestStrings.ResolveString(-42291726));
					xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42291749),ManifestStrings.ResolveString(-42291755));
				xmlWriter.WriteEndElement();
				xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42294748));
					xmlWriter.WriteString(title);
				xmlWriter.WriteFullEndElement();
	}

	private void ReadSettings(Document2 b, System.IO.Stream c) {
		imageQuality = settings.LossyImageQuality;
		graphicPathMode = settings.GraphicPaths;
		// A zero mode defaults to Html5Canvas. Any other value outside Image, Html5Canvas and None
		// sets the field to Automatic and then throws.
		if (graphicPathMode==0) {
			graphicPathMode = ExportSettings3.GraphicPathMode.Html5Canvas;
		}
		else if (graphicPathMode!=ExportSettings3.GraphicPathMode.Image && graphicPathMode!=ExportSettings3.GraphicPathMode.Html5Canvas && graphicPathMode!=ExportSettings3.GraphicPathMode.None) {
			System.Exception x = WebAlvetor.ImageGlue.Internal.IGException.Create(string.Format(ManifestStrings.ResolveString(-42294736),graphicPathMode.ToString()));
			graphicPathMode = ExportSettings3.GraphicPathMode.Automatic;
			throw x;
		}
		fontSubstitution = settings.FontSubstitution;
		// A zero substitution mode defaults to Standard.
		if (fontSubstitution==0) fontSubstitution = ExportSettings3.OutputFormatKind.Standard;
		string k = LayoutHelpers.ResolveOutputPath(b, c, out outputDirectory, out urlPrefix);
		LayoutHelpers.PrepareDirectory(outputDirectory,true);
		// If the document gives no title, the output file name without extension is used. If no
		// output path is available either, title stays unset.
		if(!LayoutHelpers.TryGetTitle(b, out title)) {
			if(k!=null) title=Path.GetFileNameWithoutExtension(k);
		}
	}

	private bool OpenStylesheet() {
		// The stylesheet opens at most once, and only into an existing directory. A null
		// styleWriter later makes TryAddFrame refuse every font.
		if(outputDirectory!=null && styleWriter==null && Directory.Exists(outputDirectory)) {
			string a=Path.Combine(outputDirectory,GetStylesheetName());
			styleWriter=new System.IO.StreamWriter(a, false,System.Text.Encoding.UTF8);
		}
		return styleWriter!=null;
	}

	private bool OpenScriptWriter() {
		if(outputDirectory!=null && scriptWriter==null && Directory.Exists(outputDirectory)) {
			scriptWriter=new ReportWriter2(new System.IO.StreamWriter(Path.Combine(outputDirectory,GetScriptName()),false,System.Text.Encoding.UTF8));
			// Script headers are written only in Html5Canvas mode.
			if(graphicPathMode == ExportSettings3.GraphicPathMode.Html5Canvas) {
				scriptWriter.WriteHeaders();
			}
		}
		return scriptWriter!=null;
	}

	private void WriteStylesheetLink() {
		if (OpenStylesheet()) {
			xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42294659));
			xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42294712),ManifestStrings.ResolveString(-42294714));
			xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42043153), ManifestStrings.ResolveString(-42291755));
			xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42294697),GetUrlPrefix()+GetStylesheetName());
			xmlWriter.WriteEndElement();
		}
	}

	private void WriteScriptInclude() {
		if(OpenScriptWriter()) {
			xmlWriter.WriteComment(string.Format(ManifestStrings.ResolveString(-42294622), GetUrlPrefix() + ManifestStrings.ResolveString(-42294536)));
			string b;
			// The static weak reference shares the loaded script text across instances while it is
			// alive and reloads it from the manifest after collection. The text is written to the
			// output directory for every document.
			if(cachedScript == null) {
				b = LoadResource(ManifestStrings.ResolveString(-42294536));
				cachedScript=new WeakReference<string>(b);
			} else if (!cachedScript.TryGetTarget(out b)) {
				b = LoadResource(ManifestStrings.ResolveString(-42294536));
				cachedScript.SetTarget(b);
			}
			File.WriteAllText(Path.Combine(outputDirectory,ManifestStrings.ResolveString(-42294536)),b);
			xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42292206));
			xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42043153), ManifestStrings.ResolveString(-42292113));
			xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42294585),GetUrlPrefix()+GetScriptName());
			xmlWriter.WriteString(ManifestStrings.ResolveString(-42056028));
			xmlWriter.WriteFullEndElement();
		}
	}

	private static string LoadResource(string a) {
		// If the resource is missing, GetManifestResourceStream returns null and the StreamReader
		// constructor throws.
		using (Stream b=typeof(HashedNameBase).Assembly.GetManifestResourceStream(a)) {
			using (StreamReader e=new StreamReader(b)) {
				return e.ReadToEnd();
			}
		}
	}

	public void WritePageHeader(uint a) {
		xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42291362));
		xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42281484),ManifestStrings.ResolveString(-42294563));
		// The extra element is written only for pages after the first.
		if (a>1) {
			xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42294494));
			xmlWriter.WriteEndElement();
		}
		// Seven elements are open by here (this one and those nested inside it, plus the outer
		// one), and the seven closes at the end match them, so the header leaves the writer at the
		// same depth.
		xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42294469));
		xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42281484),ManifestStrings.ResolveString(-42294473));
		xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42294510));
			xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42294418));
				xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42294425));
					xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42294404),ManifestStrings.ResolveString(-42294450));
					xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42055065),ManifestStrings.ResolveString(-42042289));
					xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42056917));
					xmlWriter.WriteAttributeString(ManifestStrings.ResolveString(-42055690),ManifestStrings.ResolveString(-42294437));
					xmlWriter.WriteStartElement(ManifestStrings.ResolveString(-42041719));
					xmlWriter.WriteString(string.Format(ManifestStrings.ResolveString(-42294366),a));
					xmlWriter.WriteFullEndElement();
					xmlWriter.WriteFullEndElement();
				xmlWriter.WriteFullEndElement();
			xmlWriter.WriteFullEndElement();
		xmlWriter.WriteFullEndElement();
		xmlWriter.WriteFullEndElement();
		xmlWriter.WriteFullEndElement();
	}

	private void ComputeResolution(Document2 a) {
		// Each scale is 72 divided by the DPI. For example, 144 DPI gives 0.5 and 96 DPI gives
		// 0.75. The guards skip the division when it could overflow or lose all precision. Zero,
		// negative and NaN values fail both tests and keep a scale of 1.
		scaleX=1;
		double b = a.PdfOptionsProperty.DotsPerInchX;
		if (b!=72.0) {
			if (b<1.0 ? b*double.MaxValue>72.0 : b*2.220446049250313e-16<72.0) scaleX=72.0/b;
		}
		scaleY=1; double e = a.PdfOptionsProperty.DotsPerInchY;
		if (e!=72.0) {
			if (e<1.0 ? e*double.MaxValue>72.0 : e*2.220446049250313e-16<72.0) scaleY=72.0/e;
		}
	}

	private void SetupPage(NativeStateWriter a) {
		XRect2 b;
		PageRef e=a.GetSource();
		// CropBox wins over MediaBox; TrimBox and then ArtBox overwrite the bounds when present,
		// so ArtBox takes priority.
		b=e.CropBox ?? e.MediaBox;
		if (b==null) throw new InvalidOperationException(ManifestStrings.ResolveString(-42294339));
		pageBounds=new XRect2();
		pageBounds.Merge(LayoutHelpers.NormalizeBounds(b));
		b=e.TrimBox;
		if (b!=null) pageBounds.CopyFrom(b);
		b=e.ArtBox;
		if (b!=null) pageBounds.CopyFrom(b);
		AffineMatrix3 g;
		// m and p keep the size before the user unit is applied. For example, UserUnit 2 turns a
		// width of 612 into 1224, and pageMatrix then gets a factor of 2.
		double m = pageBounds.Width;
		double p = pageBounds.Height;
		if (pageBounds.Width>0 && pageBounds.Height>0) {
			double v = e.GetUserUnit();
			pageBounds.Magnify(v,v);
		}
		pageMatrix=new AffineMatrix3(scaleX,0,0,scaleY,0,0);
		if (m != pageBounds.Width || p != pageBounds.Height) {
			pageMatrix.ScaleWithOffset(pageBounds.Width/m,pageBounds.Height/p);
		}
		// flippedMatrix is copied before the page's own matrix is appended, so it carries only the
		// resolution and user-unit scaling.
		flippedMatrix = pageMatrix.Clone();
		g = new AffineMatrix3(a.GetMatrix().NativeMatrix, a.GetMatrix());
		double x, y, w;
		// Worked example: if the transformed width y is 612 and the norm's X is -3, then r is
		// 3/612, so OffsetX is -612. In general the offset is the transformed extent with the
		// norm's sign, or 0 when the norm component is 0.
		g.TransformVector(pageBounds.Width,pageBounds.Height,out y,out w);
		PointD i=a.GetMatrix().GetMatrixNorm();
		double r=Math.Abs(i.X/y);
		double s=Math.Abs(i.Y/w);
		g.OffsetX = r!=0 ? i.X/r : 0;
		g.OffsetY = s!=0 ? i.Y/s : 0;
		pageMatrix.Append(g);
		int t = e.Rotation;
		// For a 90 or 270 rotation, width and height are swapped after the matrices are built, so
		// only later uses see the swap.
		if (t==90 || t==270) {
			x=pageBounds.Width;
			pageBounds.Width=pageBounds.Height;
			pageBounds.Height=x;
		}
		// totalHeight adds up over all pages and is not reset here.
		totalHeight+=pageBounds.Height;
	}

	private void WriteContexts(ArrayPair a, List<ShapeLayout<T0,T1>> b, ref uint e) {
		XmlTextLayoutWriter<T0,T1> g=null;
		// One glyph layout is made per context. The finally block disposes them and the text
		// writer even when writing throws.
		GlyphRunLayout<T0,T1>[] i= new GlyphRunLayout<T0,T1>[a.GetContexts().Length];
		try {
			for (int m=0;m<a.GetContexts().Length;m++){
				i[m]=new GlyphRunLayout<T0,T1>(a.GetContexts()[m],this, pageMatrix);
			}
			g=new XmlTextLayoutWriter<T0,T1>(this, i);
			// Queued shapes with ids up to the text writer's maximum level are flushed first, so
			// they come before the text in the output.
			FlushLayouts(b,ref e,g.GetMaxLevel());
			g.WriteDocument(); xmlWriter.WriteRaw(g.GetOutput().ToString());
		} finally {
			ArrayDisposer.DisposeAll<GlyphRunLayout<T0,T1>>(i);
			if(g != null) g.Dispose();
		}
	}

	private void WriteSources(ArrayPair a, List<ShapeLayout<T0,T1>> b, ref uint e) {
		TemplateRenderer<T0,T1> g; ShapeLayout<T0,T1> m;
		foreach(ProcessingContext r in a.GetSources()) {
			HashedNameBase s=FindEntry(r.DocumentName());
			g=s as TemplateRenderer<T0,T1>;
			if(g!=null) {
				// A template's transform and bounds are restored from the third field of the
				// reference. Shapes with ids up to the template's id are flushed before its tile
				// is written.
				g.ParseState(GetSourceName(r.DocumentName()));
				FlushLayouts(b,ref e,g.Id);
				((TileFileWriter)g.GetRenderer()).WriteTile(g,xmlWriter,GetUrlPrefix());
			} else {
				m=s as ShapeLayout<T0,T1>;
				if(m!=null) {
					// e tracks the lowest queued id: it is reset when the queue is empty and
					// lowered when a smaller id arrives.
					if(b.Count<=0 || m.GetSourceId() < e) e=m.GetSourceId();
					b.Add(m);
	}	}	}	}

	private void FlushLayouts(List<ShapeLayout<T0,T1>> a, ref uint b, uint e) {
		// Nothing is due when the limit is below the lowest queued id.
		if(e<b) return;
		int g=0; bool i=false;
		uint m=uint.MaxValue;
		// With the uint.MaxValue limit, the whole queue is written, and sorting is needed whenever
		// there is more than one entry.
		if(e>=uint.MaxValue) {
			g=a.Count;
			if (g>1) i=true;
		} else {
			// Due layouts are swapped to the front of the list. The loop records whether they
			// arrived out of order, and m gets the lowest id among those left behind.
			for (int j=0;j<a.Count;j++) {
				ShapeLayout<T0,T1> n=a[j];
				if (n.GetSourceId()<=e) {
					if (j != g) {
						a[j]=a[g];
						a[g]=n;
					}
					if (i==false && g > 0 && n.GetSourceId()<a[g-1].GetSourceId()) i=true;
					g++;
			}else if(n.GetSourceId()<m) m=n.GetSourceId();}}
		if (g>0) {
			if (i) {
				a.Sort(0,g,new SequenceComparer());}
			T0 he=new T0();
			int ht = 0;
			for (int x=0;x<g;x++) {
				// Sorted ids are grouped where neighbours differ by at most 1. For example, ids 3,
				// 4, 5 and 9 give two writers: one for [3,4,5] and one for [9].
				if(x<g-1 && a[x+1].GetSourceId()-a[x].GetSourceId()<=1) continue;
				IndentedTableWriter<T0,T1> w=new IndentedTableWriter<T0,T1>(a,ht,x+1-ht,GetUrlPrefix());
				w.Write(this,he);
				ht=x+1;
			}
			a.RemoveRange(0,g);
		}
		// The new lowest pending id is m, which stays uint.MaxValue once the queue is empty.
		b=m;
	}

	private TimedEntry<T0,T1> GetEntry(double a) {
		TimedEntry<T0,T1> ttm=new TimedEntry<T0,T1>(stateStack.Current(),a);
		TimedEntry<T0,T1> n =null;
		// Entries are deduplicated by digest. Only a new scaled entry is registered with the
		// stylesheet, numbered by entrySequence; every request is counted, including reuses.
		if (!entries.TryGetValue(ttm.GetDigest(),out n)) {
			entries.Add(ttm.GetDigest(),ttm); ttm.Register(styleWriter,entrySequence++,this); CountEntry(ttm);
			return ttm;
		} else {
			CountEntry(ttm); return n;
	}	}

	private TimedEntry<T0,T1> GetEntry() {
		TimedEntry<T0,T1> ttm=new TimedEntry<T0,T1>(stateStack.Current());
		TimedEntry<T0,T1> n =null;
		// The unscaled variant stores new entries without registering them with the stylesheet.
		if (!entries.TryGetValue(ttm.GetDigest(),out n)) {entries.Add(ttm.GetDigest(),ttm); CountEntry(ttm); return ttm;}
		{CountEntry(ttm); return n;
	}	}

	private void CountEntry(TimedEntry<T0,T1> a) {
		int yjb;
		// Counts show how often each digest is requested on the current page, and
		// FindPrimaryElement uses them.
		if (!entryCounts.TryGetValue(a.GetDigest(),out yjb)) {
			entryCounts.Add(a.GetDigest(),1);
		} else {
			entryCounts[a.GetDigest()]=yjb+1;
	}	}

	private ImageOutput.ExportOptions CreateExportOptions() {
		return new ImageOutput.ExportOptions(codecResource, imageQuality, default(RenderFlag2));
	}

	private string FormatReference(string a, double b) {
		// The reference packs the element digest and the entry. FindEntry, FindElement and
		// GetSourceName read it back with HashUtil.ExtractWord at indexes 0, 1 and 2.
		return HashUtil.BuildMessage(a, GetEntry(b), null);
	}

	private string FormatReference(string a, string b) {
		return HashUtil.BuildMessage(a, GetEntry(), b);
	}

	public HashedNameBase FindEntry(string a) {
		string b = HashUtil.ExtractWord(a, 0, 2);
		// The indexer throws KeyNotFoundException for a digest that is not registered on the
		// current page.
		if(b != null) { return elements[b]; }
		return null;
	}

	public TimedEntry<T0,T1> FindElement(string a) {
		string b = HashUtil.ExtractWord(a, 1, 2);
		if(b != null) { return entries[b]; }
		return null;
	}

	public string GetSourceName(string a) {
		return HashUtil.ExtractWord(a, 2, 3);
	}

	private IDrawingContext CreateRenderer(GeometryOperation a, string b) {
		// Tiles get the page matrix current at creation time and are written into the output
		// directory.
		a.SetTransform(pageMatrix); return new TileFileWriter(a,b,outputDirectory);
	}

	public uint NextSequence() {
		// Pre-increment makes the first value 1.
		uint a = ++sequence;
		return a;
	}

	public System.Xml.XmlWriter GetXmlWriter() {
		return xmlWriter;
	}

	public System.IO.TextWriter GetTextWriter() {
		return styleWriter;
	}

	public ReportWriter2 GetMapWriter() {
		return scriptWriter;
	}

	public BidiResolver GetClipBounds() {
		return bidiResolver;
	}

	public uint GetPageNumber() {
		return pageNumber;
	}

	public Dictionary<string,string> GetRenderedNames() {
		return fontNames;
	}

	private string GetTitle() {
		return title;
	}

	private string GetUrlPrefix() {
		return urlPrefix;
	}

	private string GetStylesheetName() {
		// A title equal to the resource string gets a fixed base name; otherwise the sanitized
		// title is used. A null title yields just the suffix.
		return (title==ManifestStrings.ResolveString(-42294384) ? ManifestStrings.ResolveString(-42294279) : ToFileName(title))+ManifestStrings.ResolveString(-42294324);
	}

	private static string ToFileName(string a) {
		if (a==null) return a;
		// Invalid characters and both separator characters become '_'. For example, "a/b" becomes
		// "a_b" on every platform, because '/' is one of the two separators.
		foreach (char c in Path.GetInvalidFileNameChars()) a=a.Replace(c,'_');
		return a.Replace(Path.DirectorySeparatorChar,'_').Replace(Path.AltDirectorySeparatorChar,'_');
	}

	private string GetScriptName() {
		return (title==ManifestStrings.ResolveString(-42294384) ? ManifestStrings.ResolveString(-42294309) : ToFileName(title)) + ManifestStrings.ResolveString(-42194407);
	}

	public TimedEntry<T0,T1> FindPrimaryElement() {
		// The result is cached until SetOptions clears it. The winner is the entry with the
		// highest count that has a label; because the test is strictly greater, ties keep the
		// first one found.
		if(primaryEntry !=null) return primaryEntry;
		int n=0;
		foreach (string j in entryCounts.Keys) {
			if(entryCounts[j]>n) {
				TimedEntry<T0,T1> i=entries[j];
				if(i.GetLabel()!=null) {
					n=entryCounts[j];
					primaryEntry=i;
				}
			}
		}return primaryEntry;
	}

	private sealed class SequenceComparer:IComparer<ShapeLayout<T0,T1>> {
		private IComparer<uint> comparer=Comparer<uint>.Default;

		public SequenceComparer() {
		}
		public int Compare(ShapeLayout<T0,T1> a, ShapeLayout<T0,T1> b) {
			// Ascending source id order puts the prefix sorted in FlushLayouts in id order before
			// grouping.
			return this.comparer.Compare(a.GetSourceId(),b.GetSourceId());
		}
	}
}
