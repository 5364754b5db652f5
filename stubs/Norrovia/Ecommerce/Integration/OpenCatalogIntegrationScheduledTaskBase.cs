// Norrovia host API, written here (the host is not available): base of the open-catalog (GDSN, IceCat) import tasks: Run selects the products, hands them to
// ProcessProducts in batches and writes the collected item XML to the output file, from which a
// data-integration job imports it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Norrovia.Core;
using Norrovia.Core.Hosting;
using Norrovia.Ecommerce.Products;
using Norrovia.Extensibility.AddIns;
using Norrovia.Extensibility.Editors;
using Norrovia.Indexing.Querying;
using Norrovia.Logging;
using Norrovia.Scheduling;

namespace Norrovia.Ecommerce.Integration
{
    public abstract class OpenCatalogIntegrationScheduledTaskBase : BaseScheduledTaskAddIn, IDropDownOptions
    {
        private ILogger logger;

        [AddInLabel("Content type"), AddInParameter("ContentType"), AddInParameterEditor(typeof(DropDownParameterEditor), ""), AddInParameterOrder(30000)]
        public string ContentType { get; set; } = "xml";

        [AddInLabel("Products (field=value, empty for all)"), AddInParameter("ProductsQuery"), AddInParameterEditor(typeof(TextParameterEditor), ""), AddInParameterOrder(30001)]
        public string ProductsQuery { get; set; } = string.Empty;

        [AddInLabel("Products per batch"), AddInParameter("BatchSize"), AddInParameterEditor(typeof(TextParameterEditor), "type=number"), AddInParameterOrder(30002)]
        public int BatchSize { get; set; } = 50;

        [AddInLabel("Include products without data"), AddInParameter("IncludeMissingProducts"), AddInParameterEditor(typeof(YesNoParameterEditor), ""), AddInParameterOrder(30003)]
        public bool IncludeMissingProducts { get; set; }

        [AddInLabel("Output file"), AddInParameter("OutputFile"), AddInParameterEditor(typeof(TextParameterEditor), ""), AddInParameterOrder(30004)]
        public string OutputFile { get; set; } = "/System/Integration/OpenCatalog/output.xml";

        protected abstract string ProcessProducts(List<Product> products);

        protected abstract string GetAuthHeader();

        public override bool Run()
        {
            try
            {
                List<Product> products = ProductQuery.Parse(ProductsQuery).Execute();
                Log("Processing " + products.Count + " products.");
                var xml = new StringBuilder("<products>");
                int batchSize = BatchSize > 0 ? BatchSize : 50;
                for (int start = 0; start < products.Count; start += batchSize)
                {
                    xml.Append(ProcessProducts(products.Skip(start).Take(batchSize).ToList()));
                }

                xml.Append("</products>");
                string path = SystemInformation.MapPath("/Files/" + OutputFile.TrimStart('/'));
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, xml.ToString(), Encoding.UTF8);
                Log("Wrote " + path + ".");
                return true;
            }
            catch (Exception ex)
            {
                Log("Task failed: " + ex);
                return false;
            }
        }

        public virtual Hashtable GetOptions(string dropdownName)
        {
            var options = new Hashtable();
            if (dropdownName == "ContentType")
            {
                options.Add("xml", "XML");
            }

            return options;
        }

        /// <summary>Sends the request with the task's authorization header and returns the answer; a failure status throws.</summary>
        protected string ExecuteRequest(string url, string method, string body)
        {
            using (var client = new HttpClient())
            using (var request = new HttpRequestMessage(new HttpMethod(method), HostSettings.MapUrl(url)))
            {
                string auth = GetAuthHeader();
                if (!string.IsNullOrEmpty(auth))
                {
                    request.Headers.TryAddWithoutValidation("Authorization", auth);
                }

                if (!string.IsNullOrEmpty(body))
                {
                    request.Content = new StringContent(body, Encoding.UTF8);
                }

                using (HttpResponseMessage response = client.SendAsync(request).Result)
                {
                    response.EnsureSuccessStatusCode();
                    return response.Content.ReadAsStringAsync().Result;
                }
            }
        }

        protected void Log(string message)
        {
            if (logger == null)
            {
                string name = string.IsNullOrEmpty(ScheduledTaskName) ? GetType().Name : Task.MakeSafeFileName(ScheduledTaskName);
                logger = LogManager.Current.GetLogger("ScheduledTasks", name + DateTime.Now.ToString("yyyyMMdd") + ".log");
            }

            logger.Log(message);
        }
    }
}
