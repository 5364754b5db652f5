/*
 * Glow filter: inner flag, color and alpha over colored filters.
 */
using System.Drawing;

namespace WebAlvetor.FlashEngine
{
  internal interface ISwfGlowFilter : ISwfColoredFilter, ISwfFilter
  {
    bool Inner { get; }
    Color Color { get; }
    double Alpha255 { get; }
  }
}
