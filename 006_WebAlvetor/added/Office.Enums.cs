partial class Office
{
	internal enum ExportFormatKind
	{
		Xps = 0,
		Pdf = 1,
	}
	internal enum WordExportFormat
	{
		wdExportFormatPDF = 17,
		wdExportFormatXPS = 18,
	}
	internal enum ExcelExportType
	{
		xlTypePDF = 0,
		xlTypeXPS = 1,
	}
	internal enum PowerPointSaveType
	{
		ppSaveAsPDF = 32,
		ppSaveAsXPS = 33,
	}
	internal enum PublishFormatType
	{
		pbFixedFormatTypePDF = 2,
		pbFixedFormatTypeXPS = 1,
	}
	internal enum WordOptimizeMode
	{
		wdExportOptimizeForOnScreen = 1,
		wdExportOptimizeForPrint = 0,
	}
	internal enum WordContentMode
	{
		wdExportDocumentContent = 0,
		wdExportDocumentWithMarkup = 7,
	}
	internal enum WordBookmarkMode
	{
		wdExportCreateHeadingBookmarks = 1,
		wdExportCreateNoBookmarks = 0,
	}
	internal enum OptimizeKind
	{
		OnScreen = 0,
		Print = 1,
	}
	internal enum ContentKind
	{
		Content = 0,
		Markup = 1,
		Standard = 2,
		WithMarkup = 3,
	}
	internal enum WdFieldType
	{
		wdFieldFormCheckBox = 71,
		wdFieldFormDropDown = 83,
		wdFieldFormTextInput = 70,
	}
	internal enum MsoTriState
	{
		msoTrue = -1,
		msoFalse = 0,
	}
	internal enum WdInlineShapeType
	{
		wdInlineShapeEmbeddedOLEObject = 1,
		wdInlineShapeHorizontalLine = 6,
		wdInlineShapeOLEControlObject = 5,
	}
	/// <summary>Word's story type, read from a range (StoryType) and only compared and sorted by the code.</summary>
	internal enum WdStoryType
	{
	}
	internal enum AutomationSecurity
	{
		msoAutomationSecurityLow = 1,
		msoAutomationSecurityForceDisable = 3,
	}
	internal enum PpAlertLevel
	{
		ppAlertsNone = 1,
	}
	internal enum WdAlertLevel
	{
		wdAlertsNone = 0,
	}
	internal enum WdInformation
	{
		wdActiveEndPageNumber = 3,
		wdHorizontalPositionRelativeToPage = 5,
		wdVerticalPositionRelativeToPage = 6,
	}
	internal enum WdMovementType
	{
		wdMove = 0,
	}
	internal enum WdUnits
	{
		wdCharacter = 1,
	}
	/// <summary>Publisher's PbSaveOptions.</summary>
	internal enum SaveOptions
	{
		pbDoNotSaveChanges = 3,
	}
}
