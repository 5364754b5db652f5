/*
 * Works out one page's geometry and writes it as page-setup XML. Construction picks a page box,
 * caps its size, builds the scaling transform and resets the writer's state with it. LoadPageData
 * must run next to bring in columns and margins, and WritePageXml needs the page element set
 * through SetPageElement as its parent.
 */
using System;
using System.Xml;
#nullable disable

	internal sealed class PageLayoutBuilder : IDisposable
	{
		private int pageIndex;

		private bool isRotated;

		private XmlElement pageElement;

		private AffineMatrix3 transform;

		private AffineMatrix3 inverseTransform;

		private XRect2[] columns;

		private int sizeCode = 1;

		private UnitConverter unitConverter = new UnitConverter();

		private XRect2 margins = new XRect2();

		private XRect2 pageBox = new XRect2();

		public PageLayoutBuilder(NativeStateWriter writer, int pageIndex, double scaleX, double scaleY)
		{
			PageRef page = writer.GetSource();
			this.pageIndex = pageIndex;
			int rotation = page.Rotation;
			// A 90 or 270 degree rotation swaps width and height in ComputePageBox and adds an
			// orientation attribute to the size element.
			isRotated = rotation == 90 || rotation == 270;
			// Boxes come first because InitializeTransform reads pageBox.
			XRect2 box = InitializeBoxes(writer, page);
			InitializeTransform(writer.GetMatrix(), box, scaleX, scaleY);
			XRect2 pageRect = XRect2.FromSpan(pageBox.Left, pageBox.Bottom, pageBox.Width, pageBox.Height);
			// Margins here are those held at construction, before LoadPageData sets them.
			XRect2 marginRect = XRect2.FromSpan(margins.Left, margins.Bottom, margins.Width, margins.Height);
			writer.ResetState(transform, pageRect, marginRect);
		}

		public void Dispose()
		{
		}

		private XRect2 InitializeBoxes(NativeStateWriter writer, PageRef page)
		{
			// The converter's height comes from the bleed box, else the media box, else stays at
			// its 792 default.
			if (page.BleedBox != null)
			{
				unitConverter = new UnitConverter(page.BleedBox.Height);
			}
			else if (page.MediaBox != null)
			{
				unitConverter = new UnitConverter(page.MediaBox.Height);
			}
			// Crop box is preferred over media box; with neither, an exception is thrown.
			XRect2 box = ((page.CropBox != null) ? page.CropBox : page.MediaBox);
			if (box == null)
			{
				throw new InvalidOperationException(ManifestStrings.ResolveString(-42294339));
			}
			// Trim box and then art box overwrite the chosen box's values in place, so the art box
			// wins when both exist.
			if (page.TrimBox != null)
			{
				box.CopyFrom(page.TrimBox);
			}
			if (page.ArtBox != null)
			{
				box.CopyFrom(page.ArtBox);
			}
			pageBox = ComputePageBox(box, page);
			return box;
		}

		private XRect2 ComputePageBox(XRect2 box, PageRef page)
		{
			// Sizes are scaled by the user unit, swapped when rotated and each capped at 1584.
			// Example: a rotated 612 by 792 box gives 792 wide by 612 high; a 2000 by 1000 box
			// gives 1584 by 1000. A box with no positive area yields null.
			if (box != null && box.Width > 0.0 && box.Height > 0.0)
			{
				double scale = page.GetUserUnit();
				double width = box.Width * scale;
				double height = box.Height * scale;
				double pageWidth = Math.Min(1584.0, isRotated ? height : width);
				double pageHeight = Math.Min(1584.0, isRotated ? width : height);
				return XRect2.FromSpan(box.Left * scale, box.Bottom * scale, pageWidth, pageHeight);
			}
			return null;
		}

		private void InitializeTransform(AffineTransform source, XRect2 box, double scaleX, double scaleY)
		{
			// The caller's scale goes on the diagonal; when the cap shrank the page, a further
			// scale of page size over box size is added, e.g. 1584/2000 = 0.792.
			transform = new AffineMatrix3(scaleX, 0.0, 0.0, scaleY, 0.0, 0.0);
			if (box.Width != pageBox.Width || box.Height != pageBox.Height)
			{
				transform.ScaleWithOffset(pageBox.Width / box.Width, pageBox.Height / box.Height);
			}
			// Copied before the writer's matrix is appended, so it holds only the scaling part.
			inverseTransform = transform.Clone();
			transform.Append(source.NativeMatrix, source);
		}

		public void LoadPageData(LayoutState state)
		{
			// Margins must be set before AdjustColumns, which reads the paddings.
			columns = state.TakePages();
			ApplyMargins(state.GetLeft(), state.GetTop(), state.GetRight(), state.GetBottom());
			AdjustColumns();
		}

		private void ApplyMargins(double left, double top, double right, double bottom)
		{
			// Top and bottom are halved first. Each value above 18 is rounded down to a multiple
			// of 18 and capped at 72; smaller values leave the margin as it was. Example: 50 gives
			// 36; a top of 200 halves to 100, rounds to 90, caps at 72. Left goes to Top, right to
			// Left, bottom to Right, top to Bottom.
			bottom *= 0.5;
			top *= 0.5;
			if (left > 18.0)
			{
				margins.Top = Math.Min((int)(left / 18.0) * 18, 72.0);
			}
			if (right > 18.0)
			{
				margins.Left = Math.Min((int)(right / 18.0) * 18, 72.0);
			}
			if (bottom > 18.0)
			{
				margins.Right = Math.Min((int)(bottom / 18.0) * 18, 72.0);
			}
			if (top > 18.0)
			{
				margins.Bottom = Math.Min((int)(top / 18.0) * 18, 72.0);
			}
		}

		private void AdjustColumns()
		{
			if (columns.Length == 0)
			{
				return;
			}
			for (int index = 0; index < columns.Length; index++)
			{
				// The first column starts at the top and left paddings; a single column also takes
				// the last-column branch.
				if (index == 0)
				{
					columns[index].Bottom = GetPaddingTop();
					columns[index].Left = GetPaddingLeft();
					if (columns.Length > 1)
					{
						// The right edge grows by at most 3 and stays 1 short of the next column:
						// Right 200 with next Left 202 becomes 201.
						columns[index].Right = Math.Min(columns[index + 1].Left - 1.0, columns[index].Right + 3.0);
					}
				}
				if (index == columns.Length - 1)
				{
					// The last column reaches page width minus right padding and page height minus
					// bottom padding.
					columns[index].Right = GetPageWidth() - GetPaddingRight();
					columns[index].Top = GetPageHeight() - GetPaddingBottom();
				}
				if (index > 0 && index < columns.Length - 1)
				{
					columns[index].Right = Math.Min(columns[index + 1].Left - 1.0, columns[index].Right + 3.0);
				}
			}
		}

		public void WritePageXml(XmlBuilder builder, XmlDocument document)
		{
			XmlElement section = builder.CreateElement(document, GetPageElement(), builder.CreateSpec(ManifestStrings.ResolveString(-42238036)));
			// Size is written as unsigned twips, so a negative size becomes 0; the margins below
			// use signed twips.
			XmlElement size = builder.CreateElementWithAttributes(document, section, builder.CreateSpec(ManifestStrings.ResolveString(-42238017)), new XmlBuilder.XmlNodeSpec[3]
			{
				builder.CreateSpec(ManifestStrings.ResolveString(-42238072), InvariantNumbers.FormatNumber(UnitConverter.ToUnsignedTwips(GetPageWidth()))),
				builder.CreateSpec(ManifestStrings.ResolveString(-42238074), InvariantNumbers.FormatNumber(UnitConverter.ToUnsignedTwips(GetPageHeight()))),
				builder.CreateSpec(ManifestStrings.ResolveString(-42238052), InvariantNumbers.FormatNumber(sizeCode))
			});
			if (isRotated)
			{
				size.SetAttributeNode(builder.CreateAttribute(document, ManifestStrings.ResolveString(-42237975), ManifestStrings.ResolveString(-42237960)));
			}
			builder.CreateElementWithAttributes(document, section, builder.CreateSpec(ManifestStrings.ResolveString(-42238008)), new XmlBuilder.XmlNodeSpec[7]
			{
				builder.CreateSpec(ManifestStrings.ResolveString(-42237990), InvariantNumbers.FormatNumber(UnitConverter.ToTwips(GetPaddingTop()))),
				builder.CreateSpec(ManifestStrings.ResolveString(-42237994), InvariantNumbers.FormatNumber(UnitConverter.ToTwips(GetPaddingRight()))),
				builder.CreateSpec(ManifestStrings.ResolveString(-42238944), InvariantNumbers.FormatNumber(UnitConverter.ToTwips(GetPaddingBottom()))),
				builder.CreateSpec(ManifestStrings.ResolveString(-42238925), InvariantNumbers.FormatNumber(UnitConverter.ToTwips(GetPaddingLeft()))),
				builder.CreateSpec(ManifestStrings.ResolveString(-42238964), ManifestStrings.ResolveString(-42046743)),
				builder.CreateSpec(ManifestStrings.ResolveString(-42238945), ManifestStrings.ResolveString(-42046743)),
				builder.CreateSpec(ManifestStrings.ResolveString(-42238866), ManifestStrings.ResolveString(-42046743))
			});
			WriteColumns(builder, section, document);
		}

		private void WriteColumns(XmlBuilder builder, XmlElement section, XmlDocument document)
		{
			if (columns == null || columns.Length <= 1)
			{
				return;
			}
			XmlElement cols = builder.CreateElementWithAttributes(document, section, builder.CreateSpec(ManifestStrings.ResolveString(-42238855)), Array.Empty<XmlBuilder.XmlNodeSpec>());
			cols.SetAttributeNode(builder.CreateAttribute(document, ManifestStrings.ResolveString(-42238902), InvariantNumbers.FormatNumber(columns.Length)));
			cols.SetAttributeNode(builder.CreateAttribute(document, ManifestStrings.ResolveString(-42238906), ManifestStrings.ResolveString(-42046743)));
			for (int i = 0; i < columns.Length; i++)
			{
				XmlElement column = builder.CreateElementWithAttributes(document, cols, builder.CreateSpec(ManifestStrings.ResolveString(-42238891)), new XmlBuilder.XmlNodeSpec[1]
				{
					builder.CreateSpec(ManifestStrings.ResolveString(-42238072), InvariantNumbers.FormatNumber(UnitConverter.ToTwips(columns[i].Width)))
				});
				if (i != columns.Length - 1)
				{
					// Every column but the last gets the gap to the next column as spacing: Right
					// 201 and next Left 230 give 29 points, written as 580 twips.
					column.SetAttributeNode(builder.CreateAttribute(document, ManifestStrings.ResolveString(-42238815), InvariantNumbers.FormatNumber(UnitConverter.ToTwips(columns[i + 1].Left - columns[i].Right))));
				}
			}
		}

		public double GetPaddingLeft()
		{
			return margins.Left;
		}

		public double GetPaddingRight()
		{
			return margins.Right;
		}

		public double GetPaddingTop()
		{
			return margins.Top;
		}

		public double GetPaddingBottom()
		{
			return margins.Bottom;
		}

		public double GetPageWidth()
		{
			return pageBox.Width;
		}

		public double GetPageHeight()
		{
			return pageBox.Height;
		}

		public UnitConverter GetUnitConverter()
		{
			return unitConverter;
		}

		public XmlElement GetPageElement()
		{
			return pageElement;
		}

		public void SetPageElement(XmlElement element)
		{
			pageElement = element;
		}

		public AffineMatrix3 GetTransform()
		{
			return transform;
		}

		public AffineMatrix3 GetInverseTransform()
		{
			return inverseTransform;
		}

		public XRect2[] GetColumns()
		{
			return columns;
		}
	}
