/*
 * Saves a document at a chosen PDF conformance level and records what was changed and what could
 * not be fixed. The caller sets Conformance and the three option sets, then calls one of the
 * Execute methods. Each of these clears the previous results and builds a PlatformRecord handler
 * from the settings. It then passes the handler's handle, or null when the handler is unsupported,
 * to the document's save and disposes the handler afterwards. The two result lists are created on
 * the first run and then reused, so UnfixedFeatures and ChangeLog return null until that run and
 * show the latest run's results after it.
 */
using System;
using System.Collections.Generic;
using System.Security;

#pragma warning disable 612, 618
  #region Interface: ConformanceOperation
  /// <summary>
  /// A type representing a conformance operation for a PDF.
  /// </summary>
  [System.ComponentModel.Category("Component")]
  internal sealed class ConformanceOperation : System.IDisposable {
    #region Constructors
    /// <summary>
    /// Create the default instance.
    /// </summary>
    public ConformanceOperation() {}
    #endregion
    #region Public Methods
      /// <summary>
      /// Dispose of the Operation.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("Dispose of the Operation.")]
      public void Dispose() {}
    #endregion
    #region Public Properties
      /// <summary>
      /// The PDF conformance.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The PDF conformance.")]
      public PdfConformance Conformance {
        get { return m_Conformance; }
        set {
          m_Conformance = value;
        }
      }

      /// <summary>
      /// Options related to the changes that may be made to enable PDF conformance.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("Options related to the changes that may be made to enable PDF conformance.")]
      public ConformanceFlags EnableOptions {
        get { return m_CanChange; }
        set {
          m_CanChange = value;
        }
      }

      /// <summary>
      /// Options related to the changes that may not be made for PDF conformance.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("Options related to the changes that may not be made for PDF conformance.")]
      public ConformanceFlags DisableOptions {
        get { return m_CannotChange; }
        set {
          m_CannotChange = value;
        }
      }

      /// <summary>
      /// Options related to the way that the PDF may be changed as part of the operation.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("Options related to the way that the PDF may be changed as part of the operation.")]
      public ChangeFlags ChangeOptions {
        get { return m_RebuildOptions; }
        set {
          m_RebuildOptions = value;
        }
      }

      /// <summary>
      /// The features within the document which could not be made conformant.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The features within the document which could not be made conformant.")]
      public IList<string> UnfixedFeatures {
        // Returns null before any Execute call. After that the read-only wrapper is created once
        // and kept; because AsReadOnly wraps the same list, results from later runs show through
        // it.
        get {
        if (m_ReadonlyUnconformantFeatures == null && m_UnconformantFeatures != null)
          m_ReadonlyUnconformantFeatures = m_UnconformantFeatures.AsReadOnly();
        return m_ReadonlyUnconformantFeatures;
        }
      }

      /// <summary>
      /// The changes made to make the document conformant.
      /// </summary>
      [System.ComponentModel.Category("Settings")]
      [System.ComponentModel.Description("The changes made to make the document conformant.")]
      public IList<string> ChangeLog {
        // Works like UnfixedFeatures: null before the first run, then a cached read-only view over
        // the change list that each run refills.
        get {
        if (m_ReadonlyChangesMade == null && m_ChangesMade != null)
          m_ReadonlyChangesMade = m_ChangesMade.AsReadOnly();
        return m_ReadonlyChangesMade;
        }
      }

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      private PdfConformance m_Conformance;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      private ConformanceFlags m_CanChange;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      private ConformanceFlags m_CannotChange;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      private ChangeFlags m_RebuildOptions;
      /// <summary>
      /// This list and m_ChangesMade are created by SetupOperationInstance on first use and
      /// afterwards only cleared, never replaced, so the cached read-only views stay bound to them.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      private List<string> m_UnconformantFeatures;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      private IList<string> m_ReadonlyUnconformantFeatures;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      private List<string> m_ChangesMade;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      private IList<string> m_ReadonlyChangesMade;
    #endregion
    #region Private Methods
      /// <summary>
      /// Translates the public conformance setting into the engine's action kind. AllowUnconformant
      /// maps to ActionKind.None, and any value outside the six listed cases throws an IGException.
      /// </summary>
      private ActionKind IG_Conformance() {
        switch (m_Conformance) {
        case PdfConformance.AllowUnconformant:
          return ActionKind.None;
        case PdfConformance.PDF_14:
          return ActionKind.Pdf14;
        case PdfConformance.PDF_17:
          return ActionKind.Pdf17;
        case PdfConformance.PDF_X_4:
          return ActionKind.PdfX4;
        case PdfConformance.PDF_X_4P:
          return ActionKind.PdfX4p;
        case PdfConformance.PDF_X_5:
          return ActionKind.PdfX5;
        default:
          throw WebAlvetor.ImageGlue.Internal.IGException.Create("Invalid enum value.");
        }
      }
      /// <summary>
      /// Clears the lists in place rather than allocating new ones, so wrappers the properties
      /// already returned reflect the new run. On the very first run both lists are still null and
      /// nothing happens.
      /// </summary>
      private void OperationStart() {
        if (m_UnconformantFeatures != null)
          m_UnconformantFeatures.Clear();
        if (m_ChangesMade != null)
          m_ChangesMade.Clear();
      }
      /// <summary>
      /// Builds the handler for one save: it makes sure the result lists exist, maps the option
      /// sets onto handler flags and hands the lists over.
      /// </summary>
      private PlatformRecord SetupOperationInstance(Document2 ig) {
        // The lists are allocated before the support check, so even when null is returned the
        // properties afterwards yield empty lists rather than null.
        if (m_UnconformantFeatures == null)
          m_UnconformantFeatures = new List<string>();
        if (m_ChangesMade == null)
          m_ChangesMade = new List<string>();

        PlatformRecord ighandler = new PlatformRecord(ig, IG_Conformance());

        // An option counts as enabled only if it is in EnableOptions and not in DisableOptions.
        // For example, enabling both options and disabling RemoveUnsupportedImageEncodings leaves
        // only FlattenTransparency set to true here.
        ConformanceFlags _tmp0 = m_CanChange & ~m_CannotChange;
        if (_tmp0 != 0) {
          if ((_tmp0 & ConformanceFlags.RemoveOrFlattenTransparency) != 0)
            ighandler.SetFlag(ConformanceFlag.FlattenTransparency, true);
          if ((_tmp0 & ConformanceFlags.RemoveUnsupportedImageEncodings) != 0)
            ighandler.SetFlag(ConformanceFlag.RemoveImageEncodings, true);
          }
        // Options in DisableOptions are written to the handler as false explicitly instead of
        // being left unset.
        if (m_CannotChange != 0) {
          if ((m_CannotChange & ConformanceFlags.RemoveOrFlattenTransparency) != 0)
            ighandler.SetFlag(ConformanceFlag.FlattenTransparency, false);
          if ((m_CannotChange & ConformanceFlags.RemoveUnsupportedImageEncodings) != 0)
            ighandler.SetFlag(ConformanceFlag.RemoveImageEncodings, false);
          }
        // Of the change options, only Convert1BitMonochromeImagesToGrayscale is passed on; other
        // ChangeFlags bits have no effect here.
        if (m_RebuildOptions != 0) {
          if ((m_RebuildOptions & ChangeFlags.Convert1BitMonochromeImagesToGrayscale) != 0)
            ighandler.SetFlag(ConformanceFlag.ConvertMonochromeImages, true);
        }
        // When the handler does not report support, it is disposed and null is returned, and
        // callers then pass a null handle to the save.
        if (!ighandler.IsSupported()) {
          ighandler.Dispose();
          return null;
        }
        // Only a supported handler receives the lists that back UnfixedFeatures and ChangeLog.
        ighandler.SetNames(m_UnconformantFeatures);
        ighandler.SetAliases(m_ChangesMade);
        return ighandler;
      }
    #endregion
    #region OperateOn Methods
      [System.ComponentModel.Category("Operation")]
      public void Execute(Document2 iginstance, string arg_filename) {
        // OperationStart runs before setup so the lists are already empty when the handler
        // receives them. The using block disposes the handler once the save returns, and it also
        // accepts the null that setup returns for an unsupported handler.
        OperationStart();
        System.String igruntherror = null;
        using (PlatformRecord _operation = SetupOperationInstance(iginstance)) {
          igruntherror = iginstance.SaveInternal(arg_filename, null, _operation == null ? null : _operation.CreateHandle());
        }
        // A save error comes back as a string rather than an exception, and is turned into a
        // thrown exception here.
        if (igruntherror != null) {
          throw WebAlvetor.ImageGlue.Internal.IGException.Create(igruntherror);
        }
      }
      [System.ComponentModel.Category("Operation")]
      public void ExecuteToStream(Document2 iginstance, System.IO.Stream arg_stream) {
        OperationStart();
        System.String igruntherror = null;
        using (PlatformRecord _operation = SetupOperationInstance(iginstance)) {
          // As in Execute, any error string returned by SaveInternal is thrown below.
          igruntherror = iginstance.SaveInternal(null, arg_stream, _operation == null ? null : _operation.CreateHandle());
        }
        if (igruntherror != null) {
          throw WebAlvetor.ImageGlue.Internal.IGException.Create(igruntherror);
        }
      }
      [System.ComponentModel.Category("Operation")]
      public byte[] ExecuteToBytes(Document2 iginstance) {
        OperationStart();
        using (PlatformRecord _operation = SetupOperationInstance(iginstance)) {
          // Unlike Execute and ExecuteToStream, this checks no error string; it returns whatever
          // ToBytes produces, and the handler is disposed on the way out.
          return iginstance.ToBytes(_operation == null ? null : _operation.CreateHandle());
        }
      }
      [System.ComponentModel.Category("Operation")]
      public System.IO.Stream ExecuteForStream(Document2 iginstance) {
        OperationStart();
        using (PlatformRecord _operation = SetupOperationInstance(iginstance)) {
          // Returns the stream from ToStream directly; as in ExecuteToBytes, no error string is
          // checked.
          return iginstance.ToStream(_operation == null ? null : _operation.CreateHandle());
        }
      }
    #endregion
  }
  #endregion
#pragma warning restore 612, 618
