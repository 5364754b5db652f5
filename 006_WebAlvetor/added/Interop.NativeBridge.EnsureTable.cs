// Restored for the build: NativeBridge.EnsureTable(ref table), called by MarshalValue (its own and CallbackHost's,
// 14 times) just before `table.Append(value, handle)`: the table of values already marshalled is null until the
// first value is added (the lookups before it read `table == null ? -1 : table.IndexOfKey(...)`), so it is created
// there.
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
