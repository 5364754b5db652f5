internal static partial class PdfImageSupport {
  internal sealed partial class ValueWrapper<T0, T1> {
    internal static partial class ContentTransformer<T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14> {
      public static T1 Load(RuleSet a, AffineMatrix3 b, PdfImageSupport.PointTransformBase.PointTransform e) {
        RuleSet.PointType[] entries = a.GetEntries();
        PointD[] points = new PointD[a.GetRules().Length];
        RuleSet.PointType[] kinds = new RuleSet.PointType[points.Length];
        bool[] closes = new bool[points.Length];
        for (int i = 0; i < points.Length; i++) {
          points[i] = new PointD(a.GetRules()[i].GetX(), a.GetRules()[i].GetY());
          kinds[i] = entries[i] & RuleSet.PointType.TypeMask;
          closes[i] = (entries[i] & RuleSet.PointType.ClosePath) != 0;
        }
        return Build(points, kinds, closes, a.IsEnabled, b, e);
      }

      public static T1 Load(PendingFontData a, AffineMatrix3 b, PdfImageSupport.PointTransformBase.PointTransform e) {
        byte[] data = a.GetData();
        PointD[] points = new PointD[a.GetGlyphs().Length];
        RuleSet.PointType[] kinds = new RuleSet.PointType[points.Length];
        bool[] closes = new bool[points.Length];
        for (int i = 0; i < points.Length; i++) {
          points[i] = new PointD(a.GetGlyphs()[i].GetX(), a.GetGlyphs()[i].GetY());
          kinds[i] = (RuleSet.PointType)(data[i] & 127);
          closes[i] = (data[i] & 128) != 0;
        }
        return Build(points, kinds, closes, a.IsCompressed(), b, e);
      }

      private static T1 Build(PointD[] points, RuleSet.PointType[] kinds, bool[] closes, bool evenOdd, AffineMatrix3 b, PdfImageSupport.PointTransformBase.PointTransform e) {
        T2 t2 = new T2();
        T1 geometry = t2.CreateEmpty();
        t2.SetStyle(geometry, evenOdd ? ColorBuffer.Primary : (ColorBuffer)1);
        T12 figures = t2.GetFirstList(geometry);
        T3 figure = default(T3);
        T13 segments = default(T13);
        for (int i = 0; i < points.Length; i++) {
          if (kinds[i] == RuleSet.PointType.MoveTo) {
            figure = t2.CreateItem();
            t2.SetPoint(figure, e(points[i], b));
            figures.Add(figure);
            segments = t2.GetRow(figures, figure);
          } else if (kinds[i] == RuleSet.PointType.LineTo) {
            segments.Add(t2.AsSegment(t2.CreateLine(e(points[i], b), true)));
          } else if (kinds[i] == RuleSet.PointType.CurveTo) {
            segments.Add(t2.AsSegment(t2.CreateCubic(e(points[i], b), e(points[i + 1], b), e(points[i + 2], b), true)));
            i += 2;
          }
          if (closes[i]) {
            t2.SetFlagged(figure, true);
          }
        }
        return geometry;
      }
    }
  }
}
