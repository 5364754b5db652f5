using System;
using System.Collections.Generic;

internal partial class HtmlConverterSettings
{
    public virtual int CountItems(IEnumerable<int> a, IEnumerable<int> b, bool e) {
        int count = ImageGlueHelpers.JoinIntSequences(this.Host.nativeDocument, a, b, e);
        GC.KeepAlive(Host);
        return count;
    }

    private sealed partial class EngineOptionsView
    {
        bool IChromeOptions.HideBackgrounds { get { return HideBackgroundColor; } set { HideBackgroundColor = value; } }
        bool IBrowserOptions.HideBackgroundGraphics { get { return HideBackgroundColor; } set { HideBackgroundColor = value; } }
    }
}
