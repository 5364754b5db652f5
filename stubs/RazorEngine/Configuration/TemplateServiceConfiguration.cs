// Stand-in for RazorEngine (not served): settings of the template service.
using System;
using RazorEngine.Compilation;
using RazorEngine.Text;

namespace RazorEngine.Configuration
{
    public class TemplateServiceConfiguration
    {
        public ICompilerServiceFactory CompilerServiceFactory { get; set; }

        public Type BaseTemplateType { get; set; }

        public IEncodedStringFactory EncodedStringFactory { get; set; }

        public bool Debug { get; set; }
    }
}
