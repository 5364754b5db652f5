/*
 * Resolves the column designator text for a parent reference, and holds a marker string for
 * importers. GetParentDesignatorFromKindAndFromAndTo picks one of six constants from
 * CommonImportExportConstants. The kind chooses between the path, plain and id designators, and
 * the direction chooses the plain or the To variant.
 */
using System;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;

namespace Renraro.ImporterCommon
{
   public static class CommonConstants
   {
      public static string GetParentDesignatorFromKindAndFromAndTo(ParentDesignatorKind parentDesignatorKind, ParentFromOrToKind parentFromOrToKind)
      {
         string designator;

         switch (parentDesignatorKind)
         {
            case ParentDesignatorKind.ParentPath:
               // Only From selects the plain designator; any other ParentFromOrToKind value gets
               // the To variant. Example: ParentPath with From returns ParentPathDesignator.
               designator = parentFromOrToKind == ParentFromOrToKind.From ? CommonImportExportConstants.ParentPathDesignator : CommonImportExportConstants.ToParentPathDesignator;
               break;
            case ParentDesignatorKind.Parent:
               designator = parentFromOrToKind == ParentFromOrToKind.From ? CommonImportExportConstants.ParentDesignator : CommonImportExportConstants.ToParentDesignator;
               break;
            case ParentDesignatorKind.ParentId:
               designator = parentFromOrToKind == ParentFromOrToKind.From ? CommonImportExportConstants.ParentIdDesignator : CommonImportExportConstants.ToParentIdDesignator;
               break;
            default:
               // A kind outside the three handled values throws rather than returning null.
               throw new Exception($"Can't return ParentDesignator when {nameof(ParentDesignatorKind)} is '{parentDesignatorKind}'");
         }

         return designator;
      }

      public static string DeleteValues = "[DeleteValues]";
   }
}
