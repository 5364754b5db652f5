using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Text;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Internal;

/// <summary> Represents any entry in the PDF 'Annots' dictionary.
/// </summary>
[Category("Component")]
internal partial class Annotation2 : IndirectObject, IEquatable<Annotation2>
{
	private PageElement2 appearance;

	/// <summary> Gets the appearance element of the annotation.
	/// </summary>
	/// <returns>The appearance element.</returns>
	public PageElement2 GetAppearance()
	{
		return appearance;
	}

	private void SetAppearance(PageElement2 pageElement)
	{
		appearance = pageElement;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal XRect2 Rectangle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal PdfColor BackgroundColorCache;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal PdfColor BorderColorCache;

	/// <summary> Constructor
	/// </summary>
	internal Annotation2(NativeThingHandle parser, ObjectCollection e) : base(parser, e)
	{
		// set up the appearance element.
		SetAppearance(new PageElement2(this));
	}

	/// <summary>
	/// Annotations can only be created while the document's current page is a page object. They are
	/// registered in the object store before Page is assigned, so the page can refer to them.
	/// </summary>
	internal Annotation2(Document2 writer, string type) : base(string.Concat(ManifestStrings.ResolveString(-42426755), type, ManifestStrings.ResolveString(-42045697)))
	{
		// validate the writer
		if (!(writer.IndirectObjectStore[writer.CurrentPage] is PageRef))
		{
			throw new Exception(ManifestStrings.ResolveString(-42426792));
		}

		// create the annotation
		writer.IndirectObjectStore.AddObject(this);
		Page = writer.IndirectObjectStore[writer.CurrentPage] as PageRef;

		// set up the appearance element.
		SetAppearance(new PageElement2(this));
	}


	/// <summary> Instantiates a new annotation from a dictionary.
	/// </summary>
	/// <param name="parser">The native handle of the annotation.</param>
	/// <param name="o">The object collection holding the annotation.</param>
	/// <param name="multithreaded">True to create a generic annotation when the type is not recognized.</param>
	/// <returns>Returns the new Annotation, or null if the annotation type is not recognized.</returns>
	internal static Annotation2 Create(NativeThingHandle parser, ObjectCollection o, bool multithreaded)
	{
		Annotation2 annotation = null;
		string subType = parser.GetInfo(ManifestStrings.ResolveString(-42426723), null);
		if (subType != null)
		{
			// The subtype is first sorted by length and then by one distinguishing character, so
			// that at most one full string comparison is made. When a new subtype is added here,
			// its length and the character tested must tell it apart from the others in the same
			// group.
			switch (subType.Length)
			{
				case 6:
					switch (subType[3])
					{
						case 'g':
							if (subType == ManifestStrings.ResolveString(-42021142))
							{
								annotation = new ResourceContainer(parser, o);
							}
							break;
						case 'c':
							if (subType == ManifestStrings.ResolveString(-42072950))
							{
								annotation = new AtomBinding(parser, o);
							}
							break;
						case 'a':
							if (subType == ManifestStrings.ResolveString(-42021223))
							{
								annotation = new AnnotationElement3(parser, o);
							}
							break;
						case 'e':
							if (subType == ManifestStrings.ResolveString(-42046086))
							{
								annotation = new LinkBlock(parser, o);
							}
							break;
					}
					break;
				case 8:
					switch (subType[0])
					{
						case 'F':
							if (subType == ManifestStrings.ResolveString(-42021348))
							{
								annotation = new ChildContainerElement(parser, o);
							}
							break;
						case 'S':
							if (subType == ManifestStrings.ResolveString(-42021250))
							{
								annotation = new ParsedValueElement(parser, o);
							}
							break;
						case 'P':
							if (subType == ManifestStrings.ResolveString(-42021265))
							{
								annotation = new ImageJob(parser, o);
							}
							break;
					}
					break;
				case 5:
					switch (subType[0])
					{
						case 'S':
							if (subType == ManifestStrings.ResolveString(-42022418))
							{
								annotation = new TextLabelElement(parser, o);
							}
							break;
						case 'P':
							if (subType == ManifestStrings.ResolveString(-42070821))
							{
								annotation = new PropertyHolderElement(parser, o);
							}
							break;
					}
					break;
				case 4:
					switch (subType[3])
					{
						case 'k':
							if (subType == ManifestStrings.ResolveString(-42070748))
							{
								annotation = new AtomElement(parser, o);
							}
							break;
						case 't':
							if (subType == ManifestStrings.ResolveString(-42022451))
							{
								annotation = new WidgetAnnotation(parser, o);
							}
							break;
						case 'e':
							if (subType == ManifestStrings.ResolveString(-42022440))
							{
								annotation = new LineElement(parser, o);
							}
							break;
					}
					break;
				case 9:
					switch (subType[0])
					{
						case 'H':
							if (subType == ManifestStrings.ResolveString(-42021287))
							{
								annotation = new ParsedValueElement(parser, o);
							}
							break;
						case 'R':
							if (subType == ManifestStrings.ResolveString(-42021303))
							{
								annotation = new ImageHyperlinkElement(parser, o);
							}
							break;
						case 'S':
							if (subType == ManifestStrings.ResolveString(-42021191))
							{
								annotation = new ParsedValueElement(parser, o);
							}
							break;
						case 'U':
							if (subType == ManifestStrings.ResolveString(-42021207))
							{
								annotation = new ParsedValueElement(parser, o);
							}
							break;
					}
					break;
				case 7:
					if (subType == ManifestStrings.ResolveString(-42021343))
					{
						annotation = new OpacityElement(parser, o);
					}
					break;
				case 14:
					if (subType == ManifestStrings.ResolveString(-42021170))
					{
						annotation = new EmbeddedFileElement(parser, o);
					}
					break;
				case 2:
					if (subType == ManifestStrings.ResolveString(-42009251))
					{
						annotation = new AxisGizmo(parser, o);
					}
					break;
				case 3:
					if (subType == ManifestStrings.ResolveString(-42021136))
					{
						annotation = new AtomLayer(parser, o);
					}
					break;
			}
			// A recognised subtype returns at once and skips the generic fallback.
			if (annotation != null)
			{
				return annotation;
			}
		}

		// fallback if generic blob or no subtype..
		if ((multithreaded || !String.IsNullOrEmpty(parser.GetInfo(ManifestStrings.ResolveString(-42426650), null))))
		{
			annotation = new Annotation2(parser, o);
		}

		// done
		return annotation;
	}

	/// <summary> Applies the components of a color to the appearance element.
	/// </summary>
	/// <param name="color">The color to apply.</param>
	public void ApplyColor(PdfColor color)
	{
		GetAppearance().SetColor(color.Components);
	}

	/// <summary> Gets the default action of the annotation.
	/// </summary>
	/// <returns>The action, or null if there is none.</returns>
	public FormXObject GetDefaultAction()
	{
		return GetAction(ManifestStrings.ResolveString(-42059125), null);
	}

	/// <summary> Sets the default action of the annotation.
	/// </summary>
	/// <param name="action">The action, or null to remove it.</param>
	public void SetDefaultAction(FormXObject action)
	{
		SetAction(ManifestStrings.ResolveString(-42059125), null, action);
	}

	/// <summary> Gets an action of the annotation.
	/// </summary>
	/// <param name="name">The name of the action.</param>
	/// <param name="subName">The name of the action within a nested dictionary, or null.</param>
	/// <returns>The action, or null if there is none.</returns>
	public FormXObject GetAction(string name, string subName)
	{
		if (name == null)
		{
			return null;
		}
		// Actions are read from a dictionary on the annotation. When subName is given, the action
		// is looked up one level deeper, inside the nested dictionary named by name.
		Atom entry = Atom.GetChild(ResolveAtom(Atom.GetChild(Content, ManifestStrings.ResolveString(-42070976))), name);
		if (entry == null)
		{
			return null;
		}
		if (subName != null)
		{
			entry = Atom.GetChild(ResolveAtom(entry), subName);
		}
		return ResolveObject(entry) as FormXObject;
	}

	/// <summary> Gets all actions of the annotation, including those in nested dictionaries.
	/// </summary>
	/// <returns>The list of actions.</returns>
	public List<FormXObject> GetActions()
	{
		List<FormXObject> actions = new List<FormXObject>();
		DictAtom dict = ResolveAtom(Atom.GetChild(Content, ManifestStrings.ResolveString(-42070976))) as DictAtom;
		if (dict != null)
		{
			using (DictAtom.PairEnumerator pairs = dict.GetPairEnumerator())
			{
				while (pairs.MoveNext())
				{
					KeyValuePair<string, Atom> pair = pairs.Current;
					FormXObject action = ResolveObject(pair.Value) as FormXObject;
					if (action != null)
					{
						actions.Add(action);
					}
					else
					{
						DictAtom subDict = ResolveAtom(pair.Value) as DictAtom;
						if (subDict != null)
						{
							using (DictAtom.PairEnumerator subPairs = subDict.GetPairEnumerator())
							{
								while (subPairs.MoveNext())
								{
									KeyValuePair<string, Atom> subPair = subPairs.Current;
									FormXObject subAction = ResolveObject(subPair.Value) as FormXObject;
									if (subAction != null)
									{
										actions.Add(subAction);
									}
								}
							}
						}
					}
				}
			}
		}
		return actions;
	}

	/// <summary> Sets or removes an action of the annotation.
	/// </summary>
	/// <param name="name">The name of the action.</param>
	/// <param name="subName">The name of the action within a nested dictionary, or null.</param>
	/// <param name="action">The action, or null to remove it.</param>
	public void SetAction(string name, string subName, FormXObject action)
	{
		// The action dictionary, and the nested dictionary when there is one, are created if
		// missing. Even a removal can therefore leave an empty dictionary behind.
		DictAtom dict = ResolveAtom(Atom.GetChild(Content, ManifestStrings.ResolveString(-42070976))) as DictAtom;
		if (dict == null)
		{
			dict = new DictAtom();
			Atom.SetChild(Content, ManifestStrings.ResolveString(-42070976), dict);
		}
		if (subName != null)
		{
			DictAtom subDict = ResolveAtom(Atom.GetChild(dict, name)) as DictAtom;
			if (subDict == null)
			{
				subDict = new DictAtom();
				Atom.SetChild(dict, name, subDict);
			}
			if (action == null)
			{
				Atom.RemoveChild(subDict, subName);
				return;
			}
			Atom.SetChild(subDict, subName, new ReferenceAtom2(action));
			return;
		}
		if (action == null)
		{
			Atom.RemoveChild(dict, name);
			return;
		}
		Atom.SetChild(dict, name, new ReferenceAtom2(action));
	}

	private protected ReferenceNode2 CreateEmbeddedFile(FileInfo file)
	{
		string path = file.FullName;
		StreamObject stream = new StreamObject(ObjectSoup, path);
		// Only streams longer than 64 encoded bytes get the extra IsWellFormed call; smaller ones
		// skip it.
		if (stream.EncodedLength > 64)
		{
			stream.IsWellFormed();
		}
		ReferenceNode2 node = new ReferenceNode2(stream);
		node.SetName(ManifestStrings.ResolveString(-42022099));
		node.SetLabel(GetMimeType(path));
		node.SetArticle(new ArticleElement(node, CreateMode.adopt_contents));
		// The length is cast to int, so a file of more than int.MaxValue bytes gives a wrapped
		// size.
		node.GetArticle().SetLevel((int)file.Length);
		node.GetArticle().SetDescription(StringAtom.FormatDate(file.LastWriteTimeUtc));
		node.GetArticle().SetTitle(StringAtom.FormatDate(file.CreationTimeUtc));
		return node;
	}

	private protected ReferenceNode2 CreateEmbeddedFile(byte[] data, string name, DateTime modified, DateTime created)
	{
		StreamObject stream = new StreamObject(ObjectSoup, data);
		if (stream.EncodedLength > 64)
		{
			stream.IsWellFormed();
		}
		ReferenceNode2 node = new ReferenceNode2(stream);
		node.SetName(ManifestStrings.ResolveString(-42022099));
		node.SetLabel(GetMimeType(name));
		node.SetArticle(new ArticleElement(node, CreateMode.adopt_contents));
		node.GetArticle().SetLevel(data.Length);
		node.GetArticle().SetDescription(StringAtom.FormatDate(modified));
		node.GetArticle().SetTitle(StringAtom.FormatDate(created));
		return node;
	}

	private protected static string GetMimeType(string name)
	{
		return GetMimeType(name, name.Length);
	}

	/// <summary>
	/// Only the last four characters are compared, ignoring case, against the known extensions.
	/// Names shorter than 4 characters, and extensions that are not listed, give null.
	/// </summary>
	private protected static string GetMimeType(string name, int length)
	{
		if (length < 4)
		{
			return null;
		}
		int start = length - 4;
		if (string.Compare(name, start, ManifestStrings.ResolveString(-42072034), 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
		{
			return ManifestStrings.ResolveString(-42426638);
		}
		if (string.Compare(name, start, ManifestStrings.ResolveString(-42071063), 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
		{
			return ManifestStrings.ResolveString(-42426684);
		}
		if (string.Compare(name, start, ManifestStrings.ResolveString(-42426568), 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
		{
			return ManifestStrings.ResolveString(-42426569);
		}
		if (string.Compare(name, start, ManifestStrings.ResolveString(-42426600), 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
		{
			return ManifestStrings.ResolveString(-42426601);
		}
		if (string.Compare(name, start, ManifestStrings.ResolveString(-42426524), 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
		{
			return ManifestStrings.ResolveString(-42426509);
		}
		if (string.Compare(name, start, ManifestStrings.ResolveString(-42426557), 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
		{
			return ManifestStrings.ResolveString(-42426530);
		}
		return null;
	}

	/// <summary>
	/// The inset is passed as negative offsets to SetBottomRight.
	/// </summary>
	private protected static XRect2 GetBounds(double[] points, double inset)
	{
		XRect2 bounds = GetBounds(points);
		bounds.SetBottomRight(-inset, -inset);
		return bounds;
	}

	/// <summary>
	/// Points are interleaved x,y pairs. Even indices widen left and right, odd indices widen
	/// bottom and top. For example, {1,5, 3,2} gives left 1, right 3, bottom 2, top 5. An empty
	/// array leaves the MaxValue and MinValue sentinels in place.
	/// </summary>
	private protected static XRect2 GetBounds(double[] points)
	{
		XRect2 bounds = new XRect2();
		bounds.Left = double.MaxValue;
		bounds.Right = double.MinValue;
		bounds.Top = double.MinValue;
		bounds.Bottom = double.MaxValue;
		for (int i = 0; i < points.Length; i++)
		{
			if (i % 2 == 0)
			{
				bounds.Left = Math.Min(bounds.Left, points[i]);
				bounds.Right = Math.Max(bounds.Right, points[i]);
			}
			else
			{
				bounds.Bottom = Math.Min(bounds.Bottom, points[i]);
				bounds.Top = Math.Max(bounds.Top, points[i]);
			}
		}
		return bounds;
	}

	/// <summary> Test whether the two Annotations are the same.
	/// </summary>
	/// <param name="other">The annotation to test.</param>
	/// <returns>True if the Annotations are the same.</returns>
	[Category("Settings"), Description("Test whether the two Annotations are the same.")]
	public bool Equals(Annotation2 other)
	{
		return base.Equals(other);
	}

	/// <summary> The sub-type of Annotation.
	/// </summary>
	[Category("Settings"), Description("The sub-type of Annotation.")]
	public string Subtype
	{
		get;
	}

	/// <summary> The visible text of the annotation.
	/// </summary>
	[Category("Settings"), Description("The visible text of the annotation.")]
	public string Contents
	{
		get;
	}

	/// <summary> The full name of any form field associated with this annotation.
	/// </summary>
	[Category("Settings"), Description("The full name of any form field associated with this annotation.")]
	public string FieldFullName
	{
		get;
	}

	/// <summary> The field type of any form field associated with this annotation.
	/// </summary>
	[Category("Settings"), Description("The field type of any form field associated with this annotation.")]
	public FormFieldType FieldType
	{
		get
		{
			FormFieldType fieldType = FormField3.ReadFieldType(NativeBridge);
			// Keeps this object reachable until the native call has returned, so the finaliser
			// cannot release the native handle while the call is still using it.
			GC.KeepAlive(this);
			return fieldType;
		}
	}

	/// <summary> The value of any form field associated with this annotation.
	/// </summary>
	[Category("Settings"), Description("The value of any form field associated with this annotation.")]
	public string FieldValue
	{
		get { string value = NativeBridge.GetPropString(LookupKeys3.LookupKey020, 0); GC.KeepAlive(this); return value; }
		set
		{
			NativeBridge.SetPropString(LookupKeys3.LookupKey020, 0, value);
			GC.KeepAlive(this);
		}
	}

	/// <summary> The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.
	/// </summary>
	[Category("Settings"), Description("The rotation of the annotation in degrees counterclockwise to the page - a multiple of 90.")]
	public int Rotation
	{
		get
		{
			return GetInt(ManifestStrings.ResolveString(-42426450));
		}
		set
		{
			// Any multiple of 90 is accepted, including negative values and values above 360. Zero
			// is also accepted.
			if ((value % 90) != 0)
			{
				throw new ArgumentException(ManifestStrings.ResolveString(-42426436));
			}
			SetInt(ManifestStrings.ResolveString(-42426473), value);
		}
	}

	/// <summary> The background color of the field. 
	/// <br />A color of null is interpreted as transparent.
	/// </summary>
	[Category("Settings"), Description("The background color of the field. ")]
	public PdfColor BackgroundColor
	{
		get
		{
			return QuickColor(ManifestStrings.ResolveString(-42426396), ref BackgroundColorCache, delegate (PdfColor a, object b) { ((Annotation2)b).BackgroundColor = a; });
		}
		set
		{
			QuickColorSet(ManifestStrings.ResolveString(-42426396), ref BackgroundColorCache, value);
		}
	}

	/// <summary> The border color of the field. 
	/// <br />A color of null is interpreted as transparent.
	/// </summary>
	[Category("Settings"), Description("The border color of the field. ")]
	public PdfColor BorderColor
	{
		get
		{
			return QuickColor(ManifestStrings.ResolveString(-42426378), ref BorderColorCache, delegate (PdfColor a, object b) { ((Annotation2)b).BorderColor = a; });
		}
		set
		{
			QuickColorSet(ManifestStrings.ResolveString(-42426378), ref BorderColorCache, value);
		}
	}

	private void QuickColorSet(string name, ref PdfColor color, PdfColor color_)
	{
		// When null or a different colour object replaces the cached one, the old object is detached from
		// its handler and the cache is cleared. Later edits to the old object then no longer write
		// into this annotation.
		if (color != null && color_ != color)
		{
			color.SetChangeHandler(null, null);
			color = null;
		}

		// A null colour is treated the same as colour space None and is written as the fixed "no
		// colour" value.
		PdfColor.Space space = (color_ == null) ? PdfColor.Space.None : color_.ColorSpace;
		if (space == PdfColor.Space.None)
		{
			SetValue(name, ManifestStrings.ResolveString(-42027907));
			return;
		}

		switch (space)
		{
			case PdfColor.Space.Gray:
			case PdfColor.Space.RGB:
			case PdfColor.Space.CMYK:
				SetValue(name, color_.ToAtoms().ToString());
				return;
			// Only gray, RGB and CMYK can be stored. Any other colour space throws and leaves the
			// stored value unchanged.
			default:
				throw new ArgumentException(ManifestStrings.ResolveString(-42426432));
		}
	}

	private PdfColor QuickColor(string s, ref PdfColor c, PdfColor.ColorChangedHandler ch)
	{
		// The stored value is parsed only on first access and then cached. A missing or empty
		// array returns null and is not cached, so it is read again next time.
		if (c == null)
		{
			ArrayAtom arr_ = Atom.FromString(GetValue(s)) as ArrayAtom;
			if (arr_ == null || arr_.Count <= 0) { return null; }
			c = PdfColor.FromAtoms(arr_);
			// The handler writes edits made to the returned colour back through the property
			// setter, so mutating the colour updates the annotation.
			if (ch != null)
			{
				c.SetChangeHandler(ch, this);
			}
		}
		return c;
	}

	/// <summary> The array entry of the annotation. A value of null removes the entry.
	/// </summary>
	[Category("Settings"), Description("The background color of the field. ")]
	public ArrayAtom Entries
	{
		get
		{
			return ResolveAtom(Atom.GetChild(Content, ManifestStrings.ResolveString(-42070954))) as ArrayAtom;
		}
		set
		{
			if (value == null)
			{
				Atom.RemoveChild(Content, ManifestStrings.ResolveString(-42070954));
				return;
			}
			Atom.SetChild(Content, ManifestStrings.ResolveString(-42070954), value);
		}
	}

	/// <summary> Returns the option values of any form field associated with this annotation.
	/// </summary>
	/// <returns>The option values.</returns>
	[Category("Settings")]
	public string[] GetOptionValues()
	{
		string text = NativeBridge.GetPropString(LookupKeys3.LookupKey022, 0);
		GC.KeepAlive(this);
		return Utilities.SplitUnescape(text, ManifestStrings.ResolveString(-42047742));
	}

	/// <summary> The Page on which this annotation is located.
	/// </summary>
	[Category("Settings"), Description("The Page on which this annotation is located.")]
	public PageRef Page
	{
		get;
		set
		{
			PageRef origPage = Page;
			if (!Object.Equals(value, origPage))
			{
				// The old page's array may hold this annotation more than once. Every copy is
				// removed so the annotation is left on only one page.
				ArrayAtom annots = ((origPage != null) ? ResolveAtom(Atom.GetChild(origPage.Content, ManifestStrings.ResolveString(-42024203))) as ArrayAtom : null);
				if (annots != null)
				{
					ReferenceAtom2 thisRef = new ReferenceAtom2(this);
					while (annots.Remove(thisRef)) { };
				}
				// The back-reference is written even when value is null, so clearing the page
				// still leaves an entry that refers to null.
				Atom.SetChild(Content, ManifestStrings.ResolveString(-42071027), new ReferenceAtom2(value));

				if (value != null)
				{
					annots = ResolveAtom(Atom.GetChild(value.Content, ManifestStrings.ResolveString(-42024203))) as ArrayAtom;
					if (annots == null)
					{
						// A page that has no annotation array yet is given an empty one before
						// this annotation is appended.
						annots = (ArrayAtom)Atom.SetChild(value.Content, ManifestStrings.ResolveString(-42024203), new ArrayAtom());
					}
					annots.Append(new ReferenceAtom2(this));
				}
			}
		}
	}

	/// <summary> The rectangle which defines the position and area of the annotation on the page.
	/// </summary>
	[Category("Settings"), Description("The rectangle which defines the position and area of the annotation on the page.")]
	public XRect2 Rect
	{
		get;
		set
		{
			if (value == null)
			{
				throw new NullReferenceException();
			}

			XRect2 currentBounds = Rect;
			Rectangle.ApplyLayout(value);
		}
	}

	/// <summary> The default text direction.
	/// </summary>
	[Category("Settings"), Description("The default text direction.")]
	public TextStyle3.Justification DefaultTextDirection
	{
		set
		{
			NativeBridge.SetPropInt32(LookupKeys3.LookupKey031, 0, (int)value);
			GC.KeepAlive(this);
		}
	}

	/// <summary> Throws an exception if an error was recorded for this annotation.
	/// </summary>
	[Category("Settings")]
	public void ThrowIfError()
	{
		string resultString = NativeBridge.GetPropString(LookupKeys3.LookupKey030, 0);
		GC.KeepAlive(this);
		if (!String.IsNullOrEmpty(resultString))
		{
			throw IGException.Create(ManifestStrings.ResolveString(-42427329) + resultString);
		}
	}

	/// <summary> Deletes the annotation from the document.
	/// </summary>
	[Category("Settings")]
	public void Delete()
	{
		// The two native properties are deleted before the object is removed from the root.
		NativeBridge.DeleteProp(LookupKeys3.LookupKey023, 0);
		NativeBridge.DeleteProp(LookupKeys3.LookupKey005, 0);
		Soup.GetRootHandle().DeletePage(ObjectId);
		GC.KeepAlive(this);
	}

	/// <summary> Makes the document's current page and drawing rectangle match the annotation.
	/// </summary> 
	/// <returns>Returns true if the annotation has a document and a page.</returns>
	[Category("Settings")]
	public bool Synchronize()
	{
		// Returns false and leaves the document untouched when either the document or the page is
		// missing.
		if (Document == null || Page == null) { return false; }

		Document.CurrentPage = Page.ObjectId;
		Document.DrawRectangle.Text = Rect.Text;
		return true;
	}

	/// <summary> The Annotation Flags entry.
	/// </summary>
	[Category("Settings"), Description("The Annotation Flags entry.")]
	public FormFieldFlags Flags
	{
		get
		{
			return (FormFieldFlags)GetInt(ManifestStrings.ResolveString(-42427282));
		}
		set
		{
			SetValue(ManifestStrings.ResolveString(-42427272), ((int)value).ToString());
		}
	}

	/// <summary> Dispose of the Annotation.
	/// </summary>
	[Category("Settings"), Description("Dispose of the Annotation.")]
	protected override void Dispose(bool releaseManagedResources)
	{
		// The rectangle is disposed and cleared before the base class disposes, so that a second
		// dispose call skips it.
		if (Rectangle != null)
		{
			Rectangle.Dispose();
			Rectangle = null;
		}
		base.Dispose(releaseManagedResources);
	}
}

internal sealed class TextElement4 : Element
{
	public TextElement4()
	{
		SetFixed(true);
	}

	public TextElement4(Atom atom, IndirectObject owner) : this()
	{
		if (!Initialize(atom, owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public TextElement4(IndirectObject owner) : this()
	{
		if (!Initialize(owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// With the default adopt mode, ownership is left at the setting made by the base constructor.
	/// </summary>
	public TextElement4(Element contents, CreateMode flag = CreateMode.adopt_contents) : this()
	{
		if (flag == CreateMode.force_adopt_contents)
		{
			SetOwnsAtom(true);
		}
		if (flag == CreateMode.dont_adopt_contents)
		{
			SetOwnsAtom(false);
		}

		AttachDocument(contents.GetDocument());
	}

	public override bool Initialize(Atom atom, IndirectObject owner)
	{
		return base.Initialize(atom, owner) && (GetAtom() is DictAtom);
	}

	public override ElementFlags GetKeyKind(string e)
	{
		ElementFlags r = base.GetKeyKind(e);
		if (r != ElementFlags.unknown)
		{
			return r;
		}
		if (e == ManifestStrings.ResolveString(-42045466))
		{
			r = ElementFlags.none;
		}
		return r;
	}

	public override void Accept(ContentVisitor visitor)
	{
		try
		{
			if (!visitor.BeginElement(this))
			{
				return;
			}

			base.Accept(visitor);
			SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
			string link = GetText();
			// The operator is processed only when the text is non-null and differs from the other
			// string that is skipped.
			if (!(link == ManifestStrings.ResolveString(-42072624)) && link != null)
			{
				visitor.ProcessOperator(link);
			}

			return;
		}
		catch (Exception ex)
		{
			visitor.ReportError(this, ex);
			return;
		}
		finally
		{
			SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	public string GetText()
	{
		return GetStringValue(ManifestStrings.ResolveString(-42045466));
	}

	public void SetText(string link)
	{
		SetStringValue(ManifestStrings.ResolveString(-42045466), link);
	}

	public override void ResetElements()
	{
		base.ResetElements();
	}
}

internal sealed class TriangleColorShaderWriter : ShaderCodeWriter
{
	public TriangleColorShaderWriter(ShaderCodeWriter.LightingMode shaderType) : base(ShaderCodeWriter.ShaderKind.TriangleSet_Color, ShaderCodeWriter.MeshAttributes.Position | ShaderCodeWriter.MeshAttributes.Color, ShaderCodeWriter.MeshUniforms.None, shaderType)
	{
	}

	public override void AppendDeclarations(StringBuilder o, in Indenter indenter)
	{
		o.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463958)).Append(indenter.Bullet).Append(indenter.Bullet);
		o.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463947)).Append(ManifestStrings.ResolveString(-42463969)).Append(';').Append(indenter.Bullet);
		o.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463895)).Append(ManifestStrings.ResolveString(-42463885)).Append(';').Append(indenter.Bullet).Append(indenter.Bullet);
		o.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463933)).Append(ManifestStrings.ResolveString(-42463913)).Append(';').Append(indenter.Bullet);
		o.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463933)).Append(ManifestStrings.ResolveString(-42463835)).Append(';').Append(indenter.Bullet);
		o.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463933)).Append(ManifestStrings.ResolveString(-42463862)).Append(';').Append(indenter.Bullet).Append(indenter.Bullet);
		o.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463843)).Append(indenter.Bullet).Append(indenter.Bullet);
		o.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463745)).Append(indenter.Bullet);
		o.Append(indenter.BulletLine(1, '{'));
		o.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42467259)).Append(indenter.Bullet);
		o.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463788)).Append(ManifestStrings.ResolveString(-42463862)).Append(ManifestStrings.ResolveString(-42466758)).Append(ManifestStrings.ResolveString(-42463835)).Append(ManifestStrings.ResolveString(-42466758)).Append(ManifestStrings.ResolveString(-42463913)).Append(';').Append(indenter.Bullet);
		o.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42466768)).Append(ManifestStrings.ResolveString(-42463969)).Append(ManifestStrings.ResolveString(-42466800)).Append(indenter.Bullet);
		o.Append(indenter.ItemText(1, '}'));
	}

	public override void AppendFragmentSource(StringBuilder o, in Indenter indenter)
	{
		o.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463958)).Append(indenter.Bullet).Append(indenter.Bullet);
		o.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463843)).Append(indenter.Bullet).Append(indenter.Bullet);
		o.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42463745)).Append(indenter.Bullet);
		o.Append(indenter.BulletLine(1, '{'));
		o.Append(indenter.GetIndent()).Append(ManifestStrings.ResolveString(-42466718)).Append(indenter.Bullet);
		o.Append(indenter.ItemText(1, '}'));
	}
}

