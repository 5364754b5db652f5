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
