/*
 * Turns column names into feature/language pairs and chooses which features an import pass has to
 * fetch. A column name is split into feature name or id, language, comment kind and id designator;
 * the base-feature designator is replaced by the base feature's name and numeric ids are resolved
 * through the feature cache. The selection methods look up each pair in the cache and filter by
 * whether the feature is the base feature, inherits identity from it, is selectable or is a key
 * feature. Duplicates are removed by feature name, or by name and language, depending on the
 * method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pims.Dal;
using Renraro.Model;
using Renraro.Model.ImporterExporterCommon;
using Renraro.ImporterCommon;

namespace Renraro.Model.ImporterCommon
{
    public static class FeatureNameLanguageUtil
    {
        /// <summary>
        /// Steps run in order: split the name, reject parent designators, swap the base designator
        /// for baseFeatureName, then resolve a numeric id to a name. With the default
        /// FeatureIdMustBeNone the cache is required and used; any other value skips the cache and
        /// keeps the text as written.
        /// </summary>
        public static FeatureNameLanguageExt CreateFeatureNameLanguageFromColumnName(ICFeatures featureCache, string columnName, string baseFeatureName, FeatureIdConversion featureIdConversion = FeatureIdConversion.FeatureIdMustBeNone)
        {
            string featureNameOrId;
            string language;
            CommentKind commentKind;
            IdDesignator idDesignator;

            ColumnNameUtil.SplitColumnName(columnName, out featureNameOrId, out language, out commentKind, out idDesignator);

            if (ColumnNameUtil.IsCleanAnyParentDesignator(featureNameOrId))
            {
                throw new PImportInternalException("Can't create FeatureNameLanguageExt from a parent-designator");
            }

            string featureName = featureNameOrId;

            if (ColumnNameUtil.IsCleanBaseFeatureDesignator(featureName))
            {
                if (string.IsNullOrEmpty(baseFeatureName))
                {
                    throw new PImportInternalException("BaseFeatureName must be passed in when " + CommonImportExportConstants.BaseFeatureDesignator + " is passed as (part of) column name.");
                }
                featureName = baseFeatureName;
            }

            if (featureIdConversion == FeatureIdConversion.FeatureIdMustBeNone)
            {
                if (featureCache == null)
                {
                    throw new PImportInternalException(string.Format("Feature cache must be passed in when {0} is set to '{1}'.", nameof(FeatureIdConversion), featureIdConversion));
                }
                
                featureName = convertFeatureIdOrNameToName(featureCache, featureName);
            }

            FeatureNameLanguageExt featureNameLanguage = new FeatureNameLanguageExt(featureName, language, FeatureNameLanguageKind.FeatureNameLanguage, idDesignator, commentKind);

            return featureNameLanguage;
        }

        /// <summary>
        /// Text that parses as an int is treated as a feature id: "42" gives the name of cached
        /// feature 42, while "Color" is returned unchanged.
        /// </summary>
        private static string convertFeatureIdOrNameToName(ICFeatures featureCache, string featureNameOrId)
        {
            string result;
            int featureId;
            if (int.TryParse(featureNameOrId, out featureId))
            {
                result = featureCache.GetByID(featureId).Name;
            }
            else
            {
                result = featureNameOrId;
            }

            return result;
        }

        /// <summary>
        /// Tries the digits-only form first, then the named form; the result is true only when the
        /// cache lookup gives a feature back.
        /// </summary>
        public static bool TryGetFeatureAndLanguageFromColumnName(string columnName, ICFeatures featureCache, out ICFeature cFeature, out string language, out IdDesignator idDesignator)
        {
            int featureId;
            string featureName;

            if (ColumnNameUtil.TryGetFeatureIdFromColumnNameIfDigitsOnly(columnName, out featureId, out language, out idDesignator))
            {
                cFeature = featureCache.GetByID(featureId);
            }
            else if (ColumnNameUtil.TryGetValidFeatureNameFromColumnName(columnName, out featureName, out language))
            {
                cFeature = featureCache.GetCFeatureByNameOrId(featureName);
            }
            else
            {
                cFeature = null;
            }

            return cFeature != null;
        }

        /// <summary>
        /// Compares names ignoring case, so "Color" and "color" count as one.
        /// </summary>
        public static DistinctList<string> GetDistinctFeatureNamesFromFeatureNameLanguages(List<FeatureNameLanguageExt> featureNameAndLanguages)
        {
            DistinctList<string> featureNames = featureNameAndLanguages.Select(fnc => fnc.Name).ToDistinctList(StringComparer.OrdinalIgnoreCase);
            return featureNames;
        }

        /// <summary>
        /// Null and empty languages are dropped and the rest are compared ignoring case.
        /// </summary>
        public static DistinctList<string> GetDistinctLanguagesFromFeatureNameLanguages(List<FeatureNameLanguageExt> featureNameAndLanguages)
        {
            DistinctList<string> languages = featureNameAndLanguages.Select(fnc => fnc.Language).Where(l => !string.IsNullOrEmpty(l)).ToDistinctList(StringComparer.OrdinalIgnoreCase);
            return languages;
        }

        /// <summary>
        /// Keeps selectable features other than the base feature and features inheriting identity
        /// from it. Distinct by feature name keeps only the first entry per feature, whatever its
        /// language.
        /// </summary>
        public static List<FeatureNameLanguageExt> GetSelectablesToFetch(List<FeatureNameLanguageExt> allFeatureNameLanguages, ICFeatures featureCache, IFeatureBase baseFeature)
        {
            Func<FeatureNameLanguageExt, bool> predicate = fnl =>
                {
                    ICFeature cFeatureToTest = featureCache.GetCFeatureByNameOrId(fnl.Name);
                    return cFeatureToTest.SelectValues && !FeatureUtil.IsBaseFeature(cFeatureToTest, baseFeature) && !FeatureUtil.IsFeatureIdentityInheritingFromBase(cFeatureToTest, baseFeature);
                };

            return allFeatureNameLanguages.Where(predicate).Distinct(new FeatureNameLanguageEqualityComparer(FeatureNameLanguageCompareKind.FeatureName)).ToList();
        }

        /// <summary>
        /// Keeps features inheriting identity from the base, plus the base itself when
        /// doIncludeBaseFeatureItSelf is true. The pair built in the predicate only serves as a
        /// true/false test; the original items are returned, made distinct by feature name.
        /// </summary>
        public static List<FeatureNameLanguageExt> GetFeaturesInheritingFromBaseFeature(IEnumerable<FeatureNameLanguageExt> allFeatureNameLanguages, ICFeatures featureCache, IFeatureBase baseFeature, bool doIncludeBaseFeatureItSelf)
        {
            Func<FeatureNameLanguageExt, bool> predicate =                fnl =>
                {
                    ICFeature cFeatureToTest = featureCache.GetCFeatureByNameOrId(fnl.Name);
                    FeatureNameLanguageExt result = FeatureUtil.IsFeatureIdentityInheritingFromBase(cFeatureToTest, baseFeature) || (doIncludeBaseFeatureItSelf && FeatureUtil.IsBaseFeature(cFeatureToTest, baseFeature))
                                                ? new FeatureNameLanguageExt(cFeatureToTest.Name, fnl.Language)
                                                : null;
                    return result != null;
                };

            return allFeatureNameLanguages.Where(predicate).Distinct(new FeatureNameLanguageEqualityComparer(FeatureNameLanguageCompareKind.FeatureName)).ToList();
        }

        /// <summary>
        /// Starts from the pairs this pass fetches, then adds item-dependent features with an empty
        /// language, and finally adds the feature behind each config with a default that is not yet
        /// present.
        /// </summary>
        public static DistinctList<FeatureNameLanguageExt> GetFeatureNameLanguagesToFetchFromForImportPass(IEnumerable<FeatureNameLanguageExt> allFeatureNameLanguages, ICFeatures featureCache, IFeatureBase baseFeature, KeyInfo keyInfo, List<ICFeature> itemDependentFeatures, List<ICConfig> configsWithDefault, ImportPass importPass)
        {
            Func<FeatureNameLanguageExt, bool> predicate =                fnl =>
                {
                    ICFeature featureToTest = featureCache.GetCFeatureByNameOrId(fnl.Name);
                    return IsFeatureToBeFetchedInImportPass(featureToTest, baseFeature, keyInfo, importPass);
                };

            DistinctList<FeatureNameLanguageExt> featureNameLanguagesToFetch = new DistinctList<FeatureNameLanguageExt>(allFeatureNameLanguages.Where(predicate), new FeatureNameLanguageEqualityComparer(FeatureNameLanguageCompareKind.FeatureNameAndLanguage));
           
            // Copied before the item-dependent features are added, so this list never contains
            // them unless a config adds one below.
            DistinctList<FeatureNameLanguageExt> selectablesWithoutLanguageFeatureNameLanguages = new DistinctList<FeatureNameLanguageExt>(featureNameLanguagesToFetch, new FeatureNameLanguageEqualityComparer(FeatureNameLanguageCompareKind.FeatureNameAndLanguage));
            featureNameLanguagesToFetch.AddRange(itemDependentFeatures.Select(idf => new FeatureNameLanguageExt(idf.Name, "")));

            foreach (ICConfig configWithDefault in configsWithDefault)
            {
                ICConfigSpec configSpec = configWithDefault.Spec;
                FeatureNameLanguageExt featureNameLanguage = new FeatureNameLanguageExt(configSpec.RefFeature.Name, configSpec.Language);

                // For selectable features the check uses the name-and-language list. For other
                // features it uses the main list, which compares on feature name and language.
                if (!(configWithDefault.RefFeature.SelectValues ? selectablesWithoutLanguageFeatureNameLanguages.Contains(featureNameLanguage) : featureNameLanguagesToFetch.Contains(featureNameLanguage)))
                {
                    // A selectable feature with a language is added with an empty language, e.g. a
                    // config on selectable "Color" with "en" adds ("Color", ""). Each added pair
                    // goes into both lists so a later config on the same pair sees it.
                    FeatureNameLanguageExt featureNameLanguageToAdd = configSpec.RefFeature.SelectValues && !string.IsNullOrEmpty(configSpec.Language) ? new FeatureNameLanguageExt(configSpec.RefFeature.Name, "") : featureNameLanguage;
                    selectablesWithoutLanguageFeatureNameLanguages.Add(featureNameLanguageToAdd);
                    featureNameLanguagesToFetch.Add(featureNameLanguageToAdd);
                }
            }

            return featureNameLanguagesToFetch;
        }

        /// <summary>
        /// True as soon as any pair's cached feature inherits identity from the base feature.
        /// </summary>
        public static bool AnyIdentityInherentFeature(List<FeatureNameLanguageExt> allFeatureNameLanguages, ICFeatures featureCache, IFeatureBase baseFeature)
        {
            Func<FeatureNameLanguageExt, bool> predicate =                fnl => FeatureUtil.IsFeatureIdentityInheritingFromBase(featureCache.GetCFeatureByNameOrId(fnl.Name), baseFeature);

            return allFeatureNameLanguages.Where(predicate).Any();
        }

        /// <summary>
        /// In the SkipDependentItems pass every feature except those inheriting identity from the
        /// base is fetched. In any other pass only inheriting features, the base feature itself and
        /// key features are fetched.
        /// </summary>
        private static bool IsFeatureToBeFetchedInImportPass(IFeatureBase featureToTest, IFeatureBase baseFeature, KeyInfo keyInfo, ImportPass importPass)
        {
            bool isFeatureIdentityInheritingFromBase = FeatureUtil.IsFeatureIdentityInheritingFromBase(featureToTest, baseFeature);
            
            if (importPass == ImportPass.SkipDependentItems)
            {
                return !isFeatureIdentityInheritingFromBase;
            }

            return isFeatureIdentityInheritingFromBase || FeatureUtil.IsBaseFeature(featureToTest, baseFeature) || FeatureUtil.IsKeyFeature(featureToTest, keyInfo);
        }
    }
}
