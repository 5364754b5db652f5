/// <summary>
/// Holds the settings for exporting an Office document to PDF or XPS and turns them into the enum
/// values that each Office application's export call expects. Format alone picks between the XPS
/// and PDF variants in the extension, Word, Excel, PowerPoint and Publisher methods. OptimizeMode,
/// ContentMode and CreateBookmarks feed the Word-specific methods. The constructor sets only
/// Format, so callers must fill the other fields before asking for the Word values.
/// </summary>
internal sealed class ExportOptions2
{
	/// <summary>
	/// Every format getter below tests only whether this equals Xps.
	/// </summary>
	public Office.ExportFormatKind Format;

	public Office.OptimizeKind OptimizeMode;

	public Office.ContentKind ContentMode;

	public int Resolution;

	public bool CreateBookmarks;

	public bool EnableFeature;

	public bool IncludeProperties;

	public ExportOptions2(Office.ExportFormatKind format)
	{
		Format = format;
	}

	public string GetExtension()
	{
		// Any Format other than Xps, including values not named in the enum, falls to the PDF
		// branch. The same test is repeated in each format getter.
		if (Format != Office.ExportFormatKind.Xps)
		{
			return ManifestStrings.ResolveString(-42072034);
		}
		return ManifestStrings.ResolveString(-42071917);
	}

	public Office.WordExportFormat GetWordFormat()
	{
		if (Format != Office.ExportFormatKind.Xps)
		{
			return Office.WordExportFormat.wdExportFormatPDF;
		}
		return Office.WordExportFormat.wdExportFormatXPS;
	}

	public Office.ExcelExportType GetExcelType()
	{
		if (Format != Office.ExportFormatKind.Xps)
		{
			return Office.ExcelExportType.xlTypePDF;
		}
		return Office.ExcelExportType.xlTypeXPS;
	}

	public Office.PowerPointSaveType GetPowerPointFormat()
	{
		if (Format != Office.ExportFormatKind.Xps)
		{
			return Office.PowerPointSaveType.ppSaveAsPDF;
		}
		return Office.PowerPointSaveType.ppSaveAsXPS;
	}

	public Office.PublishFormatType GetPublishFormat()
	{
		if (Format != Office.ExportFormatKind.Xps)
		{
			return Office.PublishFormatType.pbFixedFormatTypePDF;
		}
		return Office.PublishFormatType.pbFixedFormatTypeXPS;
	}

	public Office.WordOptimizeMode GetOptimization()
	{
		// Only OnScreen and Print are accepted, and any other OptimizeMode throws
		// ArgumentException.
		if (OptimizeMode == Office.OptimizeKind.OnScreen || OptimizeMode == Office.OptimizeKind.Print)
		{
			return (Office.OptimizeKind.OnScreen != OptimizeMode) ? Office.WordOptimizeMode.wdExportOptimizeForPrint : Office.WordOptimizeMode.wdExportOptimizeForOnScreen;
		}
		throw new System.ArgumentException(ManifestStrings.ResolveString(-42187325));
	}

	public Office.WordContentMode GetContentType()
	{
		switch (ContentMode)
		{
		case Office.ContentKind.Content:
			return Office.WordContentMode.wdExportDocumentContent;
		case Office.ContentKind.WithMarkup:
			return Office.WordContentMode.wdExportDocumentWithMarkup;
		// Like GetOptimization, an unmapped ContentMode throws instead of falling back to a
		// default.
		default:
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42182098));
		}
	}

	public Office.WordBookmarkMode GetBookmarkMode()
	{
		if (CreateBookmarks)
		{
			return Office.WordBookmarkMode.wdExportCreateHeadingBookmarks;
		}
		return Office.WordBookmarkMode.wdExportCreateNoBookmarks;
	}
}
