// Stand-in for RazorEngine (not served): the Razor markup of a template could not be parsed.
using System;

namespace RazorEngine.Templating
{
    public class TemplateParsingException : Exception
    {
        public TemplateParsingException(string message, int line, int column)
            : base(message)
        {
            Line = line;
            Column = column;
        }

        public int Line { get; }

        public int Column { get; }
    }
}
