// Stand-in for RazorEngine (not served): the printer slot for messages about cleaning up temporary compile
// folders (RazorLight compiles in memory, so nothing is printed).
namespace RazorEngine.Compilation
{
    public static class CrossAppDomainCleanUp
    {
        public static IPrinter CurrentPrinter { get; set; }

        public interface IPrinter
        {
            void Print(string format, params object[] args);

            void PrintError(string format, params object[] args);
        }
    }
}
