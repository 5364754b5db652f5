using System;

namespace WebAlvetor.FlashEngine {
	// 8.8 fixed point representation.
	internal struct Fixed16 {

		/// <summary>
		/// The stored value is the number times 256, e.g. 1.5 is kept as 384.
		/// </summary>
		public short RawInt16;

		private Fixed16(short raw)
		{
			this.RawInt16 = raw;
		}

		// One for 8.8 fixed.
		public static Fixed16 One
		{
			get {return new Fixed16(256);}
		}

		// New instance from int.
		public static Fixed16 NewFromInt(short v)
		{
			return new Fixed16(RawFromInt(v));
		}

		// New instance from float.
		public static Fixed16 NewFromFloat(float v)
		{
			return new Fixed16(RawFromFloat(v));
		}
		
		// New instance from float.
		public static Fixed16 NewFromFloat(double v)
		{
			return new Fixed16(RawFromFloat(v));
		}

		// New instance from float.
		public static Fixed16 NewFromFloat(decimal v)
		{
			return new Fixed16(RawFromFloat(v));
		}

		// Indicates whether this instance is zero.
		public bool IsZero
		{
			get {return RawInt16 == 0;}
		}

		// Indicates whether this instance is one in 8.8 fixed.
		public bool IsOne
		{
			get {return RawInt16 == 256;}
		}

		// Sets this value to zero.
		public void SetToZero()
		{
			this.RawInt16 = 0;
		}

		// Sets this value to one.
		public void SetToOne()
		{
			this.RawInt16 = 256;
		}
		
		// Get the float representation of this value.
		public float Float
		{
			get {return RawInt16 / 256f;}
		}
		
		// Get the float representation of this value.
		public float Single
		{
			get {return RawInt16 / 256f;}
		}

		// Get the decimal representation of this value.
		public decimal Decimal
		{
			get {return RawInt16 / 256m;}
		}

		// Sets a new value from int.
		public void FromInt(short v)
		{
			this.RawInt16 = RawFromInt(v);
		}

		// Sets a new value from float.
		public void FromFloat(float v)
		{
			this.RawInt16 = RawFromFloat(v);
		}
		
		public void FromFloat(double v)
		{
			this.RawInt16 = RawFromFloat(v);
		}

		public void FromFloat(decimal v)
		{
			this.RawInt16 = RawFromFloat(v);
		}

		// Get the raw value from int.
		private static short RawFromInt(short v)
		{
			// Whole numbers from -127 to 127 convert exactly, e.g. 3 becomes 768; 128 and up clamp
			// to short.MaxValue and -128 and below to short.MinValue.
			if(v < 128)
			{
				if(v <= -128)
					return short.MinValue;
				else
					return (short)(v * 256);
			}
			else
				return short.MaxValue;
		}

		// Get the raw value from float.
		private static short RawFromFloat(float v)
		{
			// The test is written as !(v >= 128) so that NaN gets into this branch; it fails both
			// inner tests and becomes 0.
			if(!(v >= 128))
			{
				if(v > -128)
					return (short)Math.Round(v * 256f);
				else if(v <= -128)
					return short.MinValue;
				else
					return 0;
			}
			else
				return short.MaxValue;
		}

		// Get the raw value from double.
		private static short RawFromFloat(double v)
		{
			if(!(v >= 128))
			{
				if(v > -128)
					return (short)Math.Round(v * 256d);
				else if(v <= -128)
					return short.MinValue;
				else
					return 0;
			}
			else
				return short.MaxValue;
		}
		
		// Get the raw value from decimal.
		private static short RawFromFloat(decimal v)
		{
			// Decimal has no NaN, so it needs no zero fallback.
			if(v < 128)
			{
				if(v > -128)
					return (short)Math.Min(Math.Round(v * 256m), short.MaxValue);
				else
					return short.MinValue;
			}
			else
				return short.MaxValue;
		}

		// Gets the string representation.
		public override string ToString()
		{
			return this.Float.ToString();
		}

		/// <summary>
		/// These defer to the default struct equality and hash, which compare the raw field like
		/// the operators do.
		/// </summary>
		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		// == operator.
		public static bool operator == (Fixed16 v0, Fixed16 v1)
		{
			return v0.RawInt16 == v1.RawInt16;
		}

		// != operator.
		public static bool operator != (Fixed16 v0, Fixed16 v1)
		{
			return v0.RawInt16 != v1.RawInt16;
		}

		// < operator.
		public static bool operator < (Fixed16 v0, Fixed16 v1)
		{
			return v0.RawInt16 < v1.RawInt16;
		}

		// > operator.
		public static bool operator > (Fixed16 v0, Fixed16 v1)
		{
			return v0.RawInt16 > v1.RawInt16;
		}

		// <= operator.
		public static bool operator <= (Fixed16 v0, Fixed16 v1)
		{
			return v0.RawInt16 <= v1.RawInt16;
		}

