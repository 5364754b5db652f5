using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Npgsql;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal.Stats;
using Pims.Dal.Update;
using Pims.Sql;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>
    /// The items (table Items) and their values (ItemValues) as query results. A query is
    /// Query/Select(languages)/Feature*, From(id, repository), Where/Clause*(id, operator, value
    /// or Value*): a clause on "ID" filters item ids, "parent" the parent item, "_SupplierId" the supplier, any
    /// other on a feature's value, compared as a number or date when the feature holds numbers or dates
    /// (every operator but Execute and IsInvalid; DoNothing filters nothing; InHierarchyOf, Has and NotHas
    /// take item ids: of a select feature's selected items, or of the items in the parent tree for "ID" and
    /// "parent"; Equal, NotEqual, In and NotIn on a select feature take the selected items' ids too). A negated operator (NotEqual, NotIn, ...) keeps the items the operator leaves out.
    /// An Update/Item element writes its feature values to the selected items. Feature id="*" (or "**") selects the base feature and
    /// every feature the items found hold values of.
    /// </summary>
    public class Table : DalBase, ITable
    {
        private ICFeatures features;

        public Table(string connectionString, ICFeatures features) : base(connectionString)
        {
            this.features = features;
            DBU = new DBUtil(connectionString);
        }

        /// <summary>With the feature definitions read from the database at first use.</summary>
        public Table(string connectionString) : this(connectionString, null)
        {
        }

        private ICFeatures Features => features ??= new CFeaturesDb(ConnectionString).Load();

        public IDBUtil DBU { get; }

        public PTable ExecuteQuery(PXmlQuery query, SecurityHandling securityHandling) => ExecuteQuery(query, securityHandling, null);

#if NETFRAMEWORK
        // ITable's default members, which .NET Framework lacks.
        PTable ITable.ExecuteQuery(PXmlQuery query) => ExecuteQuery(query, SecurityHandling.Secure);

        PTable ITable.ExecuteQuery(PXmlQuery query, SecurityHandling securityHandling, IDbTransaction transaction, System.Threading.CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            return ExecuteQuery(query, securityHandling, transaction);
        }

#endif

        public PTable ExecuteQuery(PXmlQuery query, SecurityHandling securityHandling, IDbTransaction transaction)
        {
            XElement root = query.Query;
            XElement select = root.Element("Select");
            List<string> languages = ((string)select?.Attribute("languages") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim())
                .Where(l => l.Length > 0 && l != "*").ToList();
            XElement from = root.Element("From");
            ICFeature fromFeature = Features.GetCFeatureByNameOrId((string)from?.Attribute("id"));
            Repository repository = Enum.TryParse((string)from?.Attribute("repository"), true, out Repository r) ? r : Repository.StandardItems;
            if (repository == Repository.EntityView)
                repository = Repository.SupplierItems;
            if (repository == Repository.Master)
            {
                // A select feature's value list: the items of its base feature, kept with the standard items.
                repository = Repository.StandardItems;
                if (fromFeature != null && fromFeature.SelectValues && fromFeature.BaseFeatureID > 0)
                    fromFeature = Features.GetByID(fromFeature.BaseFeatureID);
            }
            query.From = new PXmlQueryFrom(fromFeature);

            var table = new PTable { Repository = repository, LastQuery = query, InContextOf = new PTableContext(fromFeature) };
            table.Columns.CacheLanguagesWanted.AddRange(languages);
            bool allFeatures = false;
            foreach (XElement element in select?.Elements("Feature") ?? Enumerable.Empty<XElement>())
            {
                if ((string)element.Attribute("id") == "*" || (string)element.Attribute("id") == "**")
                {
                    allFeatures = true;
                    continue;
                }
                ICFeature cFeature = Features.GetCFeatureByNameOrId((string)element.Attribute("id"))
                    ?? ((string)element.Attribute("id") == "Value" ? fromFeature : null)
                    ?? throw new ArgumentException($"The query names an unknown feature '{(string)element.Attribute("id")}'.");
                table.Columns.Add(new Feature(cFeature, languages));
            }
            Feature baseFeature = fromFeature == null ? null : new Feature(fromFeature, languages);
            if (baseFeature != null)
                table.BaseFeatures.Add(baseFeature);

            var sql = new System.Text.StringBuilder("SELECT i.Id, i.ParentId, i.SupplierId, i.PermitId, i.BaseFeatureId FROM Items i WHERE i.Repository = @repository");
            var command = new NpgsqlCommand { Connection = null };
            command.Parameters.AddWithValue("repository", (int)repository);
            if (fromFeature != null)
            {
                sql.Append(" AND i.BaseFeatureId = @base");
                command.Parameters.AddWithValue("base", fromFeature.ID);
            }
            int n = 0;
            foreach (PClause clause in query.Where)
            {
                string id = clause.Id;
                Operator op = clause.Operator.EnumId;
                List<string> values = clause.Values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)).ToList();
                if (op == Operator.DoNothing)
                    continue;
                string p = "p" + n++;
                bool hierarchy = op is Operator.InHierarchyOf or Operator.Has or Operator.NotHas, pattern = op is Operator.Like or Operator.NotLike or Operator.Match or Operator.NotMatch;
                string itemColumn = string.Equals(id, "ID", StringComparison.OrdinalIgnoreCase) ? "i.Id" : string.Equals(id, "parent", StringComparison.OrdinalIgnoreCase) ? "i.ParentId"
                    : string.Equals(id, "_SupplierId", StringComparison.OrdinalIgnoreCase) ? "i.SupplierId" : null;
                ICFeature clauseFeature = itemColumn != null ? null : Features.GetCFeatureByNameOrId(id) ?? throw new ArgumentException($"The query names an unknown feature '{id}'.");
                if (op is Operator.Execute or Operator.IsInvalid || hierarchy && (itemColumn == "i.SupplierId" || clauseFeature?.SelectValues == false))
                    throw new NotSupportedException($"Clause operator '{op}' cannot apply to '{id}'.");
                if (op == Operator.Between && values.Count != 2)
                    throw new ArgumentException($"Clause operator 'Between' on '{id}' takes two values, not {values.Count}.");
                bool selected = hierarchy || clauseFeature?.SelectValues == true && op is Operator.Equal or Operator.NotEqual or Operator.In or Operator.NotIn;
                string column = itemColumn ?? (selected ? "v.SelectedItemId" : "v.Value");
                string cast = itemColumn != null || selected ? "::int" : clauseFeature.DataType is DataType.Number or DataType.Int ? "::numeric"
                    : clauseFeature.DataType is DataType.Date or DataType.DateTime ? "::timestamp" : "::text";
                string test = op switch
                {
                    _ when pattern => $"{column}::text ILIKE ANY(@{p})",
                    Operator.Between => $"{column}{cast} BETWEEN (@{p}{cast}[])[1] AND (@{p}{cast}[])[2]",
                    Operator.InHierarchyOf => $"{column} IN (WITH RECURSIVE h(Id) AS (SELECT unnest(@{p}::int[]) UNION SELECT c.Id FROM Items c JOIN h ON c.ParentId = h.Id) SELECT Id FROM h)",
                    Operator.Has or Operator.NotHas => $"@{p}::int[] <@ {(itemColumn != null ? $"ARRAY[{column}]" : $"array_agg({column})")}",
                    _ => $"{column}{cast} {(op switch { Operator.GreaterThan => ">", Operator.GreaterThanoOrEqual => ">=", Operator.LessThan => "<", Operator.LessThanOrEqual => "<=", _ => "=" })} ANY(@{p}{cast}[])"
                };
                bool negated = op is Operator.NotEqual or Operator.NotLike or Operator.NotMatch or Operator.NotIn or Operator.NotHas;
                if (itemColumn != null)
                    sql.Append(negated ? $" AND ({test}) IS NOT TRUE" : $" AND {test}");
                else
                {
                    sql.Append($" AND {(negated ? "NOT " : "")}EXISTS (SELECT 1 FROM ItemValues v WHERE v.ItemId = i.Id AND v.FeatureId = @{p}f {(op is Operator.Has or Operator.NotHas ? "HAVING" : "AND")} {test})");
                    command.Parameters.AddWithValue(p + "f", clauseFeature.ID);
                }
                command.Parameters.AddWithValue(p, values.Select(v => pattern ? likePattern(v, op is Operator.Like or Operator.NotLike) : v).ToArray());
            }
            sql.Append(" ORDER BY i.Id");

            using NpgsqlConnection connection = transaction == null ? Open() : null;
            command.Connection = (NpgsqlConnection)transaction?.Connection ?? connection;
            command.Transaction = (NpgsqlTransaction)transaction;
            command.CommandText = sql.ToString();
            var rows = new Dictionary<int, PRow>();
            using (command)
            using (NpgsqlDataReader reader = command.ExecuteReader())
                while (reader.Read())
                {
                    var row = new PRow(reader.GetInt32(0), baseFeature ?? new Feature(Features.GetByID(reader.GetInt32(4)), languages), null)
                    {
                        ParentID = reader.GetInt32(1),
                        SupplierId = reader.IsDBNull(2) ? null : reader.GetInt32(2),
                        PermitID = reader.GetInt32(3),
                        // The item store keeps no permits per user and item.
                        PermitsOnRow = Renraro.Model.Permits.FullAccess
                    };
                    table.AddRow(row);
                    rows[row.ItemID] = row;
                }
            XElement update = root.Element("Update")?.Element("Item");
            if (update != null && rows.Count > 0)
                writeUpdate(command.Connection, command.Transaction, update, rows.Keys.ToArray());
            if (allFeatures && rows.Count > 0)
                addFeaturesWithValues(command.Connection, command.Transaction, table, baseFeature, rows, languages);
            if (rows.Count > 0 && table.Columns.Count > 0)
                readValues(command.Connection, command.Transaction, table, rows);
            return table;
        }

        /// <summary>A LIKE pattern that finds the text as written: within the value (Like), or whole with each "*" standing for any text (Match).</summary>
        private static string likePattern(string text, bool within)
        {
            string escaped = text.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
            return within ? "%" + escaped + "%" : escaped.Replace('*', '%');
        }

        /// <summary>
        /// Query/Update/Item/{feature name}(language) value: sets the feature's value on every item
        /// the query selected, in the language for localizable features.
        /// </summary>
        private void writeUpdate(NpgsqlConnection connection, NpgsqlTransaction transaction, XElement item, int[] itemIds)
        {
            foreach (XElement element in item.Elements())
            {
                ICFeature feature = Features.GetCFeatureByNameOrId(element.Name.LocalName) ?? throw new ArgumentException($"The query names an unknown feature '{element.Name.LocalName}'.");
                string language = feature.LocalizableValues && !feature.SelectValues ? (string)element.Attribute("language") ?? "" : "";
                using var write = new NpgsqlCommand("DELETE FROM ItemValues WHERE ItemId = ANY(@items) AND FeatureId = @feature AND Language = @language; " +
                    "INSERT INTO ItemValues (ItemId, FeatureId, Language, Value) SELECT unnest(@items), @feature, @language, @value", connection, transaction);
                write.Parameters.AddWithValue("items", itemIds);
                write.Parameters.AddWithValue("feature", feature.ID);
                write.Parameters.AddWithValue("language", language);
                write.Parameters.AddWithValue("value", element.Value);
                write.ExecuteNonQuery();
            }
        }

        private void addFeaturesWithValues(NpgsqlConnection connection, NpgsqlTransaction transaction, PTable table, Feature baseFeature, Dictionary<int, PRow> rows, List<string> languages)
        {
            if (baseFeature != null && !table.Columns.Any(f => f.ID == baseFeature.ID))
                table.Columns.Add(baseFeature);
            using var command = new NpgsqlCommand("SELECT DISTINCT FeatureId FROM ItemValues WHERE ItemId = ANY(@items) ORDER BY FeatureId", connection, transaction);
            command.Parameters.AddWithValue("items", rows.Keys.ToArray());
            var ids = new List<int>();
            using (NpgsqlDataReader reader = command.ExecuteReader())
                while (reader.Read())
                    ids.Add(reader.GetInt32(0));
            foreach (ICFeature cFeature in ids.Select(Features.GetByID).Where(f => f != null && !table.Columns.Any(c => c.ID == f.ID)))
                table.Columns.Add(new Feature(cFeature, languages));
        }

        private static void readValues(NpgsqlConnection connection, NpgsqlTransaction transaction, PTable table, Dictionary<int, PRow> rows)
        {
            using var command = new NpgsqlCommand("SELECT v.ItemId, v.FeatureId, v.Language, v.Value, v.BinaryId, v.SelectedItemId, b.FileName, v.Text FROM ItemValues v " +
                "LEFT JOIN Binaries b ON b.Id = v.BinaryId WHERE v.ItemId = ANY(@items) AND v.FeatureId = ANY(@features) ORDER BY v.ItemId, v.FeatureId, v.Language, v.Sequence", connection, transaction);
            command.Parameters.AddWithValue("items", rows.Keys.ToArray());
            command.Parameters.AddWithValue("features", table.Columns.Select(f => f.ID).ToArray());
            Dictionary<int, Feature> columns = table.Columns.GroupBy(f => f.ID).ToDictionary(g => g.Key, g => g.First());
            using NpgsqlDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                PRow row = rows[reader.GetInt32(0)];
                Feature feature = columns[reader.GetInt32(1)];
                string language = reader.GetString(2);
                if (feature.LocalizableValues && !feature.SelectValues && feature.Languages.Count > 0 && !feature.Languages.Contains(language, StringComparer.OrdinalIgnoreCase))
                    continue;
                var single = new ValueSingle(feature, reader.IsDBNull(3) ? null : reader.GetString(3))
                {
                    Item = reader.IsDBNull(5) ? null : reader.GetInt32(5)
                };
                if (!reader.IsDBNull(7))
                    single.Text = reader.GetString(7);
                if (!reader.IsDBNull(4))
                {
                    single.BinaryID = reader.GetGuid(4);
                    string fileName = reader.IsDBNull(6) ? single.String : reader.GetString(6);
                    single.FileExtension = System.IO.Path.GetExtension(fileName ?? "").TrimStart('.');
                    single.String = System.IO.Path.GetFileNameWithoutExtension(fileName);
                    single.FileName = fileName;
                }
                addValue(row, feature, language, single);
            }
        }

        /// <summary>Adds the single to the row's value of the feature, in the value kind the feature's rules give.</summary>
        private static void addValue(PRow row, Feature feature, string language, ValueSingle single)
        {
            bool localized = feature.LocalizableValues && !feature.SelectValues;
            if (!feature.MultiValues && !localized)
                row[feature] = single;
            else if (!feature.MultiValues)
                ((ValueSingleVariant)(row[feature] ??= new ValueSingleVariant(feature))).Put(language, single);
            else if (!localized)
                ((ValueMultiple)(row[feature] ??= new ValueMultiple(feature))).Add(single);
            else
                ((ValueMultiVariant)(row[feature] ??= new ValueMultiVariant(feature))).Get(language, true).Add(single);
        }

        public void Update(PTable table, IDbTransaction transaction) => Update(table, out _, out _, transaction);

        /// <summary>
        /// Writes the changed rows: new rows are inserted (their negative ids mapped to the stored
        /// ones), changed rows get their column values rewritten, deleted rows are removed.
        /// </summary>
        public void Update(PTable table, out ItemIdMap itemIdMap, out TableQueryStats stats, IDbTransaction transaction)
        {
            itemIdMap = new ItemIdMap();
            stats = new TableQueryStats();
            using NpgsqlConnection own = transaction == null ? Open() : null;
            var connection = (NpgsqlConnection)transaction?.Connection ?? own;
            var trans = (NpgsqlTransaction)transaction;
            foreach (PRow row in table.ChangedRows.ToList())
            {
                int id = row.ItemID;
                if (row.RowState == DataRowState.Deleted)
                {
                    using var delete = new NpgsqlCommand("DELETE FROM Items WHERE Id = @id", connection, trans);
                    delete.Parameters.AddWithValue("id", id);
                    stats.DeletedRows += delete.ExecuteNonQuery();
                    continue;
                }
                if (row.RowState == DataRowState.Added)
                {
                    using var insert = new NpgsqlCommand("INSERT INTO Items (BaseFeatureId, ParentId, SupplierId, Repository, PermitId) VALUES (@base, @parent, @supplier, @repository, @permit) RETURNING Id", connection, trans);
                    insert.Parameters.AddWithValue("base", row.FeatureBase.ID);
                    insert.Parameters.AddWithValue("parent", row.ParentID);
                    insert.Parameters.AddWithValue("supplier", (object)row.SupplierId ?? DBNull.Value);
                    insert.Parameters.AddWithValue("repository", (int)table.Repository);
                    insert.Parameters.AddWithValue("permit", row.PermitID);
                    id = (int)insert.ExecuteScalar();
                    itemIdMap[row.ItemID] = id;
                    stats.InsertedRows++;
                }
                else
                    stats.UpdatedRows++;
                IEnumerable<Feature> written = table.Columns.Concat(row.FeatureBase is Feature f && !table.Columns.Contains(f) ? new[] { f } : Array.Empty<Feature>());
                foreach (Feature feature in written)
                {
                    using var clear = new NpgsqlCommand("DELETE FROM ItemValues WHERE ItemId = @id AND FeatureId = @feature", connection, trans);
                    clear.Parameters.AddWithValue("id", id);
                    clear.Parameters.AddWithValue("feature", feature.ID);
                    clear.ExecuteNonQuery();
                    IValueBase value = row.GetValue(feature);
                    if (value == null)
                        continue;
                    foreach ((string language, ValueSingle single, int sequence) in singlesOf(value))
                    {
                        using var insert = new NpgsqlCommand("INSERT INTO ItemValues (ItemId, FeatureId, Language, Sequence, Value, BinaryId, SelectedItemId, Text) VALUES (@id, @feature, @language, @sequence, @value, @binary, @item, @text)", connection, trans);
                        insert.Parameters.AddWithValue("id", id);
                        insert.Parameters.AddWithValue("feature", feature.ID);
                        insert.Parameters.AddWithValue("language", language ?? "");
                        insert.Parameters.AddWithValue("sequence", sequence);
                        insert.Parameters.AddWithValue("value", (object)single.String ?? DBNull.Value);
                        insert.Parameters.AddWithValue("binary", (object)single.BinaryID ?? DBNull.Value);
                        insert.Parameters.AddWithValue("item", (object)single.Item ?? DBNull.Value);
                        insert.Parameters.AddWithValue("text", single.Text == single.String ? DBNull.Value : single.Text);
                        insert.ExecuteNonQuery();
                        stats.ValuesWritten++;
                    }
                }
            }
            table.AcceptChanges(itemIdMap);
        }

        private static IEnumerable<(string, ValueSingle, int)> singlesOf(IValueBase value)
        {
            if (value.IsValueSingle)
                yield return ("", value.AsValueSingle, 0);
            else if (value.IsValueSingleVariant)
                foreach (KeyValuePair<string, ValueSingle> pair in value.AsValueSingleVariant)
                    yield return (pair.Key, pair.Value, 0);
            else if (value.IsValueMultiple)
            {
                int sequence = 0;
                foreach (ValueSingle single in value.AsValueMultiple)
                    yield return ("", single, sequence++);
            }
            else
                throw new NotSupportedException("Values per language with several values each are read only.");
        }
    }
}
