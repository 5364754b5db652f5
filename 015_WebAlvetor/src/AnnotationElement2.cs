/*
 * Wraps a dictionary atom as an element whose properties each read or write one entry of that
 * dictionary as a name, number, boolean or element. Write walks the keys in a fixed order and
 * announces each one with Visit. For some keys it writes a value, but only when the value is
 * non-null and differs from the strings it is compared with. Any exception during the walk goes to
 * the writer instead of propagating, and the finally block always detaches the writer and calls
 * Leave. Popup resolves its entry through the owner once and caches the result until
 * ReleaseResources clears it.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class AnnotationElement2 : Element
{
	/// <summary>
	/// Cached Popup element. It stays null while the entry is absent or resolves to anything but a
	/// value or a name, so the lookup runs again on each read.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element cachedElement;

	public AnnotationElement2()
	{
	}

	public AnnotationElement2(Atom atom, ParseContext context)
		: this()
	{
		// Throws ArgumentException when the base check fails or when the element's atom is not a
		// dictionary.
		if (!IsValid(atom, context))
		{
			throw new ArgumentException(StringTable.Get(1990498551));
		}
	}

	public AnnotationElement2(ParseContext context)
		: this()
	{
		if (!IsValid(context))
		{
			throw new ArgumentException(StringTable.Get(1990500139));
		}
	}

	public AnnotationElement2(Element element, InitMode mode = InitMode.Default)
		: this()
	{
		// Only Locked and Unlocked set the lock flag; Default leaves it untouched.
		switch (mode)
		{
			case InitMode.Locked:
				SetLocked(true);
				break;
			case InitMode.Unlocked:
				SetLocked(false);
				break;
		}
		// The new element joins the given element's owner, so element must not be null.
		Attach(element.GetOwner());
	}

	public override bool IsValid(Atom atom, ParseContext context)
	{
		if (base.IsValid(atom, context))
		{
			// The dictionary test is made on GetAtom(), not on the atom argument.
			return GetAtom() is AtomDictionary;
		}
		return false;
	}

	public override ElementFlags GetKeyFlags(string key)
	{
		ElementFlags result = base.GetKeyFlags(key);
		// The local table is consulted only when the base returns None. It switches on key length
		// first, and keys whose length is not 1, 2 or 4 stay None.
		if (result == ElementFlags.None && key != null)
		{
			switch (key.Length)
			{
				// Single letters: B is indirect, D, M and S are known, and any other letter stays
				// None.
				case 1:
					switch (key[0])
					{
						case 'B':
							result = ElementFlags.Indirect;
							break;
						case 'D':
						case 'M':
						case 'S':
							result = ElementFlags.Known;
							break;
					}
					break;
				case 2:
					if (key == StringTable.Get(1990476349))
					{
						result = ElementFlags.Indirect;
					}
					else if (key == StringTable.Get(1990473496) || key == StringTable.Get(1990473495))
					{
						result = ElementFlags.Known;
					}
					break;
				case 4:
					if (key == StringTable.Get(1990524616))
					{
						result = ElementFlags.Known;
					}
					break;
			}
		}
		return result;
	}

	public override void Write(ElementWriter writer)
	{
		try
		{
			// A refused Visit returns early, yet finally still runs SetWriter(null) and Leave.
			if (!writer.Visit(this))
			{
				return;
			}
			base.Write(writer);
			SetWriter(writer);
			writer.Visit(StringTable.Get(1990524616));
			string title = Title;
			if (title != StringTable.Get(1990500312) && title != null)
			{
				writer.WriteValue(title);
			}
			writer.Visit(StringTable.Get(1990524646));
			string subtype = Subtype;
			// A subtype equal to any of these strings is not written; any other non-null subtype
			// is.
			bool isKnownSubtype = subtype == StringTable.Get(1990473505)
				|| subtype == StringTable.Get(1990497387)
				|| subtype == StringTable.Get(1990473530)
				|| subtype == StringTable.Get(1990473548)
				|| subtype == StringTable.Get(1990473558)
				|| subtype == StringTable.Get(1990503382)
				|| subtype == StringTable.Get(1990473561)
				|| subtype == StringTable.Get(1990473587)
				|| subtype == StringTable.Get(1990473601)
				|| subtype == StringTable.Get(1990473525)
				|| subtype == StringTable.Get(1990473580)
				|| subtype == StringTable.Get(1990515619);
			if (!isKnownSubtype && subtype != null)
			{
				writer.WriteValue(subtype);
			}
			writer.Visit(StringTable.Get(1990499597));
			_ = Opacity;
			writer.Visit(StringTable.Get(1990473495));
			string contents = Contents;
			if (contents != StringTable.Get(1990497407) && contents != StringTable.Get(1990497220) && contents != null)
			{
				writer.WriteValue(contents);
			}
			writer.Visit(StringTable.Get(1990524359));
			string author = Author;
			if (author != StringTable.Get(1990499439) && author != StringTable.Get(1990499519) && author != null)
			{
				writer.WriteValue(author);
			}
			writer.Visit(StringTable.Get(1990473496));
			Element popup = Popup;
			// Of the two popup forms, only a name is written, and only when it differs from the
			// compared string.
			if (popup != null && popup.GetAtom() is AtomValue)
			{
				_ = ((AtomValue)popup.GetAtom()).RealValue;
			}
			if (popup != null && popup.GetAtom() is NameAtom)
			{
				string popupName = ((NameAtom)popup.GetAtom()).Text;
				if (popupName != StringTable.Get(1990523923) && popupName != null)
				{
					writer.WriteValue(popupName);
				}
			}
			writer.Visit(StringTable.Get(1990476349));
			_ = Scale;
			writer.Visit(StringTable.Get(1990515635));
			_ = Hidden;
		}
		catch (Exception ex)
		{
			writer.ReportError(this, ex);
		}
		finally
		{
			SetWriter(null);
			writer.Leave(this);
		}
	}

	public string Title
	{
		get
		{
			return GetNameEntry(StringTable.Get(1990524616));
		}
		set
		{
			SetNameEntry(StringTable.Get(1990524616), value);
		}
	}

	public string Subtype
	{
		get
		{
			return GetNameEntry(StringTable.Get(1990524646));
		}
		set
		{
			SetNameEntry(StringTable.Get(1990524646), value);
		}
	}

	public double? Opacity
	{
		get
		{
			return GetNumberEntry(StringTable.Get(1990499597));
		}
		set
		{
			SetNumberEntry(StringTable.Get(1990499597), value);
		}
	}

	public string Contents
	{
		get
		{
			return GetNameEntry(StringTable.Get(1990473495));
		}
		set
		{
			SetNameEntry(StringTable.Get(1990473495), value);
		}
	}

	public string Author
	{
		get
		{
			return GetNameEntry(StringTable.Get(1990524359));
		}
		set
		{
			SetNameEntry(StringTable.Get(1990524359), value);
		}
	}

	public Element Popup
	{
		get
		{
			if (cachedElement == null)
			{
				// The element is built from the raw entry atom, not the resolved one; the resolved
				// atom only decides whether an element is made.
				Atom atom = GetEntries()[StringTable.Get(1990473496)];
				Atom resolved = GetOwner().Resolve(atom);
				if (resolved != null)
				{
					if (resolved is AtomValue)
					{
						cachedElement = new Element(atom, GetOwner());
					}
					else if (resolved is NameAtom)
					{
						cachedElement = new Element(atom, GetOwner());
					}
				}
			}
			return cachedElement;
		}
	}

	public double? Scale
	{
		get
		{
			return GetNumberEntry(StringTable.Get(1990476349));
		}
		set
		{
			SetNumberEntry(StringTable.Get(1990476349), value);
		}
	}

	public bool? Hidden
	{
		get
		{
			return GetBoolEntry(StringTable.Get(1990515635));
		}
		set
		{
			SetBoolEntry(StringTable.Get(1990515635), value);
		}
	}

	public override void ReleaseResources()
	{
		base.ReleaseResources();
		// Clearing the cache makes the next Popup read resolve the entry again.
		cachedElement = null;
	}
}
