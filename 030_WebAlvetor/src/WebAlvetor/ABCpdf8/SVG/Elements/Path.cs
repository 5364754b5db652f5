/*
 * Turns the d attribute of an SVG path element into PDF drawing operators while tracking a
 * bounding box. Read stores the attribute text. ToPDF builds the path into a sub-content, and
 * Parse walks the string with the shared cursor mPos, handing each command letter to a method that
 * pulls its numbers through ReadDouble. Those methods share the current point (mAbsX, mAbsY), the
 * subpath start and the reflected control vector, so they must run in string order. Each one sends
 * a Move, Line or Bezier to mContent and feeds the points it draws to mBbc; quadratic curves and
 * elliptical arcs become cubic Béziers.
 */
using System;
using System.Globalization;

using WebAlvetor.ABCpdf8.SVG.Attributes;

namespace WebAlvetor.ABCpdf8.SVG.Elements
{
	internal sealed class Path : Graphics
	{
		/// <summary>
		/// Created afresh in each ToPDF call; every drawing method adds its end and control points
		/// here.
		/// </summary>
		private BBoxConstructor mBbc; // bbox constructor
		private PDFContent mContent;

		#region Class Attribute Data

		/// <summary>
		/// Index into mData of the next character to read; Parse resets it to zero, and every
		/// branch of its loop advances it.
		/// </summary>
		private int mPos;

		private string mData;
		private LengthAttribute mPathLength;

		#endregion

		private const char COMMAND_NONE = ' ';
		private const char COMMAND_MOVETO = 'M';
		private const char COMMAND_MOVETO_R = 'm';
		private const char COMMAND_LINETO = 'L';
		private const char COMMAND_LINETO_R = 'l';
		private const char COMMAND_HOR_LINETO = 'H';
		private const char COMMAND_HOR_LINETO_R = 'h';
		private const char COMMAND_VER_LINETO = 'V';
		private const char COMMAND_VER_LINETO_R = 'v';
		private const char COMMAND_CURVETO_R = 'c';
		private const char COMMAND_CURVETO_S = 'C';
		private const char COMMAND_SMOOTH_CURVETO_R = 's';
		private const char COMMAND_SMOOTH_CURVETO_S = 'S';
		private const char COMMAND_QUADRATIC_CURVETO_R = 'q';
		private const char COMMAND_QUADRATIC_CURVETO_S = 'Q';
		private const char COMMAND_SMOOTH_QUADRATIC_CURVETO_R = 't';
		private const char COMMAND_SMOOTH_QUADRATIC_CURVETO_S = 'T';
		private const char COMMAND_ARC_R = 'a';
		private const char COMMAND_ARC_S = 'A';
		private const char COMMAND_CLOSE = 'z';
		private const char COMMAND_CLOSE_S = 'Z';
		private const char COMMAND_COMMA = ',';

		private const char COMMAND_LOWER_C = 'c';
		private const char COMMAND_UPPER_C = 'C';
		private const char COMMAND_LOWER_E = 'e';
		private const char COMMAND_UPPER_E = 'E';
		private const char COMMAND_LOWER_Q = 'q';
		private const char COMMAND_UPPER_Q = 'Q';
		private const char COMMAND_LOWER_S = 's';
		private const char COMMAND_UPPER_S = 'S';
		private const char COMMAND_LOWER_T = 't';
		private const char COMMAND_UPPER_T = 'T';
		private const char COMMAND_MINUS = '-';
		private const char COMMAND_PLUS = '+';
		private const char COMMAND_POINT = '.';

		/// <summary>
		/// Only d and pathLength are kept. The reader is returned to the element node after the
		/// attribute scan.
		/// </summary>
		public override void Read()
		{
			base.Read();

			if (mReader.HasAttributes == true)
			{
				string Value = "";

				while (mReader.MoveToNextAttribute())
				{
					Value = mReader.Value;

					switch (mReader.Name)
					{
						case "d":
							mData = Value;
							break;
						case "pathLength":
							mPathLength = LengthAttribute.Parse(Value);
							break;
						default:
							break;
					}
				}

				mReader.MoveToElement();
			}
		}

