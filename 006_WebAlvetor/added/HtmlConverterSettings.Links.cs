// HtmlConverterSettings' leftovers (lead decision 4).
// CountItems(pages, others, combine) ("Convert external links to internal links."; called by CountItems(pages) as
// CountItems(a, a, false), by the public ConvertToInternalLinks and by the engine interfaces; its body was lost):
// ImageGlueHelpers.JoinIntSequences, the one member of exactly that parameter list and result, called by nobody, whose
// own rule (the second sequence is left out when it is the same object as the first) is the one CountItems(a) relies
// on; over the document's native handle, the one the options bag is built over (HtmlConverterSettings(Document2)).
// The engine views' HideBackgrounds (IChromeOptions) / HideBackgroundGraphics (IBrowserOptions) ("Whether to hide
// background graphics on a page."): no setting carries that text; **judgement**: HideBackgroundColor ("Whether to hide
// the background color of a page."), the one background-hiding setting no other engine view exposes (the MSHTML/Gecko
// views expose DisableDefaultBackground instead), and the options bag has no other unused flag to hold it;
// alternative: DisableDefaultBackground2.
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
