partial class ActionResolver
{
	private sealed class ComparerCache
	{
		public static readonly ComparerCache Instance = new ComparerCache();

		public static NativeCallback Cached;

		internal void Compare(nint record, nint result)
		{
		}
	}
}
