internal sealed partial class RichTextElement {
	private sealed partial class LinkResolver 
    {
		internal Expression2 ResolveLink() {
			Expression2 value;
			// A non-null evaluation result is returned unchanged, and an undefined value returns
			// null, leaving empty the text fields that BuildElement cleared.
			Expression2 result = VariableFunction.Evaluate(this._evaluator, this._element._variableName, out value);
			if (result != null) {
				return result;
			}
			if (ReferenceEquals(value, Expression2.Undefined.Instance)) {
				return null;
			}
			// The html flag picks the field that receives the converted text.
			if (this._element._options.GetHtml()) {
				return value.ToText(this._evaluator, out this._element._markupText);
			}
			return value.ToText(this._evaluator, out this._element._plainText);
		}
	}
}
