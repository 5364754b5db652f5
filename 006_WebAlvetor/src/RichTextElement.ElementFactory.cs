internal sealed partial class RichTextElement {
	private sealed partial class ElementFactory 
    {
		/// <summary>
		/// Stores the current text into the bound variable, picking markup or plain text by the
		/// html flag; null text becomes an empty string value.
		/// </summary>
		internal Expression2 CreateElement() 
        {
			string text = (this._element._options.GetHtml() ? this._element.GetMarkupText() : this._element.GetPlainText());
			return SetVariableAction.ResolveQualified(this._evaluator, this._element._variableName, (text == null) ? Expression2.StringValue.Empty : new Expression2.StringValue(text));
		}
	}
}
