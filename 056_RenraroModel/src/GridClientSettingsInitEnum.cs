/*
 * Grid client setup flags, each a distinct bit, so 1 | 8 combines HasDataTakingMoreSpace and
 * SmallLineHeight.
 */
using System;

namespace Renraro.Model
{
    [Flags]
    public enum GridClientSettingsInitEnum
    {
        None = 0,
        HasDataTakingMoreSpace = 1,
        HasImageAsBaseFeature = 2,
        HasAnyFileFeature = 4,
        SmallLineHeight = 8,
        FileNamesShowSupplied = 16,
        FileNamesShowInSeparateRow = 32
    }
}
