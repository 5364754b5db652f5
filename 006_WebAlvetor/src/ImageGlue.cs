using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;

/// <summary>
/// Text laid out along a path
/// </summary>
internal sealed partial class TextOnPathLayout
{
    private NativeHandle5 dataSource;    // source of the glyph metrics
    private int rowIndex;                // row in the data source
    private double scale;                // font scale
    private string text;                 // characters to place
    private System.Collections.Generic.List<Point2D> points;   // path points
    private double relativePosition;     // position on the path (0=start, 1=end)
    private double spacing;              // spacing factor
    private double charSpacing;          // extra space between characters
    private System.Collections.Generic.List<TextOnPathLayout.Glyph> glyphs;

    /// <summary>
    /// Construct
    /// </summary>
    /// <param name="source">metrics source</param>
    /// <param name="row">row index</param>
    /// <param name="fontScale">scale</param>
    /// <param name="value">text</param>
    /// <param name="path">path</param>
    internal TextOnPathLayout(NativeHandle5 source, int row, double fontScale, string value, System.Collections.Generic.List<Point2D> path)
    {
        SetDataSource(source);
        SetRowIndex(row);
        SetScale(fontScale);
        SetText(value);
        SetPoints(path);
        // char spacing is set twice; the second call has no added effect.
        SetCharSpacing(0d);
        SetRelativePosition(0d);
        SetSpacing(0d);
        SetCharSpacing(0d);
        SetGlyphs(new System.Collections.Generic.List<TextOnPathLayout.Glyph>());
    }

    /// <summary>
    /// Get metrics source
    /// </summary>
    /// <returns>source</returns>
    public NativeHandle5 GetDataSource()
    {
        return dataSource;
    }

    /// <summary>
    /// Set metrics source
    /// </summary>
    /// <param name="value">source</param>
    public void SetDataSource(NativeHandle5 value)
    {
        dataSource = value;
    }

    /// <summary>
    /// Get row index
    /// </summary>
    /// <returns>index</returns>
    public int GetRowIndex()
    {
        return rowIndex;
    }

    /// <summary>
    /// Set row index
    /// </summary>
    /// <param name="value">index</param>
    public void SetRowIndex(int value)
    {
        rowIndex = value;
    }

    /// <summary>
    /// Get scale
    /// </summary>
    /// <returns>scale</returns>
    public double GetScale()
    {
        return scale;
    }

    /// <summary>
    /// Set scale
    /// </summary>
    /// <param name="value">scale</param>
    public void SetScale(double value)
    {
        scale = value;
    }

    /// <summary>
    /// Get text
    /// </summary>
    /// <returns>text</returns>
    public string GetText()
    {
        return text;
    }

    /// <summary>
    /// Set text
    /// </summary>
    /// <param name="value">text</param>
    public void SetText(string value)
    {
        text = value;
    }

    /// <summary>
    /// Get path
    /// </summary>
    /// <returns>path</returns>
    public System.Collections.Generic.List<Point2D> GetPoints()
    {
        return points;
    }

    /// <summary>
    /// Set path
    /// </summary>
    /// <param name="value">path</param>
    public void SetPoints(System.Collections.Generic.List<Point2D> value)
    {
        points = value;
    }

    /// <summary>
    /// Get position on the path (0=start, 1=end)
    /// </summary>
    /// <returns>pos</returns>
    public double GetRelativePosition()
    {
        return relativePosition;
    }

    /// <summary>
    /// Set position on the path (0=start, 1=end)
    /// </summary>
    /// <param name="value">val</param>
    public void SetRelativePosition(double value)
    {
        relativePosition = value;
    }

    /// <summary>
    /// Get spacing factor
    /// </summary>
    /// <returns>factor</returns>
    public double GetSpacing()
    {
        return spacing;
    }

    /// <summary>
    /// Set spacing factor
    /// </summary>
    /// <param name="value">val</param>
    public void SetSpacing(double value)
    {
        spacing = value;
    }

    /// <summary>
    /// Get character spacing
    /// </summary>
    /// <returns>spacing</returns>
    public double GetCharSpacing()
    {
        return charSpacing;
    }

    /// <summary>
    /// Set character spacing
    /// </summary>
    /// <param name="value">val</param>
    public void SetCharSpacing(double value)
    {
        charSpacing = value;
    }

    /// <summary>
    /// Get placed glyphs
    /// </summary>
    /// <returns>glyphs</returns>
    public System.Collections.Generic.List<TextOnPathLayout.Glyph> GetGlyphs()
    {
        return glyphs;
    }

    /// <summary>
    /// Set placed glyphs
    /// </summary>
    /// <param name="value">glyphs</param>
    private void SetGlyphs(System.Collections.Generic.List<TextOnPathLayout.Glyph> value)
    {
        glyphs = value;
    }

    /// <summary>
    /// Get ascent
    /// </summary>
    /// <returns>ascent</returns>
    public double GetAscent()
    {
        // Font metrics come from the source in units per 1000 em and are scaled by the font scale.
        // Example: ascent 800 at scale 12 gives 9.6.
        return double.Parse(GetDataSource().GetStringAttribute(GetRowIndex(), ManifestStrings.ResolveString(-42065447), null), NumberFormatInfo.InvariantInfo) * GetScale() / 1000d;
    }

    /// <summary>
    /// Get descent
    /// </summary>
    /// <returns>descent</returns>
    public double GetDescent()
    {
        // The descent is stored as negative, so it is negated here to give a positive depth and a
        // positive text height.
        return -double.Parse(GetDataSource().GetStringAttribute(GetRowIndex(), ManifestStrings.ResolveString(-42024757), null), NumberFormatInfo.InvariantInfo) * GetScale() / 1000d;
    }

