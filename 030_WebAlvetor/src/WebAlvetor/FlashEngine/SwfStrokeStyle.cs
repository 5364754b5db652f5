/*
 * Describes a stroke line style holding stroke flags, a miter limit and a fill style. The explicit
 * interface members expose these, converting the fixed-point miter limit to float.
 */
using Renderer = WebAlvetor.FlashEngine.Renderer;

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfStrokeStyle : SwfLineStyle, ISwfLineStyle, ISwfMorphLineStyle, ISwfStrokeStyle {
        public SwfStrokeFlags StrokeFlags;
        public UFixed16 MiterLimit;
        public SwfFillStyle FillStyle;

        public SwfStrokeStyle() {
        }

        /// <summary>
        /// IsStroke is fixed to true for this type.
        /// </summary>
        public override bool IsStroke {
            get { return true; }
        }

        SwfStrokeFlags ISwfStrokeStyle.StrokeFlags {
            get { return this.StrokeFlags; }
        }

        float ISwfStrokeStyle.MiterLimit {
            get { return this.MiterLimit.Float; }
        }

        ISwfFillStyle ISwfStrokeStyle.FillStyle {
            get { return this.FillStyle; }
        }
    }
}
