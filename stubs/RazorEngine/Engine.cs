// Stand-in for RazorEngine (not served): the static engine slot hosts fill with their service.
using RazorEngine.Templating;

namespace RazorEngine
{
    public static class Engine
    {
        public static IRazorEngineService Razor { get; set; }
    }
}
