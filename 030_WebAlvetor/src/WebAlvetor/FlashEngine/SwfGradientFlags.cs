using System;

namespace WebAlvetor.FlashEngine {
	// first 4 bits = gradient record count, the only required bits
	// two sets of 2 bits describe gradient interpolation and gradient spread, these are only available in swf8 and up, and can be safely ignored
	internal struct SwfGradientFlags {
		/// <summary>
		/// Packs three fields into one byte. Bits 0-3 hold the record count (0-15), bits 4-5 the
		/// interpolation mode and bits 6-7 the spread method.
		/// </summary>
		[Flags]
		enum GradientFlags : byte {
			RecordCountMask = 15, 
			// these two styles can be interpolated between in sRGB and ScRGB color spaces
			SRgbLinearInterpolation = 0, 
			ScRgbLinearInterpolation = 16, 
			ColorInterpolationModeMask = 48, 
			// these values describe the extension on the both sides of the gradient
			PadSpread = 0, 
			ReflectSpread = 64, 
			RepeatSpread = 128, 
			SpreadMethodMask = ReflectSpread | RepeatSpread, 
		}
		GradientFlags _flags;

		public override string ToString() {
			return _flags.ToString();
		}
		public byte RawByte { get { return (byte)_flags; } set { _flags = (GradientFlags)value; } }

		public byte RecordCount { 
			get { return (byte)(_flags & GradientFlags.RecordCountMask); }
			// Clears only the low four bits before OR-ing in the value. A value above 15 would
			// spill into the interpolation and spread bits, so callers must keep it within 0-15.
			set { _flags = (GradientFlags)(((byte)_flags & ~(byte)GradientFlags.RecordCountMask) | value); }
		}

		public SwfGradientSpreadMethod SpreadMethod {
			get {
				// The mask yields 0, 64, 128 or 192. Both 0 and 192 fall to the default and read
				// as Pad.
				switch (_flags & GradientFlags.SpreadMethodMask) {
					case GradientFlags.ReflectSpread:
						return SwfGradientSpreadMethod.Reflect;
					case GradientFlags.RepeatSpread:
						return SwfGradientSpreadMethod.Repeat;
					default:
						return SwfGradientSpreadMethod.Pad;
				}
			}
			set {
				GradientFlags spread;
				switch(value) {
					case SwfGradientSpreadMethod.Pad:
						// SRgbLinearInterpolation is 0 here, so this clears the spread bits, which
						// is the encoding of Pad.
						spread = GradientFlags.SRgbLinearInterpolation;
						break;
					case SwfGradientSpreadMethod.Reflect:
						spread = GradientFlags.ReflectSpread;
						break;
					case SwfGradientSpreadMethod.Repeat:
						spread = GradientFlags.RepeatSpread;
						break;
					default:
						// An unknown enum value leaves the flags untouched.
						return;
				}
				_flags = (GradientFlags)(((byte)_flags & ~(byte)GradientFlags.SpreadMethodMask) | (byte)spread);
			}
		}
		public SwfColorInterpolationMode ColorInterpolationMode {
			get {
				GradientFlags interp = _flags & GradientFlags.ColorInterpolationModeMask;
				// Only the exact value 16 reads as ScRgb. Both 0 and 48 read as sRGB.
				if (interp == GradientFlags.ScRgbLinearInterpolation) {
					return SwfColorInterpolationMode.ScRgbLinearInterpolation;
				}
				return SwfColorInterpolationMode.SRgbLinearInterpolation;
			}
			set {
				GradientFlags spread;
				switch (value) {
					case SwfColorInterpolationMode.SRgbLinearInterpolation:
						spread = GradientFlags.SRgbLinearInterpolation;
						break;
					case SwfColorInterpolationMode.ScRgbLinearInterpolation:
						spread = GradientFlags.ScRgbLinearInterpolation;
						break;
					default:
						// An unknown mode leaves the flags untouched.
						return;
				}
				_flags = (GradientFlags)(((byte)_flags & ~(byte)GradientFlags.ColorInterpolationModeMask) | (byte)spread);
			}
		}
	}
}
