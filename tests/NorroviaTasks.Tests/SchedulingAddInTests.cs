// The Norrovia scheduling add-ins 041, 042, 045, 046, 047 and 048, run as the host's scheduler runs them.
using System;
using System.IO;
using System.Linq;
using Norrovia.Data;
using Norrovia.Ecommerce.Products;
using Norrovia.Ecommerce.Products.ProductAssignment;
using Norrovia.Scheduling.GroupProductRelationAddIn;
using Norrovia.Scheduling.PIM.CleanupMissingAssetsAddIn;
using Norrovia.Scheduling.Providers.ProductVersionsCleanupAddIn;
using Norrovia.Scheduling.Providers.RepositoryAddIn;
using Norrovia.Scheduling.Providers.RunSqlAddIn;
using Norrovia.Scheduling.UrlAddIn;
using Xunit;

namespace NorroviaTasks.Tests
{
    public class SchedulingAddInTests : HostTest
    {
        [Fact]
        public void RunSql_ExecutesTheQueryOnTheHostDatabase()
        {
            EnsureDatabase();
            string table = "nt_runsql_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var addIn = new RunSqlAddIn { ScheduledTaskName = "Run SQL", LogDebugInfo = true, SqlQuery = "CREATE TABLE " + table + " (id int); INSERT INTO " + table + " VALUES (7)" };

            Assert.True(addIn.Run());
            Assert.Equal(7, Convert.ToInt32(Database.ExecuteScalar("SELECT id FROM " + table)));
            Assert.Contains("Rows affected: 1.", ReadLogs("ScheduledTasks"));
            Database.ExecuteNonQuery("DROP TABLE " + table);
        }

        [Fact]
        public void RunSql_FailingQuery_ReportsFailureInBothLogs()
        {
            EnsureDatabase();
            var addIn = new RunSqlAddIn { SqlQuery = "SELECT * FROM nt_no_such_table" };

            Assert.False(addIn.Run());
            Assert.Contains("failed on executing sql: SELECT * FROM nt_no_such_table", ReadLogs("ScheduledTasks"));
            Assert.Contains("Scheduled task failed on executing sql", ReadLogs("System/Provider"));
        }

        [Fact]
        public void Url_AnyHttpStatusCountsAsSuccess()
        {
            using var server = new LocalServer((method, path, body) => (500, "down"));
            var addIn = new UrlAddIn { ScheduledTaskName = "Ping;site", Url = server.Url + "ping" };

            Assert.True(addIn.Run());
            Assert.Equal(("GET", "/ping"), (server.Requests.Single().Method, server.Requests.Single().Path));
            string log = Directory.GetFiles(Path.Combine(Root, "Files/System/Log/ScheduledTasks")).Single();
            Assert.StartsWith("Ping--site", Path.GetFileName(log));
            Assert.Contains("HTTP status code: InternalServerError", File.ReadAllText(log));
        }

        [Fact]
        public void GroupProductRelation_AssignsMatchingProductsAndDetachesTheRest()
        {
            ProductService.Instance.Save(new Product { Id = "P41A", LanguageId = "LANG1", Number = "SHOE-1" });
            ProductService.Instance.Save(new Product { Id = "P41B", LanguageId = "LANG1", Number = "HAT-1" });
            ProductAssignmentService.SaveRule(new ProductAssignmentRule { Id = 41, Name = "Shoes", GroupId = "G41", Field = "Number", Value = "SHOE" });
            ProductAssignmentService.Relations.Add(("P41B", "G41"));
            var addIn = new GroupProductRelationAddIn { AssignmentRules = "41,," };

            Assert.Equal("Shoes", addIn.GetOptions("AssignmentRules")[41]);
            Assert.True(addIn.Run());
            Assert.Contains(("P41A", "G41"), ProductAssignmentService.Relations);
            Assert.DoesNotContain(("P41B", "G41"), ProductAssignmentService.Relations);
            Assert.False(new GroupProductRelationAddIn().Run());
        }

        [Fact]
        public void CleanupMissingAssets_DeletesOnlyDetailsWhoseFileIsGoneInsideTheLocation()
        {
            WriteFile("Files/Assets42/a.jpg", "x");
            var product = new Product { Id = "P42", LanguageId = "LANG1" };
            var present = new Detail { Value = "/Files/Assets42/a.jpg", LanguageId = "LANG1" };
            var missing = new Detail { Value = "/Files/Assets42/gone.jpg", LanguageId = "LANG1" };
            var sibling = new Detail { Value = "/Files/Assets422/gone.jpg", LanguageId = "LANG1" };
            foreach (Detail detail in new[] { present, missing, sibling })
            {
                DetailService.Instance.Save(detail, product);
            }

            Assert.True(new CleanupMissingAssetsTaskAddIn { DigitalAssetsLocations = "Assets42" }.Run());

            var left = DetailService.Instance.GetDetails(product).Select(d => d.Value).ToList();
            Assert.Equal(new[] { "/Files/Assets42/a.jpg", "/Files/Assets422/gone.jpg" }, left);
            Assert.Contains("deleted missing 1 details", ReadLogs("System/ScheduledTasks"));
        }

