/*
 * Axis-aligned rectangle held as two mutable Vector2 corners: a min point (left, top) and a max
 * point (right, bottom). Every getter and setter reads through these two corners. Edge setters
 * move one corner coordinate alone, while SetX, SetY and Offset shift both corners so the size
 * stays the same. FitTo, ConstrainTo and ScaleTo resize against a target box that is measured from
 * the origin, scaling coordinates by the ratio of the target's right or bottom to this box's.
 * Parse turns two parsed points into min and max by taking the smaller and larger of each
 * coordinate.
 */
using System;
using WebAlvetor.ImageGlue.Internal;

sealed partial class BoundingBox {
	public BoundingBox () {
		SetMinPoint (new Vector2 ());
		SetMaxPoint (new Vector2 ());
	}
	public BoundingBox (double width, double height) {
		SetMinPoint (new Vector2 ());
		SetMaxPoint (new Vector2 (width, height));
	}
	/// <summary>
	/// Throws IGException when other is null, and wraps other's corners in new Vector2 objects
	/// instead of reusing the same instances.
	/// </summary>
	public BoundingBox (BoundingBox other) {
		if (other == null) throw IGException.Create (ManifestStrings.ResolveString (-42400018));
		SetMinPoint (new Vector2 (other.GetMinPoint ()));
		SetMaxPoint (new Vector2 (other.GetMaxPoint ()));
	}
	/// <summary>
	/// Width and height are added to the min corner, so (10, 20, 30, 40) gives right 40 and bottom
	/// 60.
	/// </summary>
	public BoundingBox (double x, double y, double width, double height) {
		SetMinPoint (new Vector2 (x, y));
		SetMaxPoint (new Vector2 (GetMinPoint ().GetX () + width, GetMinPoint ().GetY () + height));
	}
	/// <summary>
	/// Both corners start at the default Vector2 so Parse has points to write into; Parse throws if
	/// the text does not yield two points.
	/// </summary>
	internal BoundingBox (string value) {
		SetMinPoint (new Vector2 ());
		SetMaxPoint (new Vector2 ());
		Parse (value);
	}
	/// <summary>
	/// Left, top, width and height are each rounded separately, so the rectangle's right edge can
	/// differ from the rounded right edge of the box.
	/// </summary>
	internal System.Drawing.Rectangle ToRectangle () {
		return new System.Drawing.Rectangle (GeneralUtilities.RoundToInt (GetLeft ()), GeneralUtilities.RoundToInt (GetTop ()), GeneralUtilities.RoundToInt (GetWidth ()), GeneralUtilities.RoundToInt (GetHeight ()));
	}
	/// <summary>
	/// Needs exactly two points; a null result or any other count throws IGException with the input
	/// text in the message. The points may come in either order: (5, 8) and (1, 2) give left 1,
	/// right 5, top 2 and bottom 8.
	/// </summary>
	public void Parse (string value) {
		Vector2[] points_ = Vector2.ParseMany (value);
		if (points_ != null && points_.Length == 2) {
			SetLeft (Math.Min (points_[0].GetX (), points_[1].GetX ()));
			SetRight (Math.Max (points_[0].GetX (), points_[1].GetX ()));
			SetTop (Math.Min (points_[0].GetY (), points_[1].GetY ()));
			SetBottom (Math.Max (points_[0].GetY (), points_[1].GetY ()));
			return;
		}
		throw IGException.Create (string.Format (ManifestStrings.ResolveString (-42400064), value));
	}
	public double GetY () {
		return GetMinPoint ().GetY ();
	}
	/// <summary>
	/// Moves the bottom by the same amount as the top so the height is kept: with top 10 and bottom
	/// 50, SetY(30) gives y_ = -20 and bottom 70.
	/// </summary>
	public void SetY (double value) {
		double y_ = GetMinPoint ().GetY () - value;
		GetMinPoint ().SetY (value);
		Vector2 max_ = GetMaxPoint ();
		max_.SetY (max_.GetY () - y_);
	}
	public double GetX () {
		return GetMinPoint ().GetX ();
	}
	public void SetX (double x) {
		double x_ = GetMinPoint ().GetX () - x;
		GetMinPoint ().SetX (x);
		Vector2 max_ = GetMaxPoint ();
		max_.SetX (max_.GetX () - x_);
	}
	public double GetTop () {
		return GetMinPoint ().GetY ();
	}
	/// <summary>
	/// Moves only the top edge, so the bottom stays put and the height changes.
	/// </summary>
	public void SetTop (double value) {
		GetMinPoint ().SetY (value);
	}
	public double GetLeft () {
		return GetMinPoint ().GetX ();
	}
	public void SetLeft (double value) {
		GetMinPoint ().SetX (value);
	}
	public double GetBottom () {
		return GetMaxPoint ().GetY ();
	}
	public void SetBottom (double value) {
		GetMaxPoint ().SetY (value);
	}
	public double GetRight () {
		return GetMaxPoint ().GetX ();
	}
	public void SetRight (double value) {
		GetMaxPoint ().SetX (value);
	}
	public double GetWidth () {
		return GetRight () - GetLeft ();
	}
	/// <summary>
	/// Places the right edge relative to the current left; the size is not stored, so a later
	/// SetLeft changes the width again.
	/// </summary>
	public void SetWidth (double value) {
		SetRight (GetLeft () + value);
	}
	public double GetHeight () {
		return GetBottom () - GetTop ();
	}
	public void SetHeight (double value) {
		SetBottom (GetTop () + value);
	}
	/// <summary>
	/// Goes through SetX and SetY, so both corners move and the size is unchanged.
	/// </summary>
	public void Offset (double dx, double dy) {
		SetX (GetX () + dx);
		SetY (GetY () + dy);
	}
	/// <summary>
	/// Positive dx and dy pull every edge inward, so width shrinks by 2*dx; negative values grow
	/// the box.
	/// </summary>
	public void Inflate (double dx, double dy) {
		SetTop (GetTop () + dy);
		SetBottom (GetBottom () - dy);
		SetLeft (GetLeft () + dx);
		SetRight (GetRight () - dx);
	}
	/// <summary>
	/// Leaves left and top at 0, with right and bottom equal to the width and height.
	/// </summary>
	internal void MoveToOrigin () {
		Offset (-GetX (), -GetY ());
	}
	/// <summary>
	/// horizontal and vertical are fractions of the spare space: 0 aligns to other's left or top, 1
	/// to its right or bottom, and 0.5 centres. Each share is truncated to int before other's edge
	/// is added, and the sum is added to the current position. For example, width 20 at x 0 into
	/// other with left 100 and width 50 at 0.5 gives (int)15 + 100 = 115.
	/// </summary>
	public void AlignTo (BoundingBox other, double horizontal, double vertical) {
		Offset ((int) (horizontal * (other.GetWidth () - GetWidth ())) + other.GetLeft (), (int) (vertical * (other.GetHeight () - GetHeight ())) + other.GetTop ());
	}
	/// <summary>
	/// Each edge is clamped on its own; if the boxes do not overlap, the result can have a negative
	/// width or height.
	/// </summary>
	public void ClipTo (BoundingBox other) {
		if (GetTop () < other.GetTop ()) SetTop (other.GetTop ());
		if (GetLeft () < other.GetLeft ()) SetLeft (other.GetLeft ());
		if (GetBottom () > other.GetBottom ()) SetBottom (other.GetBottom ());
		if (GetRight () > other.GetRight ()) SetRight (other.GetRight ());
	}
	/// <summary>
	/// Works on a copy of other moved to the origin, so only other's size matters. An empty or
	/// negative target collapses this box to zero. A box reaching past the target's right or bottom
	/// is shrunk through ConstrainTo; otherwise the box is enlarged only when zoomIn is true.
	/// </summary>
	public void FitTo (BoundingBox other, bool zoomIn) {
		BoundingBox target_ = new BoundingBox (other);
		target_.MoveToOrigin ();
		if (target_.GetRight () <= 0 || target_.GetBottom () <= 0) {
			SetRight (0);
			SetBottom (0);
			SetLeft (0);
			SetTop (0);
		}
		if (GetRight () > target_.GetRight () || GetBottom () > target_.GetBottom ()) {
			ConstrainTo (target_);
			return;
		}
		if (zoomIn) ScaleTo (target_);
	}
	/// <summary>
	/// Scales coordinates about the origin and keeps the bottom-to-right ratio. The first branch
	/// fits the right edge, and the second fits the bottom if the box is still too tall. Right 200
	/// and bottom 100 into 100x100 gives newHeight 100*100/200 = 50, so the second branch is
	/// skipped. A zero right or bottom skips the divisions by it.
	/// </summary>
	public void ConstrainTo (BoundingBox other) {
		if (GetRight () > other.GetRight () || GetBottom () > other.GetBottom ()) {
			double newWidth_ = 0;
			double newHeight_ = 0;
			if (GetRight () > other.GetRight ()) {
				newWidth_ = other.GetRight ();
				if (GetRight () != 0) newHeight_ = other.GetRight () * GetBottom () / GetRight ();
				if (GetBottom () != 0) SetTop (GetTop () * newHeight_ / GetBottom ());
				if (GetRight () != 0) SetLeft (GetLeft () * newWidth_ / GetRight ());
				SetBottom (newHeight_);
				SetRight (newWidth_);
			}
			if (GetBottom () > other.GetBottom ()) {
				newHeight_ = other.GetBottom ();
				if (GetBottom () != 0) newWidth_ = other.GetBottom () * GetRight () / GetBottom ();
				if (GetBottom () != 0) SetTop (GetTop () * newHeight_ / GetBottom ());
				if (GetRight () != 0) SetLeft (GetLeft () * newWidth_ / GetRight ());
				SetBottom (newHeight_);
				SetRight (newWidth_);
			}
		}
	}
	/// <summary>
	/// Always applies, whether it grows or shrinks the box. Right becomes other's right and bottom
	/// scales by the same factor: right 50 and bottom 25 against target right 200 give bottom 100.
	/// Left and top are scaled by the same ratios.
	/// </summary>
	public void ScaleTo (BoundingBox other) {
		double newWidth_ = other.GetRight ();
		double newHeight_ = GetRight () != 0 ? other.GetRight () * GetBottom () / GetRight () : 0;
		if (GetBottom () != 0) SetTop (GetTop () * newHeight_ / GetBottom ());
		if (GetRight () != 0) SetLeft (GetLeft () * newWidth_ / GetRight ());
		SetBottom (newHeight_);
		SetRight (newWidth_);
	}
	/// <summary>
	/// Rounds both corner points in place and changes nothing else.
	/// </summary>
	public void Reset () {
		minPoint_.Round ();
		maxPoint_.Round ();
	}
	public Vector2 GetMinPoint () {
		return minPoint_;
	}
	public void SetMinPoint (Vector2 value) {
		minPoint_ = value;
	}
	public Vector2 GetMaxPoint () {
		return maxPoint_;
	}
	public void SetMaxPoint (Vector2 value) {
		maxPoint_ = value;
	}
	/// <summary>
	/// GetMinPoint and GetMaxPoint return these instances themselves, so a caller that changes a
	/// returned point changes the box.
	/// </summary>
	Vector2 minPoint_;
	Vector2 maxPoint_;
}
