/*
 * Empty abstract base type with no members of its own to inherit.
 */
#nullable disable

	internal abstract class AbstractNodeBase
	{
	}
