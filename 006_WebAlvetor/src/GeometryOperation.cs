/*
 * Serves as an abstract base for geometry work on a rectangular area. It keeps the source bounds,
 * a pixel width and height, a transform, an optional parent transform, codec flags and a mirror
 * setting, while subclasses supply disposal, the result and proxy creation. ResolveTransform
 * combines these into a matrix that translates, mirrors and scales the area onto a whole-number
 * pixel grid, and it returns the grid size through its ref parameters. The public CreateProxy
 * overloads forward to the abstract one with a resolution of 96 and fixed values for the missing
 * arguments.
 */
using System;
using WebAlvetor.IG;
internal abstract class GeometryOperation : System.IDisposable
{
    protected Bounds3 Bounds;
    protected int Width;
    protected int Height;
    protected AffineMatrix3 Transform;
    protected AffineMatrix3 ParentTransform;
    protected CodecOptions Flags;
    protected bool Mirrored;
    public abstract void Dispose();
    public abstract PointD CreateResult();
    protected abstract ImageOutput CreateProxy(PdfImageSupport.DisposableResource resource, int width, int height, double resolution, bool mirrored);
    protected GeometryOperation(Bounds3 bounds, int width, int height)
    {
        Bounds = bounds;
        Width = width;
        Height = height;
    }
    /// <summary>
    /// Reports the stored bounds as given, not mapped through ParentTransform as ResolveTransform
    /// does.
    /// </summary>
    public double GetBoundsWidth()
    {
        return Bounds.Width;
    }
    public double GetBoundsHeight()
    {
        return Bounds.Height;
    }
    public AffineMatrix3 GetTransform()
    {
        return Transform;
    }
    public void SetTransform(AffineMatrix3 transform)
    {
        Transform = transform;
    }
    public AffineMatrix3 GetParentTransform()
    {
        return ParentTransform;
    }
    public void SetParentTransform(AffineMatrix3 transform)
    {
        ParentTransform = transform;
    }
    /// <summary>
    /// Each flag test masks Flags with one CodecOptions bit. SetFirstFlag only ORs its bit in and
    /// leaves the other bits as they were.
    /// </summary>
    public bool HasFirstFlag()
    {
        return (Flags & CodecOptions.FirstFlag) != 0;
    }
    public bool HasSecondFlag()
    {
        return (Flags & CodecOptions.SecondFlag) != 0;
    }
    public bool IsMirrored()
    {
        return Mirrored;
    }
    public void SetMirrored(bool mirrored)
    {
        Mirrored = mirrored;
    }
    public void SetFirstFlag()
    {
        Flags |= CodecOptions.FirstFlag;
    }
    public ImageOutput CreateProxy(PdfImageSupport.DisposableResource resource, int width, int height)
    {
        return CreateProxy(resource, width, height, 96, false);
    }
    /// <summary>
    /// Passes width and height as 0 together with the resolution of 96.
    /// </summary>
    public ImageOutput CreateProxy(PdfImageSupport.DisposableResource resource, bool mirrored)
    {
        return CreateProxy(resource, 0, 0, 96, mirrored);
    }
    /// <summary>
    /// Returns null when no extra matrix is needed, and width, height and path are then left
    /// exactly as passed in. ParentTransform itself is never modified, because result is cloned
    /// before each change while it still refers to the same object.
    /// </summary>
    protected AffineMatrix3 ResolveTransform<ProxyFactoryT, PathT>(bool unscaled, ref int width, ref int height, ref PathT path) where ProxyFactoryT: PdfImageSupport.ICodec<ProxyFactoryT, PathT>, new()
    {
        Bounds3 bounds = default;
        // Without a parent transform the stored bounds are used directly. Otherwise GetBounds maps
        // them through ParentTransform into the local copy.
        if (ParentTransform == null)
        {
            bounds = Bounds;
        }
        else
        {
            ParentTransform.GetBounds(in Bounds, out bounds.X, out bounds.Y, out bounds.Width, out bounds.Height);
        }

        ProxyFactoryT codec = new ProxyFactoryT();
        // Only when the codec reports the path as empty is it replaced by a copy transformed by
        // Transform and compared against the bounds. A None or Contains result then resets it to
        // default.
        if (codec.IsEmpty(path))
        {
            path = codec.CopyTransformed(path, Transform);
            codec.SetBuffer(path, ColorBuffer.Primary);
            ColorComparison comparison = codec.Compare(path, bounds);
            if (comparison == ColorComparison.None || comparison == ColorComparison.Contains)
            {
                path = default(PathT);
            }
        }

        AffineMatrix3 result = null;
        // The block runs when the path is empty or when the parent transform is not a plain
        // axis-aligned map. That means a shear entry is nonzero, or in unscaled mode M11 is not 1
        // or M22 is not 1 (or -1 when mirrored), or in scaled mode M11 is not positive or M22
        // lacks the sign Mirrored requires. For example, a parent of (2,0,0,2) with a non-empty
        // path, scaled mode and no mirroring skips the block and returns null.
        if (codec.IsEmpty(path) || ParentTransform != null && (ParentTransform.M12 != 0 || ParentTransform.M21 != 0 || (unscaled ? ParentTransform.M11 != 1 || !(ParentTransform.M22 == (Mirrored ? -1 : 1)) : !(ParentTransform.M11 > 0) || !(Mirrored ? ParentTransform.M22 < 0 : ParentTransform.M22 > 0))))
        {
            AffineMatrix3 pathTransform = null;
            result = ParentTransform ?? new AffineMatrix3();
            // Shifts the bounds origin to 0,0 in result. When the path is empty, a path transform
            // with the same shift is built, flipping y within the bounds height when mirrored.
            if (bounds.X != 0 || bounds.Y != 0)
            {
                if (ReferenceEquals(result, ParentTransform))
                {
                    result = result.Clone();
                }

                result.Translate(-bounds.X, -bounds.Y);
                if (codec.IsEmpty(path))
                {
                    pathTransform = new AffineMatrix3(1, 0, 0, Mirrored ? -1 : 1, -bounds.X, Mirrored ? bounds.Y + bounds.Height : -bounds.Y);
                }

                bounds.X = 0;
                bounds.Y = 0;
            }

            // The y flip is paired with a translation by the bounds height, and the clone check
            // keeps ParentTransform untouched.
            if (Mirrored)
            {
                if (ReferenceEquals(result, ParentTransform))
                {
                    result = result.Clone();
                }

                result.ScaleWithOffset(1, -1);
                result.Translate(0, bounds.Height);
            }

            double targetWidth = bounds.Width;
            double targetHeight = bounds.Height;
            // In scaled mode the target size grows to offset a shrinking matrix. A row (M11,M12)
            // or (M21,M22) counts only when its squared length exceeds 4.93E-32, which is the
            // square of the 2.22E-16 cutoff used below. When neither row counts, the bounds size
            // is kept.
            if (!unscaled)
            {
                double horizontalSquared = result.M11 * result.M11 + result.M12 * result.M12;
                double verticalSquared = result.M21 * result.M21 + result.M22 * result.M22;
                if (horizontalSquared > 4.9303806576313238E-32 || verticalSquared > 4.9303806576313238E-32)
                {
                    if (!(verticalSquared > 4.9303806576313238E-32))
                    {
                        // With only the first row nonzero, a length below 1 divides the width, and
                        // a length of 1 or more leaves it alone. The second branch does the same
                        // for the height.
                        double horizontalLength = System.Math.Sqrt(horizontalSquared);
                        if (horizontalLength < 1)
                        {
                            targetWidth /= horizontalLength;
                        }
                    }
                    else if (!(horizontalSquared > 4.9303806576313238E-32))
                    {
                        double verticalLength = System.Math.Sqrt(verticalSquared);
                        if (verticalLength < 1)
                        {
                            targetHeight /= verticalLength;
                        }
                    }
                    else
                    {
                        // When both rows are nonzero, each size is scaled by the inverse row
                        // lengths, weighted by the absolute entries. For example, M11=M22=0.5 and
                        // M12=M21=0 with 100 by 100 bounds give lengths of 0.5, so targetWidth =
                        // 100*(0.5/0.5+0)/0.5 = 200, and the same for the height.
                        double horizontalLength = System.Math.Sqrt(horizontalSquared);
                        double verticalLength = System.Math.Sqrt(verticalSquared);
                        double first = System.Math.Abs(result.M11);
                        double second = System.Math.Abs(result.M12);
                        if (first > 2.2204460492503131E-16 || second > 2.2204460492503131E-16)
                        {
                            targetWidth = targetWidth * (first / horizontalLength + second / verticalLength) / (first + second);
                        }

                        first = System.Math.Abs(result.M21);
                        second = System.Math.Abs(result.M22);
                        if (first > 2.2204460492503131E-16 || second > 2.2204460492503131E-16)
                        {
                            targetHeight = targetHeight * (first / horizontalLength + second / verticalLength) / (first + second);
                        }
                    }
                }
            }

            // Sizes below 1.5, including NaN, become 1, and values from 2147483647.5 up clamp to
            // int.MaxValue. The rest use Math.Round, which rounds halves to even, so 2.5 gives 2
            // and 3.5 gives 4.
            width = !(targetWidth >= 1.5) ? 1 : (!(targetWidth >= 2147483647.5) ? (int) System.Math.Round(targetWidth) : int.MaxValue);
            height = !(targetHeight >= 1.5) ? 1 : (!(targetHeight >= 2147483647.5) ? (int) System.Math.Round(targetHeight) : int.MaxValue);
            // When rounding changed the size, result and any path transform are scaled by pixel
            // size over bounds size. For example, bounds 100 wide with a target of 200 give scaleX
            // 2.
            if (width != bounds.Width || height != bounds.Height)
            {
                double scaleX = width / bounds.Width;
                double scaleY = height / bounds.Height;
                if (ReferenceEquals(result, ParentTransform))
                {
                    result = result.Clone();
                }

                result.ScaleWithOffset(scaleX, scaleY);
                if (codec.IsEmpty(path))
                {
                    if (pathTransform == null)
                    {
                        pathTransform = new AffineMatrix3(scaleX, 0, 0, scaleY, 0, 0);
                    }
                    else
                    {
                        pathTransform.ScaleWithOffset(scaleX, scaleY);
                    }
                }
            }

            if (pathTransform != null)
            {
                // The path is rewritten only when a shift or scale was recorded for it.
                path = codec.CopyTransformed(path, pathTransform);
            }
        }

        return result;
    }
}
