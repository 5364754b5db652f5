using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Pims.Dal;
using Renraro.API;
using Renraro.Publication;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace Pims.Api.Reporting.Publications
{
    /// <summary>
    /// Writes a publication: the content items of the catalog, one block per item with its
    /// feature values, as a PDF (A4 pages, standard Helvetica font).
    /// </summary>
    public class PublicationBL
    {
        private const double Margin = 50, LineHeight = 14, FontSize = 10;

        private readonly ISesInfo sesInfo;

        public PublicationBL(ISesInfo sesInfo)
        {
            this.sesInfo = sesInfo;
        }

        public async Task PublishToStreamAsync(Stream stream, PublicationContext context, PublicationSettings settings, DataSet parameterDataSet, ILongJobInformer longJobInformer)
        {
            string format = settings?.Parameters?.OutputFormat ?? "pdf";
            if (!string.Equals(format, "pdf", System.StringComparison.OrdinalIgnoreCase))
                throw new System.NotSupportedException($"Publication output format '{format}' is not supported; only pdf is.");

            longJobInformer?.SetDescription("Reading the publication's content");
            IPTable table = sesInfo.DAL.Table.ExecuteQuery(context.SuperQueryFinder.FindContentQuery(context.CatalogItemId, settings?.ContentQuery), SecurityHandling.Secure);

            var lines = new List<(string Text, bool Bold)>();
            foreach (PRow row in table.Rows.Where(r => r.InFocus))
            {
                longJobInformer?.ThrowSilentExceptionIfCancelled();
                lines.Add(($"Item {row.ItemID}", true));
                foreach (IFeature column in table.Columns.Cast<IFeature>())
                    lines.Add(($"{column.Name}: {row.GetDisplayValue(column, null)}", false));
                lines.Add(("", false));
            }

            var builder = new PdfDocumentBuilder();
            PdfDocumentBuilder.AddedFont font = builder.AddStandard14Font(Standard14Font.Helvetica);
            PdfDocumentBuilder.AddedFont bold = builder.AddStandard14Font(Standard14Font.HelveticaBold);
            PdfPageBuilder page = builder.AddPage(PageSize.A4);
            double y = page.PageSize.Height - Margin;
            foreach ((string text, bool isBold) in lines)
            {
                if (y < Margin)
                {
                    page = builder.AddPage(PageSize.A4);
                    y = page.PageSize.Height - Margin;
                }
                if (text.Length > 0)
                    page.AddText(text, FontSize, new PdfPoint(Margin, y), isBold ? bold : font);
                y -= LineHeight;
            }
            byte[] pdf = builder.Build();
            await stream.WriteAsync(pdf, 0, pdf.Length);
        }
    }
}
