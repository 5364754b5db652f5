#nullable disable

	/// <summary>
	/// Page-level element whose marker style draws its outline in the Frame color and whose
	/// outline flag follows the Inner bit of its filter flags.
	/// </summary>
	internal sealed class DocumentPageInfo : DimensionedElement, IMarkerStyle, IPageSettings, IDocumentHolder
	{
		public Color32 Frame;

		public override ElementKind3 GetDocument()
		{
			return ElementKind3.PageInfo;
		}

		bool IMarkerStyle.GetIsOutlined()
		{
			return Flags.IsInner();
		}

		Color32 IMarkerStyle.GetProfile()
		{
			return Frame;
		}

		/// <summary>
		/// Returns the first byte of Frame, its alpha (Color32.FromArgb), as a double.
		/// </summary>
		double IMarkerStyle.GetScale()
		{
			return Frame.R;
		}
	}
