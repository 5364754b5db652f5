// Stand-in for RazorEngine (not served): a template did not compile.
using System;
using System.Collections.Generic;

namespace RazorEngine.Templating
{
    public class TemplateCompilationException : Exception
    {
        public TemplateCompilationException(string message, string sourceCode, IReadOnlyList<RazorEngineCompilerError> compilerErrors, Exception innerException)
            : base(message, innerException)
        {
            SourceCode = sourceCode;
            CompilerErrors = compilerErrors;
        }

        public string SourceCode { get; }

        public IReadOnlyList<RazorEngineCompilerError> CompilerErrors { get; }
    }
}
