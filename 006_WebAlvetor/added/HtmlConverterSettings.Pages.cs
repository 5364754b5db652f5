// The per-page readers of tagged items: from the live renderer when it has data for the page, else from the options bag.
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
