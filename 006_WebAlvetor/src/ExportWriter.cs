/*
 * Renders one page of the source document into a temporary one-page document, saves it to bytes
 * and sends it base64-encoded to a vision client for text recognition. AppendPage selects the page
 * on the source, builds an OcrTextImporter whose scale and offsets come from the page size, and
 * adds that importer to pendingTasks once the request is sent. The temporary document is disposed
 * whether or not sending succeeds.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Writes the text of document pages for recognition.
/// </summary>
sealed class ExportWriter : ExportBase
{
	#region Constructors

	/// <summary>
	/// Constructs a writer for a renderer.
	/// </summary>
	/// <param name="iRenderer">The renderer.</param>
	public ExportWriter(PageRenderer3 iRenderer) : base(iRenderer)
	{
	}

	#endregion Constructors

	#region Private

	/// <summary>
	/// Built once by the static constructor and shared by every writer; each temporary page
	/// document in AppendPage gets this list.
	/// </summary>
	private static List<string> textOperators;

	static ExportWriter()
	{
		textOperators = new List<string>();
		textOperators.AddRange(ContentInterpreter2.OperatorGroups.TextBlockOperators);
		textOperators.AddRange(ContentInterpreter2.OperatorGroups.TextSpacingOperators);
		textOperators.AddRange(ContentInterpreter2.OperatorGroups.TextPositionOperators);
		textOperators.AddRange(ContentInterpreter2.OperatorGroups.TextShowOperators);
	}
	
	/// <summary>
	/// Renders the text of a page and queues it for recognition.
	/// </summary>
	/// <param name="nPage">The page number.</param>
	public void AppendPage(int nPage)
	{
		Document2 docSource=this.pageRenderer.Source;
		docSource.PageNumber=nPage;
		// The draw rectangle is set to the whole page first, so the width and height read below
		// measure the full page.
		docSource.DrawRectangle.Text=docSource.PageSize.Text;
		OcrTextImporter importer=new OcrTextImporter(this);
		importer.PageIndex=nPage;
		// Scale converts points to output pixels: at 144 points per inch, 144/72 gives 2.0, so a
		// 792-point-high page gives a PageHeight of 1584.
		importer.Scale=this.pageRenderer.GetPointsPerInch()/72.0;
		importer.LineSpacing=docSource.DrawRectangle.Width*importer.Scale;
		importer.PageHeight=docSource.DrawRectangle.Height*importer.Scale;
		importer.OffsetX=docSource.PageSize.Left;
		importer.OffsetY=docSource.PageSize.Bottom;
		Document2 docPage=new Document2();
		try
		{
			docPage.PageSize.Text=docSource.PageSize.Text;
			docPage.DrawRectangle.Text=docSource.PageSize.Text;
			docPage.AddImage(docSource,nPage, null);
			docPage.PdfOptionsProperty.AllowPageRotationChangesByPdf=false;
			docPage.PdfOptionsProperty.OutputResolution=this.pageRenderer.GetPointsPerInch();
			docPage.PdfOptionsProperty.SetPageNumbers(textOperators);
			
			byte[] byContents=docPage.PdfOptionsProperty.SaveToBytes(ManifestStrings.ResolveString(-42384299));
			string sContents=System.Convert.ToBase64String(byContents,0,byContents.Length);
			importer.context=new VisionClient(sContents,this.pageRenderer.GetTitle());
			importer.context.Feature=VisionClient.FeatureKind.Text;
			if(this.pageRenderer.GetTextResolver() != null) importer.context.Poster=this.pageRenderer.GetTextResolver();
			importer.context.Send();
		}
		finally {((IDisposable)docPage).Dispose();}
		// Reached only if Send returns without throwing; after an exception the importer is not
		// queued.
		this.pendingTasks.Add(importer);
	}
	
	#endregion Private
}
