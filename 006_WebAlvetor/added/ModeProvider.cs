// Restored for the build: missing from every copy; made nowhere, so abstract, with the two members ChildBinding
// calls: the snapshot, and the mode that follows the previous one with that mode's subscribers (null = the
// change set's own).
internal abstract partial class ModeProvider
{
	public abstract Snapshot qgl();

	public abstract SubscriberList whj(DisplayMode previousMode, out DisplayMode newMode);
}
