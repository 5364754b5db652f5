/*
 * Checks a proposed feature definition against naming rules, property combinations, licence limits
 * and inheritance consistency, and throws on the first rule it breaks. ValidateCFeature is the
 * only public entry point. It runs the name check, then the property checks, then the inheritance
 * check, all against the feature collection held in the session cache. The property checks handle
 * remote and related-value settings, data-type combinations, licence-gated options and unique
 * values, in that order. Identity inheritance compares selectable properties between a feature and
 * its base feature or its closest child features, and builds a multi-line localized error message.
 */
using Pims;
using Pims.Dal;
using Renraro.Model;
using Renraro.Localization;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Logic.CommonLogic {

    public static class FeatureValidationLogic {

        /// <summary>
        /// Fixed, untranslated property labels passed as arguments into the localized messages
        /// below. Each getter returns the same literal on every call.
        /// </summary>
        private static string LocalizableText {
            get => "Localizable";
        }
        private static string InheritableText {
            get => "Inheritable";
        }
        private static string TriStateBooleanText {
            get => "Tri-state Boolean";
        }
        private static string SelectableText {
            get => "Selectable";
        }
        private static string AllowHierarchyText {
            get => "Allow Hierarchy";
        }
        private static string CustomOrderingText {
            get => "Custom Ordering";
        }
        private static string SortableRelatedItemsText {
            get => "Sortable Related Items";
        }
        private static string UniqueValuesText {
            get => "Unique Values";
        }
        private static string FormulaText {
            get => "Formula";
        }
        private static string AllowMultipleText {
            get => "Allow Multiple";
        }
        private static string SortableText {
            get => "Sortable";
        }
        private static string ReadOnlyText {
            get => "ReadOnly";
        }

        /// <summary>
        /// Runs the three stages in order and stops at the first exception, so a naming error hides
        /// any property or inheritance error. The validation kind only affects the name and
        /// property stages.
        /// </summary>
        public static void ValidateCFeature(FeatureValidationKind validationKind, ISesInfo sesInfo, ICFeature cFeature) {
            validateFeatureName(validationKind, sesInfo, cFeature);
            validateFeatureProperties(validationKind, cFeature, sesInfo);
            validateFeatureIdentityInheritance(cFeature, sesInfo.Cache.Features);
        }

        private static void validateFeatureName(FeatureValidationKind validationKind, ISesInfo sesInfo, ICFeature cFeature) {
            // On create there is no stored feature to compare with, so the exemption below is only
            // considered for other kinds.
            if (validationKind != FeatureValidationKind.ForCreate) {
                ICFeature existingFeature = sesInfo.Cache.Features.GetByID(cFeature.ID);
                FeatureNameHelper.ErrorType errorType;
                // An existing name may be kept, matched case-insensitively, when its only validity
                // failure is the REMphasizePascalCase error type. Any other error type, a renamed
                // feature or an unknown ID still goes through the full check below.
                if (existingFeature != null
                    && string.Equals(cFeature.Name, existingFeature.Name, System.StringComparison.InvariantCultureIgnoreCase)
                    && !FeatureNameHelper.IsValid(existingFeature.Name, default(FeatureUsage), out errorType)
                    && errorType == FeatureNameHelper.ErrorType.REMphasizePascalCase) {
                    return;
                }
            }
            // Only the name, ID and action flag are passed on. The overload below does the actual
            // check against the cached feature collection.
            validateFeatureName(sesInfo.Cache.Features, cFeature.Name, cFeature.ID, cFeature.IsAction);
        }

        /// <summary>
        /// Action features are exempt. For all other features, TypesHelper decides validity and
        /// name usage for this ID and supplies the message text that is thrown as a PUserException.
        /// </summary>
        private static void validateFeatureName(Pims.Dal.ICFeatures features,
            string name, int id, bool isAction) {
            if (!isAction) {
                string errMsg;
                if (!TypesHelper.IsFeatureNameValidAndNotInUse(features, name, id, out errMsg)) {
                    throw new PUserException(errMsg);
                }
            }
        }

        /// <summary>
        /// The existing feature is looked up once here and shared with the remote checks, where
        /// update rules compare new flags against stored ones.
        /// </summary>
        private static void validateFeatureProperties(FeatureValidationKind validationKind, ICFeature cFeature, ISesInfo sesInfo) {
            ICFeature existingFeature = sesInfo.Cache.Features.GetByID(cFeature.ID);
            // A missing stored feature is an error only for the default kind and ForUpdate. For
            // ForCreate, validation continues with existingFeature null.
            if (existingFeature == null) {
                if (validationKind == default(FeatureValidationKind) || validationKind == FeatureValidationKind.ForUpdate) {
                    throw new PUserException(LOC.TEXT(LOC.ID.L00617, cFeature.ID));
                }
            }

            // Cheap flag-combination rules run first, before remote, data-type and licence checks.
            // An invalid combination is therefore reported ahead of any licence error.
            validateSimpleCascadeProperties(cFeature);

            validateOnRemoteQuery(sesInfo, validationKind, cFeature, existingFeature);

            validateOnDataType(cFeature);

            validateItemVersioning(sesInfo, cFeature);

            validateEnterpriseSecurity(sesInfo, cFeature);

            TypesHelper.UniqueValueCheck(sesInfo, cFeature);
        }

        /// <summary>
        /// Without the FeatureDataSecurity licence, PermitsControl must stay Off. This raises a
        /// configuration exception rather than a user exception.
        /// </summary>
        private static void validateEnterpriseSecurity(ISesInfo sesInfo, ICFeature cFeature) {
            if (!sesInfo.License.FeatureDataSecurity && cFeature.PermitsControl != PermitsControl.Off) {
                throw new PConfigValidationException(LOC.TEXT(LOC.ID.L01120),
                    LOC.TEXT(LOC.ID.L00592));
            }
        }

        /// <summary>
        /// Same licence pattern as the security check: StageType must be Off unless the
        /// ItemVersioning licence is present.
        /// </summary>
        private static void validateItemVersioning(ISesInfo sesInfo, ICFeature cFeature) {
            if (!sesInfo.License.ItemVersioning && cFeature.StageType != StageType.Off) {
                throw new PConfigValidationException(LOC.TEXT(LOC.ID.L01120),
                    LOC.TEXT(LOC.ID.L00591));
            }
        }

        private static void validateSimpleCascadeProperties(ICFeature cFeature) {
            // Ordering values only makes sense with multiple values, so CanOrderValues without
            // MultiValues is rejected.
            if (cFeature.CanOrderValues && !cFeature.MultiValues) {
                throw new PUserException(LOC.TEXT(LOC.ID.L00583, SortableText));
            }
            // Hierarchy, list sorting and item ordering all depend on the feature being
            // selectable. Any one of them without SelectValues fails with a single shared message.
            if (cFeature.AllowHierarchy || cFeature.DoListSorting || cFeature.CanOrderItems) {
                if (!cFeature.SelectValues) {
                    throw new PUserException(LOC.TEXT(LOC.ID.L00584, AllowHierarchyText, CustomOrderingText, SortableRelatedItemsText));
                }
            }
        }

        /// <summary>
        /// Applies only to remote, self-remote or related-value features; every other feature
        /// returns at once. Related-value features get structural checks on their two referenced
        /// features, and plain remote features get field and sync checks.
        /// </summary>
        private static void validateOnRemoteQuery(ISesInfo sesInfo, FeatureValidationKind validationKind, ICFeature newFeature, ICFeature existingFeature) {
            if (!newFeature.IsRemote && !newFeature.IsSelfRemote && !newFeature.IsRelatedValueFeature) {
                return;
            }
            // The flag rules depend on the validation kind: on update, flags already set on the
            // stored feature may stay on.
            if (!remoteFeatureSettingsAreValid(validationKind, newFeature, existingFeature)) {
                throw new PUserException(LOC.TEXT(LOC.ID.L00590, FormulaText, SelectableText, InheritableText, UniqueValuesText, ReadOnlyText));
            }
            if (newFeature.IsRelatedValueFeature) {
                // Collects the IDs of every feature that has a configuration. The base feature
                // must be among them, which is checked after the null and self-reference checks
                // below.
                var relValIDs = sesInfo.Cache.Configs.GetAllFeaturesWithAConfiguration(sesInfo.Cache.Features)
                    .Select(cf => cf.ID).ToList();
                // Both references are null-checked before any ID comparison, so the later checks
                // can dereference them.
                if (newFeature.RelatedValue_BaseFeature == null) {
                    throw new PUserException(LOC.TEXT(LOC.ID.L00593));
                }
                if (newFeature.RelatedValue_ValueFeature == null) {
                    throw new PUserException(LOC.TEXT(LOC.ID.L00598));
                }
                // Checks run in a fixed order, so only the first failing rule is reported.
                // Example: a feature with ID 500 whose base and value features both have ID 500
                // fails here, before the self-reference check.
                if (newFeature.RelatedValue_ValueFeature.ID == newFeature.RelatedValue_BaseFeature.ID) {
                    throw new PUserException(LOC.TEXT(LOC.ID.L00594));
                }
                // The feature may not use itself as either its base or its value feature.
                if (newFeature.ID == newFeature.RelatedValue_BaseFeature.ID || newFeature.ID == newFeature.RelatedValue_ValueFeature.ID) {
                    throw new PUserException(LOC.TEXT(LOC.ID.L00595));
                }
                if (!relValIDs.Contains(newFeature.RelatedValue_BaseFeature.ID)) {
                    throw new PUserException(LOC.TEXT(LOC.ID.L00599));
                }
                if (newFeature.RelatedValue_BaseFeature.IsRemote) {
                    throw new PUserException(LOC.TEXT(LOC.ID.L00596));
                }
                if (newFeature.RelatedValue_BaseFeature.MultiValues) {
                    throw new PUserException(LOC.TEXT(LOC.ID.L00597));
                }
                if (newFeature.RelatedValue_ValueFeature.IsRemote) {
                    throw new PUserException(LOC.TEXT(LOC.ID.L00600));
                }
                // A multi-valued value feature is allowed only when its data type is Label.
                // CrossLink and Category value features are rejected outright on the next check.
                if (newFeature.RelatedValue_ValueFeature.MultiValues && newFeature.RelatedValue_ValueFeature.DataType != DataType.Label) {
                    throw new PUserException(LOC.TEXT(LOC.ID.L00601));
                }
                if (newFeature.RelatedValue_ValueFeature.DataType == DataType.CrossLink || newFeature.RelatedValue_ValueFeature.DataType == DataType.Category) {
                    throw new PUserException(LOC.TEXT(LOC.ID.L00602));
                }
            }
            else {
                // In this branch the feature is remote or self-remote but not related-value. A
                // self-remote feature that is not remote skips both checks.
                if (newFeature.IsRemote && string.IsNullOrEmpty(newFeature.RemoteField)) {
                    throw new PUserException(LOC.TEXT(LOC.ID.L00589));
                }
                // Asks the DAL whether the remote referenced by RemoteID is of sync type; remote
                // features on such a remote are rejected.
                if (newFeature.IsRemote && sesInfo.DAL.Remotes.RemoteIsOfSyncType(newFeature.RemoteID)) {
                    throw new PUserException(LOC.TEXT(LOC.ID.L00582));
                }
            }
        }

        /// <summary>
        /// Picks the rule set by validation kind. This reaches the update rules without a stored
        /// feature only when the kind is neither ForCreate nor ForUpdate, and that path is handled
        /// below.
        /// </summary>
        internal static bool remoteFeatureSettingsAreValid(FeatureValidationKind validationKind, ICFeature newFeature, ICFeature existingFeature) {
            if (validationKind == FeatureValidationKind.ForCreate) {
                return remoteFeatureSettingsAreValidForCreate(newFeature);
            }
            if (validationKind == FeatureValidationKind.ForUpdate) {
                return remoteFeatureSettingsAreValidForUpdate(newFeature, existingFeature);
            }
            // The update check returns true whenever the create check does, so this conjunction
            // has the same result as the create check alone. The update check runs only after the
            // create check passes, so existingFeature is never dereferenced on this path.
            return remoteFeatureSettingsAreValidForCreate(newFeature)
                && remoteFeatureSettingsAreValidForUpdate(newFeature, existingFeature);
        }

        /// <summary>
        /// Remote features may not have formula, selectable, inheritable, unique or read-only set;
        /// any one of them makes the result false.
        /// </summary>
        internal static bool remoteFeatureSettingsAreValidForCreate(ICFeature newFeature) {
            if (newFeature.AllowFormula || newFeature.SelectValues || newFeature.Inheritable
                || newFeature.UniqueValues || newFeature.ReadOnly
                ) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Relaxes the create rule: each blocked flag may stay on if the stored feature already had
        /// it on. Example: stored Formula on and new Formula on with nothing else blocked passes
        /// here but fails for create. Turning Selectable on newly still fails.
        /// </summary>
        internal static bool remoteFeatureSettingsAreValidForUpdate(ICFeature newFeature, ICFeature existingFeature) {
            // If the settings are okay when creating, we don't need to check for update either.
            if (remoteFeatureSettingsAreValidForCreate(newFeature)) {
                return true;
            }

            // If the settings are not okay for creating, we do set in few more rules for updating.
            // If formula is ON, then it must be on existing feature's value.
            if (newFeature.AllowFormula && !existingFeature.AllowFormula) {
                return false;
            }
            // If selectable is ON, then it must be on existing feature's value.
            if (newFeature.SelectValues && !existingFeature.SelectValues) {
                return false;
            }
            // If inheritable is ON, then it must be on existing feature's value.
            if (newFeature.Inheritable && !existingFeature.Inheritable) {
                return false;
            }
            // If unique values is ON, then it must be on existing feature's value.
            if (newFeature.UniqueValues && !existingFeature.UniqueValues) {
                return false;
            }
            // If readonly is ON, then it must be on existing feature's value.
            if (newFeature.ReadOnly && !existingFeature.ReadOnly) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Enforces per-data-type flag rules. Types listed without rules pass, and any other value
        /// throws a plain Exception rather than a user exception.
        /// </summary>
        private static void validateOnDataType(ICFeature cFeature) {

            switch (cFeature.DataType) {
                case DataType.CrossLink:
                    // A CrossLink must be selectable, single-valued, not localizable and not
                    // remote or self-remote.
                    if (cFeature.MultiValues
                        || cFeature.LocalizableValues
                        || cFeature.IsRemote || cFeature.IsSelfRemote
                        || !cFeature.SelectValues) {
                        throw new PUserException(LOC.TEXT(LOC.ID.L00588, LocalizableText, AllowMultipleText, SelectableText));
                    }
                    break;
                case DataType.Category:
                    if (!cFeature.SelectValues) {
                        throw new PUserException(LOC.TEXT(LOC.ID.L00587, SelectableText));
                    }
                    break;
                case DataType.RelatedValue:
                    // Related-value settings count as present only when both the base and the
                    // value feature references are set.
                    bool hasRelatedValueSettings = cFeature.RelatedValue_BaseFeature != null && cFeature.RelatedValue_ValueFeature != null;
                    // Breaks out only when every listed flag is off and both references are set.
                    // Any other combination falls through to the throw.
                    if (!cFeature.LocalizableValues
                        && !cFeature.Inheritable
                        && !cFeature.MultiValues
                        && !cFeature.SelectValues
                        && !cFeature.IsRemote
                        && hasRelatedValueSettings) {
                        break;
                    }
                    throw new PUserException(LOC.TEXT(LOC.ID.L00586, LocalizableText, SelectableText, AllowMultipleText, InheritableText));
                case DataType.Image:
                    // Images can be neither multi-valued nor selectable.
                    if (cFeature.MultiValues || cFeature.SelectValues) {
                        throw new PUserException(LOC.TEXT(LOC.ID.L00585, SelectableText, AllowMultipleText));
                    }
                    break;
                case DataType.Label:
                case DataType.Int:
                case DataType.Decimal:
                case DataType.DateTime:
                case DataType.Boolean:
                case DataType.Query:
                case DataType.RichText:
                    break;
                // Reaching this means a DataType value without a case above. The message only
                // reports the value and is not localized.
                default:
                    throw new System.Exception(string.Format("Unknown {0} '{1}'", "DataType", cFeature.DataType));
            }
        }

        /// <summary>
        /// Classifies the feature as a child, a base or neither. Only children are compared with
        /// their base feature, and only bases with their closest children.
        /// </summary>
        private static void validateFeatureIdentityInheritance(ICFeature cFeature, Pims.Dal.ICFeatures features) {
            DataType dataType;
            bool isNewFeature;
            ICFeature existingFeature;
            ICFeature parentFeature;
            bool isChildFeature;
            bool isBaseFeature;
            getPropertiesFromCFeature(
                cFeature,
                features,
                out dataType,
                out isNewFeature,
                out existingFeature,
                out parentFeature,
                out isChildFeature,
                out isBaseFeature);

            if (isChildFeature) {
                validateChildFeatureIdentityInheritance(features, cFeature, parentFeature, dataType);
            } else if (isBaseFeature) {
                validateBaseFeatureIdentityInheritance(features, cFeature, isNewFeature, existingFeature, dataType);
            }
        }

        /// <summary>
        /// Derives every input the inheritance checks need in one pass. isChildFeature and
        /// isBaseFeature can never both be true, because the base test requires that the child test
        /// failed.
        /// </summary>
        private static void getPropertiesFromCFeature(ICFeature cFeature, Pims.Dal.ICFeatures features, out DataType dataType, out bool isNewFeature, out ICFeature existingFeature, out ICFeature parentFeature, out bool isChildFeature, out bool isBaseFeature) {
            dataType = cFeature.DataType;
            // An ID of 0 marks an unsaved feature. Such a feature has no stored copy and, for base
            // validation, no children to check.
            isNewFeature = cFeature.ID == 0;
            existingFeature = isNewFeature ? null : features.GetByID(cFeature.ID);
            // Only a positive ParentID is looked up. A zero or negative ParentID, or one not
            // found, gives null, and the feature is then neither child nor base.
            parentFeature = cFeature.ParentID > 0 ? features.GetByID(cFeature.ParentID) : null;
            // A child is selectable and has a parent with ID 100 or more that is either selectable
            // or has a BaseFeatureID pointing to another feature. Example: parent ID 150, not
            // selectable, BaseFeatureID 120 gives a child.
            isChildFeature = cFeature.SelectValues
                && parentFeature != null
                && parentFeature.ID >= 100
                && (parentFeature.SelectValues || (parentFeature.BaseFeatureID > 0 && parentFeature.BaseFeatureID != parentFeature.ID));
            // A base is selectable, not a child, and has a parent whose ID is below 100, or a
            // parent that is not selectable and whose BaseFeatureID equals its own ID. Example:
            // parent ID 150, not selectable, BaseFeatureID 150 gives a base, while BaseFeatureID 0
            // gives neither.
            isBaseFeature = !isChildFeature
                && cFeature.SelectValues
                && parentFeature != null
                && (parentFeature.ID < 100 || (!parentFeature.SelectValues && parentFeature.BaseFeatureID == parentFeature.ID));
        }

        /// <summary>
        /// The child must match its base on each compared property. The first mismatch throws, with
        /// a message naming the base feature and the base's value.
        /// </summary>
        private static void validateChildFeatureIdentityInheritance(ICFeatures features, ICFeature cFeature, ICFeature parentFeature, DataType dataType) {
            // The base is reached through the parent's BaseFeatureID, not through the child's own
            // fields.
            var baseFeature = features.GetByID(parentFeature.BaseFeatureID);
            if (cFeature.LocalizableValues != baseFeature.LocalizableValues) {
                throw new PUserException(getIdentityInheritanceValidationErrorMessageForBaseFeature(
                    baseFeature.Name, baseFeature.LocalizableValues, LocalizableText));
            }
            // Formula is compared only for Label and Query data types.
            if (dataType == DataType.Label || dataType == DataType.Query) {
                if (cFeature.AllowFormula != baseFeature.AllowFormula) {
                    throw new PUserException(getIdentityInheritanceValidationErrorMessageForBaseFeature(
                        baseFeature.Name, baseFeature.AllowFormula, FormulaText));
                }
            }
            if (cFeature.AllowHierarchy != baseFeature.AllowHierarchy) {
                throw new PUserException(getIdentityInheritanceValidationErrorMessageForBaseFeature(
                    baseFeature.Name, baseFeature.AllowHierarchy, AllowHierarchyText));
            }
            // These two labels are prefixed with the Selectable label and an arrow to form a
            // path-like property name. The base-side check uses the plain labels.
            if (cFeature.CanOrderItems != baseFeature.CanOrderItems) {
                throw new PUserException(getIdentityInheritanceValidationErrorMessageForBaseFeature(
                    baseFeature.Name, baseFeature.CanOrderItems, SelectableText + " -> " + CustomOrderingText));
            }
            if (cFeature.DoListSorting != baseFeature.DoListSorting) {
                throw new PUserException(getIdentityInheritanceValidationErrorMessageForBaseFeature(
                    baseFeature.Name, baseFeature.DoListSorting, SelectableText + " -> " + SortableRelatedItemsText));
            }
            if (cFeature.UniqueValues != baseFeature.UniqueValues) {
                throw new PUserException(getIdentityInheritanceValidationErrorMessageForBaseFeature(
                    baseFeature.Name, baseFeature.UniqueValues, UniqueValuesText));
            }
        }

        /// <summary>
        /// Builds the message for a child that differs from its base. The value passed in is the
        /// base's, shown as the required enabled or disabled state.
        /// </summary>
        private static string getIdentityInheritanceValidationErrorMessageForBaseFeature(string baseFeatureName, bool expectedPropertyValue, string propertyName) {
            string dataPropEnabledDisabledString;
            string dataPropertyValueMustBeString;
            string dataPropertyString;

            getIdentityInheritanceErrorMessageProperties(
                expectedPropertyValue,
                out dataPropEnabledDisabledString, out dataPropertyValueMustBeString,
                out dataPropertyString);

            string featureIdentityInheritanceBaseMsg =
                LOC.TEXT(LOC.ID.L00614);
            string theFeatureNameString =
                LOC.TEXT(LOC.ID.L00610);
            string errorMessageContent = getIdentityInheritanceErrorMessageContent(
                featureIdentityInheritanceBaseMsg, theFeatureNameString,
                baseFeatureName, dataPropertyString, propertyName,
                dataPropertyValueMustBeString, dataPropEnabledDisabledString);

            return errorMessageContent;
        }

        /// <summary>
        /// Every closest child must already agree with the proposed base settings. Unlike the child
        /// check, this check can list several offending children at once.
        /// </summary>
        private static void validateBaseFeatureIdentityInheritance(ICFeatures features, ICFeature cFeature, bool isNewFeature, ICFeature existingFeature, DataType dataType) {
            // A new feature has no stored children, so the null result skips all checks through
            // the early return.
            var childfeatures = isNewFeature ? null : features.GetFeatureInheritanceClosestChildFeatures(existingFeature);
            if (childfeatures == null || childfeatures.Count == 0) {
                return;
            }
            List<string> invalidChildFeatures;
            // For each property, collects the names of all children that differ. The first
            // property with any mismatch throws. Example: children A (true) and B (false) against
            // a base set to false lists only A.
            invalidChildFeatures = childfeatures.Where(f => f.LocalizableValues != cFeature.LocalizableValues).Select(f => f.Name).ToList();
            if (invalidChildFeatures != null && invalidChildFeatures.Count > 0) {
                // The negated base value passed here is the value the listed children currently
                // hold, since they differ from the base.
                throw new PUserException(getIdentityInheritanceValidationErrorMessageForChildFeatures(
                    invalidChildFeatures, !cFeature.LocalizableValues, LocalizableText));
            }
            if (dataType == DataType.Label || dataType == DataType.Query) {
                invalidChildFeatures = childfeatures.Where(f => f.AllowFormula != cFeature.AllowFormula).Select(f => f.Name).ToList();
                if (invalidChildFeatures != null && invalidChildFeatures.Count > 0) {
                    throw new PUserException(getIdentityInheritanceValidationErrorMessageForChildFeatures(
                        invalidChildFeatures, !cFeature.AllowFormula, FormulaText));
                }
            }
            invalidChildFeatures = childfeatures.Where(f => f.AllowHierarchy != cFeature.AllowHierarchy).Select(f => f.Name).ToList();
            if (invalidChildFeatures != null && invalidChildFeatures.Count > 0) {
                throw new PUserException(getIdentityInheritanceValidationErrorMessageForChildFeatures(
                    invalidChildFeatures, !cFeature.AllowHierarchy, AllowHierarchyText));
            }
            invalidChildFeatures = childfeatures.Where(f => f.CanOrderItems != cFeature.CanOrderItems).Select(f => f.Name).ToList();
            if (invalidChildFeatures != null && invalidChildFeatures.Count > 0) {
                throw new PUserException(getIdentityInheritanceValidationErrorMessageForChildFeatures(
                    invalidChildFeatures, !cFeature.CanOrderItems, CustomOrderingText));
            }
            invalidChildFeatures = childfeatures.Where(f => f.DoListSorting != cFeature.DoListSorting).Select(f => f.Name).ToList();
            if (invalidChildFeatures != null && invalidChildFeatures.Count > 0) {
                throw new PUserException(getIdentityInheritanceValidationErrorMessageForChildFeatures(
                    invalidChildFeatures, !cFeature.DoListSorting, SortableRelatedItemsText));
            }
            // Unique values are compared against children only for the Label data type. The
            // child-side check compares them for every type.
            if (dataType == DataType.Label) {
                invalidChildFeatures = childfeatures.Where(f => f.UniqueValues != cFeature.UniqueValues).Select(f => f.Name).ToList();
                if (invalidChildFeatures != null && invalidChildFeatures.Count > 0) {
                    throw new PUserException(getIdentityInheritanceValidationErrorMessageForChildFeatures(
                        invalidChildFeatures, !cFeature.UniqueValues, UniqueValuesText));
                }
            }
        }

        /// <summary>
        /// Same message layout as the base-feature variant, but with a different header and name
        /// label, and the child names joined with ", ".
        /// </summary>
        private static string getIdentityInheritanceValidationErrorMessageForChildFeatures(List<string> invalidChildFeatures, bool expectedPropertyValue, string propertyName) {
            string dataPropEnabledDisabledString;
            string dataPropertyValueMustBeString;
            string dataPropertyString;

            getIdentityInheritanceErrorMessageProperties(
                expectedPropertyValue,
                out dataPropEnabledDisabledString, out dataPropertyValueMustBeString,
                out dataPropertyString);

            string featureIdentityInheritanceBaseMsg =
                LOC.TEXT(LOC.ID.L00613);
            string theFeatureNameString =
                LOC.TEXT(LOC.ID.L00611);
            string featureNamesString = string.Join(", ", invalidChildFeatures);
            string errorMessageContent = getIdentityInheritanceErrorMessageContent(featureIdentityInheritanceBaseMsg, theFeatureNameString,
                featureNamesString, dataPropertyString, propertyName,
                dataPropertyValueMustBeString, dataPropEnabledDisabledString);
            return errorMessageContent;
        }

        /// <summary>
        /// Resolves the three shared message fragments. Only the enabled or disabled text depends
        /// on the expected value: true picks L00604, false picks L00603.
        /// </summary>
        private static void getIdentityInheritanceErrorMessageProperties(bool expectedPropertyValue, out string dataPropEnabledDisabledString, out string dataPropertyValueMustBeString, out string dataPropertyString) {
            dataPropEnabledDisabledString = expectedPropertyValue ?
                LOC.TEXT(LOC.ID.L00604) : LOC.TEXT(LOC.ID.L00603);
            dataPropertyValueMustBeString =
                LOC.TEXT(LOC.ID.L00612);
            dataPropertyString =
                LOC.TEXT(LOC.ID.L00616);
        }

        /// <summary>
        /// Joins four lines with "\n": the header, then "label: value" lines for the feature names,
        /// the property name and the required state.
        /// </summary>
        private static string getIdentityInheritanceErrorMessageContent(string featureIdentityInheritanceBaseMsg,
            string theFeatureNameString, string featureName,
            string dataPropertyString, string propertyName,
            string dataPropertyValueMustBeString, string dataPropEnabledDisabledString) {
            return featureIdentityInheritanceBaseMsg + "\n"
                + theFeatureNameString + ": " + featureName + "\n"
                + dataPropertyString + ": " + propertyName + "\n"
                + dataPropertyValueMustBeString + ": " + dataPropEnabledDisabledString;
        }

    }

}