    /// <summary>
    /// Get advance
    /// </summary>
    /// <returns>advance</returns>
    public double GetAdvance()
    {
        return double.Parse(GetDataSource().GetStringAttribute(GetRowIndex(), ManifestStrings.ResolveString(-42072274), null), NumberFormatInfo.InvariantInfo) * GetScale() / 1000d;
    }

    /// <summary>
    /// Get text height
    /// </summary>
    /// <returns>height</returns>
    public double GetTextHeight()
    {
        return GetAscent() + GetDescent();
    }

    /// <summary>
    /// Get width for each character
    /// </summary>
    /// <returns>width values</returns>
    public double[] GetWidthValues()
    {
        int i;
        // The returned width list may be split on commas, colons, equals signs or spaces. Empty
        // entries and tokens that do not parse leave 0 in their slot.
        string[] parts = GetDataSource().GetStringAttribute(GetRowIndex(), string.Format(NumberFormatInfo.InvariantInfo, ManifestStrings.ResolveString(-42188466), GetText()), null).Split(new char[] { ',', ':', '=', ' ' });
        double[] result = new double[(parts != null ? parts.Length : 0)];
        double value = 0d;
        double m = GetScale() / 1000d;
        for (i = 0; i < result.Length; i++)
        {
            if (double.TryParse(parts[i], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value))
            {
                result[i] = value * m;
            }
        }
        return result;
    }

    /// <summary>
    /// Get remaining space
    /// </summary>
    /// <returns>distance</returns>
    public double GetRemainingSpace()
    {
        return GetScale() - GetTextHeight() * GetSpacing();
    }

    /// <summary>
    /// Get space between characters
    /// </summary>
    /// <returns>distance</returns>
    internal double GetSpacingWidth()
    {
        return GetCharSpacing() * GetScale() / 1000d;
    }

    /// <summary>
    /// Get advance of the whole text
    /// </summary>
    /// <returns>distance</returns>
    public double GetTotalAdvance()
    {
        double result = 0d;
        foreach (double value in GetWidthValues())
        {
            // Each width gets the raw char spacing added, not the 1/1000-scaled value that
            // GetSpacingWidth uses.
            result += value + GetCharSpacing();
        }
        return result;
    }

    /// <summary>
    /// Place all characters
    /// </summary>
    internal void Arrange()
    {
        // Old glyphs are cleared first so that repeated Arrange calls do not accumulate glyphs.
        GetGlyphs().Clear();
        // ..if at the start..
        if (GetRelativePosition() < 0.01)
        {
            Arrange(PathDirection.Forward, 0, 0, true);
            return;
        }
        // ..if at the end..
        if (GetRelativePosition() > 0.99)
        {
            Arrange(PathDirection.Backward, GetPoints().Count - 1, GetText().Length - 1, true);
            return;
        }
        // ..measure first, then place
        double value = (GetPathLength() - GetTotalAdvance()) * GetRelativePosition();
        // This inserts a new point into the shared points list. The second InsertPointAt inserts
        // another point, so after both calls the list holds extra points that stay for later
        // calls.
        int pointIndex = InsertPointAt(value);
        int endIndex = Arrange(PathDirection.Forward, pointIndex, 0, false);
        value = (GetPathLength() - GetDistance(pointIndex, endIndex)) * GetRelativePosition();
        pointIndex = InsertPointAt(value);
        // The first pass only measures. Its end point gives the real drawn length, which differs
        // from GetTotalAdvance because the chords between path points are shorter than the arcs.
        // The glyphs are placed only in the second pass, after the start point is moved using that
        // measured length.
        Arrange(PathDirection.Forward, pointIndex, 0, true);
    }

    /// <summary>
    /// Process characters
    /// </summary>
    /// <param name="direction">direction</param>
    /// <param name="pointIndex">initial point index</param>
    /// <param name="charIndex">initial char index</param>
    /// <param name="addGlyphs">new glyph each char</param>
    /// <returns>last point index</returns>
    private int Arrange(PathDirection direction, int pointIndex, int charIndex, bool addGlyphs)
    {
        // ..check if nothing left..
        if (charIndex < 0 || charIndex >= GetText().Length)
        {
            // An empty text, or a start character outside the text, places nothing and returns the
            // point index unchanged.
            return pointIndex;
        }
        // ..limit point index..
        if (pointIndex < 0)
        {
            pointIndex = 0;
        }
        if (pointIndex >= GetPoints().Count)
        {
            pointIndex = GetPoints().Count - 1;
        }
        Point2D current = GetPoints()[pointIndex];
        // next is overwritten by the out parameter of MoveAlongPath before it is read. The value
        // set here only satisfies definite assignment.
        Point2D next = GetPoints()[pointIndex];
        // ..process all characters
        while (true)
        {
            // ..move by the character width..
            pointIndex = MoveAlongPath(direction, GetWidthValues()[charIndex] + 1d, current, pointIndex, out next);
            // Running off either end of the path stops placement, so any remaining characters get
            // no glyph.
            if ((direction == PathDirection.Forward ? pointIndex >= GetPoints().Count : pointIndex < 0)) break;
            // ..create new glyph?
            if (addGlyphs)
            {
                AddGlyph(direction, current, next, charIndex);
            }
            // ..next or previous character (check if still left)..
            if ((direction == PathDirection.Forward ? ++charIndex >= GetText().Length : --charIndex < 0)) break;
            // ..move by the spacing..
            if (GetSpacingWidth() != 0d)
            {
                pointIndex = MoveAlongPath(direction, GetSpacingWidth(), next, pointIndex, out current);
                if ((direction == PathDirection.Forward ? pointIndex >= GetPoints().Count : pointIndex < 0)) break;
            }
            // ..modify only position of next character
            else
            {
                current.X = next.X;
                current.Y = next.Y;
            }
        }
        return pointIndex;  // return active point index
    }

