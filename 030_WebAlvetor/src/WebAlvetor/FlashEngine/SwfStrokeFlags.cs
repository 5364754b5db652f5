/*
 * Packs a line style's 16-bit stroke options into one value. Single bits cover hinting, scaling,
 * fill and closing, and two-bit fields hold the join and each cap. Boolean properties set or clear
 * one bit, while Join, StartCap and EndCap translate between their field and the
 * System.Drawing.Drawing2D enums. RawUInt16 reads and writes the whole word at once.
 */
using System;
using D2D = System.Drawing.Drawing2D;

namespace WebAlvetor.FlashEngine {
    internal struct SwfStrokeFlags {
        /// <summary>
        /// The zero pattern in each two-bit field means Round, so RoundJoin, RoundStartCap and
        /// RoundEndCap are all zero, and each mask selects its own field.
        /// </summary>
        [Flags]
        private enum StrokeFlags : ushort {
            PixelHinting		= 0x0001,
            NoVertScale			= 0x0002,
            NoHorzScale			= 0x0004,
            HasFill				= 0x0008,
            RoundJoin			= 0x0000,
            BevelJoin			= 0x0010,
            MiterJoin			= 0x0020,
            JoinMask			= 0x0030,
            RoundStartCap		= 0x0000,
            NoStartCap			= 0x0040,
            SquareStartCap		= 0x0080,
            StartCapMask		= 0x00C0,
            RoundEndCap			= 0x0000,
            NoEndCap			= 0x0100,
            SquareEndCap		= 0x0200,
            EndCapMask			= 0x0300,
            NoClose				= 0x0400,
        }

        /// <summary>
        /// The default struct has every bit clear: round join and caps, no fill, no hinting and
        /// scaling in both directions.
        /// </summary>
        private StrokeFlags _flags;

        /// <summary>
        /// Each caller passes a single-bit flag; clearing with the complement leaves every other
        /// bit as it was.
        /// </summary>
        private void SetFlag( StrokeFlags flag, bool v ) {
            if ( v ) _flags |= flag;
            else _flags &= ~flag;
        }

        public override string ToString() {
            return _flags.ToString();
        }

        public ushort RawUInt16 {
            get { return (ushort)_flags; }
            // Any value is accepted, including bits the enum does not name; those are kept and
            // make ToString print the plain number. For example, 0x0128 reads as HasFill, a Miter
            // join and a flat end cap.
            set { _flags = (StrokeFlags)value; }
        }

        public bool PixelHinting {
            get { return ( _flags & StrokeFlags.PixelHinting ) != 0; }
            set { SetFlag( StrokeFlags.PixelHinting, value ); }
        }

        public bool NoVerticalScaling {
            get { return ( _flags & StrokeFlags.NoVertScale ) != 0; }
            set { SetFlag( StrokeFlags.NoVertScale, value ); }
        }

        public bool NoHorizontalScaling {
            get { return ( _flags & StrokeFlags.NoHorzScale ) != 0; }
            set { SetFlag( StrokeFlags.NoHorzScale, value ); }
        }

        public bool HasFill {
            get { return ( _flags & StrokeFlags.HasFill ) != 0; }
            set { SetFlag( StrokeFlags.HasFill, value ); }
        }

        public D2D.LineJoin Join {
            get {
                // When both join bits are set (0x0030), the pattern matches neither case and reads
                // as Round.
                switch ( _flags & StrokeFlags.JoinMask ) {
                    case StrokeFlags.BevelJoin: return D2D.LineJoin.Bevel;
                    case StrokeFlags.MiterJoin: return D2D.LineJoin.Miter;
                    default: return D2D.LineJoin.Round;
                }
            }
            set {
                StrokeFlags f;
                switch ( value ) {
                    // Join values with no mapped flag leave the flags unchanged.
                    default: return;
                    case D2D.LineJoin.Round: f = StrokeFlags.RoundJoin; break;
                    case D2D.LineJoin.Bevel: f = StrokeFlags.BevelJoin; break;
                    // MiterClipped is stored as the plain miter bit, so it reads back as Miter.
                    case D2D.LineJoin.Miter:case D2D.LineJoin.MiterClipped: f = StrokeFlags.MiterJoin; break;
                }
                // The old field is cleared before the new pattern is ORed in, so switching from
                // Miter to Bevel does not leave both bits set.
                _flags = (_flags & ~StrokeFlags.JoinMask) | f;
            }
        }

