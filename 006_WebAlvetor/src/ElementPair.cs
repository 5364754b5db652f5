/*
 * Two colors, plus Select, which asks Interpolator for a color at a 16-bit position between them.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct ElementPair
{
  public Color32 First;
  public Color32 Second;

  public Color32 Select(ushort position) => Interpolator.Interpolate(position, this.First, this.Second);
}