		private double mAbsX = 0;
		private double mAbsY = 0;

		/// <summary>
		/// Vector from the last curve's final control point to its end point; smooth commands add
		/// it to the current point to mirror that control point.
		/// </summary>
		private double mReflectedX = 0;
		private double mReflectedY = 0;

		/// <summary>
		/// Letter of the command before the one now being parsed; smooth commands check it before
		/// reflecting, and bare numbers repeat it.
		/// </summary>
		private char mLastCommand;

		/// <summary>
		/// Start of the current subpath, saved by each move and restored by ClosePath.
		/// </summary>
		private double mInitialX = 0;
		private double mInitialY = 0;

		public Path(SVGElement parent) : base(parent, new Graphics.ReparsedStyles())
		{
			mElementType = "path";
			Read();
		}

		/// <summary>
		/// The path is built into a separate sub-content so it is appended to content only when
		/// SetStyle reports something to paint. mBBox is set before SetStyle and Paint run, and
		/// attribute style overrides are undone at the end.
		/// </summary>
		public sealed override void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
		{
			SVGElement.ReparsedStyles res = attributes == null ? null : this.ReparseStyle(attributes);

			content.SaveState();

			mBbc = new BBoxConstructor();

			PDFContent pathContent = content.CreateSubContent();

			Parse(pathContent);

			mBBox = mBbc.BBox;

			PaintOperation paintOp = SetStyle(content);

			if (paintOp != PaintOperation.None)
				content.AddContent(pathContent); //paint only what was used

			Paint(content, paintOp);

			if (res != null)
				this.UndoReparseStyle(res);
		}

		/// <summary>
		/// If d was never set, nothing is drawn and mBbc stays empty. Each pass handles one
		/// position: whitespace and commas advance mPos by one, command methods consume their
		/// letter and numbers through ReadDouble, and any other character throws.
		/// </summary>
		private void Parse(PDFContent content)
		{
			if (mData == null) return;

			mContent = content;

			// pcmdID lags one pass behind: at the top of each pass it is copied into mLastCommand
			// before being replaced. So for "C…S…", mLastCommand is C when the S is handled.
			char pcmdID = COMMAND_NONE;
			mPos = 0;
			mAbsX = 0;
			mAbsY = 0;
			mLastCommand = COMMAND_NONE;

			while (mPos < mData.Length)
			{
				char cmdID = mData[mPos];

				if (pcmdID != COMMAND_NONE)
					if (char.IsLetter(pcmdID))
						mLastCommand = pcmdID;

				if (char.IsLetter(cmdID))
					pcmdID = cmdID;

				// A number with no letter before it repeats the last command, so "L1 2 3 4" draws
				// two lines. After a move it continues as a line of the same kind.
				if (char.IsDigit(cmdID) || cmdID == COMMAND_MINUS || cmdID == COMMAND_POINT)
					if (mLastCommand != COMMAND_NONE)
						cmdID = mLastCommand == COMMAND_MOVETO ? COMMAND_LINETO
							: mLastCommand == COMMAND_MOVETO_R ? COMMAND_LINETO_R
							: mLastCommand;

				switch (cmdID)
				{
					case COMMAND_MOVETO:
						MoveTo();
						break;
					case COMMAND_MOVETO_R:
						moveTo();
						break;
					case COMMAND_LINETO:
						LineTo();
						break;
					case COMMAND_LINETO_R:
						lineTo();
						break;
					case COMMAND_HOR_LINETO:
						HorLineTo();
						break;
					case COMMAND_HOR_LINETO_R:
						horLineTo();
						break;
					case COMMAND_VER_LINETO:
						VerLineTo();
						break;
					case COMMAND_VER_LINETO_R:
						verLineTo();
						break;
					case COMMAND_CURVETO_R:
						curveTo();
						break;
					case COMMAND_CURVETO_S:
						CurveTo();
						break;
					case COMMAND_SMOOTH_CURVETO_R:
						smoothCurveTo();
						break;
					case COMMAND_SMOOTH_CURVETO_S:
						SmoothCurveTo();
						break;
					case COMMAND_QUADRATIC_CURVETO_R:
						quadraticCurveTo();
						break;
					case COMMAND_QUADRATIC_CURVETO_S:
						QuadraticCurveTo();
						break;
					case COMMAND_SMOOTH_QUADRATIC_CURVETO_R:
						smoothQCurveTo();
						break;
					case COMMAND_SMOOTH_QUADRATIC_CURVETO_S:
						SmoothQCurveTo();
						break;
					case COMMAND_ARC_R:
						arcTo();
						break;
					case COMMAND_ARC_S:
						ArcTo();
						break;
					// Both cases close the same way; ClosePath itself steps past the one-character
					// letter, since it reads no numbers.
					case COMMAND_CLOSE:
						ClosePath();
						break;
					case COMMAND_CLOSE_S:
						ClosePath();
						break;
					case '\n':
						mPos++;
						break;
					case '\r':
						mPos++;
						break;
					case ' ':
						mPos++;
						break;
					case '\t':
						mPos++;
						break;
					case COMMAND_COMMA:
						mPos++;
						break;
					default:
						throw new Exception("Invalid path data");
				}
			}

		}

