/*
 * Declares an attribute allowed on any target that holds one integer, fixed at construction and
 * read back through GetValue.
 */
using System;

#region Global Attributes

[AttributeUsage(AttributeTargets.All)]
internal sealed class ValueAttribute : Attribute
{
	private int value;

	public ValueAttribute(int value)
	{
		this.value = value;
	}

	public int GetValue()
	{
		return value;
	}
}

#endregion
