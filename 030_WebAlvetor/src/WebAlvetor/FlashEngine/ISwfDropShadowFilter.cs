/*
 * Drop shadow filter: inner, color, alpha and hide-object settings over border and colored
 * filters.
 */
using System.Drawing;

namespace WebAlvetor.FlashEngine
{
  internal interface ISwfDropShadowFilter : ISwfBorderFilter, ISwfColoredFilter, ISwfFilter
  {
    bool Inner { get; }
    Color Color { get; }
    double Alpha255 { get; }
    bool HideObject { get; }
  }
}
