// An operator's warning: the format with the operator and its text, under the same five-warning cap.
abstract partial class ContentInterpreter
{
	protected void AddWarning(ContentStreamParserBase parser, string format, ContentOperator op, string operatorText) {
		if (warnings.Count >= 5) {
			return;
		}
		warnings.Add(string.Format(ManifestStrings.ResolveString(-42208886), parser.GetLength(), string.Format(format, op, operatorText)));
	}
}
