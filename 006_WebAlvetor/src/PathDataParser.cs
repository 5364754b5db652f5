using System;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// Turns path data into move, line and cubic curve calls on a content writer. It tracks the bounds
/// of every point it emits, including control points.
/// </summary>
sealed class PathDataParser : StyledElementBase
{
	BoundsTracker? bounds;
	ContentWriter writer = null!;
	int position;
	string? pathData;
	CssLength? lengthValue;
	double currentX;
	double currentY;
	double controlOffsetX;
	double controlOffsetY;
	char lastCommand;
	double subpathStartX;
	double subpathStartY;

	public PathDataParser(ElementNode2 element) : base(element, new StyleData())
	{
		TagName = ManifestStrings.ResolveString(-42242576);
		Load();
	}

	public override void Load()
	{
		base.Load();
		if (Reader.HasAttributes)
		{
			ExportSettings2 settings = GetContext().GetSettings();
			string attr = string.Empty;
			// If an attribute appears twice, the later value wins.
			while (Reader.MoveToNextAttribute())
			{
				attr = Reader.Value;
				string name = Reader.Name;
				if (name == ManifestStrings.ResolveString(-42041727))
					pathData = attr;
				else if (name == ManifestStrings.ResolveString(-42217580))
					lengthValue = CssLength.Parse(attr, settings);
			}
			// Puts the reader back on the element after walking its attributes.
			Reader.MoveToElement();
		}
	}

	sealed override public void Write(ContentWriter content, ContextHolder context, ScopeStack scopes)
	{
		ElementNode2.PendingState? pending = scopes is null ? null : AdvanceState(scopes);
		content.Concatenate();
		// The tracker must be fresh and filled before Bounds is set. Render runs after that and may
		// depend on it.
		bounds = new BoundsTracker();
		ContentWriter path = content.Clone();
		ParsePath(path);
		Bounds = bounds.GetBounds();
		StyleApplyFlags flags = Render(content);
		// The parsed path is only added when Render reports something to apply.
		if (flags != StyleApplyFlags.None)
			content.AppendContent(path);
		RenderPaint(content, flags);
		if (pending is not null)
			SetPending(pending);
	}

	void ParsePath(ContentWriter target)
	{
		if (pathData is null)
			return;
		writer = target;
		char previousLetter = ' ';
		position = 0;
		currentX = 0;
		currentY = 0;
		lastCommand = ' ';
		while (position < pathData.Length)
		{
			char command = pathData[position];
			if (char.IsLetter(previousLetter))
				lastCommand = previousLetter;
			if (char.IsLetter(command))
				previousLetter = command;
			// A number where a letter is expected repeats the last command. Extra pairs after a
			// move are lines, relative after m and absolute after M.
			if (char.IsDigit(command) || command is '-' || command is '.' || command is '+')
			{
				if (lastCommand is not ' ')
					switch (lastCommand)
					{
					case 'M':
						command = 'L';
						break;

					case 'm':
						command = 'l';
						break;

					default:
						command = lastCommand;
						break;
					}
			}
			int start = position;
			try
			{
				// Handlers do not consume their letter. The first ReadNumber skips it along with
				// any separators.
				switch (command)
				{
				case 'm':
					MoveToRelative();
					break;

				case 'M':
					MoveToAbsolute();
					break;

				case 'l':
					LineToRelative();
					break;

				case 'L':
					LineToAbsolute();
					break;

				case 'h':
					HorizontalRelative();
					break;

				case 'H':
					HorizontalAbsolute();
					break;

				case 'v':
					VerticalRelative();
					break;

				case 'V':
					VerticalAbsolute();
					break;

				case 'c':
					CurveRelative();
					break;

				case 'C':
					CurveAbsolute();
					break;

				case 's':
					SmoothCurveRelative();
					break;

				case 'S':
					SmoothCurveAbsolute();
					break;

				case 'q':
					QuadraticRelative();
					break;

				case 'Q':
					QuadraticAbsolute();
					break;

				case 't':
					SmoothQuadraticRelative();
					break;

				case 'T':
					SmoothQuadraticAbsolute();
					break;

				case 'a':
					ArcRelative();
					break;

				case 'A':
					ArcAbsolute();
					break;

				case 'Z':
				case 'z':
					ClosePath();
					break;

				case '\t':
				case '\n':
				case '\r':
				case ' ':
				case ',':
					position++;
					break;

				default:
					// Unknown characters throw here and are handled by the catch below, so a bad
					// character skips ahead instead of ending the parse.
					throw IGException.Create(ManifestStrings.ResolveString(-42217499));
				}
			}
			catch (Exception)
			{
				// After any failure, jump to the next character from this set. The position always
				// moves past start, even when IndexOfAny returns -1, so the loop cannot stall.
				position = pathData.IndexOfAny(ManifestStrings.ResolveString(-42217534).ToCharArray(), position);
				if (position <= start)
					position = start + 1;
			}
		}
	}

