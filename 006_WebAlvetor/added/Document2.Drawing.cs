using System;

internal partial class Document2
{
    /// <summary>
    /// Adds a page just after the current page (native position -1) and returns its id.
    /// </summary>
    public virtual int AddPage()
    {
        int id = nativeDocument.AddPage(-1);
        GC.KeepAlive(this);
        return id;
    }

    /// <summary>
    /// Adds a page at the given position (0 = end, -1 = just after the current page) and returns its id.
    /// </summary>
    public virtual int AddPage(int position)
    {
        int id = nativeDocument.AddPage(position);
        GC.KeepAlive(this);
        return id;
    }

    public virtual int AddText(string text)
    {
        int id = nativeDocument.AddText(text);
        GC.KeepAlive(this);
        return id;
    }

    public virtual int FrameRect()
    {
        return FrameRect(0, 0, false);
    }

    public virtual int FrameRect(double radiusX, double radiusY, bool filled)
    {
        int id = nativeDocument.FrameRect(radiusX, radiusY, filled);
        GC.KeepAlive(this);
        return id;
    }

    public virtual int FillRect()
    {
        return FillRect(0, 0);
    }

    public virtual int FillRect(double radiusX, double radiusY)
    {
        int id = nativeDocument.FillRect(radiusX, radiusY);
        GC.KeepAlive(this);
        return id;
    }

    public virtual int AddOval(bool filled)
    {
        int id = nativeDocument.AddOval(filled);
        GC.KeepAlive(this);
        return id;
    }

    /// <summary>
    /// The points come as text (x1 y1 x2 y2 ...), parsed as ImageGlueHelpers.ParseAndStoreDoubles does.
    /// </summary>
    public virtual int AddPolygon(string points, bool filled)
    {
        int id = ImageGlueHelpers.ParseAndStoreDoubles(nativeDocument, points, filled);
        GC.KeepAlive(this);
        return id;
    }

    public virtual void Delete(int id)
    {
        nativeDocument.Release(id);
        GC.KeepAlive(this);
    }

    public AffineTransform Transform { get { return DefaultTransformation; } }

    public AffineTransform Matrix { get { return DefaultTransformation; } }
}
