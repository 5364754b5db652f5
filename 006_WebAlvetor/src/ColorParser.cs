/*
 * Turns a color text into red, green and blue fractions between 0 and 1, or into a reference to a
 * paint or brush element found by id. The constructor runs ParseCompound at once, so results are
 * read afterwards through GetComponents, GetPaint or GetBrush. ParseCompound may split the text at
 * a marker and hand each part to ParseSingle. ParseSingle tries, in turn, an id reference, a value
 * looked up through the session or owning element, hex, functional notation and finally sixteen
 * color names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.XPath;
using System.Globalization;
using WebAlvetor.ImageGlue.Internal;

internal sealed class ColorParser {

	/// <summary>
	/// Set when an id reference names a ContainerElement13; otherwise it stays null.
	/// </summary>
	ContainerElement13 paint = null;
	/// <summary>
	/// Set when an id reference names a LabelledWidthElement; otherwise it stays null.
	/// </summary>
	LabelledWidthElement brush = null;
	ElementNode2 owner;
	SessionState session;
	string lookupName;
	/// <summary>
	/// Holds the parsed fractions: three for every form except hsla(, which stores four. It starts
	/// as zeros, so a value that parses to nothing reads as black.
	/// </summary>
	double[] components = new double[3];
	/// <summary>
	/// Separators that ParseCompound looks for inside a value; the order of the array decides which
	/// one wins when several occur.
	/// </summary>
	readonly string[] markers = new string[] {
		ManifestStrings.ResolveString(-42207254),
		ManifestStrings.ResolveString(-42207238),
		ManifestStrings.ResolveString(-42207241),
		ManifestStrings.ResolveString(-42207290),
		ManifestStrings.ResolveString(-42208216),
		ManifestStrings.ResolveString(-42208194),
		ManifestStrings.ResolveString(-42208241),
		ManifestStrings.ResolveString(-42208227)
	};

	/// <summary>
	/// Parsing happens here, so the instance is fully populated once constructed; name is the
	/// attribute looked up when the value is exactly "lX".
	/// </summary>
	public ColorParser(ElementNode2 element, SessionState state, string value, string name) {
		owner = element;
		session = state;
		lookupName = name;
		ParseCompound (value);
	}
	public double[] GetComponents() {
		return components;
	}
	/// <summary>
	/// Keeps the caller's array itself, so later changes to that array show through GetComponents.
	/// </summary>
	public void SetComponents(double[] values) {
		components = values;
	}
	public ContainerElement13 GetPaint() { return paint; }
	public bool HasPaint() { return (paint != null); }
	public LabelledWidthElement GetBrush() { return brush; }
	public bool HasBrush() { return (brush != null); }
	/// <summary>
	/// Scales each fraction by 255 and rounds, e.g. {1.0, 0.502, 0.0} gives rgb(255,128,0); a
	/// four-value hsla( result throws here.
	/// </summary>
	public string ToRgbString() {
		if (GetComponents().Length != 3)
			throw new InvalidOperationException("Expected 3-element color.");
		return String.Format("rgb({0},{1},{2})", Convert.ToInt32(GetComponents()[0] * 255), Convert.ToInt32(GetComponents()[1] * 255), Convert.ToInt32(GetComponents()[2] * 255));
	}
	double Clamp(double value) {
		if (value > 1.0)
			return 1.0;
		else if (value < 0.0)
			return 0.0;
		return value;
	}
	/// <summary>
	/// Uses the session when there is one and falls back to the owning element; a failed TryResolve
	/// leaves result null, which ParseSingle treats as nothing to apply.
	/// </summary>
	string Resolve(string name, ColorSpace3 space) {
		if (session == null)
			return owner.ResolveAttribute(name, space);
		string result;
		session.TryResolve(name, space, out result);
		return result;
	}
	/// <summary>
	/// Same session-or-owner fallback for the level-based lookup; depth is passed by reference, so
	/// the callee can update it between the calls in ParseSingle's loop.
	/// </summary>
	string Resolve(string name, int level, ref int depth) {
		if (session != null) {
			return session.ResolveWithFlags(name, level, ref depth);
		} else {
			return owner.ResolveAttribute(name, level, ref depth);
		}
	}

	/// <summary>
	/// Only a marker found after the first character splits the value, and the first such marker in
	/// array order is used. The tail from the marker is tried first; if that throws, the head
	/// before it is parsed instead, and its exceptions propagate. With a marker at index 7, the
	/// text from index 7 on is tried, otherwise the first seven characters.
	/// </summary>
	void ParseCompound(string value) {
		value = value.Trim();
		foreach (string marker in markers) {
			int index = value.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
			if (index > 0) {
				try {
					ParseSingle(value.Substring(index));
					return;
				} catch {
				}
				ParseSingle(value.Substring(0, index));
				return;
			}
		}
		// No marker past the start: the whole value is parsed, including values that begin with a
		// marker.
		ParseSingle(value);
	}

	void ParseSingle(string value) {
		value = value.Trim();

		string resolved = null, id = null;
		double[] values = null;
		int separator;
		ElementNode2 element;
		int depth;
		// An id reference holds the id between character 5 and the first '=', followed by a
		// fallback color. An '=' before index 5 abandons the value with nothing set.
		if (value.StartsWith("@", StringComparison.Ordinal)) {
			separator = value.IndexOf("=", StringComparison.Ordinal);
			if (separator < 5)
				return;
			// E.g. with '=' at index 9, the id is the four characters at 5..8.
			id = value.Substring(5, separator - 5);
			if (owner != null) {
				if (owner.GetContext().ElementsById.TryGetValue(id, out element)) {
					// An element of any other type with this id falls through to parse the
					// fallback after '='.
					if (element is ContainerElement13) {
						paint = (ContainerElement13)element;
						return;
					} else if (element is LabelledWidthElement) {
						brush = (LabelledWidthElement)element;
						return;
					}
				} else {
					// An id missing from ElementsById throws rather than using the fallback.
					throw IGException.Create("Invalid subforumla in bifurcated expression: " + value);
				}
			}
			// Reached when there is no owner or the element has another type.
			value = value.Substring(separator + 1);
			value = value.Trim();
		}
		// These two exact values are replaced by a looked-up value before the other forms are
		// tried; a null lookup ends parsing with nothing set.
		if (owner != null && (value == "eX" || value == "lX")) {
			depth = 0;
			resolved = null;
			if (value == "eX") {
				resolved = Resolve(ManifestStrings.ResolveString(-42043014), (ColorSpace3)2);
				// While the lookup yields "lX" it is repeated with depth - 1, with depth updated
				// by the callee.
				while (resolved == "lX")
					resolved = Resolve(ManifestStrings.ResolveString(-42043014), depth - 1, ref depth);
			} else {
				resolved = Resolve(lookupName, depth - 1, ref depth);
			}
			if (resolved != null)
				value = resolved;
			else
				return;
		}

		// Three hex digits are divided by 15 and six by 255: #F80 gives 1, 0.533, 0 and #FF8000
		// gives 1, 0.502, 0. Any other length sets nothing.
		if (value.StartsWith("#", StringComparison.Ordinal)) { // #FFFFFF or #FFF
			resolved = value.Remove(0, 1);
			resolved = resolved.Trim();
			if (resolved.Length == 3) {
				try {
					this.SetComponents(new double[] {
                            ParseHex(resolved, 0, 1) / (double)0xf,
                            ParseHex(resolved, 1, 1) / (double)0xf,
                            ParseHex(resolved, 2, 1) / (double)0xf
							});
				} catch {
					// A bad three-digit form throws, whereas a bad six-digit form below returns
					// with nothing set.
					throw IGException.Create("Invalid color specifier.");
				}
			} else if (resolved.Length == 6) {
				try {
					this.SetComponents(new double[] {
                            ParseHex(resolved, 0, 2) / (double)0xff,
                            ParseHex(resolved, 2, 2) / (double)0xff,
                            ParseHex(resolved, 4, 2) / (double)0xff
							});
				} catch {
					return;
				}
			} else return;
			return;
		}

		// The scale divides plain numbers, while a term with '%' is divided by 100 instead, so
		// rgb(255, 50%, 0) gives 1, 0.5, 0. A prefix that matches but is malformed throws rather
		// than falling through to the later forms.
		if (TryParseFunction(value, "rgb(", 3, 0xff, ref values)) {
			SetComponents(values);
			return;
		} else if (TryParseFunction(value, "0x", 1, 1.0, ref values)) {
			SetComponents(values);
			return;
		} else if (TryParseFunction(value, "hsl(", 3, 360.0, ref values)) {
			SetComponents(HslToRgb(values));
			return;
		} else if (TryParseFunction(value, "hsla(", 4, 1.0, ref values)) {
			SetComponents(values);
			return;
		}

		// These markers are rejected with NotImplementedException. When a split tail starts with
		// one of them, this throw sends ParseCompound on to the head instead.
		if (value.StartsWith(ManifestStrings.ResolveString(-42207254), StringComparison.OrdinalIgnoreCase))
			throw new NotImplementedException(ManifestStrings.ResolveString(-42207904));

		if (value.StartsWith(ManifestStrings.ResolveString(-42207290), StringComparison.OrdinalIgnoreCase))
			throw new NotImplementedException(ManifestStrings.ResolveString(-42207925));

		if (value.StartsWith(ManifestStrings.ResolveString(-42207238), StringComparison.OrdinalIgnoreCase))
			throw new NotImplementedException(ManifestStrings.ResolveString(-42207918));

		if (value.StartsWith(ManifestStrings.ResolveString(-42207241), StringComparison.OrdinalIgnoreCase))
			throw new NotImplementedException(ManifestStrings.ResolveString(-42207815));

		if (value.StartsWith(ManifestStrings.ResolveString(-42208227), StringComparison.OrdinalIgnoreCase))
			throw new NotImplementedException(ManifestStrings.ResolveString(-42207846));

		// Names match case-insensitively; an unknown name returns with nothing set.
		value = value.ToLowerInvariant();
		switch (value) {
			case "red": SetColorFromBytes(0xff, 0, 0); break;
			case "maroon": SetColorFromBytes(0x80, 0, 0); break;
			case "green": SetColorFromBytes(0, 0x80, 0); break;
			case "lime": SetColorFromBytes(0, 0xff, 0); break;
			case "navy": SetColorFromBytes(0, 0, 0x80); break;
			case "blue": SetColorFromBytes(0, 0, 0xff); break;
			case "teal": SetColorFromBytes(0, 0x80, 0x80); break;
			case "aqua": SetColorFromBytes(0, 0xff, 0xff); break;

			case "gray": SetColorFromBytes(0x80, 0x80, 0x80); break;
			case "silver": SetColorFromBytes(0xc0, 0xc0, 0xc0); break;
			case "olive": SetColorFromBytes(0x80, 0x80, 0x0); break;
			case "purple": SetColorFromBytes(0x80, 0x0, 0x80); break;
			case "white": SetColorFromBytes(0xff, 0xff, 0xff); break;
			case "yellow": SetColorFromBytes(0xff, 0xff, 0x0); break;
			case "black": SetColorFromBytes(0x0, 0x0, 0x0); break;
			case "fuchsia": SetColorFromBytes(0xff, 0x0, 0xff); break;

			default:
				return;
		}
	}
	/// <summary>
	/// Strips the prefix and one trailing ')', splits on commas and requires exactly needed terms;
	/// each term is parsed with invariant culture and clamped to 0..1. Returns false only when the
	/// prefix does not match; malformed content or a non-numeric term throws.
	/// </summary>
	bool TryParseFunction(string value, string prefix, int needed, double scale, ref double[] result) {
		if (value.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) == false) return false;
		string inner = value.Remove(0, prefix.Length);
		if (inner[inner.Length - 1] == ')')
			inner = inner.Remove(inner.Length - 1, 1);
		else
			throw IGException.Create("Invalid color specifier.");
		string[] terms = inner.Split(new char[] { ',' });
		int i;
		if (terms.Length != needed) {
			throw IGException.Create("Unexpected number of terms");
		}
		result = new double[needed];
		int percent;
		for (i = 0; i < needed; i++) {
			terms[i] = terms[i].Trim();
			percent = terms[i].IndexOf('%');
			if (percent != -1) {
				terms[i] = terms[i].Remove(percent, 1);
				result[i] = Clamp(double.Parse(terms[i], NumberFormatInfo.InvariantInfo) / 100.0);
			} else {
				result[i] = Clamp(double.Parse(terms[i], NumberFormatInfo.InvariantInfo) / scale);
			}
		}
		return true;
	}

	/// <summary>
	/// Expects hue, saturation and lightness in 0..1, and hue times 6 picks one of six sextants.
	/// For 1/3, 1, 0.5: h = 2, c = 1, x = 0, m = 0, giving 0, 1, 0. A hue of 1 gives h = 6 and
	/// lands in the last branch with x = 0, which is red again.
	/// </summary>
	static double[] HslToRgb(double[] hsl) {
		double h = hsl[0] * 6.0, s = hsl[1], l = hsl[2];
		double c = (1.0 - Math.Abs(2.0 * l - 1.0)) * s;
		double x = c * (1.0 - Math.Abs(h % 2.0 - 1.0));
		double m = l - c / 2.0;
		double r, g, b;
		if (h < 1.0) { r = c; g = x; b = 0.0; }
		else if (h < 2.0) { r = x; g = c; b = 0.0; }
		else if (h < 3.0) { r = 0.0; g = c; b = x; }
		else if (h < 4.0) { r = 0.0; g = x; b = c; }
		else if (h < 5.0) { r = x; g = 0.0; b = c; }
		else { r = c; g = 0.0; b = x; }
		return new double[] { r + m, g + m, b + m };
	}

	/// <summary>
	/// Non-hex digits make Int32.Parse throw FormatException, which the hex branches in ParseSingle
	/// catch.
	/// </summary>
	static int ParseHex(string text, int start, int length) {
		return Int32.Parse(text.Substring(start, length), NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo);
	}
	/// <summary>
	/// Named colors are given as bytes and divided by 255, so 0x80 becomes about 0.502.
	/// </summary>
	void SetColorFromBytes(int red, int green, int blue) {
		SetComponents(new double[] { red / 255.0, green / 255.0, blue / 255.0 });
	}
}
