/// <exclude/>
internal struct EndpointPair {

	/// <exclude/>
	public LineCap First;
	/// <exclude/>
	public LineCap Second;

	/// <summary>
	/// Stores the two caps in the order given, with no checks.
	/// </summary>
	public EndpointPair(LineCap first, LineCap second) {
		this.First = first;
		this.Second = second;
		return;
	}
}
