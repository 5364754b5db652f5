/*
 * Wraps a dictionary atom as a typed element whose string, number and bool properties are read and
 * written through the base class, each under a key resolved from ManifestStrings. An instance
 * either wraps an existing atom through Initialize, which succeeds only when that atom is a
 * DictAtom, or attaches to another element's document with a chosen ownership mode. GetKeyKind
 * tells callers the value kind for a key, asking the base class first. Accept walks the properties
 * in a fixed key order for a ContentVisitor. GetTargetElement caches a child element, and
 * ResetElements clears that cache.
 */
using System.Diagnostics;
using WebAlvetor.IG.Atoms;

internal sealed class ImageElement4 : WebAlvetor.IG.Elements.Element
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected WebAlvetor.IG.Elements.Element childElement;
	public ImageElement4() { }

	/// <summary>
	/// Throws ArgumentException when Initialize fails, which includes the case where the atom is
	/// not a DictAtom.
	/// </summary>
	public ImageElement4(Atom a, IndirectObject b) : this() { if (!this.Initialize(a, b)) { throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591)); } }

	public ImageElement4(IndirectObject a) : this() { if (!this.Initialize(a)) { throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523)); } }

	/// <summary>
	/// Only Own and Borrow change ownership; Default leaves it as the base class set it. Only the
	/// document of a is attached, not its atom.
	/// </summary>
	public ImageElement4(WebAlvetor.IG.Elements.Element a, CreateMode b = CreateMode.Default) : this()
	{
		if (b == CreateMode.Own)
		{
			this.SetOwnsAtom(true);
		}

		if (b == CreateMode.Borrow)
		{
			this.SetOwnsAtom(false);
		}

		this.AttachDocument(a.GetDocument());
	}

	/// <summary>
	/// The &amp;&amp; short-circuits, so the DictAtom check runs only after the base initialization
	/// succeeds.
	/// </summary>
	public override bool Initialize(Atom a, IndirectObject b) => base.Initialize(a, b) && this.GetAtom() is DictAtom;
	/// <summary>
	/// Returns the base kind when it is nonzero. Otherwise it narrows by key length and one
	/// character before comparing whole strings, so only keys of length 1, 2 or 4 can get a kind
	/// here. For example, "B" gives Number, and "M", "S" or "D" give String. A null key, or one
	/// that matches nothing, returns the base result of 0.
	/// </summary>
	public override ElementFlags GetKeyKind(string a)
	{
		var t = base.GetKeyKind(a);
		if (t != 0)
		{
			return t;
		}

		if (a is object)
		{
			switch (a.Length)
			{
				case 1:
					switch (a[0])
					{
						case 'M':
						case 'S':
						case 'D':
							t = ElementFlags.String;
							break;
						case 'B':
							t = ElementFlags.Number;
							break;
					}

					break;
				case 2:
					// The second character only prefilters the key; the full string compare in
					// each case decides.
					switch (a[1])
					{
						case 'S':
							if (a == ManifestStrings.ResolveString(-42020077))
							{
								t = ElementFlags.Number;
							}

							break;
						case 'i':
							if (a == ManifestStrings.ResolveString(-42031562))
							{
								t = ElementFlags.String;
							}

							break;
						case 'm':
							if (a == ManifestStrings.ResolveString(-42031559))
							{
								t = ElementFlags.String;
							}

							break;
					}

					break;
				case 4:
					if (a == ManifestStrings.ResolveString(-42045466))
					{
						t = ElementFlags.String;
					}

					break;
			}
		}

		return t;
	}

	/// <summary>
	/// Visits the base class first, then each key in turn. BeginKey announces a key, and
	/// ProcessOperator runs only for values that are present and not one of the listed strings. A
	/// thrown exception goes to ReportError instead of escaping. The finally block clears the
	/// visitor and calls EndElement even when BeginElement returned false.
	/// </summary>
	public override void Accept(ContentVisitor a)
	{
		try
		{
			if (a.BeginElement(this))
			{
				base.Accept(a);
				this.SetVisitor(a);
				a.BeginKey(ManifestStrings.ResolveString(-42045466));
				var b = this.GetLabel();
				if (b is object && b != ManifestStrings.ResolveString(-42070282))
				{
					a.ProcessOperator(b);
				}

				a.BeginKey(ManifestStrings.ResolveString(-42045496));
				var c = this.GetCaption();
				if (c is object)
				{
					// Captions are grouped by length so that each case compares only against
					// strings of that length; a caption that matches none of them is passed to the
					// visitor.
					var known = false;
					switch (c.Length)
					{
						case 5:
							known = c == ManifestStrings.ResolveString(-42072763) || c == ManifestStrings.ResolveString(-42031601);
							break;
						case 3:
							known = c == ManifestStrings.ResolveString(-42031596) || c == ManifestStrings.ResolveString(-42031518);
							break;
						case 4:
							known = c == ManifestStrings.ResolveString(-42031496) || c == ManifestStrings.ResolveString(-42059016) || c == ManifestStrings.ResolveString(-42031497);
							break;
						case 7:
							known = c == ManifestStrings.ResolveString(-42031523) || c == ManifestStrings.ResolveString(-42031441);
							break;
						case 6:
							known = c == ManifestStrings.ResolveString(-42031589);
							break;
						case 8:
							known = c == ManifestStrings.ResolveString(-42031550);
							break;
						case 1:
							known = c == ManifestStrings.ResolveString(-42055027);
							break;
					}

					if (!known)
					{
						a.ProcessOperator(c);
					}
				}

				a.BeginKey(ManifestStrings.ResolveString(-42071005));
				this.GetWidth();
				a.BeginKey(ManifestStrings.ResolveString(-42031559));
				var d = this.GetSource();
				if (d is object && d != ManifestStrings.ResolveString(-42072751) && d != ManifestStrings.ResolveString(-42073366))
				{
					a.ProcessOperator(d);
				}

				a.BeginKey(ManifestStrings.ResolveString(-42046231));
				var e = this.GetHref();
				if (e is object && e != ManifestStrings.ResolveString(-42070719) && e != ManifestStrings.ResolveString(-42070639))
				{
					a.ProcessOperator(e);
				}

				a.BeginKey(ManifestStrings.ResolveString(-42031562));
				// A target that resolves to a name passes its text to the visitor unless it equals
				// the one excluded string.
				var f = this.GetTargetElement();
				if (f is object && f.GetAtom() is NumberAtom)
				{
					var g = ((NumberAtom)f.GetAtom()).RealValue;
				}

				if (f is object && f.GetAtom() is NameAtom)
				{
					var h = ((NameAtom)f.GetAtom()).Text;
					if (h is object && h != ManifestStrings.ResolveString(-42046147))
					{
						a.ProcessOperator(h);
					}
				}

				a.BeginKey(ManifestStrings.ResolveString(-42020077));
				this.GetHeight();
				a.BeginKey(ManifestStrings.ResolveString(-42055011));
				this.GetIsVisible();
			}
		}
		catch (System.Exception p)
		{
			a.ReportError(this, p);
		}
		finally
		{
			this.SetVisitor(null);
			a.EndElement(this);
		}
	}

	public string GetLabel() => this.GetStringValue(ManifestStrings.ResolveString(-42045466));
	public void SetLabel(string a) => this.SetStringValue(ManifestStrings.ResolveString(-42045466), a);
	public string GetCaption() => this.GetStringValue(ManifestStrings.ResolveString(-42045496));
	public void SetCaption(string a) => this.SetStringValue(ManifestStrings.ResolveString(-42045496), a);
	public double? GetWidth() => this.GetDoubleValue(ManifestStrings.ResolveString(-42071005));
	public void SetWidth(double? a) => this.SetDoubleValue(ManifestStrings.ResolveString(-42071005), a);
	public string GetSource() => this.GetStringValue(ManifestStrings.ResolveString(-42031559));
	public void SetSource(string a) => this.SetStringValue(ManifestStrings.ResolveString(-42031559), a);
	public string GetHref() => this.GetStringValue(ManifestStrings.ResolveString(-42046231));
	public void SetHref(string a) => this.SetStringValue(ManifestStrings.ResolveString(-42046231), a);
	/// <summary>
	/// Resolves the dictionary entry through the document, then wraps the raw entry rather than the
	/// resolved atom in a new Element. A missing entry or any other atom kind leaves the cache
	/// null, so the lookup repeats on every call.
	/// </summary>
	public WebAlvetor.IG.Elements.Element GetTargetElement()
	{
		if (this.childElement is null)
		{
			var at = this.GetDictionary()[ManifestStrings.ResolveString(-42031562)];
			var o = this.GetDocument().ResolveAtom(at);
			if (o is object)
			{
				switch (o)
				{
					case NumberAtom _:
						this.childElement = new WebAlvetor.IG.Elements.Element(at, this.GetDocument());
						break;
					case NameAtom _:
						this.childElement = new WebAlvetor.IG.Elements.Element(at, this.GetDocument());
						break;
				}
			}
		}

		return this.childElement;
	}

	public double? GetHeight() => this.GetDoubleValue(ManifestStrings.ResolveString(-42020077));
	public void SetHeight(double? a) => this.SetDoubleValue(ManifestStrings.ResolveString(-42020077), a);
	public bool? GetIsVisible() => this.GetBoolValue(ManifestStrings.ResolveString(-42055011));
	public void SetIsVisible(bool? a) => this.SetBoolValue(ManifestStrings.ResolveString(-42055011), a);
	/// <summary>
	/// Resets the base class first, then drops the cached target so it is rebuilt from the
	/// dictionary.
	/// </summary>
	public override void ResetElements()
	{
		base.ResetElements();
		this.childElement = null;
	}

	/// <summary>
	/// Holds one static factory slot that every instance of this class shares.
	/// </summary>
	private static class SharedStore
	{
		public static WebAlvetor.IG.Elements.Element.ElementFactory SharedValue;
	}
}
