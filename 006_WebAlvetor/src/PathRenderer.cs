/// <summary>
/// Collects path callbacks into a GeometryPath and replays them as drawing operators on a
/// DrawingRecorder. Move, line, curve and rectangle callbacks only append to the path. OnBegin
/// renders what has been gathered to Target and then clears it, so each begin flushes the previous
/// path.
/// </summary>
internal class PathRenderer : PathForwarder
{
    public GeometryPath path = new GeometryPath();

    public PathRenderer(DrawingRecorder recorder) : base(recorder)
    {
    }

    public override void OnMoveTo(double x, double y)
    {
        path.AddMoveTo(new Point2D(x, y));
    }

    public override void OnLineTo(double x, double y)
    {
        path.AddLine(new Point2D(x, y));
    }

    public override void OnCubicTo(double x1, double y1, double x2, double y2, double x3, double y3)
    {
        path.AddCubic(new Point2D(x1, y1), new Point2D(x2, y2), new Point2D(x3, y3));
    }

    public override void OnQuadTo(double x1, double y1, double x2, double y2)
    {
        // A quadratic call is stored as a cubic whose first control point is the path's current
        // last point and whose other two points are the given ones.
        path.AddCubic(path.LastPoint(), new Point2D(x1, y1), new Point2D(x2, y2));
    }

    public override void OnArcTo(double x1, double y1, double x2, double y2)
    {
        // The four arguments are passed in order to a RectangleD, which is appended to the path as
        // a rectangle.
        GeometryPath geometryPath = path;
        RectangleD rectangle = new RectangleD(x1, y1, x2, y2);
        geometryPath.AddRectangle(in rectangle);
    }

    public override void OnClose()
    {
        path.MarkLastSegmentEnd();
    }

    public override void OnBegin()
    {
        // Without a Target nothing is rendered and the path keeps growing. Clearing after
        // rendering keeps one path's segments out of the next.
        if (Target != null)
        {
            Render(Target);
            path.Clear();
        }
    }

    public void Render(DrawingRecorder recorder)
    {
        // A degenerate path writes nothing, not even its move-to.
        if (path.IsDegenerate())
        {
            return;
        }
        CodeStreamCursor cursor = new CodeStreamCursor(path);
        // The do-while handles the cursor's first segment before MoveNext is called. Verbs other
        // than the three handled write nothing.
        do
        {
            switch (cursor.GetOperatorType())
            {
                case GeometryPath.PathVerb.MoveTo:
                    {
                        Point2D point7 = cursor.GetEndValue();
                        recorder.WriteMoveTo(point7.X, point7.Y);
                        break;
                    }
                case GeometryPath.PathVerb.LineTo:
                    {
                        Point2D point5 = cursor.GetEndValue();
                        recorder.WriteLineTo(point5.X, point5.Y);
                        // EmitFifthOperator follows a line or curve only when the cursor reports a
                        // continuation; a move-to never triggers it.
                        if (cursor.HasContinuation())
                        {
                            recorder.EmitFifthOperator();
                        }
                        break;
                    }
                case GeometryPath.PathVerb.CubicBezierTo:
                    {
                        Point2D point = cursor.GetCurrent();
                        Point2D point2 = cursor.GetNext();
                        Point2D point3 = cursor.GetEndValue();
                        recorder.WriteCurveTo(point.X, point.Y, point2.X, point2.Y, point3.X, point3.Y);
                        if (cursor.HasContinuation())
                        {
                            recorder.EmitFifthOperator();
                        }
                        break;
                    }
            }
        }
        while (cursor.MoveNext());
    }

    public void AppendPathTo(GeometryPath target)
    {
        target.Append(path);
    }
}
