/*
 * A disposable document writer that also exposes an underlying handle object and checks whether a
 * 32-bit id is valid.
 */
#region Using directives

using System;

#endregion

#pragma warning disable 1591

internal interface ISessionHandle : IDocumentWriter, System.IDisposable
{
#region Methods

	object GetHandleValue();

	bool IsHandleValid(UInt32 id);

#endregion
}
