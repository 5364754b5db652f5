internal static class IBooleanFlagsNames
{
    public static bool IsVisible(this IBooleanFlags flags)
    {
        return flags.GetFirst();
    }

    public static void SetEnabled(this IBooleanFlags flags, bool value)
    {
        flags.SetFirst(value);
    }
}
