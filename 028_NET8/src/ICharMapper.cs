/// <summary>
/// Encodes characters to values of type T and decodes them back, with TryDecode reporting failure.
/// </summary>
internal interface ICharMapper<T>
{
	T Encode(char value);

	bool Contains(T value);

	bool TryDecode(T value, out char result);
}
