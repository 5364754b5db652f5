/*
 * Flag bits for value kinds; combine them with bitwise OR, where None is zero.
 */
using System;

namespace WebAlvetor.IG.Elements
{
	[Flags]
	internal enum AtomicTypes : int
	{
		None = 0,
		Names = 1,
		Strings = 2,
		Numbers = 4,
		Booleans = 8,
	}
}
