/*
 * Decimal and group separators, as carried by FeatureDataImportParams, with value equality,
 * hashing and cloning. The class implements IEqualityComparer of its own type, and
 * NumberFormatParamsEqualityComparer delegates to those instance methods, so both compare and hash
 * by the two separator strings.
 */
using System;
using System.Collections.Generic;
using Renraro.Utils;

namespace Renraro.Model
{
	public class NumberFormatParams : IEquatable<NumberFormatParams>, IEqualityComparer<NumberFormatParams>, ICloneable
	{
		public string DecimalSeparator;
		public string GroupSeparator;
		public NumberFormatParams()
			: base()
		{
		}
		public NumberFormatParams(string decimalSeparator, string groupSeparator)
		{
			DecimalSeparator = decimalSeparator;
			GroupSeparator = groupSeparator;
		}
		/// <summary>
		/// Compares both separators ordinally with no null checks, so other and both separators of
		/// this instance must be non-null.
		/// </summary>
		public bool Equals(NumberFormatParams other)
		{
			return DecimalSeparator.Equals(other.DecimalSeparator) && GroupSeparator.Equals(other.GroupSeparator);
		}
		/// <summary>
		/// Handles nulls before delegating: two nulls are equal, one null is not.
		/// </summary>
		public bool Equals(NumberFormatParams x, NumberFormatParams y)
		{
			if (x == null && y == null)
				return true;
			if (x == null || y == null)
				return false;
			return x.Equals(y);
		}
		public int GetHashCode(NumberFormatParams o)
		{
			if (o == null)
				return 0;
			return HashUtil.CombineHashCodes(o.DecimalSeparator.GetHashCode(), o.GroupSeparator.GetHashCode());
		}
		public override string ToString()
		{
			return "Decimal Separator: " + DecimalSeparator + " - Group Separator: " + GroupSeparator;
		}
		public string ToShortString()
		{
			// Example: "," and "." give ", & .".
			return DecimalSeparator + " & " + GroupSeparator;
		}
		public object Clone()
		{
			return new NumberFormatParams(this.DecimalSeparator, this.GroupSeparator);
		}
		public NumberFormatParams CloneAsNumberFormatParams()
		{
			return this.Clone() as NumberFormatParams;
		}
	}

	public class NumberFormatParamsEqualityComparer : IEqualityComparer<NumberFormatParams>
	{
		public bool Equals(NumberFormatParams x, NumberFormatParams y)
		{
			if (x == null && y == null)
				return true;
			if (x == null || y == null)
				return false;
			return x.Equals(y);
		}
		public int GetHashCode(NumberFormatParams obj)
		{
			if (obj == null)
				return 0;
			// Calls the one-argument GetHashCode(NumberFormatParams) overload, not
			// object.GetHashCode, so the hash combines the two separators.
			return obj.GetHashCode(obj);
		}
	}
}
