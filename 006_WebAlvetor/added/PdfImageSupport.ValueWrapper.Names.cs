internal static partial class PdfImageSupport {
  internal sealed partial class ValueWrapper<T0, T1> {
    public T1 GetCurrent() {
      return GetValue();
    }

    public T1 GetContent() {
      return GetValue();
    }
  }
}
