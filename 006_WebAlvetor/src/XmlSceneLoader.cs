/*
 * Loads an XML scene from a file, optionally gzip-compressed, and draws it onto a Document2.
 * Render opens the source and creates the XmlReader. ReadRoot then skips to the root element,
 * passing matching processing instructions to the style-sheet reader, and builds the root
 * ViewportElement. ReadChildren turns the child tags under the current element into element
 * objects for a given parent. After reading, Render sizes the page from the viewport, flips the y
 * axis with a base transform and writes the root element through a ContentWriter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using WebAlvetor.ImageGlue.Internal;

internal sealed partial class XmlSceneLoader {

	/// <summary>
	/// The constructor does not set the viewport; Render takes the page size and transform from the
	/// one given to SetViewport.
	/// </summary>
	public XmlSceneLoader(string path) {
		settings = new ExportSettings2();
		loadContext = new ScopeStack(this);
		sourcePath = path;
		processingInstructions = new StyleSheetReader();
	}

	internal XmlReader GetReader() { return reader; }
	public ExportSettings2 GetSettings() { return settings; }
	public XRect2 GetViewport() { return viewport; }
	public void SetViewport(XRect2 rect) { viewport = rect; }
	public string GetSourcePath() { return sourcePath; }
	/// <summary>
	/// ColorParser looks up id references here and throws when an id is missing.
	/// </summary>
	public readonly Dictionary<string, ElementNode2> ElementsById = new Dictionary<string, ElementNode2>();
	public AffineMatrix3 GetBaseTransform() { return baseTransform; }
	public ScopeStack GetLoadContext() { return loadContext; }

	private void ReadRoot() {
		// Reads forward to the first element; processing instructions named igform found on the
		// way are parsed as style rules.
		while (reader.NodeType != XmlNodeType.Element) {
			reader.Read();
			if (reader.NodeType == XmlNodeType.ProcessingInstruction &&
				reader.Name == "igform") {
				processingInstructions.ReadRules(reader, sourcePath);
			}
		}
		// The root must have one of two local names, or loading fails.
		if (reader.LocalName != ManifestStrings.ResolveString(-42218218) && reader.LocalName != "Photomask") {
			throw IGException.Create(
				"Expected either a form or photomask at the root.");
		}
		rootViewport = new ViewportElement(this);
	}

	/// <summary>
	/// Expects the reader on the parent element. Returns at once for a self-closing tag and stops
	/// at the end tag named endElement, leaving the reader on it. Each recognised child is
	/// constructed with parent, added to list only if IsVisible, and the reader is then moved on
	/// one node.
	/// </summary>
	internal void ReadChildren(string endElement, ElementNode2 parent, System.Collections.Generic.List<ElementNode2> list) {

		// Move to the first child
		// if there are none (self-closing tag), we're done
		reader.MoveToElement();
		if (reader.IsEmptyElement || reader.Read() == false) {
			return;
		}

		ElementNode2 newElement;
		while (true) {
			if (reader.NodeType == XmlNodeType.EndElement) {
				// End tags with another name are stepped over, so the loop leaves only at its own
				// end tag or at the end of input.
				if (reader.LocalName == endElement || reader.Read() == false) {
					return;
				} else {
					continue;
				}
			}
			newElement = null;
			string name = reader.LocalName;
			if (name == "a") {
				newElement = new GroupElement18(parent);
			} else if (name == "g") {
				newElement = new GroupElement6(parent);
			} else if (name == ManifestStrings.ResolveString(-41996857)) {
				newElement = new EllipseElement2(parent);
			} else if (name == ManifestStrings.ResolveString(-42220019)) {
				newElement = new ExtendedPage(parent);
			} else if (name == ManifestStrings.ResolveString(-42217739)) {
				newElement = new ScriptedLayer(parent);
			} else if (name == ManifestStrings.ResolveString(-42243857)) {
				newElement = new BoundedLayout(parent);
			} else if (name == ManifestStrings.ResolveString(-42242576)) {
				newElement = new PathDataParser(parent);
			} else if (name == ManifestStrings.ResolveString(-42298132)) {
				newElement = new RoundedRectangle(parent);
			} else if (name == ManifestStrings.ResolveString(-42057207)) {
				newElement = ShapeElement4.Create(parent);
			} else if (name == ManifestStrings.ResolveString(-42217792)) {
				newElement = new EllipseElement(parent);
			} else if (name == ManifestStrings.ResolveString(-42267497)) {
				newElement = new ContainerLayout(parent);
			} else if (name == ManifestStrings.ResolveString(-42218455)) {
				newElement = new DashedStrokeElement(parent);
			} else if (name == ManifestStrings.ResolveString(-42050199)) {
				newElement = new ImageSourcePlugin(parent);
			} else if (name == ManifestStrings.ResolveString(-42281484)) {
				// Style rules embedded in the tree go to the same StyleSheetReader as the root's
				// processing instructions.
				processingInstructions.ReadRules(reader);
				if (reader.Read() == false) {
					return;
				}
			} else if (name == ManifestStrings.ResolveString(-42215168)) {
				newElement = new ToneCurveSampler(ContainerElement13.ReadAttributeSuffix(reader, this), parent);
			} else if (name == ManifestStrings.ResolveString(-42215147)) {
				newElement = new GradientElement3(ContainerElement13.ReadAttributeSuffix(reader, this), parent);
			} else if (name == ManifestStrings.ResolveString(-42215042)) {
				// This tag is skipped with its whole subtree; the loop resumes at the following
				// node without another Read.
				reader.Skip();
			} else if (name == ManifestStrings.ResolveString(-42218444)) {
				newElement = new PolylineElement(parent);
			} else if (name == ManifestStrings.ResolveString(-42219907)) {
				newElement = new TextPathElement(parent);
			} else if (name == ManifestStrings.ResolveString(-42218218)) {
				newElement = new ViewportElement(parent);
			} else if (name == ManifestStrings.ResolveString(-42219867)) {
				newElement = new DelegatingTagRenderer(parent);
			} else if (name == ManifestStrings.ResolveString(-42215095)) {
				newElement = new LabelledWidthElement(parent);
			} else {
				// An unrecognised tag is stepped into by a single Read, so its children are
				// handled as if they belonged to parent, and its end tag is stepped over later.
				if (reader.Read() == false) {
					return;
				}
			}
			if (newElement != null) {
				// Invisible elements are still constructed, which reads their content, but they
				// are left out of list.
				if (newElement.IsVisible()) {
					list.Add((newElement));
				}
				if (reader.Read() == false) {
					break;
				}
			}
		}
	}

	private static Stream OpenSource(string path) {
		// Paths ending in this suffix are fully decompressed into memory first.
		if (path.EndsWith(ManifestStrings.ResolveString(-42071929), StringComparison.OrdinalIgnoreCase)) {
			return new MemoryStream(GzipFileLoader.ReadGzipFile(path));
		}
		return File.OpenRead(path);
	}

	/// <summary>
	/// ignoreDtd turns off DTD validation and sends external entities to EmptyDtdResolver;
	/// otherwise the DTD is validated with no resolver, so external resources are not fetched.
	/// namespaces pre-declares prefixes so documents can use them without declaring them.
	/// </summary>
	private static XmlReader CreateReader(Stream input, bool ignoreDtd, Dictionary<string, string> namespaces) {
		XmlReaderSettings readerSettings = new XmlReaderSettings();
		readerSettings.DtdProcessing = DtdProcessing.Parse;
		if (ignoreDtd) {
			readerSettings.ValidationType = ValidationType.None;
			readerSettings.XmlResolver = new EmptyDtdResolver();
		} else {
			readerSettings.ValidationType = ValidationType.DTD;
			readerSettings.XmlResolver = null;
		}
		XmlParserContext context = null;
		if (namespaces != null) {
			XmlNamespaceManager mgr = new XmlNamespaceManager(new NameTable());
			foreach (var kv in namespaces) {
				mgr.AddNamespace(kv.Key, kv.Value);
			}
			context = new XmlParserContext(null, mgr, null, XmlSpace.None);
		}

		return XmlReader.Create(input, readerSettings, context);
	}

	private sealed class EmptyDtdResolver : XmlUrlResolver {
		/// <summary>
		/// Any non-null absolute URI yields an empty stream, so referenced DTDs and entities
		/// contribute nothing.
		/// </summary>
		public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn) {
			if (absoluteUri != null && absoluteUri.AbsoluteUri != null) {
				return new MemoryStream();
			}
			return base.GetEntity(absoluteUri, role, ofObjectToReturn);
		}
	}

	/// <summary>
	/// The reader exists only inside the try block and is closed and cleared after ReadRoot, so all
	/// XML reading has to happen while the root viewport is built. The ignore-DTD choice comes from
	/// the settings' IsVisible, and the namespace map from GetAliases.
	/// </summary>
	public void Render(Document2 document) {
		try {
			using (Stream input = OpenSource(sourcePath)) {
				reader = CreateReader(input, GetSettings().IsVisible(), GetSettings().GetAliases());
				ReadRoot();
			}
		} finally {
			if (reader != null) {
				reader.Close();
				reader = null;
			}
		}
		if (rootViewport == null) {
			throw IGException.Create("Couldn't find default form.");
		}
		document.PageSize.Width = viewport.Width;
		document.PageSize.Height = viewport.Height;
		document.CurrentPage = document.AddPage();
		// The root's view box goes through its string form, is transformed to the page size, and
		// is stored both as contentSize page info and as the draw rectangle.
		XRect2 viewBox = new XRect2(rootViewport.GetViewBox().ToString());
		viewBox.ApplyTransform(document.PageSize, default(ConvertFlags), default(ConvertMode));
		document.SetInfo(document.CurrentPage, "contentSize", viewBox.ToString());
		document.DrawRectangle.Text = viewBox.ToString();

		ContentWriter writer = new ContentWriter(document);
		// Negates y and shifts by the viewport height, so with a height of 800 a y of 0 lands at
		// 800 and a y of 800 lands at 0; x is shifted by viewport.Left.
		baseTransform = new AffineMatrix3(1.0, 0.0, 0.0, -1.0, viewport.Left, viewport.Height);
		writer.AppendMatrix(baseTransform);

		// Elements measure their lengths against these values, as RoundedRectangle does with
		// Store.Width and Store.Height.
		ContextHolder context = new ContextHolder();
		context.Store.Width = viewport.Width;
		context.Store.Height = viewport.Height;
		// Written with a null scope; Finish follows once the whole tree has been written.
		rootViewport.Write(writer, context, null);
		writer.Finish();
	}

	ScopeStack loadContext;
	string sourcePath;
	XmlReader reader;
	ViewportElement rootViewport;
	AffineMatrix3 baseTransform;
	/// <summary>
	/// Shared by ReadRoot and ReadChildren, so rules from processing instructions and from embedded
	/// tags collect in one reader.
	/// </summary>
	internal readonly StyleSheetReader processingInstructions;
	ExportSettings2 settings;
	XRect2 viewport;
}
