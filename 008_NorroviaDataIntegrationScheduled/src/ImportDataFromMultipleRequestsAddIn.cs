/*
 * Sends up to six configured request strings to a remote service and writes each non-empty XML
 * response as a file into the source folder of a data integration job. Each file can be reshaped
 * by its paired XSLT, and then the job is run. Run picks the job from ImportActivity, builds a
 * timestamped log path and calls ImportData. Its finally block then mails one of three things: the
 * job log, the caught exception message or a success note. ImportData prepares the job's
 * providers, calls SaveXml for slots 1 to 6 in order, runs the job and raises a job-finished
 * notification. SaveXml relies on GetXml for the service call and on DoXslTransformation to
 * rewrite the saved file in place.
 */
using Norrovia.DataIntegration.Integration;
using Norrovia.DataIntegration.Integration.ERPIntegration;
using Norrovia.DataIntegration.Integration.Notifications.Integration;
using Norrovia.DataIntegration.Providers.XmlProvider;
using Norrovia.DataIntegration.ScheduledTaskAddIns.BatchIntegration;
using Norrovia.Extensibility.AddIns;
using Norrovia.Extensibility.Editors;
using Norrovia.Extensibility.Notifications;
using Norrovia.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Norrovia.Content.Files;
using Norrovia.Core;
using Norrovia.Core.Helpers;

namespace Norrovia.DataIntegration.ScheduledTaskAddIns.ImportDataFromMultipleRequests
{
    /// <summary>
    /// Request n is paired with XsltFile n by its number; implementing IDropDownOptions lets
    /// GetOptions fill the Import activity drop-down.
    /// </summary>
    [AddInName("Import Data From Multiple Requests Add-in"), AddInLabel("Import Data From Multiple Requests Add-in"), AddInDescription("Import Data From Multiple Requests Add-in"),AddInIgnore(false)]
    public class ImportDataFromMultipleRequestsAddIn : BatchIntegrationScheduledTaskAddin, IDropDownOptions
    {
        /// <summary>
        /// Gets or sets the webservice URL.
        /// </summary>
        /// <value>The webservice URL.</value>
        [AddInParameter("Web service URL"), AddInParameterEditor(typeof(TextParameterEditor), "inputClass=NewUIinput;"), AddInDescription("Norrovia service URL")]
        public string WebServiceURI { get; set; }

        /// <summary>
        /// Gets or sets the security key.
        /// </summary>
        /// <value>The security key.</value>
        [AddInParameter("Security key"), AddInParameterEditor(typeof(TextParameterEditor), "inputClass=NewUIinput;")]
        public string SecurityKey { get; set; }

        /// <summary>
        /// Gets or sets the import activity.
        /// </summary>
        /// <value>The import activity.</value>
        [AddInParameter("Import activity"), AddInParameterEditor(typeof(DropDownParameterEditor), "NewGUI=true;")]
        public string ImportActivity { get; set; }

        /// <summary>
        /// Gets or sets the prefix of xml file name
        /// </summary>
        /// <value>The prefix of file name.</value>
        [AddInParameter("Xml file names prefix"), AddInParameterEditor(typeof(TextParameterEditor), "inputClass=NewUIinput;")]        
        public string XmlFileNamePrefix { get; set; }

        /// <summary>
        /// Gets or sets the request1 XML.
        /// </summary>
        /// <value>The request1 XML.</value>
        [AddInParameter("Request XML(1)"), AddInParameterEditor(typeof(TextParameterEditor), "inputClass=NewUIinput;")]
        public string Request1 { get; set; }

        /// <summary>
        /// Gets or sets the XSLT file1.
        /// </summary>
        /// <value>The XSLT file1.</value>
        [AddInParameter("XSLT file(1)"), AddInParameterEditor(typeof(FileManagerEditor), "extensions=xsl,xslt;allowBrowse=true")]
        public string XsltFile1 { get; set; }

        /// <summary>
        /// Gets or sets the request2 XML.
        /// </summary>
        /// <value>The request2 XML.</value>
        [AddInParameter("Request XML(2)"), AddInParameterEditor(typeof(TextParameterEditor), "inputClass=NewUIinput;")]
        public string Request2 { get; set; }

        /// <summary>
        /// Gets or sets the XSLT file2.
        /// </summary>
        /// <value>The XSLT file2.</value>
        [AddInParameter("XSLT file(2)"), AddInParameterEditor(typeof(FileManagerEditor), "extensions=xsl,xslt;allowBrowse=true")]
        public string XsltFile2 { get; set; }

        /// <summary>
        /// Gets or sets the request3 XML.
        /// </summary>
        /// <value>The request3 XML.</value>
        [AddInParameter("Request XML(3)"), AddInParameterEditor(typeof(TextParameterEditor), "inputClass=NewUIinput;")]
        public string Request3 { get; set; }

