/*
 * Gathers several internal types that sit side by side without calling one another.
 * ReadOnlyDictionaryWrapper gives lookup-only access to a dictionary, and KeyHashes computes a set
 * of integers once when the type is first used. FontVariant picks a font face from a family name
 * or a fixed kind, then derives and caches bold, italic and bold-italic faces only when they are
 * asked for. WaitForFrameCommand and SetPropertyCommand run against an EvalContext and return a
 * ScriptValue; SetPropertyCommand returns the first non-null result that any step produces.
 * EmbeddedFile keeps file metadata as keyed entries on its stream, and ContainerElement8 writes
 * itself and its child elements through an ElementWriter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Gives read access to a dictionary, while every mutating member of IDictionary and ICollection
/// throws NotSupportedException. Those members are explicit interface implementations, so they can
/// only be reached through an interface reference, and IsReadOnly reports true to match.
/// </summary>
internal sealed class ReadOnlyDictionaryWrapper<T0, T1> : IDictionary<T0, T1>, ICollection<KeyValuePair<T0, T1>>, IEnumerable<KeyValuePair<T0, T1>>, IEnumerable
{
	/// <summary>
	/// The wrapped dictionary, to which every read is forwarded. The reference is kept as given, so
	/// later changes made through the original dictionary show through this wrapper.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly IDictionary<T0, T1> inner;

	/// <summary>
	/// Wraps a new, empty Dictionary that nothing else can reach, so the instance stays empty:
	/// Count is 0 and ContainsKey is false for every key.
	/// </summary>
	public ReadOnlyDictionaryWrapper()
	{
		inner = new Dictionary<T0, T1>();
	}

	/// <summary>
	/// Stores the given reference without copying it. A null argument is not checked here; it only
	/// throws a NullReferenceException on the first forwarded call.
	/// </summary>
	public ReadOnlyDictionaryWrapper(IDictionary<T0, T1> dictionary)
	{
		inner = dictionary;
	}

	void IDictionary<T0, T1>.Add(T0 key, T1 value)
	{
		throw CreateReadOnlyException();
	}

	public bool ContainsKey(T0 key)
	{
		return inner.ContainsKey(key);
	}

	public ICollection<T0> Keys => inner.Keys;

	bool IDictionary<T0, T1>.Remove(T0 key)
	{
		throw CreateReadOnlyException();
	}

	public bool TryGetValue(T0 key, out T1 value)
	{
		return inner.TryGetValue(key, out value);
	}

	public ICollection<T1> Values => inner.Values;

	/// <summary>
	/// The interface getter goes through the public indexer, so lookups through IDictionary and
	/// through the class behave the same; only the setter is blocked.
	/// </summary>
	T1 IDictionary<T0, T1>.this[T0 key] {
		get {
			return this[key];
		}
		set {
			throw CreateReadOnlyException();
		}
	}

	void ICollection<KeyValuePair<T0, T1>>.Add(KeyValuePair<T0, T1> item)
	{
		throw CreateReadOnlyException();
	}

	void ICollection<KeyValuePair<T0, T1>>.Clear()
	{
		throw CreateReadOnlyException();
	}

	public bool Contains(KeyValuePair<T0, T1> item)
	{
		return inner.Contains(item);
	}

	public void CopyTo(KeyValuePair<T0, T1>[] array, int arrayIndex)
	{
		inner.CopyTo(array, arrayIndex);
	}

	public int Count => inner.Count;

	public bool IsReadOnly => true;

	bool ICollection<KeyValuePair<T0, T1>>.Remove(KeyValuePair<T0, T1> item)
	{
		throw CreateReadOnlyException();
	}

	public IEnumerator<KeyValuePair<T0, T1>> GetEnumerator()
	{
		return inner.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	/// <summary>
	/// Returns inner's value for the key. A missing key is handled however inner's own indexer
	/// handles it, unlike TryGetValue, which reports false.
	/// </summary>
	[IndexerName("Item")]
	public T1 this[T0 key] => inner[key];

	/// <summary>
	/// Builds the one exception type that every blocked mutator throws; each call creates a new
	/// instance.
	/// </summary>
	private static Exception CreateReadOnlyException()
	{
		return new NotSupportedException(StringTable.adwg(1990288250));
	}
}
/// <summary>
/// Each field is computed once, during type initialization, by passing a StringTable entry through
/// NumberParser.gco. After that the values stay fixed for the life of the process.
/// </summary>
internal static class KeyHashes
{
	public static readonly int KeyHash01 = NumberParser.gco(StringTable.adwg(1990519233));

	public static readonly int KeyHash02 = NumberParser.gco(StringTable.adwg(1990468640));

	public static readonly int KeyHash03 = NumberParser.gco(StringTable.adwg(1990468651));

	public static readonly int KeyHash04 = NumberParser.gco(StringTable.adwg(1990468670));

	public static readonly int KeyHash05 = NumberParser.gco(StringTable.adwg(1990468673));

	public static readonly int KeyHash06 = NumberParser.gco(StringTable.adwg(1990513721));

	public static readonly int KeyHash07 = NumberParser.gco(StringTable.adwg(1990468692));

	public static readonly int KeyHash08 = NumberParser.gco(StringTable.adwg(1990468703));

	public static readonly int KeyHash09 = NumberParser.gco(StringTable.adwg(1990468706));

	public static readonly int KeyHash10 = NumberParser.gco(StringTable.adwg(1990468725));

	public static readonly int KeyHash11 = NumberParser.gco(StringTable.adwg(1990468728));

	public static readonly int KeyHash12 = NumberParser.gco(StringTable.adwg(1990468739));

	public static readonly int KeyHash13 = NumberParser.gco(StringTable.adwg(1990468758));

	public static readonly int KeyHash14 = NumberParser.gco(StringTable.adwg(1990468761));

	public static readonly int KeyHash15 = NumberParser.gco(StringTable.adwg(1990513447));

	public static readonly int KeyHash16 = NumberParser.gco(StringTable.adwg(1990514732));

	public static readonly int KeyHash17 = NumberParser.gco(StringTable.adwg(1990468780));

	public static readonly int KeyHash18 = NumberParser.gco(StringTable.adwg(1990468791));

	public static readonly int KeyHash19 = NumberParser.gco(StringTable.adwg(1990468794));

	public static readonly int KeyHash20 = NumberParser.gco(StringTable.adwg(1990468813));

	public static readonly int KeyHash21 = NumberParser.gco(StringTable.adwg(1990468816));

	public static readonly int KeyHash22 = NumberParser.gco(StringTable.adwg(1990468827));

	public static readonly int KeyHash23 = NumberParser.gco(StringTable.adwg(1990468846));

	public static readonly int KeyHash24 = NumberParser.gco(StringTable.adwg(1990468849));

	public static readonly int KeyHash25 = NumberParser.gco(StringTable.adwg(1990466308));

	public static readonly int KeyHash26 = NumberParser.gco(StringTable.adwg(1990466319));

	public static readonly int KeyHash27 = NumberParser.gco(StringTable.adwg(1990466322));

	public static readonly int KeyHash28 = NumberParser.gco(StringTable.adwg(1990466341));

	public static readonly int KeyHash29 = NumberParser.gco(StringTable.adwg(1990466344));

	public static readonly int KeyHash30 = NumberParser.gco(StringTable.adwg(1990466355));

	public static readonly int KeyHash31 = NumberParser.gco(StringTable.adwg(1990466374));

	public static readonly int KeyHash32 = NumberParser.gco(StringTable.adwg(1990466377));

	public static readonly int KeyHash33 = NumberParser.gco(StringTable.adwg(1990466396));

	public static readonly int KeyHash34 = NumberParser.gco(StringTable.adwg(1990466407));

	public static readonly int KeyHash35 = NumberParser.gco(StringTable.adwg(1990466410));

	public static readonly int KeyHash36 = NumberParser.gco(StringTable.adwg(1990466429));

	public static readonly int KeyHash37 = NumberParser.gco(StringTable.adwg(1990466432));
}
internal sealed class CompositeNode3 : cnb
{
	/// <summary>
	/// The child nodes exactly as passed in. The array is stored by reference, so later edits the
	/// caller makes to it are visible here.
	/// </summary>
	public readonly cnb[] Children;

	public CompositeNode3(cnb[] children)
	{
		Children = children;
	}

	/// <summary>
	/// Always reports ContentNode3.Composite, which callers can test before they read Children.
	/// </summary>
	[SpecialName]
	public override ContentNode3 Kind()
	{
		return ContentNode3.Composite;
	}
}
/// <summary>
/// Holds one font choice plus a cache of its four style variants: regular, bold, italic and
/// bold-italic. GetStyledFont fills these slots on demand and records them in resolvedStyles, and a
/// filled slot is reused until StoreFont runs again. Because this is a struct and GetStyledFont
/// writes the cache, a call made through a copy fills the copy's cache, not the original's.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct FontVariant : ceq<FontVariant>
{
	/// <summary>
	/// Candidate family names for ValueKind2.Fallback. The array is built on first use and shared
	/// by all instances.
	/// </summary>
	private static string[] fallbackNames;

	private static string[] symbolNames;

	/// <summary>
	/// Cached result of FontName; it stays null until the name is first requested.
	/// </summary>
	private string fontName;

	internal FontFace baseFont;

	internal bool isSynthetic;

	/// <summary>
	/// Bit mask in which bit (int)style is set once the slot for that style holds a resolved face.
	/// A non-synthetic StoreFont resets it to just the slot it filled.
	/// </summary>
	private int resolvedStyles;

	private FontFace regularFont;

	private FontFace boldFont;

	private FontFace italicFont;

	private FontFace boldItalicFont;

	internal void SetFont(FontFace font)
	{
		StoreFont(font, false);
	}

	/// <summary>
	/// Looks the family up with FontFace.alxt. When __na25910a241a999fe74b2ba2b reports true on the
	/// result, the state is left unchanged and the method returns false. Otherwise the face is
	/// stored as synthetic, so each style slot is later derived from it through ApplyStyle instead
	/// of being taken as is.
	/// </summary>
	public bool TrySetFontFamily(string name)
	{
		FontFace face = FontFace.alxt(name);
		if (face.__na25910a241a999fe74b2ba2b())
		{
			return false;
		}
		StoreFont(face, true);
		return true;
	}

	public bool TrySetFontStyle(ValueKind2 kind)
	{
		bool usedFallback;
		return TrySetFontStyle(kind, out usedFallback);
	}

	/// <summary>
	/// Picks a face for the requested kind, first by name lookup and then, if the check on that
	/// face reports true, from the matching FontSpec getter. usedFallback tells the caller that the
	/// second path was taken. Any kind other than Plain, Fallback or Symbol returns false without
	/// touching the state.
	/// </summary>
	public bool TrySetFontStyle(ValueKind2 kind, out bool usedFallback)
	{
		usedFallback = false;
		FontFace face;
		switch (kind)
		{
		case ValueKind2.Plain:
			face = FontFace.alxt(StringTable.adwg(1990644677));
			if (face.__na25910a241a999fe74b2ba2b())
			{
				usedFallback = true;
				face = FontSpec.GetPlainFont();
			}
			break;
		case ValueKind2.Fallback:
			// The name array is filled before the barrier and published after it, so another
			// thread that sees a non-null field also sees all three entries. Two threads may both
			// build the array, which only repeats the same work.
			if (fallbackNames == null)
			{
				string[] names = new string[3]
				{
					StringTable.adwg(1990644691),
					StringTable.adwg(1990644725),
					StringTable.adwg(1990644729)
				};
				Thread.MemoryBarrier();
				fallbackNames = names;
			}
			face = FontFace.alxt(fallbackNames);
			if (face.__na25910a241a999fe74b2ba2b())
			{
				usedFallback = true;
				face = FontSpec.GetFallbackFont();
			}
			break;
		case ValueKind2.Symbol:
			// Uses the same publish-after-barrier pattern as fallbackNames, here with two names.
			if (symbolNames == null)
			{
				string[] names = new string[2]
				{
					StringTable.adwg(1990644238),
					StringTable.adwg(1990644248)
				};
				Thread.MemoryBarrier();
				symbolNames = names;
			}
			face = FontFace.alxt(symbolNames);
			if (face.__na25910a241a999fe74b2ba2b())
			{
				usedFallback = true;
				face = FontSpec.GetSymbolFont();
			}
			break;
		default:
			return false;
		}
		// The face is stored as non-synthetic, so it is filed under the style that matches its own
		// weight and italic flag.
		StoreFont(face, false);
		return true;
	}

	/// <summary>
	/// Sets baseFont and isSynthetic. For a non-synthetic font it also files the face into the slot
	/// matching its real style, where a weight of 700 or more counts as bold, and marks only that
	/// slot as resolved. For example, a weight 700 italic face goes to boldItalicFont and
	/// resolvedStyles becomes just the Bold | Italic bit, so the other three slots are recomputed
	/// on next use.
	/// </summary>
	internal void StoreFont(FontFace font, bool synthetic)
	{
		if (!synthetic)
		{
			FontStyle2 style = FontStyle2.Regular;
			if (font.alyc() >= 700)
			{
				style |= FontStyle2.Bold;
			}
			if (font.alyd())
			{
				style |= FontStyle2.Italic;
			}
			switch (style)
			{
			default:
				regularFont = font;
				break;
			case FontStyle2.Bold:
				boldFont = font;
				break;
			case FontStyle2.Italic:
				italicFont = font;
				break;
			case FontStyle2.Bold | FontStyle2.Italic:
				boldItalicFont = font;
				break;
			}
			resolvedStyles = 1 << (int)style;
		}
		baseFont = font;
		isSynthetic = synthetic;
	}

	/// <summary>
	/// Returns a face for the requested style. A non-synthetic font whose bold flag (weight 700 or
	/// more) and italic flag already match is returned unchanged. Otherwise font.alxv is asked for
	/// weight 700 or 400 plus the italic flag; for example, a weight 400 upright face asked for
	/// Bold leads to alxv(options, 700, false). If __na25910a241a999fe74b2ba2b reports true on the
	/// result, the original font is returned instead.
	/// </summary>
	internal static FontFace ApplyStyle(FontFace font, FontStyle2 style, bool synthetic)
	{
		if (!synthetic && font.alyc() >= 700 == ((style & FontStyle2.Bold) != 0) && font.alyd() == ((style & FontStyle2.Italic) != 0))
		{
			return font;
		}
		dje_zA7CRPETV4PK8W9CHL54P7W8UUX4H95ZD4Y9KVWSX_ejd options = default(dje_zA7CRPETV4PK8W9CHL54P7W8UUX4H95ZD4Y9KVWSX_ejd);
		FontFace.dje_zV9ZWLG5R_ejd match = font.alxv(options, ((style & FontStyle2.Bold) != 0) ? 700 : 400, (style & FontStyle2.Italic) != 0);
		FontFace styled = new FontFace(match.dje_zDRUHFYG5_ejd);
		if (styled.__na25910a241a999fe74b2ba2b())
		{
			if (((style & FontStyle2.Bold) != 0 || font.alyc() < 700) && (style & FontStyle2.Italic) != 0 && font.alyd())
			{
				return font;
			}
			return font;
		}
		return styled;
	}

	/// <summary>
	/// Computes the name once, from the regular-style face or from baseFont when the check reports
	/// true on that face. It then publishes the name after a barrier, as is done for the static
	/// name arrays.
	/// </summary>
	[SpecialName]
	public string FontName()
	{
		if (fontName == null)
		{
			FontFace face = GetStyledFont(FontStyle2.Regular);
			string name = face.__na25910a241a999fe74b2ba2b() ? baseFont.alyj() : face.alyj();
			Thread.MemoryBarrier();
			fontName = name;
		}
		return fontName;
	}

	public override string ToString()
	{
		return string.Format(StringTable.adwg(1990644277), FontName());
	}

	/// <summary>
	/// Two variants match when their regular-style faces are equal. If those equal faces report
	/// true on the check, the base fonts decide instead. GetHashCode chooses the face to hash by
	/// the same rule.
	/// </summary>
	public bool IsSameAs([In] ref FontVariant other)
	{
		FontFace face = GetStyledFont(FontStyle2.Regular);
		FontFace otherFace = other.GetStyledFont(FontStyle2.Regular);
		if (face == otherFace)
		{
			if (face.__na25910a241a999fe74b2ba2b())
			{
				return baseFont == other.baseFont;
			}
			return true;
		}
		return false;
	}

	public override int GetHashCode()
	{
		int hash = 0;
		FontFace face = GetStyledFont(FontStyle2.Regular);
		HashCombiner.aisa(ref hash, face.__na25910a241a999fe74b2ba2b() ? baseFont.GetHashCode() : face.GetHashCode());
		return hash;
	}

	/// <summary>
	/// Maps the Bold and Italic bits of style to one of the four slots by reference, and fills that
	/// slot through ApplyStyle on the first request. The slot is written before the barrier and its
	/// bit is set after it, so a reader that sees the bit also sees the face.
	/// </summary>
	private FontFace GetStyledFont(FontStyle2 style)
	{
		ref FontFace slot = ref regularFont;
		switch (style & (FontStyle2.Bold | FontStyle2.Italic))
		{
		case FontStyle2.Bold:
			slot = ref boldFont;
			break;
		case FontStyle2.Italic:
			slot = ref italicFont;
			break;
		case FontStyle2.Bold | FontStyle2.Italic:
			slot = ref boldItalicFont;
			break;
		}
		if ((resolvedStyles & 1 << (int)style) == 0)
		{
			slot = ApplyStyle(baseFont, style, isSynthetic);
			Thread.MemoryBarrier();
			resolvedStyles |= 1 << (int)style;
		}
		return slot;
	}

	/// <summary>
	/// Reads name record id from the regular-style face, or from baseFont when the check reports
	/// true on that face.
	/// </summary>
	public string GetNameRecord(int id)
	{
		FontFace face = GetStyledFont(FontStyle2.Regular);
		if (face.__na25910a241a999fe74b2ba2b())
		{
			face = baseFont;
		}
		return face.alyu(id);
	}

	/// <summary>
	/// Returns true when the face resolved for style does not report true on
	/// __na25910a241a999fe74b2ba2b. Calling it also fills that style's slot.
	/// </summary>
	public bool HasStyle(FontStyle2 style)
	{
		return !GetStyledFont(style).__na25910a241a999fe74b2ba2b();
	}

	/// <summary>
	/// This getter and the metric getters below first resolve the face for the style. They throw
	/// ArgumentException when the check reports true on it, so callers can test HasStyle
	/// beforehand.
	/// </summary>
	public int GetAscent(FontStyle2 style)
	{
		FontFace face = GetStyledFont(style);
		if (face.__na25910a241a999fe74b2ba2b())
		{
			throw new ArgumentException();
		}
		return face.alym();
	}

	public int GetDescent(FontStyle2 style)
	{
		FontFace face = GetStyledFont(style);
		if (face.__na25910a241a999fe74b2ba2b())
		{
			throw new ArgumentException();
		}
		return face.alyn();
	}

	public int GetLineGap(FontStyle2 style)
	{
		FontFace face = GetStyledFont(style);
		if (face.__na25910a241a999fe74b2ba2b())
		{
			throw new ArgumentException();
		}
		// Returns the value from alyo negated, unlike the other metric getters.
		return -face.alyo();
	}

	public int GetUnitsPerEm(FontStyle2 style)
	{
		FontFace face = GetStyledFont(style);
		if (face.__na25910a241a999fe74b2ba2b())
		{
			throw new ArgumentException();
		}
		return face.alyp();
	}
}
internal sealed class WaitForFrameCommand : OperatorBase
{
	/// <summary>
	/// Frame count to wait for. It is compared against the value reached through context.uqj() and
	/// jzj.
	/// </summary>
	public ushort FrameNumber;

	public byte TargetIndex;

	public WaitForFrameCommand()
	{
	}

	public override string ToString()
	{
		return StringTable.adwg(1990504324) + FrameNumber + StringTable.adwg(1990520718) + TargetIndex + StringTable.adwg(1990520727);
	}

	[SpecialName]
	public override OperatorKind Kind()
	{
		return OperatorKind.WaitForFrame;
	}

	public override ScriptValue Execute(EvalContext context)
	{
		// When FrameNumber is greater than or equal to that value, the command returns
		// context.urm(TargetIndex); otherwise it returns null. For example, FrameNumber 10 against
		// a value of 8 gives the urm result, and against 12 gives null.
		if (FrameNumber >= context.uqj().__nb4afdc703846cad22502f90b().jzj())
		{
			return context.urm(TargetIndex);
		}
		return null;
	}
}
internal struct MenuState
{
	[Flags]
	private enum MenuFlag : byte
	{
		TrackAsMenu = 1
	}

	private MenuState.MenuFlag flags;

	/// <summary>
	/// Clears a flag by masking with its complement in byte arithmetic, so every other bit is kept,
	/// including bits that have no named flag.
	/// </summary>
	private void SetFlag(MenuState.MenuFlag flag, bool enabled)
	{
		if (enabled)
		{
			flags |= flag;
		}
		else
		{
			flags = (MenuState.MenuFlag)((byte)flags & (byte)(~(byte)flag));
		}
	}

	public override string ToString()
	{
		return flags.ToString();
	}

	public byte ToByte()
	{
		return (byte)flags;
	}

	/// <summary>
	/// Replaces all bits at once without any check. Bits with no named flag are kept as given and
	/// come back from ToByte and ToString.
	/// </summary>
	public void SetBits(byte bits)
	{
		flags = (MenuState.MenuFlag)bits;
	}

	public bool IsTrackAsMenu()
	{
		return (flags & MenuState.MenuFlag.TrackAsMenu) != 0;
	}

	public void SetTrackAsMenu(bool value)
	{
		SetFlag(MenuState.MenuFlag.TrackAsMenu, value);
	}
}
internal sealed class SetPropertyCommand : OperatorBase
{
	public SetPropertyCommand()
	{
	}

	public override string ToString()
	{
		return StringTable.adwg(1990502687);
	}

	[SpecialName]
	public override OperatorKind Kind()
	{
		return OperatorKind.SetProperty;
	}

	/// <summary>
	/// Gets target, property and value from context.usn, turns property into a number that must be
	/// a whole value from 0 to 21, and looks the target up with context.uqr. Any non-null
	/// ScriptValue from these calls is returned at once. A number out of range or with a fractional
	/// part, or a null cell, ends the command with null and changes nothing.
	/// </summary>
	public override ScriptValue Execute(EvalContext context)
	{
		ScriptValue result = context.usn(out var target, out var property, out ScriptValue value);
		if (result != null)
		{
			return result;
		}
		result = property.__nd28d25205af5359f9297cdd5(context, out var propertyNumber);
		if (result != null)
		{
			return result;
		}
		// This range test runs before Floor. So 21.5 fails here, while 3.5 passes and is then
		// rejected by the whole-number test. NaN also passes here but fails that test, since NaN
		// never equals itself.
		if (propertyNumber < 0.0 || propertyNumber > 21.0)
		{
			return null;
		}
		double wholeNumber = Math.Floor(propertyNumber);
		if (propertyNumber != wholeNumber)
		{
			return null;
		}
		result = context.uqr(target, out var cell);
		if (result != null)
		{
			return result;
		}
		if (cell == null)
		{
			return null;
		}
		int propertyIndex = (int)wholeNumber;
		// Each index converts value into the form its setter needs: __nd28d25205af5359f9297cdd5
		// for numbers, __n3a3c548661d9cb4e323a01d9 for strings, and __ncd4b65d9ac64618138b382f4
		// for integers. For integers the setter runs only when hasValue is true. A non-null result
		// from a conversion is returned before the cell is touched.
		switch (propertyIndex)
		{
		case 0:
		{
			result = value.__nd28d25205af5359f9297cdd5(context, out var number);
			if (result != null)
			{
				return result;
			}
			cell.aify(number);
			break;
		}
		case 1:
		{
			result = value.__nd28d25205af5359f9297cdd5(context, out var number);
			if (result != null)
			{
				return result;
			}
			cell.aiga(number);
			break;
		}
		case 2:
		{
			result = value.__nd28d25205af5359f9297cdd5(context, out var number);
			if (result != null)
			{
				return result;
			}
			cell.aigc(number);
			break;
		}
		case 3:
		{
			result = value.__nd28d25205af5359f9297cdd5(context, out var number);
			if (result != null)
			{
				return result;
			}
			cell.aige(number);
			break;
		}
		case 4:
		{
			result = value.__ncd4b65d9ac64618138b382f4(context, out var hasValue, out var intValue);
			if (result != null)
			{
				return result;
			}
			if (hasValue)
			{
				cell.__n2191e8b2a210a5b6542c6c01(intValue);
			}
			break;
		}
		case 5:
		{
			result = value.__ncd4b65d9ac64618138b382f4(context, out var hasValue, out var intValue);
			if (result != null)
			{
				return result;
			}
			if (hasValue)
			{
				cell.__n083ea56cba3c5440ec1ea4d3(intValue);
			}
			break;
		}
		case 6:
		{
			result = value.__nd28d25205af5359f9297cdd5(context, out var number);
			if (result != null)
			{
				return result;
			}
			cell.aigg(number);
			break;
		}
		case 7:
			// Indexes 7 and 17 take value through __nad5d4dda0b10b63407917192, without the context
			// and with no result to check.
			cell.aigi(value.__nad5d4dda0b10b63407917192());
			break;
		case 8:
		{
			result = value.__nd28d25205af5359f9297cdd5(context, out var number);
			if (result != null)
			{
				return result;
			}
			// Indexes 8 and 9 call cell methods that take the context and can return their own
			// ScriptValue. That value is passed back in the same way as a conversion result.
			result = cell.__n1682acb1692395b25d2998dc(context, number);
			if (result != null)
			{
				return result;
			}
			break;
		}
		case 9:
		{
			result = value.__nd28d25205af5359f9297cdd5(context, out var number);
			if (result != null)
			{
				return result;
			}
			result = cell.__n964a239d4b701273e77f7148(context, number);
			if (result != null)
			{
				return result;
			}
			break;
		}
		case 10:
		{
			result = value.__nd28d25205af5359f9297cdd5(context, out var number);
			if (result != null)
			{
				return result;
			}
			cell.aigk(number);
			break;
		}
		case 11:
		{
			result = value.__n3a3c548661d9cb4e323a01d9(context, out string text);
			if (result != null)
			{
				return result;
			}
			cell.aigm(text);
			break;
		}
		case 12:
		{
			result = value.__ncd4b65d9ac64618138b382f4(context, out var hasValue, out var intValue);
			if (result != null)
			{
				return result;
			}
			if (hasValue)
			{
				cell.__nba8be30ea60c78e9810b0013(intValue);
			}
			break;
		}
		case 13:
		{
			result = value.__n3a3c548661d9cb4e323a01d9(context, out string text);
			if (result != null)
			{
				return result;
			}
			cell.aigo(text);
			break;
		}
		case 14:
		{
			result = value.__n3a3c548661d9cb4e323a01d9(context, out string text);
			if (result != null)
			{
				return result;
			}
			cell.__n823947e9e0509d995d781b2b(text);
			break;
		}
		case 15:
		{
			result = value.__n3a3c548661d9cb4e323a01d9(context, out string text);
			if (result != null)
			{
				return result;
			}
			cell.aigq(text);
			break;
		}
		case 16:
		{
			result = value.__ncd4b65d9ac64618138b382f4(context, out var hasValue, out var intValue);
			if (result != null)
			{
				return result;
			}
			if (hasValue)
			{
				cell.aigs(intValue);
			}
			break;
		}
		case 17:
			cell.__n4b08629f7147c1f4bef927bf(value.__nad5d4dda0b10b63407917192());
			break;
		case 18:
		{
			result = value.__nd28d25205af5359f9297cdd5(context, out var number);
			if (result != null)
			{
				return result;
			}
			cell.__n646ec606f48915c658ef6675(number);
			break;
		}
		case 19:
		{
			result = value.__n3a3c548661d9cb4e323a01d9(context, out string text);
			if (result != null)
			{
				return result;
			}
			cell.aigu(text);
			break;
		}
		case 20:
		{
			result = value.__nd28d25205af5359f9297cdd5(context, out var number);
			if (result != null)
			{
				return result;
			}
			cell.aigw(number);
			break;
		}
		case 21:
		{
			result = value.__nd28d25205af5359f9297cdd5(context, out var number);
			if (result != null)
			{
				return result;
			}
			cell.aigy(number);
			break;
		}
		}
		return null;
	}
}
/// <summary>
/// A stream whose metadata lives as keyed entries, read and written through the base class's typed
/// getter and setter pairs. Each public constructor registers the new object with resolver through
/// wcj when resolver is non-null.
/// </summary>
[Category("Component")]
internal sealed class EmbeddedFile : ContentStream, IEquatable<EmbeddedFile>
{
	internal EmbeddedFile(ElementContextKey key, AtomResolver2 resolver)
		: base(key, resolver)
	{
	}

	internal EmbeddedFile(int id, AtomResolver2 resolver)
		: base(resolver.wcd(id), resolver)
	{
	}

	[Category("Settings")]
	[Description("StreamObject constructor.")]
	public EmbeddedFile(AtomResolver2 resolver)
		: base(StringTable.adwg(1990482435))
	{
		if (resolver != null)
		{
			resolver.wcj(this);
		}
	}

	/// <summary>
	/// Registers the object first, then fills Size and the dates from the file at path before
	/// calling qkj. The byte-array constructor calls qkj without reading any file info.
	/// </summary>
	[Category("Settings")]
	[Description("EmbeddedFile constructor.")]
	public EmbeddedFile(AtomResolver2 resolver, string path)
		: base(path, StringTable.adwg(1990482435))
	{
		if (resolver != null)
		{
			resolver.wcj(this);
		}
		ReadFileInfo(path);
		qkj();
	}

	[Category("Settings")]
	[Description("EmbeddedFile constructor.")]
	public EmbeddedFile(AtomResolver2 resolver, byte[] data)
		: base(data, StringTable.adwg(1990482435))
	{
		if (resolver != null)
		{
			resolver.wcj(this);
		}
		qkj();
	}

	/// <summary>
	/// Relies entirely on the base Equals; no member of this class takes part in the comparison.
	/// </summary>
	[Category("Settings")]
	[Description("Test whether the two EmbeddedFiles are the same.")]
	public bool Equals(EmbeddedFile other)
	{
		return base.Equals(other);
	}

	/// <summary>
	/// A null path clears every metadata entry. Otherwise Size and both dates come from FileInfo,
	/// whose Length throws FileNotFoundException when the file does not exist. Checksum and the Mac
	/// entries are cleared so that values from an earlier file are not kept.
	/// </summary>
	[Category("Settings")]
	public void ReadFileInfo(string path)
	{
		if (path == null)
		{
			Size = null;
			CreationDate = null;
			ModificationDate = null;
			Checksum = null;
			MacType = null;
			MacCreator = null;
			MacResourceFork = null;
		}
		else
		{
			FileInfo fileInfo = new FileInfo(path);
			Size = (int)fileInfo.Length;
			CreationDate = fileInfo.CreationTime;
			ModificationDate = fileInfo.LastWriteTime;
			Checksum = null;
			MacType = null;
			MacCreator = null;
			MacResourceFork = null;
		}
	}

	[Category("Settings")]
	[Description("The subtype of the embedded file.")]
	public string Subtype {
		get {
			return nxy(StringTable.adwg(1990330049));
		}
		set {
			nxz(StringTable.adwg(1990330049), value);
		}
	}

	[Category("Settings")]
	[Description("The size of the embedded file.")]
	public int? Size {
		get {
			return nya(StringTable.adwg(1990330064));
		}
		set {
			nyb(StringTable.adwg(1990330064), value);
		}
	}

	[Category("Settings")]
	[Description("The creation date of the embedded file.")]
	public DateTime? CreationDate {
		get {
			return nyc(StringTable.adwg(1990330092));
		}
		set {
			nyd(StringTable.adwg(1990330092), value);
		}
	}

	[Category("Settings")]
	[Description("The modification date of the embedded file.")]
	public DateTime? ModificationDate {
		get {
			return nyc(StringTable.adwg(1990329600));
		}
		set {
			nyd(StringTable.adwg(1990329600), value);
		}
	}

	[Category("Settings")]
	[Description("The 16 byte checksum for the embedded file.")]
	public string Checksum {
		get {
			return nxw(StringTable.adwg(1990329631));
		}
		set {
			nxx(StringTable.adwg(1990329631), value);
		}
	}

	[Category("Settings")]
	[Description("The Macintosh file type - a four char code represented as an integer.")]
	public int? MacType {
		get {
			return nya(StringTable.adwg(1990329655));
		}
		set {
			nyb(StringTable.adwg(1990329655), value);
		}
	}

	[Category("Settings")]
	[Description("The Macintosh file creator - a four char code represented as an integer.")]
	public int? MacCreator {
		get {
			return nya(StringTable.adwg(1990329675));
		}
		set {
			nyb(StringTable.adwg(1990329675), value);
		}
	}

	[Category("Settings")]
	[Description("The Macintosh resource forks stream for this file.")]
	public ContentStream MacResourceFork {
		get {
			// A stored value that is not a ContentStream reads back as null because of the as
			// cast.
			return nxu(StringTable.adwg(1990329711)) as ContentStream;
		}
		set {
			nxv(StringTable.adwg(1990329711), value);
		}
	}
}
internal sealed partial class ContainerElement8 : Element
{
	/// <summary>
	/// Used during WriteTo, where its algk is set for the child loop and reset to null afterwards.
	/// Reset sets the field itself to null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> children;

	public ContainerElement8()
	{
	}

	/// <summary>
	/// Throws ArgumentException when Validate rejects the atom, so every instance built this way
	/// has passed validation.
	/// </summary>
	public ContainerElement8(Atom atom, ParseContext context)
		: this()
	{
		if (!Validate(atom, context))
		{
			throw new ArgumentException(StringTable.adwg(1990498551));
		}
	}

	public ContainerElement8(ParseContext context)
		: this()
	{
		if (!__nd9102399f31803ef01d79549(context))
		{
			throw new ArgumentException(StringTable.adwg(1990500139));
		}
	}

	/// <summary>
	/// InitMode.On and InitMode.Off call algc with true or false; None leaves that state untouched.
	/// The result of element.algm() is then passed to __ne206b58d82add01ce440cdd3.
	/// </summary>
	public ContainerElement8(Element element, InitMode mode = InitMode.None)
		: this()
	{
		if (mode == InitMode.On)
		{
			algc(true);
		}
		if (mode == InitMode.Off)
		{
			algc(false);
		}
		__ne206b58d82add01ce440cdd3(element.algm());
	}

	/// <summary>
	/// Adds one rule to the base check: algo() must return an AtomDictionary.
	/// </summary>
	public override bool Validate(Atom atom, ParseContext context)
	{
		if (base.Validate(atom, context))
		{
			return algo() is AtomDictionary;
		}
		return false;
	}

	internal override void CollectNames(List<string> names)
	{
		base.CollectNames(names);
		names.AddRange(new string[1] { StringTable.adwg(1990499605) });
	}

	/// <summary>
	/// A non-zero base status wins. Otherwise the two names handled here report Supported, and any
	/// other name yields 0.
	/// </summary>
	public override ElementFlags GetStatus(string name)
	{
		ElementFlags status = base.GetStatus(name);
		if (status != 0)
		{
			return status;
		}
		if (name == StringTable.adwg(1990499605))
		{
			status = ElementFlags.Supported;
		}
		else if (name == StringTable.adwg(1990499804))
		{
			status = ElementFlags.Supported;
		}
		return status;
	}

	/// <summary>
	/// Writes the base content, passes two StringTable keys to __n44b977c5a62e178b77d1971d, then
	/// writes each child in order, skipping null entries. If the first writer call returns false,
	/// nothing is written, but the finally block still calls algk(null) and
	/// __nc727bfa483894b81e42e2a03, so that closing call happens on every path. Exceptions are
	/// handed to __n5af374e949600c2c55db5594 and are not rethrown.
	/// </summary>
	public override void WriteTo(ElementWriter writer)
	{
		try
		{
			if (!writer.__n44b977c5a62e178b77d1971d(this))
			{
				return;
			}
			base.WriteTo(writer);
			algk(writer);
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499605));
			if (GetLabel() == null)
			{
				writer.__n939bf9a9f8b22deef6899a7c();
			}
			writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499804));
			ArrayElement<Element> items = ixc();
			if (items != null)
			{
				// Count is read once, so the loop covers the items that were present when writing
				// started.
				int count = items.Count;
				try
				{
					children.algk(algj());
					for (int i = 0; i < count; i++)
					{
						Element element = items[i];
						element?.WriteTo(writer);
					}
				}
				finally
				{
					// Resets children.algk even when a child's WriteTo throws, before the outer
					// catch sees the exception.
					children.algk(null);
				}
			}
		}
		catch (Exception exception)
		{
			writer.__n5af374e949600c2c55db5594(this, exception);
		}
		finally
		{
			algk(null);
			writer.__nc727bfa483894b81e42e2a03(this);
		}
	}

	public string GetLabel()
	{
		return alhh(StringTable.adwg(1990499605));
	}

	public void SetLabel(string label)
	{
		alhi(StringTable.adwg(1990499605), label);
	}

	/// <summary>
	/// The base state is reset first, then the child list is dropped.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		children = null;
	}

	private static class Shared
	{
		public static Element.ElementDefault Template;
	}
}
