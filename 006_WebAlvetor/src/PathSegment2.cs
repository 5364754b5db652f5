/*
 * Describes one cell of a grid by column, row and a rectangle (x, y, width, height), all readonly.
 * The constructor sets a fresh AffineTransform filter and the pixel format, color space name and
 * resources through base setters.
 */
using System.Windows;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;


internal sealed class PathSegment2 : PatternBase {
public readonly int Column;
public readonly int Row;
public readonly double X;
public readonly double Y;
public readonly double Width;
public readonly double Height;
internal PathSegment2(int componentCount, int bitsPerComponent, int column, int row, double x, double y, double width, double height, string spaceName, PixelBuffer resources) {
  SetFilter(new AffineTransform());
  SetComponentCount(componentCount);
  SetBitsPerComponent(bitsPerComponent);
  Column = column;
  Row = row;
  X = x;
  Y = y;
  Width = width;
  Height = height;
  SetSpaceName(spaceName);
  SetResources(resources);
}
/// <summary>
/// No decode source is ever produced for this segment; callers receive null.
/// </summary>
internal override PixelBuffer2 CreateDecodeSource() { return null; }
}
