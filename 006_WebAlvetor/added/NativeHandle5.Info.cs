using WebAlvetor.IG.Internal;

internal partial struct NativeHandle5
{
    public string GetStringAttribute(int field, string name, NativeCallDispatcher.DispatchCallback dispatch)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.GetInfo(handle, field, name, dispatch) : NativeMethods.GetInfo64(handle, field, name, dispatch);
    }

    public int AddObject(string content)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.AddObject(handle, content) : NativeMethods.AddObject64(handle, content);
    }

    public int GetPageNumber()
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.get_PageNumber(handle) : NativeMethods.get_PageNumber64(handle);
    }
}