    /// <summary>
    /// Insert a point at a distance from the start
    /// </summary>
    /// <param name="value">distance</param>
    /// <returns>point index</returns>
    private int InsertPointAt(double value)
    {
        int i;
        double result = 0d;
        for (i = 1; i < GetPoints().Count; i++)
        {
            double distance = GetPoints()[i - 1].DistanceTo(GetPoints()[i]);
            result += distance;
            if (result >= value)
            {
                // When the target distance falls exactly on an existing point, no point is
                // inserted and the index of that point is returned.
                if (i > 0 && result != value)
                {
                    Point2D p = GetPoints()[i];
                    p.Subtract(GetPoints()[i - 1]);
                    // offset is the fraction of the segment up to the target. Example: a segment
                    // of length 10 that ends 3 past the target gives 1-3/10 = 0.7.
                    double offset = 1d - (result - value) / distance;
                    p.Scale(offset, offset);
                    p.Add(GetPoints()[i - 1]);
                    GetPoints().Insert(i, p);
                }
                return i;
            }
        }
        // A distance beyond the total path length returns the first point, not the last.
        return 0;   // no point
    }

    /// <summary>
    /// Get distance between points
    /// </summary>
    /// <param name="start">start</param>
    /// <param name="end">end</param>
    /// <returns>distance</returns>
    private double GetDistance(int start, int end)
    {
        double result = 0d;
        if (GetPoints() != null)
        {
            // end is clamped to the last index, since the loop reads index end. An end equal to
            // Count, returned when the path ran out, measures up to the last point.
            end = Math.Min(end, GetPoints().Count - 1);
            for (int i = start + 1; i <= end; i++)
            {
                result += GetPoints()[i - 1].DistanceTo(GetPoints()[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// Move along the path by a distance
    /// </summary>
    /// <param name="direction">dir</param>
    /// <param name="value">distance</param>
    /// <param name="start">start</param>
    /// <param name="pointIndex">index</param>
    /// <param name="result">result</param>
    /// <returns>point index</returns>
    private int MoveAlongPath(PathDirection direction, double value, Point2D start, int pointIndex, out Point2D result)
    {
        result = start;
        double distance = 0d;
        while (true)
        {
            // The distance is measured as a straight line from start to each later point, not
            // along the segments. So a point is found once some path point lies at least value
            // away in a straight line.
            distance = start.DistanceTo(GetPoints()[pointIndex]);
            if (distance >= value)
            {
                break;  // position found..
            }
            // When the path is exhausted, the returned index is Count or -1 and result keeps the
            // start point. Callers treat those indexes as past the end.
            if (direction == PathDirection.Forward ? ++pointIndex >= GetPoints().Count : --pointIndex < 0)
            {
                return pointIndex;
            }
        }
        // ..calculate exact position..
        Point2D end = GetPoints()[pointIndex];
        // The step is interpolated along the chord from start to the found point. Example:
        // distance 10 and value 4 give proc 0.4, which is 40% of the way to that point.
        double proc = distance != 0d ? value / distance : 0d;
        result.X = start.X + (end.X - start.X) * proc;
        result.Y = start.Y + (end.Y - start.Y) * proc;
        return pointIndex;
    }

    /// <summary>
    /// Create glyph
    /// </summary>
    /// <param name="direction">dir</param>
    /// <param name="current">cur</param>
    /// <param name="nxt">next</param>
    /// <param name="charIndex">char</param>
    private void AddGlyph(PathDirection direction, Point2D current, Point2D nxt, int charIndex)
    {
        // ..make angle between positions in rad..
        double angle = 0d;
        double h = nxt.X - current.X;
        double v = nxt.Y - current.Y;
        Point2D position = default(Point2D);
        // Near-vertical steps (|h| < 0.01) avoid dividing by a tiny h in Atan. They take a fixed
        // 90° or 270°, swapped for backward direction.
        if (h < 0.01 && h > -0.01)
        {
            if (direction == PathDirection.Forward)
            {
                angle = v > 0d ? (3 / 2.0) * Math.PI : Math.PI / 2.0;
            }
            else
            {
                angle = v > 0d ? Math.PI / 2.0 : (3 / 2.0) * Math.PI;
            }
        }
        else
        {
            // v is negated because the page y axis runs opposite to the angle's sense. Atan only
            // covers -90°..90°, so the next step adds π for leftward travel.
            angle = Math.Atan(-v / h);
            // This adds a half turn when travel runs against increasing x, so the glyph faces
            // along the direction of travel.
            if ((direction == PathDirection.Forward && h < 0d) || (direction == PathDirection.Backward && h > 0d))
            {
                angle += Math.PI;
            }
        }
        // ..resulting position..
        if (direction == PathDirection.Forward)
        {
            position.X = current.X;
            position.Y = current.Y;
        }
        else
        {
            position.X = nxt.X;
            position.Y = nxt.Y;
        }
        // ..remember glyph..
        GetGlyphs().Add(new TextOnPathLayout.Glyph(GetText()[charIndex], position, angle));
    }

    /// <summary>
    /// Get length of the whole path
    /// </summary>
    /// <returns>distance</returns>
    private double GetPathLength()
    {
        if (GetPoints() != null)
        {
            double result = 0d;
            for (int i = 1; i < GetPoints().Count; i++)
            {
                result += GetPoints()[i - 1].DistanceTo(GetPoints()[i]);
            }
            return result;
        }
        return 0d;
    }

    /// <summary>
    /// Placed character
    /// </summary>
    internal struct Glyph
    {
        public readonly char Character;
        public readonly Point2D Location;
        public readonly double Angle;
        public Glyph(char ch, Point2D pos, double angle)
        {
            Character = ch;
            Location = pos;
            Angle = angle;
        }
    }
}

/// <summary>
/// Text-on-path element
/// </summary>
internal sealed class TextPathElement : ShapeElement4
{
    private string pathAttribute;
    private double fontSize = -1d;
    private CssLength widthLength = new CssLength(0);
    private CssLength heightLength = new CssLength(0);

    /// <summary>
    /// Construct
    /// </summary>
    /// <param name="owner">element</param>
    public TextPathElement(ElementNode2 owner) : base(owner, new ShapeElement4.ElementState())
    {
        TagName = ManifestStrings.ResolveString(-42219907);
    }

    /// <summary>
    /// Read attributes
    /// </summary>
    public override void Load()
    {
        // level is reset before reading, so a value left from an earlier load is not reused.
        level = -1;
        string s0 = Reader.GetAttribute(ManifestStrings.ResolveString(-42219956));
        // ..read attributes..
        if (s0 != null)
        {
            // A font size of -1 means no size was given. ApplyLayout then leaves the host text
            // size as it is.
            fontSize = ValueParser.ParseNumber(s0);
        }
        pathAttribute = Reader.GetAttribute(ManifestStrings.ResolveString(-42219951));
        // ..read size..
        ExportSettings2 fmt = GetContext().GetSettings();
        string width = Reader.GetAttribute(ManifestStrings.ResolveString(-42042339));
        if (width != null)
            widthLength = CssLength.Parse(width, fmt);
        string height = Reader.GetAttribute(ManifestStrings.ResolveString(-42042263));
        if (height != null)
            heightLength = CssLength.Parse(height, fmt);
        base.Load();
    }

    /// <summary>
    /// Lay out the element
    /// </summary>
    /// <param name="writer">writer</param>
    /// <param name="context">context</param>
    /// <param name="scopes">scopes</param>
    public sealed override void Write(ContentWriter writer, ContextHolder context, ScopeStack scopes)
    {
        // The host draw rectangle is changed for this element only. It is restored after base
        // layout, so sibling elements keep the outer rectangle.
        string oldRect = writer.GetHost().DrawRectangle.Text;
        // ..set the drawing rectangle..
        XRect2 x0 = new XRect2();
        // Left and bottom both come from the same start margin, measured against width and height
        // respectively.
        x0.Left = marginStart.ToPoints(context.Store.Width);
        x0.Bottom = marginStart.ToPoints(context.Store.Height);
        x0.Width = widthLength.ToPoints(context.Store.Width);
        x0.Height = heightLength.ToPoints(context.Store.Height);
        writer.GetHost().DrawRectangle.Text = x0.Text;
        // ..font size..
        if (fontSize > 0d)
        {
            writer.GetHost().TextStyle.LineSpacing = fontSize;
        }
        // ..do normal processing..
        base.Write(writer, context, scopes);
        // ..restore old rectangle..
        writer.GetHost().DrawRectangle.Text = oldRect;
    }
}

/// <summary>
/// Row and column pair
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct GridPoint : IComparable<GridPoint>, IEquatable<GridPoint>
{
    public int Row;
    public int Column;

    public GridPoint(int row, int column)
    {
        Row = row;
        Column = column;
    }

    /// <summary>
    /// The argument is passed by ref only to avoid copying the struct; it is never modified.
    /// </summary>
    public bool IsSameAs([In] ref GridPoint a)
    {
        return Row == a.Row && Column == a.Column;
    }

    public override int GetHashCode()
    {
        int result = 0;
        HashCodeHelper.CombineHash(ref result, Row.GetHashCode());
        HashCodeHelper.CombineHash(ref result, Column.GetHashCode());
        return result;
    }

    /// <summary>
    /// Ordering is by row first, then by column, so points sort row-major.
    /// </summary>
    public int CompareTo(GridPoint other)
    {
        int num = Row.CompareTo(other.Row);
        if (num == 0)
        {
            num = Column.CompareTo(other.Column);
        }
        return num;
    }

    public bool Equals(GridPoint other)
    {
        return IsSameAs(ref other);
    }
}

/// <summary>
/// Message file
/// </summary>
internal sealed class ResponseFile
{
    private string path;

    // waiting time (in ms) before timeout (if file is locked)
    public int Timeout;

    /// <summary>
    /// Construct
    /// </summary>
    /// <param name="file">file</param>
    public ResponseFile(string file)
    {
        path = file;
        if (!File.Exists(path))
        {
            // This creates an empty file so that later append and read-write opens find it. The
            // writer is disposed at once to release the handle.
            using (File.CreateText(path))
            {
            }
        }
        Timeout = 60000;	// 1min
    }

    /// <summary>
    /// Insert message into the file
    /// </summary>
    /// <param name="response">data</param>
    public void AppendMessage(ProtocolMessage response)
    {
        // lock(this) serialises callers in this process only. Exclusion across processes relies on
        // FileShare.None.
        lock (this)
        {
            // ..try to open..
            int time_to = Timeout;
            // The file is opened with FileShare.None. While another process holds it, the open is
            // retried every 50 ms until Timeout ms are used up, and then TimeoutException is
            // thrown.
            while (true)
            {
                if (time_to < 0)
                {
                    throw new TimeoutException();
                }
                try
                {
                    using (Stream file = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.None))
                    {
                        // ..write..
                        using (StreamWriter writer = new StreamWriter(file))
                        {
                            // ..create entry..
                            string entry = response.Serialize();
                            DebugLog.Write(ManifestStrings.ResolveString(-42172592), new object[] { entry });
                            writer.WriteLine(entry);
                        }
                    }
                    break;
                }
                catch
                {
                    System.Threading.Thread.Sleep(50);
                    time_to -= 50;
                }
            }
        }
    }

    /// <summary>
    /// Identify response and remove it from the file
    /// </summary>
    /// <param name="guid">item</param>
    /// <returns>response</returns>
    public ProtocolMessage TakeResponse(string guid)
    {
        ProtocolMessage response = null;
        lock (this)
        {
            try
            {
                // ..open in exclusive mode..
                using (FileStream file = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                {
                    // ..read all items..
                    System.Collections.Generic.List<ProtocolMessage> items = new System.Collections.Generic.List<ProtocolMessage>();
                    bool removed = false;
                    using (StreamReader reader = new StreamReader(file))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            ProtocolMessage item = new ProtocolMessage(line);
                            if (item.Kind == ProtocolMessage.MessageKind.RESPONSE ||
                                item.Kind == ProtocolMessage.MessageKind.PROGRESS)
                            {
                                // Only the first RESPONSE or PROGRESS line matching the guid is
                                // kept as the result. Later matches are dropped too, because
                                // continue skips adding every matching line.
                                if (item.GetField(ProtocolMessage.MessageField.GUID) == guid)     // ..our response..
                                {
                                    response = item;
                                    removed = true;
                                    continue;   // leave, do not add
                                }
                            }
                            items.Add(item);
                        }
                        // ..replace current file (only if found)..
                        if (removed)
                        {
                            using (StreamWriter sw = new StreamWriter(file))
                            {
                                // The stream is truncated before rewriting the kept lines. Without
                                // this, a shorter rewrite would leave stale bytes at the tail.
                                sw.BaseStream.SetLength(0);
                                for (int i = 0; i < items.Count; i++)
                                {
                                    sw.WriteLine(items[i].Serialize());
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // ..continue..
            }
        }
        return response;
    }
}

/// <summary>
/// Shared node with reference count
/// </summary>
internal sealed class ReferencedNode
{
	// number of current clients
	private int clientCount;

	public readonly IndirectObject StartNode;
	public readonly Atom StartAtom;

	public readonly IndirectObject EndNode;
	public readonly Atom EndAtom;

	/// <summary>
	/// Called when the last client is gone
	/// </summary>
	private ReleasedHandler released;

	private FlaggedBase[] slots;

	private FlagBase[] entries;
	private ReferencedNode.Record[] records;

    /// <summary>
    /// Construct
    /// </summary>
    /// <param name="start">start link</param>
    /// <param name="end">end link</param>
    public ReferencedNode(in AtomLink start, in AtomLink end)
    {
        // The creator counts as the first client. AddRef and Release must stay balanced, and the
        // count is not interlocked.
        clientCount = 1;
        StartNode = start.target;
        StartAtom = start.key;
        EndNode = end.target;
        EndAtom = end.key;
    }

    /// <summary>
    /// Register handler
    /// </summary>
    /// <param name="value"></param>
    public void AddReleased(ReleasedHandler value)
    {
        ReferencedNode.ReleasedHandler delegat = released;
        ReferencedNode.ReleasedHandler delegat2;
        // This is a lock-free add. It retries the compare-exchange until no other thread has
        // swapped the handler in between, so concurrent subscriptions are never lost.
        do
        {
            delegat2 = delegat;
            ReferencedNode.ReleasedHandler value2 = (ReferencedNode.ReleasedHandler)Delegate.Combine(delegat2, value);
            delegat = System.Threading.Interlocked.CompareExchange<ReferencedNode.ReleasedHandler>(ref released, value2, delegat2);
        }
        while (delegat != delegat2);
    }

    /// <summary>
    /// Unregister handler
    /// </summary>
    /// <param name="value"></param>
    public void RemoveReleased(ReleasedHandler value)
    {
        ReferencedNode.ReleasedHandler delegat = released;
        ReferencedNode.ReleasedHandler delegat2;
        do
        {
            delegat2 = delegat;
            ReferencedNode.ReleasedHandler value2 = (ReferencedNode.ReleasedHandler)Delegate.Remove(delegat2, value);
            delegat = System.Threading.Interlocked.CompareExchange<ReferencedNode.ReleasedHandler>(ref released, value2, delegat2);
        }
        while (delegat != delegat2);
    }

    /// <summary>
    /// Key data
    /// </summary>
    /// <returns></returns>
    public AtomLink GetStartPair()
    {
        return new AtomLink(StartNode, StartAtom);
    }

    /// <summary>
    /// Add client
    /// </summary>
    public void AddRef()
    {
        clientCount++;
    }

    /// <summary>
    /// Remove client and notify if last
    /// </summary>
    public void Release()
    {
        int num = clientCount - 1;
        clientCount = num;
        // released fires on every Release that leaves the count at zero or below, so extra Release
        // calls fire it again.
        if (num <= 0 && released != null)
        {
            released();
        }
    }

    /// <summary>
    /// Get slot
    /// </summary>
    /// <param name="index">slot index</param>
    /// <returns>value or null</returns>
    public FlaggedBase GetSlot(int index)
    {
        if (slots != null)
        {
            return slots[index];
        }
        return null;
    }

    /// <summary>
    /// Set slot
    /// </summary>
    /// <param name="value">value</param>
    public void SetSlot(FlaggedBase value)
    {
        if (slots == null)
        {
            slots = new FlaggedBase[16];
        }
        // The slot index comes from the value itself, so it must stay below 16.
        slots[value.Index] = value;
    }

    /// <summary>
    /// Find entry
    /// </summary>
    /// <param name="a">entry</param>
    /// <returns>index, or complement of the free index</returns>
    public int IndexOfEntry(FlagBase a)
    {
        // The result is the entry index, or the bitwise complement of the first free slot. ~b is
        // negative, so -1 (~0) also means an empty table with slot 0 free. A full table returns
        // ~Length.
        if (entries == null)
        {
            return -1;
        }
        for (int b = 0; b < entries.Length; b++)
        {
            if (entries[b] == a)
            {
                return b;
            }
            if (entries[b] == null)
            {
                return ~b;
            }
        }
        return ~entries.Length;
    }

    /// <summary>
    /// Get value
    /// </summary>
    /// <param name="index">entry</param>
    /// <returns>value</returns>
    public double GetRecordValue(int index)
    {
        return records[index].Value;
    }

    /// <summary>
    /// Get kind
    /// </summary>
    /// <param name="index">entry</param>
    /// <returns>kind</returns>
    public int GetRecordKind(int index)
    {
        return records[index].Kind;
    }

    /// <summary>
    /// Get sample
    /// </summary>
    /// <param name="index">entry</param>
    /// <param name="sample">sample</param>
    /// <returns>value</returns>
    public double GetRecordSample(int index, int sample)
    {
        return records[index].Samples[sample];
    }

    /// <summary>
    /// Set value
    /// </summary>
    /// <param name="index">entry</param>
    /// <param name="value">value</param>
    public void SetRecordValue(int index, double value)
    {
        records[index].Value = value;
    }

    /// <summary>
    /// Set sample
    /// </summary>
    /// <param name="index">entry</param>
    /// <param name="sample">sample</param>
    /// <param name="value">value</param>
    public void SetRecordSample(int index, int sample, double value)
    {
        // Writing a sample also records that sample number as the record's kind.
        records[index].Kind = sample;
        records[index].Samples[sample] = value;
    }

    /// <summary>
    /// Set entry with value
    /// </summary>
    /// <param name="index">index</param>
    /// <param name="entry">entry</param>
    /// <param name="value">value</param>
    public void SetEntry(int index, FlagBase entry, double value)
    {
        // entries and records are created together with 16 slots, so each index must be below 16.
        if (entries == null)
        {
            entries = new FlagBase[16];
            records = new ReferencedNode.Record[16];
        }
        entries[index] = entry;
        SetRecordValue(index, value);
    }

    /// <summary>
    /// Set entry with sample
    /// </summary>
    /// <param name="index">index</param>
    /// <param name="entry">entry</param>
    /// <param name="sample">sample</param>
    /// <param name="count">sample count</param>
    /// <param name="value">value</param>
    public void SetEntrySample(int index, FlagBase entry, int sample, int count, double value)
    {
        if (entries == null)
        {
            entries = new FlagBase[16];
            records = new ReferencedNode.Record[16];
        }
        entries[index] = entry;
        // The sample array is sized only on first use. A later larger count for the same index
        // keeps the old array.
        if (records[index].Samples == null)
        {
            records[index].Samples = new double[count];
        }
        SetRecordSample(index, sample, value);
    }

	#region Local delegate and struct

	/// <summary>
	/// Last client is gone
	/// </summary>
	internal delegate void ReleasedHandler();

    /// <summary>
    /// Entry data
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct Record
    {
        public double Value;

        public int Kind;

        public double[] Samples;
    }
	#endregion
}

internal sealed class LayoutState
{
    private bool isInitialized;
    private double left;
    private double top;
    private double right;
    private double bottom;
    private ItemGroup[] shapes;
    private XRect2[] pages;

    /// <summary>
    /// Construct
    /// </summary>
    internal LayoutState()
    {
        SetIsInitialized(false);
    }

    /// <summary>
    /// Construct
    /// </summary>
    /// <param name="x0">left</param>
    /// <param name="y0">top</param>
    /// <param name="value0">right</param>
    /// <param name="value1">bottom</param>
    /// <param name="p0">shapes</param>
    /// <param name="p1">pages</param>
    internal LayoutState(double x0, double y0, double value0, double value1, ItemGroup[] p0, XRect2[] p1)
    {
        SetIsInitialized(true);
        SetLeft(x0);
        SetTop(y0);
        SetRight(value0);
        SetBottom(value1);
        SetShapes(p0);
        SetPages(p1);
    }

    /// <summary>
    /// Initialized or not
    /// </summary>
    public bool GetIsInitialized()
    {
        return isInitialized;
    }

    /// <summary>
    /// Initialized or not
    /// </summary>
    /// <param name="value"></param>
    private void SetIsInitialized(bool value)
    {
        isInitialized = value;
    }

    /// <summary>
    /// Get left
    /// </summary>
    /// <returns>value</returns>
    public double GetLeft()
    {
        return left;
    }

    /// <summary>
    /// Set left
    /// </summary>
    /// <param name="value"></param>
    private void SetLeft(double value)
    {
        left = value;
    }

    /// <summary>
    /// Get top
    /// </summary>
    /// <returns>value</returns>
    public double GetTop()
    {
        return top;
    }

    /// <summary>
    /// Set top
    /// </summary>
    /// <param name="value"></param>
    private void SetTop(double value)
    {
        top = value;
    }

    /// <summary>
    /// Get right
    /// </summary>
    /// <returns>value</returns>
    public double GetRight()
    {
        return right;
    }


    /// <summary>
    /// Set right
    /// </summary>
    /// <param name="value"></param>
    private void SetRight(double value)
    {
        right = value;
    }


    /// <summary>
    /// Get bottom
    /// </summary>
    /// <returns>value</returns>
    public double GetBottom()
    {
        return bottom;
    }

    /// <summary>
    /// Set bottom
    /// </summary>
    /// <param name="value"></param>
    private void SetBottom(double value)
    {
        bottom = value;
    }

    /// <summary>
    /// Get shapes
    /// </summary>
    /// <returns>shapes</returns>
    public ItemGroup[] GetShapes()
    {
        return shapes;
    }

    /// <summary>
    /// Set shapes
    /// </summary>
    /// <param name="value"></param>
    private void SetShapes(ItemGroup[] value)
    {
        shapes = value;
    }

    /// <summary>
    /// Get pages
    /// </summary>
    /// <returns></returns>
    public XRect2[] GetPages()
    {
        return pages;
    }

    /// <summary>
    /// Set pages
    /// </summary>
    /// <param name="value"></param>
    private void SetPages(XRect2[] value)
    {
        pages = value;
    }

    /// <summary>
    /// Extract pages
    /// </summary>
    /// <returns>pages</returns>
    public XRect2[] TakePages()
    {
        XRect2[] result = GetPages();
        // The pages are handed over once; later calls return null.
        SetPages(null);
        return result;
    }
}

internal sealed class ResourceGraphWriter
{
    public bool WriteMainProperties;
    public bool WriteExtraProperties;
    private AtomResolver resolver = new AtomResolver();

    internal System.Collections.Generic.Dictionary<int, ResourceGraphWriter.NodeEntry> Visited = new System.Collections.Generic.Dictionary<int, ResourceGraphWriter.NodeEntry>();

    public ResourceGraphWriter()
    {
    }

    public void Collect(PageRef page)
    {
        Collect(page, page, new System.Collections.Generic.HashSet<int>());
    }

    private void Collect(PageRef page, IndirectObject node, System.Collections.Generic.HashSet<int> hashSet)
    {
        // hashSet stops cycles within one page walk. Visited persists across pages.
        if (node == null || hashSet.Contains(node.ObjectId))
        {
            return;
        }
        hashSet.Add(node.ObjectId);
        NodeEntry value = null;
        PageRef pageNode = node as PageRef;
        FormXObject form = node as FormXObject;
        value = null;
        Visited.TryGetValue(node.ObjectId, out value);
        if (value == null)
        {
            value = new ResourceGraphWriter.NodeEntry(page, node, WriteExtraProperties);
            Visited[node.ObjectId] = value;
        }
        // A node first reached from another page keeps that page as owner. Its resources are
        // gathered only from the owning page.
        if (value.Owner.ObjectId != page.ObjectId)
        {
            return;
        }
        byte[] stream = pageNode != null ? pageNode.GetContentBytes() : null;
        if (form != null)
        {
            // The first Read with a null buffer is used to get the length, and the second fills
            // the array.
            stream = new byte[form.Read(null, 0, int.MaxValue)];
            form.Read(stream, 0, int.MaxValue);
        }
        ArrayAtom p0 = ArrayAtom.FromBytes(stream);
        foreach (System.Tuple<string, int> current in OperatorAtom.GetTokens(p0, new string[] { ManifestStrings.ResolveString(-42046454) }))
        {
            NameAtom name = OperatorAtom.FindOperand(p0, current.Item2) as NameAtom;
            if (name != null)
            {
                // Names are only collected here, with null values. They are resolved to atoms
                // below.
                value.Properties[name.Text] = null;
            }
        }
        if (value.ExtraProperties != null)
        {
            foreach (System.Tuple<string, int> current2 in OperatorAtom.GetTokens(p0, new string[] { ManifestStrings.ResolveString(-42046265) }))
            {
                Atom[] array = OperatorAtom.FindOperands(p0, current2.Item2);
                if (array != null)
                {
                    NameAtom key = (NameAtom)array[0];
                    value.ExtraProperties[key.Text] = null;
                }
            }
        }
        System.Collections.Generic.Dictionary<string, AtomContextPair> dictionary = value.Properties;
        if (dictionary != null)
        {
            System.Collections.Generic.Dictionary<string, AtomContextPair> dictionary2 = new System.Collections.Generic.Dictionary<string, AtomContextPair>();
            foreach (System.Collections.Generic.KeyValuePair<string, AtomContextPair> current3 in dictionary)
            {
                AtomContextPair resolved = resolver.Lookup(node, page, LookupKind.Font, current3.Key);
                if (resolved == null)
                {
                    // An operand name that does not resolve in the node's resources aborts the
                    // whole collection.
                    throw new Exception(ManifestStrings.ResolveString(-42381294) + node.ObjectId + ManifestStrings.ResolveString(-42381213) + current3.Key + ManifestStrings.ResolveString(-42046708));
                }
                dictionary2[current3.Key] = resolved;
            }
            value.Properties = dictionary2;
        }
        System.Collections.Generic.Dictionary<string, AtomContextPair> dictionary3 = value.ExtraProperties;
        if (dictionary3 != null)
        {
            System.Collections.Generic.Dictionary<string, AtomContextPair> dictionary4 = new System.Collections.Generic.Dictionary<string, AtomContextPair>();
            foreach (System.Collections.Generic.KeyValuePair<string, AtomContextPair> current4 in dictionary3)
            {
                AtomContextPair resolved2 = resolver.Lookup(node, page, LookupKind.XFont, current4.Key);
                if (resolved2 == null)
                {
                    throw new Exception(ManifestStrings.ResolveString(-42381294) + node.ObjectId + ManifestStrings.ResolveString(-42381218) + current4.Key + ManifestStrings.ResolveString(-42046708));
                }
                dictionary4[current4.Key] = resolved2;
            }
            value.ExtraProperties = dictionary4;
        }
        foreach (System.Collections.Generic.KeyValuePair<string, AtomContextPair> current5 in value.Properties)
        {
            // Form objects reached through resolved names are walked recursively under the same
            // page.
            if (current5.Value.GetContext() is FormXObject)
            {
                Collect(page, current5.Value.GetContext(), hashSet);
            }
        }
    }

    public void WriteAll()
    {
        // Every node's dictionary is created first, before any resources are written in the second
        // loop.
        foreach (System.Collections.Generic.KeyValuePair<int, ResourceGraphWriter.NodeEntry> current in Visited)
        {
            IndirectObject.GetOrCreateDictionary(current.Value.Node);
        }
        foreach (System.Collections.Generic.KeyValuePair<int, ResourceGraphWriter.NodeEntry> current2 in Visited)
        {
            ResourceGraphWriter.NodeEntry value = current2.Value;
            DictAtom resources = value.Node.ResolveAtom(Atom.GetChild(value.Node.Content, ManifestStrings.ResolveString(-42045604))) as DictAtom;
            if (WriteMainProperties)
            {
                // SetChild replaces any existing sub-dictionary of this name, so earlier entries
                // there are dropped.
                DictAtom main = (DictAtom)Atom.SetChild(resources, ManifestStrings.ResolveString(-42064151), new DictAtom());
                foreach (System.Collections.Generic.KeyValuePair<string, AtomContextPair> current3 in value.Properties)
                {
                    // Atoms are duplicated so that each node's resource dictionary owns its own
                    // copy.
                    main[current3.Key] = current3.Value.GetAtom().Duplicate();
                }
            }
            if (WriteExtraProperties)
            {
                DictAtom extra = (DictAtom)Atom.SetChild(resources, ManifestStrings.ResolveString(-42072043), new DictAtom());
                foreach (System.Collections.Generic.KeyValuePair<string, AtomContextPair> current4 in value.ExtraProperties)
                {
                    extra[current4.Key] = current4.Value.GetAtom().Duplicate();
                }
            }
        }
    }

    internal sealed class NodeEntry
    {
        public readonly PageRef Owner;
        public readonly IndirectObject Node;
        public System.Collections.Generic.Dictionary<string, AtomContextPair> Properties;
        public System.Collections.Generic.Dictionary<string, AtomContextPair> ExtraProperties;
        private NodeEntry()
        {
        }
        public NodeEntry(PageRef owner, IndirectObject node, bool withExtra)
        {
            Owner = owner;
            Node = node;
            Properties = new System.Collections.Generic.Dictionary<string, AtomContextPair>();
            ExtraProperties = (withExtra ? new System.Collections.Generic.Dictionary<string, AtomContextPair>() : null);
        }

        public string ToText()
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(ManifestStrings.ResolveString(-42380292));
            stringBuilder.AppendLine(ManifestStrings.ResolveString(-42380339) + ((Owner != null) ? Owner.ObjectId.ToString() : ManifestStrings.ResolveString(-42045152)));
            stringBuilder.AppendLine(ManifestStrings.ResolveString(-42380327) + ((Node != null) ? Node.ObjectId.ToString() : ManifestStrings.ResolveString(-42045152)));
            AppendProperties(ManifestStrings.ResolveString(-42380329), Properties, stringBuilder);
            AppendProperties(ManifestStrings.ResolveString(-42427972), ExtraProperties, stringBuilder);
            stringBuilder.AppendLine(ManifestStrings.ResolveString(-42011302));
            return stringBuilder.ToString();
        }

        private void AppendProperties(string a, System.Collections.Generic.Dictionary<string, AtomContextPair> b, System.Text.StringBuilder e)
        {
            if (b == null)
            {
                e.AppendLine(a + ManifestStrings.ResolveString(-42381277));
                return;
            }
            e.AppendLine(a + ManifestStrings.ResolveString(-42227765));
            foreach (System.Collections.Generic.KeyValuePair<string, AtomContextPair> current in b)
            {
                string text = (current.Key != null) ? current.Key : ManifestStrings.ResolveString(-42045152);
                string str = ManifestStrings.ResolveString(-42045152);
                if (current.Value != null)
                {
                    string text2 = ManifestStrings.ResolveString(-42381249) + ((current.Value.GetAtom() != null) ? current.Value.GetAtom().ToString() : ManifestStrings.ResolveString(-42045152));
                    string text3 = ManifestStrings.ResolveString(-42381301) + ((current.Value.GetContext() != null) ? current.Value.GetContext().ObjectId.ToString() : ManifestStrings.ResolveString(-42045152));
                    str = ManifestStrings.ResolveString(-42381307) + text2 + ManifestStrings.ResolveString(-42056028) + text3 + ManifestStrings.ResolveString(-42378803);
                }
                e.AppendLine(ManifestStrings.ResolveString(-42377233) + text + ManifestStrings.ResolveString(-42377222) + str);
            }
            e.AppendLine(ManifestStrings.ResolveString(-42061233));
        }
	}
}

internal abstract class HostContextBase : IDisposable
{
    /// <summary>
    /// Owner
    /// </summary>
    protected Document2 Context;

    public abstract long GetTotalSize();

    public abstract long GetBaseOffset();

    public abstract long GetStreamLength();

    public abstract long GetPosition();

    public abstract string ReadNext();

    public abstract string ReadToken(out string next);

    public abstract string ReadSection(out string next);

    public abstract string ReadKey(out string next);

    public abstract string ReadValue(out string next);

    /// <summary>
    /// Construct
    /// </summary>
    /// <param name="owner">owner</param>
    protected HostContextBase(Document2 owner)
    {
        Context = owner;
    }

    /// <summary>
    /// Release resources
    /// </summary>
    public virtual void Dispose()
    {
        // KeepAlive keeps this instance reachable until Dispose ends, so it is not collected while
        // a native callback could still reach it.
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Get owner
    /// </summary>
    /// <returns>owner</returns>
    public Document2 GetContext()
    {
        // ..return owner..
        return Context;
    }

    /// <summary>
    /// [overridable] Create native callback
    /// </summary>
    public virtual NativeCallDispatcher.DispatchCallback CreateHandle()
    {
        // The callback delegate must be kept referenced by the caller for as long as native code
        // may call it.
        return new NativeCallDispatcher.DispatchCallback(InvokeNative);
    }

    /// <summary>
    /// Native callback function
    /// </summary>
    public int InvokeNative(NativeContext2 tmp0, NativeSource tmp1, nint buf, nint inputTypes, int inputCount, nint stream, nint outputTypes, int outputCount)
    {
        NativeArray[] array = NativeCallDispatcher.ReadTypeArray(inputTypes, inputCount);
        NativeArray[] array2 = NativeCallDispatcher.ReadTypeArray(outputTypes, outputCount);
        // This converts the native type arrays first, then dispatches the call onto this instance.
        // The return value is passed back to the native caller.
        return ComDispatchHelper.InvokeOnInstance(this, buf, array, stream, array2);
    }

    /// <summary>
    /// [overridable] Warning callback
    /// </summary>
    /// <param name="message">message</param>
    public virtual void OnWarning(string message)
    {
    }

    /// <summary>
    /// [overridable] Information callback
    /// </summary>
    /// <param name="message">message</param>
    public virtual void OnInfo(string message)
    {
    }
}
