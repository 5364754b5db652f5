// The getter beside SetFlagTwo (Options.SetIsWatched): FileAccessSettings.IsEnabled reads it as
// GetFlagTwo() and negates it, as its setter negates the value it hands SetFlagTwo.

internal partial class HtmlConverterSettings {
  internal virtual bool GetFlagTwo() {
    return this.Options.IsWatched();
  }
}
