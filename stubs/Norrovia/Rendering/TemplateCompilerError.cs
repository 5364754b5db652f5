// Stand-in for the Norrovia host API: one compiler error of a template.

namespace Norrovia.Rendering
{
    public class TemplateCompilerError
    {
        public TemplateCompilerError(string errorText, string fileName, int line, int column, string errorNumber, bool isWarning)
        {
            ErrorText = errorText;
            FileName = fileName;
            Line = line;
            Column = column;
            ErrorNumber = errorNumber;
            IsWarning = isWarning;
        }

        public string ErrorText { get; }

        public string FileName { get; }

        public int Line { get; }

        public int Column { get; }

        public string ErrorNumber { get; }

        public bool IsWarning { get; }
    }
}
