/*
 * An axis-aligned rectangle stored as two IGPoint corners, top-left and bottom-right, with its
 * edges, width and height all derived from them. Setting X or Y moves the whole rectangle, while
 * setting Top, Left, Bottom or Right moves only that edge, so the width or height changes. The
 * String form is "left,top,right,bottom" in invariant culture, and parsing it puts the corners in
 * order. The scaling methods resize this rectangle in place, keeping its aspect ratio, against a
 * limit rectangle whose origin has been moved to zero.
 */
using System;
using System.Drawing;
using System.Globalization;
using WebAlvetor.ABCpdf8;

namespace WebAlvetor.ImageGlue.Internal {
	/// <summary>
	/// inRect wrapper for Iglib
	/// </summary>
    internal sealed class IGRect {
        public IGRect() { TopLeft = new IGPoint(); BottomRight = new IGPoint(); }
        public IGRect(double inWidth, double inHeight) { TopLeft = new IGPoint(); BottomRight = new IGPoint(inWidth, inHeight); }
		/// <summary>
		/// Builds new corner points from the source's corners instead of sharing the source's point
		/// objects.
		/// </summary>
		public IGRect(IGRect inRect) {
			if(inRect == null) throw IGException.Create("Argument cannot be null: inRect");
			TopLeft = new IGPoint(inRect.TopLeft);
			BottomRight = new IGPoint(inRect.BottomRight);
		}
		/// <summary>
		/// Width and height are added to left and top, so (10, 20, 30, 40) gives right 40 and
		/// bottom 60.
		/// </summary>
		public IGRect(double inLeft, double inTop, double inWidth, double inHeight) {
			TopLeft = new IGPoint(inLeft, inTop);
			BottomRight = new IGPoint(TopLeft.X + inWidth, TopLeft.Y + inHeight);
		}
		// non public
		internal IGRect(string inRect) {TopLeft = new IGPoint(); BottomRight = new IGPoint(); String = inRect;}
		/// <summary>
		/// Each of left, top, width and height goes through Utils.ToInt32 on its own.
		/// </summary>
		internal	Rectangle Rectangle {get {return new Rectangle(Utils.ToInt32(Left), Utils.ToInt32(Top),
														   Utils.ToInt32(Width), Utils.ToInt32(Height));}}
		//
		public string String {
			get { return string.Format(NumberFormatInfo.InvariantInfo, "{0},{1},{2},{3}", Left, Top, Right, Bottom); }
			// Throws unless IGPoint.ToPoints yields exactly two points; min/max puts the corners
			// in order, so "50,60,10,20" gives left 10, top 20, right 50, bottom 60.
			set { IGPoint[] inPoint = IGPoint.ToPoints(value);
				  if(inPoint != null && inPoint.Length == 2) {
					Left = Math.Min(inPoint[0].X, inPoint[1].X);
					Right = Math.Max(inPoint[0].X, inPoint[1].X);
					Top = Math.Min(inPoint[0].Y, inPoint[1].Y);
					Bottom = Math.Max(inPoint[0].Y, inPoint[1].Y);
				} else {
					throw IGException.Create(string.Format("Expected two points: {0}", value));
				}
			}
		}
		//
		public double Y {
			get { return TopLeft.Y; }
			// Shifts the bottom by the same amount, so the height is kept: top 10, bottom 30, Y =
			// 15 gives bottom 35.
			set { double shiftY = TopLeft.Y - value; TopLeft.Y = value; BottomRight.Y -= shiftY; }
		}
		public double X {
			get { return TopLeft.X; }
			set { double shiftX = TopLeft.X - value; TopLeft.X = value; BottomRight.X -= shiftX; }
		}
		//
		public double Top {
			get { return TopLeft.Y; }
			set { TopLeft.Y = value; }
		}
		public double Left {
			get { return TopLeft.X; }
			set { TopLeft.X = value; }
		}
		//
		public double Bottom {
			get { return BottomRight.Y; }
			set { BottomRight.Y = value; }
		}
		public double Right {
			get { return BottomRight.X; }
			set { BottomRight.X = value; }
		}
		//
		public double Width {
			get { return Right - Left; }
			// Moves Right and keeps Left.
			set { Right = Left + value; }
		}
		public double Height {
			get { return Bottom - Top; }
			set { Bottom = Top + value; }
		}
		//
		public void Move(double inX, double inY) {X += inX; Y += inY;}
		public void Shrink(double inX, double inY) {
			// Each edge moves inward, so the width drops by 2*inX and the height by 2*inY.
			Top += inY; Bottom -= inY; Left += inX; Right -= inX;
		}
		//
		internal void Zero(){Move(-X, -Y);}
		//
		public void Centre(IGRect inRect, double xshift, double yshift) {
			// Move adds to the current position, so the result is exact only when the rectangle
			// starts at the origin; with xshift 0.5, an inRect width of 100 and an own width of
			// 40, the offset is (int)30 + inRect.Left.
			Move((int)(xshift * (inRect.Width - Width)) + inRect.Left, (int)(yshift * (inRect.Height - Height)) + inRect.Top);
		}
		//
		public void Limit(IGRect inLimitRect) {
			// Clips each edge on its own without moving the rest of the rectangle.
			if(Top < inLimitRect.Top) Top = inLimitRect.Top;
			if(Left < inLimitRect.Left) Left = inLimitRect.Left;
			if(Bottom > inLimitRect.Bottom) Bottom = inLimitRect.Bottom;
			if(Right > inLimitRect.Right) Right = inLimitRect.Right;
		}
		//
		public void ScaleAspectRatio(IGRect mainRect, bool scaleUp){
			IGRect inner = new IGRect(mainRect);
			// Only the size of mainRect counts after zeroing, and the checks against Right/Bottom
			// assume this rectangle sits near the origin.
			inner.Zero();
			if(inner.Right <= 0 || inner.Bottom <= 0) {	// is inner smaller than Main?
				Top = Left = Bottom = Right = 0;
			}
			if(Right > inner.Right || Bottom > inner.Bottom){
				ScaleDownAspectRatio(inner);
			}else{
				// Need to zoom up the image
				if(scaleUp){
					// Scaling up fits the width to the limit first, then ScaleDownAspectRatio
					// trims the height if it now overflows.
					ScaleUpAspectRatio(inner);
					ScaleDownAspectRatio(inner);
				}
			}
		}
		//
		public void ScaleDownAspectRatio(IGRect limitRect){
			// Need to zoom down the image
			if(Right > limitRect.Right || Bottom > limitRect.Bottom){
				double NewRight = 0;
				double NewBottom = 0;
				// For width overflow, the height is scaled by the same ratio: 200x100 into 100x100
				// gives right 100, bottom 50.
				if(Right > limitRect.Right){
					NewRight = limitRect.Right;
					if(Right != 0){
						NewBottom = limitRect.Right * Bottom / Right;
					}
					if(Bottom != 0){
						Top = Top	*
							      NewBottom / Bottom;
					}
					if(Right != 0){
						Left = Left	* NewRight / Right;
					}
					Bottom = NewBottom;
					Right = NewRight;
				}
				// Checked again after the width pass, so a rectangle too tall for the limit is
				// fitted a second time by height.
				if(Bottom > limitRect.Bottom){
					NewBottom = limitRect.Bottom;
					if(Bottom != 0){
						NewRight = limitRect.Bottom * Right / Bottom;
					}
					if(Bottom != 0){
						Top = Top * NewBottom / Bottom;
					}
					if(Right != 0){
						Left = Left	* NewRight / Right;
					}
					Bottom = NewBottom;
					Right = NewRight;
				}
			}
		}
		//
		public void ScaleUpAspectRatio(IGRect limitRect){
			// Need to zoom up the image
			double NewRight = limitRect.Right;
			// Right becomes the limit's right without any check: 50x20 into 100x100 gives 100x40.
			double NewBottom = 0;
			if(Right != 0){
				NewBottom = limitRect.Right * Bottom / Right;
			}
			if(Bottom != 0){
				Top = Top * NewBottom / Bottom;
			}
			if(Right != 0){
				Left = Left * NewRight / Right;
			}
			Bottom = NewBottom;
			Right = NewRight;
		}
		//
		public IGPoint TopLeft {
			get { return mTopLeft; }
			set { mTopLeft = value; }
		}
		public IGPoint BottomRight {
			get { return mBottomRight; }
			set { mBottomRight = value; }
		}
		//
		private IGPoint mTopLeft;
		private IGPoint mBottomRight;
		
	} // end of class IGRect
}
