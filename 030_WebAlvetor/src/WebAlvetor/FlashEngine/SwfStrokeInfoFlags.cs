/*
 * Holds a byte with two named bits, HasScalingStrokes and HasNonScalingStrokes. Each boolean
 * property tests or toggles one bit without touching the other, and RawByte reads or writes the
 * whole byte.
 */
using System;


namespace WebAlvetor.FlashEngine {
    internal struct SwfStrokeInfoFlags {
        [Flags]
        private enum StrokeInfoFlags : byte {
            HasScalingStrokes		= 0x01,
            HasNonScalingStrokes	= 0x02,
        }

        private StrokeInfoFlags _flags;

        private void SetFlag( StrokeInfoFlags flag, bool v ) {
            if ( v ) _flags |= flag;
            else _flags &= ~flag;
        }

        public override string ToString() {
            return _flags.ToString();
        }

        public byte RawByte {
            get { return (byte)_flags; }
            // Bits other than the two named ones are kept; if any of them is set, ToString shows
            // the plain number instead of flag names.
            set { _flags = (StrokeInfoFlags)value; }
        }

        public bool HasScalingStrokes {
            get { return ( _flags & StrokeInfoFlags.HasScalingStrokes ) != 0; }
            set { SetFlag( StrokeInfoFlags.HasScalingStrokes, value ); }
        }

        public bool HasNonScalingStrokes {
            get { return ( _flags & StrokeInfoFlags.HasNonScalingStrokes ) != 0; }
            set { SetFlag( StrokeInfoFlags.HasNonScalingStrokes, value ); }
        }
    }
}
