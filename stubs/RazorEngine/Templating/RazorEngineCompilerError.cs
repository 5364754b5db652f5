// Stand-in for RazorEngine (not served): one compiler error of a template.
namespace RazorEngine.Templating
{
    public class RazorEngineCompilerError
    {
        public RazorEngineCompilerError(string errorText, string fileName, int line, int column, string errorNumber, bool isWarning)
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