	/// <summary>
	/// Skips to the next sign, digit or dot, then reads an optional sign, digits, an optional
	/// fraction and an optional exponent. "10-5" reads as 10, then -5, and "-1.5e+2" as -150.
	/// </summary>
	double ReadNumber()
	{
		while (position < pathData!.Length && !char.IsDigit(pathData[position]) && pathData[position] is not '-' && pathData[position] is not '.' && pathData[position] is not '+')
			position++;
		int end = position;
		if (end < pathData.Length && pathData[end] is '+' or '-')
			end++;
		while (end < pathData.Length && char.IsDigit(pathData[end]))
			end++;
		if (end < pathData.Length && pathData[end] is '.')
		{
			end++;
			for (; end < pathData.Length; end++)
				if (!char.IsDigit(pathData[end]))
					break;
		}
		if (end < pathData.Length && pathData[end] is 'e' or 'E')
		{
			end++;
			if (end < pathData.Length && pathData[end] is '+' or '-')
				end++;
			while (end < pathData.Length && char.IsDigit(pathData[end]))
				end++;
		}
		if (pathData.Length == position && end > position)
			throw IGException.Create(ManifestStrings.ResolveString(-42217499));
		// Invariant culture keeps '.' as the decimal separator in every locale. If the data ends
		// before a number, the slice is empty and double.Parse throws, which ParsePath catches.
		double value = double.Parse(pathData[position .. end], System.Globalization.NumberFormatInfo.InvariantInfo);
		position = end;
		return value;
	}

	/// <summary>
	/// Records the point that a later close returns to: each move starts a new subpath.
	/// </summary>
	void MarkSubpathStart()
	{
		subpathStartX = currentX;
		subpathStartY = currentY;
	}

	void RestoreSubpathStart()
	{
		// After a close the current point returns to the subpath start, so the next relative
		// command is measured from there.
		currentX = subpathStartX;
		currentY = subpathStartY;
	}

	void MoveToRelative()
	{
		currentX += ReadNumber();
		currentY += ReadNumber();
		writer.MoveTo(currentX, currentY);
		bounds!.IncludePoint(currentX, currentY);
		MarkSubpathStart();
	}

	void MoveToAbsolute()
	{
		currentX = ReadNumber();
		currentY = ReadNumber();
		writer.MoveTo(currentX, currentY);
		bounds!.IncludePoint(currentX, currentY);
		MarkSubpathStart();
	}

	void LineToRelative()
	{
		currentX += ReadNumber();
		currentY += ReadNumber();
		writer.LineTo(currentX, currentY);
		bounds!.IncludePoint(currentX, currentY);
	}

	void LineToAbsolute()
	{
		currentX = ReadNumber();
		currentY = ReadNumber();
		writer.LineTo(currentX, currentY);
		bounds!.IncludePoint(currentX, currentY);
	}

	void HorizontalRelative()
	{
		currentX += ReadNumber();
		writer.LineTo(currentX, currentY);
		bounds!.IncludePoint(currentX, currentY);
	}

	void HorizontalAbsolute()
	{
		currentX = ReadNumber();
		writer.LineTo(currentX, currentY);
		bounds!.IncludePoint(currentX, currentY);
	}

	void VerticalRelative()
	{
		currentY += ReadNumber();
		writer.LineTo(currentX, currentY);
		bounds!.IncludePoint(currentX, currentY);
	}

	void VerticalAbsolute()
	{
		currentY = ReadNumber();
		writer.LineTo(currentX, currentY);
		bounds!.IncludePoint(currentX, currentY);
	}

	void CurveRelative()
	{
		double x1 = currentX + ReadNumber();
		double y1 = currentY + ReadNumber();
		double x2 = currentX + ReadNumber();
		double y2 = currentY + ReadNumber();
		currentX += ReadNumber();
		currentY += ReadNumber();
		// The offset from the second control to the end point is kept so a following S or s can
		// mirror it. A second control at (8,2) and an end at (10,0) give an offset of (2,-2), and
		// the next smooth curve starts its first control at (12,-2).
		controlOffsetX = currentX - x2;
		controlOffsetY = currentY - y2;
		writer.CurveTo(x1, y1, x2, y2, currentX, currentY);
		// The control points are included as well, so the bounds cover the whole curve and may be
		// larger than it.
		bounds!.IncludePoint(currentX, currentY);
		bounds.IncludePoint(x1, y1);
		bounds.IncludePoint(x2, y2);
	}

