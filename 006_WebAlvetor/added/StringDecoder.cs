// Restored for the build: the decoder of the code's hidden strings is in no copy. The strings stay hidden: each
// lookup answers a placeholder that names the id.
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
