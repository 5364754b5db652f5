/*
 * Static numeric helpers: tolerant double comparisons, clamps that saturate and round into
 * fixed-width integer ranges, bit-width estimates for values, pointer arithmetic that branches on
 * pointer size, and a rotation angle taken from a 2x2 matrix. Every member is a pure static
 * function with no shared state, so call order does not matter. GetMaxForBitCount is meant to be
 * called once per value, with the result then passed to GetBitCount.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace WebAlvetor.FlashEngine {
    static class StaticMath {
        /// <summary>
        /// Gap between 1.0 and the next larger double; CompareClose uses it as a relative
        /// tolerance.
        /// </summary>
        public const double DoubleEpsilon = 0.0000000000000002220446049250313;
        public static bool DoubleIsZeroRelativeToOne(double v) {
            return v >= -DoubleEpsilon && v <= DoubleEpsilon;
        }
        public static bool DoubleIsZeroRelativeTo255(double v) {
            // The bound is 255 times DoubleEpsilon.
            return v >= -0.0000000000000566213742558829840 && v <= 0.0000000000000566213742558829840;
        }
        public static bool DoubleIsOne(double v) {
            return v >= 0.9999999999999998 && v <= 1.0000000000000002;
        }
        public static bool DoubleIsZero(double v) {
            // double.Epsilon is the smallest positive subnormal, so this accepts only zero and
            // plus or minus that one value.
            return v >= -double.Epsilon && v <= double.Epsilon;
        }
        /// <summary>
        /// Returns -1, 0 or 1 and treats values whose difference, divided by the larger magnitude,
        /// is at most DoubleEpsilon as equal. Opposite signs settle the result without any
        /// tolerance. Example: v0 = 1 and v1 = 1 + 2e-16 gives a relative difference of about
        /// 2e-16, so the result is 0.
        /// </summary>
        public static int CompareClose(double v0, double v1) {
            if (v0 == v1) {
                return 0;
            }
            if (v0 > 0) {
                if (v1 < 0) {
                    return 1;
                }
                if (v1 == 0) {
                    return DoubleIsZero(v0) ? 0 : 1;
                }
                if (v0 >= v1) {
                    return (Math.Abs(v0 - v1) / v0 <= DoubleEpsilon) ? 0 : 1;
                }
                if (v0 < v1) {
                    return (Math.Abs(v0 - v1) / v1 <= DoubleEpsilon) ? 0 : -1;
                }
                // Reached when v1 is NaN, so a positive v0 sorts above NaN.
                return 1;
            } else if (v0 < 0) {
                if (v1 > 0) {
                    return -1;
                }
                if (v1 == 0) {
                    return DoubleIsZero(v0) ? 0 : -1;
                }
                if (v0 <= v1) {
                    // With v0 <= v1 < 0, both the numerator and the denominator are non-positive,
                    // so the ratio is non-negative.
                    return ((v0 - v1) / v0 <= DoubleEpsilon) ? 0 : -1;
                }
                if (v0 > v1) {
                    return ((v1 - v0) / v1 <= DoubleEpsilon) ? 0 : 1;
                }
                return 1;
            } else {
                if (v0 == 0) {
                    if (!DoubleIsZero(v1)) {
                        return (v1 > 0) ? -1 : 1;
                    }
                    return 0;
                } else {
                    return (double.IsNaN(v1)) ? 0 : -1;
                }
            }
        }
        public static byte ClampToByte(int v) {
            return (v >= 255) ? (byte)255 : ((v <= 0) ? (byte)0 : (byte)v);
        }
        public static byte ClampToByte(float v) {
            // Adding 0.5 before the truncating cast rounds halves up, so 254.5 becomes 255. NaN
            // fails both tests and yields 0.
            return (v >= 255) ? (byte)255 : ((v > 0) ? (byte)(v + 0.5) : (byte)0);
        }
        public static byte ClampToByte(double v) {
            return (v >= 255) ? (byte)255 : ((v > 0) ? (byte)(v + 0.5) : (byte)0);
        }
        public static UInt16 ClampToUInt16(int v) {
            return (v >= 65535) ? (UInt16)65535 : ((v <= 0) ? (UInt16)0 : (UInt16)v);
        }
        public static UInt16 ClampToUInt16(Int64 v) {
            return (v >= 65535) ? (UInt16)65535 : ((v <= 0) ? (UInt16)0 : (UInt16)v);
        }
        public static UInt16 ClampToUInt16(float v) {
            // Math.Round rounds midpoints to even by default, so 2.5 becomes 2, unlike the +0.5
            // rounding in ClampToByte.
            return (v >= 65535) ? (UInt16)65535 : ((v > 0) ? (UInt16)Math.Round(v) : (UInt16)0);
        }
        public static UInt16 ClampToUInt16(double v) {
            return (v >= 65535) ? (UInt16)65535 : ((v > 0) ? (UInt16)Math.Round(v) : (UInt16)0);
        }
        public static Int16 ClampToInt16(float v) {
            return (v >= 32767) ? (Int16)32767 : ((v <= -32768) ? (Int16)(-32768) : (float.IsNaN(v) ? (Int16)0 : (Int16)Math.Round(v)));
        }
        public static Int16 ClampToInt16(double v) {
            return (v >= 32767) ? (Int16)32767 : ((v <= -32768) ? (Int16)(-32768) : (double.IsNaN(v) ? (Int16)0 : (Int16)Math.Round(v)));
        }
        public static int ClampToInt(float v, int bitCount) {
            // The range is the two's-complement range for bitCount bits; for bitCount = 8 it is
            // -128..127.
            int minValue = -(1 << (bitCount - 1));
            int maxValue = (1 << (bitCount - 1)) - 1;
            return (v >= maxValue) ? maxValue : ((v <= minValue) ? minValue : (float.IsNaN(v) ? 0 : (int)Math.Round(v)));
        }
        public static int ClampToInt(double v, int bitCount) {
            int minValue = -(1 << (bitCount - 1));
            int maxValue = (1 << (bitCount - 1)) - 1;
            return (v >= maxValue) ? maxValue : ((v <= minValue) ? minValue : (double.IsNaN(v) ? 0 : (int)Math.Round(v)));
        }
        public static int ClampToInt32(float v) {
            return (v >= 0x7fffffff) ? 0x7fffffff : ((v <= -0x7fffffff) ? (-0x7fffffff - 1) : (float.IsNaN(v) ? 0 : (int)Math.Round(v)));
        }
        public static int ClampToInt32(double v) {
            return (v >= 0x7fffffff) ? 0x7fffffff : ((v <= int.MinValue) ? (-0x7fffffff - 1) : (double.IsNaN(v) ? 0 : (int)Math.Round(v)));
        }
        public static int ClampToInt15(int v) {
            // The range -16384..16383 is the signed 15-bit range; ClampToInt17 and ClampToInt31
            // follow the same pattern.
            return (v >= 16383) ? 16383 : ((v <= -16384) ? (-16384) : v);
        }
        public static int ClampToInt15(float v) {
            return (v >= 16383) ? 16383 : ((v <= -16384) ? (-16384) : (float.IsNaN(v) ? 0 : (int)Math.Round(v)));
        }
        public static int ClampToInt15(double v) {
            return (v >= 16383) ? 16383 : ((v <= -16384) ? (-16384) : (double.IsNaN(v) ? 0 : (int)Math.Round(v)));
        }
        public static int ClampToInt17(int v) {
            return (v >= 65535) ? 65535 : ((v <= -65536) ? (-65536) : v);
        }
        public static int ClampToInt17(float v) {
            return (v >= 65535) ? 65535 : ((v <= -65536) ? (-65536) : (float.IsNaN(v) ? 0 : (int)Math.Round(v)));
        }
        public static int ClampToInt17(double v) {
            return (v >= 65535) ? 65535 : ((v <= -65536) ? (-65536) : (double.IsNaN(v) ? 0 : (int)Math.Round(v)));
        }
        public static int ClampToInt31(int v) {
            return (v >= 1073741823) ? 1073741823 : ((v <= -1073741824) ? (-1073741824) : v);
        }
        public static int ClampToInt31(float v) {
            return (v >= 1073741823) ? 1073741823 : ((v <= -1073741824) ? (-1073741824) : (float.IsNaN(v) ? 0 : (int)Math.Round(v)));
        }
        public static int ClampToInt31(double v) {
            return (v >= 1073741823) ? 1073741823 : ((v <= -1073741824) ? (-1073741824) : (double.IsNaN(v) ? 0 : (int)Math.Round(v)));
        }
        public static double ClampWithinNonNegativeUnit(double v) {
            return (v >= 1) ? 1 : ((v > 0) ? v : 0);
        }
        /// <summary>
        /// Saturates to plus or minus 1 and otherwise divides by scale. For example, with scale =
        /// 20, v = 5 gives 0.25. NaN gives 0.
        /// </summary>
        public static double ClampWithinUnit(double v, int scale) {
            if (v >= scale) return 1.0;
            if (v <= -scale) return -1.0;
            if (double.IsNaN(v)) return 0.0;
            return v / scale;
        }
        public static bool IsWithinInt31(double v) {
            double roundedV = Math.Round(v);
            return !(roundedV > 1073741823) && !(roundedV < -1073741824);
        }
        /// <summary>
        /// Counts the bits needed to hold v as a signed integer. An exact positive power of two
        /// needs one extra bit: v = 4 gives 4, because 3 signed bits only reach 3, while v = -4
        /// gives 3. For v = 5, log2 is about 2.32, the ceiling is 3, and the result is 4. Zero,
        /// infinity and NaN return 1.
        /// </summary>
        public static double GetBitCount(double v, double absV) {
            if (!(absV < double.PositiveInfinity) || !(absV > 0)) {
                return 1;
            }
            double log2 = Math.Log(absV, 2);
            double log2Floor = Math.Ceiling(log2);
            return (v > 0 && (Math.Truncate(log2) == log2)) ? (2 + log2Floor) : (1 + log2Floor);
        }
        /// <summary>
        /// Unsigned counterpart: 4 gives 3, 5 gives 3, and 1 gives 1. Zero, infinity and NaN return
        /// 0.
        /// </summary>
        public static double GetBitCountUnsigned(double absV) {
            if (!(absV < double.PositiveInfinity) || !(absV > 0)) {
                return 0;
            }
            double log2 = Math.Log(absV, 2);
            double log2Floor = Math.Ceiling(log2);
            return (Math.Truncate(log2) == log2) ? (1 + log2Floor) : (log2Floor);
        }
        /// <summary>
        /// Accumulates the value with the largest finite magnitude. Seeding maxV with NaN makes the
        /// first call take any v. When v equals absMaxV, a positive value replaces a negative one
        /// of the same size, which matters because GetBitCount charges a positive power of two one
        /// more bit.
        /// </summary>
        public static void GetMaxForBitCount(ref double maxV, ref double absMaxV, double v) {
            double absV = Math.Abs(v);
            if ((absV > absMaxV && absV < double.PositiveInfinity) || v == absMaxV || double.IsNaN(maxV)) {
                absMaxV = absV;
                maxV = v;
            }
        }
        public static Color GetMidColor([In] ref Color v0, [In] ref Color v1) {
            // Integer division truncates each channel, so averaging 255 and 0 gives 127.
            return Color.FromArgb((v0.A + v1.A) / 2, (v0.R + v1.R) / 2, (v0.G + v1.G) / 2, (v0.B + v1.B) / 2);
        }
        public static UIntPtr ToUIntPtr(IntPtr v) {
            // Converts through a 64-bit or 32-bit integer, matching the platform's pointer size.
            return (IntPtr.Size > 4) ? new UIntPtr((UInt64)v.ToInt64()) : new UIntPtr((uint)v.ToInt32());
        }
        public static IntPtr ToIntPtr(UIntPtr v) {
            return (UIntPtr.Size > 4) ? new IntPtr((Int64)v.ToUInt64()) : new IntPtr((int)v.ToUInt32());
        }
        public static IntPtr Offset(IntPtr pointer, int offset) {
            // The 64-bit branch adds in 64-bit arithmetic so a pointer above the 32-bit range is
            // not truncated.
            return (IntPtr.Size > 4) ? new IntPtr(pointer.ToInt64() + offset) : new IntPtr(pointer.ToInt32() + offset);
        }
        public static IntPtr Offset(IntPtr pointer, uint offset) {
            return (IntPtr.Size > 4) ? new IntPtr(pointer.ToInt64() + offset) : new IntPtr(pointer.ToInt32() + (int)offset);
        }
        public static IntPtr Offset(IntPtr pointer, long offset) {
            return (IntPtr.Size > 4) ? new IntPtr(pointer.ToInt64() + offset) : new IntPtr(pointer.ToInt32() + (int)offset);
        }
        public static IntPtr OffsetBack(IntPtr pointer, uint offset) {
            return (IntPtr.Size > 4) ? new IntPtr(pointer.ToInt64() - offset) : new IntPtr(pointer.ToInt32() - (int)offset);
        }
        public static UIntPtr Offset(UIntPtr pointer, int offset) {
            return (UIntPtr.Size > 4) ? new UIntPtr(pointer.ToUInt64() + (UInt64)offset) : new UIntPtr(pointer.ToUInt32() + (uint)offset);
        }
        public static UIntPtr Offset(UIntPtr pointer, uint offset) {
            return (UIntPtr.Size > 4) ? new UIntPtr(pointer.ToUInt64() + offset) : new UIntPtr(pointer.ToUInt32() + offset);
        }
        public static UIntPtr OffsetBack(UIntPtr pointer, uint offset) {
            return (UIntPtr.Size > 4) ? new UIntPtr(pointer.ToUInt64() - offset) : new UIntPtr(pointer.ToUInt32() - offset);
        }
        /// <summary>
        /// Estimates a rotation angle from a 2x2 matrix. It takes the angle of the first row (m00,
        /// m01) and the angle of the second row turned by a quarter turn (-m10, m11), then averages
        /// them weighted by row length. For a pure rotation by theta, both angles equal theta.
        /// </summary>
        public static double GetRotation(double m00, double m01, double m10, double m11) {
            double length0 = Math.Sqrt(m00 * m00 + m01 * m01);
            double length1 = Math.Sqrt(m10 * m10 + m11 * m11);
            double totalLength = length0 + length1;
            double angle0 = Math.Atan2(m01, m00);
            double angle1 = Math.Atan2(-m10, m11);
            // Moves angle1 to within pi of angle0 so the average does not fall on the wrong side
            // of the wrap at plus or minus pi.
            if (angle1 - angle0 > Math.PI) {
                angle1 -= 2 * Math.PI;
            } else if (angle0 - angle1 > Math.PI) {
                angle1 += 2 * Math.PI;
            }
            // A zero matrix has no direction, so its rotation is 0.
            double rotation = (totalLength == 0) ? 0 : (
                (length0 * angle0
                + length1 * angle1)
                / totalLength
            );
            // Normalizes the result into the interval (-pi, pi].
            return (rotation > Math.PI) ? rotation - 2 * Math.PI : ((rotation <= -Math.PI) ? rotation + 2 * Math.PI : rotation);
        }
    }
}
