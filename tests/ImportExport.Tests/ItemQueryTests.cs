using System;
using System.Linq;
using System.Xml.Linq;
using Model.Tests;
using Pims.Api.Queries;
using Pims.Dal;
using Pims.Sql;
using Renraro.Model;
using Xunit;

namespace ImportExport.Tests
{
    /// <summary>The item store's query operators, on a query kept as a customized filter keeps it.</summary>
    [Collection("database")]
    public class ItemQueryTests
    {
        /// <summary>
        /// The export items, with products 102 and 103 beside 100 and 101, Price (number), Released
        /// (date) and Rooms (several values of the category tree 300 > 301 > 302).
        /// </summary>
        private static readonly Lazy<string> database = new Lazy<string>(() =>
        {
            string conn = ExportTests.CreateItems(TestDatabase.Create("renraro_itemquery_tests").ConnectionString);
            TestDatabase.Execute(conn, @"INSERT INTO Features (Id, Name, DataType) VALUES (10, 'Price', 1), (11, 'Released', 3);
                INSERT INTO Features (Id, Name, DataType, SelectValues, MultiValues, AllowHierarchy, BaseFeatureId) VALUES (12, 'Rooms', 2, true, true, true, 8);
                INSERT INTO Items (Id, BaseFeatureId, ParentId, Repository) VALUES (302, 8, 301, 0), (102, 1, 0, 0), (103, 1, 0, 0);
                INSERT INTO ItemValues (ItemId, FeatureId, Language, Sequence, Value, SelectedItemId) VALUES
                (101, 10, '', 0, '9', NULL), (102, 10, '', 0, '10', NULL), (103, 10, '', 0, '10.5', NULL),
                (101, 11, '', 0, '2023-12-31', NULL), (102, 11, '', 0, '2024-03-01', NULL), (103, 11, '', 0, '2024-06-30 12:00:00', NULL),
                (102, 4, 'EN', 0, 'Desk', NULL), (103, 4, 'EN', 0, 'Chair_2', NULL), (102, 6, '', 0, 'Green', NULL),
                (102, 9, '', 0, NULL, 302), (103, 9, '', 0, NULL, 300), (101, 12, '', 0, NULL, 300), (101, 12, '', 1, NULL, 301), (102, 12, '', 0, NULL, 301);");
            return conn;
        });

        /// <summary>The ids of the items of the base feature that meet the clause, the query saved in storage form and run.</summary>
        private static int[] find(string from, string id, Operator op, params object[] values)
        {
            var session = ExportTests.Session(database.Value);
            var query = new PXmlQuery(new XElement("Query", new XElement("From", new XAttribute("id", from))));
            query.Where.Add(new PClause(id, new ClauseOperator(op), values.ToList()));
            if (id != "ID")
                query.UpdateFeatures(session.Cache, session.CommonUserInfo, PClauseFeatureFormatter.StorageFormat);
            var saved = new PXmlQuery(XElement.Parse(query.ToXml(PClauseFeatureFormatter.StorageFormat)));
            return session.DAL.Table.ExecuteQuery(saved, SecurityHandling.NoSecurity).Rows.Select(r => r.ItemID).ToArray();
        }

        [Fact]
        public void Comparisons_CompareNumbersAndDatesByValue_AndNotEqualKeepsItemsWithoutValue()
        {
            Assert.Equal(new[] { 102, 103 }, find("Product", "Price", Operator.GreaterThan, "9.5"));
            Assert.Equal(new[] { 101, 102 }, find("Product", "Price", Operator.LessThanOrEqual, "10"));
            Assert.Equal(new[] { 100, 101, 103 }, find("Product", "Price", Operator.NotEqual, "10.0"));
            Assert.Equal(new[] { 102 }, find("Product", "Released", Operator.Between, "2024-01-01", "2024-06-30"));
        }

        [Fact]
        public void Patterns_LikeFindsTheTextWithin_MatchTakesStarsAsAnyText()
        {
            Assert.Equal(new[] { 101, 103 }, find("Product", "Name", Operator.Like, "CHAIR"));
            Assert.Equal(new[] { 103 }, find("Product", "Name", Operator.Like, "_"));
            Assert.Equal(new[] { 101 }, find("Product", "Name", Operator.Match, "*chair"));
            Assert.Equal(new[] { 100, 102, 103 }, find("Product", "Name", Operator.NotMatch, "*chair"));
        }

        [Fact]
        public void Lists_InAndNotIn_OnSeveralValues_AndOnTheSelectedValueItems()
        {
            Assert.Equal(new[] { 101, 102 }, find("Product", "Colors", Operator.In, "Red", "Green"));
            Assert.Equal(new[] { 100, 102, 103 }, find("Product", "Colors", Operator.NotIn, "Red"));
            Assert.Equal(new[] { 101, 102 }, find("Product", "Rooms", Operator.In, "301"));
            Assert.Equal(new[] { 100, 102, 103 }, find("Product", "Rooms", Operator.NotIn, "300"));
        }

        [Fact]
        public void Hierarchy_InHierarchyOfTakesSubValues_HasWantsEveryValue()
        {
            Assert.Equal(new[] { 101, 102, 103 }, find("Product", "ProductCategory", Operator.InHierarchyOf, "300"));
            Assert.Equal(new[] { 101, 102 }, find("Product", "ProductCategory", Operator.InHierarchyOf, "301"));
            Assert.Equal(new[] { 301, 302 }, find("CategoryTree", "ID", Operator.InHierarchyOf, "301"));
            Assert.Equal(new[] { 101 }, find("Product", "Rooms", Operator.Has, "300", "301"));
            Assert.Equal(new[] { 100, 102, 103 }, find("Product", "Rooms", Operator.NotHas, "300", "301"));
        }

        [Fact]
        public void OperatorsThatCannotApply_AreRefused_DoNothingFiltersNothing()
        {
            Assert.Equal("Clause operator 'Execute' cannot apply to '10'.", Assert.Throws<NotSupportedException>(() => find("Product", "Price", Operator.Execute, "1")).Message);
            Assert.Throws<NotSupportedException>(() => find("Product", "Price", Operator.IsInvalid, "1"));
            Assert.Throws<NotSupportedException>(() => find("Product", "Colors", Operator.InHierarchyOf, "300"));
            Assert.Throws<ArgumentException>(() => find("Product", "Price", Operator.Between, "1"));
            Assert.Equal(new[] { 100, 101, 102, 103 }, find("Product", "Price", Operator.DoNothing, "1"));
        }
    }
}
