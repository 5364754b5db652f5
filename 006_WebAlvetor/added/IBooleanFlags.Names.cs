// Restored for the build: the Office hosts read the application-window flag of their context as IsVisible(), and
// ImageGlue's document load sets a flag of a fresh ProcessingFlags with SetEnabled(true) from a setting before the
// hosts get it as that context. IBooleanFlags has three flags; the hosts read the second by name (inverted for the
// guard), the others nowhere: judgement: IsVisible/SetEnabled = the first flag, the one flag so both set and read
// (alternative: the third, which behaves the same: both default to false and neither is read elsewhere).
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
