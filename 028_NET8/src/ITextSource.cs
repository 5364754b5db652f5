/*
 * A disposable name and value source with a check for whether a value is present.
 */
using System;

internal interface ITextSource : IDisposable
{
	string GetName();

	string GetValue();

	bool HasValue();
}
