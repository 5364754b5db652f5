internal static partial class TypeLookups
{
	/// <summary>
	/// Being public, static and readonly, it is shared by every caller and can be assigned only in
	/// its initializer or the static constructor.
	/// </summary>
	public static readonly Descriptor DefaultDescriptor;

	private static readonly ObjectCache cache;

	/// <summary>
	/// Each handler array pairs a string key with a Handler; readonly fixes only the array
	/// reference, so its elements can still be replaced.
	/// </summary>
	private static readonly System.Collections.Generic.KeyValuePair<string, Handler>[] handlersA;

	private static readonly System.Collections.Generic.KeyValuePair<string, Handler>[] handlersB;

	private static readonly System.Collections.Generic.KeyValuePair<string, Handler>[] handlersC;

	private static readonly Rule[] rulesA;

	private static readonly Rule[] rulesB;

	private static readonly System.Collections.Generic.KeyValuePair<string, Handler>[] handlersD;

	private static readonly System.Collections.Generic.KeyValuePair<string, Handler>[] handlersE;

	private static readonly System.Collections.Generic.KeyValuePair<string, Handler>[] handlersF;

	private static readonly System.Collections.Generic.KeyValuePair<string, Handler>[] handlersG;

	private static readonly Descriptor[] descriptors;

	private static readonly TypeLookups.Slot[] slots;

	/// <summary>
	/// Unlike the other fields, hooks is not readonly, so a different array can be assigned to it
	/// at any time after type initialization.
	/// </summary>
	private static Hook[] hooks;
}
