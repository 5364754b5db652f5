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
