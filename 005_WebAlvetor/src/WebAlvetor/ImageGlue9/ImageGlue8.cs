/*
 * Declares plain value types for the imaging namespace: named spot-function shapes, alignment
 * positions as fractions, and tiling wrap modes, with no state or behaviour.
 */
using System;
using WebAlvetor.TaskGarden;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.CodeDom.Compiler;
using System.Security.Principal;
using System.Windows.Controls;
using System.Windows;
using System.IO.Packaging;
using System.Printing;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using System.Windows.Documents.Serialization;
using System.Windows.Xps;
namespace WebAlvetor.ImageGlue9 {
public enum SpotFunction {
SimpleDot,
InvertedSimpleDot,
DoubleDot,
InvertedDoubleDot,
CosineDot,
Double,
InvertedDouble,
Line,
        LineX,
        LineY,
Round,
Ellipse,
EllipseA,
InvertedEllipseA,
EllipseB,
EllipseC,
InvertedEllipseC,
Square,
Cross,
Rhomboid,
Diamond
}
/// <summary>
/// Alignments are fractions of a span rather than enum members, so an offset is fraction times free
/// space; centering 40 spare units gives 0.5 × 40 = 20.
/// </summary>
public struct StringAlignment {
public const double Near=0d;
public const double Center=0.5d;
public const double Far=1d;
}
public enum WrapMode
{
Tile,
TileFlipX,
TileFlipY,
TileFlipXY,
Clamp
}
}
