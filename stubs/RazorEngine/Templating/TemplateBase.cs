// Stand-in for RazorEngine (not served): base of compiled templates; here a RazorLight page whose ViewBag is the
// RazorEngine view bag handed to RunCompile.
using System.Threading.Tasks;
using RazorLight;

namespace RazorEngine.Templating
{
    public abstract class TemplateBase<T> : TemplatePage<T>, ITemplateViewBag
    {
        DynamicViewBag ITemplateViewBag.RazorEngineViewBag { get; set; }

        /// <summary>A compiled template overrides this with its body.</summary>
        public override Task ExecuteAsync()
        {
            return Task.CompletedTask;
        }

        public new dynamic ViewBag => (object)((ITemplateViewBag)this).RazorEngineViewBag ?? base.ViewBag;
    }
}