        [Fact]
        public void CleanupMissingAssets_DefaultLocationDeletesTheDetailOfAMissingFileAndKeepsThePresentOne()
        {
            WriteFile("Files/Images/a.jpg", "x");
            var product = new Product { Id = "P42C", LanguageId = "LANG1" };
            DetailService.Instance.Save(new Detail { Value = "/Files/Images/a.jpg", LanguageId = "LANG1" }, product);
            DetailService.Instance.Save(new Detail { Value = "/Files/Images/gone.jpg", LanguageId = "LANG1" }, product);

            Assert.True(new CleanupMissingAssetsTaskAddIn().Run());

            Assert.Equal(new[] { "/Files/Images/a.jpg" }, DetailService.Instance.GetDetails(product).Select(d => d.Value));
            Assert.Contains("deleted missing 1 details", ReadLogs("System/ScheduledTasks"));
        }

        [Fact]
        public void CleanupMissingAssets_InstallAddsTheTaskOnceAndKnowsItIsInstalled()
        {
            EnsureDatabase();
            string assembly = typeof(CleanupMissingAssetsTaskAddIn).FullName;
            Database.ExecuteNonQuery(CommandBuilder.Create("DELETE FROM ScheduledTask WHERE TaskAssembly = {0}", assembly));

            Assert.False(CleanupMissingAssetsTaskAddIn.IsInstalled());
            CleanupMissingAssetsTaskAddIn.Install();
            CleanupMissingAssetsTaskAddIn.Install();

            Assert.True(CleanupMissingAssetsTaskAddIn.IsInstalled());
            Assert.Equal(1, Database.ExecuteScalar(CommandBuilder.Create("SELECT COUNT(TaskID) FROM ScheduledTask WHERE TaskAssembly = {0}", assembly)));
        }

        [Fact]
        public void ProductVersionsCleanup_KeepsTheNewestVersion()
        {
            var product = new Product { Id = "P45", LanguageId = "LANG1" };
            ProductService.Instance.Save(product);
            ProductService.Instance.Save(product);

            Assert.True(new ProductVersionsCleanupAddIn().Run());
            Assert.Equal(1, ProductService.Instance.GetVersionCount(product));
        }

        [Fact]
        public void ProductVersionsCleanup_InstallAddsTheDailyTaskOnce()
        {
            EnsureDatabase();
            ProductVersionsCleanupAddIn.Install();
            ProductVersionsCleanupAddIn.Install();

            Assert.True(ProductVersionsCleanupAddIn.IsInstalled());
            Assert.Equal(1, Database.ExecuteScalar("SELECT COUNT(TaskID) FROM ScheduledTask WHERE TaskAssembly = '" + typeof(ProductVersionsCleanupAddIn).FullName + "'"));
            Assert.Equal(Norrovia.Scheduling.ActivationVariant.Daily, Norrovia.Scheduling.Task.GetTaskByName(ProductVersionsCleanupAddIn.TaskName).Activation);
        }

        [Fact]
        public void Repository_BuildsThePrimaryBuildOfTheChosenIndex()
        {
            WriteFile("Files/System/Repositories/Shop/Products.index", "<Index><Builds><Build Name=\"Full\" /><Build Name=\"Partial\" /></Builds></Index>");
            var addIn = new RepositoryAddIn { RepositoryIndex = "Shop.Products.index", PrimaryBuild = "Full" };

            Assert.Equal("Products", ((Norrovia.Extensibility.Editors.GroupedDropDownParameterEditor.DropDownItem)addIn.GetOptions("RepositoryIndex")["Shop.Products.index"]).Label);
            Assert.Equal(new[] { "Full", "Partial" }, addIn.GetOptions("PrimaryBuild").Keys.Cast<string>().OrderBy(k => k));
            Assert.True(addIn.Run());
            Assert.EndsWith(" Full", File.ReadAllText(Path.Combine(Root, "Files/System/Repositories/Shop/Products.index.instances.log")).Trim());
        }

        [Fact]
        public void Repository_UnknownBuildIsLoggedAsFailedRun()
        {
            WriteFile("Files/System/Repositories/Shop/Products.index", "<Index><Builds><Build Name=\"Full\" /></Builds></Index>");

            Assert.False(new RepositoryAddIn { RepositoryIndex = "Shop.Products.index", PrimaryBuild = "Nightly" }.Run());
            Assert.Contains("failed on build index: Shop.Products.index", ReadLogs("ScheduledTasks"));
        }
    
        [Fact]
        public void Repository_InsideTheSecondaryWindowOnlyTheSecondaryBuildRuns()
        {
            EnsureDatabase();
            WriteFile("Files/System/Repositories/Shop/Products.index", "<Index><Builds><Build Name=\"Full\" /><Build Name=\"Partial\" /></Builds></Index>");
            string taskName = "repository-" + Guid.NewGuid().ToString("N");
            new Norrovia.Scheduling.Task { Name = taskName, Minute = 1440, Begin = DateTime.Now, End = DateTime.Now.AddDays(1) }.Save();
            var addIn = new RepositoryAddIn { ScheduledTaskName = taskName, RepositoryIndex = "Shop.Products.index", PrimaryBuild = "Partial", SecondaryBuild = "Full", TimeToBuildSecondary = "00:00" };

            Assert.True(addIn.Run());
            Assert.EndsWith(" Full", File.ReadAllText(Path.Combine(Root, "Files/System/Repositories/Shop/Products.index.instances.log")).Trim());
            Assert.Single(File.ReadAllLines(Path.Combine(Root, "Files/System/Repositories/Shop/Products.index.instances.log")));
        }
    }
}