internal abstract class FlagBase
{
	public readonly bool IsFlagged;

	public abstract NodeKind CreateShading();

	public FlagBase()
	{
	}

	public FlagBase(bool isFlagged)
	{
		IsFlagged = isFlagged;
	}
}

/// <summary> Provides application licensing services. 
/// </summary>
[SecuritySafeCritical]
internal static class NativeLicensing
{
	private static bool licenseChecked = false;

	private static System.DateTime nextAttempt = DateTime.MinValue;

	private static string GetCompanyName()
	{
		// Selects the native library matching the process bitness. Only one of the two DLLs can be
		// loaded into a given process.
		if (!Product.Uses32Bit)
		{
			return NativeMethods.GetCompanyName64();
		}
		return NativeMethods.GetCompanyName32();
	}

	/// <summary> Checks the license with the native library once it has succeeded.
	/// </summary>
	public static void KeepLicenseAlive()
	{
		try
		{
			// Once the check has succeeded it is never repeated. After a failure, further attempts
			// are held off until nextAttempt has passed.
			if (!licenseChecked && System.DateTime.Now > nextAttempt)
			{
				GetCompanyName();
				// The barrier keeps licenseChecked from being set ahead of the native call. The
				// flag becomes true only after GetCompanyName has returned without throwing.
				System.Threading.Thread.MemoryBarrier();
				licenseChecked = true;
			}
		}
		catch
		{
			// the license could not be established, so wait before trying again.
			nextAttempt = System.DateTime.Now + System.TimeSpan.FromSeconds(60);
		}
	}

