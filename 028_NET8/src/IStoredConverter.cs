/// <summary>
/// Converts values to a stored form and back, with one method for each direction.
/// </summary>
internal interface IStoredConverter<TValue, TStored>
{
	TValue FromStored(TStored stored);

	TStored ToStored(TValue value);
}
