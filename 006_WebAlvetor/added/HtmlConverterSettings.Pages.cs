// The per-page readers of tagged items whose bodies are missing (GetTaggedLocationStrings/GetTaggedItemCount/
// GetTaggedItemName and the engine interfaces call them), written as GetPageItems/GetPageLinks read theirs:
// from the live renderer when it has data for the page (Doc.Misc's own `webRenderer != null &&
// webRenderer.HasEntry(page)` guard), else from the options bag. Each source keeps exactly one unused reader
// per result type besides those two: the renderer GetLinkNames (string[]; its other two return the rect
// texts GetPageItems/GetPageLinks parse), GetStatusCode (int), GetStatusText (string); the bag GetValues
// (string[]; GetTags/GetAliases are the other two), GetIndex (int), GetText (string).
using System;

internal partial class HtmlConverterSettings {
  public virtual string[] GetPageNames(int a) {
    string[] b;
    if(this.Host.webRenderer != null && this.Host.webRenderer.HasEntry(a)) {
      b = this.Host.webRenderer.GetLinkNames(a);
    }
    else {
      b = this.Options.GetValues(a);
    }
    GC.KeepAlive(Host);
    return b;
  }

  public virtual int GetPageLength(int a) {
    int b;
    if(this.Host.webRenderer != null && this.Host.webRenderer.HasEntry(a)) {
      b = this.Host.webRenderer.GetStatusCode(a);
    }
    else {
      b = this.Options.GetIndex(a);
    }
    GC.KeepAlive(Host);
    return b;
  }

  public virtual string GetPageTitle(int a) {
    string b;
    if(this.Host.webRenderer != null && this.Host.webRenderer.HasEntry(a)) {
      b = this.Host.webRenderer.GetStatusText(a);
    }
    else {
      b = this.Options.GetText(a);
    }
    GC.KeepAlive(Host);
    return b;
  }
}
