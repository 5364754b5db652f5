/*
 * An atom for one operator in a token array, with its text stored on the native handle. Given an
 * array and the index of an operator, the Find methods call FindOperandsCore. That method
 * classifies the operator text with GetOperandShape and then reads the atoms just before the
 * operator to pick out the operands that shape expects. The ref array arguments act as requests: a
 * null array gets filled in, while a non-null array such as the shared empty ones is left alone.
 * This way each public wrapper gets only the result it asks for.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;

[Category("Component")]
internal sealed class OperatorAtom : Atom, IEquatable<OperatorAtom>, IComparable<OperatorAtom>
{
	/// <summary>
	/// Each value names the operand layout expected before an operator, in source order. Numbers
	/// takes a run of numbers of any length, and NumbersWithName takes such a run followed by a
	/// name.
	/// </summary>
	private enum OperandShape
	{
		Unknown,
		NoOperands,
		Name,
		Number,
		String,
		Array,
		ArrayNumber,
		NameOperand,
		NameNumber,
		NumberNumberString,
		TwoNumbers,
		ThreeNumbers,
		FourNumbers,
		SixNumbers,
		NumbersWithName,
		Numbers
	}

	[Category("Settings")]
	[Description("Test whether the two OpAtoms are the same.")]
	public bool Equals(OperatorAtom other)
	{
		return base.Equals(other);
	}

	internal OperatorAtom(AtomHandle handle)
		: base(handle)
	{
	}

	/// <summary>
	/// The shared empty arrays serve as the "not requested" marker passed to FindOperandsCore, and
	/// as the result for operators that take no operands.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Atom[] EmptyAtoms = new Atom[0];

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly int[] EmptyIndexes = new int[0];

	[Category("Settings")]
	[Description("Create an operator atom.")]
	public OperatorAtom()
	{
		Handle = AtomHandle.Create(AtomFlags.Operator);
	}

	[Category("Settings")]
	[Description("Create an operator atom for a string.")]
	public OperatorAtom(string text)
	{
		Handle = AtomHandle.Create(AtomFlags.Operator);
		if (text != null)
		{
			Handle.SetStringProp(LookupKeys.LookupKey15, 0, text);
		}
		// GC.KeepAlive keeps this object reachable until the handle calls above have finished.
		GC.KeepAlive(this);
	}

	[Category("Settings")]
	[Description("The text of the operator.")]
	public string Text
	{
		get
		{
			return Handle.GetStringProp(LookupKeys.LookupKey15, 0);
		}
		set
		{
			Handle.SetStringProp(LookupKeys.LookupKey15, 0, value);
			GC.KeepAlive(this);
		}
	}

	[Category("Settings")]
	public static IList<Tuple<string, int>> GetTokens(ArrayAtom pdf)
	{
		IList<Tuple<string, int>> result = ImageGlueHelpers2.ParseTupleList(pdf.Handle, null);
		// Keeps pdf reachable until the parse over its handle returns.
		GC.KeepAlive(pdf);
		return result;
	}

	[Category("Settings")]
	public static IList<Tuple<string, int>> GetTokens(ArrayAtom pdf, string[] match)
	{
		IList<Tuple<string, int>> result = ImageGlueHelpers2.ParseTupleList(pdf.Handle, match);
		GC.KeepAlive(pdf);
		return result;
	}

	/// <summary>
	/// Returns only single-operand results. Because both arrays passed in are non-null, shapes with
	/// several operands are not collected and give null.
	/// </summary>
	public static Atom FindOperand(ArrayAtom pattern, int index)
	{
		Atom result = null;
		Atom[] array = EmptyAtoms;
		int found = -1;
		int[] indexes = EmptyIndexes;
		FindOperandsCore(pattern, index, false, out result, ref array, out found, ref indexes);
		return result;
	}

	/// <summary>
	/// Passes a null operand array so that shapes with several operands fill it in, and wraps a
	/// single operand in a one-element array. The result is empty for operators with no operands
	/// and null when nothing matches.
	/// </summary>
	public static Atom[] FindOperands(ArrayAtom pattern, int index)
	{
		Atom result = null;
		Atom[] array = null;
		int found = -1;
		int[] indexes = EmptyIndexes;
		FindOperandsCore(pattern, index, false, out result, ref array, out found, ref indexes);
		if (result == null)
		{
			return array;
		}
		return new Atom[1] { result };
	}

	/// <summary>
	/// Like FindOperand, but returns the position of the single operand, or -1.
	/// </summary>
	internal static int FindIndex(ArrayAtom pattern, int index)
	{
		Atom single = null;
		Atom[] array = EmptyAtoms;
		int result = -1;
		int[] indexes = EmptyIndexes;
		FindOperandsCore(pattern, index, false, out single, ref array, out result, ref indexes);
		return result;
	}

	/// <summary>
	/// Requests only indexes, and wraps a single-operand match in a one-element array. For example,
	/// with numbers at 0 and 1 before a two-number operator at 2, the result is {0, 1}.
	/// </summary>
	internal static int[] FindIndexes(ArrayAtom pattern, int index)
	{
		Atom single = null;
		Atom[] array = EmptyAtoms;
		int found = -1;
		int[] indexes = null;
		FindOperandsCore(pattern, index, false, out single, ref array, out found, ref indexes);
		if (found < 0)
		{
			return indexes;
		}
		return new int[1] { found };
	}

	/// <summary>
	/// Classifies by length first. One-character text is classified by the character alone.
	/// Two-character text is classified by its last character and then an exact match, and
	/// three-character text by its first character and then an exact match. Any other length,
	/// including empty text, and any text not listed give Unknown. For example, "c" gives
	/// SixNumbers, "m" and "l" give TwoNumbers, and "d" gives ArrayNumber.
	/// </summary>
	private static OperandShape GetOperandShape(string text)
	{
		switch (text.Length)
		{
		case 1:
			switch (text[0])
			{
			case 'B':
			case 'F':
			case 'Q':
			case 'S':
			case 'W':
			case 'b':
			case 'f':
			case 'h':
			case 'n':
			case 'q':
			case 's':
				return OperandShape.NoOperands;
			case 'G':
			case 'J':
			case 'M':
			case 'g':
			case 'i':
			case 'j':
			case 'w':
				return OperandShape.Number;
			case '\'':
				return OperandShape.String;
			case '"':
				return OperandShape.NumberNumberString;
			case 'd':
				return OperandShape.ArrayNumber;
			case 'l':
			case 'm':
				return OperandShape.TwoNumbers;
			case 'K':
			case 'k':
			case 'v':
			case 'y':
				return OperandShape.FourNumbers;
			case 'c':
				return OperandShape.SixNumbers;
			}
			break;
		case 2:
			switch (text[1])
			{
			case '*':
				if (text == ManifestStrings.ResolveString(-42061341) || text == ManifestStrings.ResolveString(-42061320) || text == ManifestStrings.ResolveString(-42046375) || text == ManifestStrings.ResolveString(-42061327) || text == ManifestStrings.ResolveString(-42046392))
				{
					return OperandShape.NoOperands;
				}
				break;
			case 'T':
				if (text == ManifestStrings.ResolveString(-42046223) || text == ManifestStrings.ResolveString(-42046258))
				{
					return OperandShape.NoOperands;
				}
				break;
			case 'X':
				if (text == ManifestStrings.ResolveString(-42061362) || text == ManifestStrings.ResolveString(-42061369))
				{
					return OperandShape.NoOperands;
				}
				break;
			case 'S':
				if (text == ManifestStrings.ResolveString(-42045578))
				{
					return OperandShape.Name;
				}
				break;
			case 's':
				if (text == ManifestStrings.ResolveString(-42046284) || text == ManifestStrings.ResolveString(-42046403))
				{
					return OperandShape.Name;
				}
				if (text == ManifestStrings.ResolveString(-42061348))
				{
					return OperandShape.Number;
				}
				break;
			case 'o':
				if (text == ManifestStrings.ResolveString(-42046454))
				{
					return OperandShape.Name;
				}
				break;
			case 'P':
				if (text == ManifestStrings.ResolveString(-42061355))
				{
					return OperandShape.Name;
				}
				if (text == ManifestStrings.ResolveString(-42060254))
				{
					return OperandShape.NameOperand;
				}
				break;
			case 'i':
				if (text == ManifestStrings.ResolveString(-42060229))
				{
					return OperandShape.Name;
				}
				break;
			case 'h':
				if (text == ManifestStrings.ResolveString(-42060240))
				{
					return OperandShape.Name;
				}
				break;
			case 'c':
				if (text == ManifestStrings.ResolveString(-42060279))
				{
					return OperandShape.Number;
				}
				if (text == ManifestStrings.ResolveString(-42060282))
				{
					return OperandShape.Numbers;
				}
				break;
			case 'L':
				if (text == ManifestStrings.ResolveString(-42055019))
				{
					return OperandShape.Number;
				}
				break;
			case 'r':
				if (text == ManifestStrings.ResolveString(-42060257))
				{
					return OperandShape.Number;
				}
				break;
			case 'w':
				if (text == ManifestStrings.ResolveString(-42060268))
				{
					return OperandShape.Number;
				}
				break;
			case 'z':
				if (text == ManifestStrings.ResolveString(-42060179))
				{
					return OperandShape.Number;
				}
				break;
			case 'j':
				if (text == ManifestStrings.ResolveString(-42060166))
				{
					return OperandShape.String;
				}
				break;
			case 'J':
				if (text == ManifestStrings.ResolveString(-42060173))
				{
					return OperandShape.Array;
				}
				break;
			case 'f':
				if (text == ManifestStrings.ResolveString(-42046265))
				{
					return OperandShape.NameNumber;
				}
				break;
			case '0':
				if (text == ManifestStrings.ResolveString(-42060216))
				{
					return OperandShape.TwoNumbers;
				}
				break;
			case 'd':
				if (text == ManifestStrings.ResolveString(-42060223))
				{
					return OperandShape.TwoNumbers;
				}
				break;
			case 'D':
				if (text == ManifestStrings.ResolveString(-42060194))
				{
					return OperandShape.TwoNumbers;
				}
				break;
			case 'G':
				if (text == ManifestStrings.ResolveString(-42046273))
				{
					return OperandShape.ThreeNumbers;
				}
				break;
			case 'g':
				if (text == ManifestStrings.ResolveString(-42046298))
				{
					return OperandShape.ThreeNumbers;
				}
				break;
			case 'e':
				if (text == ManifestStrings.ResolveString(-42046341))
				{
					return OperandShape.FourNumbers;
				}
				break;
			case 'm':
				if (text == ManifestStrings.ResolveString(-42046428) || text == ManifestStrings.ResolveString(-42060201))
				{
					return OperandShape.SixNumbers;
				}
				break;
			case '1':
				if (text == ManifestStrings.ResolveString(-42060116))
				{
					return OperandShape.SixNumbers;
				}
				break;
			case 'C':
				if (text == ManifestStrings.ResolveString(-42060123))
				{
					return OperandShape.Numbers;
				}
				break;
			}
			break;
		case 3:
			switch (text[0])
			{
			case 'B':
				if (text == ManifestStrings.ResolveString(-42060159))
				{
					return OperandShape.Name;
				}
				if (text == ManifestStrings.ResolveString(-42060129))
				{
					return OperandShape.NameOperand;
				}
				break;
			case 'E':
				if (text == ManifestStrings.ResolveString(-42060149))
				{
					return OperandShape.NoOperands;
				}
				break;
			case 'S':
				if (text == ManifestStrings.ResolveString(-42046309))
				{
					return OperandShape.NumbersWithName;
				}
				break;
			case 's':
				if (text == ManifestStrings.ResolveString(-42046323))
				{
					return OperandShape.NumbersWithName;
				}
				break;
			}
			break;
		}
		return OperandShape.Unknown;
	}

	/// <summary>
	/// content[index] must be an OperatorAtom, or the cast throws; a null Text returns with nothing
	/// found. single and singleIndex are set only by the one-operand shapes. Apart from the
	/// no-operand case, operands and indexes change only when the caller passed them in as null.
	/// </summary>
	private static void FindOperandsCore(ArrayAtom content, int index, bool strict, out Atom single, ref Atom[] operands, out int singleIndex, ref int[] indexes)
	{
		bool flag = false;
		single = null;
		singleIndex = -1;
		string text = ((OperatorAtom)content[index]).Text;
		if (text == null)
		{
			return;
		}
		switch (GetOperandShape(text))
		{
		case OperandShape.NoOperands:
			// Both outputs become empty arrays even when they were not requested, so FindOperands
			// and FindIndexes return empty rather than null.
			operands = EmptyAtoms;
			indexes = EmptyIndexes;
			return;
		case OperandShape.Name:
			// The operand must sit directly before the operator and have the expected type;
			// otherwise single stays null and singleIndex stays -1.
			single = ((index > 0) ? (content[index - 1] as NameAtom) : null);
			singleIndex = ((single != null) ? (index - 1) : (-1));
			return;
		case OperandShape.Number:
			single = ((index > 0) ? (content[index - 1] as NumberAtom) : null);
			singleIndex = ((single != null) ? (index - 1) : (-1));
			return;
		case OperandShape.String:
			single = ((index > 0) ? (content[index - 1] as StringAtom) : null);
			singleIndex = ((single != null) ? (index - 1) : (-1));
			return;
		case OperandShape.Array:
		{
			if (index <= 0)
			{
				return;
			}
			ArrayAtom array = content[index - 1] as ArrayAtom;
			// The element check runs only when strict is true. Every call in this class passes
			// false, so any array before the operator is accepted.
			if (array != null && strict)
			{
				for (int k = 0; k < array.Count; k++)
				{
					Atom item = array[k];
					if (!(item is NumberAtom) && !(item is StringAtom))
					{
						array = null;
						break;
					}
				}
			}
			single = array;
			singleIndex = ((single != null) ? (index - 1) : (-1));
			return;
		}
		case OperandShape.ArrayNumber:
		{
			// Returns early when neither output was requested, or when there are fewer than two
			// atoms before the operator.
			if (index <= 1 || (operands != null && indexes != null))
			{
				return;
			}
			ArrayAtom array = content[index - 2] as ArrayAtom;
			NumberAtom number = content[index - 1] as NumberAtom;
			if (array != null && strict)
			{
				for (int k = 0; k < array.Count; k++)
				{
					if (!(array[k] is NumberAtom))
					{
						array = null;
						break;
					}
				}
			}
			if (array == null || number == null)
			{
				return;
			}
			if (operands == null)
			{
				operands = new Atom[2] { array, number };
			}
			if (indexes == null)
			{
				indexes = new int[2] { index - 2, index - 1 };
			}
			return;
		}
		case OperandShape.NameOperand:
		{
			if (index <= 1 || (operands != null && indexes != null))
			{
				return;
			}
			NameAtom name = content[index - 2] as NameAtom;
			Atom operand = content[index - 1];
			// The first operand must be a name, and the second may be either a name or a
			// dictionary.
			if (name == null || (!(operand is NameAtom) && !(operand is DictAtom)))
			{
				return;
			}
			if (operands == null)
			{
				operands = new Atom[2] { name, operand };
			}
			if (indexes == null)
			{
				indexes = new int[2] { index - 2, index - 1 };
			}
			return;
		}
		case OperandShape.NameNumber:
		{
			if (index <= 1 || (operands != null && indexes != null))
			{
				return;
			}
			NameAtom name = content[index - 2] as NameAtom;
			NumberAtom number = content[index - 1] as NumberAtom;
			if (name == null || number == null)
			{
				return;
			}
			if (operands == null)
			{
				operands = new Atom[2] { name, number };
			}
			if (indexes == null)
			{
				indexes = new int[2] { index - 2, index - 1 };
			}
			return;
		}
		case OperandShape.NumberNumberString:
		{
			if (index <= 2 || (operands != null && indexes != null))
			{
				return;
			}
			NumberAtom first = content[index - 3] as NumberAtom;
			NumberAtom second = content[index - 2] as NumberAtom;
			StringAtom str = content[index - 1] as StringAtom;
			if (first == null || second == null || str == null)
			{
				return;
			}
			if (operands == null)
			{
				operands = new Atom[3] { first, second, str };
			}
			if (indexes == null)
			{
				indexes = new int[3] { index - 3, index - 2, index - 1 };
			}
			return;
		}
		case OperandShape.TwoNumbers:
			// Numbers are collected only if at least one output was requested.
			if (operands == null || indexes == null)
			{
				CollectNumbers(content, index, 2, ref operands, ref indexes);
			}
			return;
		case OperandShape.ThreeNumbers:
			if (operands == null || indexes == null)
			{
				CollectNumbers(content, index, 3, ref operands, ref indexes);
			}
			return;
		case OperandShape.FourNumbers:
			if (operands == null || indexes == null)
			{
				CollectNumbers(content, index, 4, ref operands, ref indexes);
			}
			return;
		case OperandShape.SixNumbers:
			if (operands == null || indexes == null)
			{
				CollectNumbers(content, index, 6, ref operands, ref indexes);
			}
			return;
		case OperandShape.NumbersWithName:
			// NumbersWithName and Numbers fall through to the backward scan below; flag marks that
			// a name sits between the numbers and the operator.
			flag = true;
			break;
		case OperandShape.Numbers:
			break;
		default:
			return;
		}
		if (index > 0)
		{
			if (operands == null || indexes == null)
			{
				List<Atom> list = ((operands == null) ? new List<Atom>() : null);
				List<int> list2 = ((indexes == null) ? new List<int>() : null);
				if (flag)
				{
					NameAtom name = content[index - 1] as NameAtom;
					if (name != null)
					{
						if (list != null)
						{
							list.Add(name);
						}
						if (list2 != null)
						{
							list2.Add(index - 1);
						}
						// Stepping index back past the name makes the number scan start before the
						// name.
						index--;
					}
				}
				// Walks backward from the atom before the operator and stops at the first
				// non-number or at the start of the array, so the run can have any length.
				for (int j = 1; j <= index; j++)
				{
					NumberAtom number = content[index - j] as NumberAtom;
					if (number == null)
					{
						break;
					}
					if (list != null)
					{
						list.Add(number);
					}
					if (list2 != null)
					{
						list2.Add(index - j);
					}
				}
				if (list != null && list.Count > 0)
				{
					// Reversing restores source order. For example, with numbers at 0 and 1, a
					// name at 2 and the operator at 3, the scan collects the name, then the number
					// at 1, then the number at 0. These become operands in positions 0, 1, 2 with
					// indexes {0, 1, 2}. An empty list leaves the output null.
					list.Reverse();
					operands = list.ToArray();
				}
				if (list2 != null && list2.Count > 0)
				{
					list2.Reverse();
					indexes = list2.ToArray();
				}
			}
		}
	}

	/// <summary>
	/// Needs count atoms before the operator, so an index below count returns without touching the
	/// outputs. The atoms are read in order starting at index - count. The j &lt; Length checks
	/// skip writes into a caller's non-null empty array, which marks an output that was not
	/// requested.
	/// </summary>
	private static void CollectNumbers(ArrayAtom content, int index, int count, ref Atom[] operands, ref int[] indexes)
	{
		if (index < count)
		{
			return;
		}
		if (operands == null)
		{
			operands = new Atom[count];
		}
		if (indexes == null)
		{
			indexes = new int[count];
		}
		for (int j = 0; j < count; j++)
		{
			Atom atom = content[index - count + j] as NumberAtom;
			// A non-number anywhere in the window sets the outputs allocated above to null, so the
			// caller gets no partial result. For example, with 1, a name and 2 before a
			// three-number operator, j = 0 succeeds and j = 1 fails.
			if (atom == null)
			{
				if (j < operands.Length)
				{
					operands = null;
				}
				if (j < indexes.Length)
				{
					indexes = null;
				}
				break;
			}
			if (j < operands.Length)
			{
				operands[j] = atom;
			}
			if (j < indexes.Length)
			{
				indexes[j] = index - count + j;
			}
		}
	}

	public int CompareTo(OperatorAtom other)
	{
		return base.CompareTo(other);
	}
}
