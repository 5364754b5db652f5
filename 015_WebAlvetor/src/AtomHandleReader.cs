/*
 * Reads a property of Atom through reflection, found once by a name taken from StringTable and
 * allowed to be non-public, and returns it either as an IntPtr or as a 64-bit number, with 0
 * returned for a null atom.
 */
using System;
using System.Reflection;
using WebAlvetor.IG.Atoms;

internal sealed class AtomHandleReader
{
	#region Constructors

	public AtomHandleReader()
	{
	}

	#endregion Constructors

	#region Fields

	private static PropertyInfo HandleProperty = typeof(Atom).GetProperty(StringTable.GetString(1990497071), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

	#endregion Fields

	#region Methods

	public static IntPtr GetHandle(Atom atom)
	{
		return (IntPtr)HandleProperty.GetValue(atom, null);
	}

	public static long GetHandleValue(Atom atom)
	{
		if (atom == null)
			return 0;
		return GetHandle(atom).ToInt64();
	}

	#endregion Methods
}
