/*
 * Runs twelve SQL consistency checks over pages, paragraphs, item lists, areas and item-type
 * tables as a health provider add-in. A check is looked up by id in two parallel dictionaries: one
 * holds the Check objects that are reported and returned, the other holds the static method that
 * fills them in. Each method builds a query, sometimes after a discovery query over item-type
 * tables, and most pass it to RunDatabaseCheck, which turns result rows into details and sets
 * count and state. The Check instances live in the dictionary and are changed in place, so a
 * result from RunCheck is also visible through GetCheckList afterwards.
 */
using Norrovia.Core;
using Norrovia.Core.UI.Icons;
using Norrovia.Data;
using Norrovia.Diagnostics.Health;
using Norrovia.Extensibility.AddIns;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Norrovia.Health.Providers;

[AddInName("Content data"), AddInIcon(KnownIcon.DataBase), AddInUseParameterGrouping(true), AddInUseParameterOrdering(true)]
public class ContentDataHealthProvider : HealthProviderBase
{
    /// <summary>
    /// Returns the same Check instances that RunCheck fills in, so listed checks carry the results
    /// of their last run.
    /// </summary>
    public override IEnumerable<Check> GetCheckList() => CheсkList.Values;
    public override Check RunCheck(int checkId)
    {
        // An id missing from the dictionary makes the indexer throw KeyNotFoundException before
        // any query runs.
        var check = CheсkList[checkId];
        // The action writes its results into the stored Check, so the object returned below is the
        // dictionary entry itself.
        CheсkActions[checkId](check);
        return check;
    }

    /// <summary>
    /// Keys must match the keys of the action dictionary below, and each key matches the Id set on
    /// its Check.
    /// </summary>
    private readonly Dictionary<int, Check> CheсkList = new()
    {
        { 1, new Check { Id = 1, Name = "Broken page-item type references", Description = "Pages referencing an item type which does not exist or has been renamed" } },
        { 2, new Check { Id = 2, Name = "Broken page item references", Description = "Pages referencing an item instance which does not exist" } },
        { 3, new Check { Id = 3, Name = "Broken paragraph item type references", Description = "Paragraphs referencing an item types which does not exist or has been renamed" } },
        { 4, new Check { Id = 4, Name = "Broken paragraph item references", Description = "Paragraphs referencing an item instance which does not exist" } },
        { 5, new Check { Id = 5, Name = "Broken ItemRelationList item type references", Description = "ItemRelationLists referencing an item type which does not exist or has been renamed" } },
        { 6, new Check { Id = 6, Name = "Broken ItemRelationList item references", Description = "ItemRelationLists referencing an item instance which does not exist" } },
        { 7, new Check { Id = 7, Name = "Orphaned paragraphs", Description = "Paragraphs referencing a parent page which does not exist" } },
        { 8, new Check { Id = 8, Name = "Orphaned pages", Description = "Pages referencing a parent page which does not exist" } },
        { 9, new Check { Id = 9, Name = "Self-referencing pages", Description = "Pages should not have themselves as their parent page" } },
        { 10, new Check { Id = 10, Name = "Wrong item ids", Description = "Item types where the auto-id table contains a lower id than the largest ID in the item-table" } },
        { 11, new Check { Id = 11, Name = "Broken site-structure for paragraphs", Description = "Paragraph resides under a page or an area that does not exists" } },
        { 12, new Check { Id = 12, Name = "Broken site-structure for pages", Description = "Page resides in an area that does not exist" } }
    };
    /// <summary>
    /// Static and shared by all provider instances, while the Check dictionary above is per
    /// instance; every key from 1 to 12 needs an entry in both.
    /// </summary>
    private static readonly Dictionary<int, Action<Check>> CheсkActions = new()
    {
        { 1, ExecuteCheck1_BrokenPageItemTypeReferences },
        { 2, ExecuteCheck2_BrokenPageItemReferences },
        { 3, ExecuteCheck3_BrokenParagraphItemTypeReferences },
        { 4, ExecuteCheck4_BrokenParagraphItemReferences },
        { 5, ExecuteCheck5_BrokenListItemTypeReferences },
        { 6, ExecuteCheck6_BrokenListItemReferences },
        { 7, ExecuteCheck7_OrphanedParagraphs },
        { 8, ExecuteCheck8_OrphanedPages },
        { 9, ExecuteCheck9_SelfReferencingPages },
        { 10, ExecuteCheck10_WrongItemIds },
        { 11, ExecuteCheck11_BrokenSiteStructureForParahgraphs },
        { 12, ExecuteCheck12_BrokenSiteStructureForPages }
    };

