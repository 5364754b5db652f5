internal partial class FlaggedText
{
	public string Text;
	public bool IsFlagged;
}
