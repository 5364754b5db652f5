/*
 * Holds the optional stage feature and its column for an import, plus small helpers for choosing a
 * lookup kind and checking for digits.
 */
using Renraro.Model.ImporterExporterCommon;
using Renraro.Utils;
using System;

namespace Renraro.ImporterCommon {

  public class StageInfo {
    private readonly FeatureNameLanguageExt _stageFeatureNameLanguageExt;
    private readonly int? _stageFeatureColumnIndex;
    public StageInfo(FeatureNameLanguageExt stageFeatureNameLanguageExt = null,
      int? stageFeatureColumnIndex = null) {
      _stageFeatureNameLanguageExt = stageFeatureNameLanguageExt;
      _stageFeatureColumnIndex = stageFeatureColumnIndex;
    }

    /// <summary>
    /// Staged means only that a feature name was given; the column index is optional and set
    /// separately.
    /// </summary>
    public bool HasStageFeature { get => _stageFeatureNameLanguageExt != null; }
    public FeatureNameLanguageExt StageFeatureNameLanguageExt {
      get { throwIfNotStaged("StageFeatureNameLanguageExt"); return _stageFeatureNameLanguageExt; }
    }
    public IdDesignator StageFeatureIdDesignator {
      get { throwIfNotStaged("StageFeatureIdDesignator"); return _stageFeatureNameLanguageExt.IdDesignator; }
    }

    /// <summary>
    /// When the import is staged but the object was built without a column index, reading Value on
    /// the null index throws InvalidOperationException.
    /// </summary>
    public int StageFeatureColumnIndex {
      get { throwIfNotStaged("StageFeatureColumnIndex"); return _stageFeatureColumnIndex.Value; }
    }

    public override string ToString() {
      if (!HasStageFeature) {
        return "Not staged";
      }
      return $"{StageFeatureNameLanguageExt}";
    }

    private void throwIfNotStaged(string methodName) {
      if (!HasStageFeature) {
        throw new Exception("No Stage Feature assigned to StageInfo, so can't get " + methodName + ".");
      }
    }
  }

  public static class Util {
    /// <summary>
    /// A feature designated by Id is looked up by id; any other designator falls back to lookup by
    /// value.
    /// </summary>
    public static LookupKind GetLookupKind(this FeatureNameLanguageExt featureNameLanguageExt) {
      return (featureNameLanguageExt.IdDesignator == IdDesignator.Id) ? LookupKind.ById : LookupKind.ByValue;
    }

    /// <summary>
    /// Accepts only ASCII '0' to '9', so '12a' or '-5' give false; an empty string gives true
    /// because the loop never runs.
    /// </summary>
    public static bool IsDigitsOnly(string s) {
      foreach (char c in s) {
        if (c < '0' || c > '9') {
          return false;
        }
      }
      return true;
    }
  }
}