		/// <summary>
		/// Reads doubles out of data string
		/// </summary>
		/// <returns>parsed double</returns>
		private double ReadDouble()
		{
			// Skips to the first digit, '-' or '.', then extends the token over digits, '.',
			// 'e'/'E', and a sign only where it directly follows e or E. Any other '-' ends the
			// token, so "10-5" yields 10 and leaves mPos on the '-', while "1e-3" reads whole.
			// Running out of numeric characters throws "Invalid path data".
			while (mPos < mData.Length && !Char.IsDigit(mData[mPos]) && mData[mPos] != COMMAND_MINUS && mData[mPos] != COMMAND_POINT)
				mPos++;

			int strpos = mPos + 1;

			while (strpos < mData.Length)
			{
				if (strpos <= 0 ||
					((mData[strpos] != COMMAND_MINUS
					&& mData[strpos] != COMMAND_PLUS)
					|| (mData[strpos - 1] != COMMAND_UPPER_E && mData[strpos - 1] != COMMAND_LOWER_E)))
				{
					// A lone minus followed by whitespace is joined to the digits after it. "- 5"
					// scans on to the 5, and the spaces are stripped before parsing, giving -5.
					if (mPos + 1 == strpos && mData[mPos] == COMMAND_MINUS && mData[strpos] == ' ')
					{
						do
							strpos++;
						while (strpos < mData.Length && Char.IsWhiteSpace(mData[strpos]));

						if (strpos >= mData.Length)
							break;
					}

					if (!Char.IsDigit(mData[strpos]) && mData[strpos] != COMMAND_POINT && mData[strpos] != COMMAND_LOWER_E && mData[strpos] != COMMAND_UPPER_E)
						break;
				}

				strpos++;
			}

			if (mData.Length == mPos)
				if (strpos > mPos)
					throw new Exception("Invalid path data");

			string tmp = mData.Substring(mPos, strpos - mPos);

			tmp = tmp.Replace(" ", "");

			// Invariant culture keeps '.' as the decimal separator whatever the thread's culture
			// is.
			double ret = double.Parse(tmp, NumberFormatInfo.InvariantInfo);
			mPos = strpos;

			return ret;
		}

		private void SaveInitialPoint()
		{
			mInitialX = mAbsX;
			mInitialY = mAbsY;
		}

		private void RestoreInitialPoint()
		{
			mAbsX = mInitialX;
			mAbsY = mInitialY;
		}

		/// <summary>
		/// move to relative
		/// </summary>
		private void moveTo()
		{
			// The current point starts at (0,0) on each Parse, so a leading "m5 5" lands at (5,5)
			// just like an absolute move.
			mAbsX += ReadDouble();
			mAbsY += ReadDouble();
			mContent.Move(mAbsX, mAbsY);
			mBbc.AddPoint(mAbsX, mAbsY);

			// The move's point becomes the subpath start that ClosePath returns to.
			SaveInitialPoint();
		}

