/// <summary>
/// IValueSource that also hands out a typed IValueSource2 enumerator over T0 values.
/// </summary>
internal interface EnumerableBase<T0> : IValueSource
{
	IValueSource2<T0> GetEnumerator();
}
