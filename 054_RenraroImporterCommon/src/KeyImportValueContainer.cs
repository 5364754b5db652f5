/*
 * Collects the key values seen during an import, in the shape fixed by the key's parent
 * designator. Keys without a designator are stored flat. Keys with a parent path or parent also
 * record every path element. Keys with a parent id are grouped per parent id as well as stored
 * flat. Each store and lookup method checks the designator first and throws when called for the
 * wrong kind, so callers must use the methods that match the KeyInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Model;
using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterCommon
{
   public class KeyImportValueContainer
   {
      private readonly KeyInfo _keyInfo;
      private readonly ImportValueEqualityComparer _comparer;
      /// <summary>
      /// Maps each key to the first instance stored for it under the supplied comparer, so lookups
      /// return that stored instance rather than the one passed in.
      /// </summary>
      private readonly Dictionary<ImportValue, ImportValue> allKeys;
      /// <summary>
      /// Distinct elements from all stored paths, for example A, B and C after storing A/B and A/C.
      /// </summary>
      private readonly DistinctList<ImportValue> allKeyPathElements;
      private readonly Dictionary<int, Dictionary<ImportValue, ImportValue>> parentIdKeys;

      public KeyImportValueContainer(KeyInfo keyInfo, ImportValueEqualityComparer comparer)
      {
         _keyInfo = keyInfo;
         _comparer = comparer;
         allKeyPathElements = new DistinctList<ImportValue>(_comparer);
         allKeys = new Dictionary<ImportValue, ImportValue>(_comparer);
         parentIdKeys = new Dictionary<int, Dictionary<ImportValue, ImportValue>>();
      }

      public void StoreKeyImportValue(ImportValue keyImportValue)
      {
         throwIfAnyParent("StoreKeyImportValue");
         // Dictionary.Add throws on a key equal to one already stored, so each flat key may be
         // stored once.
         allKeys.Add(keyImportValue, keyImportValue);
      }

      public void StoreHierarchicalImportValue(ImportValue hierarchicalImportValue)
      {
         throwIfNotParentPathOrParent("StoreHierarchicalImportValue");
         allKeyPathElements.AddRange(hierarchicalImportValue.Hierarchy);
         // Unlike the flat store, a repeated path is ignored here.
         if (!allKeys.ContainsKey(hierarchicalImportValue))
         {
            allKeys.Add(hierarchicalImportValue, hierarchicalImportValue);
         }
      }

      public ImportValue GetImportValueIfItAlreadyHasBeenAdded(ImportValue importValue)
      {
         throwIfParentId("GetImportValueIfItAlreadyHasBeenAdded");
         return allKeys.ContainsKey(importValue) ? allKeys[importValue] : null;
      }

      public void StoreParentIdAndKeyImportValue(int parentId, ImportValue importValue)
      {
         throwIfNotParentId("StoreParentIdAndKeyImportValue");

         if (!parentIdKeys.ContainsKey(parentId))
         {
            parentIdKeys.Add(parentId, new Dictionary<ImportValue, ImportValue>(_comparer));
         }
         // A duplicate value under the same parent id throws; the same value under different
         // parent ids is allowed and kept once in allKeys.
         parentIdKeys[parentId].Add(importValue, importValue);

         if (!allKeys.ContainsKey(importValue))
         {
            allKeys.Add(importValue, importValue);
         }
      }

      public ImportValue GetImportValueIfItAlreadyHasBeenAdded(int parentId, ImportValue importValue)
      {
         throwIfNotParentId("GetImportValueIfItAlreadyHasBeenAdded");

         Dictionary<ImportValue, ImportValue> parentIdKeyDictionary;
         ImportValue result;
         return parentIdKeys.TryGetValue(parentId, out parentIdKeyDictionary) && parentIdKeyDictionary.TryGetValue(importValue, out result) ? result : null;
      }

      public List<ImportValue> GetAllKeyPathElements()
      {
         // With a parent path or parent this gives the distinct path elements; otherwise it gives
         // the flat keys.
         return _keyInfo.ParentInfo.HasParentPath || _keyInfo.ParentInfo.HasParent ? allKeyPathElements.ToList() : allKeys.Keys.ToList();
      }

      public List<ImportValue> GetAllKeys()
      {
         return allKeys.Keys.ToList();
      }

      public List<int> GetAllParentIds()
      {
         throwIfNotParentId("GetAllParentIds");
         return parentIdKeys.Keys.ToList();
      }

      public int KeyCount
      {
         get { return allKeys.Count; }
      }

      private void throwIfNotParentPathOrParent(string methodName)
      {
         if (!_keyInfo.ParentInfo.HasParentPath && !_keyInfo.ParentInfo.HasParent)
         {
            throw new Exception("Key must contain either ParentPath or Parent in order to call " + methodName);
         }
      }

      private void throwIfNotParentId(string methodName)
      {
         if (!_keyInfo.ParentInfo.HasParentId)
         {
            throw new Exception("Key must contain ParentId in order to call " + methodName);
         }
      }

      private void throwIfParentId(string methodName)
      {
         if (_keyInfo.ParentInfo.HasParentId)
         {
            throw new Exception("Key may not contain ParentId in order to call " + methodName);
         }
      }

      private void throwIfAnyParent(string methodName)
      {
         // Any designator kind other than None throws, including Parent.
         if (_keyInfo.ParentInfo.HasAnyParentDesignator)
         {
            throw new Exception("Key may not contain neither ParentPath nor ParentId in order to call " + methodName);
         }
      }
   }
}