		/// <summary>
		/// move to absolute
		/// </summary>
		private void MoveTo()
		{
			mAbsX = ReadDouble();
			mAbsY = ReadDouble();
			mContent.Move(mAbsX, mAbsY);
			mBbc.AddPoint(mAbsX, mAbsY);

			SaveInitialPoint();
		}

		/// <summary>
		/// line to relative
		/// </summary>
		private void lineTo()
		{
			mAbsX += ReadDouble();
			mAbsY += ReadDouble();
			mContent.Line(mAbsX, mAbsY);
			mBbc.AddPoint(mAbsX, mAbsY);
		}

		/// <summary>
		/// line to absolute
		/// </summary>
		private void LineTo()
		{
			mAbsX = ReadDouble();
			mAbsY = ReadDouble();
			mContent.Line(mAbsX, mAbsY);
			mBbc.AddPoint(mAbsX, mAbsY);
		}

		/// <summary>
		/// horizontal line to relative
		/// </summary>
		private void horLineTo()
		{
			// Only x changes; y keeps the current value, so "h10" from (2,3) draws to (12,3).
			mAbsX += ReadDouble();
			mContent.Line(mAbsX, mAbsY);
			mBbc.AddPoint(mAbsX, mAbsY);
		}

		/// <summary>
		/// horizontal line to absolute
		/// </summary>
		private void HorLineTo()
		{
			mAbsX = ReadDouble();
			mContent.Line(mAbsX, mAbsY);
			mBbc.AddPoint(mAbsX, mAbsY);
		}

		/// <summary>
		/// vertical line to relative
		/// </summary>
		private void verLineTo()
		{
			mAbsY += ReadDouble();
			mContent.Line(mAbsX, mAbsY);
			mBbc.AddPoint(mAbsX, mAbsY);
		}
	
		/// <summary>
		/// vertical line to absolute
		/// </summary>
		private void VerLineTo()
		{
			mAbsY = ReadDouble();
			mContent.Line(mAbsX, mAbsY);
			mBbc.AddPoint(mAbsX, mAbsY);
		}

		/// <summary>
		/// contolled curve to relative
		/// </summary>
		private void curveTo()
		{
			// All four control values are offset from the start point, not the new end. From
			// (10,10), "c 1 2 3 4 5 6" gives controls (11,12) and (13,14) and the end point
			// (15,16).
			double x1 =  mAbsX + ReadDouble();
			double y1 =  mAbsY + ReadDouble();
			double x2 =  mAbsX + ReadDouble();
			double y2 =  mAbsY + ReadDouble();
			mAbsX += ReadDouble();
			mAbsY += ReadDouble();
			mReflectedX = mAbsX - x2;
			mReflectedY = mAbsY - y2;

			mContent.Bezier(x1, y1, x2, y2, mAbsX, mAbsY);
			mBbc.AddPoint(mAbsX, mAbsY);
			mBbc.AddPoint(x1, y1);
			mBbc.AddPoint(x2, y2);
		}

		/// <summary>
		/// controlled curve to absolute
		/// </summary>
		private void CurveTo()
		{
			double x1 =  ReadDouble();
			double y1 =  ReadDouble();
			double x2 =  ReadDouble();
			double y2 =  ReadDouble();
			mAbsX = ReadDouble();
			mAbsY = ReadDouble();
			mReflectedX = mAbsX - x2;
			mReflectedY = mAbsY - y2;

			mContent.Bezier(x1, y1, x2, y2, mAbsX, mAbsY);
			mBbc.AddPoint(mAbsX, mAbsY);
			mBbc.AddPoint(x1, y1);
			mBbc.AddPoint(x2, y2);
		}

