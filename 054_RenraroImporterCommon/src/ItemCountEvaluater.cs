/*
 * Chooses whether an import loads all selectable items of a base feature or only the items
 * matching values in the import table. GetLoadKind applies three tests in order and stops at the
 * first that decides: a small import table, then a small estimated item count in the database,
 * then the share of distinct imported values relative to that estimate. Item counts for all base
 * types are loaded once per instance from a sampled SQL count and reused on later calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Renraro.CommonImportExport;
using Renraro.CommonStandardItemsImportExport;
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;
using Pims.Dal;

namespace Renraro.ImporterCommon
{
   public class ItemCountEvaluater
   {
      private readonly DataTable _importDataTable;
      private readonly IDbTransaction _trans;
      private readonly ITable _tableDal;
      private readonly ICommonTypesConverter _converter;
      private readonly ICommonColumnMappingContainer _commonColumnMapping;
      /// <summary>
      /// Null until the first estimate is needed; afterwards it maps each base type id to its
      /// extrapolated item count.
      /// </summary>
      private Dictionary<int, long> _itemCountDictionary;

      private static int cMaxRowsToForceByValue = 100; // 100 rows or less => force loading by base value
      private static int cSamplePercentage = 10; // When counting items, 10 precent is used as sample
      private static int cHowFewEstimateBeforeLoadingByValue = 10000; // 10.000 or less estimated items in db => load all items
      private static double cMaxPercentageForGoingByValue = 5; // Max. 5 percent rows in imported excel needs to be distinct values, in order to use loading by Base values

      public ItemCountEvaluater(DataTable importDataTable, IDbTransaction trans, ITable tableDal, ICommonTypesConverter converter, ICommonColumnMappingContainer commonColumnMapping)
      {
         _importDataTable = importDataTable;
         _trans = trans;
         _tableDal = tableDal;
         _converter = converter;
         _commonColumnMapping = commonColumnMapping;
      }

      public SelectableItemsLoadKind GetLoadKind(IFeatureBase featureBase, List<FeatureNameLanguageExt> featuresInheritingFromBaseFeature)
      {
         var columnCount = _importDataTable.Rows.Count;
         // A table of 100 rows or fewer decides at once; null means the choice is still open.
         var byValue = columnCount <= cMaxRowsToForceByValue ? SelectableItemsLoadKind.LoadOnlyItemsForBaseValues : (SelectableItemsLoadKind?)null;

         long estimatedCount = 1;
         if (byValue == null)
         {
            // A feature base with no count row gets 0, which always leads to LoadAllItems on the
            // next line, so the division below only runs with an estimate above 10000.
            estimatedCount = doGetEstimatedCount(featureBase);
            byValue = estimatedCount <= cHowFewEstimateBeforeLoadingByValue ? SelectableItemsLoadKind.LoadAllItems : (SelectableItemsLoadKind?)null;
         }

         if (byValue == null)
         {
            var distinctCount = getDistinctValueCountFromDataTable(featureBase, featuresInheritingFromBaseFeature);
            // Distinct values as a percentage of the estimated item count: 1000 distinct values
            // against an estimate of 50000 gives 2, which is below 5, so only items for those
            // values are loaded; 3000 distinct values would give 6 and load all items.
            var estimatedRowCount = distinctCount * 100.0 / estimatedCount;

            byValue = estimatedRowCount < cMaxPercentageForGoingByValue
               ? SelectableItemsLoadKind.LoadOnlyItemsForBaseValues
               : SelectableItemsLoadKind.LoadAllItems;
         }

         return byValue.Value;
      }

      /// <summary>
      /// Counts distinct values across all columns of features inheriting from the base feature,
      /// comparing on the value alone and ignoring case, so a value repeated in several rows or
      /// columns counts once.
      /// </summary>
      private int getDistinctValueCountFromDataTable(IFeatureBase featureBase, List<FeatureNameLanguageExt> featuresInheritingFromBaseFeature)
      {
         var hierarchyKind = TypeConversionUtil.GetMultiValueHierarchyKind(featureBase.MultiValues, featureBase.AllowHierarchy);
         var equalityComparer = new ImportValueEqualityComparer(featureBase.DataType, StringComparison.InvariantCultureIgnoreCase, HierarchyBehaviorCompare.OnlyImportValue);
         var distinctValues = new DistinctList<ImportValue>(equalityComparer);

         foreach (var featureColumn in featuresInheritingFromBaseFeature)
         {
            var colIndex = _commonColumnMapping.GetColumnIndexFromFeatureNameLanguageExt(featureColumn, BehaviorIfNotFound.ThrowException);
            var col = _importDataTable.Columns[colIndex];

            var rowNumber = 1;
            foreach (DataRow row in _importDataTable.Rows)
            {
               var cell = new Cell(_importDataTable.Columns.IndexOf(col), rowNumber, CellKind.Excel);
               var cellContent = row[col];
               LookupKind lookupKind;
               foreach (ImportValue importValue in TypeConversionUtil.GetCellValueAsImportValues(cellContent, featureColumn, featureBase.DataType,
                  hierarchyKind, _converter, cell, out lookupKind))
               {
                  if (importValue.IsHierarchical)
                  // if hierarchical, then we only count the last path point (leaf) for this method - parents are ignored!
                  {
                     distinctValues.Add(importValue.Hierarchy.Last());
                  }
                  else
                  {
                     distinctValues.Add(importValue);
                  }
               }

               rowNumber++;
            }
         }

         return distinctValues.Count();
      }


      private long doGetEstimatedCount(IFeatureBase featureBase)
      {
         doLoadItemCounts();

         return !_itemCountDictionary.ContainsKey(featureBase.ID) ? 0 : _itemCountDictionary[featureBase.ID];
      }

      private void doLoadItemCounts()
      {
         if (_itemCountDictionary == null)
         {
            _itemCountDictionary = new Dictionary<int, long>();

            // We make a count, but count is a very slow operations, so we will only count e.g 10% of the items, and extrapolate this small sample to the whole as an estimate
            var itemCountsPerBaseTypeTable = SqlUtil.GetItemCountsPerBaseTypeDataTable(_tableDal, _trans, cSamplePercentage);

            _itemCountDictionary.Clear();
            // Fill dictionary
            foreach (var itemCountRow in itemCountsPerBaseTypeTable.Rows.Cast<DataRow>())
            {
               var baseType = itemCountRow.Field<int>("BaseType");
               var countOnSample = itemCountRow.Field<long>("Count");
               // Scales the sampled count back up: 1500 counted on a 10 percent sample becomes
               // 1500 * (100 / 10.0) = 15000, truncated to int.
               var value = (int)(countOnSample * (100 / Convert.ToDouble(cSamplePercentage)));

               // Add throws if the query returns the same base type twice.
               _itemCountDictionary.Add(baseType, value);
            }
         }
      }
   }
}
