/*
 * Indexes non-hierarchical import values by equality under a caller-supplied comparer, mapping
 * each distinct value to the list of row item ids registered for it. A value enters either with
 * the RowItemId it already has, through StoreImportValueInContainer, or through
 * CreateAndAddNonHierarchicalSelectableImportValue, which first assigns a fresh id from a
 * caller-supplied generator with parent id 0. Lookups report whether a value is absent, unique or
 * duplicated, so callers can choose between selecting one item and reporting an ambiguous match.
 * Registration and most lookups throw on hierarchical values.
 */
using System.Collections.Generic;
using System.Linq;
using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterCommon
{
    public class SelectableNonHierarchicalImportValueContainer
    {
        /// <summary>
        /// Values that are equal under the constructor's comparer share one id list. A list is
        /// created holding its first id, so a stored list is never empty.
        /// </summary>
        private readonly Dictionary<ImportValue, List<int>> valueDictionary;

        public SelectableNonHierarchicalImportValueContainer(ImportValueEqualityComparer comparer)
        {
            valueDictionary = new Dictionary<ImportValue, List<int>>(comparer);
        }

        public void StoreImportValueInContainer(ImportValue importValue)
        {
            if (importValue != null)
            {
                storeImportValueInContainer(importValue);
            }
            else
            {
                throw new System.Exception("ImportValue must be assigned");
            }
        }

        private void storeImportValueInContainer(ImportValue importValue)
        {
            validateNotHierarchical(importValue);
            registerImportValue(importValue);
        }

        public void CreateAndAddNonHierarchicalSelectableImportValue(ImportValue importValue, System.Func<int> getNextItemId)
        {
            validateNotHierarchical(importValue);
            // The generator is only called after validation passes, so a rejected hierarchical
            // value uses up no id.
            var currentId = getNextItemId.Invoke();
            importValue.SetRowItemAndParentId(currentId, 0);
            registerImportValue(importValue);
        }

        private void registerImportValue(ImportValue importValue)
        {
            List<int> currentIdList;
            // A repeated value appends its id to the existing list; registering the same value
            // with the same id twice stores that id twice.
            if (valueDictionary.TryGetValue(importValue, out currentIdList))
            {
                currentIdList.Add(importValue.RowItemId);
            }
            else
            {
                valueDictionary.Add(importValue, new List<int> {importValue.RowItemId});
            }
        }

        public bool ContainsValue(ImportValue importValue)
        {
            validateNotHierarchical(importValue);
            var result = valueDictionary.ContainsKey(importValue);
            return result;
        }

        public int? GetItemId(ImportValue importValue, out GetItemIdIssues getItemIdIssues)
        {
            validateNotHierarchical(importValue);
            List<int> currentIdList;
            if (valueDictionary.TryGetValue(importValue, out currentIdList))
            {
                // The first registered id is returned even when there are several, e.g. ids [7,
                // 12] give 7 with MultipleMatch.
                getItemIdIssues = currentIdList.Count > 1 ? GetItemIdIssues.MultipleMatch : GetItemIdIssues.NoIssues;
                return currentIdList.First();
            }
            else
            {
                getItemIdIssues = GetItemIdIssues.NotFound;
                return null;
            }
        }

        public List<int> GetAllItemIdsForImportValue(ImportValue importValue)
        {
            validateNotHierarchical(importValue);
            if (valueDictionary.ContainsKey(importValue))
            {
                // The stored list itself is returned, so changes made by the caller change the
                // container's contents.
                return valueDictionary[importValue];
            }
            else
            {
                return new List<int>();
            }
        }

        private static void validateNotHierarchical(ImportValue importValue)
        {
            if (importValue.IsHierarchical)
            {
                throw new System.Exception("A hierarchical ImportValue cannot be used");
            }
        }

        /// <summary>
        /// Returns 0 for an absent value, otherwise the number of registered ids, e.g. 2 for a
        /// value stored under two rows.
        /// </summary>
        public int CountMatching(ImportValue importValue)
        {
            if (!valueDictionary.ContainsKey(importValue))
            {
                return 0;
            }
            return valueDictionary[importValue].Count;
        }

        public int NoOfValues
        {
            // Counts distinct values (dictionary keys), not registered ids.
            get { return valueDictionary.Count; }
        }


    }
}
