internal partial struct Color32
{
    public byte zjs { get { return (byte)(255 - R); } }
}
