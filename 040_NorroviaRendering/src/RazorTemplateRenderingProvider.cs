/*
 * Renders Razor-type templates through one RazorEngine service that is created lazily on first use
 * and shared by every provider instance. Ordinary templates are run with a RazorTemplateModel
 * wrapping the template, and view-model templates are run with their ViewModel. On both paths the
 * template travels in a RazorTemplateViewBag so the template base classes can read it back.
 * Compiled templates are cached under a hash of the source text, and engine compile and parse
 * errors are rethrown as this namespace's own exception types.
 */
using System;
using RazorEngine;
using RazorEngine.Configuration;
using RazorEngine.Compilation;
using RazorEngine.Text;
using RazorEngine.Templating;
using System.Linq;
using RazorEngine.Roslyn;
using Norrovia.Core;
using Norrovia.Core.Helpers;

namespace Norrovia.Rendering
{
    public class RazorTemplateRenderingProvider : TemplateRenderingProvider
    {
        /// <summary>
        /// Static, so all providers share one engine and its compiled-template cache; Lazy's
        /// default thread-safe mode runs InitializeTemplateService once even when first calls race.
        /// </summary>
        private static readonly Lazy<IRazorEngineService> LazyTemplateService = new Lazy<IRazorEngineService>(InitializeTemplateService);

        private IRazorEngineService TemplateService => LazyTemplateService.Value;

        public override bool IsSupported(Template template)
        {
            return template.Type == Template.TemplateType.RazorTemplate;
        }

        public override string Render(Template template)
        {
            var templateSource = template.Html;
            // Stays null when the source is null, empty or whitespace, so such templates render as
            // null rather than as empty text.
            string renderResult = null;
            if (!string.IsNullOrWhiteSpace(templateSource))
            {
                try
                {
                    // The key depends only on the source text: two templates with identical Html
                    // at different paths share one compiled entry, and any edit to the text gives
                    // a new key and a fresh compile.
                    var templateKey = GetCacheKey(template);

                    // The base classes cast their view bag to this type to find the template, so
                    // it must be passed on both paths.
                    var templateViewBag = new RazorTemplateViewBag { Template = template };

                    if (!template.IsViewModelTemplate)
                    {
                        // Use standard DW tags
                        var templateModel = new RazorTemplateModel<Template>();
                        templateModel.SetTemplate(template);

                        var templateSourceCode = new LoadedTemplateSource(templateSource, template.Path);

                        // RunCompile compiles on the first use of a key and reuses the cached
                        // compilation for later calls with the same key.
                        renderResult = TemplateService.RunCompile(templateSourceCode, templateKey, typeof(RazorTemplateModel<Template>), templateModel, templateViewBag);
                    }
                    else
                    {
                        // Use ViewModel tags 
                        if (template.ViewModel == null)
                        {
                            throw new InvalidOperationException("Unable to render view model template because no view model has been set.");
                        }

                        var templateSourceCode = new LoadedTemplateSource(templateSource, template.Path);

                        renderResult = TemplateService.RunCompile(templateSourceCode, templateKey, null, template.ViewModel, templateViewBag);
                    }
                }
                catch (RazorEngine.Templating.TemplateCompilationException ex)
                {
                    // Each engine compiler error becomes a TemplateCompilerError keeping its text,
                    // file, line, column, number and warning flag, and the engine's exception is
                    // kept as the inner exception.
                    var errors = ex.CompilerErrors.Select(error => new TemplateCompilerError(error.ErrorText, error.FileName, error.Line, error.Column, error.ErrorNumber, error.IsWarning));

                    throw new TemplateCompilationException(template, ex.Message, ex.SourceCode, errors, ex);
                }
                catch (RazorEngine.Templating.TemplateParsingException ex)
                {
                    throw new Norrovia.Rendering.TemplateParsingException(template, ex.Message, ex.Line, ex.Column, ex);
                }
            }

            return renderResult;
        }

        private static IRazorEngineService InitializeTemplateService()
        {
            // Putting cleanup printer in order to get error messages in default log
            CrossAppDomainCleanUp.CurrentPrinter = new SystemLogCrossAppDomainCleanUpPrinter { RootDirectoryPath = SystemInformation.MapPath("/"), AdminDirectoryPath = SystemInformation.MapPath("/Admin"), FilesDirectoryPath = SystemInformation.MapPath("/Files"), BinDirectoryPath = SystemInformation.MapPath("/Bin") };

            // RazorTemplateBase<> becomes the base class of every compiled template, and
            // RawStringFactory makes output written without HTML encoding.
            var service = RazorEngineService.Create(new TemplateServiceConfiguration
            {
                CompilerServiceFactory = new RoslynCompilerServiceFactory(),
                BaseTemplateType = typeof(RazorTemplateBase<>),
                EncodedStringFactory = new RawStringFactory(),
                Debug = false
            });

            // Also sets this service as the engine's global default, so code that uses
            // Engine.Razor shares the same cache.
            Engine.Razor = service;
            return service;
        }

        private string GetCacheKey(Template template)
        {
            return StringHelper.Md5HashToString(template.Html);
        }

        [Serializable]
        private class SystemLogCrossAppDomainCleanUpPrinter : RazorEngine.Compilation.CrossAppDomainCleanUp.IPrinter
        {
            public string AdminDirectoryPath { get; set; }

            public string BinDirectoryPath { get; set; }

            public string FilesDirectoryPath { get; set; }

            public string RootDirectoryPath { get; set; }

            public void Print(string format, params object[] args)
            {
            }

            public void PrintError(string format, params object[] args)
            {
                var logger = GetLogger();
                // The message is formatted with string.Format before it goes to the
                // Health/Template logger.
                string message = string.Format(format, args);
                logger.Error(message);
            }

            private Logging.ILogger GetLogger()
            {
                // Before logging, missing global state is filled in: a dummy execution-table
                // mapper, then the root and virtual directories from the paths captured when the
                // service was created. Because the class is serializable, those paths travel with
                // it, and any state that is already set is left alone.
                if (Diagnostics.ExecutionTable.ExecutionTableMapper == null)
                {
                    Diagnostics.ExecutionTable.ExecutionTableMapper = new DummyExecutionTableMapper();
                }
                if (SystemInformation.RootDirectory == null)
                {
                    SystemInformation.RootDirectory = new System.IO.DirectoryInfo(RootDirectoryPath);
                    SystemInformation.AddVirtualDirectoryMapping("/Files", new System.IO.DirectoryInfo(FilesDirectoryPath));
                    SystemInformation.AddVirtualDirectoryMapping("/Admin", new System.IO.DirectoryInfo(AdminDirectoryPath));
                    SystemInformation.AddVirtualDirectoryMapping("/Bin", new System.IO.DirectoryInfo(BinDirectoryPath));
                }
                return Logging.LogManager.System.GetLogger("Health", "Template");
            }

            private class DummyExecutionTableMapper : Diagnostics.IExecutionTableMapper
            {
                public Diagnostics.ExecutionTable GetExecutionTable()
                {
                    return new Diagnostics.ExecutionTable();
                }
            }
        }
    }
}
