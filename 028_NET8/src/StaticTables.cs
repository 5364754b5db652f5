/*
 * Declares the static lookup data as fields without initializers: one public default bundle, a
 * base catalog, seven string-keyed mapping arrays, two rule arrays, and arrays of bundles, groups
 * and sequences.
 */
using System.Collections.Generic;

internal static partial class StaticTables
{
    public static readonly Bundle DefaultBundle;
    private static readonly Catalog BaseCatalog;
    /// <summary>
    /// Arrays of key-value pairs keep their order and can hold duplicate keys.
    /// </summary>
    private static readonly KeyValuePair<string, Mapping>[] Mappings1;
    private static readonly KeyValuePair<string, Mapping>[] Mappings2;
    private static readonly KeyValuePair<string, Mapping>[] Mappings3;
    private static readonly Rule[] Rules1;
    private static readonly Rule[] Rules2;
    private static readonly KeyValuePair<string, Mapping>[] Mappings4;
    private static readonly KeyValuePair<string, Mapping>[] Mappings5;
    private static readonly KeyValuePair<string, Mapping>[] Mappings6;
    private static readonly KeyValuePair<string, Mapping>[] Mappings7;
    private static readonly Bundle[] Bundles;
    private static readonly StaticTables.Group[] Groups;
    /// <summary>
    /// Unlike the other fields, this one is not readonly, so it can be reassigned at any time.
    /// </summary>
    private static Sequence[] Sequences;
}
