/*
 * Pairs a SymbolReference handle with a class-typed value. A slot whose handle is null counts as
 * null, which is the state Empty returns.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct Slot<T>
    where T : class
{
    public SymbolReference Handle;
    public T Value;

    public Slot(SymbolReference handle, T value)
    {
        Handle = handle;
        Value = value;
    }

    public static Slot<T> Empty()
    {
        return default(Slot<T>);
    }

    public bool IsNull()
    {
        return Handle == null;
    }
}
