using System.ComponentModel;

namespace WebAlvetor.ABCpdf8
{
  ///<summary>UnitType Enumeration.</summary>
  [Category("Settings")][Description("UnitType Enumeration.")]
  internal enum UnitType
  {
    ///<summary>PostScript Points - 1/72 of an Inch.</summary>
    [Category("Settings")][Description("PostScript Points - 1/72 of an Inch.")]					Points		 = 0,

    ///<summary>Twentieths of a Point - 1/20 of a PostScript Point.</summary>
    [Category("Settings")][Description("Twentieths of a Point - 1/20 of a PostScript Point.")]	Twips		 = 1,

    ///<summary>Didot Points - 1/72 of a French Royal Inch.</summary>
    [Category("Settings")][Description("Didot Points - 1/72 of a French Royal Inch.")]			Didots		 = 2,

    ///<summary>ATA Points - 1/72.272 of an Inch.</summary>
    [Category("Settings")][Description("ATA Points - 1/72.272 of an Inch.")]					ATAPoints	 = 3,

    ///<summary>TeX Points - 1/72.27 of an Inch.</summary>
    [Category("Settings")][Description("TeX Points - 1/72.27 of an Inch.")]					TeXPoints	 = 4,

    ///<summary>L'Imprimerie Nationale Points - 0.4 mm.</summary>
    [Category("Settings")][Description("L'Imprimerie Nationale Points - 0.4 mm.")]			INPoints     = 5,

    ///<summary>Picas - 12 PostScript Points.</summary>
    [Category("Settings")][Description("Picas - 12 PostScript Points.")]						Picas		 = 6,

    ///<summary>Ciceros - 12 Didot Points.</summary>
    [Category("Settings")][Description("Ciceros - 12 Didot Points.")]							Ciceros		 = 7,

    ///<summary>ATA Ciceros - 12 ATA Points.</summary>
    [Category("Settings")][Description("ATA Ciceros - 12 ATA Points.")]							ATACiceros	 = 8,

    ///<summary>TeX Ciceros - 12 TeX Points.</summary>
    [Category("Settings")][Description("TeX Ciceros - 12 TeX Points.")]						TeXCiceros	 = 9,

    ///<summary>Microns - millionths of a metre.</summary>
    [Category("Settings")][Description("Microns - millionths of a metre.")]						Microns		 = 10,

    ///<summary>Milimeters - thousandths of a metre.</summary>
    [Category("Settings")][Description("Milimeters - thousandths of a metre.")]					Mm			 = 11,

    ///<summary>Centimeters - hundredths of a metre.</summary>
    [Category("Settings")][Description("Centimeters - hundredths of a metre.")]					Cm			 = 12,

    ///<summary>Meters.</summary>
    [Category("Settings")][Description("Meters.")]												M			 = 13,

    ///<summary>Inches.</summary>
    [Category("Settings")][Description("Inches.")]												Inches		 = 14,

    ///<summary>Feet.</summary>
    [Category("Settings")][Description("Feet.")]												Feet		 = 15,
  }
}
