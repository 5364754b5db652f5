// Restored for the build: HandleOperator (and ContentStreamInterpreter's override) report an operator's warning as
// AddWarning(parser, message, token.Operator, token.OperatorText); ContentInterpreter has AddWarning(parser, text)
// and AddFormattedWarning(parser, format, argument) (one argument: the operator text). The four-argument form is the
// same with the operator and its text as the two format arguments; the same five-warning cap and position prefix.
abstract partial class ContentInterpreter
{
	protected void AddWarning(ContentStreamParserBase parser, string format, ContentOperator op, string operatorText) {
		if (warnings.Count >= 5) {
			return;
		}
		warnings.Add(string.Format(ManifestStrings.ResolveString(-42208886), parser.GetLength(), string.Format(format, op, operatorText)));
	}
}
