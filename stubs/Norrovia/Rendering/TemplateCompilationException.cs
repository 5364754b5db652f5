// Stand-in for the Norrovia host API: a template did not compile.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norrovia.Rendering
{
    public class TemplateCompilationException : Exception
    {
        public TemplateCompilationException(Template template, string message, string sourceCode, IEnumerable<TemplateCompilerError> errors, Exception innerException)
            : base(message, innerException)
        {
            Template = template;
            SourceCode = sourceCode;
            Errors = errors.ToList();
        }

        public Template Template { get; }

        public string SourceCode { get; }

        public IReadOnlyList<TemplateCompilerError> Errors { get; }
    }
}
