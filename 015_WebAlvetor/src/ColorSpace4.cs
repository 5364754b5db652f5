/*
 * Wraps a PDF color space held in the atom amuj, which is either a bare name or an array whose
 * first element names the family. SetColorSpaceType replaces amuj with an atom parsed from
 * GetColorSpaceTypeName. ResolveColorSpaceType maps a dereferenced atom back to a ColorSpaceKind,
 * and ResolveBaseType and BaseColorSpaceType use it to classify the base of an Indexed array from
 * element 1. WhitePoint and BlackPoint cache linked ChildItem objects that write edits back
 * through their setters, and Gamma reads the parameter dictionary at element 1.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// Represents a color space within a PDF document.
/// </summary>
[Category("Component")]
internal sealed partial class ColorSpace4 : ParseContext, IEquatable<ColorSpace4>
{
	internal ColorSpace4(ElementContextKey key, AtomResolver2 resolver) : base(key, resolver)
	{
	}

	[Category("Settings")]
	[Description("ColorSpace constructor.")]
	public ColorSpace4(AtomResolver2 resolver) : base(StringTable.adwg(1990468485))
	{
		if (resolver != null)
		{
			resolver.wcj(this);
		}
	}

	[Category("Settings")]
	[Description("ColorSpace constructor.")]
	public ColorSpace4(AtomResolver2 resolver, ColorSpaceKind type) : base(StringTable.adwg(1990468485))
	{
		// The type is set before registration, so wcj receives an object whose amuj already names
		// the requested kind.
		SetColorSpaceType(type);
		if (resolver != null)
		{
			resolver.wcj(this);
		}
	}

	[Category("Settings")]
	[Description("Test whether the two ColorSpaces are the same.")]
	public bool Equals(ColorSpace4 other)
	{
		return base.Equals((ParseContext)other);
	}

	[Category("Settings")]
	[Description("The type of color space.")]
	[Obsolete("Use 'ColorSpace.ColorSpaceType' instead.")]
	public string ColorSpaceTypeName
	{
		get
		{
			return Atom.albc(this.amuj);
		}
	}

	[Category("Settings")]
	[Description("Any name associated with the color space.")]
	public string Name
	{
		get
		{
			return this.amuk;
		}
	}

	[Category("Settings")]
	[Description("The number of color components in the color space.")]
	public int ComponentCount
	{
		get
		{
			return this.amul;
		}
	}

	/// <summary>
	/// Collapses calibrated kinds to their device equivalents and ICCBased to the profile's
	/// alternate, and falls back to DeviceRGB for unknown kinds. For Indexed, the base is
	/// classified only by ResolveColorSpaceType, so an Indexed array over CalGray returns CalGray,
	/// not DeviceGray.
	/// </summary>
	internal ColorSpaceKind ResolveBaseType()
	{
		switch (this.ColorSpaceType)
		{
		case ColorSpaceKind.DeviceGray:
		case ColorSpaceKind.CalGray:
			return ColorSpaceKind.DeviceGray;
		case ColorSpaceKind.DeviceRGB:
		case ColorSpaceKind.CalRGB:
			return ColorSpaceKind.DeviceRGB;
		case ColorSpaceKind.DeviceCMYK:
			return ColorSpaceKind.DeviceCMYK;
		case ColorSpaceKind.ICCBased:
			return this.IccProfile.AlternateColorSpace;
		case ColorSpaceKind.Lab:
			return ColorSpaceKind.Lab;
		case ColorSpaceKind.Indexed:
			return ColorSpace4.ResolveColorSpaceType(this, nxd(Atom.albi(this.amuj, 1)));
		case ColorSpaceKind.Pattern:
			return ColorSpaceKind.Pattern;
		case ColorSpaceKind.Separation:
			return ColorSpaceKind.Separation;
		case ColorSpaceKind.DeviceN:
			return ColorSpaceKind.DeviceN;
		default:
			return ColorSpaceKind.DeviceRGB;
		}
	}

	[Category("Settings")]
	[Description("The type of color space.")]
	public ColorSpaceKind ColorSpaceType
	{
		get
		{
			return this.amoq;
		}
		set
		{
			// Setting the current kind does nothing, so an existing amuj and its array parameters
			// are kept. Any other kind replaces amuj with a freshly parsed name.
			if (value == this.ColorSpaceType)
			{
				return;
			}
			this.SetColorSpaceType(value);
		}
	}

	[Category("Settings")]
	[Description("The base type of color space. For non-indexed color spaces this will always be the same as the ColorSpaceType.")]
	public ColorSpaceKind BaseColorSpaceType
	{
		get
		{
			ColorSpaceKind type = this.ColorSpaceType;
			// Unlike ResolveBaseType, this returns non-Indexed kinds unchanged, so CalRGB stays
			// CalRGB here.
			if (type != ColorSpaceKind.Indexed)
			{
				return type;
			}
			return ColorSpace4.ResolveColorSpaceType(this, nxd(Atom.albi(this.amuj, 1)));
		}
	}

	[Category("Settings")]
	[Description("The white point for the color space specified in CIE 1931 XYZ space.")]
	public ChildItem WhitePoint
	{
		get
		{
			// Parsed lazily, and only when the stored text starts with the prefix from
			// StringTable. Otherwise the cache stays null and each get re-reads the text.
			if (this.WhitePointCache == null)
			{
				string text = nyg(StringTable.adwg(1990329100));
				AtomList list = text.StartsWith(StringTable.adwg(1990501209)) ? (Atom.alaz(text) as AtomList) : null;
				if (list != null)
				{
					this.WhitePointCache = ChildItem.ajfq(list);
					this.WhitePointCache.anqo = ElementFlags2.Linked;
					// The callback reassigns WhitePoint on the owner, so edits to the linked item
					// are written back through the setter.
					this.WhitePointCache.ajhc(new ChildItem.dhz(delegate(ChildItem item, object owner)
					{
						((ColorSpace4)owner).WhitePoint = item;
					}), this);
				}
			}
			return this.WhitePointCache;
		}
		set
		{
			if (value != null)
			{
				ColorSpaceKind type = this.ColorSpaceType;
				// Only CalGray, CalRGB and Lab accept a white point; null is allowed for any kind.
				if (type != ColorSpaceKind.CalGray && type != ColorSpaceKind.CalRGB && type != ColorSpaceKind.Lab)
				{
					throw new ArgumentException(StringTable.adwg(1990329115));
				}
			}
			// A different value detaches the old cached item so it no longer writes back. The new
			// value is not cached, so the next get builds a fresh item from the stored text.
			if (this.WhitePointCache != null && value != this.WhitePointCache)
			{
				this.WhitePointCache.ajhc(null, null);
				this.WhitePointCache = null;
			}
			// Only a value with exactly three components is stored; any other count, like null,
			// writes the replacement text below instead.
			if (value != null && value.anqn.Count == 3)
			{
				nyk(StringTable.adwg(1990329183), value.ajfx().ToString());
				return;
			}
			nyk(StringTable.adwg(1990329183), StringTable.adwg(1990329205));
		}
	}

	[Category("Settings")]
	[Description("The black point for the color space specified in CIE 1931 XYZ space.")]
	public ChildItem BlackPoint
	{
		// Mirrors WhitePoint: a lazy parse, a Linked item, and a callback that writes changes back
		// through the BlackPoint setter.
		get
		{
			if (this.BlackPointCache == null)
			{
				string text = nyg(StringTable.adwg(1990329226));
				AtomList list = text.StartsWith(StringTable.adwg(1990501209)) ? (Atom.alaz(text) as AtomList) : null;
				if (list != null)
				{
					this.BlackPointCache = ChildItem.ajfq(list);
					this.BlackPointCache.anqo = ElementFlags2.Linked;
					this.BlackPointCache.ajhc(new ChildItem.dhz(delegate(ChildItem item, object owner)
					{
						((ColorSpace4)owner).BlackPoint = item;
					}), this);
				}
			}
			return this.BlackPointCache;
		}
		set
		{
			if (value != null)
			{
				ColorSpaceKind type = this.ColorSpaceType;
				if (type != ColorSpaceKind.CalGray && type != ColorSpaceKind.CalRGB && type != ColorSpaceKind.Lab)
				{
					throw new ArgumentException(StringTable.adwg(1990329249));
				}
			}
			if (this.BlackPointCache != null && value != this.BlackPointCache)
			{
				this.BlackPointCache.ajhc(null, null);
				this.BlackPointCache = null;
			}
			// Same three-component rule as WhitePoint; otherwise an empty string is written.
			if (value != null && value.anqn.Count == 3)
			{
				nyk(StringTable.adwg(1990329317), value.ajfx().ToString());
				return;
			}
			nyk(StringTable.adwg(1990329331), string.Empty);
		}
	}

	[Category("Settings")]
	[Description("The gamma correction for the color space.")]
	public Atom Gamma
	{
		get
		{
			// Reads element 1 of the array as a dictionary. A value of the wrong atom kind for the
			// current family yields null rather than throwing.
			AtomDictionary dictionary = nxd(Atom.albi(this.amuj, 1)) as AtomDictionary;
			Atom atom = nxd(Atom.albi(dictionary, StringTable.adwg(1990510795)));
			if (this.ColorSpaceType == ColorSpaceKind.CalGray)
			{
				return atom as AtomValue;
			}
			return atom as AtomList;
		}
		set
		{
			// Only CalGray and CalRGB take gamma: a single AtomValue for CalGray and an AtomList
			// for CalRGB. Null writes an empty string.
			if (value != null)
			{
				ColorSpaceKind type = this.ColorSpaceType;
				if (type != ColorSpaceKind.CalGray && type != ColorSpaceKind.CalRGB)
				{
					throw new ArgumentException(StringTable.adwg(1990328853));
				}
				if (type == ColorSpaceKind.CalGray && !(value is AtomValue))
				{
					throw new ArgumentException(StringTable.adwg(1990328905));
				}
				if (type == ColorSpaceKind.CalRGB && !(value is AtomList))
				{
					throw new ArgumentException(StringTable.adwg(1990328980));
				}
				nyk(StringTable.adwg(1990329042), value.ToString());
				return;
			}
			nyk(StringTable.adwg(1990329059), string.Empty);
		}
	}

	[Category("Settings")]
	[Description("Any ICC Color Profile associated with this color space.")]
	public IccProfile IccProfile
	{
		set
		{
			// Assigning the current profile does nothing. Otherwise nwk must exist, and a profile
			// already in it reuses its amud index instead of being added again.
			if (object.Equals(value, this.IccProfile))
			{
				return;
			}
			if (this.nwk == null)
			{
				throw IGException.Create(StringTable.adwg(1990329080));
			}
			int index;
			if (this.nwk.Contains(value))
			{
				index = value.amud;
			}
			else
			{
				index = this.nwk.wcj(value);
			}
			// The kind switches to ICCBased before the index is stored through nwj. The result is
			// then checked with aalc, which throws on failure.
			this.ColorSpaceType = ColorSpaceKind.ICCBased;
			this.nwj.alut(but.yiv, 0, index);
			if (!this.IccProfile.aalc())
			{
				throw IGException.Create(StringTable.adwg(1990328630));
			}
			// Keeps this object reachable until the setter has finished.
			GC.KeepAlive(this);
		}
	}

	internal void SetColorSpaceType(ColorSpaceKind type)
	{
		this.amuj = Atom.alaz(ColorSpace4.GetColorSpaceTypeName(type));
	}

	/// <summary>
	/// Unknown kinds, including None, get the same name as DeviceRGB.
	/// </summary>
	internal static string GetColorSpaceTypeName(ColorSpaceKind type)
	{
		switch (type)
		{
		case ColorSpaceKind.DeviceGray:
			return StringTable.adwg(1990327892);
		case ColorSpaceKind.DeviceRGB:
			return StringTable.adwg(1990468485);
		case ColorSpaceKind.DeviceCMYK:
			return StringTable.adwg(1990328670);
		case ColorSpaceKind.CalGray:
			return StringTable.adwg(1990328680);
		case ColorSpaceKind.CalRGB:
			return StringTable.adwg(1990328757);
		case ColorSpaceKind.ICCBased:
			return StringTable.adwg(1990328395);
		case ColorSpaceKind.Lab:
			return StringTable.adwg(1990328418);
		case ColorSpaceKind.Indexed:
			return StringTable.adwg(1990328498);
		case ColorSpaceKind.Pattern:
			return StringTable.adwg(1990330179);
		case ColorSpaceKind.Separation:
			return StringTable.adwg(1990330215);
		case ColorSpaceKind.DeviceN:
			return StringTable.adwg(1990330250);
		default:
			return StringTable.adwg(1990468485);
		}
	}

	/// <summary>
	/// Dereferences the atom first. An array is classified by its first element against eight
	/// family names, and a bare name against three device names. An empty array, an unmatched name
	/// or any other atom kind returns None.
	/// </summary>
	internal static ColorSpaceKind ResolveColorSpaceType(ParseContext context, Atom atom)
	{
		atom = context.nxd(atom);
		if (atom is AtomList)
		{
			AtomList list = (AtomList)atom;
			atom = ((list.Count > 0) ? context.nxd(list[0]) : null);
			string text = Atom.albc(atom);
			if (!string.IsNullOrEmpty(text))
			{
				if (text == StringTable.adwg(1990495129))
				{
					return ColorSpaceKind.CalGray;
				}
				if (text == StringTable.adwg(1990504525))
				{
					return ColorSpaceKind.Indexed;
				}
				if (text == StringTable.adwg(1990495151))
				{
					return ColorSpaceKind.Pattern;
				}
				if (text == StringTable.adwg(1990495165))
				{
					return ColorSpaceKind.DeviceN;
				}
				if (text == StringTable.adwg(1990495171))
				{
					return ColorSpaceKind.CalRGB;
				}
				if (text == StringTable.adwg(1990495184))
				{
					return ColorSpaceKind.ICCBased;
				}
				if (text == StringTable.adwg(1990495207))
				{
					return ColorSpaceKind.Lab;
				}
				if (text == StringTable.adwg(1990495112))
				{
					return ColorSpaceKind.Separation;
				}
			}
		}
		else if (atom is NameAtom)
		{
			string name = Atom.albc(atom);
			if (!string.IsNullOrEmpty(name))
			{
				if (name == StringTable.adwg(1990524513))
				{
					return ColorSpaceKind.DeviceGray;
				}
				if (name == StringTable.adwg(1990504531))
				{
					return ColorSpaceKind.DeviceRGB;
				}
				if (name == StringTable.adwg(1990495103))
				{
					return ColorSpaceKind.DeviceCMYK;
				}
			}
		}
		return ColorSpaceKind.None;
	}

	/// <summary>
	/// Linked item returned by WhitePoint; it is null until a parseable value is read and is reset
	/// when another value is assigned.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ChildItem WhitePointCache;

	/// <summary>
	/// BlackPoint counterpart of WhitePointCache.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ChildItem BlackPointCache;
}
