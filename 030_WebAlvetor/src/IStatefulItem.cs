/*
 * An item that reports whether it is ready, exposes its state as an object, and can be reset.
 */
#region Using directives


#endregion

internal interface IStatefulItem
{
#region Methods

	bool IsReady();

	object GetState();

	void Reset();
#endregion
}
