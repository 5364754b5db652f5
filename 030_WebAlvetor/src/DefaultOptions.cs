/*
 * Holds an options dictionary and a timeout that starts at ten minutes; CreateDefaults builds a
 * separate nine-entry dictionary of boolean and integer settings, and the constructor leaves
 * Options null.
 */
using System;
using System.Collections.Specialized;

internal sealed class DefaultOptions
{
	public ListDictionary Options;
	public TimeSpan Timeout;

	public DefaultOptions()
	{
		Timeout = TimeSpan.FromMinutes(10.0);
	}

	public static ListDictionary CreateDefaults()
	{
		return new ListDictionary { { StringTable.Get(1402654595), true }, { StringTable.Get(1402983048), 90 }, { StringTable.Get(1402654560), false }, { StringTable.Get(1402654540), 72 }, { StringTable.Get(1402654549), true }, { StringTable.Get(1402654520), true }, { StringTable.Get(1402654474), false }, { StringTable.Get(1402654481), true }, { StringTable.Get(1402653948), 0 } };
	}
}