    #region Executions
    #region Item references
    private static void ExecuteCheck1_BrokenPageItemTypeReferences(Check check)
    {
        CommandBuilder un = new CommandBuilder();
        // The `> ''` filter drops NULL and empty type names; a page with type "Article" is listed
        // when no table named ItemType_Article exists.
        un.Add(@"SELECT TOP 100 [PageId]
                 FROM [Page]
                 WHERE [PageItemType] > '' 
                    AND NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = CONCAT('ItemType_', [PageItemType]))");
        RunDatabaseCheck(check, un, "PageId", "", "", "Page");
    }
    private static void ExecuteCheck2_BrokenPageItemReferences(Check check)
    {
        CommandBuilder un = new CommandBuilder();
        // Table names cannot be passed as parameters, so this first pass lists the distinct page
        // item types whose ItemType_ table exists and the next query is built from them.
        un.Add(@"SELECT DISTINCT [PageItemType]
                FROM [Page]
                WHERE [PageItemType] > '' 
                AND EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = CONCAT('ItemType_', [PageItemType]))");
        // Stays true until the first type is read; it suppresses the UNION before the first branch
        // and later signals that no branch was added.
        bool flag = true;
        CommandBuilder deux = new CommandBuilder();
        // The outer TOP 100 wraps the whole UNION, so at most 100 page ids are reported across all
        // types together.
        deux.Add("SELECT TOP 100 * FROM (");
        using (IDataReader dr = Database.CreateDataReader(un))
        {
            while (dr.Read())
            {
                if (!flag)
                {
                    deux.Add("UNION");
                }
                flag = false;
                string name = dr.GetString(0);
                deux.Add("SELECT p.[PageId] FROM [Page] p");
                // Doubling "]" keeps the type name inside the bracketed table identifier; the LEFT
                // JOIN with `it.[Id] IS NULL` keeps pages whose PageItemId has no row in that
                // table.
                deux.Add("LEFT JOIN [ItemType_" + name.Replace("]", "]]") + "] it ON p.[PageItemId] = it.[Id]");
                // The type name goes in as the {0} argument, so each branch only checks pages of
                // the type whose table it joins.
                deux.Add("WHERE it.[Id] IS NULL AND p.[PageItemType] = {0}", name);
            }
        }
        deux.Add(") t");

        // With no existing item-type tables there is nothing to join, so the check passes with
        // count 0, records the discovery query and leaves CheckDetails as it was.
        if (flag)
        {
            check.CheckWhatWasRun = un.ToString();
            check.Count = 0;
            check.State = CheckState.OK;
            return;
        }
        else
        {
            RunDatabaseCheck(check, deux, "PageId", "", "", "Page");
            return;
        }
    }
    private static void ExecuteCheck3_BrokenParagraphItemTypeReferences(Check check)
    {
        CommandBuilder un = new CommandBuilder();
        // Same test as the page check, applied to the paragraph item type column.
        un.Add(@"SELECT TOP 100 [ParagraphId]
                 FROM [Paragraph]
                 WHERE [ParagraphItemType] > '' 
                    AND NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = CONCAT('ItemType_', [ParagraphItemType]))");
        RunDatabaseCheck(check, un, "ParagraphId", "", "", "Paragraph");
    }
    private static void ExecuteCheck4_BrokenParagraphItemReferences(Check check)
    {
        CommandBuilder un = new CommandBuilder();
        // Same two-pass approach as the page item check: find paragraph item types with a table,
        // then anti-join each table on ParagraphItemId.
        un.Add(@"SELECT DISTINCT [ParagraphItemType]
                FROM [Paragraph]
                WHERE [ParagraphItemType] > '' 
                AND EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = CONCAT('ItemType_', [ParagraphItemType]))");
        bool flag = true;
        CommandBuilder deux = new CommandBuilder();
        deux.Add("SELECT TOP 100 * FROM (");
        using (IDataReader dr = Database.CreateDataReader(un))
        {
            while (dr.Read())
            {
                if (!flag)
                {
                    deux.Add("UNION");
                }
                flag = false;
                string name = dr.GetString(0);
                deux.Add("SELECT [ParagraphId] FROM [Paragraph] p");
                deux.Add("LEFT JOIN [ItemType_" + name.Replace("]", "]]") + "] it ON p.[ParagraphItemId] = it.[Id]");
                deux.Add("WHERE it.[Id] IS NULL AND p.[ParagraphItemType] = {0}", name);
            }
        }
        deux.Add(") t");

        if (flag)
        {
            check.CheckWhatWasRun = un.ToString();
            check.Count = 0;
            check.State = CheckState.OK;
            return;
        }
        else
        {
            RunDatabaseCheck(check, deux, "ParagraphId", "", "", "Paragraph");
            return;
        }
    }
    private static void ExecuteCheck5_BrokenListItemTypeReferences(Check check)
    {
        CommandBuilder un = new CommandBuilder();
        un.Add(@"SELECT TOP 100 [ItemListId]
                 FROM [ItemList]
                 WHERE [ItemListItemType] > '' 
                    AND NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = CONCAT('ItemType_', [ItemListItemType]))");
        RunDatabaseCheck(check, un, "ItemListId", "", "", "ItemList");
    }
    /// <summary>
    /// Checks relation rows rather than lists: each relation whose item id has no row in the
    /// item-type table of its owning list is reported.
    /// </summary>
    private static void ExecuteCheck6_BrokenListItemReferences(Check check)
    {
        CommandBuilder un = new CommandBuilder();
        un.Add(@"SELECT DISTINCT [ItemListItemType]
                FROM [ItemList]
                WHERE [ItemListItemType] > '' 
                AND EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = CONCAT('ItemType_', [ItemListItemType]))");
        bool flag = true;

        CommandBuilder deux = new CommandBuilder();
        deux.Add("SELECT TOP 100 * FROM (");
        using (IDataReader dr = Database.CreateDataReader(un))
        {
            while (dr.Read())
            {
                if (!flag)
                {
                    deux.Add("UNION");
                }
                flag = false;
                string name = dr.GetString(0);
                // The inner join ties every relation to its list so that the list's item type
                // decides which ItemType_ table to join.
                deux.Add("SELECT ilr.[ItemListRelationId] FROM [ItemList] il");
                deux.Add("INNER JOIN [ItemListRelation] ilr ON il.[ItemListId] = ilr.[ItemListRelationItemListId]");
                deux.Add("LEFT JOIN [ItemType_" + name.Replace("]", "]]") + "] it ON ilr.[ItemListRelationItemId] = it.[Id]");
                deux.Add("WHERE it.[Id] IS NULL AND [ItemListItemType] = {0}", name);
            }
        }
        deux.Add(") t");

        if (flag)
        {
            check.CheckWhatWasRun = un.ToString();
            check.Count = 0;
            check.State = CheckState.OK;
            return;
        }
        else
        {
            // Results are keyed by relation id, so the object type is ItemListRelation even though
            // the query starts from ItemList.
            RunDatabaseCheck(check, deux, "ItemListRelationId", "", "", "ItemListRelation");
            return;
        }
    }
    #endregion
    #region Site structure
    private static void ExecuteCheck7_OrphanedParagraphs(Check check)
    {
        CommandBuilder un = new CommandBuilder();
        // A paragraph is listed when its ParagraphPageId matches no page row.
        un.Add("SELECT TOP 100 ParagraphId FROM [Paragraph] WHERE NOT EXISTS (SELECT [PageId] FROM [Page] WHERE [PageId] = [ParagraphPageId])");
        RunDatabaseCheck(check, un, "ParagraphId", "", "", "Paragraph");
    }
    private static void ExecuteCheck8_OrphanedPages(Check check)
    {
        CommandBuilder un = new CommandBuilder();
        // A parent id of 0 is excluded by the second condition, so only pages whose non-zero
        // parent id matches no page are reported.
        un.Add(@"SELECT TOP 100 PageId 
                FROM [Page] AS [OrphanPage]
                WHERE [PageParentPageID] NOT IN (SELECT [PageID] FROM [Page])
                    AND [PageParentPageID] <> 0
                ORDER BY [PageParentPageID]");
        RunDatabaseCheck(check, un, "PageId", "", "", "Page");
    }
    private static void ExecuteCheck9_SelfReferencingPages(Check check)
    {
        CommandBuilder un = new CommandBuilder();
        // Lists pages whose parent page id equals their own id.
        un.Add(@"SELECT TOP 100 PageId 
                FROM [Page] AS [OrphanPage]
                WHERE [PageParentPageID] = [PageID] 
                ORDER BY [PageParentPageID]");
        RunDatabaseCheck(check, un, "PageId", "", "", "Page");
    }
    private static void ExecuteCheck10_WrongItemIds(Check check)
    {
        CommandBuilder un = new CommandBuilder();
        // Reads each item type's stored current id, limited to types whose ItemType_ table exists.
        un.Add(@"SELECT [ItemType], [Current]
                FROM [ItemTypeId]
                WHERE EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = CONCAT('ItemType_', [ItemType]))");
        bool flag = true;
        CommandBuilder deux = new CommandBuilder();
        deux.Add("SELECT TOP 100 * FROM (");
        // Converts the scalar to an int; if the ItemTypeId table is missing, the branch below is
        // skipped and the check ends as OK.
        int tableExists = Converter.ToInt32(Database.ExecuteScalar(CommandBuilder.Create(@"SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'ItemTypeId'")));
        if (tableExists == 1)
        {
            using (IDataReader dr = Database.CreateDataReader(un))
            {
                while (dr.Read())
                {
                    if (!flag)
                    {
                        deux.Add("UNION");
                    }
                    flag = false;
                    string name = dr.GetString(0);
                    int current = dr.GetInt32(1);
                    // Each branch yields the type name once if its table has any larger id; for
                    // example, a stored current of 40 and a row with Id 57 returns that type.
                    deux.Add("SELECT TOP 1 {0} ItemType FROM [ItemType_" + name.Replace("]", "]]") + "]", name);
                    // TRY_CAST yields NULL for ids that are not integers, and a NULL comparison is
                    // not true, so such rows never count.
                    deux.Add("WHERE TRY_CAST([Id] AS INT) > {0}", current);
                }
            }
            deux.Add(") t");
        }
        // Also reached when the ItemTypeId table is missing or has no type with an existing table;
        // the check then passes with count 0.
        if (flag)
        {
            check.CheckWhatWasRun = un.ToString();
            check.Count = 0;
            check.State = CheckState.OK;
            return;
        }
        else
        {
            // The detail value is the item type name from the first column, reported against the
            // ItemTypeId table.
            RunDatabaseCheck(check, deux, "ItemType", "", "", "ItemTypeId");
            return;
        }
    }
    private static void ExecuteCheck11_BrokenSiteStructureForParahgraphs(Check check)
    {
        CommandBuilder un = new CommandBuilder();
        // Both joins are LEFT, so a missing page leaves AreaId NULL too; a paragraph is listed
        // when either its page or that page's area is absent.
        un.Add(@"
SELECT TOP 100 [ParagraphId]
FROM [Paragraph]
LEFT JOIN [Page] on [ParagraphPageId] = [PageId]
LEFT JOIN [Area] on [PageAreaId] = [AreaId]
WHERE [PageId] IS NULL OR [AreaId] IS NULL");
        RunDatabaseCheck(check, un, "ParagraphId", "", "", "Paragraph");
    }
    private static void ExecuteCheck12_BrokenSiteStructureForPages(Check check)
    {
        CommandBuilder un = new CommandBuilder();
        // Lists pages whose PageAreaId matches no area.
        un.Add(@"
SELECT TOP 100 [PageId]
FROM [Page]
LEFT JOIN [Area] on [PageAreaId] = [AreaId]
WHERE [AreaId] IS NULL");
        RunDatabaseCheck(check, un, "PageId", "", "", "Page");
    }
    #endregion
    #endregion

    /// <summary>
    /// Only the first column of each row is read; key1 labels that value, and every caller passes
    /// empty key2 and key3.
    /// </summary>
    private static void RunDatabaseCheck(Check check, CommandBuilder commandBuilder, string key1, string key2, string key3, string objectType)
    {
        List<CheckDetail> details = new List<CheckDetail>();
        using (IDataReader dr = Database.CreateDataReader(commandBuilder))
        {
            while (dr.Read())
            {
                // One detail per row; since every query shown is limited by TOP 100, a run records
                // at most 100 details.
                CheckDetail detail = new CheckDetail
                {
                    Key1 = key1,
                    Key2 = key2,
                    Key3 = key3,
                    ObjectType = objectType,
                    Value = Converter.ToString(dr.GetValue(0))
                };
                details.Add(detail);
            }
        }
        // Records the exact query that produced the details so the result can be traced back to
        // it.
        check.CheckWhatWasRun = commandBuilder.ToString();
        check.Count = details.Count;
        // Any returned row makes the check fail; an empty result marks it OK with count 0.
        check.State = details.Any() ? CheckState.Fail : CheckState.OK;
        check.CheckDetails = details;
    }
}
