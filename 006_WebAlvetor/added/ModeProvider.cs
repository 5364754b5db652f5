internal abstract partial class ModeProvider
{
	public abstract Snapshot qgl();

	public abstract SubscriberList whj(DisplayMode previousMode, out DisplayMode newMode);
}