	void CurveAbsolute()
	{
		double x1 = ReadNumber();
		double y1 = ReadNumber();
		double x2 = ReadNumber();
		double y2 = ReadNumber();
		currentX = ReadNumber();
		currentY = ReadNumber();
		controlOffsetX = currentX - x2;
		controlOffsetY = currentY - y2;
		writer.CurveTo(x1, y1, x2, y2, currentX, currentY);
		bounds!.IncludePoint(currentX, currentY);
		bounds.IncludePoint(x1, y1);
		bounds.IncludePoint(x2, y2);
	}

	void SmoothCurveRelative()
	{
		double x1;
		double y1;
		// When the command before this was not a cubic, the first control is the current point.
		if (lastCommand is 'c' or 'C' or 's' or 'S')
		{
			x1 = currentX + controlOffsetX;
			y1 = currentY + controlOffsetY;
		}
		else
		{
			x1 = currentX;
			y1 = currentY;
		}
		double x2 = currentX + ReadNumber();
		double y2 = currentY + ReadNumber();
		currentX += ReadNumber();
		currentY += ReadNumber();
		controlOffsetX = currentX - x2;
		controlOffsetY = currentY - y2;
		writer.CurveTo(x1, y1, x2, y2, currentX, currentY);
		bounds!.IncludePoint(currentX, currentY);
		bounds.IncludePoint(x1, y1);
		bounds.IncludePoint(x2, y2);
	}

	void SmoothCurveAbsolute()
	{
		double x1;
		double y1;
		if (lastCommand is 'c' or 'C' or 's' or 'S')
		{
			x1 = currentX + controlOffsetX;
			y1 = currentY + controlOffsetY;
		}
		else
		{
			x1 = currentX;
			y1 = currentY;
		}
		double x2 = ReadNumber();
		double y2 = ReadNumber();
		currentX = ReadNumber();
		currentY = ReadNumber();
		controlOffsetX = currentX - x2;
		controlOffsetY = currentY - y2;
		writer.CurveTo(x1, y1, x2, y2, currentX, currentY);
		bounds!.IncludePoint(currentX, currentY);
		bounds.IncludePoint(x1, y1);
		bounds.IncludePoint(x2, y2);
	}

	void QuadraticRelative()
	{
		// The start is saved before currentX and currentY move, because the conversion needs both
		// ends.
		double startX = currentX;
		double startY = currentY;
		double controlX = currentX + ReadNumber();
		double controlY = currentY + ReadNumber();
		currentX += ReadNumber();
		currentY += ReadNumber();
		controlOffsetX = currentX - controlX;
		controlOffsetY = currentY - controlY;
		// The quadratic is drawn as a cubic whose controls lie 2/3 of the way from each end toward
		// the quadratic control. Start (0,0), control (3,3) and end (6,0) give cubic controls
		// (2,2) and (4,2).
		double x1 = startX - (startX - controlX) * 2 / 3;
		double y1 = startY - (startY - controlY) * 2 / 3;
		double x2 = currentX - (currentX - controlX) * 2 / 3;
		double y2 = currentY - (currentY - controlY) * 2 / 3;
		writer.CurveTo(x1, y1, x2, y2, currentX, currentY);
		bounds!.IncludePoint(currentX, currentY);
		bounds.IncludePoint(x1, y1);
		bounds.IncludePoint(x2, y2);
	}

	void QuadraticAbsolute()
	{
		double startX = currentX;
		double startY = currentY;
		double controlX = ReadNumber();
		double controlY = ReadNumber();
		currentX = ReadNumber();
		currentY = ReadNumber();
		controlOffsetX = currentX - controlX;
		controlOffsetY = currentY - controlY;
		double x1 = startX - (startX - controlX) * 2 / 3;
		double y1 = startY - (startY - controlY) * 2 / 3;
		double x2 = currentX - (currentX - controlX) * 2 / 3;
		double y2 = currentY - (currentY - controlY) * 2 / 3;
		writer.CurveTo(x1, y1, x2, y2, currentX, currentY);
		bounds!.IncludePoint(currentX, currentY);
		bounds.IncludePoint(x1, y1);
		bounds.IncludePoint(x2, y2);
	}

