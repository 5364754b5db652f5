// Restored for the build: missing from every copy; its members follow from the callers (ActionResolver's
// annotation records): the resolved queue of a stream target and whether it is enabled. A struct: the code
// stores a changed copy back into its list. StateHolder is the list's match predicate, in the form of
// ResourceEntry.ItemMatcher: two records are the same target when their queues' source objects are the same
// (the records are later counted by that object's id).
internal partial struct TargetState
{
	public OperationQueue Target;
	public bool IsEnabled;

	public TargetState(OperationQueue target, bool isEnabled) {
		Target = target;
		IsEnabled = isEnabled;
	}

	internal sealed class StateHolder
	{
		private TargetState state;
		public StateHolder(ref TargetState state) {
			// The record is a struct copied in here.
			this.state = state;
		}
		public bool HasSameTarget(TargetState other) {
			return IndirectObject.AreSame(this.state.Target.Source, other.Target.Source);
		}
	}
}
