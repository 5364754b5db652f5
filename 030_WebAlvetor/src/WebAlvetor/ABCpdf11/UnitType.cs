/*
 * Lists measurement units whose Description text sizes each one against a point, inch or metre.
 * Since no values are given, Points is 0, Inches 14 and Feet 15 in declaration order, so changing
 * the order changes every stored integer.
 */
using System.ComponentModel;
#pragma warning disable 1591
namespace WebAlvetor.ABCpdf11 {
    #region UnitType Enumeration
    [Category("Settings")]
    [Description("UnitType Enumeration.")]
    internal enum UnitType {
        [Category("Settings")]
        [Description("PostScript Points - 1/72 of an Inch.")]
        Points,
        /// <summary>
        /// One inch holds 72 points of 20 twips each, so 1440 twips.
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
        /// A pica of 12 points makes an inch of 72 points equal to six picas.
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
        /// Following the descriptions above, one metre is 100 Cm, 1000 Mm or a million Microns.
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
