internal partial struct Triple<T0, T1>
{
	public T0 FillStyle { get { return First; } set { First = value; } }
	public T0 AltFillStyle { get { return Second; } set { Second = value; } }
	public T1 LineStyle { get { return Third; } set { Third = value; } }
}
