// The page-separator writer ImageMapWriter asks the export writer for.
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
