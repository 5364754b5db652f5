/*
 * Serialises an Options value into a text config file named ImageGlue.conf in a given directory.
 * Save builds the whole text in a StringBuilder through WriteContents and then writes it in one
 * File.WriteAllText call, so nothing reaches disk if building the text throws. WriteContents emits
 * a header line, one key and value entry per option in a fixed order, a block of item declarations
 * with their types, and a closing brace. Options holds the values, and its constructor supplies
 * the defaults.
 */
using System;
using System.IO;
using System.Resources;
using System.Text;

#pragma warning disable

internal static class ConfigFileWriter
{
    ///  <summary>
    /// Creates a config file holding the given options
    /// </summary>
    ///  <param name="directory">The output directory</param>
    ///  <param name="options">The base options</param>
    ///  <returns>True if the file was written</returns>
    public static bool Save(string directory, in Options options)
    {
        // A null or empty directory counts as no destination, so the method returns false without
        // touching the file system. Failures from File.WriteAllText, such as a missing directory,
        // propagate as exceptions rather than giving false.
        if (directory == null || directory.Length == 0)
            return false;

        // The file name is fixed, so a second save to the same directory overwrites the first
        // file.
        string path = Path.Combine(directory, GetFileName());

        Indenter indenter = Indenter.Default();
        StringBuilder builder = new StringBuilder();
        WriteContents(builder, in indenter, in options);
        File.WriteAllText(path, builder.ToString());
        return true;
    }

    public static string GetFileName()
    {
        return $"ImageGlue.conf";
    }

    ///  <summary>
    /// Creates the contents of a config file from the given options
    /// </summary>
    ///  <param name="builder">The string builder to create the file contents within</param>
    ///  <param name="indenter">The context helper</param>
    ///  <param name="options">The base options</param>
    private static void WriteContents(StringBuilder builder, in Indenter indenter, in Options options)
    {
        builder.Append(indenter.GetIndent()
                    ).Append("ImageGlue conversion settings%HASH%f1fdf309-49ea-4f91-b68f-cf43f45948bb").Append(indenter.BulletLine(1, '{'));

        // Each path-like option is written as a double-quoted string, and an empty value becomes a
        // pair of quotes, so the entry is present even when unset. For example, Prefix rules.txt
        // is written as "rules.txt" with the quotes included. These fields must be non-null
        // because their Length is read; the constructor sets them to string.Empty.
        string rulesFile = (options.Prefix.Length == 0) ? "\"\"" : "\"" + options.Prefix + "\"";
        string sMapFile = (options.Suffix.Length == 0) ? "\"\"" : "\"" + options.Suffix + "\"";
        string scriptFile = (options.Header.Length == 0) ? "\"\"" : "\"" + options.Header + "\"";
        string script = (options.Footer.Length == 0) ? "\"\"" : "\"" + options.Footer + "\"";

        // Entries follow a fixed order, and each key is directly followed by its value. Booleans
        // are lower-cased, so True is written as true. Doubles use ToString with an empty format,
        // which is the general format in the current culture. The colour entries write Red, Green
        // and Blue separated by a comma and a space. BackgroundColour reads Foreground and Sharpen
        // reads Background, so Background must be non-null here even though the constructor sets
        // it to null.
        builder.Append(indenter.GetIndent()).Append("BackgroundColour").Append(options.Foreground.Red.ToString("")
                    ).Append(", ").Append(options.Foreground.Green.ToString("")).Append(", ").Append(options.Foreground.Blue.ToString("")).Append("")
                    .Append(indenter.GetIndent()).Append("Clip").Append(options.Bold.ToString().ToLower()
                    ).Append(";").Append(indenter.GetIndent()).Append("Fit").Append(options.Italic.ToString().ToLower()
                    ).Append(";").Append(indenter.GetIndent()).Append("Interpolate").Append(options.Underline.ToString().ToLower()
                    ).Append(";").Append(indenter.GetIndent()).Append("KeepProportions").Append(options.Strikethrough.ToString().ToLower()
                    ).Append(";").Append(indenter.GetIndent()).Append("MaximumWidth").Append(options.Visible.ToString().ToLower()
                    ).Append(";").Append(indenter.GetIndent()).Append("Alignment").Append(options.Width.ToString("")
                    ).Append(";").Append(indenter.GetIndent()).Append("AspectRatio").Append(options.Scale.ToString("")
                    ).Append(";").Append(indenter.GetIndent()).Append("Dpi").Append(options.MaxLength.ToString("")
                    ).Append(";").Append(indenter.GetIndent()).Append("Height").Append(options.Height.ToString("")
                    ).Append(";").Append(indenter.GetIndent()).Append("Size").Append(options.Locked.ToString().ToLower()
                    ).Append(";").Append(indenter.GetIndent()).Append("OnlyOcclusions").Append(options.Hidden.ToString().ToLower()
                    ).Append(";").Append(indenter.GetIndent()).Append("Quality").Append(options.Spacing.ToString("")
                    ).Append(";").Append(indenter.GetIndent()).Append("RulesFile").Append(rulesFile
                    ).Append(";").Append(indenter.GetIndent()).Append("SMapFile").Append(sMapFile
                    ).Append(";").Append(indenter.GetIndent()).Append("ScriptFile").Append(scriptFile
                    ).Append(";").Append(indenter.GetIndent()).Append("Script").Append(script
                    ).Append(";").Append(indenter.GetIndent()).Append("Redact").Append(options.Wrap.ToString().ToLower()
                    ).Append(";").Append(indenter.GetIndent()).Append("Resize").Append(options.Multiline.ToString().ToLower()
                    ).Append(";").Append(indenter.GetIndent()).Append("ResizeLimit").Append(options.Leading.ToString("").ToLower()
                    ).Append(";").Append(indenter.GetIndent()).Append("ResizeUpsample").Append(options.Rotated.ToString().ToLower()
                    ).Append(";").Append(indenter.GetIndent()).Append("ResizeAspectRatio").Append(options.Tracking.ToString("").ToLower()
                    ).Append(";").Append(indenter.GetIndent()).Append("Sharpen").Append(options.Background.Red.ToString("")
                    ).Append(", ").Append(options.Background.Green.ToString("")).Append(", ").Append(options.Background.Blue.ToString("")).Append("")
                    .Append(indenter.GetIndent()).Append("#>");
        // These declarations give types only for the first eight keys, BackgroundColour through
        // AspectRatio; the later keys written above get no item line.
        builder.Append(indenter.GetIndent()).Append("	<item key=\"BackgroundColour\" type=\"colour\" />");
        builder.Append(indenter.GetIndent()).Append("	<item key=\"Clip\" type=\"boolean\" />");
        builder.Append(indenter.GetIndent()).Append("	<item key=\"Fit\" type=\"boolean\" />");
        builder.Append(indenter.GetIndent()).Append("	<item key=\"Interpolate\" type=\"boolean\" />");
        builder.Append(indenter.GetIndent()).Append("	<item key=\"KeepProportions\" type=\"boolean\" />");
        builder.Append(indenter.GetIndent()).Append("	<item key=\"MaximumWidth\" type=\"boolean\" />");
        builder.Append(indenter.GetIndent()).Append("	<item key=\"Alignment\" type=\"fraction\" />");
        builder.Append(indenter.GetIndent()).Append("	<item key=\"AspectRatio\" type=\"fraction\" />");
        // The closing marker repeats the same tag text as the header line.
        builder.Append(indenter.GetIndent()).Append("#>%HASH%f1fdf309-49ea-4f91-b68f-cf43f45948bb");
        builder.Append(indenter.ItemText(2, '}'));
    }

