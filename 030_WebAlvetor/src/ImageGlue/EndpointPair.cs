/*
 * Holds the two Point2 endpoints of a segment and produces points between them by passing a ushort
 * fraction to Interpolator.Lerp. The == and != operators compare both endpoints, while Equals and
 * GetHashCode defer to the base value-type behaviour.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Annotations;
using System.Windows.Ink;
using System.Windows.Annotations.Storage;
using System.Windows.Automation;
using System.Printing;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

namespace ImageGlue
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    struct EndpointPair
    {
        public Point2 First;
        public Point2 Second;

        /// <summary>
        /// Both endpoints take the given point, so Lerp receives the same start and end for any
        /// fraction.
        /// </summary>
        public EndpointPair(Point2 point)
        {
            First = point;
            Second = point;
        }

        public EndpointPair(Point2 first, Point2 second)
        {
            First = first;
            Second = second;
        }

        /// <summary>
        /// The fraction is passed through unchanged; Lerp decides how its 0 to 65535 range maps
        /// onto the segment.
        /// </summary>
        public OffsetPoint BuildSegment(ushort fraction)
        {
            return Interpolator.Lerp(fraction, First, Second);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public static bool operator ==(EndpointPair left, EndpointPair right)
        {
            return left.First == right.First && left.Second == right.Second;
        }

        public static bool operator !=(EndpointPair left, EndpointPair right)
        {
            // The exact negation of ==, true as soon as either endpoint differs.
            return left.First != right.First || left.Second != right.Second;
        }
    }
}
