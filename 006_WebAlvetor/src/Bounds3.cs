/*
 * Stores an axis-aligned rectangle as a top-left corner plus width and height in doubles, with
 * corner accessors, value equality, bounding-box growth and intersection. An empty box has X and Y
 * at positive infinity and Width and Height at negative infinity. Empty and SetEmpty produce that
 * box, Include treats a negative-infinity width or height as empty, and Intersect writes the empty
 * values back when an axis has no overlap. To accumulate the smallest enclosing box, call SetEmpty
 * once and then Include for each point or rectangle.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// 图元边框
/// </summary>
[StructLayout( LayoutKind.Auto )]
internal partial struct Bounds3 : IEquatable<Bounds3> {
    /// <summary>
    /// 左上角，X坐标
    /// </summary>
    public double X;
    /// <summary>
    /// 左上角，Y坐标
    /// </summary>
    public double Y;
    /// <summary>
    /// 宽度
    /// </summary>
    public double Width;
    /// <summary>
    /// 高度
    /// </summary>
    public double Height;

    public Bounds3( double x, double y, double w, double h ) {
        X = x;
        Y = y;
        Width = w;
        Height = h;
    }

    /// <summary>
    /// 坐标为正无穷大、尺寸为负无穷大的本类型对象
    /// </summary>
    public static Bounds3 Empty()
        => new( double.PositiveInfinity, double.PositiveInfinity, double.NegativeInfinity, double.NegativeInfinity );

    /// <summary>
    /// 当前对象所有坐标和尺寸是否均为有效数值
    /// </summary>
    public bool IsFinite()
        => NumericHelper.IsFiniteValue( X ) && NumericHelper.IsFiniteValue( Y ) && NumericHelper.IsFiniteValue( Width ) && NumericHelper.IsFiniteValue( Height );

    /// <summary>
    /// 当前对象的宽高是否均不为零且不为负无穷大
    /// </summary>
    public bool HasArea()
        => Math.Abs( Width ) > float.Epsilon && !double.IsNegativeInfinity( Width )
        && Math.Abs( Height ) > float.Epsilon && !double.IsNegativeInfinity( Height );

    /// <summary>
    /// 获取宽高
    /// </summary>
    public DoublePoint Size()
        => new( Width, Height );

    /// <summary>
    /// 设置宽高
    /// </summary>
    public void SetSize( DoublePoint size ) {
        Width = size.X;
        Height = size.Y;
    }

    /// <summary>
    /// 获取边框左上角坐标
    /// </summary>
    public PointD Position()
        => new( X, Y );

    /// <summary>
    /// 设置边框左上角坐标
    /// </summary>
    public void SetPosition( PointD loc ) {
        X = loc.X;
        Y = loc.Y;
    }

    /// <summary>
    /// 获取边框右上角坐标
    /// </summary>
    public PointD TopRightCorner()
        => new( X + Width, Y );

    /// <summary>
    /// 获取边框左下角坐标
    /// </summary>
    public PointD BottomLeftCorner()
        => new( X, Y + Height );

    /// <summary>
    /// 获取边框右下角坐标
    /// </summary>
    public PointD BottomRightCorner()
        => new( X + Width, Y + Height );

    /// <summary>
    /// 确定指定的对象是否等于当前对象
    /// </summary>
    public override bool Equals( object obj ) {
        return base.Equals( obj );
    }

    /// <summary>
    /// 返回此实例的哈希代码。
    /// </summary>
    public override int GetHashCode() {
        return base.GetHashCode();
    }

    /// <summary>
    /// 表示测试两个矩形结构是否等效
    /// </summary>
    public bool Equals( Bounds3 other )
        => X.Equals( other.X ) && Y.Equals( other.Y ) && Width.Equals( other.Width ) && Height.Equals( other.Height );

    /// <summary>
    /// 表示测试两个矩形结构是否等效
    /// </summary>
    public static bool operator ==( Bounds3 left, Bounds3 right )
        => left.X.Equals( right.X ) && left.Y.Equals( right.Y ) && left.Width.Equals( right.Width ) && left.Height.Equals( right.Height );

    /// <summary>
    /// 表示测试两个矩形结构是否不等效
    /// </summary>
    public static bool operator !=( Bounds3 left, Bounds3 right )
        => !(left.X.Equals( right.X ) && left.Y.Equals( right.Y ) && left.Width.Equals( right.Width ) && left.Height.Equals( right.Height ));

    /// <summary>
    /// 使当前对象坐标为正无穷大、尺寸为负无穷大<para/>
    /// 这组值对“求最小包络计算”是有用的初始值
    /// </summary>
    public void SetEmpty() {
        // Include checks each axis for negative infinity, so the first point or rectangle it
        // receives replaces that axis instead of growing it.
        Y = X = double.PositiveInfinity;
        Height = Width = double.NegativeInfinity;
    }

    /// <summary>
    /// 将指定点并入，使之成为包络
    /// </summary>
    public void Include( PointD pt ) {
        // Each axis is handled separately. An empty axis collapses to the point with zero extent.
        // A point left of the box moves X and widens the box, a point right of it only widens it,
        // and a point inside leaves the axis unchanged.
        if ( double.IsNegativeInfinity( Width ) ) {
            Width = 0;
            X = pt.X;
        }
        else if ( X > pt.X ) {
            // Example: a box with X=10 and Width=5 (10 to 15) and a point at X=4 give Width 5+6=11
            // and X=4, so the box spans 4 to 15.
            Width += X - pt.X;
            X = pt.X;
        }
        else if ( pt.X > X + Width ) {
            // Example: the same box and a point at X=20 give Width 20-10=10, so the box spans 10
            // to 20.
            Width = pt.X - X;
        }

        // The vertical axis follows the same rules. The return only skips the growth checks for a
        // height that was just set to zero.
        if ( double.IsNegativeInfinity( Height ) ) {
            Height = 0;
            Y = pt.Y;
            return;
        }
        if ( Y > pt.Y ) {
            Height += Y - pt.Y;
            Y = pt.Y;
        }
        else if ( pt.Y > Y + Height ) {
            Height = pt.Y - Y;
        }
    }

    /// <summary>
    /// 将指定矩形并入，使之成为包络
    /// </summary>
    public void Include( in Bounds3 rect ) {
        // If this box has no horizontal extent yet, it copies the rectangle's X and Width as they
        // are, even when the rectangle is itself empty. Otherwise an empty rectangle leaves the
        // axis unchanged.
        if ( double.IsNegativeInfinity( Width ) ) {
            Width = rect.Width;
            X = rect.X;
        }
        else if ( !double.IsNegativeInfinity( rect.Width ) ) {
            if ( X > rect.X ) {
                // Example: this box spans 10 to 15 and rect spans 0 to 20. Width becomes 5+10=15
                // with X=0, then rises to rect's 20 so the box reaches rect's right edge.
                Width += X - rect.X;
                X = rect.X;
                if ( Width < rect.Width )
                    Width = rect.Width;
            }
            else {
                // When rect starts at or right of X, only its right edge can extend the box. Rect
                // 12 to 30 against a box spanning 10 to 15 sets Width to 30-10=20.
                var n = rect.X + rect.Width;
                if ( n > X + Width )
                    Width = n - X;
            }
        }

        if ( double.IsNegativeInfinity( Height ) ) {
            Height = rect.Height;
            Y = rect.Y;
            return;
        }
        if ( !double.IsNegativeInfinity( rect.Height ) ) {
            if ( Y > rect.Y ) {
                Height += Y - rect.Y;
                Y = rect.Y;
                if ( Height < rect.Height ) {
                    Height = rect.Height;
                    return;
                }
            }
            else {
                var n = rect.Y + rect.Height;
                if ( n > Y + Height )
                    Height = n - Y;
            }
        }
    }

    /// <summary>
    /// 计算当前矩形与指定矩形的交集
    /// </summary>
    public void Intersect( Bounds3 rect ) {
        // On each axis the box keeps the larger left edge and the smaller right edge. If those
        // edges cross, the axis is set to the empty values, which survive the later minimum.
        // Example: this box spans 0 to 10 and rect spans 4 to 8, giving Width 10-4=6 at X=4, then
        // min(6, 4)=4, so the result spans 4 to 8.
        if ( X < rect.X ) {
            Width = X + Width - rect.X;
            if ( Width >= 0 )
                X = rect.X;
            else {
                X = double.PositiveInfinity;
                Width = double.NegativeInfinity;
            }
        }
        else {
            // rect is a by-value copy, so rewriting its Width affects only this call. The negated
            // >= check also treats a NaN overlap as empty. Example: this box spans 5 to 15 and
            // rect spans 0 to 8, so rect.Width becomes 3 and Width becomes min(10, 3)=3.
            rect.Width = rect.X + rect.Width - X;
            if ( !(rect.Width >= 0) ) {
                X = double.PositiveInfinity;
                Width = double.NegativeInfinity;
            }
        }
        if ( Width > rect.Width )
            Width = rect.Width;

        if ( Y < rect.Y ) {
            Height = Y + Height - rect.Y;
            if ( Height >= 0 )
                Y = rect.Y;
            else {
                Y = double.PositiveInfinity;
                Height = double.NegativeInfinity;
            }
        }
        else {
            rect.Height = rect.Y + rect.Height - Y;
            if ( !(rect.Height >= 0) ) {
                Y = double.PositiveInfinity;
                Height = double.NegativeInfinity;
            }
        }
        if ( Height > rect.Height )
            Height = rect.Height;
    }
}
