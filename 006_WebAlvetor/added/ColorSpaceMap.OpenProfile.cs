internal sealed partial class ColorSpaceMap
{
    public StreamContainer OpenProfile()
    {
        return LoadStreamData();
    }
}
