/*
 * Decides which feature data types an importer may write, with one set of rules for the Standard
 * importer and another for every other importer kind. GetSupportedKind first checks the kind's
 * supported set. Then, only for a selectable feature that passed, it checks the kind's
 * excluded-for-selectables set. ThrowIfDataTypeNotSupported turns that verdict into a column
 * exception. The key-type and load-by-value sets have their own accessors and do not depend on the
 * importer kind.
 */
using Renraro.Assets;
using Pims.Dal;
using Renraro.Lib;
using Renraro.Model;
using Renraro.Model.Importer;
using Renraro.Model.ImporterCommon;
using RenraroScript.PObject;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.ImporterCommon
{
   public static class DataTypeSupportedUtil
   {
      static HashSet<DataType> _standardSupportedDataTypes = new HashSet<DataType>
      {
         DataType.Boolean,
         DataType.Date,
         DataType.Numeric,
         DataType.Text,
         DataType.Picklist,
         DataType.TextList,
         DataType.Controlled,
         DataType.HierarchyReference,
         DataType.HierarchyReferenceList
      };

      /// <summary>
      /// Applied only when the feature is selectable, so Standard accepts HierarchyReferenceList
      /// unless the feature is selectable.
      /// </summary>
      static HashSet<DataType> _standardExcludedForSelectables = new HashSet<DataType>
      {
         DataType.HierarchyReferenceList
      };

      /// <summary>
      /// Text, TextList and HierarchyReferenceList are absent, so IsStandardSupportedKeyDataType
      /// rejects them.
      /// </summary>
      static HashSet<DataType> _standardSupportedKeyDataTypes = new HashSet<DataType>
      {
         DataType.Boolean,
         DataType.Date,
         DataType.Numeric,
         DataType.Picklist,
         DataType.Controlled,
         DataType.HierarchyReference
      };

      static HashSet<DataType> _supplierSupportedDataTypes = new HashSet<DataType>
      {
         DataType.Boolean,
         DataType.Date,
         DataType.Numeric,
         DataType.Text,
         DataType.Picklist,
         DataType.TextList,
         DataType.Controlled,
         DataType.HierarchyReferenceList
      };

      /// <summary>
      /// Supplier rejects selectable Picklist, Controlled and HierarchyReferenceList, while
      /// Standard rejects only selectable HierarchyReferenceList.
      /// </summary>
      static HashSet<DataType> _supplierExcludedForSelectables = new HashSet<DataType>
      {
         DataType.Picklist,
         DataType.Controlled,
         DataType.HierarchyReferenceList
      };

      static HashSet<DataType> _generalCanBeFetchedByValueWhenSelectable = new HashSet<DataType>
      {
         DataType.Boolean,
         DataType.Date,
         DataType.Numeric
      };

      public static void ThrowIfDataTypeNotSupported(ImporterKind importerKind, ICFeature columnCFeature, int colNo)
      {
         // SelectValues is passed as the isSelectable flag.
         SupportKind supportKind = GetSupportedKind(importerKind, ((IFeatureBase)columnCFeature).DataType, ((IFeatureBase) columnCFeature).SelectValues);
       
         switch (supportKind)
         {
            case SupportKind.Supported:
               break;
            case SupportKind.NotSupported:
               // The exception receives colNo + 1, so a caller's column 0 is reported as column 1.
               throw new PImportDataTypeIsNotSupportedByImport(string.Format("Importer does not support features of type {0} as feature {1} is.",
                  ((IFeatureBase)columnCFeature).DataType, ((IFeatureBase) columnCFeature).Name), colNo + 1);
            case SupportKind.NotSupportedSinceSelectable:
               throw new PImportDataTypeIsNotSupportedAsSelectableByImport(string.Format("Importer does not support selectable features of type {0} as feature {1} is.",
                  ((IFeatureBase)columnCFeature).DataType, ((IFeatureBase) columnCFeature).Name), colNo + 1);
            default:
               throw new Exception(string.Format("Unknown {0} '{1}'", nameof(SupportKind), supportKind));
         }
      }

      public static SupportKind GetSupportedKind(ImporterKind importerKind, DataType dataType, bool isSelectable)
      {
         // Any kind other than Standard uses the supplier sets. Example: Supplier with
         // HierarchyReference is NotSupported whatever isSelectable is, because that set lacks it.
         // Supplier with a selectable Picklist passes this step and then becomes
         // NotSupportedSinceSelectable.
         SupportKind result = (importerKind == ImporterKind.Standard ? _standardSupportedDataTypes : _supplierSupportedDataTypes).Contains(dataType) ?
                                 SupportKind.Supported :
                                 SupportKind.NotSupported;

         if (result == SupportKind.Supported && isSelectable)
         {
            if ((importerKind == ImporterKind.Standard ? _standardExcludedForSelectables : _supplierExcludedForSelectables).Contains(dataType))
            {
               result = SupportKind.NotSupportedSinceSelectable;
            }
         }

         return result;
      }

      public static bool IsStandardSupportedKeyDataType(DataType dataType)
      {
         return _standardSupportedKeyDataTypes.Contains(dataType);
      }

      public static List<DataType> GetStandardSupportedKeyDataTypes()
      {
         // Returns a new list, so callers can change it without touching the shared set; the order
         // follows HashSet enumeration.
         return new List<DataType>(_standardSupportedKeyDataTypes);
      }

      public static bool CanBeLoadedByValue(DataType dataType)
      {
         return _generalCanBeFetchedByValueWhenSelectable.Contains(dataType);
      }
   }
}
