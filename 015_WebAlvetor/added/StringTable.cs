// The table of the code's hidden strings: each lookup answers a placeholder that names the id.
internal static class StringTable
{
    public static string Get(int id)
    {
        return "[string " + id + "]";
    }

    public static string GetString(int id)
    {
        return Get(id);
    }

    public static string LocalizedString(int id)
    {
        return Get(id);
    }

    public static string Lookup(int id)
    {
        return Get(id);
    }

    public static string adwg(int id)
    {
        return Get(id);
    }
}
