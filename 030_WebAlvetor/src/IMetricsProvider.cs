/*
 * Gives vertical measurements as doubles, a glyph count as a 32-bit integer, and a check for
 * kerning.
 */
#pragma warning disable 1591
#region Using directives

using System;

#endregion

internal interface IMetricsProvider : IContentSource
{
#region Methods

	double GetAscent();

	double GetDescent();

	double GetLineGap();

	Int32 GetGlyphCount();

	bool HasKerning();

#endregion
}
