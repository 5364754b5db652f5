// Restored for the build: a shape path's style triple read and written under its style names by the script drawing
// API (org.mozilla.javascript.Context2: `path.StyleMap.LineStyle = builder.source` (a NumericSlotBase, the one T1
// slot), `FillStyle = builder.cursorState`, `AltFillStyle = null`). The shape readers fill First, Second, Third from the
// record's fill style 0, fill style 1 and line style (DualListCache: HasFillStyle0 -> First, HasFillStyle1 -> Second,
// HasLineStyle -> Third): FillStyle = First, AltFillStyle = Second, LineStyle = Third.
internal partial struct Triple<T0, T1>
{
	public T0 FillStyle { get { return First; } set { First = value; } }
	public T0 AltFillStyle { get { return Second; } set { Second = value; } }
	public T1 LineStyle { get { return Third; } set { Third = value; } }
}
