/*
 * Turns a charset specification string into a TextEncoding plus a vertical flag. Parse returns
 * Latin, horizontal, for null, empty or one fixed string. Otherwise it matches the spec against a
 * table of prefixes and requires exactly one orientation letter, H or V, after the matched prefix.
 * Anything that matches no prefix yields null rather than an error.
 */
using System;
using System.Collections.Generic;
using System.IO;

using WebAlvetor.ImageGlue.Internal;


internal sealed class CharacterSetSpec{
	public TextEncoding Charset;
	public bool Vertical;
	public CharacterSetSpec(TextEncoding in_Charset,bool in_Vertical){
		Charset=in_Charset;
		Vertical=in_Vertical;
		}
	#region Implementation
	/// <summary>
	/// Prefixes are tried in array order with an ordinal StartsWith, so the first match wins; a key
	/// that begins another key listed after it would hide that later key.
	/// </summary>
	private static readonly KeyValuePair<string, TextEncoding>[] _tests = new KeyValuePair<string, TextEncoding>[]{
		new KeyValuePair<string, TextEncoding>(ManifestStrings.ResolveString(-42187080), TextEncoding.ChineseT),
		new KeyValuePair<string, TextEncoding>(ManifestStrings.ResolveString(-42187121), TextEncoding.ChineseS),
		new KeyValuePair<string, TextEncoding>(ManifestStrings.ResolveString(-42187107), TextEncoding.Japanese),
		new KeyValuePair<string, TextEncoding>(ManifestStrings.ResolveString(-42187040), TextEncoding.Korean),
		new KeyValuePair<string, TextEncoding>(ManifestStrings.ResolveString(-42187018), TextEncoding.Unicode),
		};
	public static CharacterSetSpec Parse(string in_Spec)
	{
		if(string.IsNullOrEmpty(in_Spec) || in_Spec == ManifestStrings.ResolveString(-42021410)) return new CharacterSetSpec(TextEncoding.Latin,false);
		foreach(var test in _tests) {
			if(in_Spec.StartsWith(test.Key,StringComparison.Ordinal)){
				// The spec must be the prefix plus exactly one character: for a prefix of length
				// 3, only specs of length 4 get past this check, and all other lengths throw.
				if(in_Spec.Length!=test.Key.Length+1) throw IGException.Create(ManifestStrings.ResolveString(-42187066)+in_Spec);
				var orientation = in_Spec.Substring(in_Spec.Length-1,1)[0];
				// Only an upper-case H or V is accepted; any other final character falls through
				// to the throw below.
				switch(orientation) {
					case 'H':return new CharacterSetSpec(test.Value,false);
					case 'V':return new CharacterSetSpec(test.Value,true);
					}
				throw IGException.Create(ManifestStrings.ResolveString(-42187066)+in_Spec);
				}
			}
		// No prefix matched and the spec was not the Latin case, so the caller gets null and must
		// check for it.
		return null;
		}
	#endregion
	}
