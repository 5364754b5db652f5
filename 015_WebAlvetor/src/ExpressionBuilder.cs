/*
 * Abstract base for expression builders that carry options and arrays of flags and contents. Each
 * With* helper wraps one flag or content item in a single-element array. It then passes that array
 * to the subclass's WithFlags or WithContents, which returns the resulting builder. Resolution and
 * state queries are left to subclasses.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal abstract class ExpressionBuilder
{
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	internal struct ReferencePair
	{
		public BoundValue First;

		public BoundValue Second;

		public void Reset()
		{
			First = null;
			Second = null;
		}
	}

	public readonly Options2 Options;

	public readonly FlagBase[] Flags;

	public readonly ContentBase[] Contents;

	protected ExpressionBuilder(Options2 a, FlagBase[] b, ContentBase[] e)
	{
		Options = a;
		Flags = b;
		Contents = e;
	}

	protected static ObjectReference GetDefaultPlan()
	{
		return BoundValue.GetDefault();
	}

	public ExpressionBuilder WithIndex(int a)
	{
		return WithFlags(new FlagBase[1] { new IndexFlag(a) });
	}

	/// <summary>
	/// The count is passed as an IntegerAtom flag.
	/// </summary>
	public ExpressionBuilder WithCount(int a)
	{
		return WithFlags(new FlagBase[1] { new IntegerAtom(a) });
	}

	public ExpressionBuilder WithNamedIndex(int a, string b)
	{
		return WithFlags(new FlagBase[1]
		{
			new NamedIndexFlag(a, b)
		});
	}

	public ExpressionBuilder WithNumber(int a, double b)
	{
		return WithFlags(new FlagBase[1]
		{
			new NumberFlag(a, b)
		});
	}

	public ExpressionBuilder WithRange(int a, int b)
	{
		return WithFlags(new FlagBase[1] { new ProxyEntry(a, b) });
	}

	public ExpressionBuilder WithNested(int a, ExpressionBuilder b, string c)
	{
		return WithFlags(new FlagBase[1] { new RuleGroup(a, b, c) });
	}

	public ExpressionBuilder WithSpec(int a, SpecInfo b)
	{
		return WithContents(new ContentBase[1] { new SpecContent(a, b) });
	}

	public ExpressionBuilder WithFlag(int a)
	{
		// Shorthand for a boolean content whose value is false.
		return WithContents(new ContentBase[1] { new BooleanContent(isTrue: false, a) });
	}

	public ExpressionBuilder WithFlagValue(int a, bool b)
	{
		return WithContents(new ContentBase[1] { new BooleanContent(b, a) });
	}

	/// <summary>
	/// If the first array is null, the second array itself is returned, not a copy. Otherwise a new
	/// array holds a's items followed by b's, so [1,2] and [3] give [1,2,3]. A null b with a
	/// non-null a throws.
	/// </summary>
	public static T[] Concat<T>(T[] a, T[] b)
	{
		if (a == null)
		{
			return b;
		}
		T[] array = new T[a.Length + b.Length];
		Array.Copy(a, array, a.Length);
		Array.Copy(b, 0, array, a.Length, b.Length);
		return array;
	}

	public abstract ObjectReference GetReference();

	public abstract KnownNames GetState();

	public abstract BoundValue GetBoundValue();

	public abstract Mode GetMode();

	public abstract ExpressionBuilder Resolve(IAtomTable a, ParseContext b, Atom c, Atom d, List<ExpressionBuilder> e, ref ReferencePair f);

	public abstract ExpressionBuilder WithFlags(FlagBase[] a);

	public abstract ExpressionBuilder WithContents(ContentBase[] a);
}
