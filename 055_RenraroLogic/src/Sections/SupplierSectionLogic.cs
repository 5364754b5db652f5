using System;
using System.Linq;
using Renraro.Localization;
using Renraro.Model;
using Pims;
using Pims.Dal;

namespace Renraro.Logic.Sections;

public static class SupplierSectionLogic {
	/// <summary>
	/// Builds an unsaved section for one exposed base feature: a feature element and, when a filter
	/// is known, a filter element.
	/// </summary>
	public static Section CreateSupplierSection(ISesInfo sesInfo, Int32 baseFeatureId, string language) {
		var exposedBaseFeature = sesInfo.Cache.SupplierPortalExposedBaseFeatures.GetByBaseFeatureId(baseFeatureId);

		Guid? supplierFilterId = null;
		// An organization's own filter wins; when it has none, the filter set on the exposed base
		// feature is used.
		if (sesInfo.CommonUserInfo.IsOrganizationUser) {
			//If the user is an organization user we want to use the filter on the organization as that might be overridden to a different filter then the base feature
			var organizationExposedFeature = sesInfo.DAL.Organizations
				.GetOrganizationById(sesInfo.CommonUserInfo.OrganizationUserInfo.OrganizationExtended.Id!.Value)
				.ExposedBaseFeatures
				.FirstOrDefault(e => e.ExposedBaseFeatureId == exposedBaseFeature.Id);
			// Stays null if the organization has no entry for this exposed feature.
			supplierFilterId = organizationExposedFeature?.SupplierFilterId;
		}
		supplierFilterId ??= exposedBaseFeature.SearchId;

		ICFeature? baseFeature = sesInfo.Cache.Features.GetByID(baseFeatureId);
		// Falls back from the caption to the feature name, and to a localized text holding the id
		// when the feature is not in the cache.
		string featureName = baseFeature != null ? (baseFeature.GetCaption(language) ?? baseFeature.Name) : LOC.TEXT(LOC.ID.ITEM_69, baseFeatureId);

		var section = new Section {
			Name = featureName,
			FeatureId = baseFeatureId,
			LanguageCaptions = [
				new LanguageCaption(language, featureName),
			],
		};

		string featureOrFiltersName = LOC.TEXT(LOC.ID.ITEM_2058);
		section.ElementList.Add(new SectionElement {
			Name = featureOrFiltersName,
			Type = SectionElementType.Feature,
			FeatureId = exposedBaseFeature.CategoryFeatureId ?? 0,
			LanguageCaptions = [
				new LanguageCaption(language, featureOrFiltersName),
			],
		});
						
		if (supplierFilterId.HasValue) {
			//If the supplier portal exposed feature is set up with a filter use this as filter on section
			//otherwise we will not add anything.
			string filterName = LOC.TEXT(LOC.ID.ITEM_2059);
			section.ElementList.Add(new SectionElement {
				Name = filterName,
				Type = SectionElementType.Filter,
				SearchId = supplierFilterId.Value,
				LanguageCaptions = [
					new LanguageCaption(language, filterName),
				],
			});
		}

		return section;
	}
}
