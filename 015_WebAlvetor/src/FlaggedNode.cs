/*
 * Abstract Node3 subtype that adds one public 16-bit Flags field.
 */
using System;
using WebAlvetor.IG;

internal abstract class FlaggedNode : Node3
{
	public ushort Flags;

	protected FlaggedNode()
	{
	}
}
