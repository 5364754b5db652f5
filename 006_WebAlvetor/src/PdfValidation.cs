/*
 * Validates a PDF given as a path, a byte array or a stream against the chosen conformance level,
 * returns a Document2, and collects error and warning messages. Each Validate overload clears the
 * old messages, maps Conformance to an ActionKind, builds a source from ReadOptions, and resets
 * Document when it is set. It then runs EmbedSupport.ExecuteEmbed with a ValidationState.
 * ExecuteEmbed calls back into that state to get or create the document, to commit messages and to
 * finish. An error string from the run becomes an IGException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ImageGlue.Internal;
[Category("Component")]
internal sealed class PdfValidation: IDisposable {
	public PdfValidation() {}
	[Category("Settings")]
	[Description("Dispose of the Operation.")]
	public void Dispose() {
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Document2 document;
	[Category("Settings")]
	[Description("The target PDF Document.")]
	public Document2 Document { get { return document; } set { document = value; } }
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PdfConformance conformance;
	[Category("Settings")]
	[Description("The PDF conformance.")]
	public PdfConformance Conformance { get { return conformance; } set { conformance = value; } }
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<string> errors;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IList<string> errorsView;
	[Category("Settings")]
	[Description("The validation errors.")]
	public IList<string> Errors { get { if (errorsView==null && errors!=null) errorsView=errors.AsReadOnly(); return errorsView; } }
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<string> warnings;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IList<string> warningsView;
	[Category("Settings")]
	[Description("The validation warnings.")]
	public IList<string> Warnings { get { if (warningsView==null && warnings!=null) warningsView=warnings.AsReadOnly(); return warningsView; } }
	/// <summary>
	/// Any Conformance value not listed here throws an IGException.
	/// </summary>
	private ActionKind GetActionKind() { switch(conformance) {
		case PdfConformance.Auto: return ActionKind.Auto;
		case PdfConformance.Pdf14: return ActionKind.Pdf14;
		case PdfConformance.Pdf4: return ActionKind.Pdf4;
		case PdfConformance.Ax2001: return ActionKind.Ax2001;
		case PdfConformance.Ax2004: return ActionKind.Ax2004;
		case PdfConformance.A3: return ActionKind.A3;
		case PdfConformance.A3b: return ActionKind.A3b;
		case PdfConformance.A3u: return ActionKind.A3u;
		case PdfConformance.A4: return ActionKind.A4;
		default: throw IGException.Create(ManifestStrings.ResolveString(-42379189));
		} }
	/// <summary>
	/// The lists are emptied, not replaced, so views returned earlier by Errors and Warnings see
	/// the cleared contents.
	/// </summary>
	private void ClearMessages() { if (errors!=null) errors.Clear(); if (warnings!=null) warnings.Clear(); }
	/// <summary>
	/// RepairCorrupt sets flags to 1 and otherwise leaves them untouched. The password is always
	/// copied, even when it is null.
	/// </summary>
	private static void ApplyOptions(ReadOptions options,ref int flags,ref string password) { if (options==null) return; if (options.RepairCorrupt) flags=1; password=options.Password; }
	/// <summary>
	/// The lists are created here on first use. This is why Errors and Warnings stay null until a
	/// run reaches Commit.
	/// </summary>
	private void CollectMessages(ActionResolver resolver) { resolver.Release(); if (errors==null) errors=new List<string>(); if (warnings==null) warnings=new List<string>(); resolver.CopyErrorsTo(errors); resolver.CopyWarningsTo(warnings); }
	[Category("Operation")]
	public Document2 Validate(string path,ReadOptions options) {
		ClearMessages();
		ActionKind kind=GetActionKind();
		// SkipRevisions is taken as 0 when options is null before it is passed through
		// OffsetByOne.
		EmbedSupport.PathEmbedSource source=new EmbedSupport.PathEmbedSource { Kind=ImageGlueHelpers.OffsetByOne((options==null) ? 0: options.SkipRevisions),Path=path };
		ApplyOptions(options,ref source.Flags,ref source.Name);
		// An existing Document is reset so that it serves as the target of this run.
		if (document!=null) document.Reset();
		// Both document fields start as Document. The callbacks create a new Document2 only when
		// ResultDocument is null.
		ValidationState state=new ValidationState { Owner=this,OriginalDocument=document,ResultDocument=document };
		string error=null;
		EmbedSupport.ExecuteEmbed(ref state,ref source,kind,out error);
		// Messages already committed by the run stay readable after this throws.
		if (error!=null) throw IGException.Create(error);
		return state.ResultDocument;
	}
	/// <summary>
	/// ExecuteEmbed takes this struct by ref, so a document created inside a callback is visible in
	/// state.ResultDocument afterwards.
	/// </summary>
	private struct ValidationState: EmbedSupport.IEmbedProvider {
		public PdfValidation Owner;
		public Document2 OriginalDocument;
		public Document2 ResultDocument;
		public NativeHandle5 OpenHandle() { return (ResultDocument??=new Document2()).nativeDocument; }
		public Document2 CreateProgressSink() { return ResultDocument??=new Document2(); }
		public void Commit(ActionResolver resolver) { Owner.CollectMessages(resolver); }
		/// <summary>
		/// Only a document created during the run is disposed on discard. The caller's Document is
		/// never disposed here.
		/// </summary>
		public void Finish(bool discard) { if (discard && !ReferenceEquals(ResultDocument,OriginalDocument) && ResultDocument!=null) ResultDocument.Dispose(); GC.KeepAlive(ResultDocument); }
	}
	[Category("Operation")]
	public Document2 Validate(byte[] data,ReadOptions options) {
		ClearMessages();
		ActionKind kind=GetActionKind();
		EmbedSupport.BufferEmbedSource source=new EmbedSupport.BufferEmbedSource { Kind=ImageGlueHelpers.OffsetByOne((options==null) ? 0: options.SkipRevisions),Data=data };
		ApplyOptions(options,ref source.Flags,ref source.Name);
		if (document!=null) document.Reset();
		ValidationState state=new ValidationState { Owner=this,OriginalDocument=document,ResultDocument=document };
		string error=null;
		EmbedSupport.ExecuteEmbed(ref state,ref source,kind,out error);
		if (error!=null) throw IGException.Create(error);
		return state.ResultDocument;
	}
	[Category("Operation")]
	public Document2 Validate(Stream stream,ReadOptions options) {
		ClearMessages();
		ActionKind kind=GetActionKind();
		EmbedSupport.StreamEmbedSource source=new EmbedSupport.StreamEmbedSource { Kind=ImageGlueHelpers.OffsetByOne((options==null) ? 0: options.SkipRevisions),Source=stream };
		ApplyOptions(options,ref source.Flags,ref source.Name);
		if (document!=null) document.Reset();
		ValidationState state=new ValidationState { Owner=this,OriginalDocument=document,ResultDocument=document };
		string error=null;
		EmbedSupport.ExecuteEmbed(ref state,ref source,kind,out error);
		if (error!=null) throw IGException.Create(error);
		return state.ResultDocument;
	}
}
