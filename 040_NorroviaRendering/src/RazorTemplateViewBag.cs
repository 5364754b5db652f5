/*
 * Dynamic view bag that carries the Template being rendered to the template base classes.
 */
using RazorEngine.Templating;

namespace Norrovia.Rendering
{
    internal class RazorTemplateViewBag : DynamicViewBag
    {
        public RazorTemplateViewBag() : base()
        { }

        public Template Template { get; set; }
    }
}
