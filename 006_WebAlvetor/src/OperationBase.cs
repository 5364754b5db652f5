/*
 * Base for operations that let callers watch and veto work on each IndirectObject. Native code
 * calls OperationDispatcher.Process for each item. Process raises ObjectProcessing before the
 * native step and writes any changes handlers made back into the native record. It can skip the
 * step on a cancel, then raises ObjectProcessed with the result and the Tag from the first event.
 * Handler lists change without locks, and handler exceptions are swallowed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using WebAlvetor.ImageGlue;

[Category("Component")]
abstract class OperationBase : IDisposable
{
	EventHandler processingHandler;
	IndirectObjectOperationHandler processedHandler;

	protected OperationBase()
	{
	}

	[Category("Settings")]
	[Description("Occurs before an IndirectObject is operated on. The EventArgs Tag property is passed to the ObjectProcessed event.")]
	public event EventHandler ObjectProcessing
	{
		// Retries the compare-and-swap until no other thread changed the list between the read and
		// the write, so concurrent subscriptions are not lost.
		add
		{
			var current = processingHandler;

			while (true)
			{
				var query = current;

				current = Interlocked.CompareExchange(ref processingHandler, (EventHandler)Delegate.Combine(query, value), query);

				if (current == (object)query)
				{
					break;
				}
			}
		}

		remove
		{
			var current = processingHandler;

			while (true)
			{
				var query = current;

				current = Interlocked.CompareExchange(ref processingHandler, (EventHandler)Delegate.Remove(query, value), query);

				if (current == (object)query)
				{
					break;
				}
			}
		}
	}

	[Category("Settings")]
	[Description("Occurs after an IndirectObject is operated on. The EventArgs Tag property is passed from the ObjectProcessing event.")]
	public event IndirectObjectOperationHandler ObjectProcessed
	{
		add
		{
			var current = processedHandler;

			while (true)
			{
				var query = current;

				current = Interlocked.CompareExchange(ref processedHandler, (IndirectObjectOperationHandler)Delegate.Combine(query, value), query);

				if (current == (object)query)
				{
					break;
				}
			}
		}

		remove
		{
			var current = processedHandler;

			while (true)
			{
				var query = current;

				current = Interlocked.CompareExchange(ref processedHandler, (IndirectObjectOperationHandler)Delegate.Remove(query, value), query);

				if (current == (object)query)
				{
					break;
				}
			}
		}
	}

	internal bool HasProcessingHandlers()
	{
		return processingHandler != null;
	}

	internal void OnProcessing(CancelArgs args)
	{
		// Exceptions thrown by handlers are caught and dropped, so the native operation goes on.
		if (processingHandler != null)
		{
			try
			{
				processingHandler(this, args);
			}
			catch
			{
			}
		}
	}

	internal bool HasProcessedHandlers()
	{
		return processedHandler != null;
	}

	internal void OnProcessed(ProcessedObjectEventArgs args)
	{
		if (processedHandler != null)
		{
			try
			{
				processedHandler(this, args);
			}
			catch
			{
			}
		}
	}

	[Category("Settings")]
	[Description("Dispose of the Operation.")]
	public void Dispose()
	{
		Dispose(true);
	}

	[Category("Settings")]
	protected virtual void Dispose(bool disposing)
	{
		// Keeps the object reachable up to this point of disposal.
		GC.KeepAlive(this);

		if (disposing)
		{
			// Finalization is suppressed only on an explicit Dispose.
			GC.SuppressFinalize(this);
		}
	}

	internal class OperationDispatcher
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OperationBase owner;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ObjectCollection lookup;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int enabledFlags;

		public OperationDispatcher(OperationBase operation)
		{
			owner = operation;
			lookup = null;
			enabledFlags = 0;
		}

		public OperationDispatcher(OperationBase operation, ObjectCollection objects)
		{
			owner = operation;
			lookup = objects;
			enabledFlags = 0;
		}

		public void EnableFlag(OperationSource source)
		{
			// A source value of 3 sets bit 8.
			enabledFlags = enabledFlags | (1 << (int)(source));
		}

		public void SetLookup(ObjectCollection objects)
		{
			lookup = objects;
		}

		public void KeepReferencesAlive()
		{
			GC.KeepAlive(owner);
			GC.KeepAlive(lookup);
		}

		protected static ProcessingInfo CreateContext(ref OptionalFieldRecord record)
		{
			// The record's Kind becomes the event type, and its optional fields are copied into
			// the info that handlers see.
			var info = new ProcessingInfo((OperationSource)(record.Kind));

			record.WriteFields(info);

			return info;
		}

		public virtual void Process(NativeHandle4 handle, IntPtr data)
		{
			bool succeeded;

			// With no subscribers the native step runs directly, with no marshalling.
			if (!owner.HasProcessingHandlers() && !owner.HasProcessedHandlers())
			{
				succeeded = NativeHandle5.Call(handle, data) != IntPtr.Zero;
				return;
			}

			var record = (OptionalFieldRecord)(NativeInterop.PtrToStructure(data, typeof(OptionalFieldRecord)));
			var info = CreateContext(ref record);
			object userData = null;
			IndirectObject target = null;

			if (owner.HasProcessingHandlers())
			{
				// A zero Header or a missing lookup leaves the target null.
				if (record.Header != 0 && lookup != null)
				{
					target = lookup[record.Header];
				}

				var query = new CancelArgs(target, info);

				owner.OnProcessing(query);

				// Copies handler edits back into the native record before the native step reads
				// it.
				record.ReadFields(info);
				NativeInterop.StructureToPtr(record, data, true);

				if (query.Cancel)
				{
					// For sources not enabled, a cancel skips both the native step and
					// ObjectProcessed. Enabled sources clear the cancel and continue.
					if ((((1 << (int)(info.EventType))) & enabledFlags) == 0)
					{
						return;
					}

					query.Cancel = false;
				}

				userData = query.Tag;
			}

			succeeded = NativeHandle5.Call(handle, data) != IntPtr.Zero;

			if (owner.HasProcessedHandlers())
			{
				// ObjectProcessed is raised only when the index that matches the event type is
				// present: document, page or frame.
				if ((info.EventType != OperationSource.Document || info.DocumentIndex.HasValue) && (info.EventType != OperationSource.Page || info.PageIndex.HasValue) && (info.EventType != OperationSource.MultiFrameImage || info.FrameIndex.HasValue))
				{
					// The record is read again because the native step may have changed it.
					record = (OptionalFieldRecord)(NativeInterop.PtrToStructure(data, typeof(OptionalFieldRecord)));

					var current = record.Header == 0 || lookup == null ? null : lookup[record.Header];

					// Keeps the new lookup result when it differs from the original target. When
					// both wrap the same object, the original target is kept and the extra wrapper
					// is disposed.
					if ((current != null) != (target != null))
					{
						target = current;
					}
					else if (current != null)
					{
						if (!IndirectObject.AreSame(current, target))
						{
							target = current;
						}
						else if (current != target)
						{
							current.Dispose();
						}
					}

					owner.OnProcessed(new ProcessedObjectEventArgs(target, succeeded)
					{
						UserData = userData
					});
				}
			}
		}
	}
}
