/// <summary>
/// Base for hit testing during script evaluation. Subclasses implement frame-aware shape creation
/// and containment, and they can use the protected helpers that work on a BoundingBox. Those
/// helpers turn a box into a transformed hit shape, test a point against a box, and test a shape
/// for overlap with a box.
/// </summary>
internal abstract class GeometryHitTester
    : ShortOperandBase {
              public abstract Operand2 CreateHitShape(EvalContext context, ushort frame, Matrix2 matrix);
                    public abstract bool Contains(EvalContext context, ushort frame, double x, double y);
                                          public abstract bool Contains(EvalContext context, ushort frame, Operand2 shape);
                                                                                                          protected GeometryHitTester() {
    }


    protected Operand2 CreateHitShape(BoundingBox box, Matrix2 matrix) {
        // With no matrix the box is used as is; a matrix that cannot transform yields null instead
        // of a shape.
        if (matrix == null) {
            return new Operand2(box); }

        if (!matrix.CanTransform()) {
            return null; }

        Operand2 shape;
        shape = new Operand2();
        matrix.TransformRect((double) box.X, (double) box.Y, (double) box.Width, (double) box.Height, out shape.X, out shape.Y, out shape.Width, out shape.Height);
        return shape; }


    protected bool Contains(BoundingBox box, double x, double y) {
        // Half-open test: the left and top edges are inside, the right and bottom edges are not,
        // so with X of 0 and a right edge of 10, x = 10 misses.
        return x >= box.GetX() && x < box.GetRight() && y >= box.GetY() && y < box.GetBottom(); }


    protected bool Contains(BoundingBox box, Operand2 shape) {
        double left;
        double right = shape.X + shape.Width;
        // Negative width or height is normalized first: X of 5 with width -3 gives left 2 and
        // right 5.
        if (shape.X <=  right) {
            left = shape.X; }
        else {
            left = right;
            right = shape.X; }

        double top;
        double bottom = shape.Y + shape.Height;
        if (shape.Y <=  bottom) {
            top = shape.Y; }
        else {
            top = bottom;
            bottom = shape.Y; }

        // The inequalities are strict, so a shape that only touches an edge of the box does not
        // count as overlapping.
        return left < box.GetRight() && right > box.GetX() && top < box.GetBottom() && bottom > box.GetY(); } }
