/// <summary>
/// Maps keys to families returned by reference, so callers can edit them in place.
/// </summary>
internal interface IFontAccessor<T0, T1> where T1 : IStringAccessor<T1>
{
	ref T1 GetFamily(T0 key);
	T0 NewFontFamily();
}
