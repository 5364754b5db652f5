// Stand-in for RazorEngine (not served): compiles a template once per key and runs it with a model and view bag.
using System;

namespace RazorEngine.Templating
{
    public interface IRazorEngineService
    {
        string RunCompile(ITemplateSource templateSource, string name, Type modelType = null, object model = null, DynamicViewBag viewBag = null);
    }
}
