/*
 * Base for disposable canvases that keep their image in a DocumentStore. ResetSize creates or
 * clears the store and sizes it, LoadFromStream decodes an image and sizes the store to match it,
 * and SaveToStream writes it out.
 */
using System;
using System.IO;
internal abstract class CanvasBase : IDisposable
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public DocumentStore Page;
    public abstract void Dispose();
    protected CanvasBase() { }
    public static int ExtractFlagByte(qh codec)
    {
        // The cast happens first, then the shift, then the mask, which keeps bits 8 to 15, so
        // 0x1234 gives 0x12, which is 18.
        return (int)codec >> 8 & 255;
    }
    public int GetOffsetX()
    {
        if (Page == null) return 0;
        // With no Page this returns 0; otherwise it uses Math.Round, which rounds halves to even,
        // so 2.5 becomes 2.
        return (int)Math.Round(Page.anjo.anfb);
    }
    public int GetOffsetY()
    {
        if (Page == null) return 0;
        return (int)Math.Round(Page.anjo.anfc);
    }
    protected void ResetSize(int width, int height)
    {
        if (Page == null)
        {
            Page = new DocumentStore();
        }
        else
        {
            Page.__n2f6af1fef1091906ad909349();
        }
        Page.anjn.__na58929889c38da2259fe58b2(0d, 0d, width, height);
        Page.anjo.__na58929889c38da2259fe58b2(0d, 0d, width, height);
        Page.anjf = Page.__nd63666656c814ed7ab9044df();
    }
    protected void LoadFromStream(Stream stream)
    {
        RenderContext context = new RenderContext { amux = true };
        ImageHandle g;
        using (g = ImageHandle.yqb(stream, context))
        {
            // The store is resized before the image is handed over, so its rectangles match the
            // decoded width and height.
            ResetSize(g.amzl, g.amzm);
            Page.__n609bd486998c56d7624fb184(g);
        }
    }
    public void SaveToStream(Stream stream, int? filterZ)
    {
        int n6;
        n6 = Page.ankh.anmj;
        try
        {
            if (filterZ != null)
            {
                Page.ankh.anmj = filterZ.Value;
            }
            // Page must already exist, from ResetSize or LoadFromStream. The finally restores anmj
            // even if writing throws, and a null filterZ leaves anmj unchanged.
            Page.ankh.__nfd30eac5e1531c6e4f721da1(StringTable.akyj(-1243750007), stream);
        }
        finally
        {
            Page.ankh.anmj = n6;
        }
    }
}
