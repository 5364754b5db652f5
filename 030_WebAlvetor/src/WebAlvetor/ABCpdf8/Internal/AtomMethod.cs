/*
 * Holds integer codes for the generic operations on ABCpdf objects, each produced once by
 * Utilities.GetCode from a four-character tag and then shared as a read-only static. The static
 * constructor fills every field before first use, so callers only read the fields. The tags fall
 * into general object calls, typed value access, array operations, dictionary operations and
 * reference parts.
 */
using System;

namespace WebAlvetor.ABCpdf8.Internal
{
	/// <summary>
	/// Method atoms for all ABCpdf objects.
	/// </summary>
	internal static class AtomMethod
	{
		public static readonly int Type;
		public static readonly int Hash;
		public static readonly int Detached;
		public static readonly int _ToString;

		public static readonly int Copy;

		public static readonly int Dict;
		public static readonly int BoolValue;
		public static readonly int IntValue;
		public static readonly int DblValue;
		public static readonly int Text;
		public static readonly int Name;

		public static readonly int Item, Integers, Doubles, Strings;
		public static readonly int ArrayCount, ArrayClear;
		public static readonly int Append, Insert, RemoveAt;

		public static readonly int DictCount, DictClear;
		public static readonly int Delete, Value, Key;

		public static readonly int RefID, RefGen;

		/// <summary>
		/// Detached uses tag deta, the same string ObjectMethod.Detach passes to GetCode, while
		/// Insert uses inst where ObjectMethod.Insert uses inse.
		/// </summary>
		static AtomMethod()
		{
			Type = Utilities.GetCode("type");
			Hash = Utilities.GetCode("hash");
			Detached = Utilities.GetCode("deta");
			_ToString = Utilities.GetCode("tost");
			Copy = Utilities.GetCode("copy");

			Dict = Utilities.GetCode("dict");
			BoolValue = Utilities.GetCode("bool");
			IntValue = Utilities.GetCode("intv");
			DblValue = Utilities.GetCode("dblv");
			Text = Utilities.GetCode("text");
			Name = Utilities.GetCode("name");

			Item = Utilities.GetCode("item");
			Integers = Utilities.GetCode("ints");
			Doubles = Utilities.GetCode("dbls");
			Strings = Utilities.GetCode("strs");
			ArrayCount = Utilities.GetCode("lena");
			ArrayClear = Utilities.GetCode("clra");

			Append = Utilities.GetCode("apnd");
			Insert = Utilities.GetCode("inst");
			RemoveAt = Utilities.GetCode("rmat");

			DictCount = Utilities.GetCode("lend");
			DictClear = Utilities.GetCode("clrd");

			Delete = Utilities.GetCode("dele");
			Value = Utilities.GetCode("valu");
			Key = Utilities.GetCode("keyv");

			RefID = Utilities.GetCode("reid");
			RefGen = Utilities.GetCode("regn");
		}
	}
}
