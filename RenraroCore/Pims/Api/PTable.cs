using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Model.SupplierPortal;

namespace Pims.Api
{
    /// <summary>
    /// The result of a query: its features (columns, by name) and rows. Rows added here get
    /// negative ids until the table is saved (DAL.Table.Update maps them to the stored ids).
    /// </summary>
    public class PTable : IPTable
    {
        private int updateLevel;
        private int nextNewId = -1;

        public PRows Rows { get; } = new PRows();

        public PColumns Columns { get; } = new PColumns();

        public List<Feature> BaseFeatures { get; } = new List<Feature>();

        public Queries.PXmlQuery LastQuery { get; set; }

        public PTableContext InContextOf { get; set; }

        public QueryOutputOptions QueryOutputOptions { get; } = new QueryOutputOptions();

        public Repository Repository { get; set; }

        public bool IsUpdating => updateLevel > 0;

        public void BeginUpdate() => updateLevel++;

        public void EndUpdate() => updateLevel = Math.Max(0, updateLevel - 1);

        /// <summary>
        /// Adds a row (as added) for a new item of the product feature. A given id of 0 or more is
        /// replaced by the next temporary (negative) id. status, linkItemId, brand, createdBy and
        /// modifiedBy have no effect: the item store keeps no item status, link, brand or author.
        /// </summary>
        public PRow AddNewRow(int id, int parentId, int? supplierId, SupplierItemStatus status, int? linkItemId, IFeature productFeature,
            IValueBase productValue, ItemBrand brand, int permitId, string createdBy, string modifiedBy)
        {
            if (id >= 0)
                id = nextNewId;
            nextNewId = Math.Min(nextNewId, id) - 1;
            var row = new PRow(id, productFeature, productValue, inFocus: true)
            {
                ParentID = parentId,
                SupplierId = supplierId,
                PermitID = permitId,
                Table = this,
                RowState = System.Data.DataRowState.Added
            };
            Rows.Add(row);
            return row;
        }

        /// <summary>
        /// Adds a row for a new item with the user's permits on it. With ApplyDefaultValues.Yes a
        /// new item given no base value gets an empty one to fill in. The item store keeps no link,
        /// order or version data, nor permits on related items and values: isLink, linkType,
        /// permitsOnRelated, permitsOnValues, sortIndex and versionId have no effect, nor do those
        /// the shorter overload ignores (status, linkItemId, brand, createdBy, modifiedBy).
        /// </summary>
        public PRow AddNewRow(int id, int parentId, int? supplierId, SupplierItemStatus status, int? linkItemId, IFeature productFeature,
            IValueBase productValue, ItemBrand brand, int permitId, string createdBy, string modifiedBy, bool isLink, int linkType,
            Renraro.Model.Permits permitsOnRow, Renraro.Model.Permits permitsOnRelated, Renraro.Model.Permits permitsOnValues, int sortIndex, int versionId,
            Dal.ApplyDefaultValues applyDefaultValues)
        {
            if (productValue == null && applyDefaultValues == Dal.ApplyDefaultValues.Yes)
                productValue = new ValueSingle(productFeature);
            PRow row = AddNewRow(id, parentId, supplierId, status, linkItemId, productFeature, productValue, brand, permitId, createdBy, modifiedBy);
            row.PermitsOnRow = permitsOnRow;
            return row;
        }

        public PRow FindByID(int itemId) => Rows.FirstOrDefault(r => r.ItemID == itemId);

        /// <summary>Adds a row as read from the database.</summary>
        public void AddRow(PRow row)
        {
            row.Table = this;
            Rows.Add(row);
        }

        /// <summary>After a save: gives the new rows their stored ids and marks all rows unchanged (deleted ones leave).</summary>
        public void AcceptChanges(IDictionary<int, int> storedIdByNewId)
        {
            Rows.RemoveAll(r => r.RowState == System.Data.DataRowState.Deleted);
            foreach (PRow row in Rows)
            {
                if (row.ItemID < 0 && storedIdByNewId.TryGetValue(row.ItemID, out int storedId))
                    row.ItemID = storedId;
                row.RowState = System.Data.DataRowState.Unchanged;
            }
        }

        public IEnumerable<PRow> ChangedRows => Rows.Where(r => r.RowState != System.Data.DataRowState.Unchanged);
    }
}
