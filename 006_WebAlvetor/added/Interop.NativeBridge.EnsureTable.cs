internal static partial class Interop
{
	internal abstract partial class NativeBridge
	{
		protected static void EnsureTable(ref ParallelKeyValueList<object, System.IntPtr> table)
		{
			if (table == null)
			{
				table = new ParallelKeyValueList<object, System.IntPtr>();
			}
		}
	}
}
