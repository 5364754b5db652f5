// Restored for the build: TimedEntry.Register(styleWriter, sequence, owner), missing from every copy; written from its
// one caller. ImageMapWriter.GetEntry(duration) registers each new timed entry once, with the style sheet writer and
// the running entry number, and FindPrimaryElement later takes "the most-used entry with a label" and writes its
// GetLabel() as the page's class attribute; entries made by GetEntry() without a duration are never registered and
// keep no label. So Register names the entry by its number and writes its rule to the style sheet (the style sheet may
// be closed: ImageMapWriter opens it only when an output directory exists). The class-name pattern and the rule's text
// are not shown in this copy (its style sheet lines are hidden strings), so each answers a placeholder naming itself,
// with the entry's number and its own text form (ToString: font, frame, duration).
partial class TimedEntry<T, M>
{
	public void Register(System.IO.TextWriter writer, uint sequence, ImageMapWriter<T, M> owner)
	{
		label = "[string TimedEntry.Register label " + sequence.ToString(System.Globalization.CultureInfo.InvariantCulture) + "]";
		if (writer != null)
		{
			writer.WriteLine("[string TimedEntry.Register rule " + label + " " + ToString() + "]");
		}
	}
}
