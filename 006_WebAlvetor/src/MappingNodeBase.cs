/*
 * Geometry node whose bounds transform and hit tests all delegate to base helpers using its target
 * field, ignoring the evaluator and index arguments.
 */
using System.Collections.Generic;

internal abstract class MappingNodeBase : GeometryBase
{
      public Bounds2 target;
      public TransformState style;
      public List<TextRun> segments;

      protected MappingNodeBase()
            : base()
      {
      }

      public override Rectangle2 TransformRect(Evaluator2 evaluator, ushort index, AffineMatrix3 matrix) => this.TransformRect(this.target, matrix);

      public override bool ContainsPoint(Evaluator2 evaluator, ushort index, double x, double y) => this.ContainsPoint(this.target, x, y);

      public override bool IntersectsRect(Evaluator2 evaluator, ushort index, Rectangle2 rect) => this.IntersectsRect(this.target, rect);
}
