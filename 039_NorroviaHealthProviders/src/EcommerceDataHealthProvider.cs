/*
 * Runs a fixed set of data-integrity checks against the Ecommerce tables of a SQL Server database
 * and reports each result on a Check object as a state, a count, the SQL that ran and, for some
 * checks, detail rows. GetCheckList hands out the Check descriptions. RunCheck looks up the Check
 * and the action that share one id, runs the action to fill in that Check, and returns it. Each
 * action builds a query and passes it to one of three runners: a scalar-count runner, a runner
 * that turns first-column rows into details, or a broken-relations runner that finds candidate
 * foreign-key columns from sys metadata and runs a generated UNION query. The Check objects belong
 * to the provider instance and are overwritten in place, so a Check always shows the results of
 * its latest run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norrovia.Core;
using Norrovia.Core.UI.Icons;
using Norrovia.Data;
using Norrovia.Diagnostics.Health;
using Norrovia.Extensibility.AddIns;

namespace Norrovia.Health.Providers
{
    /// <summary>
    /// These attributes give the add-in its display name and icon and turn on parameter grouping
    /// and ordering.
    /// </summary>
    [AddInName("Ecommerce data")]
    [AddInIcon(KnownIcon.OnlineStoreCatalog)]
    [AddInUseParameterGrouping(true)]
    [AddInUseParameterOrdering(true)]
    public class EcommerceDataHealthProvider : HealthProviderBase
    {
        /// <summary>
        /// Per-instance Check objects keyed by id, and every key equals the Check's Id. Every key
        /// here needs a matching key in ChekActions, or RunCheck throws after the lookup. The
        /// entries are not in numeric order (8 and 9 come before 4, and 21 before 17), and
        /// Dictionary makes no ordering promise, so callers should not expect GetCheckList to
        /// return the checks in id order.
        /// </summary>
        private readonly Dictionary<int, Check> ChekList = new Dictionary<int, Check>
        {
            {
                1,
                new Check
                {
                    Id = 1,
                    Name = "Empty product keys",
                    Description = "Products without a value in ProductId or ProductLanguageId in the EcomProducts table"
                }
            },
            {
                2,
                new Check
                {
                    Id = 2,
                    Name = "Product with NULL as the ProductVariantId",
                    Description = "The ProductVariantId column must be either empty string or an actual variant id"
                }
            },
            {
                3,
                new Check
                {
                    Id = 3,
                    Name = "Products which don't exist in the default language",
                    Description = "All products must exist in the default language"
                }
            },
            {
                8,
                new Check
                {
                    Id = 8,
                    Name = "Product category does not exist in the default language",
                    Description = "All product categories must exist in the default language"
                }
            },
            {
                9,
                new Check
                {
                    Id = 9,
                    Name = "Product category does not exist in all Ecommerce languages",
                    Description = "All product categories must exist in all Ecommerce languages"
                }
            },
            {
                4,
                new Check
                {
                    Id = 4,
                    Name = "Variants without a master product",
                    Description = "All variants must reference a master product – if not, they are not variants"
                }
            },
            {
                5,
                new Check
                {
                    Id = 5,
                    Name = "Product categories with invalid characters in Id",
                    Description = "‘|’ is a reserved character – we recommend that Ids use [A-Z] and [0-9] only"
                }
            },
            {
                6,
                new Check
                {
                    Id = 6,
                    Name = "Product category fields with invalid characters in Id",
                    Description = "‘|’ is a reserved character – we recommend that Ids use [A-Z] and [0-9] only"
                }
            },
            {
                7,
                new Check
                {
                    Id = 7,
                    Name = "Product groups with invalid characters in Id",
                    Description = "‘.’ is a reserved character – we recommend that Ids use [A-Z] and [0-9] only"
                }
            },
            {
                10,
                new Check
                {
                    Id = 10,
                    Name = "No default language",
                    Description = "This solution does not have a default Ecommerce language set"
                }
            },
            {
                11,
                new Check
                {
                    Id = 11,
                    Name = "No default currency",
                    Description = "This solution does not have a default currency set"
                }
            },
            {
                12,
                new Check
                {
                    Id = 12,
                    Name = "No default country",
                    Description = "This solution does not have a default country set OR the default country does not exist in the default language"
                }
            },
            {
                13,
                new Check
                {
                    Id = 13,
                    Name = "No GroupId in product-group relation",
                    Description = "If a product-group relation does not contain a GroupId value, the product is effectively orphaned"
                }
            },
            {
                14,
                new Check
                {
                    Id = 14,
                    Name = "No ProductId in product-group relation",
                    Description = "A product-group relation which does not contain a ProductId value is broken"
                }
            },
            {
                15,
                new Check
                {
                    Id = 15,
                    Name = "Product groups without a shop relation",
                    Description = "All product groups must be related to a shop"
                }
            },
            {
                16,
                new Check
                {
                    Id = 16,
                    Name = "Self-referencing group",
                    Description = "Groups should not have themselves as their parent group"
                }
            },
            {
                21,
                new Check
                {
                    Id = 21,
                    Name = "Groups without a parent",
                    Description = "Groups where the parent id references a non-existent product group"
                }
            },
            {
                17,
                new Check
                {
                    Id = 17,
                    Name = "Broken product references",
                    Description = "References in Ecommerce tables to non-existent ProductIds"
                }
            },
            {
                18,
                new Check
                {
                    Id = 18,
                    Name = "Broken product variant references",
                    Description = "References in Ecommerce tables to non-existent ProductVariantIds"
                }
            },
            {
                19,
                new Check
                {
                    Id = 19,
                    Name = "Broken language references",
                    Description = "References in Ecommerce tables to non-existent Ecommerce languages"
                }
            },
            {
                20,
                new Check
                {
                    Id = 20,
                    Name = "Broken manufacturer references",
                    Description = "References in EcomProducts to non-existent Manufacturers"
                }
            },
            {
                22,
                new Check
                {
                    Id = 22,
                    Name = "Broken variant option references",
                    Description = "References in EcomVariantOptionsProductRelation to products related with non-existent variant options"
                }
            },
            {
                23,
                new Check
                {
                    Id = 23,
                    Name = "Products with a NULL price",
                    Description = "The ProductPrice column must be float"
                }
            },
            {
                24,
                new Check
                {
                    Id = 24,
                    Name = "Orphaned customer lists",
                    Description = "Customer lists where the user id references a non-existent user"
                }
            },
            {
                25,
                new Check
                {
                    Id = 25,
                    Name = "Orphaned products in customer lists",
                    Description = "Customer list products where the product id references a non-existent product"
                }
            },
            {
                26,
                new Check
                {
                    Id = 26,
                    Name = "No product name or product meta url",
                    Description = "Products missing a key value - ProductName or ProductMetaUrl in the EcomProducts table"
                }
            },
            {
                27,
                new Check
                {
                    Id = 27,
                    Name = "Broken group reference",
                    Description = "GroupID present in EcomGroupProductRelation but not in the EcomShopGroupRelation"
                }
            }
        };

        /// <summary>
        /// Returns the live Check instances, not copies, so fields set by earlier RunCheck calls on
        /// this provider are visible on what this returns.
        /// </summary>
        public override IEnumerable<Check> GetCheckList()
        {
            return ChekList.Values;
        }

        public override Check RunCheck(int checkId)
        {
            // An unknown id throws KeyNotFoundException here, before any query is sent to the
            // database.
            var check = ChekList[checkId];
            // The action writes its results into the same Check object fetched above. Any database
            // exception passes straight through to the caller, and the Check then keeps its
            // earlier values.
            ChekActions[checkId].Invoke(check);
            return check;
        }

        /// <summary>
        /// Static map from check id to the method that runs it, shared by all provider instances.
        /// Adding a check means adding an entry with the same key both here and in ChekList.
        /// </summary>
        private static readonly Dictionary<int, Action<Check>> ChekActions = new Dictionary<int, Action<Check>>
        {
            {1, ExecuteCheck1_EmptyProductIdOrLanguageId},
            {2, ExecuteCheck2_NullInProductVariantId},
            {3, ExecuteCheck3_ProductsWithoutDefaultLanguage},
            {4, ExecuteCheck4_VariantsWithoutMaster},
            {5, ExecuteCheck5_WrongCharInCategoryId},
            {6, ExecuteCheck6_WrongCharInCategoryId},
            {7, ExecuteCheck7_WrongCharInGroupId},
            {8, ExecuteCheck8_CategoryWithoutDefaultLanguage},
            {9, ExecuteCheck9_CategoryWithoutAllLanguages},
            {10, ExecuteCheck10_DefaultLanguageSelected},
            {11, ExecuteCheck11_DefaultCurrencySelected},
            {12, ExecuteCheck12_CountriesWithoutDefaultLanguage},
            {13, ExecuteCheck13_EmptyGroupIdRelation},
            {14, ExecuteCheck14_EmptyProductIdRelation},
            {15, ExecuteCheck15_NoShopGroupRelation},
            {16, ExecuteCheck16_SelfReferencingGroups},
            {17, ExecuteCheck17_RelationsByProductId},
            {18, ExecuteCheck18_ExecuteCheck17_RelationsByProductVariantId},
            {19, ExecuteCheck19_RelationsByLanguageId},
            {20, ExecuteCheck20_ReferencesToNonExistingManufacturers},
            {21, ExecuteCheck21_GroupsWithoutParent},
            {22, ExecuteCheck22_ProductsRelatedWithNonExistentVariantOptions},
            {23, ExecuteCheck23_ProductsWithNullPrice},
            {24, ExecuteCheck24_EcomCustomerFavoriteListsReferenceToNonExistingUsers},
            {25, ExecuteCheck25_EcomCustomerFavoriteListsReferenceToNonExistingProducts},
            {26, ExecuteCheck26_EcomProductsMissingKeyValuesName },
            {27, ExecuteCheck27_EcomGroupProductRelationReferenceInShopGroupRelationNonExisting }
        };

        /// <summary>
        /// Scalar check. Any product row whose ProductId or ProductLanguageId is an empty string
        /// adds to the count. With the default countErrors, a count of 0 gives Ok and a count of 2
        /// gives Error with Count 2. NULL values do not match = ''.
        /// </summary>
        private static void ExecuteCheck1_EmptyProductIdOrLanguageId(Check check)
        {
            var cmd = new CommandBuilder();
            cmd.Add("SELECT COUNT(*) FROM [EcomProducts] WHERE [ProductId] = '' OR [ProductLanguageId] = ''");
            RunDatabaseCheck(check, cmd);
        }

        /// <summary>
        /// Only NULL is flagged here. An empty string in ProductVariantId is the valid non-variant
        /// value and passes.
        /// </summary>
        private static void ExecuteCheck2_NullInProductVariantId(Check check)
        {
            var cmd = new CommandBuilder();
            cmd.Add("SELECT COUNT(*) FROM [EcomProducts] WHERE [ProductVariantId] IS NULL");
            RunDatabaseCheck(check, cmd);
        }

        /// <summary>
        /// Lists distinct ProductIds that have no row at all in the default language. When no
        /// language has LanguageIsDefault = 1, the scalar subquery yields NULL, nothing equals it,
        /// and so every product is listed. When more than one language has the flag, SQL Server
        /// rejects the scalar subquery with an error.
        /// </summary>
        private static void ExecuteCheck3_ProductsWithoutDefaultLanguage(Check check)
        {
            var cmd = new CommandBuilder();
            cmd.Add(@"SELECT DISTINCT TOP 100 [ProductId]
              FROM [EcomProducts] prod
              WHERE NOT EXISTS (
	              SELECT *
	              FROM [EcomProducts] 
	              WHERE [ProductLanguageId] = (
		              SELECT [LanguageId]
		              FROM [EcomLanguages]
		              WHERE  [LanguageIsDefault] = 1
	              )
	              AND prod.[ProductId] = [ProductId]
              )");
            // Key1 is only a fixed label naming the column. The actual offending ProductId goes
            // into each detail's Value. TOP 100 limits Count to at most 100.
            RunDatabaseCheck(check, cmd, "ProductId", "", "", "EcomProducts");
        }

        private static void ExecuteCheck4_VariantsWithoutMaster(Check check)
        {
            var cmd = new CommandBuilder();
            // A variant row has a non-empty ProductVariantId. It is flagged when no row with the
            // same ProductId has an empty ProductVariantId, which is the master row. Rows whose
            // variant id is NULL do not satisfy <> '' and so are never treated as variants here.
            cmd.Add(@"SELECT DISTINCT TOP 100 [ProductId]
              FROM [EcomProducts] prod
              WHERE [ProductVariantId] <> ''
               AND  NOT EXISTS (
	              SELECT *
	              FROM [EcomProducts] 
	              WHERE [ProductVariantId] = ''
	               AND prod.[ProductId] = [ProductId]
              )");
            RunDatabaseCheck(check, cmd, "ProductId", "", "", "EcomProducts");
        }

        private static void ExecuteCheck5_WrongCharInCategoryId(Check check)
        {
            var cmd = new CommandBuilder();
            // CHARINDEX > 0 matches a '|' at any position in the id. There is no DISTINCT, so the
            // same id can show up once per matching row.
            cmd.Add("SELECT TOP 100 [CategoryId] FROM [EcomProductCategory] WHERE CHARINDEX('|', [CategoryId]) > 0");
            RunDatabaseCheck(check, cmd, "CategoryId", "", "", "EcomProductCategory");
        }

        private static void ExecuteCheck6_WrongCharInCategoryId(Check check)
        {
            var cmd = new CommandBuilder();
            // The same '|' test as check 5, applied to product category field ids.
            cmd.Add("SELECT TOP 100 [FieldId] FROM [EcomProductCategoryField] WHERE CHARINDEX('|', [FieldId]) > 0");
            RunDatabaseCheck(check, cmd, "FieldId", "", "", "EcomProductCategoryField");
        }

        private static void ExecuteCheck7_WrongCharInGroupId(Check check)
        {
            var cmd = new CommandBuilder();
            // Here the reserved character is '.', tested anywhere in GroupId.
            cmd.Add("SELECT TOP 100 [GroupId] FROM [EcomGroups] WHERE CHARINDEX('.', [GroupId]) > 0");
            RunDatabaseCheck(check, cmd, "GroupId", "", "", "EcomGroups");
        }

        private static void ExecuteCheck8_CategoryWithoutDefaultLanguage(Check check)
        {
            var cmd = new CommandBuilder();
            // The category counterpart of check 3: a category id is listed when none of its
            // translation rows is in the default language. The same no-default and
            // several-defaults behaviour applies.
            cmd.Add(@"SELECT DISTINCT TOP 100 [CategoryTranslationCategoryId]
              FROM [EcomProductCategoryTranslation] cat
              WHERE NOT EXISTS (
	              SELECT *
	              FROM [EcomProductCategoryTranslation] 
	              WHERE [CategoryTranslationLanguageId] = (
		              SELECT [LanguageId]
		              FROM [EcomLanguages]
		              WHERE  [LanguageIsDefault] = 1
	              )
	              AND cat.[CategoryTranslationCategoryId] = [CategoryTranslationCategoryId]
              )");
            RunDatabaseCheck(check, cmd, "CategoryTranslationCategoryId", "", "", "EcomProductCategoryTranslation");
        }

        private static void ExecuteCheck9_CategoryWithoutAllLanguages(Check check)
        {
            var cmd = new CommandBuilder();
            // Compares the number of translation rows per category with the total number of
            // languages. For example, with 3 languages a category that has 2 rows is listed. The
            // test counts rows rather than distinct languages, and a category with no translation
            // rows at all never forms a group, so it is not listed.
            cmd.Add(@"SELECT TOP 100 [CategoryTranslationCategoryId]
              FROM [EcomProductCategoryTranslation]
              GROUP BY [CategoryTranslationCategoryId]
              HAVING COUNT(*) < (SELECT COUNT(*) FROM [EcomLanguages])");
            RunDatabaseCheck(check, cmd, "CategoryTranslationCategoryId", "", "", "EcomProductCategoryTranslation");
        }

        private static void ExecuteCheck10_DefaultLanguageSelected(Check check)
        {
            var cmd = new CommandBuilder();
            cmd.Add("SELECT COUNT(*) FROM[EcomLanguages] WHERE [LanguageIsDefault] = 1");
            // countErrors false inverts the rule: at least one default-language row gives Ok, and
            // 0 gives Error. Count holds how many languages carry the flag.
            RunDatabaseCheck(check, cmd, false);
        }

        private static void ExecuteCheck11_DefaultCurrencySelected(Check check)
        {
            var cmd = new CommandBuilder();
            cmd.Add("SELECT COUNT(*) FROM [EcomCurrencies] WHERE [CurrencyIsDefault] = 1");
            // Same inverted rule as check 10: Ok needs one or more currencies with
            // CurrencyIsDefault = 1.
            RunDatabaseCheck(check, cmd, false);
        }

        private static void ExecuteCheck12_CountriesWithoutDefaultLanguage(Check check)
        {
            var cmd = new CommandBuilder();
            // Lists two-letter country codes with no EcomCountryText row in the default language.
            // Its outcome on a missing or repeated default language matches check 3.
            cmd.Add(@"SELECT DISTINCT TOP 100 [CountryTextCode2] 
                  FROM [EcomCountryText] c
                  WHERE NOT EXISTS (
	                  SELECT *
	                  FROM [EcomCountryText]
	                  WHERE [CountryTextLanguageId] = (
		                  SELECT [LanguageId]
		                  FROM [EcomLanguages]
		                  WHERE  [LanguageIsDefault] = 1
	                  )
	                  AND c.[CountryTextCode2]=[CountryTextCode2]
                  )");
            RunDatabaseCheck(check, cmd, "CountryTextCode2", "", "", "EcomCountryText");
        }

        private static void ExecuteCheck13_EmptyGroupIdRelation(Check check)
        {
            var cmd = new CommandBuilder();
            // Counts relation rows whose group id is an empty string. A NULL group id is not
            // counted.
            cmd.Add("SELECT COUNT(*) FROM [EcomGroupProductRelation] WHERE [GroupProductRelationGroupId] = ''");
            RunDatabaseCheck(check, cmd);
        }

        private static void ExecuteCheck14_EmptyProductIdRelation(Check check)
        {
            var cmd = new CommandBuilder();
            // Counts relation rows with an empty-string product id. The trailing space in the SQL
            // has no effect.
            cmd.Add("SELECT COUNT(*) FROM [EcomGroupProductRelation] WHERE [GroupProductRelationProductId] = '' ");
            RunDatabaseCheck(check, cmd);
        }

        private static void ExecuteCheck15_NoShopGroupRelation(Check check)
        {
            var cmd = new CommandBuilder();
            // The LEFT JOIN with IS NULL keeps only groups that have no row in
            // EcomShopGroupRelation.
            cmd.Add(@"SELECT TOP 100 [GroupId]
                FROM [EcomGroups]
                LEFT JOIN [EcomShopGroupRelation] ON [GroupId] = [ShopGroupGroupId]
                WHERE [ShopGroupGroupId] IS NULL");
            RunDatabaseCheck(check, cmd, "GroupId", "", "", "EcomGroups");
        }

        private static void ExecuteCheck16_SelfReferencingGroups(Check check)
        {
            var cmd = new CommandBuilder();
            // A relation row is flagged when it names its own group as the parent.
            cmd.Add(@"SELECT TOP 100 [GroupRelationsGroupId] 
                FROM [EcomGroupRelations]
                WHERE [GroupRelationsGroupId] = [GroupRelationsParentId]");
            RunDatabaseCheck(check, cmd, "GroupRelationsGroupId", "", "", "EcomGroupRelations");
        }

        /// <summary>
        /// Reads a single scalar, converts it to an int and records it as Count. countErrors
        /// chooses the rule: true means the query counts bad rows, false means it counts required
        /// rows. This overload never sets CheckDetails. All fields are assigned only after the
        /// query returns.
        /// </summary>
        internal static void RunDatabaseCheck(Check check, CommandBuilder commandBuilder, bool countErrors = true)
        {
            var result = Core.Converter.ToInt32(Database.ExecuteScalar(commandBuilder));
            check.CheckWhatWasRun = commandBuilder.ToString();
            check.Count = result;
            if (countErrors) //if 0 then OK
            {
                check.State = result == 0 ? CheckState.Ok : CheckState.Error;
            }
            else //if more than 0 then OK
            {
                check.State = result > 0 ? CheckState.Ok : CheckState.Error;
            }
        }

        /// <summary>
        /// Reads every row the query returns, takes column 0 as the detail Value and stamps each
        /// detail with the caller's fixed key labels and object type. Count is the number of rows
        /// read, so queries with TOP 100 never report more than 100. Zero rows gives Ok and any row
        /// gives Error.
        /// </summary>
        internal static void RunDatabaseCheck(Check check, CommandBuilder commandBuilder, string key1, string key2, string key3, string objectType)
        {
            var list = new List<CheckDetail>();
            using (var reader = Database.CreateDataReader(commandBuilder))
            {
                while (reader.Read())
                {
                    // Only the first column is read. Any extra columns the query returns are
                    // ignored.
                    var detail = new CheckDetail
                    {
                        Key1 = key1,
                        Key2 = key2,
                        Key3 = key3,
                        ObjectType = objectType,
                        Value = Core.Converter.ToString(reader.GetValue(0))
                    };
                    list.Add(detail);
                }
            }

            // These are assigned after the reader is disposed, so a read failure leaves the
            // previous results on the Check.
            check.CheckWhatWasRun = commandBuilder.ToString();
            check.Count = list.Count;
            check.State = list.Any() ? CheckState.Error : CheckState.Ok;
            check.CheckDetails = list;
        }

        private static void ExecuteCheck17_RelationsByProductId(Check check)
        {
            var cmd = new CommandBuilder();
            // This query is not the check itself. It produces metadata rows (primary table,
            // primary column, foreign table, foreign column) for every column containing ProductID
            // in an Ecom table, leaving out EcomOrderLines and EcomProducts. The broken-relations
            // runner then turns each row into a join.
            cmd.Add(@"
                select 
                    'EcomProducts' as TableWithPrimaryKey, 
	                'ProductID' as PrimaryKeyColumn,
                    ft.name as TableWithForeignKey, 
	                fc.name as ForeignKeyColumn
                FROM sys.columns fc
                JOIN sys.objects ft ON fc.OBJECT_ID = ft.OBJECT_ID
                WHERE ft.name <> 'EcomOrderLines' AND ft.name LIKE 'Ecom%' AND ft.name <> 'EcomProducts' AND fc.name LIKE '%ProductID%'
            ");
            // The column order of the query above must match the cursor's FETCH INTO order:
            // primary table, primary column, foreign table, foreign column.
            RunDatabaseCheck_GetBrokenRelations(check, cmd);
        }

        private static void ExecuteCheck18_ExecuteCheck17_RelationsByProductVariantId(Check check)
        {
            var cmd = new CommandBuilder();
            // Finds columns containing VariantID and maps them to EcomProducts.ProductVariantId.
            // EcomVariantOptionsProductRelation is excluded here. Check 22 tests its variant id
            // column against EcomVariantsOptions instead.
            cmd.Add(@"select 
                'EcomProducts' as TableWithPrimaryKey, 
	            'ProductVariantId' as PrimaryKeyColumn,
                ft.name as TableWithForeignKey, 
	            fc.name as ForeignKeyColumn
            FROM sys.columns fc
            JOIN sys.objects ft ON fc.OBJECT_ID = ft.OBJECT_ID
            WHERE ft.name <> 'EcomOrderLines' AND ft.name <> 'EcomProducts' AND ft.name <> 'EcomVariantOptionsProductRelation'  
                AND ft.name LIKE 'Ecom%' AND fc.name LIKE '%VariantID%'");
            RunDatabaseCheck_GetBrokenRelations(check, cmd);
        }

        private static void ExecuteCheck19_RelationsByLanguageId(Check check)
        {
            var cmd = new CommandBuilder();
            // The pattern '%LanguageId' only matches column names that end in LanguageId, unlike
            // the ProductID and VariantID patterns, which match anywhere in the name.
            cmd.Add(@"select 
                'EcomLanguages' as TableWithPrimaryKey, 
	            'LanguageId' as PrimaryKeyColumn,
                ft.name as TableWithForeignKey, 
	            fc.name as ForeignKeyColumn
            FROM sys.columns fc
            JOIN sys.objects ft ON fc.OBJECT_ID = ft.OBJECT_ID
            WHERE ft.name <> 'EcomOrderLines' AND ft.name LIKE 'Ecom%' AND ft.name <> 'EcomLanguages' AND fc.name LIKE '%LanguageId'");
            RunDatabaseCheck_GetBrokenRelations(check, cmd);
        }

        /// <summary>
        /// Wraps a metadata query in a T-SQL cursor, builds one LEFT JOIN ... IS NULL select per
        /// metadata row that lists foreign values missing from the primary table, joins them with
        /// UNION, runs the combined text with EXEC and collects the rows as details.
        /// </summary>
        private static void RunDatabaseCheck_GetBrokenRelations(Check check, CommandBuilder relationsToCheck)
        {
            var command = new CommandBuilder();
            // The metadata query takes the place of {0} as the cursor source. The first fetch
            // builds the opening SELECT, which names the output columns. Each later fetch appends
            // a UNION SELECT. Each part is capped at 100 rows, so the total can go past 100. NULL
            // and empty-string foreign values are skipped. UNION also removes duplicate rows
            // across the parts.
            command.Add(@"
                DECLARE @sql NVARCHAR(MAX);
                DECLARE @relationCursor as CURSOR;
                DECLARE @TableWithPrimaryKey as NVARCHAR(250);
                DECLARE @PrimaryKeyColumn as NVARCHAR(250);
                DECLARE @TableWithForeignKey as NVARCHAR(250);
                DECLARE @ForeignKeyColumn as NVARCHAR(250);

                SET @relationCursor = CURSOR FOR {0}

                OPEN @relationCursor;

                FETCH NEXT FROM @relationCursor INTO @TableWithPrimaryKey, @PrimaryKeyColumn, @TableWithForeignKey, @ForeignKeyColumn;
                SET @sql = 'SELECT TOP 100 ''' + @TableWithForeignKey + ''' AS SlaveTable, ''' + @ForeignKeyColumn + ''' AS SlaveColumn, ' + @TableWithForeignKey + '.' + @ForeignKeyColumn + ' AS MissingValue'
                  + ' FROM ' + @TableWithForeignKey 
                  + ' LEFT JOIN ' + @TableWithPrimaryKey 
                  + ' ON ' + @TableWithPrimaryKey + '.' + @PrimaryKeyColumn + ' = ' + @TableWithForeignKey + '.' + @ForeignKeyColumn 
                  + ' WHERE ' + @TableWithPrimaryKey + '.' + @PrimaryKeyColumn + ' IS NULL' 
                  + '  AND ' + @TableWithForeignKey + '.' + @ForeignKeyColumn + ' IS NOT NULL'
                  + '  AND ' + @TableWithForeignKey + '.' + @ForeignKeyColumn + ' <> '''''
 
                WHILE @@FETCH_STATUS = 0
                BEGIN
                FETCH NEXT FROM @relationCursor INTO @TableWithPrimaryKey, @PrimaryKeyColumn, @TableWithForeignKey, @ForeignKeyColumn;

                 SET @sql = @sql + ' UNION SELECT TOP 100 ''' + @TableWithForeignKey + ''', ''' + @ForeignKeyColumn + ''', ' + @TableWithForeignKey + '.' + @ForeignKeyColumn 
                  + ' FROM ' + @TableWithForeignKey 
                  + ' LEFT JOIN ' + @TableWithPrimaryKey 
                  + ' ON ' + @TableWithPrimaryKey + '.' + @PrimaryKeyColumn + ' = ' + @TableWithForeignKey + '.' + @ForeignKeyColumn 
                  + ' WHERE ' + @TableWithPrimaryKey + '.' + @PrimaryKeyColumn + ' IS NULL' 
                  + '  AND ' + @TableWithForeignKey + '.' + @ForeignKeyColumn + ' IS NOT NULL'
                  + '  AND ' + @TableWithForeignKey + '.' + @ForeignKeyColumn + ' <> '''''
                END

                CLOSE @relationCursor;
                DEALLOCATE @relationCursor;

                EXEC (@sql);
            ", relationsToCheck);
            // Columns are read by position: 0 is the foreign table, 1 the foreign column and 2 the
            // missing value.
            var list = new List<CheckDetail>();
            using (IDataReader reader = Database.CreateDataReader(command))
            {
                while (reader.Read())
                {
                    // ObjectType holds the table that has the dangling value, Key1 the column that
                    // holds it, and Value the value itself. For example, a row (EcomStockUnit,
                    // StockUnitProductId, P42) would become ObjectType EcomStockUnit, Key1
                    // StockUnitProductId, Value P42.
                    var detail = new CheckDetail
                    {
                        Key1 = reader.GetString(1),
                        Key2 = "",
                        Key3 = "",
                        ObjectType = reader.GetString(0),
                        Value = reader.GetString(2)
                    };
                    list.Add(detail);
                }
            }

            // This records the cursor script with the metadata query inside it, not the dynamic
            // SQL that EXEC built and ran.
            check.CheckWhatWasRun = command.ToString();
            check.Count = list.Count;
            check.State = list.Any() ? CheckState.Error : CheckState.Ok;
            check.CheckDetails = list;
        }

        private static void ExecuteCheck20_ReferencesToNonExistingManufacturers(Check check)
        {
            var cmd = new CommandBuilder();
            // Lists products whose non-empty manufacturer id has no match in EcomManufacturers. A
            // NULL manufacturer id fails <> '' and is not listed.
            cmd.Add(@"SELECT DISTINCT TOP 100 [ProductId]
              FROM [EcomProducts] prod
              WHERE [ProductManufacturerId] <> ''
               AND NOT EXISTS (
	              SELECT [ManufacturerId]
	              FROM [EcomManufacturers] 
	              WHERE [ManufacturerId] = prod.[ProductManufacturerId]
              )");
            RunDatabaseCheck(check, cmd, "ProductId", "", "", "EcomProducts");
        }

        private static void ExecuteCheck21_GroupsWithoutParent(Check check)
        {
            var cmd = new CommandBuilder();
            // The first LEFT JOIN attaches each group's relation rows. Requiring
            // GroupRelationsAutoId to be non-NULL keeps only groups that have a relation, so
            // groups with no relation row are never flagged. The second join finds the parent, and
            // ParentGroups.GroupAutoId IS NULL keeps relations whose parent group does not exist.
            cmd.Add(@"SELECT DISTINCT TOP 100 Groups.[GroupId]
	            FROM [EcomGroups] Groups
	            LEFT JOIN [EcomGroupRelations] ON [GroupRelationsGroupId] = Groups.[GroupId]
	            LEFT JOIN [EcomGroups] ParentGroups ON ParentGroups.[GroupId] = [GroupRelationsParentId]
	            WHERE [GroupRelationsAutoId] IS NOT NULL AND ParentGroups.[GroupAutoId] IS NULL");
            RunDatabaseCheck(check, cmd, "GroupId", "", "", "EcomGroups");
        }

        private static void ExecuteCheck22_ProductsRelatedWithNonExistentVariantOptions(Check check)
        {
            var cmd = new CommandBuilder();
            // Collects relation variant ids that do not match a whole option id, together with the
            // position of their first '.'. The recursive CTE then splits each id on '.'. For
            // example, 'A.B.C' gives the anchor (A, 'B.C'), then (B, 'C'), and then (C, NULL) from
            // the last branch. Each part that is not an option id is reported. Ids with no '.' are
            // reported whole. Reported values are option parts rather than full relation ids, and
            // the outer UNION removes duplicates.
            cmd.Add(@"
                DECLARE @missedOptions TABLE(VariantId varchar(255), DelimiterIndex integer);
                DECLARE @delimiter CHAR(1);
                SET @delimiter = '.';

                INSERT INTO @missedOptions (VariantId, DelimiterIndex)
                SELECT [VariantOptionsProductRelationVariantId], CHARINDEX(@delimiter,[VariantOptionsProductRelationVariantId])
                FROM [EcomVariantOptionsProductRelation]
                LEFT JOIN [EcomVariantsOptions] ON [VariantOptionId] = [VariantOptionsProductRelationVariantId]
                WHERE [VariantOptionId] IS NULL

                ;WITH SplitSting AS
                (
                    SELECT
			                LEFT(VariantId, DelimiterIndex-1) AS VariantPart,
                            RIGHT(VariantId,LEN(VariantId)-DelimiterIndex) AS Remainder
                        FROM @missedOptions
		                WHERE DelimiterIndex > 0
                    UNION ALL
                    SELECT
			                LEFT(Remainder,CHARINDEX(@delimiter,Remainder)-1),
                            RIGHT(Remainder,LEN(Remainder)-CHARINDEX(@delimiter,Remainder))
                        FROM SplitSting
                        WHERE Remainder IS NOT NULL AND CHARINDEX(@delimiter,Remainder)>0
                    UNION ALL
                    SELECT
                        Remainder, NULL
                        FROM SplitSting
                        WHERE Remainder IS NOT NULL AND CHARINDEX(@delimiter,Remainder)=0
                )

                SELECT TOP 100 VariantPart FROM
                (
	                SELECT VariantPart
		                FROM SplitSting 
		                LEFT JOIN [EcomVariantsOptions] ON [VariantOptionId] = VariantPart
		                WHERE [VariantOptionId] IS NULL
	                UNION
	                SELECT VariantId
		                FROM @missedOptions
		                WHERE DelimiterIndex = 0
                ) t  
            ");
            // The key label names the relation column, but each Value is an individual option part
            // taken from it, except for ids with no '.', which are reported whole.
            RunDatabaseCheck(check, cmd, "VariantOptionsProductRelationVariantId", "", "", "EcomVariantOptionsProductRelation");
        }

        private static void   ExecuteCheck23_ProductsWithNullPrice(Check check)
        {
            // Unlike most detail checks, this query has no TOP or DISTINCT, so Count is the full
            // number of product rows with a NULL price, one per language or variant row.
            var cmd = CommandBuilder.Create("SELECT ProductId FROM EcomProducts WHERE ProductPrice IS NULL");
            RunDatabaseCheck(check, cmd, "ProductId", "", "", "EcomProducts");
        }

        private static void ExecuteCheck24_EcomCustomerFavoriteListsReferenceToNonExistingUsers(Check check)
        {
            // Lists favorite lists whose user id is absent from AccessUser. Under standard NOT IN
            // semantics, a list with a NULL AccessUserID is not listed, and a NULL AccessUserId in
            // AccessUser would make the filter match no rows. There is no row limit.
            var cmd = CommandBuilder.Create(@"
                SELECT Id FROM EcomCustomerFavoriteLists WHERE
                AccessUserID NOT IN (SELECT AccessUserId FROM AccessUser)");
            RunDatabaseCheck(check, cmd, "Id", "", "", "EcomCustomerFavoriteLists");
        }

        private static void ExecuteCheck25_EcomCustomerFavoriteListsReferenceToNonExistingProducts(Check check)
        {
            // Each favorite-product row with a product id missing from EcomProducts is listed. The
            // same product id can appear once per list that contains it, and the same NOT IN NULL
            // semantics apply.
            var cmd = CommandBuilder.Create(@"
                SELECT ProductId FROM EcomCustomerFavoriteProducts WHERE
                ProductId NOT IN (SELECT ProductId FROM EcomProducts)");
            RunDatabaseCheck(check, cmd, "ProductId", "", "", "EcomCustomerFavoriteProducts");
        }

        private static void ExecuteCheck26_EcomProductsMissingKeyValuesName(Check check)
        {
            var cmd = new CommandBuilder();
            // A product is counted only when both the name and the meta URL are empty or NULL. A
            // product with a name but an empty meta URL is not counted.
            cmd.Add("SELECT COUNT(*) FROM [EcomProducts] WHERE (([ProductName] = '' OR [ProductName] IS NULL) AND ([ProductMetaUrl] = '' OR [ProductMetaUrl] IS NULL))");
            RunDatabaseCheck(check, cmd);
        }

        private static void ExecuteCheck27_EcomGroupProductRelationReferenceInShopGroupRelationNonExisting(Check check)
        {
            var cmd = new CommandBuilder();
            // Counts relation rows rather than distinct groups. For example, a group with no shop
            // relation that holds 5 products adds 5. The same NOT IN NULL semantics as check 24
            // apply to ShopGroupGroupId.
            cmd.Add("SELECT COUNT(*) FROM EcomGroupProductRelation WHERE GroupProductRelationGroupId IN(SELECT GroupProductRelationGroupId " +
                    "From EcomGroupProductRelation WHERE GroupProductRelationGroupId NOT IN( SELECT ShopGroupGroupId FROM EcomShopGroupRelation))");
            // Scalar rule with the default countErrors: any counted relation row sets the state to
            // Error.
            RunDatabaseCheck(check, cmd);
        }
    }
}
