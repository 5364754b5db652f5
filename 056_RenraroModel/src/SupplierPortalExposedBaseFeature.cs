/*
 * Describes one base feature exposed to the supplier portal and checks it before it is saved. It
 * carries its own Id, the base, category, key, views and filter feature ids, a search id and
 * per-language display names. Both the constructor with arguments and the static Create fill every
 * field through init, while the parameterless constructor leaves all ids null and DisplayNames as
 * an empty list. Validate compares the object with the known features and with the base features
 * already exposed, running the update-only checks first and then the range, existence and
 * duplicate checks. ValidateSupplierPortalConfiguration only requires a base feature, and failures
 * raise SupplierPortalValidationException with localized text.
 */
using Renraro.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using LOC = Renraro.Localization.LOC;

namespace Renraro.Model
{
    public class SupplierPortalExposedBaseFeature : ISupplierPortalExposedBaseFeature
    {
        #region Properties

        /// <summary>
        /// Id has a private setter, so outside the class it is set only through the constructor
        /// with arguments or through Create.
        /// </summary>
        public Int32? Id { get; private set; } = null;
        public Int32? BaseFeatureId { get; set; } = null;
        public Int32? CategoryFeatureId { get; set; } = null;
        public Int32? KeyFeatureId { get; set; } = null;
        public Guid? SearchId { get; set; } = null;
        public Int32? ViewsFeatureId { get; set; } = null;
        public Int32? FilterFeatureId { get; set; } = null;

        public List<SupplierPortalExposedBaseFeature_txt> DisplayNames { get; set; } = new List<SupplierPortalExposedBaseFeature_txt>();
        #endregion

        #region Constructor
        public SupplierPortalExposedBaseFeature(Int32? id, Int32? baseFeatureId, Int32? categoryFeatureId, Int32? keyFeatureId, Guid? searchId, Int32? viewsFeatureId, Int32? filterFeatureId,  List<SupplierPortalExposedBaseFeature_txt> displayNames)
        {
            this.init(id, baseFeatureId, categoryFeatureId, keyFeatureId, searchId, viewsFeatureId, filterFeatureId, displayNames);
        }

        public SupplierPortalExposedBaseFeature()
        { }

        private void init(Int32? id, Int32? baseFeatureId, Int32? categoryFeatureId, Int32? keyFeatureId, Guid? searchId, Int32? viewsFeatureId, Int32? filterFeatureId,  List<SupplierPortalExposedBaseFeature_txt> displayNames)
        {
            this.Id = id;
            this.BaseFeatureId = baseFeatureId;
            this.CategoryFeatureId = categoryFeatureId;
            this.KeyFeatureId = keyFeatureId;
            this.SearchId = searchId;
            this.ViewsFeatureId = viewsFeatureId;
            this.FilterFeatureId = filterFeatureId;
            // The list is assigned by reference, not copied. A null argument replaces the empty
            // default list with null.
            this.DisplayNames = displayNames;
        }

        public static SupplierPortalExposedBaseFeature Create(Int32? id, Int32? baseFeatureId, Int32? categoryFeatureId, Int32? keyFeatureId, Guid? searchId, Int32? viewsFeatureId, Int32? filterFeatureId, List<SupplierPortalExposedBaseFeature_txt> displayNames)
        {
            var instance = new SupplierPortalExposedBaseFeature();
            instance.init(id, baseFeatureId, categoryFeatureId, keyFeatureId, searchId, viewsFeatureId, filterFeatureId, displayNames);
            return instance;
        }
        #endregion

