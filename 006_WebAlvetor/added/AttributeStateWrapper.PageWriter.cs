// Restored for the build: the page-separator writer ImageMapWriter asks the export writer for
// (`if (settings.writer.GetPageWriter() != null) settings.writer.GetPageWriter().WritePage(pageNumber); else WritePageHeader(...)`).
// The writer holds one listener (GetListener/SetListener), which ExportSettings3.PageSeparatorCallback fills with its
// SeparatorHandler ("the delegate called to write the page separator for export"); the listener's one page-number entry is
// OnVersionChanged(uint), which SeparatorHandler passes on to the callback as the page index. GetPageWriter = GetListener,
// WritePage(page) = OnVersionChanged(page) (ImageMapWriter's page number is a uint, as OnVersionChanged's). Written as extensions, so the wrapper and its interface stay as they are.
internal static class AttributeStateWrapperPageWriter
{
	internal static AttributeStateWrapper.IChangeListener GetPageWriter(this AttributeStateWrapper writer)
	{
		return writer.GetListener();
	}

	internal static void WritePage(this AttributeStateWrapper.IChangeListener listener, uint page)
	{
		listener.OnVersionChanged(page);
	}
}
