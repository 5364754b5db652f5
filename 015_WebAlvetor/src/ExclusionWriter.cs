/// <summary>
/// Builds text fragments from a sequence of exclusion items and a set of per-writer options.
/// AppendHeader writes a name and the Mode. AppendOptions merges Options with caller defaults field
/// by field, appends each usable limit and then every item's text. AppendItems can filter items by
/// their text. ReplaceTempPaths is a static pass that swaps two placeholder strings for the system
/// temp path and TempFile's temp directory. Items is enumerated anew on every AppendItems call.
/// </summary>
internal sealed class ExclusionWriter {
    internal enum ExclusionMode : int {
        None = 0,
        Deny = 1,
        Mask = 2,
        Log = 3,
    }

    internal struct ExclusionOptions {
        public string DirectoryPath;

        public int? MaxDepth;

        public int? MaxFiles;

        public System.TimeSpan? MaxAge;

        public long? MaxBytes;
    }

    public readonly System.Collections.Generic.IEnumerable<ExclusionItem> Items;
    public string Label;

    public ExclusionWriter.ExclusionMode Mode;

    public ExclusionWriter.ExclusionOptions Options;
    public SingleInstanceGuard.InfoRecord Context;

    public ExclusionWriter(System.Collections.Generic.IEnumerable<ExclusionItem> items) {
        Items = items;
    }

    public void AppendHeader(System.Text.StringBuilder builder, string name) {
        builder.Append(StringTable.GetString(1990643534)).Append(name).Append(StringTable.GetString(1990524837)).Append(StringTable.GetString(1990211014)).Append(Mode).Append(StringTable.GetString(1990524837)).Append(StringTable.GetString(1990211028));
    }

    /// <summary>
    /// A field of Options overrides the matching field of defaults whenever it is non-null, so a 0
    /// set here still wins. For example, MaxDepth 0 with a default of 5 yields 0, and nothing is
    /// appended for depth. The defaults are passed by readonly reference.
    /// </summary>
    public void AppendOptions(System.Text.StringBuilder builder, in ExclusionWriter.ExclusionOptions defaults) {
        string directory = Options.DirectoryPath ?? defaults.DirectoryPath;
        if (directory != null) {
            // Throws before writing the directory section; anything appended earlier stays in the
            // builder.
            if (!System.IO.Directory.Exists(directory)) {
                throw new System.IO.DirectoryNotFoundException(StringTable.GetString(1990211052));
            }
            builder.Append(StringTable.GetString(1990210597)).Append(directory).Append(StringTable.GetString(1990524837));
        }
        int? limit = Options.MaxDepth ?? defaults.MaxDepth;
        // Only positive limits are written; null, zero and negative values are skipped silently.
        if (limit != null && limit.Value > 0) {
            builder.Append(StringTable.GetString(1990210612)).Append(limit.Value).Append(StringTable.GetString(1990524837));
        }
        limit = Options.MaxFiles ?? defaults.MaxFiles;
        if (limit != null && limit.Value > 0) {
            builder.Append(StringTable.GetString(1990210624)).Append(limit.Value).Append(StringTable.GetString(1990524837));
        }
        var age = Options.MaxAge ?? defaults.MaxAge;
        if (age != null) {
            // TimeSpan has 10,000 ticks per millisecond, so 1.5 seconds gives 1500 × 10000 =
            // 15,000,000. A zero age is still appended; only a negative one throws.
            long ticks = (long)(age.Value.TotalMilliseconds * 10000d);
            if (ticks < 0) {
                throw new System.ArgumentException(StringTable.GetString(1990210654));
            }
            builder.Append(StringTable.GetString(1990210696)).Append(ticks).Append(StringTable.GetString(1990524837));
        }
        long? bytes = Options.MaxBytes ?? defaults.MaxBytes;
        if (bytes != null && bytes.Value > 0L) {
            builder.Append(StringTable.GetString(1990210720)).Append(bytes.Value).Append(StringTable.GetString(1990524837));
        }

        // Items follow the options, unfiltered.
        AppendItems(builder, null);
    }

    public void AppendItems(System.Text.StringBuilder builder, System.Func<string, bool> filter) {
        foreach (ExclusionItem item in Items) {
            string text = item.GetText();
            // A null filter keeps every item; otherwise the filter sees each item's text.
            if (filter == null || filter(text)) {
                builder.Append(text);
            }
        }
    }

    public static void ReplaceTempPaths(System.Text.StringBuilder builder) {
        // Both replacement paths have their trailing separator trimmed before they are
        // substituted.
        builder.Replace(StringTable.GetString(1990210750), FileUtilities.TrimTrailingSeparator(System.IO.Path.GetTempPath())).Replace(StringTable.GetString(1990210772), FileUtilities.TrimTrailingSeparator(TempFile.GetTempDirectory()));
    }
}
