/*
 * Declares shared static lookup state: one public default descriptor and private arrays of
 * string-keyed handlers, options, descriptors, slots and mappings.
 */
using System.Collections.Generic;

internal static partial class LookupTables
{
    public static readonly Descriptor2 DefaultDescriptor;
    private static readonly Provider defaultProvider;
    /// <summary>
    /// Pairs in an array, not a dictionary, so entries keep their order and duplicate keys aren't
    /// rejected.
    /// </summary>
    private static readonly KeyValuePair<string, Handler2>[] handlers1;
    private static readonly KeyValuePair<string, Handler2>[] handlers2;
    private static readonly KeyValuePair<string, Handler2>[] handlers3;
    private static readonly Option[] primaryOptions;
    private static readonly Option[] secondaryOptions;
    private static readonly KeyValuePair<string, Handler2>[] handlers4;
    private static readonly KeyValuePair<string, Handler2>[] handlers5;
    private static readonly KeyValuePair<string, Handler2>[] handlers6;
    private static readonly KeyValuePair<string, Handler2>[] handlers7;
    private static readonly Descriptor2[] descriptors;
    private static readonly Slot[] slots;
    /// <summary>
    /// The only non-readonly field, so the array can be replaced after type initialization.
    /// </summary>
    private static Mapping[] mappings;
}
