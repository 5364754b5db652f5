// Stand-in for RazorEngine (not served): chooses the compiler (RazorLight always compiles with Roslyn here).
namespace RazorEngine.Compilation
{
    public interface ICompilerServiceFactory
    {
    }
}
