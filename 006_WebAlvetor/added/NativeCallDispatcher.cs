using System.Runtime.InteropServices;

internal partial class NativeCallDispatcher
{
    internal delegate int DispatchCallback(NativeContext2 context, NativeSource source, nint buffer, nint inputTypes, int inputCount, nint stream, nint outputTypes, int outputCount);

    // The managed objects the engine's callbacks name by (context, native slot): ImageGlueHelpers.ApplyCultureSettings
    // attaches a format provider to the culture hook's slot with HookMode.SetObject (and, without a provider, has the
    // hook run once and then reset: InvokePinned leaves no object in the slot); the dispatchers (ValueConverter,
    // StreamInterop, ComDispatchHelper, MarshalDispatcher) resolve the handle at the start of the argument block with
    // GetObject and answer E_FAIL when it names nothing of the expected type. (HookMode was an enum; the code calls
    // its members as static methods.)
    private static readonly System.Collections.Generic.Dictionary<(NativeContext2, nint), object> objects = new System.Collections.Generic.Dictionary<(NativeContext2, nint), object>();

    public object GetObject(NativeContext2 context, nint pointer)
    {
        lock (objects)
        {
            objects.TryGetValue((context, pointer), out object value);
            return value;
        }
    }

    internal static class HookMode
    {
        public static void SetObject(NativeContext2 context, nint pointer, object value)
        {
            lock (objects)
            {
                objects[(context, pointer)] = value;
            }
        }

        public static void InvokePinned(NativeContext2 context, nint pointer)
        {
            lock (objects)
            {
                objects.Remove((context, pointer));
            }
        }
    }

    /// <summary>Copies count 32-bit type codes from native memory (its four callers take them as NativeArray[]).</summary>
    public static NativeArray[] ReadTypeArray(nint types, int count)
    {
        int[] codes = new int[count];
        if (count > 0) Marshal.Copy(types, codes, 0, count);
        NativeArray[] result = new NativeArray[count];
        for (int i = 0; i < count; i++) result[i] = (NativeArray)codes[i];
        return result;
    }
}
