internal struct FixedPoint {
   
   public int RawValue;
   
   FixedPoint(int raw) {
      RawValue = raw;
   }
   
   public static FixedPoint Full() {
      return new FixedPoint(65536);
   }
   
   public static FixedPoint FromInt(int integer) {
      return new FixedPoint(IntToRaw(integer));
   }
   
   public static FixedPoint FromFloat(float real) {
      return new FixedPoint(RealToRaw(real));
   }
   
   public static FixedPoint FromDouble(double real) {
      return new FixedPoint(RealToRaw(real));
   }
   
   public static FixedPoint FromDecimal(decimal real) {
      return new FixedPoint(RealToRaw(real));
   }
   
   public bool IsZero() {
      return RawValue == 0;
   }
   
   public bool IsOne() {
      return RawValue == 65536;
   }
   
   public void SetZero() {
      RawValue = 0;
   }
   
   public void SetOne() {
      RawValue = 65536;
   }
   
   public double ToDouble() {
      return RawValue / (double)65536;
   }
   
   public float ToFloat() {
      // Divides in double and only then narrows to float.
      return (float)(RawValue / (double)65536);
   }
   
   public decimal ToDecimal() {
      return RawValue / (decimal)65536;
   }
   
   public void SetInt(int integer) {
      RawValue = IntToRaw(integer);
   }
   
   public void SetFloat(float real) {
      RawValue = RealToRaw(real);
   }
   
   public void SetDouble(double real) {
      RawValue = RealToRaw(real);
   }
   
   public void SetDecimal(decimal real) {
      RawValue = RealToRaw(real);
   }
   
   /// <summary>
   /// Multiplies by 65536 only after the range checks; 32767 gives 2147418112, the largest product
   /// that fits, while 32768 would exceed int range and so saturates instead.
   /// </summary>
   static int IntToRaw(int integer) {
      if (integer >= 32768)
            return int.MaxValue;
      
      if (integer <= -32768)
            return int.MinValue;

      return integer * 65536;
   }
   
   static int RealToRaw(float real) {
      if (real >= 32768)
            return int.MaxValue;

      // The negated test also catches NaN, which fails every comparison: NaN skips both saturation
      // branches and returns 0, while negative infinity reaches int.MinValue.
      if (!(real > -32768))
      {
         if (real <= -32768)
                return int.MinValue;
         return 0;
      }

      // Math.Round rounds halfway values to even, so an input of 0.5/65536 gives raw 0 and
      // 1.5/65536 gives raw 2.
      return (int)global::System.Math.Round(real * 65536);
   }
   
   static int RealToRaw(double real) {
      if (real >= 32768)
            return int.MaxValue;

      // Same handling as the float overload: NaN returns 0 and the infinities saturate.
      if (!(real > -32768))
      {
         if (real <= -32768)
                return int.MinValue;
         return 0;
      }

      return (int)global::System.Math.Round(real * 65536);
   }
   
   /// <summary>
   /// Decimal has no NaN or infinity, so only the two saturation checks come before rounding.
   /// </summary>
   static int RealToRaw(decimal real) {
      if (real >= 32768)
            return int.MaxValue;

      if (real <= new decimal(-32768))
            return int.MinValue;

      return (int)global::System.Math.Round(real * 65536);
   }
   
   public override string ToString() {
      return ToDouble().ToString();
   }

   public override bool Equals(object obj)
   {
      return base.Equals(obj);
   }

   public override int GetHashCode()
   {
      return base.GetHashCode();
   }
    public static bool operator ==(FixedPoint a, FixedPoint b) {
       return (a.RawValue == b.RawValue);
   }
    public static bool operator !=(FixedPoint a, FixedPoint b) {
      return (a.RawValue != b.RawValue);
   }
    public static bool operator <(FixedPoint a, FixedPoint b) {
      return (a.RawValue < b.RawValue);
   }
    public static bool operator >(FixedPoint a, FixedPoint b) {
      return (a.RawValue > b.RawValue);
   }
    public static bool operator <=(FixedPoint a, FixedPoint b) {
      return (a.RawValue <= b.RawValue);
   }
    public static bool operator >=(FixedPoint a, FixedPoint b) {
      return (a.RawValue >= b.RawValue);
   }
}
