using System;
using Norrovia.Frontend;
using Norrovia.Rendering;

namespace NorroviaProviders.Probe
{
    /// <summary>
    /// Does the host's part for one job and prints the result (the one-call jobs of these providers run through
    /// examples/NorroviaRunner):
    /// renderviewmodel TEMPLATE NAME    renders a view-model template with a GreetingViewModel;
    /// login ...                        an external login (see ExternalLogin);
    /// vertex ...                       a Vertex address validation (see VertexTax).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            try
            {
                if (args[0] == "login")
                {
                    return ExternalLogin.Run(args);
                }

                if (args[0] == "vertex")
                {
                    return VertexTax.Run(args);
                }

                if (args[0] == "vertexjob")
                {
                    return VertexTax.Job(args);
                }

                var template = new Template(args[1]);
                template.SetViewModel(new GreetingViewModel { Name = args[2] });

                var provider = new RazorTemplateRenderingProvider();
                Console.WriteLine("SUPPORTED " + provider.IsSupported(template));
                Console.WriteLine(provider.Render(template));
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR " + ex.GetType().FullName + ": " + ex.Message);
                Console.WriteLine(ex);
                return 1;
            }
        }
    }

    public class GreetingViewModel : ViewModelBase
    {
        public string Name { get; set; }
    }
}
