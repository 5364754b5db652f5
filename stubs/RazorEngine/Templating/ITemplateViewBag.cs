// Stand-in for RazorEngine (not served): how the service hands the view bag to a compiled template.
namespace RazorEngine.Templating
{
    internal interface ITemplateViewBag
    {
        DynamicViewBag RazorEngineViewBag { get; set; }
    }
}
