using System;
using System.Linq;
using Renraro.Model.ImporterCommon;

namespace Renraro.Model.ImporterExporterCommon
{
    /// <summary>
    /// Reads an import column header, the way FeatureNameLanguageExt.ToImportColumnString writes
    /// it: '#' (commented out), the feature name or id, "_language", ".Id" (id designator); for
    /// example "#Color_en.Id". The language is the part after the last '_' when it is a language
    /// code (two or three letters, optionally "-" and a region) and a name stands before it.
    /// </summary>
    public static class ColumnNameUtil
    {
        public static void SplitColumnName(string columnName, out string featureNameOrId, out string language, out CommentKind commentKind, out IdDesignator idDesignator)
        {
            string name = (columnName ?? "").Trim();
            commentKind = CommentKind.NotCommentedOut;
            if (name.StartsWith(CommonImportExportConstants.CommentOutChar.ToString(), StringComparison.Ordinal))
            {
                commentKind = CommentKind.CommentedOut;
                name = name.Substring(1);
            }
            idDesignator = IdDesignator.NoIdDesignator;
            if (name.EndsWith(CommonImportExportConstants.IdDesignator, StringComparison.OrdinalIgnoreCase))
            {
                idDesignator = IdDesignator.HasIdDesignator;
                name = name.Substring(0, name.Length - CommonImportExportConstants.IdDesignator.Length);
            }
            language = "";
            int separator = name.LastIndexOf('_');
            if (separator > 0 && isLanguageCode(name.Substring(separator + 1)))
            {
                language = name.Substring(separator + 1);
                name = name.Substring(0, separator);
            }
            featureNameOrId = name;
        }

        /// <summary>For a header already split: a parent designator (_Parent, _ParentPath, _ParentId, _ToParentPath).</summary>
        public static bool IsCleanAnyParentDesignator(string featureNameOrId)
        {
            return CommonImportExportConstants.IsAnyCombinedParentDesignator(featureNameOrId);
        }

        /// <summary>For a header already split: the base-feature designator (_Value).</summary>
        public static bool IsCleanBaseFeatureDesignator(string featureNameOrId)
        {
            return string.Equals(featureNameOrId, CommonImportExportConstants.BaseFeatureDesignator, StringComparison.OrdinalIgnoreCase);
        }

        public static bool TryGetFeatureIdFromColumnNameIfDigitsOnly(string columnName, out int featureId, out string language, out IdDesignator idDesignator)
        {
            SplitColumnName(columnName, out string featureNameOrId, out language, out _, out idDesignator);
            featureId = 0;
            return CommonImportExportUtil.IsValidFeatureId(featureNameOrId) && int.TryParse(featureNameOrId, out featureId);
        }

        public static bool TryGetValidFeatureNameFromColumnName(string columnName, out string featureName, out string language)
        {
            SplitColumnName(columnName, out featureName, out language, out _, out _);
            return CommonImportExportUtil.IsValidFeatureName(featureName);
        }

        private static bool isLanguageCode(string text)
        {
            string[] parts = text.Split('-');
            return parts.Length <= 2 && parts[0].Length >= 2 && parts[0].Length <= 3 && parts.All(p => p.Length > 0 && p.All(char.IsLetter));
        }
    }
}