		/// <summary>
		/// smooth curve relative
		/// </summary>
		private void smoothCurveTo()
		{
			double x1, y1;

			// The mirror is used only right after C, c, S or s; otherwise the first control point
			// is the current point. A curve ending at (10,10) with second control (8,6) leaves
			// (2,4), so the next first control is (12,14).
			if (mLastCommand == COMMAND_LOWER_C || mLastCommand == COMMAND_UPPER_C || mLastCommand == COMMAND_LOWER_S || mLastCommand == COMMAND_UPPER_S)
			{
				x1 = mAbsX + mReflectedX;
				y1 = mAbsY + mReflectedY;
			}
			else
			{
				x1 = mAbsX;
				y1 = mAbsY;
			}

			double x2 = mAbsX + ReadDouble();
			double y2 = mAbsY + ReadDouble();
			mAbsX += ReadDouble();
			mAbsY += ReadDouble();
			mReflectedX = mAbsX - x2;
			mReflectedY = mAbsY - y2;

			mContent.Bezier(x1, y1, x2, y2, mAbsX, mAbsY);
			mBbc.AddPoint(mAbsX, mAbsY);
			mBbc.AddPoint(x1, y1);
			mBbc.AddPoint(x2, y2);
		}

		/// <summary>
		/// smooth curve abosulte
		/// </summary>
		private void SmoothCurveTo()
		{
			double x1, y1;

			if (mLastCommand == COMMAND_LOWER_C || mLastCommand == COMMAND_UPPER_C || mLastCommand == COMMAND_LOWER_S || mLastCommand == COMMAND_UPPER_S)
			{
				x1 = mAbsX + mReflectedX;
				y1 = mAbsY + mReflectedY;
			}
			else
			{
				x1 = mAbsX;
				y1 = mAbsY;
			}

			double x2 = ReadDouble();
			double y2 = ReadDouble();
			mAbsX = ReadDouble();
			mAbsY = ReadDouble();
			mReflectedX = mAbsX - x2;
			mReflectedY = mAbsY - y2;

			mContent.Bezier(x1, y1, x2, y2, mAbsX, mAbsY);
			mBbc.AddPoint(mAbsX, mAbsY);
			mBbc.AddPoint(x1, y1);
			mBbc.AddPoint(x2, y2);
		}

		// x0 = current x
		// y0 = current y
		// x1 = x1
		// y1 = y1
		// x2 = x2
		// y2 = y2
		// x3 = x3
		// y3 - y3
		//
		// x1 = x0, y1 = y0, + 2/3 * x1 - x0, y1 - y0
		// x2 = x3, y2 = y3, + 2/3 * x1 - x3, y1 - y3

		/// <summary>
		/// quadratic curve relative
		/// </summary>
		private void quadraticCurveTo()
		{
			// The start point is kept because mAbsX moves to the end before the cubic controls are
			// worked out.
			double currX = mAbsX;
			double currY = mAbsY;

			double x1 = mAbsX + ReadDouble();
			double y1 = mAbsY + ReadDouble();
			mAbsX += ReadDouble();
			mAbsY += ReadDouble();
			// Vector from the quadratic control point to the end, kept for a following T or t.
			mReflectedX = mAbsX - x1;
			mReflectedY = mAbsY - y1;

			// Each cubic control lies two-thirds of the way from an end point toward the quadratic
			// control. Start (0,0), control (3,3) and end (6,0) give (2,2) and (4,2).
			double controlPoint1X = currX - 2 * (currX - x1) / 3;
			double controlPoint1Y = currY - 2 * (currY - y1) / 3;

			double controlPoint2X = mAbsX - 2 * (mAbsX - x1) / 3;
			double controlPoint2Y = mAbsY - 2 * (mAbsY - y1) / 3;

			mContent.Bezier(controlPoint1X, controlPoint1Y,
							controlPoint2X, controlPoint2Y,
							mAbsX, mAbsY);

			mBbc.AddPoint(mAbsX, mAbsY);
			mBbc.AddPoint(controlPoint1X, controlPoint1Y);
			mBbc.AddPoint(controlPoint2X, controlPoint2Y);
		}

