// Stand-in for RazorEngine (not served): the text of a template and the file it came from.
namespace RazorEngine.Templating
{
    public interface ITemplateSource
    {
        string Template { get; }

        string TemplateFile { get; }
    }
}
