/*
 * Names measurement units, each with a Description that sizes it against a point, inch or metre.
 * No values are set, so the members run from Points at 0 to Feet at 15 in declaration order, and
 * reordering them changes every stored integer.
 */
using System.ComponentModel;
#pragma warning disable 1591
namespace WebAlvetor.ABCpdf10 {
    #region UnitType Enumeration
    [Category("Settings")]
    [Description("UnitType Enumeration.")]
    internal enum UnitType {
        [Category("Settings")]
        [Description("PostScript Points - 1/72 of an Inch.")]
        Points,
        /// <summary>
        /// At 20 twips per point and 72 points per inch, one inch is 1440 twips.
        /// </summary>
        [Category("Settings")]
        [Description("Twentieths of a Point - 1/20 of a PostScript Point.")]
        Twips,
        [Category("Settings")]
        [Description("Didot Points - 1/72 of a French Royal Inch.")]
        Didots,
        [Category("Settings")]
        [Description("ATA Points - 1/72.272 of an Inch.")]
        ATAPoints,
        [Category("Settings")]
        [Description("TeX Points - 1/72.27 of an Inch.")]
        TeXPoints,
        [Category("Settings")]
        [Description("L'Imprimerie Nationale Points - 0.4 mm.")]
        INPoints,
        /// <summary>
        /// Twelve points to the pica and 72 to the inch make six picas per inch.
        /// </summary>
        [Category("Settings")]
        [Description("Picas - 12 PostScript Points.")]
        Picas,
        [Category("Settings")]
        [Description("Ciceros - 12 Didot Points.")]
        Ciceros,
        [Category("Settings")]
        [Description("ATA Ciceros - 12 ATA Points.")]
        ATACiceros,
        [Category("Settings")]
        [Description("TeX Ciceros - 12 TeX Points.")]
        TeXCiceros,
        [Category("Settings")]
        [Description("Microns - millionths of a metre.")]
        Microns,
        [Category("Settings")]
        [Description("Milimeters - thousandths of a metre.")]
        Mm,
        [Category("Settings")]
        [Description("Centimeters - hundredths of a metre.")]
        Cm,
        /// <summary>
        /// By the descriptions above, a metre is 1000 Mm, 100 Cm or 1,000,000 Microns.
        /// </summary>
        [Category("Settings")]
        [Description("Meters.")]
        M,
        [Category("Settings")]
        [Description("Inches.")]
        Inches,
        [Category("Settings")]
        [Description("Feet.")]
        Feet,
    }
    #endregion
}
