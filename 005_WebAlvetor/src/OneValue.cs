internal sealed class OneValue : dkj
{
	private OneValue()
	{
	}

	/// <summary>
	/// Singleton; the constructor is private, so compare by reference.
	/// </summary>
	public static readonly OneValue Instance = new OneValue();

	[global::System.Runtime.CompilerServices.SpecialName]
	public override PathSnapshot ValueKind()
	{
		return PathSnapshot.One;
	}
}
