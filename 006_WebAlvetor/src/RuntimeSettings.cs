/// <summary>
/// Static front over PrecisionRounding.Default; the static constructor warms PrecisionRounding up
/// before any member runs, and each getter returns one of its values, for example GetOffsetY
/// returns LowerBound and IsValid returns IsZero. SetCount assigns nothing itself: it validates the
/// count with default options and throws any exception returned.
/// </summary>
[System.ComponentModel.Category("Component")]
internal static class RuntimeSettings {
  static RuntimeSettings() {
    PrecisionRounding.Warmup();
	}
  public static int GetCount() {
    return PrecisionRounding.Default.Digits;
  }
  public static void SetCount(int i) {
    System.Exception e = PrecisionRounding.Default.Validate(i, default(PrecisionRounding.PrecisionOptions));
    if (e != null) throw e;
  }
  public static double GetScale() {
    return PrecisionRounding.Default.Epsilon;
  }
  internal static double GetOffsetX() {
    return PrecisionRounding.Default.OffsetX;
  }
  internal static double GetOffsetY() {
    return PrecisionRounding.Default.LowerBound;
  }
  internal static double GetTolerance() {
    return PrecisionRounding.Default.UpperBound;
  }
  internal static string GetLabel() {
    return PrecisionRounding.Default.FormatString;
  }
  internal static bool IsValid(double d) {
    return PrecisionRounding.Default.IsZero(d);
  }
}
