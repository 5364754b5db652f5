internal sealed partial class IndentedTableWriter<TCodec, TSample>
{
	private static string Text(string name)
	{
		return "IndentedTableWriter." + name;
	}

	private static string Number(double value)
	{
		return InvariantNumbers.FormatNumber(value);
	}

	public void Write(ImageMapWriter<TCodec, TSample> exporter, TCodec codec)
	{
		ReportWriter2 script = exporter.GetMapWriter();
		System.Xml.XmlWriter xml = exporter.GetXmlWriter();
		string element = Text("canvasId") + InvariantNumbers.FormatNumber(exporter.NextSequence());
		string function = Text("loadFunction") + element;
		script.AddEntry(function, exporter.GetPageNumber());
		System.IO.TextWriter writer = script.GetWriter();
		indentLevel++;
		BeginBlock(writer, Text("functionHeader") + function);
		WriteIndented(writer, Text("getCanvas") + element);
		BeginBlock(writer, Text("ifCanvas"));
		WriteIndented(writer, Text("getContext"));
		for (int i = 0; i < shapeCount; i++)
		{
			ShapeLayout<TCodec, TSample> shape = shapes[startIndex + i];
			WriteFill(writer, shape, codec);
			WriteStroke(writer, shape, codec);
		}
		EndBlock(writer);
		EndBlock(writer);
		WriteIndented(writer, string.Empty);
		indentLevel--;
		double width = System.Math.Max(1d, bounds.Width);
		double height = System.Math.Max(1d, bounds.Height);
		xml.WriteStartElement(Text("canvas"));
		xml.WriteAttributeString(Text("id"), element);
		xml.WriteAttributeString(Text("style"), Text("style") + string.Join(",", new string[] { Number(bounds.Left), Number(bounds.Top), Number(width), Number(height), InvariantNumbers.FormatNumber(maxSourceId) }));
		xml.WriteAttributeString(Text("width"), Number(PointsToPixels(width)));
		xml.WriteAttributeString(Text("height"), Number(PointsToPixels(height)));
		xml.WriteString(Text("noCanvasText"));
		xml.WriteFullEndElement();
	}

	private void WriteFill(System.IO.TextWriter writer, ShapeLayout<TCodec, TSample> shape, TCodec codec)
	{
		if (!shape.HasLeadingMark())
			return;
		TileFileWriter tile = shape.GetLeadingMarkData() as TileFileWriter;
		if (tile != null)
		{
			WriteIndented(writer, Text("newFillImage"));
			WriteIndented(writer, Text("fillImageSource") + title + tile.GetFileName());
			BeginBlock(writer, Text("fillImageOnLoad"));
			double width = PointsToPixels(tile.GetScaleX());
			double height = PointsToPixels(tile.GetScaleY());
			bool hasView = tile.GetLeft() != 0 || tile.GetTop() != 0 || tile.GetWidth() != 0 || tile.GetHeight() != 0;
			if (width != tile.GetScaleX() || height != tile.GetScaleY() || hasView)
			{
				WriteIndented(writer, Text("newPatternCanvas"));
				WriteIndented(writer, Text("patternCanvasWidth") + (tile.GetWidth() == 0 ? Number(width) : Number(PointsToPixels(tile.GetScaleX() + tile.GetWidth()))));
				WriteIndented(writer, Text("patternCanvasHeight") + (tile.GetHeight() == 0 ? Number(height) : Number(PointsToPixels(tile.GetScaleY() + tile.GetHeight()))));
				WriteIndented(writer, Text("patternContext"));
				if (hasView)
					WriteIndented(writer, Text("drawFillImageAt") + string.Join(",", new string[] { Number(PointsToPixels(tile.GetLeft())), Number(PointsToPixels(tile.GetTop())), Number(width), Number(height) }));
				else
					WriteIndented(writer, Text("drawFillImage") + Number(width) + "," + Number(height));
				WriteIndented(writer, Text("patternFromCanvas"));
			}
			else
			{
				WriteIndented(writer, Text("patternFromFillImage"));
			}
			WriteIndented(writer, Text("fillStylePattern"));
			codec.WriteTo(this, writer, shape, true, false);
			EndBlock(writer);
		}
		else
		{
			Color32 color = shape.GetLeadingMark().Value;
			WriteIndented(writer, Text("fillStyleColor") + string.Join(",", new string[] { InvariantNumbers.FormatNumber(color.R), InvariantNumbers.FormatNumber(color.G), InvariantNumbers.FormatNumber(color.B), Number(shape.GetSpacing()) }));
			codec.WriteTo(this, writer, shape, true, false);
		}
	}

	private void WriteStroke(System.IO.TextWriter writer, ShapeLayout<TCodec, TSample> shape, TCodec codec)
	{
		if (!shape.HasTrailingMark())
			return;
		if (shape.GetOutline() != null)
		{
			WriteIndented(writer, Text("lineWidth") + Number(PointsToPixels(shape.GetOutlineWidth())));
			WriteIndented(writer, Text("lineCap") + GetLineCap(shape));
			WriteIndented(writer, Text("lineJoin") + GetLineJoin(shape));
		}
		TileFileWriter tile = shape.GetTrailingMarkData() as TileFileWriter;
		if (tile != null)
		{
			WriteIndented(writer, Text("newStrokeImage"));
			WriteIndented(writer, Text("strokeImageSource") + title + tile.GetFileName());
			BeginBlock(writer, Text("strokeImageOnLoad"));
			WriteIndented(writer, Text("patternFromStrokeImage"));
			WriteIndented(writer, Text("strokeStylePattern"));
			codec.WriteTo(this, writer, shape, false, true);
			EndBlock(writer);
		}
		else
		{
			Color32 color = shape.GetTrailingMark().Value;
			WriteIndented(writer, Text("strokeStyleColor") + string.Join(",", new string[] { InvariantNumbers.FormatNumber(color.R), InvariantNumbers.FormatNumber(color.G), InvariantNumbers.FormatNumber(color.B), Number(shape.GetSpacing()) }));
			codec.WriteTo(this, writer, shape, false, true);
		}
	}

	private static string Point(PointD point)
	{
		return Number(PointsToPixels(point.X)) + "," + Number(PointsToPixels(point.Y));
	}

	public void WriteGeometry<FactoryT, FigureT, SegmentT, LineSegmentT, PolyLineSegmentT, BezierSegmentT, PolyBezierSegmentT, QuadraticBezierSegmentT, PolyQuadraticBezierSegmentT, ArcSegmentT, FigureListT, SegmentListT, PointListT>(TCodec codec, System.IO.TextWriter writer, ShapeLayout<TCodec, TSample> shape, bool fill, bool stroke) where FactoryT : IGeometryAlgebra<TSample, FigureT, SegmentT, LineSegmentT, PolyLineSegmentT, BezierSegmentT, PolyBezierSegmentT, QuadraticBezierSegmentT, PolyQuadraticBezierSegmentT, ArcSegmentT, FigureListT, SegmentListT, PointListT>, new() where FigureListT : System.Collections.Generic.IList<FigureT> where SegmentListT : System.Collections.Generic.IList<SegmentT> where PointListT : System.Collections.Generic.IList<PointD>
	{
		FactoryT factory = new FactoryT();
		WriteIndented(writer, Text("beginPath"));
		FigureListT figures = factory.GetFirstList(shape.GetRenderedPath().GetValue());
		foreach (FigureT figure in figures)
		{
			WriteIndented(writer, Text("moveTo") + Point(factory.GetPoint(figure)));
			SegmentListT segments = factory.GetRow(figures, figure);
			foreach (SegmentT segment in segments)
			{
				LineSegmentT line;
				BezierSegmentT bezier;
				PolyLineSegmentT polyLine;
				PolyBezierSegmentT polyBezier;
				if (factory.TryGetSegment4(segment, out line))
				{
					WriteIndented(writer, Text("lineTo") + Point(factory.GetEndPoint22(line)));
				}
				else if (factory.TryGetSegment2(segment, out bezier))
				{
					WriteIndented(writer, Text("bezierCurveTo") + Point(factory.GetControlA22(bezier)) + "," + Point(factory.GetControlB22(bezier)) + "," + Point(factory.GetControlC(bezier)));
				}
				else if (factory.TryGetSegment5(segment, out polyLine))
				{
					foreach (PointD point in factory.Join22(segments, polyLine))
						WriteIndented(writer, Text("lineTo") + Point(point));
				}
				else if (factory.TryGetSegment6(segment, out polyBezier))
				{
					PointListT points = factory.Join22(segments, polyBezier);
					for (int index = 0; index + 3 <= points.Count; index += 3)
						WriteIndented(writer, Text("bezierCurveTo") + Point(points[index]) + "," + Point(points[index + 1]) + "," + Point(points[index + 2]));
				}
				else
				{
					throw new System.InvalidOperationException(Text("unexpectedSegment"));
				}
			}
			if (factory.IsFlagged(figure))
				WriteIndented(writer, Text("closePath"));
		}
		if (fill)
			WriteIndented(writer, Text("fill"));
		if (stroke)
			WriteIndented(writer, Text("stroke"));
	}
}
