/*
 * Builds a page's layout geometry from its bleed, media, crop, trim and art boxes and writes it
 * out as XML. The constructor reads the rotation and the boxes, scales the chosen box into
 * pageBox, and builds the transform and its inverse. It then passes these with the box rectangles
 * to the source. Apply loads the column rectangles, snaps the margins and fits the columns between
 * them. WriteXml needs SetElement first, then writes size, margins and columns under that element.
 */
using System;
using System.Xml;

internal sealed class PageLayoutWriter : IDisposable
{
	private int pageNumber;

	private bool rotated;

	private XmlElement element;

	private Matrix2 transform;

	private Matrix2 inverseTransform;

	private Rectangle2[] columns;

	private int layoutCount = 1;

	private MathUtil margins = new MathUtil();

	private Rectangle2 marginBox = new Rectangle2();

	private Rectangle2 pageBox = new Rectangle2();

	public PageLayoutWriter(CounterEvent source, int number, double scaleX, double scaleY)
	{
		Page2 page = source.wgq();
		pageNumber = number;
		int rotation = page.Rotation;
		// Only quarter turns of 90 or 270 degrees count as rotated. This swaps width and height in
		// ScaleBox and adds an attribute in WriteXml.
		rotated = rotation == 90 || rotation == 270;
		Rectangle2 bounds = ReadBoxes(source, page);
		BuildTransform(source.wgk(), bounds, scaleX, scaleY);
		Rectangle2 pageBounds = Rectangle2.vlx(pageBox.amzl, pageBox.amzm, pageBox.amzo, pageBox.amzp);
		// Apply has not run yet, so marginBox is still a freshly constructed rectangle at this
		// point.
		Rectangle2 marginBounds = Rectangle2.vlx(marginBox.amzl, marginBox.amzm, marginBox.amzo, marginBox.amzp);
		source.wgg(transform, pageBounds, marginBounds);
	}

	public void Dispose()
	{
	}

	private Rectangle2 ReadBoxes(CounterEvent source, Page2 page)
	{
		if(page.BleedBox != null)
		{
			margins = new MathUtil(page.BleedBox.amzp);
		}
		else if(page.MediaBox != null)
		{
			margins = new MathUtil(page.MediaBox.amzp);
		}
		// CropBox wins over MediaBox; with neither, there is nothing to lay out and this throws.
		Rectangle2 box = ((page.CropBox == null) ? page.MediaBox : page.CropBox);
		if(box == null)
		{
			throw new InvalidOperationException(StringTable.adwg(1990210195));
		}
		if(page.TrimBox != null)
		{
			// The box is combined with TrimBox, then ArtBox, when present, before it is scaled.
			box.__n098f875867753f17b24957fc(page.TrimBox);
		}
		if(page.ArtBox != null)
		{
			box.__n098f875867753f17b24957fc(page.ArtBox);
		}
		pageBox = ScaleBox(box, page);
		return box;
	}

	private Rectangle2 ScaleBox(Rectangle2 box, Page2 page)
	{
		if(box != null && box.amzo > 0.0 && box.amzp > 0.0)
		{
			double scale = page.ahsn();
			double width = box.amzo * scale;
			double height = box.amzp * scale;
			// The axes swap when the page is rotated, and each side is capped at 1584. Example: a
			// 612 by 792 box at scale 3, rotated, gives 2376 and 1836, both capped to 1584.
			double scaledWidth = Math.Min(1584.0, rotated ? height : width);
			double scaledHeight = Math.Min(1584.0, rotated ? width : height);
			return Rectangle2.vlx(box.amzl * scale, box.amzm * scale, scaledWidth, scaledHeight);
		}
		// A box with zero or negative width or height yields null.
		return null;
	}

	private void BuildTransform(AffineMatrix matrix, Rectangle2 box, double scaleX, double scaleY)
	{
		transform = new Matrix2(scaleX, 0.0, 0.0, scaleY, 0.0, 0.0);
		// A ratio is applied only when scaling or capping changed the size. Example: a box width
		// of 612 with a pageBox width of 1224 adds a factor of 2.
		if(box.amzo != pageBox.amzo || box.amzp != pageBox.amzp)
		{
			transform.ahmy(pageBox.amzo / box.amzo, pageBox.amzp / box.amzp);
		}
		// The inverse is taken before the page matrix is combined in, so GetInverseTransform
		// undoes only the scaling, not that matrix.
		inverseTransform = transform.ahne();
		transform.ahnd(matrix.zca, matrix);
	}

	public void Apply(ScanSettings settings)
	{
		columns = settings.TakeMarkers();
		// Margins must be computed before AdjustColumns, which reads them through the getters.
		ComputeMargins(settings.GetLeft(), settings.GetTop(), settings.GetRight(), settings.GetBottom());
		AdjustColumns();
	}

	private void ComputeMargins(double left, double top, double right, double bottom)
	{
		// Top and bottom count at half. Each margin over 18 is rounded down to a multiple of 18
		// and capped at 72; at 18 or less, its field keeps its previous value. Example: 50 gives
		// 36, 200 gives 72, and a bottom of 100 halves to 50, giving 36.
		bottom *= 0.5;
		top *= 0.5;
		if(left > 18.0)
		{
			marginBox.amzk = Math.Min((int)(left / 18.0) * 18.0, 72.0);
		}
		if(right > 18.0)
		{
			marginBox.amzl = Math.Min((int)(right / 18.0) * 18.0, 72.0);
		}
		if(bottom > 18.0)
		{
			marginBox.amzn = Math.Min((int)(bottom / 18.0) * 18.0, 72.0);
		}
		if(top > 18.0)
		{
			marginBox.amzm = Math.Min((int)(top / 18.0) * 18.0, 72.0);
		}
	}

