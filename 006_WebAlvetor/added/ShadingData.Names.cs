// Restored for the build: the XML shape writer (internal_classes.cs, IndentedTableWriter) reads a stroke outline's line
// join as yoz() (switching on NativeTextRun.ExtendMode: Miter/Bevel/Round) and its cap as ypb() (NativeTextRun.CapStyle):
// the one getter of each type, GetExtendFlags / GetGradientType; by declaration order from GetColorSpace (yot), setters
// interleaved, they are the 7th and 9th names (yoz, ypb) as well.
internal sealed partial class ShadingData
{
      public NativeTextRun.ExtendMode yoz() => this.GetExtendFlags();

      public NativeTextRun.CapStyle ypb() => this.GetGradientType();
}