        /// <summary>
        /// Gets or sets the XSLT file3.
        /// </summary>
        /// <value>The XSLT file3.</value>
        [AddInParameter("XSLT file(3)"), AddInParameterEditor(typeof(FileManagerEditor), "extensions=xsl,xslt;allowBrowse=true")]
        public string XsltFile3 { get; set; }

        /// <summary>
        /// Gets or sets the request4 XML.
        /// </summary>
        /// <value>The request4 XML.</value>
        [AddInParameter("Request XML(4)"), AddInParameterEditor(typeof(TextParameterEditor), "inputClass=NewUIinput;")]
        public string Request4 { get; set; }

        /// <summary>
        /// Gets or sets the XSLT file4.
        /// </summary>
        /// <value>The XSLT file4.</value>
        [AddInParameter("XSLT file(4)"), AddInParameterEditor(typeof(FileManagerEditor), "extensions=xsl,xslt;allowBrowse=true")]
        public string XsltFile4 { get; set; }

        /// <summary>
        /// Gets or sets the request5 XML.
        /// </summary>
        /// <value>The request5 XML.</value>
        [AddInParameter("Request XML(5)"), AddInParameterEditor(typeof(TextParameterEditor), "inputClass=NewUIinput;")]
        public string Request5 { get; set; }

        /// <summary>
        /// Gets or sets the XSLT file5.
        /// </summary>
        /// <value>The XSLT file5.</value>
        [AddInParameter("XSLT file(5)"), AddInParameterEditor(typeof(FileManagerEditor), "extensions=xsl,xslt;allowBrowse=true")]
        public string XsltFile5 { get; set; }

        /// <summary>
        /// Gets or sets the request6 XML.
        /// </summary>
        /// <value>The request6 XML.</value>
        [AddInParameter("Request XML(6)"), AddInParameterEditor(typeof(TextParameterEditor), "inputClass=NewUIinput;")]
        public string Request6 { get; set; }

        /// <summary>
        /// Gets or sets the XSLT file6.
        /// </summary>
        /// <value>The XSLT file6.</value>
        [AddInParameter("XSLT file(6)"), AddInParameterEditor(typeof(FileManagerEditor), "extensions=xsl,xslt;allowBrowse=true")]
        public string XsltFile6 { get; set; }

        /// <summary>
        /// Runs this instance.
        /// </summary>
        /// <returns></returns>
        public override bool Run()
        {
            // Logging is set up before the module access check, so a failure there still reaches
            // the logger in the finally block.
            SetupLogging();

            // Starts true, and ImportData's own result = false before a throw never reaches this
            // variable, so thrown errors are reported through finalMessage instead.
            bool result = true;
            // Stays empty when no activity is chosen; File.Exists returns false for an empty path,
            // so no log file is read or appended.
            string logFileFullPath = string.Empty;
            string finalMessage = string.Empty;

            try
            {
                CheckAccessToDataIntegrationModule();

                if (!string.IsNullOrEmpty(ImportActivity))
                {
                    // For activity "Orders;Items" the name starts "Orders--Items" followed by the
                    // timestamp; FFFFFFF adds up to seven fraction digits and drops trailing
                    // zeros.
                    string logFileName = string.Format("{0}{1}.log", ImportActivity.Replace(";", "--"), DateTime.Now.ToString("yyyyMMdd-HHmmssFFFFFFF"));
                    logFileFullPath = Core.SystemInformation.MapPath("/Files/System/Log/DataIntegration/" + logFileName);
                    // Returns the job's own outcome; thrown errors skip this assignment and land
                    // in the catch below.
                    result = ImportData(ImportActivity, logFileFullPath);
                }
                else
                {
                    // result stays true here, so the finally block still sends the success mail.
                    Logger.Log("no Data Import activity found, no data imported");
                }
            }
            catch (Exception exc)
            {
                // Only the message is kept; a non-empty value selects the second branch of the
                // finally block.
                finalMessage = exc.Message;
            }
            finally
            {
                if (result == false)
                {
                    // If the job wrote a log file, its full contents replace the exception message
                    // as the mail body.
                    string response = finalMessage;
                    if (File.Exists(logFileFullPath))
                    {
                        response = File.ReadAllText(logFileFullPath, Encoding.UTF8);
                    }

                    SendMail(response, Norrovia.Content.Files.Information.MessageType.Error);
                }
                else if (finalMessage != "")
                {
                    // An exception while result was still true becomes a failure here, so both the
                    // return value and WriteTaskResultToLog report it.
                    result = false;
                    SendMail(finalMessage, Norrovia.Content.Files.Information.MessageType.Error);
                }
                else
                {
                    SendMail("Scheduled task completed successfully");
                }
                // The job log is copied into the task log in every branch, after the mail has been
                // sent.
                if (File.Exists(logFileFullPath))
                    AddFileContentToLog(new List<string> { logFileFullPath });
                if (!string.IsNullOrEmpty(finalMessage))
                {
                    Logger.Log(finalMessage);
                }

                WriteTaskResultToLog(result);
            }

            return result;
        }

