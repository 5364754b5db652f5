/*
 * Converts values to a stored form and back, with one method for each direction.
 */
#pragma warning disable 1591

internal interface IStoredValueConverter<TValue, TStored>
{
#region Methods

	TValue FromStored(TStored aVal);

	TStored ToStored(TValue aVal);

	#endregion
}
