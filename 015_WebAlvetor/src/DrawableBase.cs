/*
 * Abstract base for drawable nodes that carry a painter, a render container and an optional clip
 * transform, and that map drawing and hit tests through that clip. Copy construction clones the
 * container and clip only when they are the concrete Operand and Matrix2 types; other
 * implementations are shared by reference. The GetOrCreate methods replace the container or clip
 * with a concrete object in place, so later edits go to the node's own instance. Subclasses supply
 * CreateClone for ICopyable and may override GetStackOffset, which is passed to every painter
 * call.
 */
using System;

abstract class DrawableBase : Node3, ICopyable
{
    public int Depth;
    public GeometryHitTester Painter;
    public IRenderContext Container;
    public ILayout Clip;
    public bool IsFixed;
    public bool IsDeferred;
    protected abstract DrawableBase CreateClone();
    public DrawableBase() { }

    public DrawableBase(DrawableBase source)
    {
        Depth = source.Depth;
        Painter = source.Painter;
        var operand = source.Container as Operand;
        IRenderContext container;
        if (operand != null)
        {
            container = operand.Clone();
        }
        else
        {
            container = source.Container;
        }
        Container = container;
        var matrix = source.Clip as Matrix2;
        ILayout clip;
        if (matrix != null)
        {
            clip = matrix.Clone();
        }
        else
        {
            clip = source.Clip;
        }
        Clip = clip;
        IsFixed = source.IsFixed;
        IsDeferred = source.IsDeferred;
    }

    /// <summary>
    /// True only when neither the clip nor the container is already a concrete Matrix2 or Operand
    /// and the node is not fixed.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsInteractive()
    {
        return !HasAttachedSource() && !IsFixed;
    }

    public bool HasAttachedSource()
    {
        return Clip is Matrix2 || Container is Operand;
    }

    /// <summary>
    /// The first call swaps Container for a concrete ValueProcessor: a new ColorTransform when it
    /// is empty, otherwise the matrix the current container produces.
    /// </summary>
    public ValueProcessor GetOrCreateContainer()
    {
        var processor = Container as ValueProcessor;
        if (processor != null)
        {
            return processor;
        }
        ValueProcessor created = Container == null ? new ColorTransform() : Container.GetMatrix();
        Container = created;
        return created;
    }

    public Matrix2 GetOrCreateClip()
    {
        var matrix = Clip as Matrix2;
        if (matrix != null)
        {
            return matrix;
        }
        Matrix2 created = Clip == null ? new Matrix2() : Clip.ToMatrix();
        Clip = created;
        return created;
    }

    public virtual ushort GetStackOffset()
    {
        return 0;
    }

    ICopyable ICopyable.Clone()
    {
        return CreateClone();
    }

    /// <summary>
    /// Returns null without a painter; with a clip, the clip alone is used when no transform is
    /// passed, otherwise it is combined with the given one.
    /// </summary>
    public Operand2 Draw(EvalContext context, Matrix2 transform)
    {
        if (Painter == null)
        {
            return null;
        }
        if (Clip != null)
        {
            if (transform == null)
            {
                transform = Clip.ToMatrix();
            }
            else
            {
                transform = new Matrix2(transform, Clip);
            }
        }
        return Painter.CreateHitShape(context, GetStackOffset(), transform);
    }

    public bool HitTest(EvalContext context, double x, double y)
    {
        if (Painter == null)
        {
            return false;
        }
        if (Clip != null)
        {
            // A clip that cannot be inverted maps no point back into local space, so the test
            // fails.
            if (!Clip.IsInvertible())
            {
                return false;
            }
            Matrix2 matrix = Clip as Matrix2;
            // Cloning before Invert leaves the stored clip unchanged while the point is mapped
            // into the painter's local space.
            matrix = (matrix == null) ? Clip.ToMatrix() : matrix.Clone();
            matrix.Invert();
            matrix.Transform(x, y, out x, out y);
        }
        return Painter.Contains(context, GetStackOffset(), x, y);
    }

    public bool HitTest(EvalContext context, Operand2 area)
    {
        if (Painter == null)
        {
            return false;
        }
        if (Clip != null)
        {
            if (!Clip.IsInvertible())
            {
                return false;
            }
            Matrix2 matrix = Clip as Matrix2;
            matrix = (matrix == null) ? Clip.ToMatrix() : matrix.Clone();
            matrix.Invert();
            // The mapped rectangle is written into area's own corner fields before the painter
            // test.
            matrix.TransformRect(area, out area.X1, out area.Y1, out area.X2, out area.Y2);
        }
        return Painter.Contains(context, GetStackOffset(), area);
    }
}
