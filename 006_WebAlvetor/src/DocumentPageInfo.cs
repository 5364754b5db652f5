#nullable disable

	/// <summary>
	/// Page-level element whose marker style draws its outline in the Frame color and whose
	/// visibility follows PageVisibility.
	/// </summary>
	internal sealed class DocumentPageInfo : DimensionedElement, IMarkerStyle, IPageSettings, IDocumentHolder
	{
		public Color32 Frame;

		public override ElementKind3 GetDocument()
		{
			return ElementKind3.PageInfo;
		}

		bool IMarkerStyle.IsVisible()
		{
			return PageVisibility.IsVisible();
		}

		Color32 IMarkerStyle.GetColor()
		{
			return Frame;
		}

		/// <summary>
		/// Returns only the red channel of Frame, as a double.
		/// </summary>
		double IMarkerStyle.GetRed()
		{
			return Frame.R;
		}
	}