	void SmoothQuadraticRelative()
	{
		double controlX;
		double controlY;
		// Only a preceding Q, q, T or t supplies a control to reflect. Otherwise the control is
		// the current point.
		if (lastCommand is 'q' or 'Q' or 't' or 'T')
		{
			controlX = currentX + controlOffsetX;
			controlY = currentY + controlOffsetY;
		}
		else
		{
			controlX = currentX;
			controlY = currentY;
		}
		double startX = currentX;
		double startY = currentY;
		currentX += ReadNumber();
		currentY += ReadNumber();
		controlOffsetX = currentX - controlX;
		controlOffsetY = currentY - controlY;
		double x1 = startX - (startX - controlX) * 2 / 3;
		double y1 = startY - (startY - controlY) * 2 / 3;
		double x2 = currentX - (currentX - controlX) * 2 / 3;
		double y2 = currentY - (currentY - controlY) * 2 / 3;
		writer.CurveTo(x1, y1, x2, y2, currentX, currentY);
		bounds!.IncludePoint(currentX, currentY);
		bounds.IncludePoint(x1, y1);
		bounds.IncludePoint(x2, y2);
	}

	void SmoothQuadraticAbsolute()
	{
		double controlX;
		double controlY;
		if (lastCommand is 'q' or 'Q' or 't' or 'T')
		{
			controlX = currentX + controlOffsetX;
			controlY = currentY + controlOffsetY;
		}
		else
		{
			controlX = currentX;
			controlY = currentY;
		}
		double startX = currentX;
		double startY = currentY;
		currentX = ReadNumber();
		currentY = ReadNumber();
		controlOffsetX = currentX - controlX;
		controlOffsetY = currentY - controlY;
		double x1 = startX - (startX - controlX) * 2 / 3;
		double y1 = startY - (startY - controlY) * 2 / 3;
		double x2 = currentX - (currentX - controlX) * 2 / 3;
		double y2 = currentY - (currentY - controlY) * 2 / 3;
		writer.CurveTo(x1, y1, x2, y2, currentX, currentY);
		bounds!.IncludePoint(currentX, currentY);
		bounds.IncludePoint(x1, y1);
		bounds.IncludePoint(x2, y2);
	}

	void ArcRelative()
	{
		// The order is rx, ry, x-axis rotation in degrees, large-arc flag, sweep flag, then the
		// end point. The flags are read as numbers and only compared with each other and with
		// zero.
		double radiusX = ReadNumber();
		double radiusY = ReadNumber();
		double rotation = ReadNumber();
		double largeArc = ReadNumber();
		double sweep = ReadNumber();
		double startX = currentX;
		double startY = currentY;
		currentX += ReadNumber();
		currentY += ReadNumber();
		ConvertArcToCurves(radiusX, radiusY, rotation, largeArc, sweep, currentX, currentY, startX, startY);
	}

	void ArcAbsolute()
	{
		double radiusX = ReadNumber();
		double radiusY = ReadNumber();
		double rotation = ReadNumber();
		double largeArc = ReadNumber();
		double sweep = ReadNumber();
		double startX = currentX;
		double startY = currentY;
		currentX = ReadNumber();
		currentY = ReadNumber();
		ConvertArcToCurves(radiusX, radiusY, rotation, largeArc, sweep, currentX, currentY, startX, startY);
	}

