/*
 * Holds one series record as public fields and lazily turns its comma-separated ValueText into
 * integers for range sums. The copy constructor copies the field values but clears the parsed
 * cache, so the copy parses its own ValueText on first use.
 */
using System;
using System.Collections.Generic;

sealed class SeriesData {

	public PageContents Source;
	public int Index;
	public string Title;
	public string Caption;
	public string Note;
	public int Count;
	public List<SeriesData> Children;
	public string Name;
	public string Description;
	public string Prefix;
	public string Suffix;
	public string Header;
	public string Footer;
	public string ValueText;
	public string Extra;
	public ClipChain Style;
	public LayoutInfo Layout;

	int[] parsedValues;

	public SeriesData() {}
	public SeriesData(SeriesData copy) {
		Source = copy.Source;
		Index = copy.Index;
		Title = copy.Title;
		Caption = copy.Caption;
		Note = copy.Note;
		Count = copy.Count;
		// The list reference is shared, so children added through either copy show in both.
		Children = copy.Children;
		Name = copy.Name;
		Description = copy.Description;
		Prefix = copy.Prefix;
		Suffix = copy.Suffix;
		Header = copy.Header;
		Footer = copy.Footer;
		ValueText = copy.ValueText;
		Extra = copy.Extra;
		Style = copy.Style;
		Layout = copy.Layout;
		parsedValues = null; // recreate later
	}

	public int[] GetParsedValues() {
		if (parsedValues == null) {
			// A null ValueText returns a fresh empty array without caching it, so every call
			// checks again.
			if (ValueText == null) return new int[0];
			string[] characters = ValueText.Split(new[] {','});
			parsedValues = new int[characters.Length];
			for (int a = 0; a < characters.Length; a++) {
				// An entry that fails to parse becomes 0, so "3,x,5" gives [3, 0, 5]; the array is
				// cached, and later changes to ValueText are not picked up.
				int.TryParse(characters[a], out parsedValues[a]);
			}
		}
		return parsedValues;
	}

	public int SumRange(int line, int nr) {
		int ret = 0;
		int[] cache = GetParsedValues();
		for (int a = 0; a < nr; a++) {
			// Summing stops at the array end: with [3, 0, 5], SumRange(1, 5) adds 0 and 5 to give
			// 5. An nr of zero or less returns 0, and line must not be negative.
			if (a + line >= cache.Length) break;
			ret += cache[a + line];
		}
		return ret;
	}

	public static int ParseInt(string val) {
		int i = 0;
		// Null or unparseable input yields 0.
		if (val != null) int.TryParse(val, out i);
		return i;
	}
}