		/// <summary>
		/// quadratic curve absolute
		/// </summary>
		private void QuadraticCurveTo()
		{
			double currX = mAbsX;
			double currY = mAbsY;

			double x1 = ReadDouble();
			double y1 = ReadDouble();
			mAbsX = ReadDouble();
			mAbsY = ReadDouble();
			mReflectedX = mAbsX - x1;
			mReflectedY = mAbsY - y1;

			double controlPoint1X = currX - 2 * (currX - x1) / 3;
			double controlPoint1Y = currY - 2 * (currY - y1) / 3;

			double controlPoint2X = mAbsX - 2 * (mAbsX - x1) / 3;
			double controlPoint2Y = mAbsY - 2 * (mAbsY - y1) / 3;

			mContent.Bezier(controlPoint1X, controlPoint1Y,
							controlPoint2X, controlPoint2Y,
							mAbsX, mAbsY);

			mBbc.AddPoint(mAbsX, mAbsY);
			mBbc.AddPoint(controlPoint1X, controlPoint1Y);
			mBbc.AddPoint(controlPoint2X, controlPoint2Y);
		}
		// x0 = current x
		// y0 = current y
		// x1 = x1
		// y1 = y1
		// x2 = x2
		// y2 = y2
		// x3 = x3
		// y3 - y3
		//
		// x1 = x0, y1 = y0, + 2/3 * x1 - x0, y1 - y0
		// x2 = x3, y2 = y3, + 2/3 * x1 - x3, y1 - y3

		// x1, y1 as next x1, y1

		/// <summary>
		/// smooth quadratic curve relative
		/// </summary>
		private void smoothQCurveTo()
		{
			double x1, y1;

			// After Q, q, T or t the control point mirrors the previous one through the current
			// point. Otherwise it equals the current point, which makes the segment a straight
			// line.
			if (mLastCommand == COMMAND_LOWER_Q || mLastCommand == COMMAND_UPPER_Q || mLastCommand == COMMAND_LOWER_T || mLastCommand == COMMAND_UPPER_T)
			{
				x1 = mAbsX + mReflectedX;
				y1 = mAbsY + mReflectedY;
			}
			else
			{
				x1 = mAbsX;
				y1 = mAbsY;
			}

			double currX = mAbsX;
			double currY = mAbsY;
			mAbsX += ReadDouble();
			mAbsY += ReadDouble();
			// The new control point is itself reflected for the next T or t, so a run of T
			// commands keeps chaining.
			mReflectedX = mAbsX - x1;
			mReflectedY = mAbsY - y1;

			double controlPoint1X = currX - 2 * (currX - x1) / 3;
			double controlPoint1Y = currY - 2 * (currY - y1) / 3;

			double controlPoint2X = mAbsX - 2 * (mAbsX - x1) / 3;
			double controlPoint2Y = mAbsY - 2 * (mAbsY - y1) / 3;

			mContent.Bezier(controlPoint1X, controlPoint1Y,
							controlPoint2X, controlPoint2Y,
							mAbsX, mAbsY);

			mBbc.AddPoint(mAbsX, mAbsY);
			mBbc.AddPoint(controlPoint1X, controlPoint1Y);
			mBbc.AddPoint(controlPoint2X, controlPoint2Y);
		}

		/// <summary>
		/// smooth quadratic curve absolute
		/// </summary>
		private void SmoothQCurveTo()
		{
			double x1, y1;

			if (mLastCommand == COMMAND_LOWER_Q || mLastCommand == COMMAND_UPPER_Q || mLastCommand == COMMAND_LOWER_T || mLastCommand == COMMAND_UPPER_T)
			{
				x1 = mAbsX + mReflectedX;
				y1 = mAbsY + mReflectedY;
			}
			else
			{
				x1 = mAbsX;
				y1 = mAbsY;
			}

			double currX = mAbsX;
			double currY = mAbsY;
			mAbsX = ReadDouble();
			mAbsY = ReadDouble();
			mReflectedX = mAbsX - x1;
			mReflectedY = mAbsY - y1;

			double controlPoint1X = currX - 2 * (currX - x1) / 3;
			double controlPoint1Y = currY - 2 * (currY - y1) / 3;

			double controlPoint2X = mAbsX - 2 * (mAbsX - x1) / 3;
			double controlPoint2Y = mAbsY - 2 * (mAbsY - y1) / 3;

			mContent.Bezier(controlPoint1X, controlPoint1Y,
				controlPoint2X, controlPoint2Y,
				mAbsX, mAbsY);

			mBbc.AddPoint(mAbsX, mAbsY);
			mBbc.AddPoint(controlPoint1X, controlPoint1Y);
			mBbc.AddPoint(controlPoint2X, controlPoint2Y);
		}

