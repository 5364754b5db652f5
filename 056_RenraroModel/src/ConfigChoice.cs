using System;
using Renraro.Json;
using Newtonsoft.Json;

namespace Renraro.Model
{
    /// <summary>
    /// Bit flags serialized as an integer by the converter; several names share one bit.
    /// </summary>
    [Flags]
    [JsonConverter(typeof(IntEnumConverter<ConfigChoice>))]
    public enum ConfigChoice : uint
    {
        None = 0U,

        #region ViewChoicesStart

        /// <summary>
        /// Defines if feature should be used in list view.
        /// </summary>
        [Obsolete]
        ViewList = 1U << 0,

        /// <summary>
        /// DefaultChoice, Item and the obsolete ViewList are all bit 0, so a stored 1 reads back as
        /// any of them.
        /// </summary>
        DefaultChoice = 1U << 0,

        Item = 1U << 0,

        /// <summary>
        /// Defines if feature should be used in web detail view.
        /// </summary>
        [Obsolete]
        ViewWeb = 1U << 1,

        /// <summary>
        /// Same bit as the obsolete ViewWeb; Lookup below shares bit 2 with ViewLookup.
        /// </summary>
        WebDetail = 1U << 1,

        /// <summary>
        /// Defines if feature should be used in lookup or as part of advanced search.
        /// </summary>
        [Obsolete]
        ViewLookup = 1U << 2,

        Lookup = 1U << 2,

        WebVariant = 1U << 3, // = 8

        WebList = 1U << 4, // = 16

        Layout = 1U << 5, // = 32

        Table = 1U << 6, // = 64
        #endregion

        #region GridChoicesStart
        Compare = 1U << 7, // = 128

        Family = 1U << 8, // = 256

        Group = 1U << 9, // = 512

        #endregion

        #region GeneralChoicesStart
        Variant = 1U << 10, // = 1024

        Detail = 1U << 11, // = 2048

        Need = 1U << 12, // = 4096

        Nice = 1U << 13, // = 8192

        Compact = 1U << 14, // = 16384
        #endregion

        #region FlagChoicesStart
        /// <summary>
        /// Bits 16 to 23 are unused, so new choices can go there without moving stored values.
        /// </summary>
        ExposeReadOnly = 1U << 15, // = 32768
        #endregion

        #region ConfigurationChoicesStart
        HideableOnly = 1U << 16,
        SetReadOnlyOnly = 1U << 17,
        SetReadOnlyInApiSelectionOnly = 1U << 18,
        SetReadOnlyRelationChoices = 1U << 19,
        IsExposedBaseFeature = 1U << 20,
        IsExposedForSuppliers = 1U << 21,
        IsExposedForSuppliersExternally = 1U << 22,
        #endregion

        #region FeatureStateIndicatorChoicesStart

        /// <summary>
        /// Filter and WebFilter are independent bits, so a feature can be searchable in one search
        /// and not the other.
        /// </summary>
        Filter = 1U << 24, //=16777216, Specifies if features can be used in the normal search, both desktop and web

        WebFilter = 1U << 25, // = 33554432, Specifies if features can be used in the web search

        #endregion

        #region FeatureChoicesStart
        ExcludeFromCopy = 1U << 26,

        Expose = 1U << 27, // = 134217728

        Mandatory = 1U << 28, // = 268435456

        #endregion

        #region ItemPackChoicesStart
        AutoApprove = 1U << 29,

        /// <summary>
        /// Bit 30 is the highest used; bit 31 is still free in the uint.
        /// </summary>
        Config = 1U << 30 // = 1073741824
		#endregion
	}
}
