/*
 * Gathers named settings into two ordered lists, defaults and overrides, from a SettingsView at
 * construction. BuildText renders defaults, then startupPath, then overrides; each name gets a
 * prefix string, and a separator and value follow only when the value is non-null. Build returns
 * empty when the writer's Mode is 0. Otherwise it writes a header, directory lines for startupPath
 * and workingPath, and the writer options, then replaces two placeholder strings. Both paths
 * should be set before Build, because AppendUrlDirectory calls StartsWith on startupPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class ProfileConfigBuilder
{
    public readonly ExclusionWriter environment;
    public readonly string profilePath;
    public string startupPath;
    public string workingPath;
    /// <summary>
    /// The constructor overwrites this starting value with settings.Depth().
    /// </summary>
    public int maxEntries = 20000;
    private List<Tuple<string, string>> overrides = new List<Tuple<string, string>> ();
    private List<Tuple<string, string>> defaults = new List<Tuple<string, string>> ();
    public ProfileConfigBuilder (SettingsView settings, int limit, ExclusionWriter writer, string path)
    {
        environment = writer;
        profilePath = path;
        AddDefault (StringTable.adwg (1990339876), StringTable.adwg (1990339888));
        AddDefault (StringTable.adwg (1990339898), StringTable.adwg (1990339888));
        AddDefault (StringTable.adwg (1990339924), StringTable.adwg (1990339888));
        AddDefault (StringTable.adwg (1990339943), StringTable.adwg (1990339888));
        // The limit entry is added only when limit is positive.
        if (limit > 0)
        {
            AddDefault (StringTable.adwg (1990339952), limit.ToString ());
        }
        if (settings.IsOpen ())
        {
            AddDefault (StringTable.adwg (1990339980), null);
            AddDefault (StringTable.adwg (1990340004), null);
            // The scale override needs both Right() and Scale() to be positive.
            if (settings.Right () > 0 && settings.Scale () > 0)
            {
                AddOverride (StringTable.adwg (1990340019), $"{settings.Scale ()}");
            }
            if (!string.IsNullOrWhiteSpace (settings.Tag ()))
            {
                // The tag is passed through QuoteValue before it becomes an override value.
                string quoted = QuoteValue (settings.Tag ());
                AddOverride (StringTable.adwg (1990340042), quoted);
            }
            AddOverride (StringTable.adwg (1990340059), null);
        }
        else
        {
            AddDefault (StringTable.adwg (1990340094), null);
        }
        AddOverride (StringTable.adwg (1990339607), null);
        // Exactly one of these two overrides is added, depending on whether Level() is 0.
        if (settings.Level () == 0)
        {
            AddOverride (StringTable.adwg (1990339638), null);
        }
        else
        {
            AddOverride (StringTable.adwg (1990339661), null);
        }
        if (!settings.IsEnabled ())
        {
            AddOverride (StringTable.adwg (1990339687), null);
            AddOverride (StringTable.adwg (1990339716), null);
        }
        AddDefault (StringTable.adwg (1990339737), null);
        if (settings.IsActive ())
        {
            AddOverride (StringTable.adwg (1990339754), null);
        }
        AddDefault (StringTable.adwg (1990339782), StringTable.adwg (1990339814));
        AddDefault (StringTable.adwg (1990339819), StringTable.adwg (1990339814));
        AddDefault (StringTable.adwg (1990337293), StringTable.adwg (1990337309));
        maxEntries = settings.Depth ();
    }
    private string QuoteValue (string value)
    {
        // Removes three table substrings from the value, then wraps the result in the same table
        // string on both sides.
        string cleaned = value.Replace (StringTable.adwg (1990209037), string.Empty).Replace (StringTable.adwg (1990516775), string.Empty).Replace (StringTable.adwg (1990337312), string.Empty);
        return StringTable.adwg (1990515295) + cleaned + StringTable.adwg (1990515295);
    }
    public void AddWindowSize (double width, double height)
    {
        // Values are rounded and then integer-divided by 1000, so 1920.6 becomes 1921 and then 1,
        // and anything below 1000 gives 0.
        int roundedWidth = (int) Math.Round (width);
        int roundedHeight = (int) Math.Round (height);
        AddDefault (StringTable.adwg (1990337320), $"{roundedWidth / 1000}{StringTable.adwg (1990286327)}");
        AddDefault (StringTable.adwg (1990337337), $"{roundedHeight / 1000}{StringTable.adwg (1990286327)}");
    }
    public void AddDefault (string name, string value)
    {
        defaults.Add (new Tuple<string, string> (name, value));
    }
    public void AddOverride (string name, string value)
    {
        overrides.Add (new Tuple<string, string> (name, value));
    }
    public bool IsEnabled ()
    {
        return environment.Mode != 0;
    }
    public string Build ()
    {
        if (!IsEnabled ())
        {
            return string.Empty;
        }
        StringBuilder builder = new StringBuilder ();
        environment.AppendHeader (builder, profilePath);
        AppendUrlDirectory (builder, startupPath);
        AppendDirectory (builder, workingPath);
        ExclusionWriter.ExclusionOptions options = default (ExclusionWriter.ExclusionOptions);
        // The same bnm path is set as the options directory here and later replaces the first
        // placeholder.
        options.DirectoryPath = bnm.vyw ().pcc ();
        environment.AppendOptions (builder, in options);
        string directory = Path.GetDirectoryName (fi.fha ());
        ExclusionWriter.ReplaceTempPaths (builder);
        // Placeholders are replaced only after ReplaceTempPaths has run on the whole block.
        return builder.Replace (StringTable.adwg (1990647880), bnm.vyw ().pcc ()).Replace (StringTable.adwg (1990647896), directory).ToString ();
    }
    private static void AppendUrlDirectory (StringBuilder builder, string url)
    {
        string path = url;
        // Strips an 8- or 7-character prefix matched by one of two table strings; a URL with any
        // other prefix writes no lines.
        if (path.StartsWith (StringTable.adwg (1990647914)))
        {
            path = url.Substring (8);
        }
        else if (path.StartsWith (StringTable.adwg (1990498964)))
        {
            path = url.Substring (7);
        }
        else
        {
            return;
        }
        // Slashes become backslashes before the directory part is taken. When URL-decoding changes
        // that directory, for example a path containing %20, both the encoded and the decoded
        // forms are written.
        string directory = Path.GetDirectoryName (path.Replace ('/', '\\'));
        AppendDirectory (builder, directory);
        string decoded = TextEscaper.UrlDecode (directory);
        if (directory != decoded)
        {
            AppendDirectory (builder, decoded);
        }
    }
    private static void AppendDirectory (StringBuilder builder, string directory)
    {
        // Each directory is wrapped between two table strings on its own line.
        builder.AppendLine ($"{StringTable.adwg (1990648553)}{directory}{StringTable.adwg (1990647951)}");
    }
    public string BuildText ()
    {
        StringBuilder builder = new StringBuilder ();
        foreach (Tuple<string, string> entry in defaults)
        {
            builder.Append ($"{StringTable.adwg (1990337355)}{entry.Item1}");
            if (entry.Item2 != null)
            {
                builder.Append ($"{StringTable.adwg (1990514570)}{entry.Item2}");
            }
        }
        // startupPath sits between the defaults and the overrides and is appended even when null,
        // in which case only the separator appears.
        builder.Append ($"{StringTable.adwg (1990514570)}{startupPath}");
        foreach (Tuple<string, string> entry in overrides)
        {
            builder.Append ($"{StringTable.adwg (1990337355)}{entry.Item1}");
            if (entry.Item2 != null)
            {
                builder.Append ($"{StringTable.adwg (1990514570)}{entry.Item2}");
            }
        }
        return builder.ToString ();
    }
}
