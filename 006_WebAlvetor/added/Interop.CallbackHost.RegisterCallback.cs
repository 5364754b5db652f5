// Restored for the build: CallbackHost.RegisterCallback (missing from every copy: the 030 copy calls it under an obfuscated
// name and lacks it too), written from its two callers and the notes around it: a new callback takes a slot holding one
// reference and the data value the engine will hand back to OnNativeCall, which resolves the slot from that value (on
// 32-bit its low 16 bits) and rejects it unless the slot's stored handle is the same value; the slot index is returned
// and the caller has the native function created. A callback already registered gains a reference and hands out its
// existing native function (returned as ~index, the form GetCallbackValue and WriteProperty test); Int32.MinValue, which
// GetCallbackValue turns into null, stands for a callback that has no function to hand out (none given, or its creation
// is still pending).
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
