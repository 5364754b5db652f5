/*
 * Loads every stage item of the current import into memory so stages can be looked up by item id
 * or by name. The constructor reads the stage feature's values through the selectable feature
 * container and fills two indexes. When StageInfo has no stage feature, nothing is loaded, and
 * every member except HasStageFeature, NoOfStages and StageInfo throws.
 */
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;
using Pims.Api;
using Pims.Dal;
using System;
using System.Collections.Generic;
using System.Linq;
using static Pims.Dal.DALUtils;

namespace Renraro.ImporterCommon {

  public class StageContainer {
    private readonly StageInfo _stageInfo;
    private readonly ICFeature _stageCFeature; // The Feature that identifies the Stage
    private readonly Dictionary<int, Stage> _idDictionary; // Maps ItemIds to StageObjects
    private readonly Dictionary<string, List<Stage>> _valueDictionary; // Maps Stage values to StageObjects
    private readonly AddToLogMessageDelegate _addLogMessage;
    public StageContainer(ICFeatures features, SelectableFeatureContainer selectableFeatureContainer,
      StageInfo stageInfo, AddToLogMessageDelegate addLogMessage) {
      _stageInfo = stageInfo;
      if (stageInfo.HasStageFeature) {
        _addLogMessage = addLogMessage;
        _idDictionary = new Dictionary<int, Stage>();
        // Stage names are compared case-insensitively, so 'Draft' and 'draft' end up in the same
        // list.
        _valueDictionary = new Dictionary<string, List<Stage>>(StringComparer.OrdinalIgnoreCase);

        _stageCFeature = features.GetCFeatureByNameOrId(stageInfo.StageFeatureNameLanguageExt.Name);
        // Built with an empty string list and used only as the key for fetching the single-value
        // container for the stage feature.
        Feature validForCategoryFeature = new Feature(_stageCFeature, new List<string>());
        SelectableValueSingleContainer singleContainer =
          selectableFeatureContainer.GetSelectableValueSingleContainer(validForCategoryFeature);

        foreach (int itemId in singleContainer.GetAllItemIds("", validForCategoryFeature)) {
          ImportValue iv = singleContainer[""].GetImportValueForItemId(itemId); // "" is singleton for single container
          string stageValue = iv.String;
          // Items whose stage value is null or empty are skipped and therefore never appear in
          // either index.
          if (stageValue != null && !string.IsNullOrEmpty(iv.String)) {
            addStage(itemId, stageValue);
          }
        }
      }
    }
    /// <summary>
    /// An item id seen twice makes Dictionary.Add throw. A repeated name is allowed: it is logged
    /// as a warning and appended to the existing list.
    /// </summary>
    private void addStage(int itemId, string value) {
      Stage stage = new Stage(itemId, value);
      _idDictionary.Add(itemId, stage);

      if (!_valueDictionary.ContainsKey(value)) {
        _valueDictionary.Add(value, new List<Stage>());
      } else {
        _addLogMessage(LogLevel.Warning,
          $"Multiple stages named '{stage}'.");
      }
      _valueDictionary[value].Add(stage);
    }

    public bool HasStageFeature { get => _stageInfo.HasStageFeature; }
    /// <summary>
    /// Guarded because the id index is null when the import is not staged; in that case it returns
    /// 0 instead of throwing.
    /// </summary>
    public int NoOfStages { get => HasStageFeature ? _idDictionary.Count : 0; }
    public int StageFeatureId { get { throwIfNotStaged("StageFeatureId"); return _stageCFeature.ID; } }
    public StageInfo StageInfo { get => _stageInfo; }

    /// <summary>
    /// Returns a new list on each call. An unknown name gives an empty list, and several same-named
    /// stages give all their ids.
    /// </summary>
    public List<int> GetAllItemIdsForStageByName(string stageName) {
      throwIfNotStaged("GetAllItemIdsForStageByName");
      if (!_valueDictionary.TryGetValue(stageName, out List<Stage> ids)) {
        return new List<int>(); // empty List
      }
      return ids.Select(s => s.Id).ToList();
    }

    public bool ContainsItemId(int stageItemId) {
      throwIfNotStaged("ContainsItemId");
      return _idDictionary.ContainsKey(stageItemId);
    }

    /// <summary>
    /// Unknown ids throw rather than returning null, so callers must only pass ids known to be
    /// stages.
    /// </summary>
    public Stage GetStageById(int stageItemId) {
      throwIfNotStaged("GetStageValueById");
      if (!_idDictionary.TryGetValue(stageItemId, out Stage value)) {
        //If we got here, something is wrong. Should always be able to look up source stage id
        throw new Exception($"Could not find Stage by id {stageItemId}");
      }
      return value;
    }
    public string GetStageValueById(int stageItemId) {
      Stage stage = GetStageById(stageItemId);
      return stage.Value;
    }

    private void throwIfNotStaged(string methodName) {
      if (!HasStageFeature) {
        throw new Exception("Can't call " + methodName + " since current import is not staged");
      }
    }
  }
}
