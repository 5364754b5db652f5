// The cursor's rectangle as text, the getter beside SetTitle.
internal partial struct PathCursor
{
	public string GetTitle()
	{
		string text = this.view.GetText();
		System.GC.KeepAlive(this.owner);
		return text;
	}

	public string GetText() { return GetTitle(); }

	public string Format() { return GetTitle(); }
}