		/// <summary>
		/// arc to relative
		/// </summary>
		private void arcTo()
		{
			double rx = ReadDouble();
			double ry = ReadDouble();
			double xar = ReadDouble();
			double  lfa = ReadDouble();
			double sf = ReadDouble();

			// The start point is captured before the end point overwrites mAbsX.
			double curX = mAbsX;
			double curY = mAbsY;

			mAbsX += ReadDouble();
			mAbsY += ReadDouble();

			Arc(rx, ry, xar, lfa, sf, mAbsX, mAbsY, curX, curY);
		}

		/// <summary>
		/// arc to absolute
		/// </summary>
		private void ArcTo()
		{
			double rx = ReadDouble();
			double ry = ReadDouble();
			double xar = ReadDouble();
			double lfa = ReadDouble();
			double sf = ReadDouble();

			double curX = mAbsX;
			double curY = mAbsY;

			mAbsX = ReadDouble();
			mAbsY = ReadDouble();

			Arc(rx, ry, xar, lfa, sf, mAbsX, mAbsY, curX, curY);
		}

		#region arc code

		/// <summary>
		/// Converts an endpoint arc from (curx, cury) to (x, y) into center form and draws it as
		/// cubic pieces; the caller has already made both points absolute.
		/// </summary>
		public void Arc(double rx, double ry, double xAxisRotation,
			double largeArcFlag, double sweepFlag,
			double x, double y,
			double curx, double cury)
		{
			rx = Math.Abs(rx);
			ry = Math.Abs(ry);

			// A zero radius draws a straight line to the end point.
			if (rx == 0 || ry == 0)
			{
				mContent.Line(x, y);
				mBbc.AddPoint(x, y);
				return;
			}

			// The rotation arrives in degrees and is turned into radians here.
			double sinPhi = Math.Sin(xAxisRotation * (2 * Math.PI / 360));
			double cosPhi = Math.Cos(xAxisRotation * (2 * Math.PI / 360));

			// Compute (x1', y1')
			double dx2 = (curx - x) / 2.0;
			double dy2 = (cury - y) / 2.0;
			double x1dash = cosPhi * dx2 + sinPhi * dy2;
			double y1dash = -sinPhi * dx2 + cosPhi * dy2;

			// Ensure radii are large enough
			double rxsq = rx * rx;
			double rysq = ry * ry;
			double x1sq = x1dash * x1dash;
			double y1sq = y1dash * y1dash;
			double check = x1sq / rxsq + y1sq / rysq;
			// If the endpoints are farther apart than the ellipse can span, both radii are scaled
			// by one factor until they just fit. For example, rx = ry = 1 from (0,0) to (4,0)
			// gives check = 4, so both radii become 2.
			if (check > 1)
			{
				rx = rx * Math.Sqrt(check);
				ry = ry * Math.Sqrt(check);
			}

			// Map the end points onto the unit circle
			double a00 = cosPhi / rx;
			double a01 = sinPhi / rx;
			double a10 = -sinPhi / ry;
			double a11 = cosPhi / ry;
			// This matrix undoes the rotation and divides by the radii, turning the ellipse into a
			// unit circle.
			double x0 = a00 * curx + a01 * cury;
			double y0 = a10 * curx + a11 * cury;
			double x1 = a00 * x + a01 * y;
			double y1 = a10 * x + a11 * y;

			// Compute the center on the unit circle
			double d = (x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0);
			// sfactor scales the perpendicular from the chord midpoint to the center. Clamping at
			// zero puts the center on the midpoint when rounding pushes the chord slightly past a
			// diameter.
			double sfactorSq = 1.0 / d - 0.25;
			if (sfactorSq < 0)
				sfactorSq = 0;
			double sfactor = Math.Sqrt(sfactorSq);
			// Equal flags put the center on the other side of the chord; this picks which of the
			// two candidate circles carries the arc.
			if (sweepFlag == largeArcFlag)
				sfactor = -sfactor;
			double xc = 0.5 * (x0 + x1) - sfactor * (y1 - y0);
			double yc = 0.5 * (y0 + y1) + sfactor * (x1 - x0);

			// Compute the angle start and the angle extent
			double th0 = Math.Atan2(y0 - yc, x0 - xc);
			double th1 = Math.Atan2(y1 - yc, x1 - xc);
			double thArc = th1 - th0;

			// One full turn is added or subtracted so the sweep is positive when sweepFlag is
			// nonzero and negative when it is zero.
			if (thArc < 0 && sweepFlag != 0)
				thArc += 2 * Math.PI;
			else if (thArc > 0 && sweepFlag == 0)
				thArc -= 2 * Math.PI;

			// Splits the arc into equal pieces no wider than 1.5717963267948964 radians each. A
			// half turn (about 3.1416) needs 2 pieces.
			int segments = (int)Math.Ceiling(Math.Abs(thArc / 1.5717963267948964));

			for (int i = 0; i < segments; ++i)
			{
				pathArcSegment(xc, yc, th0 + i * thArc / segments, th0 + (i + 1) * thArc / segments, rx, ry, xAxisRotation);
			}
		}

