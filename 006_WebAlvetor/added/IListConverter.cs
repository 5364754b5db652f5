internal partial interface IListConverter<T, T2>
{
	T2 ConvertList();
}
