// The getter beside SetFlagTwo (Options.SetIsWatched): FileAccessSettings.IsEnabled reads it as
// __naaee437e017ec15ec7862eea() and negates it, as its setter negates the value it hands SetFlagTwo.

internal partial class HtmlConverterSettings {
  internal virtual bool __naaee437e017ec15ec7862eea() {
    return this.Options.IsWatched();
  }
}
