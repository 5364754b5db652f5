/*
 * Models an SVG linear gradient element: the constructor reads the x1, y1, x2 and y2 attributes,
 * and MergeWithParent fills any that are absent from a referenced parent gradient or from
 * defaults. GetUpdatedStops depends on that merge having run, because it calls ToPixels on all
 * four ends. It stretches the gradient axis far past both original ends, storing the new ends in
 * the x1..y2 properties. It then remaps every stop offset onto the longer axis, so the areas
 * outside the original span are padded with the end colors. Until GetUpdatedStops runs, those
 * properties read 0, 0, 1, 0.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf8.SVG.Attributes;

namespace WebAlvetor.ABCpdf8.SVG.Elements
{
    internal sealed class LinearGradient : Gradient
    {
        /// <summary>
        /// The mScaled fields hold the stretched axis computed by GetUpdatedStops, not the raw
        /// attribute values.
        /// </summary>
        private double mScaledX1;
        public double x1
        {
            get { return mScaledX1; }
        }
        private double mScaledY1;
        public double y1
        {
            get { return mScaledY1; }
        }

        /// <summary>
        /// Ends left null here are filled by MergeWithParent from the parent gradient, or else
        /// with defaults that give a horizontal gradient from 0 to 1.
        /// </summary>
        private LengthAttribute mx1 = null;
        private LengthAttribute my1 = null;
        private LengthAttribute mx2 = null;
        private LengthAttribute my2 = null;

        private double mScaledX2 = 1;
        public double x2
        {
            get { return mScaledX2; }
        }
        private double mScaledY2;
        public double y2
        {
            get { return mScaledY2; }
        }

        public LinearGradient(string parentGradientId, SVGElement parentObject) :
            base(parentObject, new ReparsedStyles())
        {
            mParentGradientId = parentGradientId;
            Read();
        }

        protected override Gradient MergeWithParent()
        {
            // The mLoaded flag makes the merge run once. Both paths return null, so callers of
            // this override never get a gradient object back.
            if (mLoaded)
                return null;

            // If the referenced gradient is not a LinearGradient, the cast gives null, and every
            // end that is still missing takes its default.
            LinearGradient parentGrad = base.MergeWithParent() as LinearGradient;

            if (mx1 == null)
                mx1 = (parentGrad != null ? parentGrad.mx1 : null) ?? new LengthAttribute(0);
            if (my1 == null)
                my1 = (parentGrad != null ? parentGrad.my1 : null) ?? new LengthAttribute(0);
            if (mx2 == null)
                mx2 = (parentGrad != null ? parentGrad.mx2 : null) ?? new LengthAttribute(1);
            if (my2 == null)
                my2 = (parentGrad != null ? parentGrad.my2 : null) ?? new LengthAttribute(0);

            mLoaded = true;
            return null;
        }

        public override void Read()
        {
            // Only attributes that are present are stored; absent ones stay null so that
            // MergeWithParent can tell them apart.
            string x1 = mReader.GetAttribute("x1");
            if (x1 != null)
                mx1 = new LengthAttribute(x1);

            string y1 = mReader.GetAttribute("y1");
            if (y1 != null)
                my1 = new LengthAttribute(y1);

            string x2 = mReader.GetAttribute("x2");
            if (x2 != null)
                mx2 = new LengthAttribute(x2);

            string y2 = mReader.GetAttribute("y2");
            if (y2 != null)
                my2 = new LengthAttribute(y2);

            base.Read();
        }

        public override List<GradientStop> GetUpdatedStops()
        {
            List<GradientStop> final = new List<GradientStop>();

            // A single stop is returned unchanged, and no stops gives an empty list; neither case
            // touches the scaled ends.
            if (mStops.Count == 1)
                final.Add(mStops[0]);

            if (mStops.Count <= 1)
                return final;

            double expansion = 1;
            double oldX1;
            double oldY1;
            double oldX2;
            double oldY2;
            // In bounding-box units, ToPixels(1.0) treats the lengths as fractions of the box. For
            // x1=0 and x2=1 on one line, the distance is 1 and the expansion is 2. The ends then
            // move to -2 and 3, an axis 5 times the original length.
            if (UseBBoxUnits)
            {
                oldX1 = mx1.ToPixels(1.0);
                oldY1 = my1.ToPixels(1.0);
                oldX2 = mx2.ToPixels(1.0);
                oldY2 = my2.ToPixels(1.0);

                // expand from the old points to twice the distance and correct for stretching
                double distance = Distance(oldX1, oldY1, oldX2, oldY2);
                expansion = 2 / distance;
            }
            else
            {
                // In user space, the expansion is the page diagonal divided by the gradient
                // length. For a 300x400 page, the diagonal is 500, so a gradient 100 long gets an
                // expansion of 5 and an axis 11 times as long.
                oldX1 = mx1.ToPixels(mDoc.DocRect.Width);
                oldY1 = my1.ToPixels(mDoc.DocRect.Height);
                oldX2 = mx2.ToPixels(mDoc.DocRect.Width);
                oldY2 = my2.ToPixels(mDoc.DocRect.Height);

                // expand from the old points to twice the distance and correct for stretching
                XRect size = mDoc.DocRect;
                double distance = Distance(size.Left, size.Bottom, size.Right, size.Top);
                expansion = distance / Distance(oldX1, oldY1, oldX2, oldY2);
            }

            // Each end is pushed outward by the gradient vector times the expansion, so the axis
            // becomes (2 * expansion + 1) times its original length.
            mScaledX1 = oldX1 - (oldX2 - oldX1) * expansion;
            mScaledY1 = oldY1 - (oldY2 - oldY1) * expansion;
            mScaledX2 = oldX2 + (oldX2 - oldX1) * expansion;
            mScaledY2 = oldY2 + (oldY2 - oldY1) * expansion;

            // The first pending stop is pinned at offset 0 with the first stop's color, so the
            // stretched area before the original start gets that color.
            GradientStop lastStop = mStops[0];
            if (lastStop.Offset != 0.0)
                lastStop = lastStop.ShallowCopy(0.0);

            // When true, lastStop is pending and has not yet been added to the result list.
            bool lastWasShallow = true;

            for (int n = 0; n < mStops.Count; ++n)
            {
                // adjust for both floating point weirdness and gradients that have a 
                // stop > 1
                double stopOffset = Math.Min(1.0, mStops[n].Offset);

                //stop = c * 2k + k
                //stop = k(2c + 1)
                //k = stop / (2c + 1)
                double newOffset = (stopOffset + expansion) / (2 * expansion + 1);
                // With an expansion of 2, a stop at offset 0 maps to (0 + 2) / 5 = 0.4 and one at
                // offset 1 maps to 0.6. A new offset less than 0.001 past the previous one
                // replaces the pending stop: it keeps the earlier offset and takes the newer
                // color.
                if (newOffset < lastStop.Offset + 0.001)
                {
                    // equal stops get glitchy, we can accept the loss in accuracy to avoid it
                    lastStop = mStops[n].ShallowCopy(lastStop.Offset);
                    lastWasShallow = true;
                }
                else
                {
                    // only add if we didn't create a better approximation on our
                    // last pass
                    if (lastWasShallow)
                        final.Add(lastStop);

                    // Snapping near-one offsets to exactly 1 makes the next check end the loop
                    // without emitting a sliver stop.
                    if (newOffset > 0.999)
                        newOffset = 1.0;

                    lastStop = mStops[n].ShallowCopy(newOffset);
                    final.Add(lastStop);
                    lastWasShallow = false;

                    if (newOffset >= 1.0)
                        break;

                    // A source stop at or beyond 1 ends the loop. Unless it is the last stop, the
                    // last source color is queued at the same offset, and the code after the loop
                    // adds it.
                    if (stopOffset >= 1.0)
                    {
                        if (n + 1 >= mStops.Count)
                            break;

                        lastStop = mStops[mStops.Count - 1].ShallowCopy(newOffset);
                        lastWasShallow = true;
                        break;
                    }
                }
            }

            // If the list ends before 1, any pending stop is added first and then a copy of it at
            // offset 1, which fills the stretched tail with the final color.
            if (lastStop.Offset < 1.0)
            {
                if (lastWasShallow)
                    final.Add(lastStop);

                final.Add(lastStop.ShallowCopy(1.0));
            }

            return final;
        }
    }

}
