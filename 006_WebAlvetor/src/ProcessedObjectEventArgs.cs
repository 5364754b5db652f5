/*
 * Passes the outcome of processing one IndirectObject to event handlers. The object and its
 * success flag are fixed when the arguments are constructed. UserData is a free slot that handlers
 * may read and overwrite.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

[Category("Settings")]
internal sealed class ProcessedObjectEventArgs : EventArgs
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IndirectObject indirectObject;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object result;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool success;
	[Category("Settings")]
	[Description("ProcessedObjectEventArgs constructor.")]
	public ProcessedObjectEventArgs(IndirectObject io, bool successful)
	{
		indirectObject = io;
		// UserData starts as null and changes only through its setter.
		result = null;
		success = successful;
	}
	[Category("Settings")]
	[Description("Gets the IndirectObject which has just been processed.")]
	public IndirectObject ProcessedObject
	{
		get
		{
			return indirectObject;
		}
	}
	[Category("Settings")]
	[Description("Gets or sets an object which can be used to save data about the event.")]
	public object UserData
	{
		get
		{
			return result;
		}
		set
		{
			result = value;
		}
	}
	[Category("Settings")]
	[Description("Gets a value indicating whether the processing was successful.")]
	public bool Succeeded
	{
		get
		{
			return success;
		}
	}
}
