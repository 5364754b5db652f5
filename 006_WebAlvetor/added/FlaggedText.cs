// Restored for the build: missing from every copy; its members follow from the callers. A Word check box as
// WordFrameReader.ReadCheckBox reads it: its name and whether it was checked.
internal partial class FlaggedText
{
	public string Text;
	public bool IsFlagged;
}
