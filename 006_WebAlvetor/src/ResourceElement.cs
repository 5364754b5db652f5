internal sealed partial class ResourceElement : StyledBase {
    public ImageFormat Loader;

    public ResourceElement() {
    }

    /// <summary>
    /// Decodes a colour from data starting at offset by delegating to RecordParser.DecodeRgba.
    /// </summary>
    public static Color32 FromBytes(byte[] data, int offset) {
        return RecordParser.DecodeRgba(data, offset);
    }

    /// <summary>
    /// Always reports the Resource kind.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override ElementKind2 Holder() {
        return ElementKind2.Resource;
    }
}
