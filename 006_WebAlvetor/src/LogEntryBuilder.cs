using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using WebAlvetor.IG.Atoms;

internal sealed class LogEntryBuilder {

	private readonly bool highlighted;
	public readonly CodecKind Level;
	public readonly bool Watched;
	public readonly string Rules;
	public readonly Dictionary<string, string>? Headers;
	public readonly string ApiKey;

	/// <summary>
	/// Captures the settings so Matches can tell later whether a cached builder can be reused.
	/// </summary>
	public LogEntryBuilder(PropertyBag properties, ConnectionOptions options) {
		this.highlighted = properties.IsHighlighted();
		this.Level = properties.Category();
		this.Watched = properties.IsWatched();
		this.Rules = FormatRules(options.Sources);
		// Headers are copied so later changes to the options do not change this builder.
		this.Headers = options.Headers == null ? null : new Dictionary<string, string>(options.Headers);
		this.ApiKey = options.ApiKey;
	}

	public bool Matches(PropertyBag properties, ConnectionOptions options) {
		return this.Level == properties.Category() && highlighted == properties.IsHighlighted() && Watched == properties.IsWatched()
			&& this.Rules == FormatRules(options.Sources) && Utilities.DictionaryEquals(this.Headers, options.Headers, true)
			&& this.ApiKey == options.ApiKey;
	}

	private static string FormatRules(RuleBuilder rules) {
		var builder = new StringBuilder();
		// Only rules whose names start with the given prefix go into the comparison string.
		rules.AppendRules(builder, static name => name.StartsWith(ManifestStrings.ResolveString(-42176103)));
		return builder.ToString();
	}

	public string BuildMessage(string name, string? label, string? comment, LogLevel level, int index, string? extra) {
		var builder = new StringBuilder();

		AppendOption(builder, ManifestStrings.ResolveString(-42176105), index.ToString());
		AppendOption(builder, ManifestStrings.ResolveString(-42176001), name);
		if(label != null) { AppendOption(builder, ManifestStrings.ResolveString(-42176062), label); }
		if(!highlighted) { AppendOption(builder, ManifestStrings.ResolveString(-42174933), null); }
		AppendOption(builder, ManifestStrings.ResolveString(-42174915), null);
		// The current process id is passed so the helper process can identify its parent.
		AppendOption(builder, ManifestStrings.ResolveString(-42174960), Process.GetCurrentProcess().Id.ToString());
		if(this.Level <= CodecKind.Standard) { AppendOption(builder, ManifestStrings.ResolveString(-42174875), null); }
		AppendOption(builder, ManifestStrings.ResolveString(-42174888), null);
		AppendOption(builder, ManifestStrings.ResolveString(-42174785), null);
		if(!string.IsNullOrWhiteSpace(extra)) { AppendOption(builder, ManifestStrings.ResolveString(-42174841), extra); }
		AppendOption(builder, ManifestStrings.ResolveString(-42174738), null);
		if(!string.IsNullOrWhiteSpace(comment)) { AppendOption(builder, ManifestStrings.ResolveString(-42174732), comment); }
		if(level != 0) { AppendOption(builder, ManifestStrings.ResolveString(-42174758), level.ToString()); }
		if(this.Headers != null) {
			foreach(var header in this.Headers) { AppendOption(builder, header.Key, header.Value); }
		}
		// The key is appended raw after all options, without a prefix or escaping.
		if(!string.IsNullOrWhiteSpace(this.ApiKey)) {
			builder.Append(' ');
			builder.Append(this.ApiKey);
		}

		return builder.ToString();
	}

	/// <summary>
	/// Options are separated by single spaces; a null or empty value gives a bare flag, and any
	/// other value is escaped as a single argument.
	/// </summary>
	private static void AppendOption(StringBuilder builder, string key, string? value) {
		if(builder.Length != 0) { builder.Append(' '); }
		builder.Append(ManifestStrings.ResolveString(-42174676)).Append(key);
		if(!string.IsNullOrEmpty(value)) {
			builder.Append('=');
			Utilities.EscapeArgumentInto(ref builder, value, false);
		}
	}
}
