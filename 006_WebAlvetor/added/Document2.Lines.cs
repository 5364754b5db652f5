using System;

partial class Document2
{
    public virtual int AddLine(double x1, double y1, double x2, double y2, LineEndingStyle startEnding, LineEndingStyle endEnding, double startScale, double endScale)
    {
        int id = nativeDocument.AddLine(x1, y1, x2, y2);
        GC.KeepAlive(this);
        double width = LineWidth;
        Tuple<string, double> start = BuildLineEnding(Math.Atan2(y1 - y2, x1 - x2) * 180.0 / Math.PI, new PointD2(x1, y1), startScale, width, startEnding);
        Tuple<string, double> end = BuildLineEnding(Math.Atan2(y2 - y1, x2 - x1) * 180.0 / Math.PI, new PointD2(x2, y2), endScale, width, endEnding);
        if (start == null && end == null)
        {
            return id;
        }
        string key = ManifestStrings.ResolveString(-42186374);
        string content = GetInfo(id, key);
        if (start != null) content += start.Item1;
        if (end != null) content += end.Item1;
        SetInfo(id, key, content);
        return id;
    }

    public virtual int AddContentLayer()
    {
        int id = FrameRect();
        SetInfo(id, ManifestStrings.ResolveString(-42186374), string.Empty);
        return id;
    }
}
