// Restored for the build: ValueHolder takes the value held by a frame's payload as `GetCurrent()`, ModelExporter as
// `GetContent()` (handed to the codec's GetBounds, which takes the codec's value type): ValueWrapper's one T1() member,
// GetValue().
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
