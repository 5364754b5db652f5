/*
 * Supplies several internal helpers: a ushort range evaluated through an interpolation call, a
 * frame step that bumps a counter, two element classes that serialize their named parts through an
 * ElementWriter, a path relay to a sink, a grouping node, a mesh data accumulator and a read-only
 * dictionary wrapper. FigureXmlWriter does the most work. Its constructor merges the bounds of a
 * slice of draw items and takes their largest weight. WriteFigure writes indented fill and stroke
 * blocks into a new package entry, then an XML element that carries the same id along with the
 * bounds and pixel sizes. WritePathSegments writes segment coordinates relative to those merged
 * bounds, scaled by 4/3.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Evaluate widens Start and End to double and returns whatever Interpolation.aiag gives for x over
/// that pair.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct UShortRange
{
public ushort Start;
public ushort End;
public double Evaluate(ushort x)
{
return Interpolation.aiag(x, ((double)(this.Start)), ((double)(this.End)));
}
}

internal sealed class FrameAdvanceStep : FrameStep
{
public FrameAdvanceStep() {}
public override string ToString()
{
return StringTable.akyj(-1244040449);
}
public override FramePhase __n42419b0a307fcaf3f1608b4e()
{
return FramePhase.NextFrame;
}
/// <summary>
/// Clears a flag on the context's frame counter through akgk(false), then stores the counter value
/// plus one, so a counter at 4 becomes 5; no StepResult object is returned.
/// </summary>
public override StepResult Execute(FrameContext e)
{
FrameCounter c;
c = e.zlo();
c.akgk(false);
int i;
i = c.akgh() + (1);
c.akgi(i);
return null;
}
}

internal sealed partial class IndexedArrayElement : ElementBase
{
/// <summary>
/// Holds a value only while the writer walks the index list, and is cleared again by Reset.
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected AtomicArrayElement<int> Indices;
public IndexedArrayElement(){}
public IndexedArrayElement(Atom tag, ElementSource n) : this()
{
// Throws instead of leaving a half-built element when the initializing call reports failure.
if (!(__n5f9ad7b0bc63e4dfce07837f(tag, n)))
{
throw new ArgumentException(StringTable.akyj(-1244047829));
}
}
public IndexedArrayElement(ElementSource n) : this()
{
if (!(__n5f9ad7b0bc63e4dfce07837f(n)))
{
throw new ArgumentException(StringTable.akyj(-1244048905));
}
}
/// <summary>
/// Only DoPreserve and DoNotPreserve call algc; the default ReadFromConfiguration makes no call and
/// leaves the base setting as it is.
/// </summary>
public IndexedArrayElement(Element elem, CreateMode default_preserve_white_space = CreateMode.ReadFromConfiguration) : this()
{
if ((default_preserve_white_space == CreateMode.DoPreserve))
{
algc(true);
}
if ((default_preserve_white_space == CreateMode.DoNotPreserve))
{
algc(false);
}
__n3b4daa83e2591d7dec20af44(elem.algm());
}
/// <summary>
/// Appends the same two part names that Lookup accepts, after the names from the base class.
/// </summary>
internal override void CollectNames(List<string> l)
{
base.CollectNames(l);
l.AddRange(new string[] 
{
StringTable.akyj(-1244057542), StringTable.akyj(-1244064385)});
}
/// <summary>
/// A non-Ignore base result always wins, so a name the base already maps keeps its base flag; only
/// the two local names become Append.
/// </summary>
public override ElementFlags Lookup(string name)
{
ElementFlags r;
r = base.Lookup(name);
if ((r != ElementFlags.Ignore))
{
return r;
}
if (((name == StringTable.akyj(-1244057542)) || (name == StringTable.akyj(-1244064385))))
{
r = ElementFlags.Append;
}
else
{
r = ElementFlags.Ignore;
}
return r;
}
/// <summary>
/// Returns early when the writer declines the element, but the finally block still clears algk and
/// sends the end notification on that path.
/// </summary>
public override void __nf3a88f246e8d2dfce9357070(ElementWriter sb)
{
try
{
if (!(sb.__n56304f509b014d6fe9a27dc5(this)))
{
return;
}
base.__nf3a88f246e8d2dfce9357070(sb);
algk(sb);
sb.__n56304f509b014d6fe9a27dc5(StringTable.akyj(-1244057542));
string g;
g = qsa();
// A null value writes a null marker, while a value equal to the fixed string writes nothing at
// all, so that part is left empty.
if ((g == null))
{
sb.__ne6bbdf14ac8918b9ae7c323d();
}
if (((g != StringTable.akyj(-1244032796)) && (g != null)))
{
sb.__nd352346653c566a90690a32c(g);
}
sb.__n56304f509b014d6fe9a27dc5(StringTable.akyj(-1244064385));
IList<int> ap;
ap = vee();
if ((ap == null))
{
sb.__ne6bbdf14ac8918b9ae7c323d();
}
if ((ap != null))
{
int i;
i = ap.Count;
try
{
// Indices gets algj() only for the length of the loop; the finally block resets it to null even if
// reading the list throws.
Indices.algk(algj());
for (int a = 0; (a < i); a++ )
{
int x;
x = ap[a];
}
}
finally {
Indices.algk(null);
}
}
}
catch (Exception ex)
{
sb.__n619cce9df4145b7237e4a67a(this, ex);
}
finally {
algk(null);
sb.__n828734a569e1625b75192828(this);
}
}
/// <summary>
/// Drops Indices after the base reset so that no index state outlives the element.
/// </summary>
public override void Reset()
{
base.Reset();
Indices = null;
}
}

/// <summary>
/// Passes each path command to Target when one is set; with a null Target every call does nothing,
/// and BeginPath and EndPath never do anything here.
/// </summary>
internal class PathForwarder
{
public PathSink Target;
/// <summary>
/// Private, so instances are created only through the sink constructor, although cb may still be
/// null.
/// </summary>
private PathForwarder()
{
}
public PathForwarder(PathSink cb)
{
Target = cb;
}
public virtual void MoveTo(double x, double y)
{
if ((Target != null))
{
Target.afux(x, y);
}
}
public virtual void LineTo(double x, double y)
{
if ((Target != null))
{
Target.afuy(x, y);
}
}
public virtual void CurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
{
if ((Target != null))
{
Target.afuz(x1, y1, x2, y2, x3, y3);
}
}
/// <summary>
/// Passes w, h and both angles unchanged to afva.
/// </summary>
public virtual void QuadraticTo(double w, double h, double sweep_angle, double rotation_angle)
{
if ((Target != null))
{
Target.afva(w, h, sweep_angle, rotation_angle);
}
}
public virtual void ArcTo(double x, double y, double w, double h)
{
if ((Target != null))
{
Target.afuw(x, y, w, h);
}
}
public virtual void ClosePath()
{
if ((Target != null))
{
Target.afuu();
}
}
public virtual void BeginPath()
{
}
public virtual void EndPath()
{
}
}

/// <summary>
/// Writes one figure from the items in the range [first, first+count); indent is shared state that
/// WriteOpen and WriteClose change in pairs.
/// </summary>
internal sealed class FigureXmlWriter<T0, T1>
where T0 : Drawing2.ShapeBase<T0, T1>, new()
{
private int indent;
private IList<DrawItem<T0, T1>> items;
private int first;
private int count;
/// <summary>
/// Starts out as the default box and becomes the union of the items' valid boxes.
/// </summary>
private BoundingBox bounds;
/// <summary>
/// Largest acxm value among the items, starting at 0.
/// </summary>
private uint maxWeight;
private string figureName;
public FigureXmlWriter(IList<DrawItem<T0, T1>> shapes, int btw, int etw, string name)
{
items = shapes;
first = btw;
count = etw;
for (int a = 0; (a < count); a++ )
{
DrawItem<T0, T1> s;
s = shapes[(first + a)];
BoundingBox r;
r = s.acxe();
// Only boxes that pass hci count: the first valid box replaces the default, and each later valid
// box is merged through hcr.
if (r.hci())
{
if ((bounds.hci() == false))
{
bounds = s.acxe();
}
else
{
bounds.hcr(s.acxe());
}
}
if ((s.acxm() > maxWeight))
{
maxWeight = s.acxm();
}
}
figureName = name;
}
public void WriteFigure(ExportContext<T0, T1> utw, T0 obj)
{
PackageWriter bx;
bx = utw.dwd();
TextWriter tw;
tw = null;
XmlWriter xmlw;
xmlw = utw.dwb();
int a;
string id;
// The same id goes into the package entry name and into the XML attribute written below, which
// links the two.
id = (StringTable.akyj(-1243772214) + (utw.dwa().ToString()));
string name;
name = (StringTable.akyj(-1244065665) + id);
bx.kol(name, utw.dwf());
tw = bx.kop();
// Raising indent here nests the whole block one level deeper; the decrement after the two closes
// restores it.
indent++ ;
WriteOpen(tw, (StringTable.akyj(-1243772217) + (name + StringTable.akyj(-1243772169))));
WriteIndented(tw, (StringTable.akyj(-1243772192) + (id + StringTable.akyj(-1243772227))));
WriteOpen(tw, StringTable.akyj(-1243772248));
WriteIndented(tw, StringTable.akyj(-1243772337));
DrawItem<T0, T1> s;
for (a = 0; (a < count); a++ )
{
s = items[(first + a)];
WriteFill(obj, tw, s);
WriteStroke(obj, tw, s);
}
// The two closes match the two WriteOpen calls above, so the braces balance.
WriteClose(tw);
WriteClose(tw);
WriteIndented(tw, string.Empty);
indent-- ;
xmlw.WriteStartElement(StringTable.akyj(-1243772392));
xmlw.WriteAttributeString(StringTable.akyj(-1243772395), id);
double w;
w = bounds.hce;
double h;
h = bounds.hcf;
double pw;
// RoundPixels also rewrites w and h, so the box attribute uses the adjusted point sizes while pw
// and ph are whole pixels; for w=10 this gives pw=14 and w=10.5, and for h=1 it gives ph=2 and
// h=1.5.
pw = RoundPixels( ref w);
double ph;
ph = RoundPixels( ref h);
xmlw.WriteAttributeString(StringTable.akyj(-1243772402), (string.Format(StringTable.akyj(-1243772358), new object[] 
{
NumberFormat.akgt(bounds.hcc), NumberFormat.akgt(bounds.hcd), NumberFormat.akgt(w), NumberFormat.akgt(h), NumberFormat.akgt(maxWeight)})));
xmlw.WriteAttributeString(StringTable.akyj(-1244060689), NumberFormat.akgt(pw));
xmlw.WriteAttributeString(StringTable.akyj(-1244060773), NumberFormat.akgt(ph));
xmlw.WriteString(StringTable.akyj(-1243744787));
xmlw.WriteFullEndElement();
}
/// <summary>
/// Scales by 4/3, so 9 becomes 12.
/// </summary>
private static double ToPixels(double z)
{
return ((z * 4) / 3);
}
/// <summary>
/// Values of 1.5 or less are clamped to 1.5 and return 2. Other values are scaled and rounded up,
/// and z is moved back so that z*4/3 equals the result exactly: 10 becomes 13.33, which rounds up
/// to 14, and z becomes 10.5.
/// </summary>
private static double RoundPixels( ref double z)
{
if ((z <= 1.5))
{
z = 1.5;
return 2;
}
double c;
c = ToPixels(z);
double ct;
ct = Math.Ceiling(c);
if ((ct != c))
{
z = ((ct * 3) / 4);
}
return ct;
}
/// <summary>
/// Writes nothing when acwv is false. A non-null acxh gives a ShapeStyle block; otherwise BoxStyle
/// values from acxg are written inline.
/// </summary>
private void WriteFill(T0 obj, TextWriter tw, DrawItem<T0, T1> s)
{
if ((s.acwv() == false))
{
return;
}
ShapeStyle dr;
if ((s.acxh() != null))
{
// The cast goes through object, so a value that is not a ShapeStyle throws InvalidCastException.
dr = (ShapeStyle) ((object) s.acxh());
WriteIndented(tw, StringTable.akyj(-1243744847));
WriteIndented(tw, (string.Format(StringTable.akyj(-1243744942), ((object) ((figureName.Replace(StringTable.akyj(-1243744910), StringTable.akyj(-1244064660))))), ((object) (dr.jkq())))));
WriteOpen(tw, StringTable.akyj(-1243744918));
double pw;
pw = ToPixels(dr.__nd9b6e58dc24c02c77a59f820());
double ph;
ph = ToPixels(dr.__n91c375323d3914c765dddc68());
// Because x*4/3 equals x only at zero, the short form is chosen only when both sizes are zero and
// all four offsets are zero.
if ((((pw != dr.__nd9b6e58dc24c02c77a59f820()) || (ph != dr.__n91c375323d3914c765dddc68())) || (dr.jkm() != 0) || (dr.jkn() != 0) || (dr.jko() != 0) || (dr.jkp() != 0)))
{
double pox;
// Each extent is the size plus its offset, rounded to whole pixels through RoundPixels.
pox = (dr.__nd9b6e58dc24c02c77a59f820() + dr.jko());
double poy;
poy = (dr.__n91c375323d3914c765dddc68() + dr.jkp());
WriteIndented(tw, StringTable.akyj(-1243745012));
WriteIndented(tw, (string.Format(StringTable.akyj(-1243745070), (((object) (NumberFormat.akgt(RoundPixels( ref pox))))))));
WriteIndented(tw, (string.Format(StringTable.akyj(-1243745027), (((object) (NumberFormat.akgt(RoundPixels( ref poy))))))));
WriteIndented(tw, StringTable.akyj(-1243745127));
string pws;
pws = NumberFormat.akgt(pw);
string phs;
phs = NumberFormat.akgt(ph);
// Any non-zero offset selects the four-value form, with jkm and jkn scaled; otherwise only the two
// pixel sizes are written.
if ((((((dr.jkm() != 0) || (dr.jkn() != 0)) || (dr.jko() != 0)) || (dr.jkp() != 0))))
{
WriteIndented(tw, (string.Format(StringTable.akyj(-1243745100), new object[] 
{
NumberFormat.akgt(ToPixels(dr.jkm())), NumberFormat.akgt(ToPixels(dr.jkn())), ((object) (pws)), ((object) (phs))})));
}
else
{
WriteIndented(tw, (string.Format(StringTable.akyj(-1243745209), ((object) (pws)), ((object) (phs)))));
}
WriteIndented(tw, StringTable.akyj(-1243745258));
}
else
{
WriteIndented(tw, StringTable.akyj(-1243744291));
}
WriteIndented(tw, StringTable.akyj(-1243744284));
// The fill passes (true, false) here, while the stroke passes (false, true).
obj.__n71af8cae8c8276087332dbc1(this, tw, s, true, false);
WriteClose(tw);
}
else
{
BoxStyle amy;
amy = s.acxg().Value;
WriteIndented(tw, (string.Format(StringTable.akyj(-1243744384), new object[] 
{
NumberFormat.akgt(((int) (amy.rdl))), NumberFormat.akgt(((int) (amy.rdm))), NumberFormat.akgt(((int) (amy.rdn))), NumberFormat.akgt(s.acxl())})));
obj.__n71af8cae8c8276087332dbc1(this, tw, s, true, false);
}
}
/// <summary>
/// Writes nothing when acwu is false; the line-end block and the style split otherwise mirror
/// WriteFill.
/// </summary>
private void WriteStroke(T0 obj, TextWriter tw, DrawItem<T0, T1> s)
{
if ((s.acwu() == false))
{
return;
}
LineEnds d;
d = s.acxk();
// Width, end-kind names and the ezj value are written only when line-end data exists.
if ((d != null))
{
WriteIndented(tw, (string.Format(StringTable.akyj(-1243744417), (((object) (NumberFormat.akgt(ToPixels(s.acwt()))))))));
WriteIndented(tw, (string.Format(StringTable.akyj(-1243744390), (((object) ((GetStartKindName(s))))))));
WriteIndented(tw, (string.Format(StringTable.akyj(-1243744411), (((object) ((GetEndKindName(s))))))));
WriteIndented(tw, (string.Format(StringTable.akyj(-1243744511), (((object) (NumberFormat.akgt(ToPixels(d.ezj()))))))));
}
ShapeStyle dr;
if ((s.acxj() != null))
{
dr = (ShapeStyle) ((object) s.acxj());
WriteIndented(tw, StringTable.akyj(-1243744467));
WriteIndented(tw, (string.Format(StringTable.akyj(-1243744942), ((object) ((figureName.Replace(StringTable.akyj(-1243744910), StringTable.akyj(-1244064660))))), ((object) (dr.jkq())))));
WriteOpen(tw, StringTable.akyj(-1243744576));
WriteIndented(tw, StringTable.akyj(-1243744540));
WriteIndented(tw, StringTable.akyj(-1243744595));
obj.__n71af8cae8c8276087332dbc1(this, tw, s, false, true);
WriteClose(tw);
}
else
{
BoxStyle vg;
vg = s.acxi().Value;
WriteIndented(tw, (string.Format(StringTable.akyj(-1243744693), new object[] 
{
NumberFormat.akgt(((int) (vg.rdl))), NumberFormat.akgt(((int) (vg.rdm))), NumberFormat.akgt(((int) (vg.rdn))), NumberFormat.akgt(s.acxl())})));
obj.__n71af8cae8c8276087332dbc1(this, tw, s, false, true);
}
}
/// <summary>
/// Flat and any unlisted kind map to the same string; Round shares its string with the Round case
/// in GetEndKindName.
/// </summary>
private static string GetStartKindName(DrawItem<T0, T1> s)
{
switch (s.acxk().ezl())
{
case AnnotationItem.StartArrowKind.Flat:
return StringTable.akyj(-1243744740);
case AnnotationItem.StartArrowKind.Square:
return StringTable.akyj(-1244058795);
case AnnotationItem.StartArrowKind.Round:
return StringTable.akyj(-1244058814);
}
return StringTable.akyj(-1243744740);
}
/// <summary>
/// Miter and any unlisted kind map to the same string.
/// </summary>
private static string GetEndKindName(DrawItem<T0, T1> s)
{
switch (s.acxk().ezn())
{
case AnnotationItem.EndArrowKind.Bevel:
return StringTable.akyj(-1244058754);
case AnnotationItem.EndArrowKind.Miter:
return StringTable.akyj(-1244058774);
case AnnotationItem.EndArrowKind.Round:
return StringTable.akyj(-1244058814);
}
return StringTable.akyj(-1244058774);
}
/// <summary>
/// Each coordinate is offset by the gap between the item's box origin and the merged box origin,
/// then scaled: with an item x of 30, a merged x of 10 and a point x of 5, the output is
/// (20+5)*4/3, about 33.33.
/// </summary>
public void WritePathSegments<FactoryT, FigureT, SegmentT, LineSegmentT, PolyLineSegmentT, BezierSegmentT, PolyBezierSegmentT, 
QuadraticBezierSegmentT, PolyQuadraticBezierSegmentT, ArcSegmentT, FigureListT, SegmentListT, PointListT>(T0 obj, TextWriter tw, DrawItem<T0, T1> s, 
bool end_shapes, bool end_set)
where FactoryT : PathFactory<T1, FigureT, SegmentT, LineSegmentT, PolyLineSegmentT, BezierSegmentT, PolyBezierSegmentT, QuadraticBezierSegmentT, PolyQuadraticBezierSegmentT, ArcSegmentT, FigureListT, SegmentListT, PointListT>, new()
where FigureListT : IList<FigureT>
where SegmentListT : IList<SegmentT>
where PointListT : IList<ControlPointInfo>
{
WriteIndented(tw, StringTable.akyj(-1243744745));
FactoryT q;
q = new FactoryT ();
double dx;
dx = (s.acxe().hcc - bounds.hcc);
double dy;
dy = (s.acxe().hcd - bounds.hcd);
FigureListT figures;
figures = q.GetChildren(s.acxd().agam());
foreach (FigureT figure in figures)
{
ControlPointInfo startpoint;
startpoint = q.GetValue(figure);
WriteIndented(tw, (string.Format(StringTable.akyj(-1243744706), ((object) (NumberFormat.akgt(ToPixels(dx + startpoint.aafm)))), ((object) (NumberFormat.akgt(ToPixels(dy + startpoint.aafn)))))));
SegmentListT segments;
segments = q.__nf110e908f357fcad1e6c542a(figures, figure);
foreach (SegmentT segment in segments)
{
LineSegmentT l;
// Segment kinds are tested in a fixed order (line, Bezier, polyline, poly-Bezier); a segment that
// matches none of them throws InvalidOperationException.
if (q.TryGetPart4(segment, out l))
{
ControlPointInfo point;
point = q.__n94ffadd13ff4082b39670449(l);
WriteIndented(tw, (string.Format(StringTable.akyj(-1243745831), ((object) (NumberFormat.akgt(ToPixels(dx + point.aafm)))), ((object) (NumberFormat.akgt(ToPixels(dy + point.aafn)))))));
continue;
}
BezierSegmentT b;
if (q.__n29f5c5083b8c8889fbecd9bd(segment, out b))
{
ControlPointInfo p1;
p1 = q.GetStart(b);
ControlPointInfo p2;
p2 = q.GetEnd(b);
ControlPointInfo p3;
// The output order is start, end, then the GetControl point.
p3 = q.GetControl(b);
WriteIndented(tw, (string.Format(StringTable.akyj(-1243745852), new object[] 
{
NumberFormat.akgt(ToPixels(dx + p1.aafm)), NumberFormat.akgt(ToPixels(dy + p1.aafn)), NumberFormat.akgt(ToPixels(dx + p2.aafm)), NumberFormat.akgt(ToPixels(dy + p2.aafn)), NumberFormat.akgt(ToPixels(dx + p3.aafm)), NumberFormat.akgt(ToPixels(dy + p3.aafn))})));
continue;
}
PolyLineSegmentT polyl;
if (q.TryGetPart2(segment, out polyl))
{
PointListT ptl;
ptl = q.GetSubset(segments, polyl);
foreach (ControlPointInfo pl in ptl)
{
WriteIndented(tw, (string.Format(StringTable.akyj(-1243745831), ((object) (NumberFormat.akgt(ToPixels(dx + pl.aafm)))), ((object) (NumberFormat.akgt(ToPixels(dy + pl.aafn)))))));
}
continue;
}
PolyBezierSegmentT polyb;
if (q.TryGetPart5(segment, out polyb))
{
PointListT ptb;
ptb = q.GetSubset2(segments, polyb);
// Expects the point count to be a multiple of three; each triple becomes one curve command.
for (int j = 0; (j < ptb.Count); j += 3)
{
ControlPointInfo p1;
p1 = ptb[j];
ControlPointInfo p2;
p2 = ptb[(j + 1)];
ControlPointInfo p3;
p3 = ptb[(j + 2)];
WriteIndented(tw, (string.Format(StringTable.akyj(-1243745852), new object[] 
{
NumberFormat.akgt(ToPixels(dx + p1.aafm)), NumberFormat.akgt(ToPixels(dy + p1.aafn)), NumberFormat.akgt(ToPixels(dx + p2.aafm)), NumberFormat.akgt(ToPixels(dy + p2.aafn)), NumberFormat.akgt(ToPixels(dx + p3.aafm)), NumberFormat.akgt(ToPixels(dy + p3.aafn))})));
}
}
else
{
throw new InvalidOperationException(StringTable.akyj(-1243745898));
}
}
// A closing command follows the figure's segments only when IsVisible reports true.
if ((q.IsVisible(figure)))
{
WriteIndented(tw, StringTable.akyj(-1243745867));
}
}
// end_shapes chooses one of two strings by acxc, and end_set appends one final line.
if (end_shapes)
{
WriteIndented(tw, ((s.acxc() ? StringTable.akyj(-1243745926) : StringTable.akyj(-1243745956))));
}
if (end_set)
{
WriteIndented(tw, StringTable.akyj(-1243746024));
}
}
/// <summary>
/// Writes at the current depth and then goes one level deeper.
/// </summary>
private void WriteOpen(TextWriter tw, string txt)
{
WriteIndented(tw, txt + StringTable.akyj(-1244048730));
indent++ ;
}
/// <summary>
/// Decrements first so that the closing line lines up with its opener.
/// </summary>
private void WriteClose(TextWriter tw)
{
indent-- ;
WriteIndented(tw, StringTable.akyj(-1244026200));
}
/// <summary>
/// One tab per indent level, then the text and a line break.
/// </summary>
private void WriteIndented(TextWriter tw, string txt)
{
for (int a = 0; (a < indent); a++ )
{
tw.Write('\t');
}
tw.WriteLine(txt);
}
}

internal sealed class GroupNode : Node
{
public readonly Node[] Children;
/// <summary>
/// Keeps the params array it is given as the child list; Kind reports Tie even though the base is
/// built with NodeKind.Default.
/// </summary>
public GroupNode(int u, params Node[] args) : base(NodeKind.Default, u)
{
Children = args;
}
public override NodeType Kind()
{
return NodeType.Tie;
}
}

/// <summary>
/// Collects mesh data in parallel public lists; the mode is set only by subclasses through SetMode,
/// and ApplyNormals and ApplyNormalsMode are empty hooks here.
/// </summary>
internal abstract class MeshBuilder
{
private AnnotationItem.ShadingMode mode;
private string name;
public readonly List<cqr> Positions;
public readonly List<int> PositionIndices;
public readonly List<cqr> Normals;
private NormalAttributes normalAttributes;
public readonly List<cqr> Coords;
public readonly List<cqr> Coords2;
public readonly List<cee> Triangles;
public readonly List<int> TriangleIndices;
public readonly List<byy> PrimaryColors;
public readonly List<byy> SecondaryColors;
protected MeshBuilder()
{
Positions = new List<cqr>();
PositionIndices = new List<int>();
Normals = new List<cqr>();
// Normals start as PerMesh, and AddNormal resets to PerMesh on each call, even after AddNormals
// has chosen PerVertex.
SetNormalAttributes(NormalAttributes.PerMesh);
Coords = new List<cqr>();
Coords2 = new List<cqr>();
Triangles = new List<cee>();
TriangleIndices = new List<int>();
PrimaryColors = new List<byy>();
SecondaryColors = new List<byy>();
}
/// <summary>
/// Modes other than the three listed get the initial default string.
/// </summary>
public static string GetModeName(AnnotationItem.ShadingMode m)
{
string r;
r = StringTable.akyj(-1243771962);
switch (m)
{
case AnnotationItem.ShadingMode.PointList:
r = StringTable.akyj(-1243771916);
break;
case AnnotationItem.ShadingMode.LineList:
r = StringTable.akyj(-1243771933);
break;
case AnnotationItem.ShadingMode.TriangleList:
r = StringTable.akyj(-1243772015);
break;
}
return r;
}
public void SetName(string name)
{
StoreName(name);
}
public void AddPositions(IList<cqr> pl, IEnumerable<int> il)
{
Positions.AddRange(pl);
PositionIndices.AddRange(il);
}
public void AddNormal(cqr nm)
{
Normals.Add(nm);
SetNormalAttributes(NormalAttributes.PerMesh);
}
public void AddNormals(IList<cqr> nl, NormalAttributes na)
{
Normals.AddRange(nl);
SetNormalAttributes(na);
}
public void AddCoordPair(cqr tn, cqr btn)
{
Coords.Add(tn);
Coords2.Add(btn);
}
public void AddCoordLists(IList<cqr> tnl, IList<cqr> btnl)
{
Coords.AddRange(tnl);
Coords2.AddRange(btnl);
}
/// <summary>
/// With the flag set, appends the new triangle's index once per entry already in PositionIndices:
/// three position indices and a second triangle add 1, 1, 1.
/// </summary>
public void AddTriangle(cee bi, bool index_matches_position)
{
Triangles.Add(bi);
if ((index_matches_position))
{
int ix;
ix = (Triangles.Count - 1);
for (int a = 0; (a < PositionIndices.Count); a++ )
{
TriangleIndices.Add(ix);
}
}
}
public void AddTriangles(IList<cee> bil, IList<int> iil)
{
Triangles.AddRange(bil);
TriangleIndices.AddRange(iil);
}
public void AddPrimaryColors(IList<byy> tiles)
{
PrimaryColors.AddRange(tiles);
}
public void AddSecondaryColors(IList<byy> stiles)
{
SecondaryColors.AddRange(stiles);
}
public virtual void ApplyNormals(NormalAttributes na)
{
}
public virtual void ApplyNormalsMode(NormalAttributes na, bool normalize)
{
}
public AnnotationItem.ShadingMode GetMode()
{
return mode;
}
protected void SetMode(AnnotationItem.ShadingMode m)
{
mode = m;
}
public string GetName()
{
return name;
}
private void StoreName(string n)
{
name = n;
}
public NormalAttributes GetNormalAttributes()
{
return normalAttributes;
}
private void SetNormalAttributes(NormalAttributes na)
{
normalAttributes = na;
}
public bool HasPositions()
{
return (Positions.Count > 0);
}
public bool HasCoords()
{
return (Coords.Count > 0);
}
public bool HasCoords2()
{
return (Coords2.Count > 0);
}
public bool HasTriangles()
{
return (Triangles.Count > 0);
}
public bool HasPrimaryColors()
{
return (((PrimaryColors != null) && (PrimaryColors.Count > 0)));
}
public bool HasSecondaryColors()
{
return (((SecondaryColors != null) && (SecondaryColors.Count > 0)));
}
/// <summary>
/// PerVertex is 0, so default(NormalAttributes) is PerVertex even though a new builder starts at
/// PerMesh.
/// </summary>
internal enum NormalAttributes : int
{
PerVertex = 0,
PerMesh = 1,
}
}

/// <summary>
/// Read operations go to the wrapped dictionary, which is stored rather than copied, so later
/// changes made through the original reference show here; every mutating interface member throws
/// NotSupportedException.
/// </summary>
internal sealed class ReadOnlyDictionary<T0, T1> : IDictionary<T0, T1>, ICollection<KeyValuePair<T0, T1>>, IEnumerable<KeyValuePair<T0, T1>>, IEnumerable
{
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private readonly IDictionary<T0, T1> inner;
/// <summary>
/// The wrapped dictionary is private and its mutators throw, so an instance made this way always
/// stays empty.
/// </summary>
public ReadOnlyDictionary()
{
inner = new Dictionary<T0, T1>();
}
public ReadOnlyDictionary(IDictionary<T0, T1> instance)
{
inner = instance;
}
void IDictionary<T0, T1>.Add(T0 key, T1 value)
{
throw NotSupported();
}
public bool ContainsKey(T0 key)
{
return inner.ContainsKey(key);
}
public ICollection<T0> Keys
{
get
{
return inner.Keys;
}
}
bool IDictionary<T0, T1>.Remove(T0 key)
{
throw NotSupported();
}
public bool TryGetValue(T0 key, out T1 value)
{
return inner.TryGetValue(key, out value);
}
public ICollection<T1> Values
{
get
{
return inner.Values;
}
}
/// <summary>
/// The public indexer is read-only; the explicit interface setter throws.
/// </summary>
public T1 this[T0 key]
{
get
{
return inner[key];
}
}
T1 IDictionary<T0, T1>.this[T0 index]
{
get
{
return this[index];
}
set
{
throw NotSupported();
}
}
void ICollection<KeyValuePair<T0, T1>>.Add(KeyValuePair<T0, T1> item)
{
throw NotSupported();
}
void ICollection<KeyValuePair<T0, T1>>.Clear()
{
throw NotSupported();
}
public bool Contains(KeyValuePair<T0, T1> item)
{
return inner.Contains(item);
}
public void CopyTo(KeyValuePair<T0, T1>[] array, int arrayIndex)
{
inner.CopyTo(array, arrayIndex);
}
public int Count
{
get
{
return inner.Count;
}
}
public bool IsReadOnly
{
get
{
return true;
}
}
bool ICollection<KeyValuePair<T0, T1>>.Remove(KeyValuePair<T0, T1> item)
{
throw NotSupported();
}
public IEnumerator<KeyValuePair<T0, T1>> GetEnumerator()
{
return inner.GetEnumerator();
}
IEnumerator IEnumerable.GetEnumerator()
{
return GetEnumerator();
}
private static Exception NotSupported()
{
return new NotSupportedException(StringTable.akyj(-1243828905));
}
}

internal sealed partial class SingleChildElement : ContainerBase
{
/// <summary>
/// Cleared by Reset; the writer gets the child from vgn() instead of reading this field.
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ChildElement child;
public SingleChildElement(){}
public SingleChildElement(Atom tag, ElementSource n) : this()
{
if (!(__n5f9ad7b0bc63e4dfce07837f(tag, n)))
{
throw new ArgumentException(StringTable.akyj(-1244047829));
}
}
public SingleChildElement(ElementSource n) : this()
{
if (!(__n5f9ad7b0bc63e4dfce07837f(n)))
{
throw new ArgumentException(StringTable.akyj(-1244048905));
}
}
public SingleChildElement(Element elem, CreateMode default_preserve_white_space = CreateMode.ReadFromConfiguration) : this()
{
if ((default_preserve_white_space == CreateMode.DoPreserve))
{
algc(true);
}
if ((default_preserve_white_space == CreateMode.DoNotPreserve))
{
algc(false);
}
__n3b4daa83e2591d7dec20af44(elem.algm());
}
internal override void CollectNames(List<string> l)
{
base.CollectNames(l);
l.AddRange(new string[] {StringTable.akyj(-1244057542), StringTable.akyj(-1244049148)});
}
public override ElementFlags Lookup(string name)
{
ElementFlags r;
r = base.Lookup(name);
if ((r != ElementFlags.Ignore))
{
return r;
}
if (((name == StringTable.akyj(-1244057542)) || (name == StringTable.akyj(-1244049148))))
{
r = ElementFlags.Append;
}
else
{
r = ElementFlags.Ignore;
}
return r;
}
/// <summary>
/// Same flow as the indexed element, except that the first part is skipped when it equals the
/// second part's name string, and the child writes itself.
/// </summary>
public override void __nf3a88f246e8d2dfce9357070(ElementWriter sb)
{
try
{
if (!(sb.__n56304f509b014d6fe9a27dc5(this)))
{
return;
}
base.__nf3a88f246e8d2dfce9357070(sb);
algk(sb);
sb.__n56304f509b014d6fe9a27dc5(StringTable.akyj(-1244057542));
string g;
g = afkr();
if ((g == null))
{
sb.__ne6bbdf14ac8918b9ae7c323d();
}
if (((g != StringTable.akyj(-1244049148)) && (g != null)))
{
sb.__nd352346653c566a90690a32c(g);
}
sb.__n56304f509b014d6fe9a27dc5(StringTable.akyj(-1244049148));
ChildElement image;
image = vgn();
if ((image == null))
{
sb.__ne6bbdf14ac8918b9ae7c323d();
}
if ((image != null))
{
image.__nf3a88f246e8d2dfce9357070(sb);
}
}
catch (Exception ex)
{
sb.__n619cce9df4145b7237e4a67a(this, ex);
}
finally {
algk(null);
sb.__n828734a569e1625b75192828(this);
}
}
/// <summary>
/// Drops the child reference after the base reset.
/// </summary>
public override void Reset()
{
base.Reset();
child = null;
}
}
