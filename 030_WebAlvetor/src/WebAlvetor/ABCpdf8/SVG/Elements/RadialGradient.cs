/*
 * Holds a radial gradient's centre, focus and radius lengths, read from the element with defaults
 * of 0.5, and turns its stops into a list fitted to an enlarged radius. GetUpdatedStops resolves
 * the lengths against the unit box or the document rectangle and stores the results for the cx,
 * cy, fx, fy and r properties. It then grows the radius to reach far enough and rescales each stop
 * offset to match.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf8.SVG.Attributes;

namespace WebAlvetor.ABCpdf8.SVG.Elements {
	internal sealed class RadialGradient : Gradient {
		double mScaledCX;
		double mScaledCY;
		double mScaledFX;
		double mScaledFY;

		public double cx { get { return mScaledCX; } }
		public double cy { get { return mScaledCY; } }
		public double fx { get { return mScaledFX; } }
		public double fy { get { return mScaledFY; } }
		public double r { get { return mScaledR; } }

		LengthAttribute mcx = 0;
		LengthAttribute mcy = 0;
		LengthAttribute mfx = 0;
		LengthAttribute mfy = 0;
		LengthAttribute mr = 1;

		double mScaledR=1;

		/// <summary>
		/// Read runs during construction, so the attributes are parsed before any caller sees the
		/// object.
		/// </summary>
		public RadialGradient(string parentGradientId, SVGElement parentObject) : base(parentObject, new ReparsedStyles()) {
			mParentGradientId = parentGradientId;
			Read();
		}
		/// <summary>
		/// Runs once per object through mLoaded and returns null on every path; it fills only the
		/// fields that are still null, taking them from a RadialGradient parent.
		/// </summary>
		protected override Gradient MergeWithParent() {
			if (mLoaded) return null;
			RadialGradient parent = base.MergeWithParent() as RadialGradient;
			if (parent != null) {
				if (mcx == null) mcx = parent.mcx ?? new LengthAttribute(0);
				if (mcy == null) mcy = parent.mcy ?? new LengthAttribute(0);
				if (mfx == null) mfx = parent.mfx ?? new LengthAttribute(1);
				if (mfy == null) mfy = parent.mfy ?? new LengthAttribute(0);
				if (mr == null) mr = parent.mr ?? new LengthAttribute(0);
			}
			mLoaded = true;
			return null;
		}
		public override void Read() {
			string att = mReader.GetAttribute("cx");
			if (att != null) mcx = LengthAttribute.Parse(att); else mcx = new LengthAttribute("0.5");
			att = mReader.GetAttribute("cy");
			if (att != null) mcy = LengthAttribute.Parse(att); else mcy = new LengthAttribute("0.5");
			att = mReader.GetAttribute("fx");
			// Without fx, the focus shares the centre's LengthAttribute object.
			if (att != null) mfx = LengthAttribute.Parse(att); else mfx = mcx;
			att = mReader.GetAttribute("fy");
			if (att != null) mfy = LengthAttribute.Parse(att); else mfy = mcy;
			att = mReader.GetAttribute("r");
			if (att != null) mr = LengthAttribute.Parse(att); else mr = new LengthAttribute("0.5");
			base.Read();
		}
		public override List<GradientStop> GetUpdatedStops() {
			List<GradientStop> stops = new List<GradientStop>();
			if (mStops.Count == 1) stops.Add(mStops[0]);
			// No stops gives an empty list, and a single stop is returned unscaled.
			if (mStops.Count <= 1) return stops;
			double scale = 1.0;
			if (UseBBoxUnits) {
				mScaledR = mr.ToPixels(1.0);
				mScaledCX = mcx.ToPixels(1.0);
				mScaledCY = mcy.ToPixels(1.0);
				mScaledFX = mfx.ToPixels(1.0);
				mScaledFY = mfy.ToPixels(1.0);
				// For example, r = 0.5 gives scale 4, so the radius becomes 2.
				scale = 2.0 / mScaledR;
			} else {
				mScaledR = mr.ToPixels(Math.Sqrt(mDoc.DocRect.Width * mDoc.DocRect.Width + mDoc.DocRect.Height * mDoc.DocRect.Height) / Math.Sqrt(2));
				mScaledCX = mcx.ToPixels(mDoc.DocRect.Width);
				mScaledCY = mcy.ToPixels(mDoc.DocRect.Height);
				mScaledFX = mfx.ToPixels(mDoc.DocRect.Width);
				mScaledFY = mfy.ToPixels(mDoc.DocRect.Height);

				XRect r = mDoc.DocRect;
				double d0 = Math.Max(Distance(mScaledCX, mScaledCY, r.Left, r.Bottom), Distance(mScaledCX, mScaledCY, r.Left, r.Top));
				double d1 = Math.Max(Distance(mScaledCX, mScaledCY, r.Right, r.Bottom), Distance(mScaledCX, mScaledCY, r.Right, r.Top));
				double dist = Math.Max(d0, d1);
				// The distance to the farthest corner is divided by the radius: a corner 400 away
				// with radius 100 gives scale 4.
				scale = dist / mScaledR;
			}
			// Scale never shrinks the radius; at 1 or below, the offsets stay as they are.
			if (scale > 1) {
				mScaledR *= scale;
			} else {
				scale = 1;
			}
// convert to list of stops
			GradientStop last = mStops[0];
			if (last.Offset != 0) last = last.ShallowCopy(0);
			bool first = true;
			for (int n = 0; n < mStops.Count; n++) {
				double end = Math.Min(1, mStops[n].Offset);
				// Offsets are capped at 1 and then divided by scale, so with scale 4 an offset of
				// 1 lands at 0.25; stops less than 0.001 past the previous one collapse onto it.
				double adjustedEnd = end / scale;
				if (adjustedEnd < (last.Offset + 0.001)) {
					last = (mStops[n].Offset == last.Offset) ? mStops[n] : mStops[n].ShallowCopy(last.Offset);
					first = true;
				} else {
					if (first) stops.Add(last);
					if (adjustedEnd > 0.999) adjustedEnd = 1;
					last = (mStops[n].Offset == adjustedEnd) ? mStops[n] : mStops[n].ShallowCopy(adjustedEnd);
					stops.Add(last);
					first = false;
					if (adjustedEnd >= 1) break;
					if (end >= 1) {
						if (n + 1 < mStops.Count) {
							last = mStops[mStops.Count - 1];
							if (last.Offset != adjustedEnd) last = last.ShallowCopy(adjustedEnd);
						}
						break;
					}
				}
			}
			// Pads to offset 1 with a copy of the final stop, so the band past the old radius
			// keeps that stop.
			if (last.Offset < 1) {
				if (first) stops.Add(last);
				stops.Add(last.ShallowCopy(1));
			}
			return stops;
		}
	}
}
