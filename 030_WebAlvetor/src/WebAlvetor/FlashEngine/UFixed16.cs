/*
 * Stores an unsigned 8.8 fixed-point number in one ushort, where a raw 256 means 1.0, so values
 * run from 0 to about 255.996 in steps of 1/256. Conversions from integers and floats clamp and do
 * not wrap, and the comparison operators compare raw values directly.
 */
namespace WebAlvetor.FlashEngine
{
    struct UFixed16
    {
        private UFixed16(ushort raw)
        {
            RawUInt16 = raw;
        }

        public ushort RawUInt16;

        /// <summary>Gets the value one.</summary>
        public static UFixed16 One { get { return new UFixed16(0x100); } }

        public static UFixed16 NewFromUInt(ushort v)
        {
            return new UFixed16(RawFromUInt(v));
        }

        public static UFixed16 NewFromFloat(float v)
        {
            return new UFixed16(RawFromFloat(v));
        }

        public static UFixed16 NewFromFloat(double v)
        {
            return new UFixed16(RawFromFloat(v));
        }

        public static UFixed16 NewFromFloat(decimal v)
        {
            return new UFixed16(RawFromFloat(v));
        }

        public bool IsZero { get { return RawUInt16 == 0; } }

        public bool IsOne { get { return RawUInt16 == 0x100; } }

        public void SetToZero()
        {
            RawUInt16 = 0;
        }

        public void SetToOne()
        {
            RawUInt16 = 0x100;
        }

        /// <summary>
        /// Float and Single give the same result; e.g. raw 0x180 gives 1.5.
        /// </summary>
        public float Float { get { return RawUInt16 / 256f; } }

        public float Single { get { return RawUInt16 / 256f; } }

        public decimal Decimal { get { return RawUInt16 / new decimal(0x100); } }

        public void FromUInt(ushort v)
        {
            RawUInt16 = RawFromUInt(v);
        }

        public void FromFloat(float v)
        {
            RawUInt16 = RawFromFloat(v);
        }

        public void FromFloat(double v)
        {
            RawUInt16 = RawFromFloat(v);
        }

        public void FromFloat(decimal v)
        {
            RawUInt16 = RawFromFloat(v);
        }

        static ushort RawFromUInt(ushort v)
        {
            // Integers 0 to 255 are scaled by 256; 256 and above saturate to 0xFFFF, about
            // 255.996, not 256.
            if (v < 0x100)
            {
                return (ushort)(v * 0x100);
            }
            return 0xFFFF;
        }

        static ushort RawFromFloat(float v)
        {
            // Written as !(v >= 256) so that NaN falls through to the v > 0 test and becomes 0, as
            // do zero and negatives. Adding 0.5 before truncating rounds to nearest: 0.002 gives
            // 0.512 + 0.5 = 1.012 and so 1.
            if (!(v >= 256))
            {
                if (v > 0)
                {
                    return (ushort)System.Math.Min((v * 256) + 0.5, 0xFFFF);
                }
                return 0;
            }
            return 0xFFFF;
        }

        static ushort RawFromFloat(double v)
        {
            if (!(v >= 256))
            {
                if (v > 0)
                {
                    return (ushort)System.Math.Min((v * 256.0) + 0.5, 0xFFFF);
                }
                return 0;
            }
            return 0xFFFF;
        }

        static ushort RawFromFloat(decimal v)
        {
            // Same clamping as the float versions; the added constant is 0.5, built as 5 with
            // scale 1, and the cast to ushort truncates the sum.
            if (v < new decimal(0x100))
            {
                if (v > new decimal(0))
                {
                    return (ushort)System.Math.Min((v * new decimal(0x100)) + new decimal(5, 0, 0, false, 1), new decimal(0xFFFF));
                }
                return 0;
            }
            return 0xFFFF;
        }

        public override string ToString()
        {
            return Float.ToString();
        }

        /// <summary>
        /// These keep the default struct behaviour over the single field, so they agree with ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(UFixed16 v0, UFixed16 v1)
        {
            return v0.RawUInt16 == v1.RawUInt16;
        }

        public static bool operator !=(UFixed16 v0, UFixed16 v1)
        {
            return v0.RawUInt16 != v1.RawUInt16;
        }

        public static bool operator <(UFixed16 v0, UFixed16 v1)
        {
            return v0.RawUInt16 < v1.RawUInt16;
        }

        public static bool operator >(UFixed16 v0, UFixed16 v1)
        {
            return v0.RawUInt16 > v1.RawUInt16;
        }

        public static bool operator <=(UFixed16 v0, UFixed16 v1)
        {
            return v0.RawUInt16 <= v1.RawUInt16;
        }

        public static bool operator >=(UFixed16 v0, UFixed16 v1)
        {
            return v0.RawUInt16 >= v1.RawUInt16;
        }
    }
}
