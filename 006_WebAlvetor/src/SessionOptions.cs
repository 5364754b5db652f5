/*
 * Holds per-session settings and a timeout, and builds a fresh default settings table on request.
 */
using System;
using System.Collections.Specialized;

internal sealed class SessionOptions {
	public ListDictionary Settings;
	public TimeSpan Timeout;
	/// <summary>
	/// Only Timeout gets a default, ten minutes; Settings stays null until assigned.
	/// </summary>
	public SessionOptions(){ Timeout =TimeSpan.FromMinutes( 10 ); }
	public static ListDictionary CreateDefaults(){
		// Each call returns a new table of nine entries mixing booleans and integers, so changing
		// one table never affects another.
		return new ListDictionary {
			[ ManifestStrings.ResolveString( -42241276 ) ] = true,
			[ ManifestStrings.ResolveString( -42187653 ) ] = 90,
			[ ManifestStrings.ResolveString( -42241183 ) ] = false,
			[ ManifestStrings.ResolveString( -42241203 ) ] = 72,
			[ ManifestStrings.ResolveString( -42241110 ) ] = true,
			[ ManifestStrings.ResolveString( -42241095 ) ] = true,
			[ ManifestStrings.ResolveString( -42241137 ) ] = false,
			[ ManifestStrings.ResolveString( -42241130 ) ] = true,
			[ ManifestStrings.ResolveString( -42241027 ) ] = 0
		};
	}
}
