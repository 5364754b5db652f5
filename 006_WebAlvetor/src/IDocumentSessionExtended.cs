/*
 * Extends ChangeInfo with an object state getter and a uint flag test.
 */
using System;

internal interface IDocumentSessionExtended : ChangeInfo, IDisposable
{
	object GetState();
	bool IsFlagSet(uint flag);
}
