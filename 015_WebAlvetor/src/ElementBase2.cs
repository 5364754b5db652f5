/*
 * Base for drawable elements that read from one shared XmlReader taken from the document context,
 * so attribute reads see whatever node that reader is on. ReadAttributes takes identity, flags,
 * labels, per-element settings and a transform from the current node. ResolveAttribute then looks
 * values up in order through those settings, the node, the document styles and a parse context.
 * GetScope combines the element's transform with its ancestors' scopes, and Advance hands out
 * cursors as drawing proceeds.
 */
using System.Xml;

internal abstract class ElementBase2
{
	protected XmlReader reader;

	protected DocumentContext2 context;

	protected SettingsParser settings;

	protected ParseContext2 parseContext;

	protected ElementBase2 Parent;

	protected string elementName;

	protected Matrix2 transform;

	protected Matrix2 scope;

	protected Rectangle2 binding;

	protected Cursor cursor;

	protected string id;

	protected string Title;

	protected string label;

	protected string caption;

	protected string description;

	public abstract void Apply(ContentStreamWriter a, PageState b, DrawArgs c);

	protected bool IsEnabledByDefault = true;

	protected bool activeFlag = true;

	protected bool visibleFlag = true;

	/// <summary>
	/// The parent must be non-null, because its context, and through it the reader, are reused.
	/// </summary>
	public ElementBase2(ElementBase2 a, Cursor b)
	{
		Parent = a;
		context = Parent.GetContext();
		reader = context.GetReader();
		cursor = b;
	}

	public ElementBase2(DocumentContext2 a, Cursor b)
	{
		context = a;
		reader = context.GetReader();
		cursor = b;
	}

	protected LookupFlags GetLevel()
	{
		if (parseContext != null)
		{
			return parseContext.GetFlags();
		}
		return LookupFlags.None;
	}

	public string GetId()
	{
		return id;
	}

	public string GetTitle()
	{
		return Title;
	}

	public string GetLabel()
	{
		return label;
	}

	public string GetCaption()
	{
		return caption;
	}

	public string GetDescription()
	{
		return description;
	}

	public ElementBase2 GetParent()
	{
		return Parent;
	}

	public DocumentContext2 GetContext()
	{
		return context;
	}

	public bool GetActiveFlag()
	{
		return activeFlag;
	}

	public void SetActiveFlag(bool a)
	{
		activeFlag = a;
	}

	public bool GetVisibleFlag()
	{
		return visibleFlag;
	}

	public void SetVisibleFlag(bool a)
	{
		visibleFlag = a;
	}

	/// <summary>
	/// Computed once and cached: a copy of the transform (or a new matrix), multiplied by the
	/// parent's scope. Later changes to transform or to the parent are not reflected.
	/// </summary>
	public Matrix2 GetScope()
	{
		if (scope == null)
		{
			scope = ((transform == null) ? new Matrix2() : transform.Clone());
			if (GetParent() != null)
			{
				scope.Multiply(GetParent().GetScope());
			}
		}
		return scope;
	}

	public virtual Rectangle2 GetBinding()
	{
		return binding;
	}

	/// <summary>
	/// Returns the first non-null value in this order: settings from the "tinter" attribute, the
	/// node's own attribute, a style matching the element name and "namespace-uri", then the parse
	/// context. The parse context is created with LookupFlags.None the first time it is needed.
	/// </summary>
	internal string ResolveAttribute(string a, LookupFlags b)
	{
		if (settings != null)
		{
			string text = settings.GetValue(a);
			if (text != null)
			{
				return text;
			}
		}
		string attribute = reader.GetAttribute(a);
		if (attribute != null)
		{
			return attribute;
		}
		string text2 = context.styles.FindAttribute(elementName, reader.GetAttribute("namespace-uri"), a);
		if (text2 != null)
		{
			return text2;
		}
		if (parseContext == null)
		{
			parseContext = new ParseContext2(context.GetDrawArgs(), LookupFlags.None);
		}
		return parseContext.Lookup(a, b);
	}

	internal string ResolveIndexedAttribute(string a, int b, ref int c)
	{
		if (parseContext != null)
		{
			return parseContext.Lookup(a, b, ref c);
		}
		return null;
	}

	/// <summary>
	/// Uses "id" and falls back to "var-idref". A later element with the same key replaces the
	/// earlier entry.
	/// </summary>
	public void RegisterById()
	{
		string attribute = reader.GetAttribute("id");
		if (attribute == null)
		{
			attribute = reader.GetAttribute("var-idref");
		}
		if (attribute != null)
		{
			context.elementsById[attribute] = this;
		}
	}

	public void ReadFlags()
	{
		string attribute = reader.GetAttribute("recognize-character-references");
		if (attribute != null)
		{
			// Only "true" or "1" enable this; any other value that is present disables it.
			// visibleFlag below turns off only for exactly "false".
			IsEnabledByDefault = (attribute == "true" || attribute == "1");
			activeFlag = IsEnabledByDefault;
		}
		string attribute2 = reader.GetAttribute("normalize-characters");
		if (attribute2 != null)
		{
			visibleFlag = (attribute2 != "false");
		}
	}

	protected void ReadLabels()
	{
		id = reader.GetAttribute("original-filename");
		Title = reader.GetAttribute("original-mimetype");
		caption = reader.GetAttribute("original-width");
		label = reader.GetAttribute("original-height");
		description = reader.GetAttribute("original-bytes");
	}

	/// <summary>
	/// Must run while the reader is on this element's node. If "tinter" or "non-interlaced-zi" is
	/// absent, settings or transform is left as it was.
	/// </summary>
	public virtual void ReadAttributes()
	{
		RegisterById();
		ReadFlags();
		ReadLabels();
		string attribute = reader.GetAttribute("tinter");
		if (attribute != null)
		{
			settings = new SettingsParser(attribute);
		}
		string attribute2 = reader.GetAttribute("non-interlaced-zi");
		if (attribute2 != null)
		{
			transform = MatrixParser.Parse(attribute2);
		}
	}

	/// <summary>
	/// With no lookup flags, the cursor is returned unchanged. Otherwise the current cursor is
	/// returned and replaced by its successor, and OnAdvance receives the old one.
	/// </summary>
	public Cursor Advance(DrawArgs a)
	{
		LookupFlags flags = GetLevel();
		if (flags == LookupFlags.None)
		{
			return cursor;
		}
		Cursor result = cursor;
		cursor = cursor.CreateNext();
		OnAdvance(new ParseContext2(a, flags), result);
		return result;
	}

	protected virtual void OnAdvance(ParseContext2 a, Cursor b)
	{
	}

	public virtual void SetTarget(Cursor a)
	{
		cursor = a;
	}

	internal class Cursor
	{
		public Cursor()
		{
		}

		public virtual Cursor CreateNext()
		{
			return new Cursor();
		}

		public Cursor Duplicate()
		{
			return (Cursor)MemberwiseClone();
		}
	}
}