		/// <summary>
		/// Draws one arc piece as a cubic Bézier. The points are built on the unit circle around
		/// (xc, yc) with handle length t, then mapped back through the radii and rotation, the
		/// inverse of the mapping used in Arc.
		/// </summary>
		private void pathArcSegment(double xc, double yc, double th0, double th1, double rx, double ry, double xAxisRotation)
		{
			double sinTh, cosTh;
			double a00, a01, a10, a11;
			double x1, y1, x2, y2, x3, y3;
			double t;
			double thHalf;

			double sinPhi = Math.Sin(xAxisRotation * (2 * Math.PI / 360));
			double cosPhi = Math.Cos(xAxisRotation * (2 * Math.PI / 360));

			a00 = cosPhi * rx;
			a01 = -sinPhi * ry;
			a10 = sinPhi * rx;
			a11 = cosPhi * ry;

			thHalf = 0.5 * (th1 - th0);
			// For a quarter-circle piece, thHalf is π/4 and t comes to about 0.552.
			t = (8.0 / 3.0) * Math.Sin(thHalf * 0.5) * Math.Sin(thHalf * 0.5) /
				Math.Sin(thHalf);
			x1 = xc + Math.Cos(th0) - t * Math.Sin(th0);
			y1 = yc + Math.Sin(th0) + t * Math.Cos(th0);
			x3 = xc + Math.Cos(th1);
			y3 = yc + Math.Sin(th1);
			x2 = x3 + t * Math.Sin(th1);
			y2 = y3 - t * Math.Cos(th1);

			double tx1 = a00 * x1 + a01 * y1;
			double ty1 = a10 * x1 + a11 * y1;
			double tx2 = a00 * x2 + a01 * y2;
			double ty2 = a10 * x2 + a11 * y2;
			double tx3 = a00 * x3 + a01 * y3;
			double ty3 = a10 * x3 + a11 * y3;

			// Each piece ends where the next begins, so consecutive Bezier calls join without
			// extra moves.
			mContent.Bezier(tx1, ty1, tx2, ty2, tx3, ty3);
			mBbc.AddPoint(tx1, ty1);
			mBbc.AddPoint(tx2, ty2);
			mBbc.AddPoint(tx3, ty3);
		}
		#endregion

		/// <summary>
		/// Close path
		/// </summary>
		private void ClosePath()
		{
			// Relative commands after the close measure from the subpath start, and mPos++ steps
			// past the z or Z.
			RestoreInitialPoint();
			mPos++;
			mContent.Close();
		}
	}
}
