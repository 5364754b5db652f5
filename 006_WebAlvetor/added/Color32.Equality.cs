internal partial struct Color32
{
    public static bool operator ==(Color32 a, Color32 b)
    {
        return a.R == b.R && a.G == b.G && a.B == b.B && a.A == b.A;
    }

    public static bool operator !=(Color32 a, Color32 b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return obj is Color32 other && this == other;
    }

    public override int GetHashCode()
    {
        return ToInt32();
    }
}
