/*
 * Declares an entry point whose Main is empty and ignores its arguments.
 */
namespace Renraro.ActionsQueue
{
    class Program
    {
        static void Main(string[] args)
        {
        }
    }
}
