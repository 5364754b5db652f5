internal abstract partial class ModeProvider
{
	public abstract Snapshot BuildSnapshot();

	public abstract SubscriberList GetModeSubscribers(DisplayMode previousMode, out DisplayMode newMode);
}
