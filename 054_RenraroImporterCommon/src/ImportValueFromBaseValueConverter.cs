/*
 * Turns a row's stored base feature value into an ImportValue for a given language, caching the
 * result for each item and language pair. Rows whose feature base both selects values and allows
 * hierarchy get a hierarchical value, built from the row's parents plus the row itself. Other rows
 * get a single value. Both paths go through the cached non-hierarchical lookup, so a parent row
 * shared by many children is resolved once.
 */
using System.Collections.Generic;
using System.Linq;
using Renraro.Model.ImporterCommon;
using Pims.Api;

namespace Renraro.ImporterCommon
{
   public class ImportValueFromBaseValueConverter
   {
      /// <summary>
      /// Keyed by item id and language, with the language compared ignoring case; null results are
      /// cached too, so an item without a usable value is not looked up again.
      /// </summary>
      private Dictionary<ItemIdLanguage, ImportValue> itemIdLanguageCache = new Dictionary<ItemIdLanguage, ImportValue>(new ItemIdLanguageEqualityComparer());

      public ImportValue GetImportValueFromBaseValueOnRow(PRow row, string language)
      {
         return !row.FeatureBase.SelectValues || !row.FeatureBase.AllowHierarchy
            ? getImportValueForNonHierarchical(row, language)
            : getImportValueForHierarchical(row, language);
      }

      private ImportValue getImportValueForHierarchical(PRow row, string language)
      {
         var parentRows = row.GetParents();
         parentRows.Add(row);

         var importValues = parentRows.Select(r => getImportValueForNonHierarchical(r, language)).ToList();
         // One level without a value makes the whole path unusable.
         if (importValues.Any(iv => iv == null))
            return null;

         return new ImportValue(importValues, HierarchyBehavior.UsePathFromStructure, (Cell)null);
      }

      private ImportValue getImportValueForNonHierarchical(PRow row, string language)
      {
         ImportValue result;
         var itemIdLanguage = new ItemIdLanguage(row.ItemID, language);
         if (itemIdLanguageCache.ContainsKey(itemIdLanguage))
         {
            result = itemIdLanguageCache[itemIdLanguage];
         }
         else
         {
            // The value NoLanguage selects the language-invariant singles instead of a named
            // language.
            var singleList = language == "NoLanguage" ? row.FeatureValue.GetSinglesLanguageInvariant() : row.FeatureValue.GetSingles(language);
            var valueSingle = singleList.FirstOrDefault();
            result = null;
            if (valueSingle != null && ImportValueHelper.HoldsValidImportValue(valueSingle))
            {
               result = ImportValueHelper.CreateImportValueFromValueSingle(valueSingle);
               result.SetRowItemAndParentId(row.ItemID, row.ParentID);
            }

            itemIdLanguageCache.Add(itemIdLanguage, result);
         }

         return result;
      }
   }
}
