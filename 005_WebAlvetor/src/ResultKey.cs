/*
 * A lookup key built from one page reference and two colours, compared and hashed field by field;
 * CopyTo overwrites another key's three fields with these.
 */
using System;

internal sealed class ResultKey : KeyBase {
	public PageReference Primary;
	public Color2 Secondary;
	public Color2 Tertiary;

	public ResultKey() {}

	public override bool Equals(object a) {
		ResultKey t = a as ResultKey;
		if (t == null) return false;
		if (!Primary.Equals(t.Primary)) return false;
		if (!Secondary.Equals(t.Secondary)) return false;
		if (!Tertiary.Equals(t.Tertiary)) return false;
		return true;
	}

	public override int GetHashCode() {
		// Hashes exactly the three fields Equals compares, so equal keys always hash alike.
		int i = 0;
		HashCombiner.Combine(ref i, Primary.GetHashCode());
		HashCombiner.Combine(ref i, Secondary.GetHashCode());
		HashCombiner.Combine(ref i, Tertiary.GetHashCode());
		return i;
	}

	public void CopyTo(ResultKey s) {
		s.Primary = Primary;
		s.Secondary = Secondary;
		s.Tertiary = Tertiary;
	}}