	private void AdjustColumns()
	{
		if(columns.Length == 0)
		{
			return;
		}
		for(int i = 0; i < columns.Length; i++)
		{
			// The first column is pinned to the top and left margin values.
			if(i == 0)
			{
				columns[i].amzm = GetTop();
				columns[i].amzl = GetLeft();
				if(columns.Length > 1)
				{
					// A column's far edge grows by at most 3 and stays at least 1 short of the
					// next column's start. Example: a next start of 100 and an edge of 90 give 93.
					columns[i].amzn = Math.Min(columns[i + 1].amzl - 1.0, columns[i].amzn + 3.0);
				}
			}
			// The last column reaches the right and bottom margins. With a single column, it gets
			// both this and the first-column settings.
			if(i == columns.Length - 1)
			{
				columns[i].amzn = GetWidth() - GetRight();
				columns[i].amzk = GetHeight() - GetBottom();
			}
			if(i > 0 && i < columns.Length - 1)
			{
				columns[i].amzn = Math.Min(columns[i + 1].amzl - 1.0, columns[i].amzn + 3.0);
			}
		}
	}

	public void WriteXml(XmlBuilder a, XmlDocument b)
	{
		// GetElement must return an element set through SetElement, since the layout is added
		// beneath it.
		XmlElement xmlElement = a.pst(b, GetElement(), a.pss(StringTable.adwg(1990323842)));
		XmlElement xmlElement2 = a.psv(b, xmlElement, a.pss(StringTable.adwg(1990323857)), new XmlBuilder.XmlAttribute2[3]
		{
			a.pss(StringTable.adwg(1990323878), NumberText.FormatNumber((double)MathUtil.vrf(GetWidth()))),
			a.pss(StringTable.adwg(1990323880), NumberText.FormatNumber((double)MathUtil.vrf(GetHeight()))),
			a.pss(StringTable.adwg(1990323890), NumberText.FormatNumber(layoutCount))
		});
		if(rotated)
		{
			// Written only for rotated pages.
			xmlElement2.SetAttributeNode(a.psu(b, StringTable.adwg(1990323911), StringTable.adwg(1990323926)));
		}
		a.psv(b, xmlElement, a.pss(StringTable.adwg(1990323942)), new XmlBuilder.XmlAttribute2[7]
		{
			a.pss(StringTable.adwg(1990323956), NumberText.FormatNumber((double)MathUtil.vrg(GetTop()))),
			a.pss(StringTable.adwg(1990323960), NumberText.FormatNumber((double)MathUtil.vrg(GetRight()))),
			a.pss(StringTable.adwg(1990323470), NumberText.FormatNumber((double)MathUtil.vrg(GetBottom()))),
			a.pss(StringTable.adwg(1990323485), NumberText.FormatNumber((double)MathUtil.vrg(GetLeft()))),
			a.pss(StringTable.adwg(1990323490), StringTable.adwg(1990523847)),
			a.pss(StringTable.adwg(1990323505), StringTable.adwg(1990523847)),
			a.pss(StringTable.adwg(1990323520), StringTable.adwg(1990523847))
		});
		WriteColumns(a, xmlElement, b);
	}

	private void WriteColumns(XmlBuilder a, XmlElement b, XmlDocument c)
	{
		// Column details are written only when there are two or more columns.
		if(columns != null && columns.Length > 1)
		{
			XmlElement xmlElement = a.psv(c, b, a.pss(StringTable.adwg(1990323543)), System.Array.Empty<XmlBuilder.XmlAttribute2>());
			xmlElement.SetAttributeNode(a.psu(c, StringTable.adwg(1990323556), NumberText.FormatNumber(columns.Length)));
			xmlElement.SetAttributeNode(a.psu(c, StringTable.adwg(1990323560), StringTable.adwg(1990523847)));
			for(int i = 0; i < columns.Length; i++)
			{
				XmlElement xmlElement2 = a.psv(c, xmlElement, a.pss(StringTable.adwg(1990323579)), new XmlBuilder.XmlAttribute2[1]
				{
					a.pss(StringTable.adwg(1990323878), NumberText.FormatNumber((double)MathUtil.vrg(columns[i].amzo)))
				});
				// Every column except the last also records the gap up to the next column's start.
				if(i != columns.Length - 1)
				{
					xmlElement2.SetAttributeNode(a.psu(c, StringTable.adwg(1990323599), NumberText.FormatNumber((double)MathUtil.vrg(columns[i + 1].amzl - columns[i].amzn))));
				}
			}
		}
	}

	public double GetLeft()
	{
		return marginBox.amzl;
	}

	public double GetRight()
	{
		return marginBox.amzn;
	}

	public double GetTop()
	{
		return marginBox.amzk;
	}

	public double GetBottom()
	{
		return marginBox.amzm;
	}

	public double GetWidth()
	{
		return pageBox.amzo;
	}

	public double GetHeight()
	{
		return pageBox.amzp;
	}

	public MathUtil GetMargins()
	{
		return margins;
	}

	public XmlElement GetElement()
	{
		return element;
	}

	public void SetElement(XmlElement value)
	{
		element = value;
	}

	public Matrix2 GetTransform()
	{
		return transform;
	}

	public Matrix2 GetInverseTransform()
	{
		return inverseTransform;
	}

	public Rectangle2[] GetColumns()
	{
		return columns;
	}
}