        /// <summary>
        /// Gets the drop down options.
        /// </summary>
        /// <param name="name">The name drop down.</param>
        /// <returns></returns>
        public Hashtable GetOptions(string name)
        {
            // Any drop-down name other than "Import activity" gets an empty table.
            Hashtable result = new Hashtable();

            if (name == "Import activity")
            {
                foreach (string activity in GetActivitiesList())
                {
                    // Each activity name is both key and value; Hashtable.Add throws
                    // ArgumentException if the list holds the same name twice.
                    result.Add(activity, activity);
                }
            }

            return result;
        }

        /// <summary>
        /// Imports the data.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="logFileFullPath">The log file full path.</param>
        private bool ImportData(string job, string logFileFullPath)
        {
            bool result = true;

            // For job "Orders" the definition is read from /Files/<files
            // folder>/Integration/jobs/Orders.xml; only the log file's name, not its path, is
            // handed to the job.
            Integration.Job dataIntegrationJob = new Integration.Job(Core.SystemInformation.MapPath("/Files/" + FilesAndFolders.GetFilesFolderName() + "/Integration/jobs/") + job + ".xml", Path.GetFileName(logFileFullPath));

            if (dataIntegrationJob != null && dataIntegrationJob.Source != null && dataIntegrationJob.Destination != null)
            {
                // SaveXml casts Source to XmlProvider and writes through it, so any other source
                // type is rejected before a request is sent.
                if (!(dataIntegrationJob.Source is XmlProvider))
                {
                    result = false;
                    throw new Exception(string.Format("Source Provider in the '{0}' activity is not XmlProvider", job));
                }

                // Both providers resolve their folders against the mapped /Files/ directory, with
                // the files folder name given a trailing slash.
                dataIntegrationJob.Destination.WorkingDirectory = Core.SystemInformation.MapPath("/Files/");
                dataIntegrationJob.Destination.FilesFolderName = FilesAndFolders.GetFilesFolderName() + "/";
                dataIntegrationJob.Source.WorkingDirectory = Core.SystemInformation.MapPath("/Files/");
                dataIntegrationJob.Source.FilesFolderName = FilesAndFolders.GetFilesFolderName() + "/";             

                // Slots run in order 1 to 6 before the job runs; empty slots are skipped, and an
                // exception in any slot stops the later ones, skips the job run and propagates to
                // Run.
                SaveXml(1, Request1, XsltFile1, dataIntegrationJob);
                SaveXml(2, Request2, XsltFile2, dataIntegrationJob);
                SaveXml(3, Request3, XsltFile3, dataIntegrationJob);
                SaveXml(4, Request4, XsltFile4, dataIntegrationJob);
                SaveXml(5, Request5, XsltFile5, dataIntegrationJob);
                SaveXml(6, Request6, XsltFile6, dataIntegrationJob);

                try
                {
                    // Errors from the run are appended to the job log file rather than rethrown,
                    // so Run sees false and mails that log.
                    result = dataIntegrationJob.Run();
                }
                catch (Exception e)
                {
                    result = false;
                    TextFileHelper.WriteTextFile(string.Format("{0}: Error occured: {1}{2}", DateTime.Now.ToString(), e.Message, System.Environment.NewLine), logFileFullPath, true);
                }

                // The arguments receive !result, so this flag is true when the job failed.
                var notArg = new JobFinishedIntegrationArgs(!result, logFileFullPath, dataIntegrationJob);
                NotificationManager.Notify("DWN_INTEGRATION_JOBFINISHED", notArg);
            }
            else
            {
                result = false;
                // Reached when the job has no source or no destination provider.
                throw new Exception("Data job creation failed.");
            }

            return result;
        }

