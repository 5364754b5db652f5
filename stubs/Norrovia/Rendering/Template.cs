// Stand-in for the Norrovia host API: a design template: its file under /Files/Templates, its tags, loops, view model
// and view parameters. Output() renders it with the first rendering provider (found among the
// loaded assemblies) that supports it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norrovia.Frontend;

namespace Norrovia.Rendering
{
    public class Template
    {
        public enum TemplateType
        {
            HtmlTemplate,
            RazorTemplate
        }

        private readonly Dictionary<string, object> tags = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        private string html;

        public Template()
        {
            Loops = new LoopCollection();
        }

        public Template(string path)
            : this()
        {
            Path = path;
        }

        public string Path { get; set; }

        public string Html
        {
            get
            {
                if (html == null && !string.IsNullOrEmpty(Path))
                {
                    string file = Norrovia.Core.SystemInformation.MapPath("/Files/Templates/" + Path.TrimStart('/'));
                    html = File.Exists(file) ? File.ReadAllText(file) : string.Empty;
                }

                return html;
            }
            set
            {
                html = value;
            }
        }

        public TemplateType Type => (Path ?? string.Empty).EndsWith(".cshtml", StringComparison.OrdinalIgnoreCase) || (Path ?? string.Empty).EndsWith(".vbhtml", StringComparison.OrdinalIgnoreCase) ? TemplateType.RazorTemplate : TemplateType.HtmlTemplate;

        public bool IsViewModelTemplate => (Html ?? string.Empty).Contains("ViewModelTemplate<");

        public ViewModelBase ViewModel { get; private set; }

        public IDictionary<string, object> ViewParameters { get; private set; }

        public LoopCollection Loops { get; }

        public void SetViewModel(ViewModelBase viewModel)
        {
            ViewModel = viewModel;
        }

        public void SetViewParameters(IDictionary<string, object> viewParameters)
        {
            ViewParameters = new Dictionary<string, object>(viewParameters, StringComparer.OrdinalIgnoreCase);
        }

        public void SetTag(string name, object value)
        {
            tags[name] = value;
        }

        public IDictionary<string, object> GetRawTags()
        {
            return new Dictionary<string, object>(tags, StringComparer.OrdinalIgnoreCase);
        }

        public object GetRawValue(string name)
        {
            return tags.TryGetValue(name, out var value) ? value : null;
        }

        public Loop GetLoop(string name)
        {
            if (!Loops.Contains(name))
            {
                Loops.Add(new Loop(name, this));
            }

            return Loops[name];
        }

        public string TranslateText(string text, string defaultValue)
        {
            return TranslateText(text, defaultValue, null);
        }

        public string TranslateText(string text, string defaultValue, string cultureName)
        {
            return string.IsNullOrEmpty(defaultValue) ? text : defaultValue;
        }

        public string Output()
        {
            var provider = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly =>
                {
                    try
                    {
                        return assembly.GetTypes();
                    }
                    catch (System.Reflection.ReflectionTypeLoadException ex)
                    {
                        return ex.Types.Where(type => type != null).ToArray();
                    }
                })
                .Where(type => typeof(TemplateRenderingProvider).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(System.Type.EmptyTypes) != null)
                .Select(type => (TemplateRenderingProvider)Activator.CreateInstance(type))
                .FirstOrDefault(candidate => candidate.IsSupported(this));
            return provider != null ? provider.Render(this) : Html;
        }
    }
}
