/*
 * Supplies one string label from whatever implements it.
 */
#pragma warning disable 1591
#region Using directives


#endregion

internal interface ILabelProvider
{
#region Methods

	string GetLabel();
	#endregion
}
