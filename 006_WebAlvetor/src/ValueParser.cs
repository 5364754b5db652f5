/// <summary>
/// Static helpers that split text on a resolved set of separator characters and parse the pieces as
/// invariant-culture numbers, percentages, CSS lengths or paired entries. Empty pieces from
/// adjacent separators are skipped.
/// </summary>
internal static class ValueParser {
    public static System.Collections.Generic.List<PointD2> ParseEntries(string text) {
        int index;
        string[] parts;
        System.Collections.Generic.List<PointD2> result = new System.Collections.Generic.List<PointD2>();
        // Non-empty parts are paired in order and each pair is joined with a resolved string into
        // one entry. Given the parts a, b, c, d and e, the result is entries for a+b and c+d.
        parts = text.Split(ManifestStrings.ResolveString(-42213847).ToCharArray());
        for (index = 0; index < parts.Length; index++) {
            string entry;
            PointD2 point = new PointD2();
            for (; index < parts.Length && parts[index].Length == 0; index++) {
            }
            // Leftover empty parts end the parse.
            if (index == parts.Length) {
                return result;
            }
            entry = parts[index++];
            for (; index < parts.Length && parts[index].Length == 0; index++) {
            }
            // A final unpaired part is dropped.
            if (index == parts.Length) {
                return result;
            }
            entry = string.Concat(entry, ManifestStrings.ResolveString(-42056028), parts[index]);
            point.Text = entry;
            result.Add(point);
        }
        return result;
    }
    public static double ParsePercent(string text) {
        // A marker found after position 0 divides the parsed prefix by 100, so 50 followed by the
        // marker gives 0.5. A marker at position 0, or no marker at all, makes the whole text be
        // parsed as a plain number.
        int index = text.IndexOf(ManifestStrings.ResolveString(-42218794), System.StringComparison.Ordinal);
        if (index > 0) {
            return ParseNumber(text.Substring(0, index)) / 100d;
        }
        return ParseNumber(text);
    }
    public static double ParseNumber(string text) {
        // Uses the invariant culture, so the decimal separator does not depend on the machine.
        // Text that is not a number throws.
        return double.Parse(text, System.Globalization.NumberFormatInfo.InvariantInfo);
    }
    public static double ParseNumber(string text, double defaultValue) {
        // Only null falls back to the default. An empty string still reaches double.Parse and
        // throws.
        if (text == null) {
            return defaultValue;
        }
        return ParseNumber(text);
    }
    public static double[] ParseNumbers(string text) {
        string[] parts = text.Split(ManifestStrings.ResolveString(-42213847).ToCharArray());
        int i, j;
        int count = 0;
        // The first pass counts non-empty parts so the array can be sized exactly. The second pass
        // parses them in order.
        for (j = 0; j < parts.Length; j++) {
            if (parts[j].Length > 0) {
                count++;
            }
        }
        double[] result = new double[count];
        int next = 0;
        for (i = 0; i < parts.Length; i++) {
            if (parts[i].Length > 0) {
                result[next++] = ParseNumber(parts[i]);
            }
        }
        return result;
    }
    public static CssLength[] ParseMeasurements(string text, ExportSettings2 settings) {
        // Uses the same two-pass counting as ParseNumbers, but each part is turned into a
        // CssLength using the given settings.
        string[] parts = text.Split(ManifestStrings.ResolveString(-42213847).ToCharArray());
        int i, j;
        int count = 0;
        for (j = 0; j < parts.Length; j++) {
            if (parts[j] != string.Empty) {
                count++;
            }
        }
        int next;
        CssLength[] result = new CssLength[count];
        next = 0;
        for (i = 0; i < parts.Length; i++) {
            if (parts[i] != string.Empty) {
                result[next] = CssLength.Parse(parts[i], settings);
                next++;
            }
        }
        return result;
    }
    public static CssLength ParseMeasurement(string text, ExportSettings2 settings) {
        if (text != null) {
            return CssLength.Parse(text, settings);
        }
        // Null text yields a zero length.
        return new CssLength(0);
    }
    public static bool IsExistingFile(string path) {
        try {
            // Any exception from the check is swallowed and reported as false.
            return System.IO.File.Exists(path);
        } catch {
        }
        return false;
    }
}