        public D2D.LineCap StartCap {
            get {
                switch ( _flags & StrokeFlags.StartCapMask ) {
                    case StrokeFlags.NoStartCap: return D2D.LineCap.Flat;
                    case StrokeFlags.SquareStartCap: return D2D.LineCap.Square;
                    default: return D2D.LineCap.Round;
                }
            }
            set {
                StrokeFlags f;
                switch ( value ) {
                    default: return;
                    // RoundJoin is zero, like RoundStartCap, so this clears the start-cap field to
                    // round.
                    case D2D.LineCap.Round: f = StrokeFlags.RoundJoin; break;
                    case D2D.LineCap.Flat: f = StrokeFlags.NoStartCap; break;
                    case D2D.LineCap.Square: f= StrokeFlags.SquareStartCap; break;
                }
                _flags = (_flags & ~StrokeFlags.StartCapMask) | f;
            }
        }

        public D2D.LineCap EndCap {
            get {
                switch ( _flags & StrokeFlags.EndCapMask ) {
                    case StrokeFlags.NoEndCap: return D2D.LineCap.Flat;
                    case StrokeFlags.SquareEndCap: return D2D.LineCap.Square;
                    default: return D2D.LineCap.Round;
                }
            }
            set {
                StrokeFlags f;
                switch ( value ) {
                    default: return;
                    // The same zero value clears the end-cap field to round.
                    case D2D.LineCap.Round: f = StrokeFlags.RoundJoin; break;
                    case D2D.LineCap.Flat: f = StrokeFlags.NoEndCap; break;
                    case D2D.LineCap.Square: f = StrokeFlags.SquareEndCap; break;
                }
                _flags = (_flags & ~StrokeFlags.EndCapMask) | f;
            }
        }

        public bool NoClose {
            get { return ( _flags & StrokeFlags.NoClose ) != 0; }
            set { SetFlag( StrokeFlags.NoClose, value ); }
        }

        /// <summary>
        /// Compares exact bit patterns, so the both-bits pattern that Join reports as Round matches
        /// none of the cases, and join values that are not mapped return false.
        /// </summary>
        public bool JoinEquals( D2D.LineJoin v ) {
            switch ( v ) {
                case D2D.LineJoin.Round: return (_flags & StrokeFlags.JoinMask) == StrokeFlags.RoundJoin;
                case D2D.LineJoin.Bevel: return (_flags & StrokeFlags.JoinMask) == StrokeFlags.BevelJoin;
                case D2D.LineJoin.Miter:case D2D.LineJoin.MiterClipped: return (_flags & StrokeFlags.JoinMask) == StrokeFlags.MiterJoin;
                default: return false;
            }
        }

        /// <summary>
        /// Compares exact bit patterns of the start-cap field; LineCap values other than Round,
        /// Flat and Square return false.
        /// </summary>
        public bool StartCapEquals( D2D.LineCap v ) {
            switch ( v ) {
                case D2D.LineCap.Round: return (_flags & StrokeFlags.StartCapMask) == StrokeFlags.RoundStartCap;
                case D2D.LineCap.Flat: return (_flags & StrokeFlags.StartCapMask) == StrokeFlags.NoStartCap;
                case D2D.LineCap.Square: return (_flags & StrokeFlags.StartCapMask) == StrokeFlags.SquareStartCap;
                default: return false;
            }
        }

        public bool EndCapEquals( D2D.LineCap v ) {
            switch ( v ) {
                case D2D.LineCap.Round: return (_flags & StrokeFlags.EndCapMask) == StrokeFlags.RoundEndCap;
                case D2D.LineCap.Flat: return (_flags & StrokeFlags.EndCapMask) == StrokeFlags.NoEndCap;
                case D2D.LineCap.Square: return (_flags & StrokeFlags.EndCapMask) == StrokeFlags.SquareEndCap;
                default: return false;
            }
        }
    }
}
