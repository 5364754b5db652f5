/*
 * Links an import column name to the parsed feature description behind it, passing that
 * description's name, language, comment kind and id designator through as read-only properties.
 */
using Renraro.Model.ImporterExporterCommon;

namespace Renraro.ImporterCommon
{
   public class KeyFeatureColumn
   {
      private readonly FeatureNameLanguageExt _featureNameLanguageExt;

      public string ColumnName { get; private set; }

      public KeyFeatureColumn(string columnName, FeatureNameLanguageExt featureNameLanguageExt)
      {
         ColumnName = columnName;
         _featureNameLanguageExt = featureNameLanguageExt;
      }

      public FeatureNameLanguageExt FeatureNameLanguageExt
      {
         get { return _featureNameLanguageExt; }
      }

      public string FeatureNameOrId
      {
         get { return _featureNameLanguageExt.Name; }
      }

      public CommentKind CommentKind
      {
         get { return _featureNameLanguageExt.CommentKind; }
      }

      public bool IsComment
      {
         // Only a row comment counts; every other comment kind gives false.
         get { return CommentKind == CommentKind.RowComment; }
      }

      public string Language
      {
         get { return _featureNameLanguageExt.Language; }
      }

      public bool HasLanguage
      {
         // Empty and null languages both count as no language.
         get { return !string.IsNullOrEmpty(Language); }
      }

      public IdDesignator IdDesignator
      {
         get { return _featureNameLanguageExt.IdDesignator; }
      }

      public bool HasIdDesignator
      {
         // True only for IdDesignator.Id; any other designator value gives false.
         get { return IdDesignator == IdDesignator.Id; }
      }

      public string ToImportColumnString()
      {
         return _featureNameLanguageExt.ToImportColumnString();
      }

      public override string ToString()
      {
         // Pairs the raw column name with the import column string rebuilt from the parsed
         // description.
         return ColumnName + " => " + this._featureNameLanguageExt.ToImportColumnString();
      }
   }
}