		// >= operator.
		public static bool operator >= (Fixed16 v0, Fixed16 v1)
		{
			return v0.RawInt16 >= v1.RawInt16;
		}
	}

	// 16.16 fixed point representation.
	internal struct Fixed32 {

		/// <summary>
		/// The stored value is the number times 65536, e.g. 0.25 is kept as 16384.
		/// </summary>
		public int RawInt32;

		private Fixed32(int raw)
		{
			this.RawInt32 = raw;
		}

		// One for 16.16 fixed.
		public static Fixed32 One
		{
			get {return new Fixed32(65536);}
		}

		// New instance from int.
		public static Fixed32 NewFromInt(int v)
		{
			return new Fixed32(RawFromInt(v));
		}

		// New instance from float.
		public static Fixed32 NewFromFloat(float v)
		{
			return new Fixed32(RawFromFloat(v));
		}
		
		// New instance from float.
		public static Fixed32 NewFromFloat(double v)
		{
			return new Fixed32(RawFromFloat(v));
		}

		// New instance from float.
		public static Fixed32 NewFromFloat(decimal v)
		{
			return new Fixed32(RawFromFloat(v));
		}

		// Indicates whether this instance is zero.
		public bool IsZero
		{
			get {return RawInt32 == 0;}
		}

		// Indicates whether this instance is one in 16.16 fixed.
		public bool IsOne
		{
			get {return RawInt32 == 65536;}
		}

		// Sets this value to zero.
		public void SetToZero()
		{
			this.RawInt32 = 0;
		}

		// Sets this value to one.
		public void SetToOne()
		{
			this.RawInt32 = 65536;
		}
		
		// Get the float representation of this value.
		public double Float
		{
			// Unlike Fixed16, Float here is a double, since 32 raw bits need more precision than a
			// float has.
			get {return RawInt32 / 65536d;}
		}
		
		// Get the float representation of this value.
		public float Single
		{
			get {return (float)(RawInt32 / 65536d);}
		}

		// Get the decimal representation of this value.
		public decimal Decimal
		{
			get {return RawInt32 / 65536m;}
		}

		// Sets a new value from int.
		public void FromInt(int v)
		{
			this.RawInt32 = RawFromInt(v);
		}

		// Sets a new value from float.
		public void FromFloat(float v)
		{
			this.RawInt32 = RawFromFloat(v);
		}
		
		public void FromFloat(double v)
		{
			this.RawInt32 = RawFromFloat(v);
		}

		public void FromFloat(decimal v)
		{
			this.RawInt32 = RawFromFloat(v);
		}

		// Get the raw value from int.
		private static int RawFromInt(int v)
		{
			// Whole numbers from -32767 to 32767 convert exactly; out-of-range values clamp to
			// int.MaxValue or int.MinValue.
			if(v < 32768)
			{
				if(v <= -32768)
					return int.MinValue;
				else
					return v * 65536;
			}
			else
				return int.MaxValue;
		}

		// Get the raw value from float.
		private static int RawFromFloat(float v)
		{
			// NaN fails both range tests and becomes 0; positive infinity clamps to int.MaxValue
			// and negative infinity to int.MinValue.
			if(!(v >= 32768))
			{
				if(v > -32768)
					return (int)Math.Round(v * 65536f);
				else if(v <= -32768)
					return int.MinValue;
				else
					return 0;
			}
			else
				return int.MaxValue;
		}

		// Get the raw value from double.
		private static int RawFromFloat(double v)
		{
			if(!(v >= 32768))
			{
				if(v > -32768)
					return (int)Math.Round(v * 65536d);
				else if(v <= -32768)
					return int.MinValue;
				else
					return 0;
			}
			else
				return int.MaxValue;
		}
		
		// Get the raw value from decimal.
		private static int RawFromFloat(decimal v)
		{
			if(v < 32768)
			{
				if(v > -32768)
					return (int)Math.Round(v * 65536m);
				else
					return int.MinValue;
			}
			else
				return int.MaxValue;
		}

		// Gets the string representation.
		public override string ToString()
		{
			return this.Float.ToString();
		}

		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		// == operator.
		public static bool operator == (Fixed32 v0, Fixed32 v1)
		{
			return v0.RawInt32 == v1.RawInt32;
		}

		// != operator.
		public static bool operator != (Fixed32 v0, Fixed32 v1)
		{
			return v0.RawInt32 != v1.RawInt32;
		}

		// < operator.
		public static bool operator < (Fixed32 v0, Fixed32 v1)
		{
			return v0.RawInt32 < v1.RawInt32;
		}

		// > operator.
		public static bool operator > (Fixed32 v0, Fixed32 v1)
		{
			return v0.RawInt32 > v1.RawInt32;
		}

		// <= operator.
		public static bool operator <= (Fixed32 v0, Fixed32 v1)
		{
			return v0.RawInt32 <= v1.RawInt32;
		}

		// >= operator.
		public static bool operator >= (Fixed32 v0, Fixed32 v1)
		{
			return v0.RawInt32 >= v1.RawInt32;
		}
	}
}
