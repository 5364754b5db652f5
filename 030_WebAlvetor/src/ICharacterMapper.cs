/*
 * Maps characters to codes of a caller-chosen type and back, and can test whether a code is
 * mapped.
 */
#pragma warning disable 1591
#region Using directives


#endregion

internal interface ICharacterMapper<TCode>
{
#region Methods

	TCode MapFromChar(char ch);

	bool IsMapped(TCode code);

	/// <summary>
	/// The bool result reports whether ch received a character for the code.
	/// </summary>
	bool TryMapToChar(TCode code, out char ch);
#endregion
}
