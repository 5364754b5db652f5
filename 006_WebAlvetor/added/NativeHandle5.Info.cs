// Restored for the build: the string getter of the document handle, missing from every copy beside
// its setters; it calls NDoc_GetInfo the way they call NDoc_SetInfo. AddObject and the page number likewise.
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
