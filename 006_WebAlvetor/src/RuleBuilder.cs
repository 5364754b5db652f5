/*
 * Builds a textual rule description into a caller's StringBuilder. The description has a title
 * naming the rule set and its Action, and option entries where each value set in Overrides wins
 * over the matching caller-supplied value. It ends with the labels of all Rules. ReplaceTokens is
 * a separate static pass that substitutes two placeholders with temp-directory paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class RuleBuilder {
	internal enum RuleAction {
		None,
		Deny,
		Mask,
		Log
	}

	internal struct RuleOptions {
		public string Directory;

		public int? MaxDepth;

		public int? MaxCount;

		public TimeSpan? MaxAge;

		public long? MaxSize;
	}

	public RuleAction Action;
	public readonly IEnumerable<ILabel> Rules;

	public string Name;
	public RuleOptions Overrides;

	public SharedFileCache.SharedInfo Context;

	public RuleBuilder(IEnumerable<ILabel> a0) {
		Rules = a0;
	}

	public void AppendTitle(StringBuilder a0, string a1) {
		a0.Append($"{ManifestStrings.ResolveString(-42181024)}{a1}{ManifestStrings.ResolveString(-42045813)}");
		// Action is formatted by its enum member name, for example Deny.
		a0.Append($"{ManifestStrings.ResolveString(-42294040)}{Action}{ManifestStrings.ResolveString(-42045813)}");
		a0.Append(ManifestStrings.ResolveString(-42294022));
	}

	/// <summary>
	/// Each field is resolved with ??, so an Overrides value of zero still wins and then suppresses
	/// its entry, because depth, count and size are written only when positive.
	/// </summary>
	public void AppendOptions(StringBuilder a, in RuleOptions p0) {
		string text = Overrides.Directory ?? p0.Directory;
		if (text != null) {
			// A resolved directory that does not exist throws DirectoryNotFoundException before
			// anything is appended for it.
			if (!Directory.Exists(text))
			{
				throw new DirectoryNotFoundException(ManifestStrings.ResolveString(-42294078));
			}
			a.Append($"{ManifestStrings.ResolveString(-42294005)}{text}{ManifestStrings.ResolveString(-42045813)}");
		}
		int? depth = Overrides.MaxDepth ?? p0.MaxDepth;
		if (depth.HasValue && depth.Value > 0) {
			a.Append($"{ManifestStrings.ResolveString(-42293990)}{depth.Value}{ManifestStrings.ResolveString(-42045813)}");
		}
		int? count = Overrides.MaxCount ?? p0.MaxCount;
		if (count.HasValue && count.Value > 0) {
			a.Append($"{ManifestStrings.ResolveString(-42293906)}{count.Value}{ManifestStrings.ResolveString(-42045813)}");
		}
		TimeSpan? age = Overrides.MaxAge ?? p0.MaxAge;
		if (age.HasValue) {
			// Converted to ticks through milliseconds: 1.5 seconds is 1500 ms, written as
			// 15000000. Zero is written, and a negative span throws.
			long ticks = (long)(age.Value.TotalMilliseconds * 10000d);
			if (ticks < 0) {
				throw new ArgumentException(ManifestStrings.ResolveString(-42293904));
			}
			a.Append($"{ManifestStrings.ResolveString(-42293850)}{ticks}{ManifestStrings.ResolveString(-42045813)}");
		}
		long? size = Overrides.MaxSize ?? p0.MaxSize;
		if (size.HasValue && size.Value > 0) {
			a.Append($"{ManifestStrings.ResolveString(-42293874)}{size.Value}{ManifestStrings.ResolveString(-42045813)}");
		}
		AppendRules(a, null);
	}

	/// <summary>
	/// A null filter appends every label; otherwise only the labels it accepts are appended, in
	/// enumeration order.
	/// </summary>
	public void AppendRules(StringBuilder a, Func<string, bool> p0) {
		foreach (ILabel item in Rules) {
			string text = item.GetLabel();
			if (p0 == null || p0(text)) {
				a.Append(text);
			}
		}
	}

	public static void ReplaceTokens(StringBuilder a) {
		// Every occurrence of each placeholder is replaced, and both replacement paths are trimmed
		// of a trailing separator first.
		a.Replace(ManifestStrings.ResolveString(-42293872), FileIO.TrimTrailingSeparator(Path.GetTempPath())).Replace(ManifestStrings.ResolveString(-42293766), FileIO.TrimTrailingSeparator(TempFile.GetTempDirectory()));
	}
}
