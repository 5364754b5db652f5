/*
 * Holds a cache duration, which defaults to ten minutes, and an optional settings dictionary, and
 * builds a default ListDictionary of nine flags and numbers.
 */
using System;
using System.Collections.Specialized;

internal sealed class CacheSettings
{
    public ListDictionary Settings = null;
    public TimeSpan CacheDuration = TimeSpan.FromMinutes(10);

    public static ListDictionary CreateDefaultSettings()
    {
        // Each call returns a new dictionary, so a caller can change it without affecting others.
        return new ListDictionary() { [StringTable.adwg(1990320682)] = true, [StringTable.adwg(1990645077)] = 90, [StringTable.adwg(1990320719)] = false, [StringTable.adwg(1990320739)] = 72, [StringTable.adwg(1990320772)] = true, [StringTable.adwg(1990320791)] = true, [StringTable.adwg(1990320801)] = false, [StringTable.adwg(1990320824)] = true, [StringTable.adwg(1990320851)] = 0 };
    }
}
