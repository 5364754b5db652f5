using System.Runtime.InteropServices;

/// <summary>
/// Auto layout lets the runtime order the two references, so this struct has no fixed memory layout
/// for interop.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct Binding2<T> where T : class
{
	public NamedReference Owner;

	public T Value;

	public Binding2(NamedReference a, T b)
	{
		Owner = a;
		Value = b;
	}

	/// <summary>
	/// The default pair has both Owner and Value null, so IsKeyMissing is true for it.
	/// </summary>
	public static Binding2<T> Empty()
	{
		return default(Binding2<T>);
	}

	/// <summary>
	/// Only Owner is checked; a binding with an owner and a null Value still counts as present.
	/// </summary>
	public bool IsKeyMissing()
	{
		return Owner == null;
	}
}
