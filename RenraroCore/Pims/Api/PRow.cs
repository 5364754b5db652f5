using System;
using System.Collections.Generic;

namespace Pims.Api
{
    /// <summary>
    /// An item of a query result: its id and base feature, its values by feature, and their display
    /// texts by language.
    /// </summary>
    public class PRow
    {
        private readonly Dictionary<int, IValueBase> values = new Dictionary<int, IValueBase>();
        private readonly Dictionary<(int, string), string> displayValues = new Dictionary<(int, string), string>();

        public PRow(int itemId, IFeature featureBase, IValueBase featureValue, bool inFocus = true)
        {
            ItemID = itemId;
            FeatureBase = featureBase;
            if (featureBase != null && featureValue != null)
                values[featureBase.ID] = featureValue;
            InFocus = inFocus;
        }

        public int ItemID { get; internal set; }
        public int ParentID { get; set; }
        public int? SupplierId { get; set; }
        /// <summary>The table the row belongs to (null before it is added).</summary>
        public PTable Table { get; internal set; }
        public System.Data.DataRowState RowState { get; internal set; } = System.Data.DataRowState.Unchanged;
        public int PermitID { get; set; }
        /// <summary>What the session's user may do with the item.</summary>
        public Renraro.Model.Permits PermitsOnRow { get; set; }
        /// <summary>False for rows the query only brought along (e.g. related items).</summary>
        public bool InFocus { get; }
        public IFeature FeatureBase { get; }
        /// <summary>The item's value of its base feature.</summary>
        public IValueBase FeatureValue => FeatureBase != null && values.TryGetValue(FeatureBase.ID, out IValueBase value) ? value : null;

        public IValueBase this[IFeature feature]
        {
            get => values.TryGetValue(feature.ID, out IValueBase value) ? value : null;
            set => values[feature.ID] = value;
        }

        public IValueBase GetValue(IFeature feature) => feature == null ? null : this[feature];

        /// <summary>The value of the row's base feature, in the given version.</summary>
        public IValueBase GetFeatureValue(PRowVersion version) => FeatureValue;

        /// <summary>Items of a supplier come from the supplier portal.</summary>
        public ItemBrand Brand => SupplierId.HasValue ? ItemBrand.SupplierPortal : ItemBrand.Default;

        /// <summary>Sets the value of its feature (marks the row modified).</summary>
        public void SetValue(IValueBase value)
        {
            values[value.Feature.ID] = value;
            markModified();
        }

        /// <summary>Sets a localized value after a change in the language (the value holds all its languages).</summary>
        public void SetValue(IValueBase value, string language) => SetValue(value);

        /// <summary>The row's ancestors in its table, from the root down to its parent.</summary>
        public System.Collections.Generic.List<PRow> GetParents()
        {
            var parents = new System.Collections.Generic.List<PRow>();
            for (PRow parent = findInTable(ParentID); parent != null && !parents.Contains(parent) && parent != this; parent = findInTable(parent.ParentID))
                parents.Insert(0, parent);
            return parents;
        }

        private PRow findInTable(int itemId) => itemId == 0 || Table == null ? null : System.Linq.Enumerable.FirstOrDefault(Table.Rows, r => r.ItemID == itemId);

        public void DeleteValue(IFeature feature)
        {
            if (values.Remove(feature.ID))
                markModified();
        }

        /// <summary>Marks the row for deletion at the next update (a new row is just dropped).</summary>
        public void Delete()
        {
            if (RowState == System.Data.DataRowState.Added)
                Table?.Rows.Remove(this);
            RowState = System.Data.DataRowState.Deleted;
        }

        private void markModified()
        {
            if (RowState == System.Data.DataRowState.Unchanged)
                RowState = System.Data.DataRowState.Modified;
        }

        public void SetDisplayValue(IFeature feature, string language, string text) => displayValues[(feature.ID, language ?? "")] = text;

        /// <summary>The display text set for the feature and language, else the value's own text.</summary>
        public string GetDisplayValue(IFeature feature, string language)
        {
            if (displayValues.TryGetValue((feature.ID, language ?? ""), out string text) || displayValues.TryGetValue((feature.ID, ""), out text))
                return text;
            return this[feature]?.GetString(language);
        }
    }
}
