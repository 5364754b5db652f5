using System;
using Norrovia.Frontend;
using Norrovia.Rendering;

namespace NorroviaProviders.Probe
{
    /// <summary>
    /// Does the host's part for one job and prints the result:
    /// render TEMPLATE [NAME=VALUE...]  renders a tag template (NAME=VALUE tags; Items=a,b fills loop Items);
    /// renderviewmodel TEMPLATE NAME    renders a view-model template with a GreetingViewModel;
    /// login ...                        an external login (see ExternalLogin);
    /// vertex ...                       a Vertex tax or address job (see VertexTax).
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
                if (args[0] == "renderviewmodel")
                {
                    template.SetViewModel(new GreetingViewModel { Name = args[2] });
                }
                else
                {
                    for (int index = 2; index < args.Length; index++)
                    {
                        string[] pair = args[index].Split(new[] { '=' }, 2);
                        if (pair[0] == "Items")
                        {
                            var loop = template.GetLoop("Items");
                            foreach (string title in pair[1].Split(','))
                            {
                                loop.SetTag("Title", title);
                                loop.CommitLoop();
                            }
                        }
                        else
                        {
                            template.SetTag(pair[0], pair[1]);
                        }
                    }
                }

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