        public void Validate(IEnumerable<IFeatureBase> featureIds, IEnumerable<ISupplierPortalExposedBaseFeature> currentExposedBaseFeatures
            , ValidateKind validateKind)
        {
            // Update checks come first: the Id must be positive and present in
            // currentExposedBaseFeatures. Once the stored record has a BaseFeatureId or
            // KeyFeatureId, the new value must be the same; a stored null allows any value.
            if (validateKind == ValidateKind.Update)
            {
                if (this.Id == null || this.Id <= 0)
                    throw new SupplierPortalValidationException(LOC.TEXT(LOC.ID.SP_CONFIGURATION_VALIDATION_BaseFeature_WrongUpdateId));

                var currentExposedBaseFeature = currentExposedBaseFeatures.FirstOrDefault(c => c.Id == this.Id);
                if (currentExposedBaseFeature == null)
                    throw new SupplierPortalValidationException(LOC.TEXT(LOC.ID.SP_CONFIGURATION_VALIDATION_BaseFeature_NotFoundById, new object[] { this.Id }));
                if (currentExposedBaseFeature.BaseFeatureId != null)
                {
                    if (currentExposedBaseFeature.BaseFeatureId != this.BaseFeatureId)
                        throw new SupplierPortalValidationException(LOC.TEXT(LOC.ID.SP_CONFIGURATION_VALIDATION_BaseFeature_BaseFeatureIdCouldntBeChanged));
                }
                if (currentExposedBaseFeature.KeyFeatureId != null)
                {
                    if (currentExposedBaseFeature.KeyFeatureId != this.KeyFeatureId)
                        throw new SupplierPortalValidationException(LOC.TEXT(LOC.ID.SP_CONFIGURATION_VALIDATION_BaseFeature_KeyFeatureIdCouldntBeChanged));
                }
            }
            // Base, category and key are required. Null or a negative value fails here with
            // FeatureIdNotSet, while 0 passes this step and fails below with WrongFeatureId.
            if (this.BaseFeatureId == null || this.BaseFeatureId < 0)
                throw new SupplierPortalValidationException(LOC.TEXT(LOC.ID.SP_CONFIGURATION_VALIDATION_BaseFeature_FeatureIdNotSet, new object[] { LOC.TEXT(LOC.ID.SP_BASEFEATURE) ?? "" }));
            if (this.CategoryFeatureId == null || this.CategoryFeatureId < 0)
                throw new SupplierPortalValidationException(LOC.TEXT(LOC.ID.SP_CONFIGURATION_VALIDATION_BaseFeature_FeatureIdNotSet, new object[] { LOC.TEXT(LOC.ID.SP_GRID_CATEGORY_COLUMN) ?? "" }));
            if (this.KeyFeatureId == null || this.KeyFeatureId < 0)
                throw new SupplierPortalValidationException(LOC.TEXT(LOC.ID.SP_CONFIGURATION_VALIDATION_BaseFeature_FeatureIdNotSet, new object[] { LOC.TEXT(LOC.ID.SP_SUPPEXPOSEDBASEFEATURE_KEYFEATURE) ?? "" }));

            if (this.BaseFeatureId <= 0 || (this.BaseFeatureId != null && featureIds != null && !featureIds.Any(f => f.ID == this.BaseFeatureId.Value)))
                throw new SupplierPortalValidationException(LOC.TEXT(LOC.ID.SP_CONFIGURATION_VALIDATION_BaseFeature_WrongFeatureId, new object[] { this.BaseFeatureId, LOC.TEXT(LOC.ID.SP_BASEFEATURE) ?? "" }));
                                               
            // Looks for another exposed entry with the same BaseFeatureId. Candidates are entries
            // with a different Id, or entries whose Id is null like this one but which are
            // different objects. For example, a new entry with BaseFeatureId 7 fails when another
            // new entry, or a stored one with Id 3, also uses 7, but its own presence in the list
            // does not count. The message shows the feature's Name from featureIds, or the number
            // when no feature matches.
            if (this.BaseFeatureId != null && currentExposedBaseFeatures != null && currentExposedBaseFeatures.Where(c => (c.Id == this.Id && c.Id == null && c != this) || c.Id != this.Id).Any(c => c.BaseFeatureId == this.BaseFeatureId.Value))
                throw new SupplierPortalValidationException(LOC.TEXT(LOC.ID.SP_CONFIGURATION_VALIDATION_BaseFeature_FeatureAlreadyExposed, new object[] { featureIds.FirstOrDefault(f => f.ID == this.BaseFeatureId)?.Name ?? this.BaseFeatureId.ToString() }));
            if (this.CategoryFeatureId <= 0 || (this.CategoryFeatureId != null && featureIds != null && !featureIds.Any(f => f.ID == this.CategoryFeatureId.Value)))
                throw new SupplierPortalValidationException( LOC.TEXT(LOC.ID.SP_CONFIGURATION_VALIDATION_BaseFeature_WrongFeatureId, new object[] { this.CategoryFeatureId, LOC.TEXT(LOC.ID.SP_GRID_CATEGORY_COLUMN) ?? "" }));
            if (this.KeyFeatureId <= 0 || (this.KeyFeatureId != null && featureIds != null && !featureIds.Any(f => f.ID == this.KeyFeatureId.Value)))
                throw new SupplierPortalValidationException(LOC.TEXT(LOC.ID.SP_CONFIGURATION_VALIDATION_BaseFeature_WrongFeatureId, new object[] { this.KeyFeatureId, LOC.TEXT(LOC.ID.SP_SUPPEXPOSEDBASEFEATURE_KEYFEATURE) ?? "" }));
           
            // Views and filter ids are optional. When they are null, null <= 0 is false and the
            // existence check is skipped, so only a set value of 0 or less, or one not among
            // featureIds, fails. For example, ViewsFeatureId 0 fails and null passes.
            if (this.ViewsFeatureId <= 0 || (this.ViewsFeatureId != null && featureIds != null && !featureIds.Any(f => f.ID == this.ViewsFeatureId.Value)))
                throw new SupplierPortalValidationException(LOC.TEXT(LOC.ID.SP_CONFIGURATION_VALIDATION_BaseFeature_WrongFeatureId, new object[] { this.ViewsFeatureId, LOC.TEXT(LOC.ID.SP_SUPPEXPOSEDBASEFEATURE_VIEWSFEATURE) ?? "" }));

            if (this.FilterFeatureId <= 0 || (this.FilterFeatureId != null && featureIds != null && !featureIds.Any(f => f.ID == this.FilterFeatureId.Value)))
                throw new SupplierPortalValidationException(LOC.TEXT(LOC.ID.SP_CONFIGURATION_VALIDATION_BaseFeature_WrongFeatureId, new object[] { this.FilterFeatureId, LOC.TEXT(LOC.ID.SP_FILTERFEATURE) ?? "" }));
            
        }

        /// <summary>
        /// Only checks that a base feature is chosen; the other ids are not required at this step.
        /// </summary>
        public void ValidateSupplierPortalConfiguration()
        {
            if (this.BaseFeatureId == null)
                throw new SupplierPortalValidationException(LOC.TEXT(LOC.ID.SP_CONFIGURATION_VALIDATION_BaseFeature_NotDefined,new object[] { LOC.TEXT(LOC.ID.SP_BASEFEATURE) }));
        }
    }

    #region SupplierPortalExposedBaseFeature_txt

    /// <summary>
    /// A plain name and language pair, used as one entry of DisplayNames.
    /// </summary>
    public class SupplierPortalExposedBaseFeature_txt
    {
        #region Properties
        public String Language { get; set; }
        public String Name { get; set; }
        #endregion

        public SupplierPortalExposedBaseFeature_txt()
        { }
        public SupplierPortalExposedBaseFeature_txt(String name, String language)
        {
            this.Name = name;
            this.Language = language;
        }

    }
    #endregion SupplierPortalExposedBaseFeature_txt
}
