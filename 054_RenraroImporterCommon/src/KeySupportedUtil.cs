/*
 * Decides whether a feature can serve as an import key. A null feature cannot. Otherwise the
 * feature needs a supported key data type and must not be remote. It must also be single-valued,
 * non-select and non-inheritable, unless it is the base feature itself.
 */
using Pims.Dal;

namespace Renraro.ImporterCommon
{
   public static class KeySupportedUtil
   {
      public static bool CanFeatureBeUsedAsKeyFeature(ICFeature baseCFeature, ICFeature cFeature)
      {
         var result = false;
         if (cFeature != null)
         {
            var isSameAsBase = cFeature.ID == baseCFeature.ID;

            result = DataTypeSupportedUtil.IsStandardSupportedKeyDataType(cFeature.DataType) &&
                     !cFeature.IsRemote &&
                     ((!cFeature.SelectValues && !cFeature.MultiValues && !cFeature.Inheritable) || isSameAsBase);
         }
         return result;
      }
   }
}
