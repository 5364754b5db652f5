/// <summary>
/// Hit tester for things with no hit area: it never produces a hit shape and never reports
/// containment, whatever frame, point or shape is given.
/// </summary>
internal abstract class NullGeometryHitTester
    : GeometryHitTester {
              public ImageSource Surface;
                                                            protected NullGeometryHitTester() {
    }


    public override Operand2 CreateHitShape(EvalContext context, ushort frame, Matrix2 matrix) {
        return null; }


    public override bool Contains(EvalContext context, ushort frame, double x, double y) {
        return false; }


    public override bool Contains(EvalContext context, ushort frame, Operand2 shape) {
        return false; } }
