using WebAlvetor.IG.Internal;

internal partial struct NativeHandle5
{
    public string InvokeCommand(int methodId, int arg1, int arg2, string parameters, out string error)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            return NativeMethods.InvokeMethod(handle, methodId, arg1, arg2, parameters, out error);
        }
        return NativeMethods.InvokeMethod64(handle, methodId, arg1, arg2, parameters, out error);
    }

    public static string InvokeStaticCommand(int methodId, int arg1, int arg2, string parameters, out string error)
    {
        ErrorThrower.Default();
        if (Product.Uses32Bit)
        {
            return NativeMethods.InvokeStaticMethod(NativeHandleHolder.GetHandle(), methodId, arg1, arg2, parameters, out error);
        }
        return NativeMethods.InvokeStaticMethod64(NativeHandleHolder.GetHandle(), methodId, arg1, arg2, parameters, out error);
    }

    public int GetPageCount()
    {
        return Product.Uses32Bit ? NativeMethods.get_PageCount(handle) : NativeMethods.get_PageCount64(handle);
    }

    public int GetPageId(int pageNumber)
    {
        return Product.Uses32Bit ? NativeMethods.GetPageByNumber(handle, pageNumber) : NativeMethods.GetPageByNumber64(handle, pageNumber);
    }

    public RenderHandle BeginRender(out string error)
    {
        ErrorThrower.Default();
        return new RenderHandle(Product.Uses32Bit ? NativeMethods.CreatePageRender(handle, out error) : NativeMethods.CreatePageRender64(handle, out error));
    }

    public int SetDoubleArray(double[] points, int start, int count, bool filled)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.AddPolyDoubleArray(handle, points, start, count, filled) : NativeMethods.AddPolyDoubleArray64(handle, points, start, count, filled);
    }

    public int AddPage(int position)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.AddPage(handle, position) : NativeMethods.AddPage64(handle, position);
    }

    public int AddText(string text)
    {
        ErrorThrower.Default();
        int length = text == null ? 0 : text.Length;
        return Product.Uses32Bit ? NativeMethods.AddText(handle, text, length) : NativeMethods.AddText64(handle, text, length);
    }

    public int FrameRect(double radiusX, double radiusY, bool filled)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.FrameRect(handle, radiusX, radiusY, filled) : NativeMethods.FrameRect64(handle, radiusX, radiusY, filled);
    }

    public int FillRect(double radiusX, double radiusY)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.FillRect(handle, radiusX, radiusY) : NativeMethods.FillRect64(handle, radiusX, radiusY);
    }

    public int AddOval(bool filled)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.AddOval(handle, filled) : NativeMethods.AddOval64(handle, filled);
    }
}

