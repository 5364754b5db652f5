using System;

internal sealed class AppIdentity
{
	private AppIdentity(System.Guid id)
	{
		Id = id;
	}

	public readonly System.Guid Id;

	/// <summary>
	/// Built once at type load; a malformed decoded string would throw during type initialisation.
	/// </summary>
	public static AppIdentity Default = new(new Guid(LiteralDecoder.gej(1102980853)));
}
