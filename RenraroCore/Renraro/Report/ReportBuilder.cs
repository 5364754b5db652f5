using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json;
using Pims;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using Renraro.Formatters;
using Renraro.Pdf;
using Renraro.Queries.Xml;

namespace Renraro.Report
{
    /// <summary>
    /// Builds a report: runs the report's item query (its Definition) for the context items and the
    /// chosen languages and writes the rows in the streamed output format. Tabular formats (CSV,
    /// XML, JSON, and the native JSON zip) are written here; the laid-out formats (PDF, XLSX, DOCX,
    /// HTML) need the report layout engine, which this build does not have: they end with ErrorInfo.
    /// </summary>
    public class ReportBuilder
    {
        private readonly ISesInfo sesInfo;
        private readonly Report report;
        private readonly List<PXmlOutputParameter> parameters = new List<PXmlOutputParameter>();
        private string[] languages;
        private ExportStreamingFormat outputFormat = ExportStreamingFormat.PDF;

        public ReportBuilder(ISesInfo sesInfo, Renraro.Import.Invoker invoker, Report report)
        {
            this.sesInfo = sesInfo ?? throw new ArgumentNullException(nameof(sesInfo));
            this.report = report ?? throw new ArgumentNullException(nameof(report));
        }

        public ReportBuilder(ISesInfo sesInfo, Renraro.Invoker invoker, Report report) : this(sesInfo, Renraro.Import.Invoker.ApplicationServer, report)
        {
        }

        public PdfOutputOptions OutputOptions { get; set; } = new PdfOutputOptions();

        /// <summary>Errors of the last WriteReportAsync; empty when it succeeded.</summary>
        public string ErrorInfo { get; private set; } = "";

        /// <summary>True when the written output is a zip.</summary>
        public bool ExportOutputContentIsZipped => outputFormat == ExportStreamingFormat.NATIVE_JSON_ZIP;

        public void QuerySetLanguages(string[] languages)
        {
            this.languages = languages;
        }

        public void SetStreamedOutputFormat(ExportStreamingFormat format)
        {
            outputFormat = format;
        }

        /// <summary>A parameter given again replaces the earlier one of the same id.</summary>
        public void ApplyParameters(List<PXmlOutputParameter> parameterList)
        {
            foreach (PXmlOutputParameter parameter in parameterList)
            {
                parameters.RemoveAll(p => string.Equals(p.Id, parameter.Id, StringComparison.OrdinalIgnoreCase));
                parameters.Add(parameter);
            }
        }

        public void ApplyParameters(PXmlOutputParameters outputParameters)
        {
            ApplyParameters(outputParameters.Parameters);
        }

        public async Task WriteReportAsync(Stream stream, List<int> contextItemIds, int? leftFeatureId, int? rightFeatureId,
            Renraro.API.ILongJobInformer longJobInformer = null, ExportReportDataOutputParams outputParams = null)
        {
            ErrorInfo = "";
            if (report.Definition?.Root == null)
            {
                ErrorInfo = $"Report '{report.Name}' has no definition.";
                return;
            }

            ReportDataOutputType? dataType = outputParams != null ? outputParams.OutputType : toDataType(outputFormat);
            if (dataType == null && outputFormat != ExportStreamingFormat.NATIVE_JSON_ZIP)
            {
                ErrorInfo = $"Output format {outputFormat} needs the report layout engine, which is not part of this build.";
                return;
            }

            IPTable table = sesInfo.DAL.Table.ExecuteQuery(new PXmlQuery(buildQuery(contextItemIds)), SecurityHandling.Secure);
            string language = getLanguages()?.FirstOrDefault();
            List<IFeature> columns = table.Columns.Cast<IFeature>().ToList();
            List<PRow> rows = table.Rows.Where(r => r.InFocus).ToList();

            byte[] content;
            if (outputFormat == ExportStreamingFormat.NATIVE_JSON_ZIP && outputParams == null)
            {
                using (var json = new MemoryStream(new UTF8Encoding(false).GetBytes(toJson(columns, rows, language))))
                using (var zip = (MemoryStream)StreamZipper.ZipStream(new Dictionary<string, Stream> { ["report.json"] = json }))
                    content = zip.ToArray();
            }
            else
            {
                bool header = outputParams?.IncludeHeader ?? true;
                string text = dataType switch
                {
                    ReportDataOutputType.Xml => PTableXml.ToXml(table, language).ToString(),
                    ReportDataOutputType.Json => toJson(columns, rows, language),
                    _ => toCsv(columns, rows, language, header)
                };
                content = new UTF8Encoding(false).GetBytes(text);
            }
            await stream.WriteAsync(content, 0, content.Length);
        }

        private static ReportDataOutputType? toDataType(ExportStreamingFormat format)
        {
            switch (format)
            {
                case ExportStreamingFormat.CSV: return ReportDataOutputType.Csv;
                case ExportStreamingFormat.XML: return ReportDataOutputType.Xml;
                case ExportStreamingFormat.JSON: return ReportDataOutputType.Json;
                default: return null;
            }
        }

        private string[] getLanguages()
        {
            PXmlOutputParameter languageParameter = parameters.FirstOrDefault(p => p.Input == PARAMETERINPUT.Languages || p.Id == "Languages");
            return languageParameter != null && languageParameter.Values.Count > 0 ? languageParameter.Values.ToArray() : languages;
        }

        /// <summary>The report's query, limited to the context items and set to the report's languages.</summary>
        private XDocument buildQuery(List<int> contextItemIds)
        {
            var query = new XDocument(report.Definition);
            XElement root = query.Root;
            string[] queryLanguages = getLanguages();
            XElement select = root.Element("Select");
            if (select != null && queryLanguages != null && queryLanguages.Length > 0)
                select.SetAttributeValue("languages", string.Join(",", queryLanguages));
            if (contextItemIds != null && contextItemIds.Count > 0)
            {
                XElement where = root.Element("Where");
                if (where == null)
                    root.Add(where = new XElement("Where"));
                where.Add(new XElement("Clause", new XAttribute("id", "id"), new XAttribute("operator", "IN"),
                    contextItemIds.Select(id => new XElement("Value", id))));
            }
            return query;
        }

        private static string toCsv(List<IFeature> columns, List<PRow> rows, string language, bool header)
        {
            var text = new StringBuilder();
            if (header)
                text.AppendLine(string.Join(";", new[] { "Id" }.Concat(columns.Select(c => csv(c.Name)))));
            foreach (PRow row in rows)
                text.AppendLine(string.Join(";", new[] { row.ItemID.ToString() }.Concat(columns.Select(c => csv(row.GetDisplayValue(c, language))))));
            return text.ToString();
        }

        private static string csv(string value)
        {
            value ??= "";
            return value.IndexOfAny(new[] { ';', '"', '\n', '\r' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        private static string toJson(List<IFeature> columns, List<PRow> rows, string language)
        {
            return JsonConvert.SerializeObject(rows.Select(row =>
            {
                var item = new Dictionary<string, object> { ["Id"] = row.ItemID };
                foreach (IFeature column in columns)
                    item[column.Name] = row.GetDisplayValue(column, language);
                return item;
            }), Formatting.Indented);
        }
    }
}
