/*
 * Names sixteen length units as 0 to 15: typographic points and their twelve-point multiples,
 * metric units, inches and feet. Each value's description gives the unit's size.
 */
using System.ComponentModel;

[Category("Settings")]
[Description("UnitType Enumeration.")]
internal enum UnitType : int
{
	[Category("Settings")]
	[Description("PostScript Points - 1/72 of an Inch.")]
	Points = 0,

	/// <summary>
	/// One inch is 72 points, so it is 72 × 20 = 1440 twips.
	/// </summary>
	[Category("Settings")]
	[Description("Twentieths of a Point - 1/20 of a PostScript Point.")]
	Twips = 1,

	[Category("Settings")]
	[Description("Didot Points - 1/72 of a French Royal Inch.")]
	Didots = 2,

	[Category("Settings")]
	[Description("ATA Points - 1/72.272 of an Inch.")]
	ATAPoints = 3,

	[Category("Settings")]
	[Description("TeX Points - 1/72.27 of an Inch.")]
	TeXPoints = 4,

	[Category("Settings")]
	[Description("L'Imprimerie Nationale Points - 0.4 mm.")]
	INPoints = 5,

	/// <summary>
	/// Six picas make one inch, since 6 × 12 = 72 points.
	/// </summary>
	[Category("Settings")]
	[Description("Picas - 12 PostScript Points.")]
	Picas = 6,

	[Category("Settings")]
	[Description("Ciceros - 12 Didot Points.")]
	Ciceros = 7,

	[Category("Settings")]
	[Description("ATA Ciceros - 12 ATA Points.")]
	ATACiceros = 8,

	[Category("Settings")]
	[Description("TeX Ciceros - 12 TeX Points.")]
	TeXCiceros = 9,

	/// <summary>
	/// 1000 microns equal one millimetre, and 10 millimetres equal one centimetre.
	/// </summary>
	[Category("Settings")]
	[Description("Microns - millionths of a metre.")]
	Microns = 10,

	[Category("Settings")]
	[Description("Milimeters - thousandths of a metre.")]
	Mm = 11,

	[Category("Settings")]
	[Description("Centimeters - hundredths of a metre.")]
	Cm = 12,

	[Category("Settings")]
	[Description("Meters.")]
	Meters = 13,

	[Category("Settings")]
	[Description("Inches.")]
	Inches = 14,

	[Category("Settings")]
	[Description("Feet.")]
	Feet = 15,
}
