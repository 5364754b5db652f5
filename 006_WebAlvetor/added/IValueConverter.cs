internal partial interface IValueConverter<T, T2>
{
	T2 Convert(T start);
	PointD Convert(ushort index, T start);
}
