using System;

partial class PageRef
{
    /// <summary>
    /// Each read fills a new rect; a page without that box gives null.
    /// </summary>
    internal XRect2 MediaBox { get { return ReadBox(0); } }
    internal XRect2 CropBox { get { return ReadBox(1); } }
    internal XRect2 TrimBox { get { return ReadBox(2); } }
    internal XRect2 ArtBox { get { return ReadBox(3); } }
    internal XRect2 BleedBox { get { return ReadBox(4); } }

    private XRect2 ReadBox(int which)
    {
        XRect2 box = new XRect2();
        nint rect = box.nativeRect.GetHandle();
        bool got;
        switch (which)
        {
        case 0: got = Handle.GetMediaBox(rect); break;
        case 1: got = Handle.GetCropBox(rect); break;
        case 2: got = Handle.GetTrimBox(rect); break;
        case 3: got = Handle.GetArtBox(rect); break;
        default: got = Handle.GetBleedBox(rect); break;
        }
        GC.KeepAlive(this);
        GC.KeepAlive(box);
        return got ? box : null;
    }

    internal double GetUserUnit()
    {
        double unit = Handle.GetUserUnit();
        GC.KeepAlive(this);
        return unit;
    }
}
