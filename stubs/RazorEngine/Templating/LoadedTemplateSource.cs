// Stand-in for RazorEngine (not served): a template source already loaded into memory.
namespace RazorEngine.Templating
{
    public class LoadedTemplateSource : ITemplateSource
    {
        public LoadedTemplateSource(string template, string templateFile = null)
        {
            Template = template;
            TemplateFile = templateFile;
        }

        public string Template { get; }

        public string TemplateFile { get; }
    }
}
