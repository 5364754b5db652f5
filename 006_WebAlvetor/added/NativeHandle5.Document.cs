using WebAlvetor.IG.Internal;

internal partial struct NativeHandle5
{
    public static NativeHandle5 Create()
    {
        ErrorThrower.Default();
        return new NativeHandle5(Product.Uses32Bit ? NativeMethods.New(NativeHandleHolder.GetHandle()) : NativeMethods.New64(NativeHandleHolder.GetHandle()));
    }

    public NativeRect GetCropBox()
    {
        return new NativeRect(false, Product.Uses32Bit ? NativeMethods.get_CropBox(handle) : NativeMethods.get_CropBox64(handle));
    }

    public int SetPageNumber(int value)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.put_PageNumber(handle, value) : NativeMethods.put_PageNumber64(handle, value);
    }

    public string GetUnits()
    {
        return Product.Uses32Bit ? NativeMethods.get_Units(handle) : NativeMethods.get_Units64(handle);
    }

    public string GetOptions()
    {
        return Product.Uses32Bit ? NativeMethods.get_Options(handle) : NativeMethods.get_Options64(handle);
    }

    public int AddFont(FontHandle font, string name, string language, bool vertical)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.AddFont(handle, font.ToIntPtr(), name, language, vertical) : NativeMethods.AddFont64(handle, font.ToIntPtr(), name, language, vertical);
    }

    public int EmbedFont(FontHandle font, string name, string language, bool vertical, bool subset, bool unicode)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.EmbedFont(handle, font.ToIntPtr(), name, language, vertical, subset, unicode) : NativeMethods.EmbedFont64(handle, font.ToIntPtr(), name, language, vertical, subset, unicode);
    }

    public int FormatString(string text, FontHandle font, string language, bool html, bool subset, bool vertical, bool unicode, TextStyleHandle style, double fontSize, int options, double x1, double y1, double x2, double y2, NativeThingHandle.dje_zPDCBHR9W8J8PXPA_ejd measureCallback, nint measureContext, EventCallback eventCallback, nint eventContext)
    {
        ErrorThrower.Default();
        int length = (text == null) ? 0 : text.Length;
        return Product.Uses32Bit
            ? NativeMethods.FormatString(handle, text, length, font.ToIntPtr(), language, html, subset, vertical, unicode, style.GetHandle(), fontSize, options, x1, y1, x2, y2, measureCallback, measureContext, eventCallback, eventContext)
            : NativeMethods.FormatString64(handle, text, length, font.ToIntPtr(), language, html, subset, vertical, unicode, style.GetHandle(), fontSize, options, x1, y1, x2, y2, measureCallback, measureContext, eventCallback, eventContext);
    }

    public int AddPattern(ImageHandle2 image, out string error)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.AddPattern(handle, image.GetHandle(), out error) : NativeMethods.AddPattern64(handle, image.GetHandle(), out error);
    }

    public int Extract(ImageHandle2 image, bool copy, bool transparency, bool keepProperties, out string error)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.AddImageObj(handle, image.GetHandle(), copy, transparency, keepProperties, out error) : NativeMethods.AddImageObj64(handle, image.GetHandle(), copy, transparency, keepProperties, out error);
    }

    public int AddImageToChain(int id)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.AddImageToChain(handle, id) : NativeMethods.AddImageToChain64(handle, id);
    }

    public static nint Call(NativeHandle4 callback, nint context)
    {
        return Product.Uses32Bit ? NativeMethods.GenericCallback(callback, context) : NativeMethods.GenericCallback64(callback, context);
    }

    public int GetLayerCount()
    {
        return Product.Uses32Bit ? NativeMethods.get_LayerCount(handle) : NativeMethods.get_LayerCount64(handle);
    }

    public int GetRoot()
    {
        return Product.Uses32Bit ? NativeMethods.get_Root(handle) : NativeMethods.get_Root64(handle);
    }

    public string GetLicense()
    {
        return Product.Uses32Bit ? NativeMethods.get_License(handle) : NativeMethods.get_License64(handle);
    }

    public int AddImageUrlGecko(double width, double height, byte[] image, int flags, NativeCallback callback, nint context, out string error)
    {
        ErrorThrower.Default();
        int length = (image == null) ? 0 : image.Length;
        return Product.Uses32Bit ? NativeMethods.AddImageUrlGecko(handle, width, height, image, length, flags, callback, context, out error) : NativeMethods.AddImageUrlGecko64(handle, width, height, image, length, flags, callback, context, out error);
    }

    public int ReadMappings(nint state, ref nint map)
    {
        return Product.Uses32Bit ? NativeMethods.AddImageDocStateGetMap(handle, state, ref map) : NativeMethods.AddImageDocStateGetMap64(handle, state, ref map);
    }

    public int AddImageData(byte[] data, int length, int frame, out string error)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.AddImageData(handle, data, length, frame, false, out error) : NativeMethods.AddImageData64(handle, data, length, frame, false, out error);
    }

    public int AddImagePath(string path, int frame, out string error)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.AddImagePath(handle, path, frame, false, out error) : NativeMethods.AddImagePath64(handle, path, frame, false, out error);
    }

    public int AddImageFile(string path, int frame, out string error)
    {
        ErrorThrower.Default();
        return Product.Uses32Bit ? NativeMethods.AddImageFile(handle, path, frame, false, out error) : NativeMethods.AddImageFile64(handle, path, frame, false, out error);
    }
}
