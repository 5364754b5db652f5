internal partial struct Color32
{
    public byte Transparency { get { return (byte)(255 - R); } }
}
