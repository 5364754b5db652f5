/*
 * Exposes two events that bracket each object a native routine processes, and a nested
 * CallbackData that turns the native callback into those events. Native code calls
 * CallbackData.Callback with a parameter pointer. Callback reads the struct into a ProcessingInfo,
 * resolves the object ID through the current ObjectSoup, raises ProcessingObject and writes the
 * handler's edits back. It then runs NDoc.GenericCallback unless the handler cancelled, and raises
 * ProcessedObject with the same Tag. Exceptions thrown by handlers are swallowed, and callers keep
 * the CallbackData alive until the native call returns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf7.Objects;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7.Operations
{
    /// <summary>An Operation to be performed on an IndirectObject.</summary>
    [Description("An Operation to be performed on an IndirectObject.")]
    [Category("Component")]
    abstract class Operation : IDisposable
    {
        /// <summary>
        /// The add and remove accessors are Synchronized, so they lock on the instance and
        /// concurrent subscriptions cannot overwrite each other's delegate chains.
        /// </summary>
        private ProcessingObjectEventHandler _processingObject;

        /// <summary>Occurs before an IndirectObject is operated on. The EventArgs Tag property is passed to the ObjectProcessed event.</summary>
        [Description("Occurs before an IndirectObject is operated on. The EventArgs Tag property is passed to the ObjectProcessed event.")]
        [Category("Settings")]
        public event ProcessingObjectEventHandler ProcessingObject
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _processingObject += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _processingObject -= value; }
        }

        private ProcessedObjectEventHandler _processedObject;

        /// <summary>Occurs after an IndirectObject is operated on. The EventArgs Tag property is passed from the ObjectProcessing event.</summary>
        [Description("Occurs after an IndirectObject is operated on. The EventArgs Tag property is passed from the ObjectProcessing event.")]
        [Category("Settings")]
        public event ProcessedObjectEventHandler ProcessedObject
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _processedObject += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _processedObject -= value; }
        }

        /// <summary>
        /// Callback checks this to skip marshalling and object lookup when nobody listens.
        /// </summary>
        internal bool HasProcessingObjectEvent
        {
            get { return _processingObject != null; }
        }

        internal void OnProcessingObject(ProcessingObjectEventArgs e)
        {
            if (_processingObject != null)
            {
                // An exception from any handler is caught and discarded, so it never reaches the
                // native caller; it does stop the handlers after it in the multicast chain.
                try { _processingObject(this, e); }
                catch { }
            }
        }

        internal bool HasProcessedObjectEvent
        {
            get { return _processedObject != null; }
        }

        internal void OnProcessedObject(ProcessedObjectEventArgs e)
        {
            if (_processedObject != null)
            {
                try { _processedObject(this, e); }
                catch { }
            }
        }

        /// <summary>Dispose of the Operation.</summary>
        [Description("Dispose of the Operation.")]
        [Category("Settings")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Dispose of the Operation.</summary>
        [Description("Dispose of the Operation.")]
        [Category("Settings")]
        protected virtual void Dispose(bool disposing)
        {
            // The base version only keeps the instance reachable until this call ends; subclasses
            // can override it to release their own state.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Bridges one native operation back to its Operation; the soup may be null, and then
        /// object IDs are not resolved.
        /// </summary>
        sealed internal class CallbackData
        {
            private Operation _processor;
            private ObjectSoup _soup;
            /// <summary>
            /// Bit mask indexed by ProcessingSourceType value; a set bit makes the handler's Cancel
            /// ignored for that type.
            /// </summary>
            private int _nonCancellableSourceTypes;

            public CallbackData(Operation processor)
            {
                _processor = processor;
                _soup = null;
                _nonCancellableSourceTypes = 0;
            }

            public CallbackData(Operation processor, ObjectSoup soup)
            {
                _processor = processor;
                _soup = soup;
                _nonCancellableSourceTypes = 0;
            }

            public void SetNonCancellable(ProcessingSourceType sourceType)
            {
                // A source type whose integer value is 3 sets bit 8; values of 32 or more wrap,
                // since C# masks an int shift count to five bits.
                _nonCancellableSourceTypes |= 1 << (int)sourceType;
            }

            public void SetSoup(ObjectSoup soup)
            {
                // Lets one CallbackData serve pages held in different soups, switched before each
                // native call.
                _soup = soup;
            }

            public void KeepAlive()
            {
                // Called after the native call so the processor and soup cannot be collected while
                // native code may still call back.
                GC.KeepAlive(_processor);
                GC.KeepAlive(_soup);
            }

            /// <summary>
            /// Copies only the fields whose flag is set in the struct, so absent fields stay null
            /// and Handled stays false; Text is read as a native UTF-16 string.
            /// </summary>
            static private ProcessingInfo CreateInfo(ref OperationCallbackParams p)
            {
                ProcessingInfo ret = new ProcessingInfo((ProcessingSourceType)p.EventType);
                if (p.HasField(OperationFieldFlags.PageNumber))
                    ret.SetPageNumber(p.PageNumber);
                if (p.HasField(OperationFieldFlags.PageCount))
                    ret.SetPageCount(p.PageCount);
                if (p.HasField(OperationFieldFlags.DocNumber))
                    ret.SetDocNumber(p.DocNumber);
                if (p.HasField(OperationFieldFlags.DocCount))
                    ret.SetDocCount(p.DocCount);
                if (p.HasField(OperationFieldFlags.Width))
                    ret.SetWidth(p.Width);
                if (p.HasField(OperationFieldFlags.Height))
                    ret.SetHeight(p.Height);
                if (p.HasField(OperationFieldFlags.Handled))
                    ret.SetHandled(p.Handled);
                if (p.HasField(OperationFieldFlags.StreamPosition))
                    ret.SetStreamPosition(p.StreamPosition);
                if (p.HasField(OperationFieldFlags.StreamLength))
                    ret.SetStreamLength(p.StreamLength);
                if (p.HasField(OperationFieldFlags.Text))
                    ret.SetText(Marshal.PtrToStringUni(p.Text));
                return ret;
            }

            /// <summary>
            /// Writes back only what handlers may change: the event type, Handled, and the one
            /// position field that fits the source type; other source types send back only Handled.
            /// </summary>
            static private void SetParameters(ref OperationCallbackParams p, ProcessingInfo info)
            {
                p.EventType = (int)info.SourceType;
                p.SetField(ref p.Handled, info.Handled, OperationFieldFlags.Handled);
                switch (info.SourceType)
                {
                    case ProcessingSourceType.Document:
                        p.SetField(ref p.DocNumber, info.DocNumber, OperationFieldFlags.DocNumber);
                        break;
                    case ProcessingSourceType.Page:
                        p.SetField(ref p.PageNumber, info.PageNumber, OperationFieldFlags.PageNumber);
                        break;
                    case ProcessingSourceType.Image:
                    case ProcessingSourceType.Path:
                    case ProcessingSourceType.Text:
                    case ProcessingSourceType.FormXObject:
                    case ProcessingSourceType.Shading:
                        p.SetField(ref p.StreamPosition, info.StreamPosition, OperationFieldFlags.StreamPosition);
                        break;
                }
            }

            public void Callback(IntPtr data, IntPtr parameters)
            {
                // With no subscribers at all, the native step runs directly and nothing is
                // marshalled.
                if (_processor.HasProcessingObjectEvent || _processor.HasProcessedObjectEvent)
                {
                    OperationCallbackParams p = (OperationCallbackParams)Marshal.PtrToStructure(parameters, typeof(OperationCallbackParams));
                    ProcessingInfo info = CreateInfo(ref p);

                    object tag = null;
                    IndirectObject op = null;
                    if (_processor.HasProcessingObjectEvent)
                    {
                        // may be 0 if not applicable
                        if (p.Id != 0 && _soup != null)
                            op = _soup[p.Id];

                        // op stays null when the ID is 0 or no soup is set.
                        ProcessingObjectEventArgs e = new ProcessingObjectEventArgs(op, info);
                        _processor.OnProcessingObject(e);
                        SetParameters(ref p, info);
                        // The write-back happens before the Cancel check, so handler edits such as
                        // Handled reach native memory even when the step is then skipped.
                        Marshal.StructureToPtr(p, parameters, true);
                        if (e.Cancel)
                        {
                            // A cancellable type returns here, so neither the native step nor
                            // ProcessedObject runs; for a non-cancellable type, Cancel is cleared
                            // and processing continues.
                            if ((1 << (int)info.SourceType & _nonCancellableSourceTypes) == 0)
                                return;
                            else
                                e.Cancel = false;
                        }
                        tag = e.Tag;
                    }

                    // Any non-zero result from the native step counts as success.
                    bool ok = NDoc.GenericCallback(data, parameters) != IntPtr.Zero;

                    // For example, a Page event whose PageNumber is null raises no
                    // ProcessedObject.
                    if (_processor.HasProcessedObjectEvent &&
                        !(info.SourceType == ProcessingSourceType.Document && info.DocNumber == null) &&
                        !(info.SourceType == ProcessingSourceType.Page && info.PageNumber == null) &&
                        !(info.SourceType == ProcessingSourceType.MultiFrameImage && info.FrameNumber == null))
                    {
                        // Re-read because the native step may have changed the struct, including
                        // Id.
                        p = (OperationCallbackParams)Marshal.PtrToStructure(parameters, typeof(OperationCallbackParams));

                        IndirectObject obj1 = (p.Id == 0 || _soup == null ? null : _soup[p.Id]);
                        // If only one lookup found an object, the later one wins. If both wrap the
                        // same underlying object, the earlier wrapper is kept and the duplicate is
                        // disposed; otherwise the new one replaces it.
                        if ((obj1 == null) != (op == null))
                            op = obj1;
                        else if (obj1 != null)
                        {
                            if (obj1.UnwrappedObject != op.UnwrappedObject)
                                op = obj1;
                            else
                                obj1.Dispose();
                        }

                        ProcessedObjectEventArgs e = new ProcessedObjectEventArgs(op, ok);
                        e.Tag = tag;

                        _processor.OnProcessedObject(e);
                    }
                }
                else
                    NDoc.GenericCallback(data, parameters);
            }
        }
    }
}
