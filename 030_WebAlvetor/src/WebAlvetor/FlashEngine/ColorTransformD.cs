/*
 * Defines the common shape of the double-precision colour transforms and combines any two of them
 * into one new transform. Combine branches on both operands' TransformType, casts each one to the
 * concrete type that tag names, and hands the pair, in the same order, to a constructor of the
 * result class. The result kind depends only on the pair: ColorMatrixD if either side is Matrix or
 * MatrixD, otherwise RgbaTransformD if either side is Rgba or RgbaD, otherwise RgbTransformD. Each
 * tag must match its object's runtime type, or the cast fails.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Base for the RgbTransformD, RgbaTransformD and ColorMatrixD results built by Combine. It
    /// also implements ISwfColorTransform, so a combined result can be passed back into Combine.
    /// </summary>
    internal abstract class ColorTransformD: ISwfColorTransform {
        /// <summary>
        /// Combine reads this tag to choose a cast, so a subclass must report the tag that matches
        /// its own class. A mismatched tag makes Combine throw InvalidCastException instead of
        /// building a result.
        /// </summary>
        public abstract SwfColorTransformType TransformType {
            get;
        }

        /// <summary>
        /// Each subclass must supply this conversion to AlphaColorTransformD.
        /// </summary>
        public abstract AlphaColorTransformD ToAlphaColorTransformD();
        /// <summary>
        /// ColorMatrix is the System.Drawing.Imaging type, so a subclass can hand its transform to
        /// GDI+ drawing.
        /// </summary>
        public abstract ColorMatrix ToColorMatrix();

        /// <summary>
        /// Applies the transform to a single colour value and returns the result.
        /// </summary>
        public abstract Color Transform(Color v);

        public abstract bool IsIdentity {
            get;
        }
        public abstract bool IsOpaque {
            get;
        }
        public abstract bool ColorIsIndependent {
            get;
        }
        public abstract bool AlphaIsIndependent {
            get;
        }
        public abstract double Alpha { get; }
        /// <summary>
        /// Returns a ColorTransformD, so callers get a typed copy without casting.
        /// </summary>
        public abstract ColorTransformD Clone();

        /// <summary>
        /// Protected, so only subclasses can create instances.
        /// </summary>
        protected ColorTransformD() {
        }

        /// <summary>
        /// Either argument can be a raw Swf transform or an earlier ColorTransformD result, so
        /// longer chains can be folded pairwise. The caller keeps v0 and v1, and a new object is
        /// always returned.
        /// </summary>
        public static ColorTransformD Combine(ISwfColorTransform v0, ISwfColorTransform v1) {
            // The tag is read on both arguments before any use, so a null argument throws
            // NullReferenceException here, not ArgumentException.
            switch (v0.TransformType) {
                case SwfColorTransformType.Rgb:
                    switch (v1.TransformType) {
                        case SwfColorTransformType.Rgb:
                            return new RgbTransformD((SwfRgbTransform)v0, (SwfRgbTransform)v1);
                        case SwfColorTransformType.Rgba:
                            return new RgbaTransformD((SwfRgbTransform)v0, (SwfRgbaTransform)v1);
                        // A matrix on either side turns the result into a ColorMatrixD, whatever
                        // the other operand is.
                        case SwfColorTransformType.Matrix:
                            return new ColorMatrixD((SwfRgbTransform)v0, (SwfColorMatrix)v1);
                        case SwfColorTransformType.RgbD:
                            return new RgbTransformD((SwfRgbTransform)v0, (RgbTransformD)v1);
                        case SwfColorTransformType.RgbaD:
                            return new RgbaTransformD((SwfRgbTransform)v0, (RgbaTransformD)v1);
                        case SwfColorTransformType.MatrixD:
                            return new ColorMatrixD((SwfRgbTransform)v0, (ColorMatrixD)v1);
                        default:
                            // Any v1 tag outside the six handled values is rejected. The message
                            // names the argument property, not its value.
                            throw new ArgumentException("v1.TransformType");
                    }
                // With an Rgba operand, RGB-only or RGBA partners give an RgbaTransformD, and only
                // matrix partners give a ColorMatrixD.
                case SwfColorTransformType.Rgba:
                    switch (v1.TransformType) {
                        case SwfColorTransformType.Rgb:
                            return new RgbaTransformD((SwfRgbaTransform)v0, (SwfRgbTransform)v1);
                        case SwfColorTransformType.Rgba:
                            return new RgbaTransformD((SwfRgbaTransform)v0, (SwfRgbaTransform)v1);
                        case SwfColorTransformType.Matrix:
                            return new ColorMatrixD((SwfRgbaTransform)v0, (SwfColorMatrix)v1);
                        case SwfColorTransformType.RgbD:
                            return new RgbaTransformD((SwfRgbaTransform)v0, (RgbTransformD)v1);
                        case SwfColorTransformType.RgbaD:
                            return new RgbaTransformD((SwfRgbaTransform)v0, (RgbaTransformD)v1);
                        case SwfColorTransformType.MatrixD:
                            return new ColorMatrixD((SwfRgbaTransform)v0, (ColorMatrixD)v1);
                        default:
                            throw new ArgumentException("v1.TransformType");
                    }
                // Every branch in this block returns a ColorMatrixD, because v0 is already a
                // matrix.
                case SwfColorTransformType.Matrix:
                    switch (v1.TransformType) {
                        case SwfColorTransformType.Rgb:
                            return new ColorMatrixD((SwfColorMatrix)v0, (SwfRgbTransform)v1);
                        case SwfColorTransformType.Rgba:
                            return new ColorMatrixD((SwfColorMatrix)v0, (SwfRgbaTransform)v1);
                        case SwfColorTransformType.Matrix:
                            return new ColorMatrixD((SwfColorMatrix)v0, (SwfColorMatrix)v1);
                        case SwfColorTransformType.RgbD:
                            return new ColorMatrixD((SwfColorMatrix)v0, (RgbTransformD)v1);
                        case SwfColorTransformType.RgbaD:
                            return new ColorMatrixD((SwfColorMatrix)v0, (RgbaTransformD)v1);
                        case SwfColorTransformType.MatrixD:
                            return new ColorMatrixD((SwfColorMatrix)v0, (ColorMatrixD)v1);
                        default:
                            throw new ArgumentException("v1.TransformType");
                    }
                // RgbD rows follow the same pattern as Rgb rows, but the RgbTransformD overloads
                // take the already-combined double form as v0.
                case SwfColorTransformType.RgbD:
                    switch (v1.TransformType) {
                        case SwfColorTransformType.Rgb:
                            return new RgbTransformD((RgbTransformD)v0, (SwfRgbTransform)v1);
                        case SwfColorTransformType.Rgba:
                            return new RgbaTransformD((RgbTransformD)v0, (SwfRgbaTransform)v1);
                        case SwfColorTransformType.Matrix:
                            return new ColorMatrixD((RgbTransformD)v0, (SwfColorMatrix)v1);
                        case SwfColorTransformType.RgbD:
                            return new RgbTransformD((RgbTransformD)v0, (RgbTransformD)v1);
                        case SwfColorTransformType.RgbaD:
                            return new RgbaTransformD((RgbTransformD)v0, (RgbaTransformD)v1);
                        case SwfColorTransformType.MatrixD:
                            return new ColorMatrixD((RgbTransformD)v0, (ColorMatrixD)v1);
                        default:
                            throw new ArgumentException("v1.TransformType");
                    }
                // With v0 in RGBA form, only a matrix partner changes the result type.
                case SwfColorTransformType.RgbaD:
                    switch (v1.TransformType) {
                        case SwfColorTransformType.Rgb:
                            return new RgbaTransformD((RgbaTransformD)v0, (SwfRgbTransform)v1);
                        case SwfColorTransformType.Rgba:
                            return new RgbaTransformD((RgbaTransformD)v0, (SwfRgbaTransform)v1);
                        case SwfColorTransformType.Matrix:
                            return new ColorMatrixD((RgbaTransformD)v0, (SwfColorMatrix)v1);
                        case SwfColorTransformType.RgbD:
                            return new RgbaTransformD((RgbaTransformD)v0, (RgbTransformD)v1);
                        case SwfColorTransformType.RgbaD:
                            return new RgbaTransformD((RgbaTransformD)v0, (RgbaTransformD)v1);
                        case SwfColorTransformType.MatrixD:
                            return new ColorMatrixD((RgbaTransformD)v0, (ColorMatrixD)v1);
                        default:
                            throw new ArgumentException("v1.TransformType");
                    }
                // Every branch in this block returns a ColorMatrixD, like the Matrix block.
                case SwfColorTransformType.MatrixD:
                    switch (v1.TransformType) {
                        case SwfColorTransformType.Rgb:
                            return new ColorMatrixD((ColorMatrixD)v0, (SwfRgbTransform)v1);
                        case SwfColorTransformType.Rgba:
                            return new ColorMatrixD((ColorMatrixD)v0, (SwfRgbaTransform)v1);
                        case SwfColorTransformType.Matrix:
                            return new ColorMatrixD((ColorMatrixD)v0, (SwfColorMatrix)v1);
                        case SwfColorTransformType.RgbD:
                            return new ColorMatrixD((ColorMatrixD)v0, (RgbTransformD)v1);
                        case SwfColorTransformType.RgbaD:
                            return new ColorMatrixD((ColorMatrixD)v0, (RgbaTransformD)v1);
                        case SwfColorTransformType.MatrixD:
                            return new ColorMatrixD((ColorMatrixD)v0, (ColorMatrixD)v1);
                        default:
                            throw new ArgumentException("v1.TransformType");
                    }
                default:
                    // Reached only when v0's tag is none of the six handled kinds; v1 is not
                    // inspected in that case.
                    throw new ArgumentException("v0.TransformType");
            }
        }
    }
}
