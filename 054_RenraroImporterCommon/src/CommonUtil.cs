/*
 * Returns the given string unless it is null or empty, in which case a fallback is returned; the
 * second helper fixes that fallback to a marker text.
 */
namespace Renraro.ImporterCommon {
    public static class CommonUtil {
        public static string OutputStringWithDefault(string stringToOutput, string defaultOutput) {
            return string.IsNullOrEmpty(stringToOutput) ? defaultOutput : stringToOutput;
        }
        public static string OutputStringOrEmpty(string stringToOutput) {
            return OutputStringWithDefault(stringToOutput, "<Empty>");
        }
    }
}
