using System.Globalization;
using System.Text;

internal sealed partial class RecolorOperation
{
    internal static string BuildProfileKey(string grayProfile, string rgbProfile, string cmykProfile, string outputProfile, int intent, int blackFlags)
    {
        char[] buffer = null;
        StringBuilder text = new StringBuilder();
        AppendProfiles(text, grayProfile, rgbProfile, cmykProfile, outputProfile, intent, blackFlags, ref buffer);
        return text.ToString();
    }

    private static string BuildParameters(string grayProfile, string rgbProfile, string cmykProfile, string outputProfile, int intent, int blackFlags, string handle, int sampleCount, int preserveOptions, bool recolorAnnotations, bool allowContentIntent)
    {
        char[] buffer = null;
        StringBuilder text = new StringBuilder();
        AppendProfiles(text, grayProfile, rgbProfile, cmykProfile, outputProfile, intent, blackFlags, ref buffer);
        text.Append('|').Append(SplitPipeList(handle, ref buffer));
        text.Append('|').Append(sampleCount.ToString(CultureInfo.InvariantCulture));
        text.Append('|').Append(preserveOptions.ToString(CultureInfo.InvariantCulture));
        text.Append('|').Append(ToFlag(recolorAnnotations).ToString(CultureInfo.InvariantCulture));
        text.Append('|').Append(ToFlag(allowContentIntent).ToString(CultureInfo.InvariantCulture));
        return text.ToString();
    }

    private static void AppendProfiles(StringBuilder text, string grayProfile, string rgbProfile, string cmykProfile, string outputProfile, int intent, int blackFlags, ref char[] buffer)
    {
        text.Append(SplitPipeList(grayProfile, ref buffer));
        text.Append('|').Append(SplitPipeList(rgbProfile, ref buffer));
        text.Append('|').Append(SplitPipeList(cmykProfile, ref buffer));
        text.Append('|').Append(SplitPipeList(outputProfile, ref buffer));
        text.Append('|').Append(intent.ToString(CultureInfo.InvariantCulture));
        text.Append('|').Append(blackFlags.ToString(CultureInfo.InvariantCulture));
    }
}
