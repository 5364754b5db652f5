/*
 * Runs a native engine operation over one page or a list of pages, passing it text from a
 * KeepAliveHandle that wraps a NativeCallback. The native side can call
 * NativeCallbackHost.OnNativeCallback, which raises the owning operation's processing event for
 * the current page's object collection and writes the handler's Cancel value back into the native
 * record. ExecuteOnDocument forwards the catalog's page tree to ExecuteOnItemList.
 */
using System;
using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.IG;

[System.ComponentModel.Category("Component")]
internal sealed class VectorizeTextOperation :
OperationBase
{
    [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("VectorizeTextOp constructor.")]
    public VectorizeTextOperation() : base() { }

    [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("VectorizeTextOp destructor.")]
    ~VectorizeTextOperation() { Dispose(false); }

    [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Dispose of the Operation.")]
    protected override void Dispose(bool explicitDispose) { base.Dispose(explicitDispose); }

    [System.ComponentModel.Category("Operation")]
    public void ExecuteOnDocument(Document2 lhdContext) { ExecuteOnItemList(lhdContext.IndirectObjectStore.Catalog.Pages); }

    [System.ComponentModel.Category("Operation")]
    public void ExecuteOnItem(PageRef lhdImage) {
        ObjectCollection lhdRootNode = lhdImage.Soup!;
        // Throws before anything runs when the page has no object collection.
        if (lhdRootNode == null) { throw IGException.Create(@"NullParameter"); }
        VectorizeTextOperation.NativeCallbackHost lhdCallbackContainer = new VectorizeTextOperation.NativeCallbackHost(this, lhdRootNode);
        KeepAliveHandle lhdContextData = new(new NativeCallback(lhdCallbackContainer.OnNativeCallback));
        string lhdFilter = lhdContextData.GetHandleText();
        lhdImage.Engine.RunOperation(LookupKeys2.LookupKey006, 0, 1, lhdFilter);
        // Keeps the delegate wrapper and host reachable until RunOperation has returned, so they
        // are not collected while native code may still call them.
        lhdContextData.KeepAlive();
        lhdCallbackContainer.KeepAlive();
        GC.KeepAlive(lhdImage);
    }

    [System.ComponentModel.Category("Operation")]
    public void ExecuteOnItemList(PageNode lhdImages) {
        System.Collections.Generic.List<PageRef> lhdList = lhdImages.CollectPages();
        if (lhdList.Count <= 0) { return; }
        {
            // Checks every page first, so a page without a collection fails the whole list before
            // any page is processed.
            foreach (PageRef lhdImage in lhdList) {
                ObjectCollection lhdRootNode = lhdImage.Soup!;
                if (lhdRootNode == null) { throw IGException.Create(@"NullParameter"); }
            }
        }
        int lhdInCount = 1;
        // One callback host serves every page and is bound to each page's collection before that
        // page runs.
        VectorizeTextOperation.NativeCallbackHost lhdCallbackContainer = new VectorizeTextOperation.NativeCallbackHost(this, lhdImages.Soup!);
        {
            KeepAliveHandle lhdContextData = new(new NativeCallback(lhdCallbackContainer.OnNativeCallback));
            string lhdFilter = lhdContextData.GetHandleText();
            {
                foreach (PageRef lhdImage in lhdList) {
                    // Rebinds the shared host so header lookups in the callback resolve against
                    // this page's collection.
                    lhdCallbackContainer.SetImage(lhdImage.Soup!);
                    lhdImage.Engine.RunOperation(LookupKeys2.LookupKey006, 0, lhdInCount, lhdFilter);
                    GC.KeepAlive(lhdImage);
                }
            }
            lhdContextData.KeepAlive();
            lhdCallbackContainer.KeepAlive();
        }
    }

    internal sealed class NativeCallbackHost {
        public NativeCallbackHost(OperationBase lhdOuter, ObjectCollection lhdRootNode) { this.owner = lhdOuter; this.image = lhdRootNode; }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected OperationBase owner;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ObjectCollection image;
        public void SetImage(ObjectCollection lhdRootNode) { this.image = lhdRootNode; }
        /// <summary>
        /// Does nothing when the owner has no processing handlers, leaving the native record
        /// untouched.
        /// </summary>
        public void OnNativeCallback(System.IntPtr hHandleOptionsData, System.IntPtr pCallback) {
            if (this.owner.HasProcessingHandlers()) {
                IndirectObject? lhdRef = null;
                OptionalFieldRecord lhdOptsData = (OptionalFieldRecord)NativeInterop.PtrToStructure(pCallback, typeof(OptionalFieldRecord));
                // A zero Header means no object, so the event gets a null reference.
                if (lhdOptsData.Header != 0 && this.image != null) { lhdRef = this.image[lhdOptsData.Header]; }
                ProcessingInfo lhdOptions = CreateProcessingInfo(ref lhdOptsData);
                CancelArgs lhdCookie = new CancelArgs(lhdRef, lhdOptions);
                this.owner.OnProcessing(lhdCookie);
                // The handler's Cancel result is stored in IsEnabled and the record is written
                // back to the same pointer for the native side to read.
                lhdOptsData.IsEnabled = lhdCookie.Cancel;
                NativeInterop.StructureToPtr(lhdOptsData, pCallback, true);
            }
        }
        /// <summary>
        /// Kind is cast to OperationSource, then the new ProcessingInfo is passed to the record's
        /// WriteFields.
        /// </summary>
        private static ProcessingInfo CreateProcessingInfo(ref OptionalFieldRecord lhdOptsData) { ProcessingInfo lhdOptions = new ProcessingInfo((OperationSource)lhdOptsData.Kind); lhdOptsData.WriteFields(lhdOptions); return lhdOptions; }
        public void KeepAlive() { GC.KeepAlive(owner); GC.KeepAlive(image); }
    }
}
