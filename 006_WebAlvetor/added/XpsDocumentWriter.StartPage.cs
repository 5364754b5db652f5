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
