/// <summary>
/// A status holder and state source whose GetState hides the inherited one with a typed result.
/// </summary>
internal interface IIndexedStore<T> : IStatusHolder, IStateSource
{
	new T GetState();
}
