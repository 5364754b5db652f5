// Restored for the build: XpsDocumentWriter's start of a page (ChangeInfo.SetOptions, the command the dispatcher sends
// first for each page) is missing. Nothing else sets the page, the page writer, the resource writer or the landscape
// flag that the other members read, calls _ReadLayout/_SetupMatrices, or takes the state's page (TakeSource is used
// nowhere else). Written after the older copy's StartPage (030 ABCpdf8 XpsDocumentExporter: free the page left from
// an earlier start, take the page, begin the resources, landscape = rotation 90 or 270, page boxes, add the fixed
// page and write its start element with width, height, the bleed and content boxes when the media area is larger
// than the page, and the language; the page's resource dictionary; the page transform; a base scope saved) over this
// copy's members. The element and attribute names and the box formats are hidden in this copy and no id of them is
// shown: each answers a placeholder naming itself (followed by its arguments), as StringDecoder answers one naming
// the id.
using System.Text;
using System.Windows.Xps.Packaging;
using System.Xml;

partial class XpsDocumentWriter
{
	void ChangeInfo.SetOptions(NativeStateWriter state)
	{
		// A page left over from an earlier start without a matching end is released first.
		_ReleasePage(m_page);
		m_page = state.TakeSource();
		m_resources.StartTracking();

		int rotation = m_page.Rotation;
		m_forceLandscape = rotation == 90 || rotation == 270;
		_ReadLayout();

		m_fixedPageWriter = m_fixedDocumentWriter.AddFixedPage();
		XmlWriter writer = m_fixedPageWriter.XmlWriter;
		writer.WriteStartElement(Hidden("PageElement"), Hidden("PageNamespace"));
		writer.WriteAttributeString(Hidden("Width"), InvariantConverter.DoubleToString(m_cropRect.Width));
		writer.WriteAttributeString(Hidden("Height"), InvariantConverter.DoubleToString(m_cropRect.Height));
		// When a crop makes the page smaller than the media area, the media area is kept as a bleed around it.
		if (m_mediaRect.Size != m_cropRect.Size)
		{
			writer.WriteAttributeString(Hidden("BleedBox"), HiddenFormat("BleedBoxValue", m_cropRect.X, m_cropRect.Y, m_mediaRect.Width, m_mediaRect.Height));
			writer.WriteAttributeString(Hidden("ContentBox"), HiddenFormat("ContentBoxValue", m_cropRect.Width, m_cropRect.Height));
		}
		writer.WriteAttributeString(Hidden("LanguagePrefix"), Hidden("LanguageName"), null, Hidden("Language"));
		m_documentWriter = new XpsResourceWriter(m_fixedPageWriter);

		_SetupMatrices(state.GetMatrix());
		// A base scope, so that the end of the page closes every group still open on it.
		m_rootStack.BeginScope();

		// The page was taken above; the state itself is disposed here and must not be used afterwards.
		state.Dispose();
	}

	private static string Hidden(string part)
	{
		return "[token XpsDocumentWriter.SetOptions." + part + "]";
	}

	private static string HiddenFormat(string part, params double[] arguments)
	{
		StringBuilder text = new StringBuilder(Hidden(part));
		foreach (double argument in arguments) text.Append(' ').Append(InvariantConverter.DoubleToString(argument));
		return text.ToString();
	}
}
