using System;
using System.Globalization;
using System.Linq;

namespace Pims.Dal
{
    /// <summary>
    /// Rules for feature names: a letter first; at most MaxLength characters (less for calculated
    /// fields, which get a prefix); no reserved word; no language code when the feature is
    /// localizable (the names would clash with language columns); PascalCase is recommended
    /// (REMphasizePascalCase: the name is accepted on existing features).
    /// </summary>
    public static class FeatureNameHelper
    {
        public const int MaxLength = 100;
        public const int MaxCalculatedFieldLength = 90;
        public const int MaxCalculatedChildFieldLength = 80;

        public static readonly string[] ReservedWords = { "id", "parentid", "itemid", "name", "language", "select", "from", "where", "and", "or", "not", "null" };

        public enum ErrorType
        {
            None,
            Empty,
            NameStartsWithIncorrectChar,
            TooLongFeatureName,
            TooLongCalculatedFieldName,
            TooLongCalculatedChildFieldName,
            NotAllowedReservedWord,
            NotAllowedLanguageCodeForMultiLanguageFeature,
            REMphasizePascalCase
        }

        public static bool IsValid(string featureName, FeatureUsage usage, out ErrorType error, bool ignoreActionFeatures = false)
        {
            error = check(featureName, usage, ignoreActionFeatures);
            return error == ErrorType.None;
        }

        private static ErrorType check(string name, FeatureUsage usage, bool ignoreActionFeatures)
        {
            if (string.IsNullOrWhiteSpace(name))
                return ErrorType.Empty;
            // Action features are named "@..." by the system.
            if (ignoreActionFeatures && name.StartsWith("@"))
                return ErrorType.None;
            if (!char.IsLetter(name[0]))
                return ErrorType.NameStartsWithIncorrectChar;
            if (usage == FeatureUsage.CalculatedField && name.Length > MaxCalculatedFieldLength)
                return ErrorType.TooLongCalculatedFieldName;
            if (usage == FeatureUsage.CalculatedChildField && name.Length > MaxCalculatedChildFieldLength)
                return ErrorType.TooLongCalculatedChildFieldName;
            if (name.Length > MaxLength)
                return ErrorType.TooLongFeatureName;
            if (ReservedWords.Contains(name, StringComparer.OrdinalIgnoreCase))
                return ErrorType.NotAllowedReservedWord;
            if (isLanguageCode(name))
                return ErrorType.NotAllowedLanguageCodeForMultiLanguageFeature;
            if (!char.IsUpper(name[0]) || name.Any(c => c == ' ' || c == '_'))
                return ErrorType.REMphasizePascalCase;
            return ErrorType.None;
        }

        private static readonly Lazy<System.Collections.Generic.HashSet<string>> cultureNames = new Lazy<System.Collections.Generic.HashSet<string>>(
            () => new System.Collections.Generic.HashSet<string>(CultureInfo.GetCultures(CultureTypes.AllCultures).Select(c => c.Name).Where(n => n.Length > 0), StringComparer.OrdinalIgnoreCase));

        private static bool isLanguageCode(string name) => cultureNames.Value.Contains(name);
    }
}
