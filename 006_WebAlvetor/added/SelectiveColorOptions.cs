// Restored for the build: the selection options of the ImageGlue6 canvas (the older copy's XSelect, 030
// ImageGlue6/XSelect.cs), of which ImageRenderOptions only asks the option key names (as 030 DrawOptions adds
// XSelect.GetParams() to the keys it accepts). That copy has five keys; this copy hides its strings and shows no ids
// for these five, so each is a placeholder naming its place in that list (never the text).
internal static class SelectiveColorOptions
{
    internal static string[] GetParameterKeys()
    {
        return new string[]
        {
            "[selection key 1 of 5, 030 XSelect.GetParams]",
            "[selection key 2 of 5, 030 XSelect.GetParams]",
            "[selection key 3 of 5, 030 XSelect.GetParams]",
            "[selection key 4 of 5, 030 XSelect.GetParams]",
            "[selection key 5 of 5, 030 XSelect.GetParams]"
        };
    }
}
