/*
 * Holds the width, stroke flags, miter limit and fill of one line style, and writes it in the
 * layout that the shape's tag version needs. ShapeVersion tells DefineShape.WriteTo which version
 * the style requires, and WriteTo returns its byte count for the tag length.
 */
namespace WebAlvetor.FlashWrite {
    /// <summary>
    /// Line style in a Flash shape.
    /// </summary>
    internal sealed class LineStyle {

        private double _width;
        private WebAlvetor.FlashEngine.SwfStrokeFlags _strokeFlags;
        private WebAlvetor.FlashEngine.UFixed16 _miterLimit;
        private FillStyle _fillStyle;

        public LineStyle () {
            _fillStyle = new FillStyle ();
        }

        public double Width {
            get { return _width; }
            set { _width = value; }
        }

        public WebAlvetor.FlashEngine.SwfStrokeFlags StrokeFlags {
            get { return _strokeFlags; }
            set { _strokeFlags = value; }
        }

        public WebAlvetor.FlashEngine.UFixed16 MiterLimit {
            get { return _miterLimit; }
            set { _miterLimit = value; }
        }

        public FillStyle FillStyle {
            get { return _fillStyle; }
        }

        /// <summary>
        /// Any stroke flag or a non-solid fill requires version 4; otherwise the fill's own version
        /// decides.
        /// </summary>
        public int ShapeVersion {
            get {
                if (StrokeFlags.RawUInt16 != 0 || _fillStyle.StyleType != WebAlvetor.FlashEngine.SwfFillStyleType.Solid)
                    return 4;
                return _fillStyle.ShapeVersion;
            }
        }

        /// <summary>
        /// Writes this line style to a <see cref="SwfWriter"/>.
        /// </summary>
        public uint WriteTo (SwfWriter writer, int shapeVersion, ref ShapeTransform transform) {
            // Width is scaled by the shape transform and clamped to UInt16. Before version 4, only
            // a color follows it.
            writer.WriteUInt16 (
                WebAlvetor.FlashEngine.StaticMath.ClampToUInt16 (transform.Scale * _width));
            if (shapeVersion < 4) {
                return 2u + DefineShape.WriteColorTo (writer, shapeVersion, _fillStyle.Color);
            }

            // HasFill is set on a copy, so the stored flags stay as given and a non-solid fill is
            // always written as a full fill style.
            var strokeFlags = _strokeFlags;
            if (_fillStyle.StyleType != WebAlvetor.FlashEngine.SwfFillStyleType.Solid)
                strokeFlags.HasFill = true;
            writer.WriteUInt16 (strokeFlags.RawUInt16);

            // 4 bytes so far (width and flags). The miter limit follows only for miter joins.
            uint count = 4u;
            if (strokeFlags.Join == System.Drawing.Drawing2D.LineJoin.Miter
                || strokeFlags.Join == System.Drawing.Drawing2D.LineJoin.MiterClipped) {
                writer.WriteUInt16 (_miterLimit.RawUInt16);
                count += 2u;
            }
            if (!strokeFlags.HasFill) {
                return count + DefineShape.WriteColorTo (writer, shapeVersion, _fillStyle.Color);
            }
            return count + _fillStyle.WriteTo (writer, shapeVersion, ref transform);
        }
    }
}
