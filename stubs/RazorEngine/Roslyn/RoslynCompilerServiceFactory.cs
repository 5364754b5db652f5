// Stand-in for RazorEngine (not served): selects Roslyn compilation (what RazorLight does).
using RazorEngine.Compilation;

namespace RazorEngine.Roslyn
{
    public class RoslynCompilerServiceFactory : ICompilerServiceFactory
    {
    }
}
