using System.Globalization;

namespace Renraro.Model.ImporterCommon
{
    /// <summary>
    /// Checks on column names of imports and exports: a feature name or a feature id.
    /// </summary>
    public static class CommonImportExportUtil
    {
        public static bool IsValidFeatureName(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && name.Trim() == name && (char.IsLetter(name[0]) || name[0] == '_');
        }

        public static bool IsValidFeatureId(string name)
        {
            return int.TryParse(name, NumberStyles.None, CultureInfo.InvariantCulture, out int id) && id > 0;
        }
    }
}
