/*
 * Script-callable drawing operations that act on the node obtained from the call target through
 * AsSource. Each method reads its arguments in order and stops at the first conversion error,
 * returning it through NullToUndefined; a target that is not a node gives a quoted-pair error
 * instead. Script coordinates are scaled by 20 going in and divided by 20 coming out. ParseStyle
 * and SetGradientStops store the current stroke and fill on the builder's source and cursorState
 * fields, and ResetStyle clears both along with the node's path groups.
 */
using System.Collections.Generic;
abstract partial class Expression2 : RegisterOperandBase {
internal partial class ActionBuilder : ScriptObject {
internal sealed partial class ActionReader : ActionBuilder {
private Expression2 RenderImage(Evaluator2 evaluator, ref CallArgs args) {
// The callback carries the evaluator, the source node and the offsets into ResolveValue, so that
// its ApplyOffset method can use them when it is called back.
OffsetCallback callback = new OffsetCallback();
callback.TargetLayer = evaluator;
callback.Source = AsSource(args.GetTarget());
if (callback.Source == null) {
return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043642));
}
uint count = args.GetArgumentCount();
// With fewer than two arguments there is nothing to resolve, so the call yields null rather than
// an error.
if (count < 2u) {
return evaluator.PushNull();
}
Expression2 error, value;
string name = null;
// Argument 0 is converted to text for the label, and argument 1 is then read into value; the ??
// chain stops at the first step that returns an error.
error = args.GetArgument(evaluator, 0u, out value) ?? value.ToText(evaluator, out name) ?? args.GetArgument(evaluator, 1u, out value);
if (error != null) {
return evaluator.NullToUndefined(error);
}
bool flag;
int depth;
// Argument 1 is split into a flag and a depth, and only the depth is used below.
error = value.ToFlagAndCount(evaluator, out flag, out depth);
if (error != null) {
return evaluator.NullToUndefined(error);
}
// The optional arguments 2 to 5 each default to 0 when they are missing or Undefined; x and y
// become a translation, while the last two are stored as offsets on the callback.
double x = 0d;
if (count > 2u) {
error = args.GetArgument(evaluator, 2u, out value);
if (error != null) {
return evaluator.NullToUndefined(error);
}
if (!ReferenceEquals(value, Undefined.Instance)) {
error = value.ToNumber(evaluator, out x);
if (error != null) {
return evaluator.NullToUndefined(error);
}
}
}
double y = 0d;
if (count > 3u) {
error = args.GetArgument(evaluator, 3u, out value);
if (error != null) {
return evaluator.NullToUndefined(error);
}
if (!ReferenceEquals(value, Undefined.Instance)) {
error = value.ToNumber(evaluator, out y);
if (error != null) {
return evaluator.NullToUndefined(error);
}
}
}
callback.OffsetX = 0d;
if (count > 4u) {
error = args.GetArgument(evaluator, 4u, out value);
if (error != null) {
return evaluator.NullToUndefined(error);
}
if (!ReferenceEquals(value, Undefined.Instance)) {
error = value.ToNumber(evaluator, out callback.OffsetX);
if (error != null) {
return evaluator.NullToUndefined(error);
}
}
}
callback.OffsetY = 0d;
if (count > 5u) {
error = args.GetArgument(evaluator, 5u, out value);
if (error != null) {
return evaluator.NullToUndefined(error);
}
if (!ReferenceEquals(value, Undefined.Instance)) {
error = value.ToNumber(evaluator, out callback.OffsetY);
if (error != null) {
return evaluator.NullToUndefined(error);
}
}
}
FieldBinding binding = new FieldBinding();
// The binding is built with fixed index and operand values, black color and the source's style as
// its owner.
binding.Index = 65535;
binding.OperandKind = 240;
binding.Color = Color32.Black();
binding.Owner = callback.Source.GetStyle();
callback.TargetOwner = new ObjectRecord();
// The depth is shifted by 16384 before it is stored, so depth 5 is stored as 16389.
callback.TargetOwner._renderMode = depth + 16384;
callback.TargetOwner.Target.SetHasCharacter(true);
// The name flag and label are set only when the text from argument 0 has content.
if (name != string.Empty) {
callback.TargetOwner.Target.SetHasName(true);
callback.TargetOwner.Label = name;
}
callback.TargetOwner._isClipped = true;
callback.TargetOwner._painter = binding;
// A matrix is attached only for a non-zero translation; x = 1.5, y = 0 gives the translation (30,
// 0).
if (x != 0d || y != 0d) {
callback.TargetOwner.Target.SetHasMatrix(true);
callback.TargetOwner._strokePaint = new AffineMatrix3(1d, 0d, 0d, 1d, 20d * x, 20d * y);
}
// The record is resolved against the source, with ApplyOffset as the result callback; any result
// that is not a group node is reported as null.
DiffSet.GroupNode node = ScriptDocument.ResolveValue(evaluator, callback.Source, callback.TargetOwner, new ScriptDocument.ResultCallback(callback.ApplyOffset)) as DiffSet.GroupNode;
if (node == null) {
return evaluator.PushNull();
}
return evaluator.PushOrNull(node.GetNode().GetContext());
}
private Expression2 TransformPoint(Evaluator2 evaluator, ref CallArgs args) {
// The point argument is read as an object with two numeric members, mapped through the inverse of
// the combined ancestor transforms, and written back to the same two members.
SequenceNode node = AsSource(args.GetTarget());
if (node == null) {
return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043544));
}
if (args.GetArgumentCount() <= 0u) {
return evaluator.PushNull();
}
Expression2 value;
Expression2 error = args.GetArgument(evaluator, 0u, out value);
if (error != null) {
return evaluator.NullToUndefined(error);
}
ScriptObject point = value as ScriptObject;
if (point == null) {
return evaluator.PushNull();
}
double x = 0d;
double y = 0d;
ScriptObject holder;
error = point.GetValue(evaluator, point, ManifestStrings.ResolveString(-42041456), out value, out holder) ?? value.ToNumber(evaluator, out x) ?? point.GetValue(evaluator, point, ManifestStrings.ResolveString(-42041368), out value, out holder) ?? value.ToNumber(evaluator, out y);
if (error != null) {
return evaluator.NullToUndefined(error);
}
AffineMatrix3 matrix = null;
// The walk starts at the node and climbs through GetParent until it reaches the root, folding in
// each owner's matrix as the outer factor, so the product runs from the root's transform down to
// the node's.
NamedChildContainer container = node;
do {
AtomBase owner = container.GetOwner();
if (owner != null && owner._strokePaint != null) {
if (matrix != null) {
matrix = new AffineMatrix3(owner._strokePaint, matrix);
} else {
// The first matrix found is copied with Clone or taken from GetBounds, so the inversion below does
// not change the owner's own matrix.
matrix = owner._strokePaint as AffineMatrix3;
matrix = matrix == null ? owner._strokePaint.GetBounds() : matrix.Clone();
}
}
container = container.GetParent();
} while (container != null);
// When no node on the chain has a matrix, the point is left unchanged.
if (matrix == null) {
return evaluator.PushNull();
}
matrix.Invert();
matrix.TransformPoint(x, y, out x, out y);
error = point.SetValue(evaluator, ManifestStrings.ResolveString(-42041456), new NumberValue(x)) ?? point.SetValue(evaluator, ManifestStrings.ResolveString(-42041368), new NumberValue(y));
if (error != null) {
return evaluator.NullToUndefined(error);
}
return evaluator.PushNull();
}
private Expression2 ApplyTransform(Evaluator2 evaluator, ref CallArgs args) {
SequenceNode node = AsSource(args.GetTarget());
if (node == null) {
return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043524));
}
if (args.GetArgumentCount() <= 0u) {
return evaluator.PushNull();
}
Expression2 value;
Expression2 error = args.GetArgument(evaluator, 0u, out value);
if (error != null) {
return evaluator.NullToUndefined(error);
}
ScriptObject point = value as ScriptObject;
if (point == null) {
return evaluator.PushNull();
}
double x = 0d;
double y = 0d;
ScriptObject holder;
error = point.GetValue(evaluator, point, ManifestStrings.ResolveString(-42041456), out value, out holder) ?? value.ToNumber(evaluator, out x) ?? point.GetValue(evaluator, point, ManifestStrings.ResolveString(-42041368), out value, out holder) ?? value.ToNumber(evaluator, out y);
if (error != null) {
return evaluator.NullToUndefined(error);
}
// Unlike TransformPoint, each ancestor's matrix is applied to the point directly, innermost first,
// which maps the point forward from the node's space toward the root without building a combined
// matrix.
NamedChildContainer container = node;
do {
AtomBase owner = container.GetOwner();
if (owner != null && owner._strokePaint != null) {
owner._strokePaint.GetBounds().TransformPoint(x, y, out x, out y);
}
container = container.GetParent();
} while (container != null);
error = point.SetValue(evaluator, ManifestStrings.ResolveString(-42041456), new NumberValue(x)) ?? point.SetValue(evaluator, ManifestStrings.ResolveString(-42041368), new NumberValue(y));
if (error != null) {
return evaluator.NullToUndefined(error);
}
return evaluator.PushNull();
}
private Expression2 SetClipPath(Evaluator2 evaluator, ref CallArgs args) {
SequenceNode node = AsSource(args.GetTarget());
if (node == null) {
return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043584));
}
if (args.GetArgumentCount() <= 0u) {
return evaluator.PushNull();
}
Expression2 value;
Expression2 error = args.GetArgument(evaluator, 0u, out value);
if (error != null) {
return evaluator.NullToUndefined(error);
}
// Passing the empty null value removes the existing link; a value that does not resolve to a node
// is ignored, and the existing link is kept.
if (ReferenceEquals(value, NullValue.Empty)) {
node.Unlink();
return evaluator.PushNull();
}
SequenceNode mask = AsSource(value as ScriptObject);
if (mask != null) {
node.Link(mask);
}
return evaluator.PushNull();
}
private Expression2 GetBounds(Evaluator2 evaluator, ref CallArgs args) {
SequenceNode node = AsSource(args.GetTarget());
if (node == null) {
return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043566));
}
// The optional argument 0 names a reference node, and the bounds are given in that node's space;
// with no argument, target stays null and the bounds use the node's effective transform.
ElementBinding target = null;
if (args.GetArgumentCount() > 0u) {
Expression2 value;
Expression2 error = args.GetArgument(evaluator, 0u, out value) ?? evaluator.ResolveReference(value, out target);
if (error != null) {
return evaluator.NullToUndefined(error);
}
}
AffineMatrix3 matrix = null;
// When the target is the node itself the matrix stays null, so the bounds come back in the node's
// own space.
if (!ReferenceEquals(target, node)) {
matrix = node.GetEffectiveTransform();
if (target != null) {
AffineMatrix3 inverse = target.GetEffectiveTransform();
if (inverse != null) {
inverse.Invert();
// The inverse of the target's transform is composed with the node's transform, so points go from
// the node's space to the stage and then into the target's space.
matrix = matrix == null ? inverse : new AffineMatrix3(inverse, matrix);
}
}
}
Rectangle2 bounds = node.GetHitResult(evaluator, matrix);
ScriptObject result = new ScriptObject(evaluator.GetEnvironment());
// A node with no bounds still returns an object, but one with no members.
if (bounds == null) {
return evaluator.PushOrNull(result);
}
// The four members are the left, top, right and bottom edges; stored X = 200 and Width = 100 give
// a left edge of 10 and a right edge of 15.
result.AddMember(ManifestStrings.ResolveString(-42044413), new NumberValue(bounds.X / 20d));
result.AddMember(ManifestStrings.ResolveString(-42044386), new NumberValue(bounds.Y / 20d));
result.AddMember(ManifestStrings.ResolveString(-42044395), new NumberValue((bounds.X + bounds.Width) / 20d));
result.AddMember(ManifestStrings.ResolveString(-42044320), new NumberValue((bounds.Y + bounds.Height) / 20d));
return evaluator.PushOrNull(result);
}
private Expression2 HitTest(Evaluator2 evaluator, ref CallArgs args) {
SequenceNode node = AsSource(args.GetTarget());
if (node == null) {
return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043486));
}
uint count = args.GetArgumentCount();
if (count <= 0u) {
return evaluator.PushBool(false);
}
ElementBinding target = null;
Expression2 value;
// Argument 0 is first tried as a reference to another node; if it does not resolve to one, it is
// later treated as the x coordinate.
Expression2 error = args.GetArgument(evaluator, 0u, out value) ?? evaluator.ResolveReference(value, out target);
if (error != null) {
return evaluator.NullToUndefined(error);
}
if (target != null) {
AffineMatrix3 matrix = null;
// The target's bounds are mapped from its own space into the node's space before the node tests
// them for overlap.
if (!ReferenceEquals(target, node)) {
matrix = target.GetEffectiveTransform();
AffineMatrix3 inverse = node.GetEffectiveTransform();
if (inverse != null) {
inverse.Invert();
matrix = matrix == null ? inverse : new AffineMatrix3(inverse, matrix);
}
}
Rectangle2 bounds = target.GetHitResult(evaluator, matrix);
if (bounds == null) {
return evaluator.PushBool(false);
}
return evaluator.PushBool(node.HitTest(evaluator, bounds));
}
// The coordinate form needs both x and y; a single non-reference argument gives false.
if (count <= 1u) {
return evaluator.PushBool(false);
}
double x;
error = value.ToNumber(evaluator, out x);
if (error != null) {
return evaluator.NullToUndefined(error);
}
// Both coordinates are scaled by 20 before the inverse of the node's transform brings them into
// node space.
x *= 20d;
double y = 0d;
error = args.GetArgument(evaluator, 1u, out value) ?? value.ToNumber(evaluator, out y);
if (error != null) {
return evaluator.NullToUndefined(error);
}
y *= 20d;
AffineMatrix3 transform = node.GetEffectiveTransform();
if (transform != null) {
if (!transform.IsRotated()) {
return evaluator.PushBool(false);
}
transform.Invert();
transform.TransformPoint(x, y, out x, out y);
}
return evaluator.PushBool(node.HitTest(evaluator, x, y));
}
private Expression2 ResetStyle(Evaluator2 evaluator, ref CallArgs args) {
ActionBuilder builder = ActionBuilder.AsBuilder(args.GetTarget());
SequenceNode node = AsSource(args.GetTarget());
if (node == null) {
return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043460));
}
// The path groups, the pending fill in cursorState and the stroke in source are all cleared
// together.
node.GetChildSet().SetGroups(null);
builder.cursorState = null;
builder.source = null;
return evaluator.PushNull();
}
private Expression2 ParseStyle(Evaluator2 evaluator, ref CallArgs args) {
ActionBuilder builder = ActionBuilder.AsBuilder(args.GetTarget());
if (builder == null) {
return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043512));
}
uint count = args.GetArgumentCount();
if (count <= 0u) {
builder.source = null;
return evaluator.PushNull();
}
Expression2 value;
Expression2 error = args.GetArgument(evaluator, 0u, out value);
if (error != null) {
return evaluator.NullToUndefined(error);
}
int thickness;
// An Undefined thickness gives -1, which later clears the stroke instead of setting one.
if (ReferenceEquals(value, Undefined.Instance)) {
thickness = -1;
} else {
error = value.ToInt32(evaluator, out thickness);
if (error != null) {
return evaluator.NullToUndefined(error);
}
// Thickness is clamped to the range 0 to 255 and scaled by 20: 3 gives 60, 300 gives 5100 and -2
// gives 0.
if (thickness > 255) {
thickness = 5100;
} else if (thickness <= 0) {
thickness = 0;
} else {
thickness *= 20;
}
}
Color32 color;
if (count <= 1u) {
color = Color32.Black();
} else {
error = args.GetArgument(evaluator, 1u, out value);
if (error != null) {
return evaluator.NullToUndefined(error);
}
int argb;
if (ReferenceEquals(value, Undefined.Instance)) {
// The color is forced to full opacity by setting the top byte, and argument 2 may then lower that
// byte.
argb = -16777216;
} else {
error = value.ToInt32(evaluator, out argb);
if (error != null) {
return evaluator.NullToUndefined(error);
}
argb |= -16777216;
}
if (count > 2u) {
error = args.GetArgument(evaluator, 2u, out value);
if (error != null) {
return evaluator.NullToUndefined(error);
}
if (!ReferenceEquals(value, Undefined.Instance)) {
int alpha;
error = value.ToInt32(evaluator, out alpha);
if (error != null) {
return evaluator.NullToUndefined(error);
}
// Alpha is a percentage that is turned into a byte with rounding; 50 gives (12750 + 50) / 100 =
// 128, so the mask keeps an alpha of 0x80, while a value of 0 or less clears the alpha byte and
// 100 or more leaves it opaque.
if (alpha <= 0) {
argb &= 16777215;
} else if (alpha < 100) {
argb &= (alpha * 255 + 50) / 100 << 24 | 16777215;
}
}
}
color = Color32.FromArgb(argb);
}
// With at most three arguments a simpler style holding only weight and color is stored, and the
// flags, caps, join and miter limit below are skipped.
if (count <= 3u) {
if (thickness < 0) {
builder.source = null;
} else {
LinkHolder holder = new LinkHolder();
holder.Weight = (ushort)thickness;
holder.Link = color;
builder.source = holder;
}
return evaluator.PushNull();
}
StrokeFlags2 flags = default(StrokeFlags2);
error = args.GetArgument(evaluator, 3u, out value);
if (error != null) {
return evaluator.NullToUndefined(error);
}
// Argument 3 is read by truthiness alone, and a true value turns on pixel hinting.
if (value.ToBool()) {
flags.SetPixelHinting(true);
}
string text;
bool lowered;
if (count > 4u) {
error = args.GetArgument(evaluator, 4u, out value);
if (error != null) {
return evaluator.NullToUndefined(error);
}
if (!ReferenceEquals(value, Undefined.Instance)) {
error = value.ToText(evaluator, out text);
if (error != null) {
return evaluator.NullToUndefined(error);
}
lowered = false;
// Each keyword is first compared exactly; if nothing matches and the text is at most 10 characters
// long, it is lowered once and compared again, and a second miss leaves both scale flags off.
while (true) {
if (text == ManifestStrings.ResolveString(-42044289)) {
break;
}
if (text == ManifestStrings.ResolveString(-42044344)) {
flags.SetNoVertScale(true);
break;
}
if (text == ManifestStrings.ResolveString(-42044325)) {
flags.SetNoHorzScale(true);
break;
}
if (text == ManifestStrings.ResolveString(-42044248)) {
flags.SetNoVertScale(true);
flags.SetNoHorzScale(true);
break;
}
if (lowered || text.Length > 10) {
break;
}
lowered = true;
text = text.ToLowerInvariant();
}
}
}
if (count > 5u) {
error = args.GetArgument(evaluator, 5u, out value);
if (error != null) {
return evaluator.NullToUndefined(error);
}
if (!ReferenceEquals(value, Undefined.Instance)) {
error = value.ToText(evaluator, out text);
if (error != null) {
return evaluator.NullToUndefined(error);
}
// A cap keyword that does not match keeps the Round default, and the same cap is applied to both
// the start and end of the stroke.
AlignmentKind cap = AlignmentKind.Round;
lowered = false;
while (true) {
if (text == ManifestStrings.ResolveString(-42044248)) {
cap = AlignmentKind.None;
break;
}
if (text == ManifestStrings.ResolveString(-42044249)) {
cap = AlignmentKind.Square;
break;
}
if (text == ManifestStrings.ResolveString(-42044240)) {
cap = AlignmentKind.Round;
break;
}
if (lowered || text.Length > 6) {
break;
}
lowered = true;
text = text.ToLowerInvariant();
}
flags.SetStartCap(cap);
flags.SetEndCap(cap);
}
}
if (count > 6u) {
error = args.GetArgument(evaluator, 6u, out value);
if (error != null) {
return evaluator.NullToUndefined(error);
}
if (!ReferenceEquals(value, Undefined.Instance)) {
error = value.ToText(evaluator, out text);
if (error != null) {
return evaluator.NullToUndefined(error);
}
// A join keyword is lowered and retried only when it is exactly five characters long; otherwise an
// unmatched keyword keeps Round.
BlendMode join = BlendMode.Round;
lowered = false;
while (true) {
if (text == ManifestStrings.ResolveString(-42044276)) {
join = BlendMode.Bevel;
break;
}
if (text == ManifestStrings.ResolveString(-42044264)) {
join = BlendMode.Miter;
break;
}
if (text == ManifestStrings.ResolveString(-42044240)) {
join = BlendMode.Round;
break;
}
if (lowered || text.Length != 5) {
break;
}
lowered = true;
text = text.ToLowerInvariant();
}
flags.SetJoin(join);
}
}
FixedPoint3 limit = default(FixedPoint3);
// The miter limit defaults to 3, and a given value is clamped to 1 to 255 and stored as a real
// number between those bounds; NaN fails every comparison and falls to 3.
if (count <= 7u) {
limit.SetInteger(3);
} else {
error = args.GetArgument(evaluator, 7u, out value);
if (error != null) {
return evaluator.NullToUndefined(error);
}
if (ReferenceEquals(value, Undefined.Instance)) {
limit.SetInteger(3);
} else {
double miter;
error = value.ToNumber(evaluator, out miter);
if (error != null) {
return evaluator.NullToUndefined(error);
}
if (miter >= 255d) {
limit.SetInteger(255);
} else if (miter <= 1d) {
limit.SetInteger(1);
} else if (miter > 1d) {
limit.SetReal(miter);
} else {
limit.SetInteger(3);
}
}
}
// An Undefined thickness still reads every argument for conversion errors before it clears the
// stroke.
if (thickness < 0) {
builder.source = null;
return evaluator.PushNull();
}
LayerInfo style = new LayerInfo();
style.Weight = (ushort)thickness;
style.transform = flags;
style.scale = limit;
SolidFill fill = new SolidFill();
fill.Brush = color;
style.clip = fill;
builder.source = style;
return evaluator.PushNull();
}
private Expression2 SetGradientStops(Evaluator2 evaluator, ref CallArgs args) {
ActionBuilder builder = ActionBuilder.AsBuilder(args.GetTarget());
SequenceNode node = AsSource(args.GetTarget());
if (node == null) {
return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044358), ManifestStrings.ResolveString(-42043496));
}
uint count = args.GetArgumentCount();
if (count <= 0u) {
// With no argument, or an Undefined color, the pending fill is cleared; otherwise an opaque color
// is built, with argument 1 as an optional alpha percentage handled as in ParseStyle.
builder.cursorState = null;
} else {
Expression2 value;
Expression2 error = args.GetArgument(evaluator, 0u, out value);
if (error != null) {
return evaluator.NullToUndefined(error);
}
if (ReferenceEquals(value, Undefined.Instance)) {
builder.cursorState = null;
} else {
int argb;
error = value.ToInt32(evaluator, out argb);
if (error != null) {
return evaluator.NullToUndefined(error);
}
argb |= -16777216;
if (count > 1u) {
error = args.GetArgument(evaluator, 1u, out value);
if (error != null) {
return evaluator.NullToUndefined(error);
}
if (!ReferenceEquals(value, Undefined.Instance)) {
int alpha;
error = value.ToInt32(evaluator, out alpha);
if (error != null) {
return evaluator.NullToUndefined(error);
}
if (alpha <= 0) {
argb &= 16777215;
} else if (alpha < 100) {
argb &= (alpha * 255 + 50) / 100 << 24 | 16777215;
}
}
}
SolidFill fill = new SolidFill();
fill.Brush = Color32.FromArgb(argb);
builder.cursorState = fill;
}
}
// When the last path of the last group already has segments, AppendSegmentStop is called for it
// with that group; an empty path or no groups at all leaves the paths as they are.
List<List<PathBuilder2>> groups = node.GetChildSet().GetGroups();
if (groups != null && groups.Count > 0) {
List<PathBuilder2> last = groups[groups.Count - 1];
PathBuilder2 path = last[last.Count - 1];
if (path.SegmentList.Count > 0) {
AppendSegmentStop(last, path);
}
}
return evaluator.PushNull();
}
}
}
}
