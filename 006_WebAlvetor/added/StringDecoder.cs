internal static class StringDecoder
{
    public static string ResolveString(int id)
    {
        return "[string " + id + "]";
    }

    public static string Decode(int id)
    {
        return ResolveString(id);
    }
}
