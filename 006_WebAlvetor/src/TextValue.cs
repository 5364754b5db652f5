/// <summary>
/// Resource that holds a string and returns it unchanged from ToString.
/// </summary>
internal sealed class TextValue : BaseResource {
	private string text;

	internal TextValue(string value) {
		text = value;
	}

	public override string ToString() {
		return text;
	}
}
