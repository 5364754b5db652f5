using System;

partial class PointD2
{
    internal NativePoint nativePoint;

    internal PointD2(NativePoint point, PointD2 parent, object owner)
    {
        nativePoint = point;
    }

    internal void SetContext(UnitType unit, bool fromTop, XRect2 reference, bool flag)
    {
        nativePoint.SetContext(unit.ToString(), fromTop, (reference != null) ? reference.nativeRect.GetHandle() : IntPtr.Zero, flag);
        GC.KeepAlive(reference);
        GC.KeepAlive(this);
    }

    public string Text
    {
        get
        {
            if (!nativePoint.IsSatisfied())
            {
                return nativePoint.GetString();
            }
            NativePoint point = NativePoint.Create();
            try
            {
                point.SetX(_x);
                point.SetY(_y);
                return point.GetString();
            }
            finally
            {
                point.Commit();
            }
        }
        set
        {
            if (!nativePoint.IsSatisfied())
            {
                nativePoint.SetText(value);
                return;
            }
            NativePoint point = NativePoint.Create();
            try
            {
                point.SetText(value);
                _x = point.GetX();
                _y = point.GetY();
            }
            finally
            {
                point.Commit();
            }
        }
    }

    public string Value { get { return Text; } set { Text = value; } }
}
