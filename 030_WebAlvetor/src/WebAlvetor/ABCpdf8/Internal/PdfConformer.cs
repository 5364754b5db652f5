using System;
using WebAlvetor.ABCpdf8.Internal.ManagedResource;

namespace WebAlvetor.ABCpdf8.Internal
{
    /// <summary>
    /// Base class of a PDF conformer.
    /// </summary>
    abstract class PdfConformer : IDisposable
    {
        /// <summary>
        /// The Doc being checked.
        /// </summary>
        protected Doc _doc;
        /// <summary>
        /// Conformance requirements.
        /// </summary>
        public abstract long UnmanagedFlags { get; }
        /// <summary>
        /// Identification part.
        /// </summary>
        public abstract string GetIdentificationPart(out string outKeep);
        /// <summary>
        /// Identification amendment.
        /// </summary>
        public abstract string GetIdentificationAmd(out string outKeep);
        /// <summary>
        /// Identification conformance.
        /// </summary>
        public abstract string GetIdentificationConformance(out string outKeep);
        /// <summary>
        /// Constructor.
        /// </summary>
        protected PdfConformer(Doc doc)
        {
            _doc = doc;
        }
        /// <summary>
        /// Dispose.
        /// </summary>
        public virtual void Dispose()
        {
            // Keeps this object reachable until Dispose is called, so native code holding its
            // callback still has a live target.
            GC.KeepAlive(this);
        }
        /// <summary>
        /// The Doc.
        /// </summary>
        public Doc Doc
        {
            get { return _doc; }
        }

        /// <summary>
        /// ManagedResourceStatic InvokeDelegate delegate for NPdfConformer.
        /// </summary>
        public virtual ManagedResourceManager.InvokeDelegate InvokeDelegate
        {
            get { return Invoke; }
        }
        /// <summary>
        /// Invoke function. Parameters come from native.
        /// </summary>
        public int Invoke(ResourceType type, ResourceCommand command, IntPtr paramList, MarshalType[] typeList, int typeCount, IntPtr outParamList, MarshalType[] outTypeList, int outTypeCount)
        {
            // Native calls arrive here, and everything is forwarded with this conformer as the
            // target. The resource type, command and counts are not used.
            return PdfConformerResource.Invoke(this, paramList, typeList, outParamList, outTypeList);
        }

        /// <summary>
        /// CPdfConformer::ReportError native callback.
        /// </summary>
        public virtual void ReportError(string s)
        {
        }
    }
}
