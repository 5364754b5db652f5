/// <summary>
/// Wraps an array of child nodes under one node: the base gets ActionGroup.None and the given id,
/// the array reference is kept as passed, and CreateNode reports ActionKind2.Group.
/// </summary>
internal sealed class ChildGroup : FlaggedBase {
	#region constructors

	public ChildGroup(int id, params FlaggedBase[] children)
		: base(ActionGroup.None, id) {
		this.Children = children;
	}
	#endregion
	#region public fields

	/// <summary>
	/// Child nodes.
	/// </summary>
	public readonly FlaggedBase[] Children;
	#endregion
	#region public properties

	[System.Runtime.CompilerServices.SpecialName]
	public override ActionKind2 CreateNode() {
		return ActionKind2.Group;
	}
	#endregion
}
