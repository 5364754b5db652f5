using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Model;

namespace Renraro.ClientAPI.Models.SupplierPortal
{
    /// <summary>A base feature exposed to the supplier portal, with its related features and display names.</summary>
    public class ApiSupplierPortalExposedBaseFeature
    {
        public int? Id { get; set; }
        public int? BaseFeatureId { get; set; }
        public int? CategoryFeatureId { get; set; }
        public int? KeyFeatureId { get; set; }
        public Guid? SearchId { get; set; }
        public int? ViewsFeatureId { get; set; }
        public int? FilterFeatureId { get; set; }
        /// <summary>Display name per language.</summary>
        public Dictionary<string, string> DisplayNames { get; set; } = new Dictionary<string, string>();

        public ApiSupplierPortalExposedBaseFeature()
        {
        }

        public ApiSupplierPortalExposedBaseFeature(ISupplierPortalExposedBaseFeature exposedBaseFeature)
        {
            Id = exposedBaseFeature.Id;
            BaseFeatureId = exposedBaseFeature.BaseFeatureId;
            CategoryFeatureId = exposedBaseFeature.CategoryFeatureId;
            KeyFeatureId = exposedBaseFeature.KeyFeatureId;
            SearchId = exposedBaseFeature.SearchId;
            ViewsFeatureId = exposedBaseFeature.ViewsFeatureId;
            FilterFeatureId = exposedBaseFeature.FilterFeatureId;
            DisplayNames = (exposedBaseFeature.DisplayNames ?? new List<SupplierPortalExposedBaseFeature_txt>()).ToDictionary(n => n.Language, n => n.Name);
        }

        public ISupplierPortalExposedBaseFeature ToModel()
        {
            return SupplierPortalExposedBaseFeature.Create(Id, BaseFeatureId, CategoryFeatureId, KeyFeatureId, SearchId, ViewsFeatureId, FilterFeatureId,
                (DisplayNames ?? new Dictionary<string, string>()).Select(n => new SupplierPortalExposedBaseFeature_txt(n.Value, n.Key)).ToList());
        }
    }
}
