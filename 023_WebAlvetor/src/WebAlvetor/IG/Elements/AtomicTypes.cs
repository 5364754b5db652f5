/*
 * Flag values combine bitwise; for example, Names | Numbers equals 5.
 */
using System;

namespace WebAlvetor.IG.Elements {

	[Flags]
	enum AtomicTypes : int {
		None = 0,
		Names = 1,
		Strings = 2,
		Numbers = 4,
		Booleans = 8,
	}

}
