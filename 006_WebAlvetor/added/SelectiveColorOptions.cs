// The selection options of the ImageGlue6 canvas, of which ImageRenderOptions asks only the option key names.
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
