/*
 * Validates feature configuration changes. Feature names are checked against naming rules and then
 * against existing features, returning a flag plus a localized error message. Switching a feature
 * to unique values queries the data for duplicates, copy settings and defaults, then reports every
 * problem together in one PConfigValidationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pims;
using Pims.Dal;
using Renraro.API;
using Renraro.Model;
using Renraro.Localization;
using Renraro.Lib.Exceptions;

namespace Renraro.Logic.CommonLogic
{
    public static class TypesHelper
    {
        public static bool IsFeatureNameValidAndNotInUse(ICFeatures features, string featureName, int? allowedFeatureId, out string errorMessage, bool ignoreActionFeatures = false)
        {
            // Because of short-circuiting, the in-use check runs only when the name rules pass, so
            // a rule error message is never overwritten.
            if (isFeatureNameValid(featureName, out errorMessage, ignoreActionFeatures) &&
                isFeatureNameNotInUse(features, featureName, allowedFeatureId, out errorMessage))
            {
                return true;
            }
            return false;
        }

        static bool isFeatureNameValid(string featureName, out string errorMessage, bool ignoreActionFeatures = false)
        {
            errorMessage = string.Empty;

            FeatureNameHelper.ErrorType error;
            if (FeatureNameHelper.IsValid(featureName, FeatureUsage.None, out error, ignoreActionFeatures))
            {
                return true;
            }

            // An error type not listed below still returns false, but with an empty message.
            switch (error)
            {
                case FeatureNameHelper.ErrorType.TooLongFeatureName:
                    errorMessage = LOC.TEXT(LOC.ID.FeatureNameTooLong);
                    break;

                case FeatureNameHelper.ErrorType.TooLongCalculatedFieldName:
                case FeatureNameHelper.ErrorType.TooLongCalculatedChildFieldName:
                    errorMessage = LOC.TEXT(LOC.ID.FeatureNameCalculatedFieldTooLong);
                    break;

                case FeatureNameHelper.ErrorType.NotAllowedLanguageCodeForMultiLanguageFeature:
                    errorMessage = LOC.TEXT(LOC.ID.NameCannotBeALanguageCodeForMultiLanguageFeatures);
                    break;

                case FeatureNameHelper.ErrorType.NotAllowedReservedWord:
                    errorMessage = LOC.TEXT(LOC.ID.ReservedWordUsedAsFeatureNameg);
                    break;

                case FeatureNameHelper.ErrorType.NameStartsWithIncorrectChar:
                    errorMessage = LOC.TEXT(LOC.ID.FeatureNameFirstLetterNotAllowed, featureName);
                    break;
            }

            return false;
        }

        static bool isFeatureNameNotInUse(ICFeatures features, string featureName, int? allowedFeatureId, out string errorMessage)
        {
            errorMessage = string.Empty;

            // Comparison is case-insensitive and culture-invariant. allowedFeatureId lets a
            // feature keep its own name: with existing "Color" of id 5, "COLOR" passes for id 5.
            // With a null id, any match fails.
            if (features.Any(f => String.Compare(f.Name, featureName, StringComparison.InvariantCultureIgnoreCase) == 0 && f.ID != allowedFeatureId))
            {
                errorMessage = LOC.TEXT(LOC.ID.FeatureNameExist);
                return false;
            }

            return true;
        }

        public static void UniqueValueCheck(ISesInfo sesInfo, ICFeature feature)
        {
            // Nothing is checked for features not marked as unique values.
            if(!feature.UniqueValues)
                return;

            var errors = new List<string>();
            var copyErrors = new List<string>();
            var defaultErrors = new List<string>();
            using (var informer = InformerSingleton.GetInformer(LOC.TEXT(LOC.ID.FeatureConfigurationValidationCaption)))
            {
                // Three progress steps match the three queries below.
                informer.SetMaxProgress(3);
                informer.StepProgressAndSetDescription(LOC.TEXT(LOC.ID.CheckingForDuplicateValuesInFeatureUsedAsUniqueValues));
                errors = sesInfo.DAL.UniqueValues.NotUniqueValuesAtItems(feature.ID, sesInfo.CommonUserInfo.DataLanguage);
                informer.StepProgressAndSetDescription("Checking for Copy configuration.");
                copyErrors = sesInfo.DAL.UniqueValues.FeaturesHasCopyMarkedAtConfig(feature.ID);
                informer.StepProgressAndSetDescription("Checking for Default configuration.");
                defaultErrors = sesInfo.DAL.UniqueValues.FeaturesHasDefaultValueAtConfig(feature.ID);
            }
            // The header message is always first, so a count above 1 means at least one problem
            // was found.
            var msgs = new List<string>{LOC.TEXT(LOC.ID.FeatureUseAsUniqueValueCannotBeChangedMsg)};
            if (errors.Count > 0)
            {
                // Up to 10 duplicates are listed. With 13, the first 10 are shown followed by "and
                // 3 more".
                int max = 10;
                string msg = LOC.TEXT(LOC.ID.DuplicatedValuesInFeature, string.Join(", ", errors.Take(max)));
                if (errors.Count > max)
                {
                    int moreCount = errors.Count - max;
                    msg += " " + LOC.TEXT(LOC.ID.AndMoreItems, moreCount);
                }
                msgs.Add(msg);
            }
            if (copyErrors.Count > 0)
            {
                msgs.Add(LOC.TEXT(LOC.ID.TheFollowingFeaturesHasCopyConfigurationItemsMustBeEmpty, string.Join(", ", copyErrors)));
            }
            if (defaultErrors.Count > 0)
            {
                msgs.Add(LOC.TEXT(LOC.ID.TheFollowingFeaturesHasDefaultValues, string.Join(", ", defaultErrors)));
            }
            if (msgs.Count > 1)
            {
                // All problems are joined with newlines into a single exception.
                throw new PConfigValidationException(LOC.TEXT(LOC.ID.FeatureConfigurationValidationCaption), string.Join("\n", msgs));
            }
        }
    }
}
