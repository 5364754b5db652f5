// Restored for the build: missing from every copy; its members follow from the callers. A Word text-input field as
// WordFrameReader.ReadTextInput reads it: its name, its font size and its value (kept empty); the report row
// takes the font size as its number (WriteRangeRow's double) and the value as its text.
internal partial class EntryInfo2
{
	public string Name;
	public float FontSize;
	public string Value;
}