    ///  <summary>
    /// Configuration values.
    /// </summary>
    internal struct Options
    {
        /// <summary>
        /// A struct constructor must assign every field before it returns, which is why all fields
        /// appear here even when false or empty. Defaults include Width 45, Scale 1, MaxLength
        /// 10000, Height 1200 and Spacing 50, with Leading and Tracking at 1. String fields start
        /// empty so that WriteContents can read their Length.
        /// </summary>
        public Options(in ColorRgba foreground)
        {
            Italic = false;
            Underline = false;
            Strikethrough = false;
            Wrap = false;
            Background = null;
            Foreground = foreground;
            Bold = false;
            Visible = false;
            Width = 45.0;
            Scale = 1.0;
            MaxLength = 10000.0;
            Height = 1200.0;
            Locked = false;
            Hidden = false;
            Spacing = 50.0;
            Prefix = string.Empty;
            Suffix = string.Empty;
            Header = string.Empty;
            Footer = string.Empty;
            Multiline = false;
            Leading = 1.0;
            Rotated = false;
            Tracking = 1.0;
        }

        public ColorRgba Foreground;
        public bool Bold;
        public bool Italic;
        public bool Underline;
        public bool Strikethrough;
        public bool Visible;
        public double Width;
        public double Scale;
        public double MaxLength;
        public double Height;
        public bool Locked;
        public bool Hidden;
        public double Spacing;
        public string Prefix;
        public string Suffix;
        public string Header;
        public string Footer;
        public bool Wrap;
        public bool Multiline;
        public double Leading;
        public bool Rotated;
        public double Tracking;
        public ColorRgba Background;
    }
}
