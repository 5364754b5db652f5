/*
 * Moves state between a target passed by reference and either a point or a StateInfo record, in
 * plain and bool-returning forms.
 */
#pragma warning disable 1591
#region Using directives


#endregion

internal interface IStateAccessor<TTarget>
{
#region Methods

	/// <summary>
	/// The target is passed by ref, so a value-type target is changed in place and not as a copy.
	/// </summary>
	void ReadState(ref TTarget target, Point point);

	void WriteState(ref TTarget target, Point point);

	bool TryReadState(ref TTarget target, Point point);

	bool TryWriteState(ref TTarget target, Point point);

	/// <summary>
	/// The info argument is also by ref, so the call can update it along with the target.
	/// </summary>
	bool TryReadStateWithInfo(ref TTarget target, ref StateInfo info);

	bool TryWriteStateWithInfo(ref TTarget target, ref StateInfo info);

	#endregion
}
