/*
 * Wraps two library XTransform objects: one in image coordinates and one kept in step in PDF
 * coordinates. Each operation is applied to mTransform and, when MirrorToPDF is set, also to
 * mPdfTransform after CoordUtils converts the coordinates. Mirroring can only be switched while
 * the transform is still identity, so both matrices start from the same state; Clone therefore
 * sets the flag before copying the elements. Dispose releases both library objects.
 */
using System;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ImageGlue.Internal;
using GC = System.GC;
using System.Globalization;
using System.Drawing.Drawing2D;

namespace WebAlvetor.ImageGlue6 {
	/// <summary>
	/// wrapper for ABCpdf XTransform
	/// </summary>
	internal sealed class XTransform : IDisposable, ICloneable {
		/// <summary>
		/// Both start in degrees, so the angles given to Rotate and Skew are read as degrees.
		/// </summary>
		public	XTransform(){
			mTransform.AngleUnit = WebAlvetor.ABCpdf8.XTransform.AngleUnitType.Degrees;
			mPdfTransform.AngleUnit = WebAlvetor.ABCpdf8.XTransform.AngleUnitType.Degrees;
		}
		public	XTransform(double m11, double m12, double m21, double m22, double tx, double ty){
			mTransform.AngleUnit = WebAlvetor.ABCpdf8.XTransform.AngleUnitType.Degrees;
			mPdfTransform.AngleUnit = WebAlvetor.ABCpdf8.XTransform.AngleUnitType.Degrees;
			// Sets the six elements m11 m12 m21 m22 tx ty in invariant culture on the image
			// transform only; the PDF transform stays identity.
			mTransform.String = string.Format(NumberFormatInfo.InvariantInfo, "{0} {1} {2} {3} {4} {5}", m11, m12, m21, m22, tx, ty);
		}
		//
		public void Dispose(){
			// The fields are null afterwards, so any later member call other than Dispose throws a
			// NullReferenceException.
			if(mTransform != null){
				mTransform.Dispose();
				mTransform = null;
			}
			if(mPdfTransform != null){
				mPdfTransform.Dispose();
				mPdfTransform = null;
			}
		}
		//
		public object Clone(){
			XTransform clone = new XTransform();
			// MirrorToPDF throws unless the transform is identity, which holds only before String
			// is copied.
			clone.MirrorToPDF = MirrorToPDF;	// has to go first
			clone.String = String;
			if(MirrorToPDF) {
				clone.mPdfTransform.String = mPdfTransform.String;	// or use matrix setter
			}
			return clone;
		}
		//
		public override string ToString() {
			return mTransform.ToString();
		}
		//
		public void Reset(){
			mTransform.Reset();
			if(MirrorToPDF){
				mPdfTransform.Reset();
			}
		}
		//
		public void Invert(){
			mTransform.Invert();
			if(MirrorToPDF){
				mPdfTransform.Invert();
			}
		}
		//
		public void Translate(double x, double y){
			mTransform.Translate(x, y);
			if(MirrorToPDF){
				// Distances are converted with ToPdfW/ToPdfH, while rotate and magnify anchors use
				// ToPdfX/ToPdfY as positions.
				mPdfTransform.Translate(CoordUtils.ToPdfW(x), CoordUtils.ToPdfH(y));
			}
		}
		public void Rotate(double angle){
			Rotate(angle, 0, 0);
		}
		public void Rotate(double angle, double anchorX, double anchorY){
			mTransform.Rotate(angle, anchorX, anchorY);
			if(MirrorToPDF){
                													// negate angle because it's measured CW from the top in pdf 
				mPdfTransform.Rotate(-angle, CoordUtils.ToPdfX(anchorX), CoordUtils.ToPdfY(anchorY));
			}
		}
		public void Magnify(double scaleX, double scaleY){
			Magnify(scaleX, scaleY, 0, 0);
		}
		public void Magnify(double scaleX, double scaleY, double anchorX, double anchorY){
			mTransform.Magnify(scaleX, scaleY, anchorX, anchorY);
			if(MirrorToPDF){
				// Scale factors go through ToPdfScale; the anchors are converted as positions.
				mPdfTransform.Magnify(CoordUtils.ToPdfScale(scaleX), CoordUtils.ToPdfScale(scaleY),
					                  CoordUtils.ToPdfX(anchorX), CoordUtils.ToPdfY(anchorY));
			}
		}
		public void Skew(double skewX, double skewY){
			Skew(skewX, skewY, 0, 0);
		}
		public void Skew(double skewX, double skewY, double anchorX, double anchorY){
			mTransform.Skew(skewX, skewY, anchorX, anchorY);
			if(MirrorToPDF){
				// negate skews because they're measured CCW from the top in pdf 
				mPdfTransform.Skew(CoordUtils.ToPdfScale(-skewX), CoordUtils.ToPdfScale(-skewY),
					               CoordUtils.ToPdfX(anchorX), CoordUtils.ToPdfY(anchorY));
			}
		}
		//
		//
		public	string String { get { return mTransform.String; } set { mTransform.String = value;} }
		//
		public	bool IsIdentity {
			// Each element must be within 0.0001 of identity, so 1.00005 in tm[0] still counts.
			get { double[] tm = mTransform.Elements;
				return ( (tm[0] > 0.9999 && tm[0] < 1.0001) &&
						 (tm[1] > -0.0001 && tm[1] < 0.0001) &&
						 (tm[2] > -0.0001 && tm[2] < 0.0001) &&
						 (tm[3] > 0.9999 && tm[3] < 1.0001) &&
						 (tm[4] > -0.0001 && tm[4] < 0.0001) &&
						 (tm[5] > -0.0001 && tm[5] < 0.0001) );} }
		//
		public	Matrix Matrix {
			get { return mTransform.Matrix; } set { mTransform.Matrix = value; }
		}
		//
		// inverted order to ABCpdf XFuncs
        internal void PreCombine(XTransform inOther) {
			// The image transforms are combined before the mirror check, so when it throws, the
			// image part has already changed.
			PreCombine(mTransform, inOther.mTransform);
			//
			// combine the mirrored transforms - both objects and argument must be mirrored
			if(MirrorToPDF) {
				if(!inOther.MirrorToPDF) throw IGException.Create("Cannot combine PDF transforms");
				PreCombine(mPdfTransform, inOther.mPdfTransform);
			}
		}
		//
		private void PreCombine(WebAlvetor.ABCpdf8.XTransform inFirst, WebAlvetor.ABCpdf8.XTransform inSecond) {
			double[] m1 = inFirst.Elements;
			double[] m2 = inSecond.Elements;
			double[] M = new double[m1.Length];
			// Elements are [a b c d e f] with x' = a*x + c*y + e, and M = m1*m2 applies the second
			// transform first: with m1 a scale of 2 and m2 a translation of 5, M translates by 10.
			M[0] = (m1[0] * m2[0] + m1[2] * m2[1]);
			M[1] = (m1[1] * m2[0] + m1[3] * m2[1]);
			M[2] = (m1[0] * m2[2] + m1[2] * m2[3]);
			M[3] = (m1[1] * m2[2] + m1[3] * m2[3]);
			M[4] = (m2[4] * m1[0] + m2[5] * m1[2] + m1[4]);
			M[5] = (m2[4] * m1[1] + m2[5] * m1[3] + m1[5]);
			inFirst.Elements = M;
		}
		//
		internal void Map(IGRect inRect, IGRect outRect) {
			// The rectangles pass through library XRects via their strings, and the String setter
			// puts the mapped corners back in order.
			WebAlvetor.ABCpdf8.XRect xin = new WebAlvetor.ABCpdf8.XRect(inRect.String);
			WebAlvetor.ABCpdf8.XRect xout = new WebAlvetor.ABCpdf8.XRect(outRect.String);
			mTransform.Map(xin, xout);
			outRect.String = xout.String;
			xin.Dispose();
			xout.Dispose();
		}
		//
		internal bool IsZero {
			get {
				if(!IsIdentity) {	// shortcut
					// A non-identity transform counts as zero when a 100x100 square maps to zero
					// width or height, for example a scale of 0 on x.
					IGRect inRect = new IGRect(100, 100);
					IGRect outRect = new IGRect();
					Map(inRect, outRect);
					return (outRect.Left == outRect.Right || outRect.Top == outRect.Bottom);
				}
				return(false);
			}
		}
		//
		//
		//
		internal	string PdfTransformString { get { return mPdfTransform.String; } }
		//
		internal	bool MirrorToPDF {
			get { return mMirrorToPDF; }
			// Throws unless the image transform is still identity.
			set { if(!IsIdentity) {throw IGException.Create("Can only mirror transformations that are still identity");}
				mMirrorToPDF = value; }
		}
		//
		//
		private	bool mMirrorToPDF = false;
		private WebAlvetor.ABCpdf8.XTransform mTransform = new WebAlvetor.ABCpdf8.XTransform();
		/// <summary>
		/// Holds the PDF-coordinate copy; it changes only while MirrorToPDF is set.
		/// </summary>
		private	WebAlvetor.ABCpdf8.XTransform mPdfTransform = new WebAlvetor.ABCpdf8.XTransform();
	}
}
