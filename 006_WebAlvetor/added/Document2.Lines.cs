using System;

// Restored for the build: the calls of Document2 that add lines and content layers, written from their callers
// (no copy declares them).
// - AddLine(x1, y1, x2, y2, startEnding, endEnding, startScale, endScale): the 6-argument AddLine hands on to it with
//   scales 1, 1; sv.ex's DrawLink calls it as __na35bc…(x1, y1, x2, y2, ending, ending, 5, 5) to join two boxes. The
//   line is the native NDoc_AddLine object; each ending is BuildLineEnding(angle in degrees (the transform's default
//   unit), end point, scale, line width (BuildLineEnding divides by it), kind), turned along the line away from its
//   other end, and its content is appended to the line's stream (key -42186374, the stream entry PageRenderer2 and the
//   ImageGlue9 Bitmap write content streams under). Not used: BuildLineEnding's second value (0, 1 or 2 per kind;
//   what the line does with it is not shown).
// - __n5e41…() = FrameRect(), __n07a3…() = FillRect(): OcrTextImporter draws the block/paragraph/word boxes with the
//   first and "the confidence mark … over" the word box with the second; sv.ex's DrawBox sets LineWidth 0.3 before the
//   first (an outline). Judgement, alternative: the two swapped.
// - AddContentLayer() (callers: AddLayer (ImageGlue7 XExport), GetSelected (ImageGlue8 Bitmap), GetCurrentContainer
//   (ImageGlue9 Bitmap), AddContentObject (DEPRECATED.bullets)): each caller sets the insertion position, asks for an
//   id and then writes that object's stream (or Matrix): a new empty content object at the insertion position.
//   Written as PageRenderer2.OpenCurrentObject makes one: `streamId = __n5e41…(); SetInfo(streamId, <stream key>, "")`
//   (a native drawing object honours the insertion position; its content is then emptied). Judgement: the code's own
//   pattern; alternative: a managed StreamObject appended through PageRef.qqx (ignores the insertion position).
partial class Document2
{
    public virtual int AddLine(double x1, double y1, double x2, double y2, dnb startEnding, dnb endEnding, double startScale, double endScale)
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

    public int __na35bc2af2e720fa4b7dceaf9(double x1, double y1, double x2, double y2, dnb startEnding, dnb endEnding, double startScale, double endScale)
    {
        return AddLine(x1, y1, x2, y2, startEnding, endEnding, startScale, endScale);
    }

    public int __n5e41c6d086df4d5383df324c() { return FrameRect(); }

    public int __n07a37832f3247125c44148dd() { return FillRect(); }

    public virtual int AddContentLayer()
    {
        int id = FrameRect();
        SetInfo(id, ManifestStrings.ResolveString(-42186374), string.Empty);
        return id;
    }

    public int AddLayer() { return AddContentLayer(); }

    public int GetSelected() { return AddContentLayer(); }

    public int GetCurrentContainer() { return AddContentLayer(); }

    public int AddContentObject() { return AddContentLayer(); }
}
