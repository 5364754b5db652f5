/*
 * Describes one key column of an import: its feature, data type, column index, from-parent and
 * to-parent designators, and optional stage feature. The constructor replaces each omitted parent
 * or stage argument with an empty one, so ParentInfo, ToParentInfo and StageInfo are never null
 * and callers can query them directly. KeyParentKind condenses the two designators into one of
 * three kinds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Model;
using Renraro.Model.ImporterExporterCommon;

namespace Renraro.ImporterCommon
{
   public class KeyInfo
   {
      public readonly FeatureNameLanguageExt FeatureNameLanguageExt;
      public readonly DataType DataType;
      public readonly int ColumnIndex;
      public readonly KeyParentInfo ParentInfo;
      public readonly KeyParentInfo ToParentInfo;
      private readonly StageInfo _stageInfo;
      /// <summary>
      /// Compares features with the FeatureOnly kind; IsKeyFeature uses it to match another column
      /// against this key.
      /// </summary>
      private readonly FeatureNameLanguageEqualityComparer comparer = new FeatureNameLanguageEqualityComparer(FeatureNameLanguageCompareKind.FeatureOnly);

      public KeyInfo(FeatureNameLanguageExt featureNameLanguageExt,
         DataType featureDataType,
         int columnIndex,
         KeyParentInfo keyParentInfo = null,
         KeyParentInfo toKeyParentInfo = null,
         StageInfo stageInfo = null)
      {
         FeatureNameLanguageExt = featureNameLanguageExt;
         DataType = featureDataType;
         ColumnIndex = columnIndex;
         ParentInfo = keyParentInfo ?? new KeyParentInfo(ParentDesignatorKind.None, ParentFromOrToKind.From);
         ToParentInfo = toKeyParentInfo ?? new KeyParentInfo(ParentDesignatorKind.None, ParentFromOrToKind.To);
         _stageInfo = stageInfo ?? new StageInfo(null, null);
      }

      public string ToClauseIdentifier()
      {
         // A base feature addressed by id is identified by the literal ID; every other key defers
         // to FeatureNameLanguageExt with the data type.
         return IsBothBaseAndIdDesignator
            ? "ID"
            : FeatureNameLanguageExt.ToClauseIdentifier(DataType);
      }

      public bool IsKeyFeature(FeatureNameLanguageExt other)
      {
         return comparer.Equals(FeatureNameLanguageExt, other);
      }

      public bool HasIdDesignator
      {
         get { return FeatureNameLanguageExt.HasIdDesignator; }
      }

      public bool IsBase
      {
         get { return FeatureNameLanguageExt.IsBaseFeature; }
      }

      public bool IsBothBaseAndIdDesignator
      {
         get { return IsBase && HasIdDesignator; }
      }

      public KeyParentKind KeyParentKind
      {
         get
         {
            // The to-parent designator decides alone: when it is set, the result is
            // KeyAndParentAndToParent even if ParentInfo has no designator.
            if (!ToParentInfo.HasAnyParentDesignator)
            {
               if (!ParentInfo.HasAnyParentDesignator)
               {
                  return KeyParentKind.Key;
               }
               return KeyParentKind.KeyAndParent;
            }

            return KeyParentKind.KeyAndParentAndToParent;
         }
      }

      public bool HasTwoParentDesignators
      {
         get { return KeyParentKind == KeyParentKind.KeyAndParentAndToParent; }
      }

      public bool HasStageFeature
      {
         get { return _stageInfo.HasStageFeature; }
      }

      public StageInfo StageInfo
      {
         get { return _stageInfo; }
      }

      public override string ToString()
      {
         var stageFeatureString = HasStageFeature ? "Staging Feature: " + _stageInfo.StageFeatureNameLanguageExt.Name : "No StageFeature";
         var parentInfo = string.Format("ParentInfo: {0}", ParentInfo);

         var parts = new List<string> { stageFeatureString, parentInfo };
         var partsString = string.Join(", ", parts);

         // Produces the feature, the data type in parentheses and a bracketed list such as No
         // StageFeature, ParentInfo: No Parent-designator.
         return string.Format("{0} ({1}) [{2}]", this.FeatureNameLanguageExt, this.DataType, partsString);
      }
   }
}
