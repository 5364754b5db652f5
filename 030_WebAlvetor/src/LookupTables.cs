/*
 * Static lookup tables shared across the program: string and uint arrays plus two maps between
 * names and ulong ids; every field stays null until assigned.
 */
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows;

internal sealed partial class LookupTables
{
    public static string[] PrimaryStrings;

    public static string[] SecondaryStrings;

    public static string[] TertiaryStrings;

    public static uint[] PrimaryCodes;

    public static uint[] SecondaryCodes;

    public static string[] LabelStrings;

    public static string[] TagStrings;

    public static string[] ValueStrings;

    public static Dictionary<string, ulong> IdByName;

    /// <summary>
    /// Keyed the opposite way to IdByName, with list values so that one id can hold several names.
    /// </summary>
    public static Dictionary<ulong, List<string>> NamesById;
}
