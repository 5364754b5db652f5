using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Model.Tests;
using Npgsql;
using Pims.Api.Reporting;
using Pims.Api.Reporting.Publications;
using Renraro.Api;
using Renraro.Model;
using UglyToad.PdfPig;
using Xunit;
using TestSession = Model.Tests.TestSession;

namespace AppServer.Tests
{
    /// <summary>
    /// WorkerTask_Publication from right behind its SesInfoFactory.CreateSesInfo: the stored
    /// publication of a catalog item through the PublicationBL it hands the session to.
    /// </summary>
    public class PublicationTests
    {
        [Fact]
        public async Task PublicationListsTheCatalogsItemsOfTheDataTypeInAPdf()
        {
            var connection = TestDatabase.Create("renraro_test_appserver_publication").ConnectionString;
            using (var db = new NpgsqlConnection(connection))
            {
                db.Open();
                using var command = new NpgsqlCommand(@"INSERT INTO Features (Id, Name, DataType) VALUES (1, 'Product', 2), (5, 'Catalog', 2);
                    INSERT INTO Items (Id, BaseFeatureId, ParentId) VALUES (20, 5, 0), (21, 1, 20), (22, 1, 20), (23, 5, 20), (24, 1, 0);
                    INSERT INTO Publications (Id, Name) VALUES (2, 'Spring catalogue');", db);
                command.ExecuteNonQuery();
            }
            var ses = new TestSession(connection, Cache.Load(connection), new UserExtended { Id = "tester", DataLanguage = "EN" });

            // DoWorkAsync has no step of its own behind its session (one inline block): through the PublicationBL it hands the session to (catalog item 20, catalog type 5, data type 1).
            var publication = ses.DAL.Publications.GetPublicationById(2);
            var finder = new StructuredPXmlSuperQueryFinder(ses, 5, 1);
            var context = new PublicationContext(20, 1, ses, finder, publication.Settings);
            using var stream = new MemoryStream();
            await new PublicationBL(ses).PublishToStreamAsync(stream, context, publication.Settings, parameterDataSet: null, longJobInformer: null);

            using var pdf = PdfDocument.Open(stream.ToArray());
            string text = string.Join(" ", pdf.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
            Assert.Equal("Item 21 Item 22", text);
        }
    }
}