	public void ConvertArcToCurves(double radiusX, double radiusY, double rotation, double largeArc, double sweep, double endX, double endY, double startX, double startY)
	{
		// Negative radii count as positive. The rotation is converted from degrees to radians.
		radiusX = Math.Abs(radiusX);
		radiusY = Math.Abs(radiusY);
		// A zero radius draws a straight line to the end point.
		if (radiusX == 0 || radiusY == 0)
		{
			writer.LineTo(endX, endY);
			bounds!.IncludePoint(endX, endY);
			return;
		}
		double sin = Math.Sin(rotation * 0.017453292519943295);
		double cos = Math.Cos(rotation * 0.017453292519943295);
		double halfDx = (startX - endX) / 2;
		double halfDy = (startY - endY) / 2;
		double rotatedX = cos * halfDx + sin * halfDy;
		double rotatedY = -sin * halfDx + cos * halfDy;
		double lambda;
		double radiusXSquared = radiusX * radiusX;
		double radiusYSquared = radiusY * radiusY;
		double rotatedXSquared = rotatedX * rotatedX;
		double rotatedYSquared = rotatedY * rotatedY;
		lambda = rotatedXSquared / radiusXSquared + rotatedYSquared / radiusYSquared;
		// A lambda above 1 means the radii are too small to reach the end point. Both radii grow
		// by its square root until the ellipse just fits. For example, rx = ry = 1 with a
		// half-chord of (2,0) gives lambda 4, and both radii become 2.
		if (lambda > 1)
		{
			radiusX *= Math.Sqrt(lambda);
			radiusY *= Math.Sqrt(lambda);
		}
		// This matrix rotates by minus the rotation and divides by the radii, which maps the
		// ellipse onto a unit circle.
		double m00 = cos / radiusX;
		double m01 = sin / radiusX;
		double m10 = -sin / radiusY;
		double m11 = cos / radiusY;
		double x0 = m00 * startX + m01 * startY;
		double y0 = m10 * startX + m11 * startY;
		double x1 = m00 * endX + m01 * endY;
		double y1 = m10 * endX + m11 * endY;
		double distanceSquared;
		distanceSquared = (x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0);
		// In unit space, factor is the center's distance from the chord midpoint per unit of chord
		// length. It is clamped at 0 so rounding on a chord of about one diameter cannot produce
		// NaN.
		double factorSquared = 1 / distanceSquared - 0.25;
		if (factorSquared < 0)
			factorSquared = 0;
		double factor = Math.Sqrt(factorSquared);
		// The two flags choose which of the two possible centers to use.
		if (sweep == largeArc)
			factor = -factor;
		double centerX = 0.5 * (x0 + x1) - factor * (y1 - y0);
		double centerY = 0.5 * (y0 + y1) + factor * (x1 - x0);
		double startAngle = Math.Atan2(y0 - centerY, x0 - centerX);
		double sweepAngle = Math.Atan2(y1 - centerY, x1 - centerX) - startAngle;
		// A nonzero sweep flag forces a positive angle, and a zero flag forces a negative one.
		if (sweepAngle < 0 && sweep != 0)
			sweepAngle += 2 * Math.PI;
		else if (sweepAngle > 0 && sweep == 0)
			sweepAngle -= 2 * Math.PI;
		// The divisor is pi/2 plus 0.001. A quarter turn therefore stays one segment instead of
		// becoming two through rounding, and no segment exceeds about 90 degrees.
		int segments = (int)Math.Ceiling(Math.Abs(sweepAngle / 1.5717963267948964));
		for (int i = 0; i < segments; i++)
			AppendArcSegment(centerX, centerY, startAngle + i * sweepAngle / segments, startAngle + (i + 1) * sweepAngle / segments, radiusX, radiusY, rotation);
	}

	void AppendArcSegment(double centerX, double centerY, double angle0, double angle1, double radiusX, double radiusY, double rotation)
	{
		double sin = Math.Sin(rotation * 0.017453292519943295);
		double cos = Math.Cos(rotation * 0.017453292519943295);
		double m00 = cos * radiusX;
		double m01 = -sin * radiusY;
		double m10 = sin * radiusX;
		double m11 = cos * radiusY;
		double halfAngle = 0.5 * (angle1 - angle0);
		// This equals 4/3 * tan(segment angle / 4). A 90 degree segment gives about 0.5523.
		double handle = 2.6666666666666665 * Math.Sin(halfAngle * 0.5) * Math.Sin(halfAngle * 0.5) / Math.Sin(halfAngle);
		// Points are built on the unit circle around the unit-space center, then mapped back to
		// user space by the forward matrix (rotate and scale).
		double x1 = centerX + Math.Cos(angle0) - handle * Math.Sin(angle0);
		double y1 = centerY + Math.Sin(angle0) + handle * Math.Cos(angle0);
		double x3 = centerX + Math.Cos(angle1);
		double y3 = centerY + Math.Sin(angle1);
		double x2 = x3 + handle * Math.Sin(angle1);
		double y2 = y3 - handle * Math.Cos(angle1);
		double outX1 = m00 * x1 + m01 * y1;
		double outY1 = m10 * x1 + m11 * y1;
		double outX2 = m00 * x2 + m01 * y2;
		double outY2 = m10 * x2 + m11 * y2;
		double outX3 = m00 * x3 + m01 * y3;
		double outY3 = m10 * x3 + m11 * y3;
		writer.CurveTo(outX1, outY1, outX2, outY2, outX3, outY3);
		bounds!.IncludePoint(outX1, outY1);
		bounds!.IncludePoint(outX2, outY2);
		bounds!.IncludePoint(outX3, outY3);
	}

	void ClosePath()
	{
		RestoreSubpathStart();
		// A close reads no numbers, so it must consume its own letter.
		position++;
		writer.ClosePath();
	}
}