	[System.Security.SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		[System.Runtime.InteropServices.DllImport("3DGlue9-32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, EntryPoint = "GetCompanyName")]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public static extern string GetCompanyName32();

		[System.Runtime.InteropServices.DllImport("3DGlue9-64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, EntryPoint = "GetCompanyName")]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public static extern string GetCompanyName64();
	}
}

internal sealed class SharedResource : IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal FontDescriptor2 m_backing;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal SampleFormat m_pen;

	public SharedResource(SampleFormat pen, float f, IImageData joinStyle, LineCapStyle capStyle)
	{
		// The pen is stored only after its native value has been moved into the backing, and that
		// stored pen makes GetResource return it without building a new one.
		m_backing.Move(ref pen.nativeValue, (double)f, (TextStyle)joinStyle, (NativeGraphicsUnit)capStyle);
		m_pen = pen;
	}

	public SharedResource(string f, float b, IImageData joinStyle, LineCapStyle capStyle)
	{
		m_backing.Apply(f, (double)b, (TextStyle)joinStyle, (NativeGraphicsUnit)capStyle);
	}

	/// <summary> Disposes of the resource object.
	/// </summary>
	~SharedResource()
	{
		Dispose();
	}

	/// <summary> Disposes of the resource.
	/// </summary>
	public void Dispose()
	{
		GC.SuppressFinalize(this);
	}

	/// <summary> Gets the shared resource, creating it on first use.
	/// </summary>
	public SampleFormat GetResource()
	{
		if (m_pen == null)
		{
			lock (this)
			{
				// Checked a second time inside the lock because another thread may have built the
				// resource while this one was waiting.
				if (m_pen == null)
				{
					SampleFormat m_pen_ = new SampleFormat();
					m_backing.Normalize(ref m_pen_.nativeValue);
					m_pen_.fallbackName = m_pen_.GetName();
					// The barrier makes every write to the new instance visible before it is
					// published in m_pen, so a thread that sees m_pen non-null without taking the
					// lock never gets a half-built object.
					System.Threading.Thread.MemoryBarrier(); // Force a memory barrier
					m_pen = m_pen_;
				}
			}
		}
		return m_pen;
	}
}
