// Restored for the build: the cursor's rectangle as text, the getter beside SetTitle (the view's SetText): GetTitle()
// (TextLabelElement saves `rect.GetTitle()` and restores it with `rect.SetTitle(savedRect)`; ReadOptions copies one
// rectangle's GetTitle() into two others' SetTitle), GetText() (the cursor's ToString), Format() (FormPage writes the
// bounds' text into a new object) and wfq() (Document2 hands it to ImageGlueHelpers.RenderPage as its rectText): the
// one text reader of the view (NDRect_get_String).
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

	public string wfq() { return GetTitle(); }
}
