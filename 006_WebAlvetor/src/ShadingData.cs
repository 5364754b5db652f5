internal sealed partial class ShadingData
{
      /// <summary>
      /// Every field is set once through private setters called only by the constructor, so an
      /// instance does not change after construction.
      /// </summary>
      private AffineTransform colorSpace;
      private double startX;
      private double startY;
      private NativeTextRun.ExtendMode extendFlags;
      private NativeTextRun.CapStyle gradientType;
      /// <summary>
      /// The array reference is stored and returned as is, so changes a caller makes to it are seen
      /// by every holder.
      /// </summary>
      private double[] coefficients;
      /// <summary>
      /// The domain start and end are kept as given, with no check that start is below end.
      /// </summary>
      private double domainStart;
      private double domainEnd;
      private double tintLimit;

      internal ShadingData(
        AffineTransform colorSpace,
        double startX,
        double startY,
        NativeTextRun.ExtendMode extendFlags,
        NativeTextRun.CapStyle gradientType,
        double[] coefficients,
        double domainStart,
        double domainEnd,
        double tintLimit)
      {
            this.SetColorSpace(colorSpace);
            this.SetStartX(startX);
            this.SetStartY(startY);
            this.SetExtendFlags(extendFlags);
            this.SetGradientType(gradientType);
            this.SetCoefficients(coefficients);
            this.SetDomainStart(domainStart);
            this.SetDomainEnd(domainEnd);
            this.SetTintLimit(tintLimit);
      }

      public AffineTransform GetColorSpace() => this.colorSpace;

      private void SetColorSpace(AffineTransform value) => this.colorSpace = value;

      public double GetStartX() => this.startX;

      private void SetStartX(double value) => this.startX = value;

      public double GetStartY() => this.startY;

      private void SetStartY(double value) => this.startY = value;

      public NativeTextRun.ExtendMode GetExtendFlags() => this.extendFlags;

      private void SetExtendFlags(NativeTextRun.ExtendMode value) => this.extendFlags = value;

      public NativeTextRun.CapStyle GetGradientType() => this.gradientType;

      private void SetGradientType(NativeTextRun.CapStyle value) => this.gradientType = value;

      public double[] GetCoefficients() => this.coefficients;

      private void SetCoefficients(double[] value) => this.coefficients = value;

      public double GetDomainStart() => this.domainStart;

      private void SetDomainStart(double value) => this.domainStart = value;

      public double GetDomainEnd() => this.domainEnd;

      private void SetDomainEnd(double value) => this.domainEnd = value;

      public double GetTintLimit() => this.tintLimit;

      private void SetTintLimit(double value) => this.tintLimit = value;
}
