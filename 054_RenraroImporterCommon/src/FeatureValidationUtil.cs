/*
 * Decides whether imported values pass the type validation of a feature. ValidateImportValues
 * walks a list of values and hands each one to ValidateImportValue. That method flattens a
 * hierarchical value into its Hierarchy entries and checks each leaf through
 * validateNonHierarchicalImportValue against the feature cache. Both levels merge states with
 * ValidationHelper.PickWorst and stop at the first Failed. SkipValidation gates both entry points,
 * so a skipped feature comes back as Unset with null outputs.
 */
using System;
using System.Collections.Generic;
using Pims.Dal;
using Renraro.Model.ImporterCommon;
using Renraro.Model;

namespace Renraro.ImporterCommon
{
    public static class FeatureValidationUtil
    {
        /// <summary>
        /// The state starts at Unset, so an empty list or a skipped feature returns Unset.
        /// valueAsString is overwritten by each value checked, so it ends with the string of the
        /// last value checked, which is the failing one if a value fails. firstFailingImportValue
        /// stays null unless a value fails.
        /// </summary>
        public static StateOfValidation ValidateImportValues(List<ImportValue> importValues, IFeatureBase feature, BaseKind baseKind,
            Model.ImporterStandardItems.ValidationViolationHandling validationViolationHandling, ICFeatures featureCache,
            out String valueAsString, out ImportValue firstFailingImportValue)
        {
            StateOfValidation result = StateOfValidation.Unset;
            valueAsString = null;
            firstFailingImportValue = null;

            if (!SkipValidation(feature, baseKind, validationViolationHandling))
            {
                foreach (ImportValue importValue in importValues)
                {
                    StateOfValidation stateOfValidation = ValidateImportValue(importValue, feature, baseKind, validationViolationHandling, featureCache, out valueAsString);
                    result = ValidationHelper.PickWorst(result, stateOfValidation);
                    // Stopping here leaves the remaining values unchecked, and the top-level value
                    // is reported rather than the leaf inside its hierarchy that failed.
                    if (result == StateOfValidation.Failed)
                    {
                        firstFailingImportValue = importValue;
                        return result;
                    }
                }
            }
            
            return result;
        }

        public static StateOfValidation ValidateImportValue(ImportValue importValue, IFeatureBase feature, BaseKind baseKind,
            Model.ImporterStandardItems.ValidationViolationHandling validationViolationHandling, ICFeatures featureCache, out String valueAsString)
        {
            StateOfValidation result = StateOfValidation.Unset;
            valueAsString = null;

            if (!SkipValidation(feature, baseKind, validationViolationHandling))
            {
                // A flat value is wrapped in a one-item list so that flat and hierarchical values
                // share the loop below. For a hierarchical value only its Hierarchy entries are
                // checked, not the value itself.
                List<ImportValue> nonHierarchicalImportValues;
                if (importValue.IsHierarchical == false)
                {
                    nonHierarchicalImportValues = new List<ImportValue>();
                    nonHierarchicalImportValues.Add(importValue);
                }
                else
                {
                    nonHierarchicalImportValues = importValue.Hierarchy;
                }
                foreach (ImportValue nonHierarchicalImportValue in nonHierarchicalImportValues)
                {
                    StateOfValidation stateOfValidation = validateNonHierarchicalImportValue(nonHierarchicalImportValue, feature, featureCache, out valueAsString);
                    result = ValidationHelper.PickWorst(result, stateOfValidation);
                    if (result == StateOfValidation.Failed)
                    {
                        return result;
                    }
                }
            }
           
            return result;
        }

        private static StateOfValidation validateNonHierarchicalImportValue(ImportValue importValue, IFeatureBase feature, ICFeatures featureCache, out String valueAsString)
        {
            // Only the Default of the value is checked, and the feature is looked up by its ID in
            // the cache.
            return Pims.Dal.FeatureValidation.TypeValidation.GetValueStateOfValidation(featureCache, feature.ID, importValue.Default, out valueAsString);
        }

        /// <summary>
        /// Any one of the three conditions is enough to skip. The checks are independent, so their
        /// order only decides which one returns first.
        /// </summary>
        public static bool SkipValidation(IFeatureBase feature, BaseKind baseKind, Model.ImporterStandardItems.ValidationViolationHandling validationViolationHandling)
        {
            // select-value features of non-base items are not validated
            if (feature.SelectValues && baseKind == BaseKind.IsNotBase)
            {
                return true;
            }

            // no validation is requested
            if (validationViolationHandling == Model.ImporterStandardItems.ValidationViolationHandling.None)
            {
                return true;
            }

            // binary features are not validated
            if (feature.DataType == DataType.Image || feature.DataType == DataType.File)
            {
                return true;
            }

            return false;
        }
    }
}
