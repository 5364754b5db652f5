internal sealed partial class ShadingData
{
      public NativeTextRun.ExtendMode yoz() => this.GetExtendFlags();

      public NativeTextRun.CapStyle ypb() => this.GetGradientType();
}
