// Stand-in for RazorEngine (not served): the template service. Each template is compiled once per
// key by RazorLight (in memory, Roslyn) and then run with the model and the view bag. A template
// without its own @inherits line gets the configured base template type, closed over the model type.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.CodeAnalysis;
using RazorEngine.Configuration;
using RazorEngine.Text;
using RazorLight;
using RazorLight.Razor;

namespace RazorEngine.Templating
{
    public class RazorEngineService : IRazorEngineService
    {
        private static readonly Regex InheritsLine = new Regex(@"^\s*@inherits\s", RegexOptions.Multiline);

        private static readonly MethodInfo RenderMethod = typeof(RazorLightEngine).GetMethods()
            .Single(method => method.Name == "RenderTemplateAsync" && method.IsGenericMethodDefinition && method.GetParameters().Length == 3);

        private readonly TemplateServiceConfiguration configuration;

        private readonly SourceProject project = new SourceProject();

        private readonly Lazy<RazorLightEngine> engine;

        private RazorEngineService(TemplateServiceConfiguration configuration)
        {
            this.configuration = configuration;
            engine = new Lazy<RazorLightEngine>(BuildEngine);
        }

        public static IRazorEngineService Create(TemplateServiceConfiguration configuration)
        {
            return new RazorEngineService(configuration);
        }

        public string RunCompile(ITemplateSource templateSource, string name, Type modelType = null, object model = null, DynamicViewBag viewBag = null)
        {
            Type actualModelType = modelType ?? model?.GetType() ?? typeof(object);
            string source = templateSource.Template;
            if (configuration.BaseTemplateType != null && !InheritsLine.IsMatch(source))
            {
                Type baseType = configuration.BaseTemplateType.IsGenericTypeDefinition ? configuration.BaseTemplateType.MakeGenericType(actualModelType) : configuration.BaseTemplateType;
                source = "@inherits " + CSharpName(baseType) + Environment.NewLine + source;
            }

            project.Add(name, source);
            try
            {
                ITemplatePage page = Run(() => engine.Value.CompileTemplateAsync(name));
                if (page is ITemplateViewBag holder)
                {
                    holder.RazorEngineViewBag = viewBag;
                }

                var render = RenderMethod.MakeGenericMethod(actualModelType);
                return Run(() => (Task<string>)render.Invoke(engine.Value, new object[] { page, model, null }));
            }
            catch (RazorLight.Compilation.TemplateCompilationException ex)
            {
                var errors = ex.CompilationErrors.Select(error => new RazorEngineCompilerError(error, templateSource.TemplateFile, 0, 0, string.Empty, false)).ToList();
                throw new TemplateCompilationException(ex.Message, source, errors, ex);
            }
        }

        private RazorLightEngine BuildEngine()
        {
            var builder = new RazorLightEngineBuilder()
                .UseProject(project)
                .UseMemoryCachingProvider()
                .AddMetadataReferences(AppDomain.CurrentDomain.GetAssemblies()
                    .Where(assembly => !assembly.IsDynamic && !string.IsNullOrEmpty(assembly.Location) && File.Exists(assembly.Location))
                    .Select(assembly => (MetadataReference)MetadataReference.CreateFromFile(assembly.Location))
                    .ToArray());
            if (configuration.BaseTemplateType != null)
            {
                builder = builder.SetOperatingAssembly(configuration.BaseTemplateType.Assembly);
            }

            if (configuration.EncodedStringFactory is RawStringFactory)
            {
                builder = builder.DisableEncoding();
            }

            return builder.Build();
        }

        private static T Run<T>(Func<Task<T>> action)
        {
            return Task.Run(action).GetAwaiter().GetResult();
        }

        private static string CSharpName(Type type)
        {
            string name = (type.FullName ?? type.Name).Split('`')[0].Replace('+', '.');
            if (!type.IsGenericType)
            {
                return "global::" + name;
            }

            return "global::" + name + "<" + string.Join(", ", type.GetGenericArguments().Select(CSharpName)) + ">";
        }

        private class SourceProject : RazorLightProject
        {
            private readonly ConcurrentDictionary<string, string> sources = new ConcurrentDictionary<string, string>();

            public void Add(string key, string source)
            {
                sources[key] = source;
            }

            public override Task<RazorLightProjectItem> GetItemAsync(string templateKey)
            {
                sources.TryGetValue(templateKey, out var source);
                return Task.FromResult<RazorLightProjectItem>(new TextSourceRazorProjectItem(templateKey, source));
            }

            public override Task<IEnumerable<RazorLightProjectItem>> GetImportsAsync(string templateKey)
            {
                return Task.FromResult(Enumerable.Empty<RazorLightProjectItem>());
            }
        }
    }
}
