/*
 * Selects the text encoding family: Latin and Unicode for general use, plus four East Asian
 * choices. Category and Description attributes let component-model tools show each member.
 */
using System.ComponentModel;
#pragma warning disable 1591
namespace WebAlvetor.ABCpdf11 {
    #region LanguageType Enumeration
    [Category("Settings")]
    [Description("LanguageType Enumeration.")]
    internal enum LanguageType {
        /// <summary>
        /// Latin is set to 0, so it is the default of an unset value; the others follow as 1
        /// through 5, ending at ChineseT.
        /// </summary>
        [Category("Settings")]
        [Description("Latin - the default and most efficient encoding for Western languages.")]
        Latin = 0,
        [Category("Settings")]
        [Description("Unicode - the setting you will most often want to use when embedding foreign character sets.")]
        Unicode,
        [Category("Settings")]
        [Description("Korean.")]
        Korean,
        [Category("Settings")]
        [Description("Japanese.")]
        Japanese,
        [Category("Settings")]
        [Description("Simplified Chinese.")]
        ChineseS,
        [Category("Settings")]
        [Description("Traditional Chinese.")]
        ChineseT,
    }
    #endregion
}