        /// <summary>
        /// Saves the XML.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <param name="request">The request.</param>
        /// <param name="xsltFile">The XSLT file.</param>
        /// <param name="job">The job.</param>
        /// <exception cref="System.Exception">Source folder \"" + xmlProvider.SourceFolder + "\" does not exist</exception>
        private void SaveXml(int number, string request, string xsltFile, Integration.Job job)
        {
            // Nothing is written for an empty request or an empty response.
            string xml = GetXml(request);
            if (!string.IsNullOrEmpty(xml))
            {
                // The response XML is passed to ValidateLicense before any file is written.
                ValidateLicense(xml);
                Providers.XmlProvider.XmlProvider xmlProvider = (Providers.XmlProvider.XmlProvider)job.Source;
                if (xmlProvider != null && !string.IsNullOrEmpty(xmlProvider.SourceFolder))
                {
                    // The working directory and source folder are joined and backslashes turned
                    // into slashes before the folder is checked to exist.
                    if (!Directory.Exists((xmlProvider.WorkingDirectory + xmlProvider.SourceFolder).Replace("\\", "/")))
                        throw new Exception("Source folder \"" + xmlProvider.SourceFolder + "\" does not exist");
                    string folder = xmlProvider.SourceFolder;
                    string filesFolder = FilesAndFolders.GetFilesFolderName();
                    // The prefix test ignores case and leading slashes; with files folder "Files"
                    // and SourceFolder "/Files/Import" it matches, and Substring(5) leaves
                    // "/Import".
                    if (!string.IsNullOrEmpty(filesFolder) && xmlProvider.SourceFolder.ToLower().TrimStart(new[] { '/', '\\' }).StartsWith(filesFolder.ToLower()))
                    {
                        folder = xmlProvider.SourceFolder.TrimStart(new[] { '/', '\\' }).Substring(filesFolder.Length);
                    }
                    // Continuing the example, prefix "order" and slot 2 give "/Import/order2.xml",
                    // a path relative to the files folder.
                    string sourceFileName = string.Format("{0}/{1}{2}.xml", folder.Replace("\\", "/").TrimEnd('\\'), XmlFileNamePrefix, number);
                    xmlProvider.SourceFile = sourceFileName;

                    // SourceFile is set only for this write and cleared afterwards, so no single
                    // source file is left set on the provider for the next slot or the job run.
                    xmlProvider.WriteToSourceFile(xml);
                    xmlProvider.SourceFile = null;
                   
                    if (!string.IsNullOrEmpty(xsltFile))
                    {
                        // The full path is the mapped /Files/ folder plus the files folder name
                        // plus the relative name, e.g. ".../Files/" + "Files" +
                        // "/Import/order2.xml"; the transformation overwrites that file.
                        DoXslTransformation(Core.SystemInformation.MapPath("/Files/") + filesFolder + sourceFileName, xsltFile);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the XML.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        private string GetXml(string request)
        {
            // Stays empty when request is empty, which tells SaveXml to skip the slot.
            string xmlResult = string.Empty;

            if (!string.IsNullOrEmpty(request))
            {
                if (LogRequestAndResponse)
                {
                    Logger.Log(string.Format("Request: {0}.", request));
                }
                try
                {
                    // The request goes out as given, together with the configured URL and security
                    // key.
                    xmlResult = ErpServiceCaller.GetDataFromRequestString(WebServiceURI, SecurityKey, request, Logger);
                }
                catch (Exception exc)
                {
                    // Errors are rethrown with only the inner message kept, and they propagate
                    // through SaveXml and ImportData to Run's catch.
                    throw new Exception(string.Format("Error occured when sending request to remote system: {0}", exc.Message));
                }
                finally
                {
                    // Runs even when the call failed, in which case the logged response is still
                    // empty.
                    if (LogRequestAndResponse)
                    {
                        Logger.Log(string.Format("Response: {0}.", xmlResult));
                    }
                }
            }

            return xmlResult;
        }  
        
        /// <summary>
        /// Does the XSL transformation.
        /// </summary>
        /// <param name="xmlFile">The XML file.</param>
        /// <param name="xslFile">The XSL file.</param>
        /// <exception cref="System.Exception">Xsl file does not exist</exception>
        private void DoXslTransformation(string xmlFile, string xslFile)
        {
            // The XSLT path is taken as relative to /Files/ after its leading slashes are removed,
            // e.g. "/Files/xslt/map.xsl" becomes the mapped /Files/ folder plus
            // "Files/xslt/map.xsl".
            xslFile = Core.SystemInformation.MapPath("/Files/") + xslFile.TrimStart(new[] { '/', '\\' });
            if (!File.Exists(xslFile)) throw new Exception("Xsl file: '" + xslFile + "' does not exist");

            // Output is buffered in memory because the reader keeps the source file open; the file
            // is overwritten only after the reader is disposed.
            using (StringWriter writer = new StringWriter())
            {
                using (XmlReader reader = XmlReader.Create(xmlFile))
                {
                    XmlWriterSettings settings = new XmlWriterSettings();
                    using (XmlWriter xmlWriter = XmlWriter.Create(writer, settings))
                    {
                        // The stylesheet is compiled again on every call, once per slot that has
                        // an XSLT.
                        var compiledTransform = new System.Xml.Xsl.XslCompiledTransform();
                        compiledTransform.Load(xslFile);
                        compiledTransform.Transform(reader, xmlWriter);
                    }
                }

                // Parsing requires the transform to produce a well-formed XML document; text-only
                // or multi-root output throws here and leaves the untransformed file in place.
                var xmlDocument = System.Xml.Linq.XDocument.Parse(writer.ToString());
                xmlDocument.Save(xmlFile);
            }
        }
    }
}
