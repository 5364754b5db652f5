internal static partial class Interop
{
	internal sealed partial class CallbackHost<T0, T1>
	{
		private int RegisterCallback(System.Func<T0, object> callback, out System.IntPtr data)
		{
			data = System.IntPtr.Zero;
			if (callback == null)
			{
				return System.Int32.MinValue;
			}
			if (callbacks == null)
			{
				callbacks = CreateTable<System.Func<T0, object>, CallbackSlot>();
			}
			int index = callbacks.IndexOfKey(callback);
			if (index >= 0)
			{
				ref CallbackSlot slot = ref callbacks.ValueRef(index);
				if (slot.Value == null)
				{
					return System.Int32.MinValue;
				}
				slot.RefCount++;
				data = slot.Value.GetNativeHandle();
				return ~index;
			}
			index = callbacks.Count;
			data = new System.IntPtr(index);
			CallbackSlot created = default(CallbackSlot);
			created.RefCount = 1;
			created.Handle = data;
			callbacks.Append(callback, created);
			return index;
		}
	}
}
