/*
 * Value pair of a start and an end point that GetEntry interpolates for a frame; the
 * single-argument constructor sets both ends to the same value. The equality operators compare
 * both fields, while Equals and GetHashCode use the default struct implementations.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
struct RangePair2 {
    public IntPair Start;
    public IntPair End;
    public RangePair2(IntPair value) {
        Start = value;
        End = value; }


    public RangePair2(IntPair start, IntPair end) {
        this.Start = start;
        End = end; }


    public Point2D GetEntry(ushort frame) {
        return Interpolator.Interpolate(frame, Start, End); }


    public override int GetHashCode() {
        return base.GetHashCode(); }


    public override bool Equals(object other) {
        return base.Equals(other); }


    public static bool operator ==(RangePair2 left, RangePair2 right) {
        return left.Start == right.Start && left.End == right.End; }


    public static bool operator !=(RangePair2 left, RangePair2 right) {
        return left.Start != right.Start || left.End != right.End; } }
