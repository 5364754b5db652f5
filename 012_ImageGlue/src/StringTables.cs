internal sealed partial class StringTables
{
    /// <summary>
    /// Static and never assigned in this declaration, so this and every other field stays null
    /// until some code sets it.
    /// </summary>
    public static string[] Words;

    public static string[] Labels;

    public static string[] Tags;

    public static uint[] Masks;

    public static uint[] Seeds;

    public static string[] Keys;

    public static string[] Values;

    public static string[] Aliases;

    public static System.Collections.Generic.Dictionary<string, ulong> IndexByName;

    /// <summary>
    /// Each ulong key holds a list, so several strings can share one ulong value.
    /// </summary>
    public static System.Collections.Generic.Dictionary<ulong, System.Collections.Generic.List<string>> NamesByIndex;
}
