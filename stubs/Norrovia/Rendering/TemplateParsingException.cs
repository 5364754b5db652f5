// Stand-in for the Norrovia host API: the markup of a template could not be parsed.
using System;

namespace Norrovia.Rendering
{
    public class TemplateParsingException : Exception
    {
        public TemplateParsingException(Template template, string message, int line, int column, Exception innerException)
            : base(message, innerException)
        {
            Template = template;
            Line = line;
            Column = column;
        }

        public Template Template { get; }

        public int Line { get; }

        public int Column { get; }
    }
}
