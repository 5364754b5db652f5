using System;

// Restored for the build: PointD2's native binding, Document2's drawing position (DrawPosition/TextPosition), after
// XRect2's native rect (dxlhajtuvwo.lkba.cs), which the document binds the same way in the same statements:
// - PointD2(point, parent, owner): `new PointD2(nativeDocument.GetMargin(), null, null)` beside
//   `new XRect2(nativeDocument.GetPadding(), null, null)`; dtk is the bound NativePoint (`dad`), handed to
//   NativeHandle5.SetMargin and detached by the setter as XRect2's agax is.
// - dto(units, fromTop, reference, flag): the twin of XRect2.Apply(units, fromTop, reference, flag, document) in the
//   same setter/UpdateUnits lines: NPoint_SetContext(unit name, flag, reference rect handle, flag) as Apply calls
//   NRect_SetContext (the point's entry point has no drawing-position argument).
// - Text / Value: the point as text (TextLabelElement sets the document's position as `DrawPosition.Value = <text>`,
//   ValueParser fills `new PointD2()` from "x<sep>y" through Text): NPoint_get_String / put_String. A point not bound
//   to a native point is read and written through a short-lived native point, so both forms use the engine's text
//   format (the older copy's point is always native).
partial class PointD2
{
    internal NativePoint dtk;

    internal PointD2(NativePoint point, PointD2 parent, object owner)
    {
        dtk = point;
    }

    internal void dto(UnitType unit, bool fromTop, XRect2 reference, bool flag)
    {
        dtk.SetContext(unit.ToString(), fromTop, (reference != null) ? reference.nativeRect.GetHandle() : IntPtr.Zero, flag);
        GC.KeepAlive(reference);
        GC.KeepAlive(this);
    }

    public string Text
    {
        get
        {
            if (!dtk.IsSatisfied())
            {
                return dtk.GetString();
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
            if (!dtk.IsSatisfied())
            {
                dtk.SetText(value);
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
