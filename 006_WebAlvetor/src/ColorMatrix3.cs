/*
 * Holds a 4x4 colour matrix with four offsets and builds it from one of several transform kinds,
 * or as the composite of two of them, so that a chain of transforms becomes one matrix applied per
 * pixel in Normalize. Coefficient Mrc weights input component r into output component c, with
 * Offset c added afterwards. Offsets are kept on a 0..1 scale: they are divided by 255 when taken
 * from ColorTransform, ColorTransform2 or ColorTransform4, and multiplied back by 255 in
 * Normalize. Every two-argument constructor yields the transform that applies its second argument
 * first and its first argument after it. The remaining overrides report the kind, test the matrix
 * for identity or for properties of its fourth row and column, copy it out, and order two matrices
 * field by field.
 */
using System;
using System.Numerics;

/// <summary>
/// Linear transforms
/// </summary>
internal sealed class ColorMatrix3 : NumericOperation
{
    /// <summary>
    /// The sixteen coefficients are in row/column form: Mrc multiplies input component r and adds
    /// into output component c. Row 3 therefore holds what input 3 contributes, and column 3 builds
    /// output 3, the output paired with OffsetA. When read from a ColorTransform, columns 0, 1 and
    /// 2 come from its Channel1, Channel2 and Channel3 members, and column 3 comes from Channel0.
    /// </summary>
    public double M00;
    public double M01;
    public double M02;
    public double M03;
    public double M10;
    public double M11;
    public double M12;
    public double M13;
    public double M20;
    public double M21;
    public double M22;
    public double M23;
    public double M30;
    public double M31;
    public double M32;
    public double M33;
    /// <summary>
    /// Per-output additive terms on a 0..1 scale. Values from ColorTransform, ColorTransform2 and
    /// ColorTransform4 are divided by 255 on the way in, values from ColorTransform3 and
    /// ChannelFactors are taken as they are, and Normalize multiplies by 255 again. Example: a red
    /// offset of 51 is stored as 0.2.
    /// </summary>
    public double OffsetR;
    public double OffsetG;
    public double OffsetB;
    public double OffsetA;

    /// <summary>
    /// Identity transform: the four diagonal coefficients are set to 1, and every other coefficient
    /// and offset keeps its default of 0, so IsEnabled reports true for a fresh instance.
    /// </summary>
    public ColorMatrix3()
    {
        this.M00 = 1.0;
        this.M11 = 1.0;
        this.M22 = 1.0;
        this.M33 = 1.0;
    }

    /// <summary>
    /// Field-by-field copy used by Clone. All fields are doubles, so the new instance shares no
    /// state with copyFrom, and later changes to either leave the other alone. A null copyFrom
    /// throws NullReferenceException at the first read.
    /// </summary>
    public ColorMatrix3(ColorMatrix3 copyFrom)
    {
        this.M00 = copyFrom.M00;
        this.M01 = copyFrom.M01;
        this.M02 = copyFrom.M02;
        this.M03 = copyFrom.M03;
        this.M10 = copyFrom.M10;
        this.M11 = copyFrom.M11;
        this.M12 = copyFrom.M12;
        this.M13 = copyFrom.M13;
        this.M20 = copyFrom.M20;
        this.M21 = copyFrom.M21;
        this.M22 = copyFrom.M22;
        this.M23 = copyFrom.M23;
        this.M30 = copyFrom.M30;
        this.M31 = copyFrom.M31;
        this.M32 = copyFrom.M32;
        this.M33 = copyFrom.M33;
        this.OffsetR = copyFrom.OffsetR;
        this.OffsetG = copyFrom.OffsetG;
        this.OffsetB = copyFrom.OffsetB;
        this.OffsetA = copyFrom.OffsetA;
    }

    /// <summary>
    /// Switches on the kind the source reports and casts to the matching type, so a source whose
    /// GetPrimaryInfo disagrees with its runtime type throws InvalidCastException at the cast.
    /// Kinds not listed fall through to the identity matrix rather than failing.
    /// </summary>
    public ColorMatrix3(ISystemSnapshot source)
    {
        switch (source.GetPrimaryInfo())
        {
            // ColorTransform4 carries only red, green and blue multipliers and offsets, so the
            // alpha diagonal is pinned to 1 and OffsetA keeps its default of 0.
            case ColorKind.ColorTransform4:
            {
                ColorTransform4 transform = (ColorTransform4)source;
                this.M00 = transform.red.ToSingle();
                this.M11 = transform.green.ToSingle();
                this.M22 = transform.blue.ToSingle();
                this.M33 = 1.0;
                // Dividing by 255 brings the raw offset onto the stored 0..1 scale; for example, a
                // redOffset of 255 becomes 1.0.
                this.OffsetR = transform.redOffset / 255.0;
                this.OffsetG = transform.greenOffset / 255.0;
                this.OffsetB = transform.blueOffset / 255.0;
                break;
            }
            // ColorTransform2 is diagonal like ColorTransform4 but adds an alpha multiplier and an
            // alpha offset, so all four diagonal entries and all four offsets are set.
            case ColorKind.ColorTransform2:
            {
                ColorTransform2 transform = (ColorTransform2)source;
                this.M00 = transform.redMultiplier.ToSingle();
                this.M11 = transform.greenMultiplier.ToSingle();
                this.M22 = transform.blueMultiplier.ToSingle();
                this.M33 = transform.alphaMultiplier.ToSingle();
                this.OffsetR = transform.redOffset / 255.0;
                this.OffsetG = transform.greenOffset / 255.0;
                this.OffsetB = transform.blueOffset / 255.0;
                this.OffsetA = transform.alphaOffset / 255.0;
                break;
            }
            // Uses the same mapping as the ref ColorTransform constructor: Channel1, Channel2 and
            // Channel3 fill columns 0 to 2, and Channel0 fills column 3 together with OffsetA.
            case ColorKind.ColorTransform:
            {
                ColorTransform transform = (ColorTransform)source;
                this.M00 = transform.Channel1FromInput0;
                this.M01 = transform.Channel2FromInput0;
                this.M02 = transform.Channel3FromInput0;
                this.M03 = transform.Channel0FromInput0;
                this.M10 = transform.Channel1FromInput1;
                this.M11 = transform.Channel2FromInput1;
                this.M12 = transform.Channel3FromInput1;
                this.M13 = transform.Channel0FromInput1;
                this.M20 = transform.Channel1FromInput2;
                this.M21 = transform.Channel2FromInput2;
                this.M22 = transform.Channel3FromInput2;
                this.M23 = transform.Channel0FromInput2;
                this.M30 = transform.Channel1FromInput3;
                this.M31 = transform.Channel2FromInput3;
                this.M32 = transform.Channel3FromInput3;
                this.M33 = transform.Channel0FromInput3;
                this.OffsetR = transform.Channel1Offset / 255.0;
                this.OffsetG = transform.Channel2Offset / 255.0;
                this.OffsetB = transform.Channel3Offset / 255.0;
                this.OffsetA = transform.Channel0Offset / 255.0;
                break;
            }
            // Unlike the ColorTransform4 and ColorTransform2 cases, ColorTransform3 offsets are
            // stored without dividing by 255, so they must already be on the 0..1 scale. Alpha
            // stays at 1 with no offset.
            case ColorKind.ColorTransform3:
            {
                ColorTransform3 transform = (ColorTransform3)source;
                this.M00 = transform.RedScale;
                this.M11 = transform.GreenScale;
                this.M22 = transform.BlueScale;
                this.M33 = 1.0;
                this.OffsetR = transform.RedOffset;
                this.OffsetG = transform.GreenOffset;
                this.OffsetB = transform.BlueOffset;
                break;
            }
            // ChannelFactors supplies all four diagonal factors and all four offsets, and the
            // offsets are again used as they are, with no 255 division.
            case ColorKind.ChannelFactors:
            {
                ChannelFactors factors = (ChannelFactors)source;
                this.M00 = factors.RedFactor;
                this.M11 = factors.GreenFactor;
                this.M22 = factors.BlueFactor;
                this.M33 = factors.AlphaFactor;
                this.OffsetR = factors.RedOffset;
                this.OffsetG = factors.GreenOffset;
                this.OffsetB = factors.BlueOffset;
                this.OffsetA = factors.AlphaOffset;
                break;
            }
            // Another ColorMatrix3 is copied field by field, exactly as the copy constructor does.
            // This is the branch a ColorMatrix3 source reaches, because GetPrimaryInfo reports
            // ColorMatrix3.
            case ColorKind.ColorMatrix3:
            {
                ColorMatrix3 copyFrom = (ColorMatrix3)source;
                this.M00 = copyFrom.M00;
                this.M01 = copyFrom.M01;
                this.M02 = copyFrom.M02;
                this.M03 = copyFrom.M03;
                this.M10 = copyFrom.M10;
                this.M11 = copyFrom.M11;
                this.M12 = copyFrom.M12;
                this.M13 = copyFrom.M13;
                this.M20 = copyFrom.M20;
                this.M21 = copyFrom.M21;
                this.M22 = copyFrom.M22;
                this.M23 = copyFrom.M23;
                this.M30 = copyFrom.M30;
                this.M31 = copyFrom.M31;
                this.M32 = copyFrom.M32;
                this.M33 = copyFrom.M33;
                this.OffsetR = copyFrom.OffsetR;
                this.OffsetG = copyFrom.OffsetG;
                this.OffsetB = copyFrom.OffsetB;
                this.OffsetA = copyFrom.OffsetA;
                break;
            }
            // Any other kind yields the identity. Off-diagonal terms and offsets stay 0 from their
            // field defaults.
            default:
                this.M00 = 1.0;
                this.M11 = 1.0;
                this.M22 = 1.0;
                this.M33 = 1.0;
                break;
        }
    }

    /// <summary>
    /// Passes its own copy of transform by reference to the ref overload, which does all the work.
    /// The other by-value constructors that chain with ": this(...)" follow the same pattern.
    /// </summary>
    public ColorMatrix3(ColorTransform transform)
        : this(ref transform)
    {
    }

    /// <summary>
    /// ChannelNFromInputR lands in row R, and Channel1, 2, 3, 0 land in columns 0, 1, 2, 3, so
    /// Channel0 becomes output 3. Offsets are divided by 255; for example, a Channel0Offset of 51
    /// gives OffsetA 0.2.
    /// </summary>
    public ColorMatrix3(ref ColorTransform transform)
    {
        this.M00 = transform.Channel1FromInput0;
        this.M01 = transform.Channel2FromInput0;
        this.M02 = transform.Channel3FromInput0;
        this.M03 = transform.Channel0FromInput0;
        this.M10 = transform.Channel1FromInput1;
        this.M11 = transform.Channel2FromInput1;
        this.M12 = transform.Channel3FromInput1;
        this.M13 = transform.Channel0FromInput1;
        this.M20 = transform.Channel1FromInput2;
        this.M21 = transform.Channel2FromInput2;
        this.M22 = transform.Channel3FromInput2;
        this.M23 = transform.Channel0FromInput2;
        this.M30 = transform.Channel1FromInput3;
        this.M31 = transform.Channel2FromInput3;
        this.M32 = transform.Channel3FromInput3;
        this.M33 = transform.Channel0FromInput3;
        this.OffsetR = transform.Channel1Offset / 255.0;
        this.OffsetG = transform.Channel2Offset / 255.0;
        this.OffsetB = transform.Channel3Offset / 255.0;
        this.OffsetA = transform.Channel0Offset / 255.0;
    }

    /// <summary>
    /// Argument order matters here: b is applied first and a second, as in every two-argument
    /// constructor.
    /// </summary>
    public ColorMatrix3(ColorTransform a, ColorTransform b)
        : this(ref a, ref b)
    {
    }

    /// <summary>
    /// Builds the composite of b followed by a. With out = in × M + offset, the result matrix is
    /// b's matrix times a's matrix, and entry (r, c) sums b's row r against a's column c. The
    /// offset terms push b's raw offsets through a's columns, add a's raw offset, and divide the
    /// total by 255 once. Example: with a the identity and b having Channel1Offset 51, OffsetR = (1
    /// × 51 + 0) / 255 = 0.2.
    /// </summary>
    public ColorMatrix3(ref ColorTransform a, ref ColorTransform b)
    {
        // M00 sums b's row 0 (Channel1, Channel2, Channel3, Channel0 from input 0) against a's
        // column 0 (a's Channel1 from inputs 0 to 3). The other fifteen lines follow the same
        // pattern with the row and column moved.
        this.M00 = a.Channel1FromInput0 * (double)b.Channel1FromInput0 + a.Channel1FromInput1 * (double)b.Channel2FromInput0 + a.Channel1FromInput2 * (double)b.Channel3FromInput0 + a.Channel1FromInput3 * (double)b.Channel0FromInput0;
        this.M01 = a.Channel2FromInput0 * (double)b.Channel1FromInput0 + a.Channel2FromInput1 * (double)b.Channel2FromInput0 + a.Channel2FromInput2 * (double)b.Channel3FromInput0 + a.Channel2FromInput3 * (double)b.Channel0FromInput0;
        this.M02 = a.Channel3FromInput0 * (double)b.Channel1FromInput0 + a.Channel3FromInput1 * (double)b.Channel2FromInput0 + a.Channel3FromInput2 * (double)b.Channel3FromInput0 + a.Channel3FromInput3 * (double)b.Channel0FromInput0;
        this.M03 = a.Channel0FromInput0 * (double)b.Channel1FromInput0 + a.Channel0FromInput1 * (double)b.Channel2FromInput0 + a.Channel0FromInput2 * (double)b.Channel3FromInput0 + a.Channel0FromInput3 * (double)b.Channel0FromInput0;

        this.M10 = a.Channel1FromInput0 * (double)b.Channel1FromInput1 + a.Channel1FromInput1 * (double)b.Channel2FromInput1 + a.Channel1FromInput2 * (double)b.Channel3FromInput1 + a.Channel1FromInput3 * (double)b.Channel0FromInput1;
        this.M11 = a.Channel2FromInput0 * (double)b.Channel1FromInput1 + a.Channel2FromInput1 * (double)b.Channel2FromInput1 + a.Channel2FromInput2 * (double)b.Channel3FromInput1 + a.Channel2FromInput3 * (double)b.Channel0FromInput1;
        this.M12 = a.Channel3FromInput0 * (double)b.Channel1FromInput1 + a.Channel3FromInput1 * (double)b.Channel2FromInput1 + a.Channel3FromInput2 * (double)b.Channel3FromInput1 + a.Channel3FromInput3 * (double)b.Channel0FromInput1;
        this.M13 = a.Channel0FromInput0 * (double)b.Channel1FromInput1 + a.Channel0FromInput1 * (double)b.Channel2FromInput1 + a.Channel0FromInput2 * (double)b.Channel3FromInput1 + a.Channel0FromInput3 * (double)b.Channel0FromInput1;

        this.M20 = a.Channel1FromInput0 * (double)b.Channel1FromInput2 + a.Channel1FromInput1 * (double)b.Channel2FromInput2 + a.Channel1FromInput2 * (double)b.Channel3FromInput2 + a.Channel1FromInput3 * (double)b.Channel0FromInput2;
        this.M21 = a.Channel2FromInput0 * (double)b.Channel1FromInput2 + a.Channel2FromInput1 * (double)b.Channel2FromInput2 + a.Channel2FromInput2 * (double)b.Channel3FromInput2 + a.Channel2FromInput3 * (double)b.Channel0FromInput2;
        this.M22 = a.Channel3FromInput0 * (double)b.Channel1FromInput2 + a.Channel3FromInput1 * (double)b.Channel2FromInput2 + a.Channel3FromInput2 * (double)b.Channel3FromInput2 + a.Channel3FromInput3 * (double)b.Channel0FromInput2;
        this.M23 = a.Channel0FromInput0 * (double)b.Channel1FromInput2 + a.Channel0FromInput1 * (double)b.Channel2FromInput2 + a.Channel0FromInput2 * (double)b.Channel3FromInput2 + a.Channel0FromInput3 * (double)b.Channel0FromInput2;

        this.M30 = a.Channel1FromInput0 * (double)b.Channel1FromInput3 + a.Channel1FromInput1 * (double)b.Channel2FromInput3 + a.Channel1FromInput2 * (double)b.Channel3FromInput3 + a.Channel1FromInput3 * (double)b.Channel0FromInput3;
        this.M31 = a.Channel2FromInput0 * (double)b.Channel1FromInput3 + a.Channel2FromInput1 * (double)b.Channel2FromInput3 + a.Channel2FromInput2 * (double)b.Channel3FromInput3 + a.Channel2FromInput3 * (double)b.Channel0FromInput3;
        this.M32 = a.Channel3FromInput0 * (double)b.Channel1FromInput3 + a.Channel3FromInput1 * (double)b.Channel2FromInput3 + a.Channel3FromInput2 * (double)b.Channel3FromInput3 + a.Channel3FromInput3 * (double)b.Channel0FromInput3;
        this.M33 = a.Channel0FromInput0 * (double)b.Channel1FromInput3 + a.Channel0FromInput1 * (double)b.Channel2FromInput3 + a.Channel0FromInput2 * (double)b.Channel3FromInput3 + a.Channel0FromInput3 * (double)b.Channel0FromInput3;

        // The division by 255 comes after a's raw offset is added, because both b's offsets and
        // a's offset are still in 0..255 units at this point, so every term shares one scale.
        this.OffsetR = (a.Channel1FromInput0 * (double)b.Channel1Offset + a.Channel1FromInput1 * (double)b.Channel2Offset + a.Channel1FromInput2 * (double)b.Channel3Offset + a.Channel1FromInput3 * (double)b.Channel0Offset + a.Channel1Offset) / 255.0;
        this.OffsetG = (a.Channel2FromInput0 * (double)b.Channel1Offset + a.Channel2FromInput1 * (double)b.Channel2Offset + a.Channel2FromInput2 * (double)b.Channel3Offset + a.Channel2FromInput3 * (double)b.Channel0Offset + a.Channel2Offset) / 255.0;
        this.OffsetB = (a.Channel3FromInput0 * (double)b.Channel1Offset + a.Channel3FromInput1 * (double)b.Channel2Offset + a.Channel3FromInput2 * (double)b.Channel3Offset + a.Channel3FromInput3 * (double)b.Channel0Offset + a.Channel3Offset) / 255.0;
        this.OffsetA = (a.Channel0FromInput0 * (double)b.Channel1Offset + a.Channel0FromInput1 * (double)b.Channel2Offset + a.Channel0FromInput2 * (double)b.Channel3Offset + a.Channel0FromInput3 * (double)b.Channel0Offset + a.Channel0Offset) / 255.0;
    }

    public ColorMatrix3(ColorTransform a, ColorTransform2 b)
        : this(ref a, ref b)
    {
    }

    /// <summary>
    /// Builds the composite of the diagonal ColorTransform2 b followed by a. Because b multiplies
    /// input r by its r-th multiplier, the result is a's matrix with row r scaled by that
    /// multiplier. The offset terms pass b's four raw offsets through a's columns and add a's raw
    /// offset before dividing by 255. Example: a redMultiplier of 0.5 halves every coefficient in
    /// row 0, the row fed by input 0.
    /// </summary>
    public ColorMatrix3(ref ColorTransform a, ref ColorTransform2 b)
    {
        double redScale = b.redMultiplier.ToSingle();
        this.M00 = a.Channel1FromInput0 * redScale;
        this.M01 = a.Channel2FromInput0 * redScale;
        this.M02 = a.Channel3FromInput0 * redScale;
        this.M03 = a.Channel0FromInput0 * redScale;

        double greenScale = b.greenMultiplier.ToSingle();
        this.M10 = a.Channel1FromInput1 * greenScale;
        this.M11 = a.Channel2FromInput1 * greenScale;
        this.M12 = a.Channel3FromInput1 * greenScale;
        this.M13 = a.Channel0FromInput1 * greenScale;

        double blueScale = b.blueMultiplier.ToSingle();
        this.M20 = a.Channel1FromInput2 * blueScale;
        this.M21 = a.Channel2FromInput2 * blueScale;
        this.M22 = a.Channel3FromInput2 * blueScale;
        this.M23 = a.Channel0FromInput2 * blueScale;

        double alphaScale = b.alphaMultiplier.ToSingle();
        this.M30 = a.Channel1FromInput3 * alphaScale;
        this.M31 = a.Channel2FromInput3 * alphaScale;
        this.M32 = a.Channel3FromInput3 * alphaScale;
        this.M33 = a.Channel0FromInput3 * alphaScale;

        // b's offsets are read once into doubles, and each of the four output offsets below reuses
        // them as weights for a's columns.
        double redOffset = b.redOffset;
        double greenOffset = b.greenOffset;
        double blueOffset = b.blueOffset;
        double alphaOffset = b.alphaOffset;
        this.OffsetR = (a.Channel1FromInput0 * redOffset + a.Channel1FromInput1 * greenOffset + a.Channel1FromInput2 * blueOffset + a.Channel1FromInput3 * alphaOffset + a.Channel1Offset) / 255.0;
        this.OffsetG = (a.Channel2FromInput0 * redOffset + a.Channel2FromInput1 * greenOffset + a.Channel2FromInput2 * blueOffset + a.Channel2FromInput3 * alphaOffset + a.Channel2Offset) / 255.0;
        this.OffsetB = (a.Channel3FromInput0 * redOffset + a.Channel3FromInput1 * greenOffset + a.Channel3FromInput2 * blueOffset + a.Channel3FromInput3 * alphaOffset + a.Channel3Offset) / 255.0;
        this.OffsetA = (a.Channel0FromInput0 * redOffset + a.Channel0FromInput1 * greenOffset + a.Channel0FromInput2 * blueOffset + a.Channel0FromInput3 * alphaOffset + a.Channel0Offset) / 255.0;
    }

    public ColorMatrix3(ColorTransform2 a, ColorTransform b)
        : this(ref a, ref b)
    {
    }

    /// <summary>
    /// Builds the composite of b followed by the diagonal a. Because a scales each output, column c
    /// of b's matrix is scaled by a's c-th multiplier. Offset c becomes that multiplier times b's
    /// raw offset plus a's raw offset, all over 255. Example: redMultiplier 2, b.Channel1Offset 10
    /// and redOffset 5 give OffsetR = (2 × 10 + 5) / 255, about 0.098.
    /// </summary>
    public ColorMatrix3(ref ColorTransform2 a, ref ColorTransform b)
    {
        double redScale = a.redMultiplier.ToSingle();
        this.M00 = redScale * b.Channel1FromInput0;
        this.M10 = redScale * b.Channel1FromInput1;
        this.M20 = redScale * b.Channel1FromInput2;
        this.M30 = redScale * b.Channel1FromInput3;
        this.OffsetR = (redScale * b.Channel1Offset + a.redOffset) / 255.0;

        double greenScale = a.greenMultiplier.ToSingle();
        this.M01 = greenScale * b.Channel2FromInput0;
        this.M11 = greenScale * b.Channel2FromInput1;
        this.M21 = greenScale * b.Channel2FromInput2;
        this.M31 = greenScale * b.Channel2FromInput3;
        this.OffsetG = (greenScale * b.Channel2Offset + a.greenOffset) / 255.0;

        double blueScale = a.blueMultiplier.ToSingle();
        this.M02 = blueScale * b.Channel3FromInput0;
        this.M12 = blueScale * b.Channel3FromInput1;
        this.M22 = blueScale * b.Channel3FromInput2;
        this.M32 = blueScale * b.Channel3FromInput3;
        this.OffsetB = (blueScale * b.Channel3Offset + a.blueOffset) / 255.0;

        double alphaScale = a.alphaMultiplier.ToSingle();
        this.M03 = alphaScale * b.Channel0FromInput0;
        this.M13 = alphaScale * b.Channel0FromInput1;
        this.M23 = alphaScale * b.Channel0FromInput2;
        this.M33 = alphaScale * b.Channel0FromInput3;
        this.OffsetA = (alphaScale * b.Channel0Offset + a.alphaOffset) / 255.0;
    }

    public ColorMatrix3(ColorTransform a, ColorTransform4 b)
        : this(ref a, ref b)
    {
    }

    /// <summary>
    /// Works like the ColorTransform2 case, except that ColorTransform4 has no alpha multiplier or
    /// offset. Rows 0 to 2 of a are scaled by b's red, green and blue multipliers, and only three
    /// of b's raw offsets feed each output offset.
    /// </summary>
    public ColorMatrix3(ref ColorTransform a, ref ColorTransform4 b)
    {
        double redScale = b.red.ToSingle();
        this.M00 = a.Channel1FromInput0 * redScale;
        this.M01 = a.Channel2FromInput0 * redScale;
        this.M02 = a.Channel3FromInput0 * redScale;
        this.M03 = a.Channel0FromInput0 * redScale;

        double greenScale = b.green.ToSingle();
        this.M10 = a.Channel1FromInput1 * greenScale;
        this.M11 = a.Channel2FromInput1 * greenScale;
        this.M12 = a.Channel3FromInput1 * greenScale;
        this.M13 = a.Channel0FromInput1 * greenScale;

        double blueScale = b.blue.ToSingle();
        this.M20 = a.Channel1FromInput2 * blueScale;
        this.M21 = a.Channel2FromInput2 * blueScale;
        this.M22 = a.Channel3FromInput2 * blueScale;
        this.M23 = a.Channel0FromInput2 * blueScale;

        // Row 3 is copied from a unscaled, because ColorTransform4 passes input 3 through with a
        // factor of 1.
        this.M30 = a.Channel1FromInput3;
        this.M31 = a.Channel2FromInput3;
        this.M32 = a.Channel3FromInput3;
        this.M33 = a.Channel0FromInput3;

        // There is no alpha term in the sums below, because ColorTransform4 adds no offset to
        // input 3.
        double redOffset = b.redOffset;
        double greenOffset = b.greenOffset;
        double blueOffset = b.blueOffset;
        this.OffsetR = (a.Channel1FromInput0 * redOffset + a.Channel1FromInput1 * greenOffset + a.Channel1FromInput2 * blueOffset + a.Channel1Offset) / 255.0;
        this.OffsetG = (a.Channel2FromInput0 * redOffset + a.Channel2FromInput1 * greenOffset + a.Channel2FromInput2 * blueOffset + a.Channel2Offset) / 255.0;
        this.OffsetB = (a.Channel3FromInput0 * redOffset + a.Channel3FromInput1 * greenOffset + a.Channel3FromInput2 * blueOffset + a.Channel3Offset) / 255.0;
        this.OffsetA = (a.Channel0FromInput0 * redOffset + a.Channel0FromInput1 * greenOffset + a.Channel0FromInput2 * blueOffset + a.Channel0Offset) / 255.0;
    }

    public ColorMatrix3(ColorTransform4 a, ColorTransform b)
        : this(ref a, ref b)
    {
    }

    /// <summary>
    /// Columns 0 to 2 of b are scaled by a's red, green and blue multipliers, with a's raw offsets
    /// added before the 255 division.
    /// </summary>
    public ColorMatrix3(ref ColorTransform4 a, ref ColorTransform b)
    {
        double redScale = a.red.ToSingle();
        this.M00 = redScale * b.Channel1FromInput0;
        this.M10 = redScale * b.Channel1FromInput1;
        this.M20 = redScale * b.Channel1FromInput2;
        this.M30 = redScale * b.Channel1FromInput3;
        this.OffsetR = (redScale * b.Channel1Offset + a.redOffset) / 255.0;

        double greenScale = a.green.ToSingle();
        this.M01 = greenScale * b.Channel2FromInput0;
        this.M11 = greenScale * b.Channel2FromInput1;
        this.M21 = greenScale * b.Channel2FromInput2;
        this.M31 = greenScale * b.Channel2FromInput3;
        this.OffsetG = (greenScale * b.Channel2Offset + a.greenOffset) / 255.0;

        double blueScale = a.blue.ToSingle();
        this.M02 = blueScale * b.Channel3FromInput0;
        this.M12 = blueScale * b.Channel3FromInput1;
        this.M22 = blueScale * b.Channel3FromInput2;
        this.M32 = blueScale * b.Channel3FromInput3;
        this.OffsetB = (blueScale * b.Channel3Offset + a.blueOffset) / 255.0;

        // Column 3 and OffsetA come straight from b, because a leaves output 3 alone. Only b's raw
        // Channel0Offset needs converting to the 0..1 scale.
        this.M03 = b.Channel0FromInput0;
        this.M13 = b.Channel0FromInput1;
        this.M23 = b.Channel0FromInput2;
        this.M33 = b.Channel0FromInput3;
        this.OffsetA = b.Channel0Offset / 255.0;
    }

    public ColorMatrix3(ColorMatrix3 a, ColorTransform b)
        : this(a, ref b)
    {
    }

    /// <summary>
    /// Builds the composite of the ColorTransform b followed by the matrix a. Entry (r, c) sums b's
    /// row r, taken in Channel1, 2, 3, 0 order, against a's column c. Only b's raw offsets are
    /// divided by 255; a's offsets are already on the 0..1 scale and are added after the division.
    /// </summary>
    public ColorMatrix3(ColorMatrix3 a, ref ColorTransform b)
    {
        this.M00 = a.M00 * b.Channel1FromInput0 + a.M10 * b.Channel2FromInput0 + a.M20 * b.Channel3FromInput0 + a.M30 * b.Channel0FromInput0;
        this.M01 = a.M01 * b.Channel1FromInput0 + a.M11 * b.Channel2FromInput0 + a.M21 * b.Channel3FromInput0 + a.M31 * b.Channel0FromInput0;
        this.M02 = a.M02 * b.Channel1FromInput0 + a.M12 * b.Channel2FromInput0 + a.M22 * b.Channel3FromInput0 + a.M32 * b.Channel0FromInput0;
        this.M03 = a.M03 * b.Channel1FromInput0 + a.M13 * b.Channel2FromInput0 + a.M23 * b.Channel3FromInput0 + a.M33 * b.Channel0FromInput0;

        this.M10 = a.M00 * b.Channel1FromInput1 + a.M10 * b.Channel2FromInput1 + a.M20 * b.Channel3FromInput1 + a.M30 * b.Channel0FromInput1;
        this.M11 = a.M01 * b.Channel1FromInput1 + a.M11 * b.Channel2FromInput1 + a.M21 * b.Channel3FromInput1 + a.M31 * b.Channel0FromInput1;
        this.M12 = a.M02 * b.Channel1FromInput1 + a.M12 * b.Channel2FromInput1 + a.M22 * b.Channel3FromInput1 + a.M32 * b.Channel0FromInput1;
        this.M13 = a.M03 * b.Channel1FromInput1 + a.M13 * b.Channel2FromInput1 + a.M23 * b.Channel3FromInput1 + a.M33 * b.Channel0FromInput1;

        this.M20 = a.M00 * b.Channel1FromInput2 + a.M10 * b.Channel2FromInput2 + a.M20 * b.Channel3FromInput2 + a.M30 * b.Channel0FromInput2;
        this.M21 = a.M01 * b.Channel1FromInput2 + a.M11 * b.Channel2FromInput2 + a.M21 * b.Channel3FromInput2 + a.M31 * b.Channel0FromInput2;
        this.M22 = a.M02 * b.Channel1FromInput2 + a.M12 * b.Channel2FromInput2 + a.M22 * b.Channel3FromInput2 + a.M32 * b.Channel0FromInput2;
        this.M23 = a.M03 * b.Channel1FromInput2 + a.M13 * b.Channel2FromInput2 + a.M23 * b.Channel3FromInput2 + a.M33 * b.Channel0FromInput2;

        this.M30 = a.M00 * b.Channel1FromInput3 + a.M10 * b.Channel2FromInput3 + a.M20 * b.Channel3FromInput3 + a.M30 * b.Channel0FromInput3;
        this.M31 = a.M01 * b.Channel1FromInput3 + a.M11 * b.Channel2FromInput3 + a.M21 * b.Channel3FromInput3 + a.M31 * b.Channel0FromInput3;
        this.M32 = a.M02 * b.Channel1FromInput3 + a.M12 * b.Channel2FromInput3 + a.M22 * b.Channel3FromInput3 + a.M32 * b.Channel0FromInput3;
        this.M33 = a.M03 * b.Channel1FromInput3 + a.M13 * b.Channel2FromInput3 + a.M23 * b.Channel3FromInput3 + a.M33 * b.Channel0FromInput3;

        this.OffsetR = (a.M00 * b.Channel1Offset + a.M10 * b.Channel2Offset + a.M20 * b.Channel3Offset + a.M30 * b.Channel0Offset) / 255.0 + a.OffsetR;
        this.OffsetG = (a.M01 * b.Channel1Offset + a.M11 * b.Channel2Offset + a.M21 * b.Channel3Offset + a.M31 * b.Channel0Offset) / 255.0 + a.OffsetG;
        this.OffsetB = (a.M02 * b.Channel1Offset + a.M12 * b.Channel2Offset + a.M22 * b.Channel3Offset + a.M32 * b.Channel0Offset) / 255.0 + a.OffsetB;
        this.OffsetA = (a.M03 * b.Channel1Offset + a.M13 * b.Channel2Offset + a.M23 * b.Channel3Offset + a.M33 * b.Channel0Offset) / 255.0 + a.OffsetA;
    }

    public ColorMatrix3(ColorTransform a, ColorMatrix3 b)
        : this(ref a, b)
    {
    }

    /// <summary>
    /// Builds the composite of the matrix b followed by the ColorTransform a, mirroring the
    /// constructor above. b's rows meet a's columns, and b's offsets, already on the 0..1 scale,
    /// pass through a's matrix unscaled.
    /// </summary>
    public ColorMatrix3(ref ColorTransform a, ColorMatrix3 b)
    {
        this.M00 = a.Channel1FromInput0 * b.M00 + a.Channel1FromInput1 * b.M01 + a.Channel1FromInput2 * b.M02 + a.Channel1FromInput3 * b.M03;
        this.M01 = a.Channel2FromInput0 * b.M00 + a.Channel2FromInput1 * b.M01 + a.Channel2FromInput2 * b.M02 + a.Channel2FromInput3 * b.M03;
        this.M02 = a.Channel3FromInput0 * b.M00 + a.Channel3FromInput1 * b.M01 + a.Channel3FromInput2 * b.M02 + a.Channel3FromInput3 * b.M03;
        this.M03 = a.Channel0FromInput0 * b.M00 + a.Channel0FromInput1 * b.M01 + a.Channel0FromInput2 * b.M02 + a.Channel0FromInput3 * b.M03;

        this.M10 = a.Channel1FromInput0 * b.M10 + a.Channel1FromInput1 * b.M11 + a.Channel1FromInput2 * b.M12 + a.Channel1FromInput3 * b.M13;
        this.M11 = a.Channel2FromInput0 * b.M10 + a.Channel2FromInput1 * b.M11 + a.Channel2FromInput2 * b.M12 + a.Channel2FromInput3 * b.M13;
        this.M12 = a.Channel3FromInput0 * b.M10 + a.Channel3FromInput1 * b.M11 + a.Channel3FromInput2 * b.M12 + a.Channel3FromInput3 * b.M13;
        this.M13 = a.Channel0FromInput0 * b.M10 + a.Channel0FromInput1 * b.M11 + a.Channel0FromInput2 * b.M12 + a.Channel0FromInput3 * b.M13;

        this.M20 = a.Channel1FromInput0 * b.M20 + a.Channel1FromInput1 * b.M21 + a.Channel1FromInput2 * b.M22 + a.Channel1FromInput3 * b.M23;
        this.M21 = a.Channel2FromInput0 * b.M20 + a.Channel2FromInput1 * b.M21 + a.Channel2FromInput2 * b.M22 + a.Channel2FromInput3 * b.M23;
        this.M22 = a.Channel3FromInput0 * b.M20 + a.Channel3FromInput1 * b.M21 + a.Channel3FromInput2 * b.M22 + a.Channel3FromInput3 * b.M23;
        this.M23 = a.Channel0FromInput0 * b.M20 + a.Channel0FromInput1 * b.M21 + a.Channel0FromInput2 * b.M22 + a.Channel0FromInput3 * b.M23;

        this.M30 = a.Channel1FromInput0 * b.M30 + a.Channel1FromInput1 * b.M31 + a.Channel1FromInput2 * b.M32 + a.Channel1FromInput3 * b.M33;
        this.M31 = a.Channel2FromInput0 * b.M30 + a.Channel2FromInput1 * b.M31 + a.Channel2FromInput2 * b.M32 + a.Channel2FromInput3 * b.M33;
        this.M32 = a.Channel3FromInput0 * b.M30 + a.Channel3FromInput1 * b.M31 + a.Channel3FromInput2 * b.M32 + a.Channel3FromInput3 * b.M33;
        this.M33 = a.Channel0FromInput0 * b.M30 + a.Channel0FromInput1 * b.M31 + a.Channel0FromInput2 * b.M32 + a.Channel0FromInput3 * b.M33;

        // Operator precedence makes the division by 255 apply to a's raw ChannelNOffset alone,
        // which brings it onto the same 0..1 scale as the b.Offset products before the terms are
        // added.
        this.OffsetR = a.Channel1FromInput0 * b.OffsetR + a.Channel1FromInput1 * b.OffsetG + a.Channel1FromInput2 * b.OffsetB + a.Channel1FromInput3 * b.OffsetA + a.Channel1Offset / 255.0;
        this.OffsetG = a.Channel2FromInput0 * b.OffsetR + a.Channel2FromInput1 * b.OffsetG + a.Channel2FromInput2 * b.OffsetB + a.Channel2FromInput3 * b.OffsetA + a.Channel2Offset / 255.0;
        this.OffsetB = a.Channel3FromInput0 * b.OffsetR + a.Channel3FromInput1 * b.OffsetG + a.Channel3FromInput2 * b.OffsetB + a.Channel3FromInput3 * b.OffsetA + a.Channel3Offset / 255.0;
        this.OffsetA = a.Channel0FromInput0 * b.OffsetR + a.Channel0FromInput1 * b.OffsetG + a.Channel0FromInput2 * b.OffsetB + a.Channel0FromInput3 * b.OffsetA + a.Channel0Offset / 255.0;
    }

    public ColorMatrix3(ColorMatrix3 a, ColorTransform2 b)
        : this(a, ref b)
    {
    }

    /// <summary>
    /// Builds the composite of the diagonal b followed by the matrix a. Row r of a is scaled by b's
    /// r-th multiplier. b's raw offsets, run through a's columns and divided by 255, are added to
    /// a's offsets. Example: with a the identity, greenMultiplier 0.5 and greenOffset 51 give M11 =
    /// 0.5 and OffsetG = 51 / 255 = 0.2.
    /// </summary>
    public ColorMatrix3(ColorMatrix3 a, ref ColorTransform2 b)
    {
        // Each multiplier is held in a float here and is widened to double in every product with
        // a's coefficients.
        float redScale = b.redMultiplier.ToSingle();
        this.M00 = a.M00 * redScale;
        this.M01 = a.M01 * redScale;
        this.M02 = a.M02 * redScale;
        this.M03 = a.M03 * redScale;

        float greenScale = b.greenMultiplier.ToSingle();
        this.M10 = a.M10 * greenScale;
        this.M11 = a.M11 * greenScale;
        this.M12 = a.M12 * greenScale;
        this.M13 = a.M13 * greenScale;

        float blueScale = b.blueMultiplier.ToSingle();
        this.M20 = a.M20 * blueScale;
        this.M21 = a.M21 * blueScale;
        this.M22 = a.M22 * blueScale;
        this.M23 = a.M23 * blueScale;

        float alphaScale = b.alphaMultiplier.ToSingle();
        this.M30 = a.M30 * alphaScale;
        this.M31 = a.M31 * alphaScale;
        this.M32 = a.M32 * alphaScale;
        this.M33 = a.M33 * alphaScale;

        double redOffset = b.redOffset;
        double greenOffset = b.greenOffset;
        double blueOffset = b.blueOffset;
        double alphaOffset = b.alphaOffset;
        this.OffsetR = (a.M00 * redOffset + a.M10 * greenOffset + a.M20 * blueOffset + a.M30 * alphaOffset) / 255.0 + a.OffsetR;
        this.OffsetG = (a.M01 * redOffset + a.M11 * greenOffset + a.M21 * blueOffset + a.M31 * alphaOffset) / 255.0 + a.OffsetG;
        this.OffsetB = (a.M02 * redOffset + a.M12 * greenOffset + a.M22 * blueOffset + a.M32 * alphaOffset) / 255.0 + a.OffsetB;
        this.OffsetA = (a.M03 * redOffset + a.M13 * greenOffset + a.M23 * blueOffset + a.M33 * alphaOffset) / 255.0 + a.OffsetA;
    }

    public ColorMatrix3(ColorTransform2 a, ColorMatrix3 b)
        : this(ref a, b)
    {
    }

    /// <summary>
    /// Builds the composite of the matrix b followed by the diagonal a. Column c of b, and b's
    /// offset c, are scaled by a's c-th multiplier. Only a's raw offset is divided by 255, since
    /// b's offsets are already on the 0..1 scale.
    /// </summary>
    public ColorMatrix3(ref ColorTransform2 a, ColorMatrix3 b)
    {
        float redScale = a.redMultiplier.ToSingle();
        this.M00 = redScale * b.M00;
        this.M10 = redScale * b.M10;
        this.M20 = redScale * b.M20;
        this.M30 = redScale * b.M30;
        this.OffsetR = redScale * b.OffsetR + a.redOffset / 255.0;

        float greenScale = a.greenMultiplier.ToSingle();
        this.M01 = greenScale * b.M01;
        this.M11 = greenScale * b.M11;
        this.M21 = greenScale * b.M21;
        this.M31 = greenScale * b.M31;
        this.OffsetG = greenScale * b.OffsetG + a.greenOffset / 255.0;

        float blueScale = a.blueMultiplier.ToSingle();
        this.M02 = blueScale * b.M02;
        this.M12 = blueScale * b.M12;
        this.M22 = blueScale * b.M22;
        this.M32 = blueScale * b.M32;
        this.OffsetB = blueScale * b.OffsetB + a.blueOffset / 255.0;

        float alphaScale = a.alphaMultiplier.ToSingle();
        this.M03 = alphaScale * b.M03;
        this.M13 = alphaScale * b.M13;
        this.M23 = alphaScale * b.M23;
        this.M33 = alphaScale * b.M33;
        this.OffsetA = alphaScale * b.OffsetA + a.alphaOffset / 255.0;
    }

    public ColorMatrix3(ColorMatrix3 a, ColorTransform4 b)
        : this(a, ref b)
    {
    }

    /// <summary>
    /// Works like the ColorTransform2 case with no alpha: rows 0 to 2 of a are scaled, and only b's
    /// red, green and blue offsets contribute to the result's offsets.
    /// </summary>
    public ColorMatrix3(ColorMatrix3 a, ref ColorTransform4 b)
    {
        float redScale = b.red.ToSingle();
        this.M00 = a.M00 * redScale;
        this.M01 = a.M01 * redScale;
        this.M02 = a.M02 * redScale;
        this.M03 = a.M03 * redScale;

        float greenScale = b.green.ToSingle();
        this.M10 = a.M10 * greenScale;
        this.M11 = a.M11 * greenScale;
        this.M12 = a.M12 * greenScale;
        this.M13 = a.M13 * greenScale;

        float blueScale = b.blue.ToSingle();
        this.M20 = a.M20 * blueScale;
        this.M21 = a.M21 * blueScale;
        this.M22 = a.M22 * blueScale;
        this.M23 = a.M23 * blueScale;

        // Row 3 passes through from a unchanged, because ColorTransform4 applies a factor of 1 to
        // input 3.
        this.M30 = a.M30;
        this.M31 = a.M31;
        this.M32 = a.M32;
        this.M33 = a.M33;

        double redOffset = b.redOffset;
        double greenOffset = b.greenOffset;
        double blueOffset = b.blueOffset;
        this.OffsetR = (a.M00 * redOffset + a.M10 * greenOffset + a.M20 * blueOffset) / 255.0 + a.OffsetR;
        this.OffsetG = (a.M01 * redOffset + a.M11 * greenOffset + a.M21 * blueOffset) / 255.0 + a.OffsetG;
        this.OffsetB = (a.M02 * redOffset + a.M12 * greenOffset + a.M22 * blueOffset) / 255.0 + a.OffsetB;
        this.OffsetA = (a.M03 * redOffset + a.M13 * greenOffset + a.M23 * blueOffset) / 255.0 + a.OffsetA;
    }

    public ColorMatrix3(ColorTransform4 a, ColorMatrix3 b)
        : this(ref a, b)
    {
    }

    /// <summary>
    /// Columns 0 to 2 of b are scaled by a's red, green and blue multipliers, and a's raw offsets
    /// are divided by 255 before being added to the scaled b offsets.
    /// </summary>
    public ColorMatrix3(ref ColorTransform4 a, ColorMatrix3 b)
    {
        float redScale = a.red.ToSingle();
        this.M00 = redScale * b.M00;
        this.M10 = redScale * b.M10;
        this.M20 = redScale * b.M20;
        this.M30 = redScale * b.M30;
        this.OffsetR = redScale * b.OffsetR + a.redOffset / 255.0;

        float greenScale = a.green.ToSingle();
        this.M01 = greenScale * b.M01;
        this.M11 = greenScale * b.M11;
        this.M21 = greenScale * b.M21;
        this.M31 = greenScale * b.M31;
        this.OffsetG = greenScale * b.OffsetG + a.greenOffset / 255.0;

        float blueScale = a.blue.ToSingle();
        this.M02 = blueScale * b.M02;
        this.M12 = blueScale * b.M12;
        this.M22 = blueScale * b.M22;
        this.M32 = blueScale * b.M32;
        this.OffsetB = blueScale * b.OffsetB + a.blueOffset / 255.0;

        // Column 3 and OffsetA pass through from b unchanged, because a leaves output 3 alone.
        this.M03 = b.M03;
        this.M13 = b.M13;
        this.M23 = b.M23;
        this.M33 = b.M33;
        this.OffsetA = b.OffsetA;
    }

    public ColorMatrix3(ColorTransform a, ChannelFactors b)
        : this(ref a, b)
    {
    }

    /// <summary>
    /// Builds the composite of ChannelFactors b followed by ColorTransform a. b is diagonal with
    /// offsets already on the 0..1 scale, so rows of a are scaled by b's factors. b's offsets go
    /// through a's columns without any 255 division, and only a's raw offset is divided.
    /// </summary>
    public ColorMatrix3(ref ColorTransform a, ChannelFactors b)
    {
        this.M00 = a.Channel1FromInput0 * b.RedFactor;
        this.M01 = a.Channel2FromInput0 * b.RedFactor;
        this.M02 = a.Channel3FromInput0 * b.RedFactor;
        this.M03 = a.Channel0FromInput0 * b.RedFactor;

        this.M10 = a.Channel1FromInput1 * b.GreenFactor;
        this.M11 = a.Channel2FromInput1 * b.GreenFactor;
        this.M12 = a.Channel3FromInput1 * b.GreenFactor;
        this.M13 = a.Channel0FromInput1 * b.GreenFactor;

        this.M20 = a.Channel1FromInput2 * b.BlueFactor;
        this.M21 = a.Channel2FromInput2 * b.BlueFactor;
        this.M22 = a.Channel3FromInput2 * b.BlueFactor;
        this.M23 = a.Channel0FromInput2 * b.BlueFactor;

        this.M30 = a.Channel1FromInput3 * b.AlphaFactor;
        this.M31 = a.Channel2FromInput3 * b.AlphaFactor;
        this.M32 = a.Channel3FromInput3 * b.AlphaFactor;
        this.M33 = a.Channel0FromInput3 * b.AlphaFactor;

        this.OffsetR = a.Channel1FromInput0 * b.RedOffset + a.Channel1FromInput1 * b.GreenOffset + a.Channel1FromInput2 * b.BlueOffset + a.Channel1FromInput3 * b.AlphaOffset + a.Channel1Offset / 255.0;
        this.OffsetG = a.Channel2FromInput0 * b.RedOffset + a.Channel2FromInput1 * b.GreenOffset + a.Channel2FromInput2 * b.BlueOffset + a.Channel2FromInput3 * b.AlphaOffset + a.Channel2Offset / 255.0;
        this.OffsetB = a.Channel3FromInput0 * b.RedOffset + a.Channel3FromInput1 * b.GreenOffset + a.Channel3FromInput2 * b.BlueOffset + a.Channel3FromInput3 * b.AlphaOffset + a.Channel3Offset / 255.0;
        this.OffsetA = a.Channel0FromInput0 * b.RedOffset + a.Channel0FromInput1 * b.GreenOffset + a.Channel0FromInput2 * b.BlueOffset + a.Channel0FromInput3 * b.AlphaOffset + a.Channel0Offset / 255.0;
    }

    public ColorMatrix3(ChannelFactors a, ColorTransform b)
        : this(a, ref b)
    {
    }

    /// <summary>
    /// Builds the composite of ColorTransform b followed by ChannelFactors a. Column c of b is
    /// scaled by a's factor for that output. b's raw offset is multiplied and then divided by 255,
    /// left to right, before a's offset, already on the 0..1 scale, is added. Example: RedFactor
    /// 0.5, Channel1Offset 102 and RedOffset 0.1 give OffsetR = 0.5 × 102 / 255 + 0.1 = 0.3.
    /// </summary>
    public ColorMatrix3(ChannelFactors a, ref ColorTransform b)
    {
        this.M00 = a.RedFactor * b.Channel1FromInput0;
        this.M10 = a.RedFactor * b.Channel1FromInput1;
        this.M20 = a.RedFactor * b.Channel1FromInput2;
        this.M30 = a.RedFactor * b.Channel1FromInput3;
        this.OffsetR = a.RedFactor * b.Channel1Offset / 255.0 + a.RedOffset;

        this.M01 = a.GreenFactor * b.Channel2FromInput0;
        this.M11 = a.GreenFactor * b.Channel2FromInput1;
        this.M21 = a.GreenFactor * b.Channel2FromInput2;
        this.M31 = a.GreenFactor * b.Channel2FromInput3;
        this.OffsetG = a.GreenFactor * b.Channel2Offset / 255.0 + a.GreenOffset;

        this.M02 = a.BlueFactor * b.Channel3FromInput0;
        this.M12 = a.BlueFactor * b.Channel3FromInput1;
        this.M22 = a.BlueFactor * b.Channel3FromInput2;
        this.M32 = a.BlueFactor * b.Channel3FromInput3;
        this.OffsetB = a.BlueFactor * b.Channel3Offset / 255.0 + a.BlueOffset;

        this.M03 = a.AlphaFactor * b.Channel0FromInput0;
        this.M13 = a.AlphaFactor * b.Channel0FromInput1;
        this.M23 = a.AlphaFactor * b.Channel0FromInput2;
        this.M33 = a.AlphaFactor * b.Channel0FromInput3;
        this.OffsetA = a.AlphaFactor * b.Channel0Offset / 255.0 + a.AlphaOffset;
    }

    public ColorMatrix3(ColorTransform a, ColorTransform3 b)
        : this(ref a, b)
    {
    }

    /// <summary>
    /// Builds the composite of ColorTransform3 b followed by ColorTransform a. Rows 0 to 2 of a are
    /// scaled by b's red, green and blue scales. b's offsets are used without 255 division, while
    /// a's raw offsets are divided.
    /// </summary>
    public ColorMatrix3(ref ColorTransform a, ColorTransform3 b)
    {
        this.M00 = a.Channel1FromInput0 * b.RedScale;
        this.M01 = a.Channel2FromInput0 * b.RedScale;
        this.M02 = a.Channel3FromInput0 * b.RedScale;
        this.M03 = a.Channel0FromInput0 * b.RedScale;

        this.M10 = a.Channel1FromInput1 * b.GreenScale;
        this.M11 = a.Channel2FromInput1 * b.GreenScale;
        this.M12 = a.Channel3FromInput1 * b.GreenScale;
        this.M13 = a.Channel0FromInput1 * b.GreenScale;

        this.M20 = a.Channel1FromInput2 * b.BlueScale;
        this.M21 = a.Channel2FromInput2 * b.BlueScale;
        this.M22 = a.Channel3FromInput2 * b.BlueScale;
        this.M23 = a.Channel0FromInput2 * b.BlueScale;

        // Row 3 is a's own, because ColorTransform3 leaves input 3 unscaled and unshifted.
        this.M30 = a.Channel1FromInput3;
        this.M31 = a.Channel2FromInput3;
        this.M32 = a.Channel3FromInput3;
        this.M33 = a.Channel0FromInput3;

        this.OffsetR = a.Channel1FromInput0 * b.RedOffset + a.Channel1FromInput1 * b.GreenOffset + a.Channel1FromInput2 * b.BlueOffset + a.Channel1Offset / 255.0;
        this.OffsetG = a.Channel2FromInput0 * b.RedOffset + a.Channel2FromInput1 * b.GreenOffset + a.Channel2FromInput2 * b.BlueOffset + a.Channel2Offset / 255.0;
        this.OffsetB = a.Channel3FromInput0 * b.RedOffset + a.Channel3FromInput1 * b.GreenOffset + a.Channel3FromInput2 * b.BlueOffset + a.Channel3Offset / 255.0;
        this.OffsetA = a.Channel0FromInput0 * b.RedOffset + a.Channel0FromInput1 * b.GreenOffset + a.Channel0FromInput2 * b.BlueOffset + a.Channel0Offset / 255.0;
    }

    public ColorMatrix3(ColorTransform3 a, ColorTransform b)
        : this(a, ref b)
    {
    }

    /// <summary>
    /// Builds the composite of ColorTransform b followed by ColorTransform3 a. Columns 0 to 2 of b
    /// are scaled by a's scales. b's raw offsets are divided by 255 after scaling, and a's offsets
    /// are added as they are.
    /// </summary>
    public ColorMatrix3(ColorTransform3 a, ref ColorTransform b)
    {
        this.M00 = a.RedScale * b.Channel1FromInput0;
        this.M10 = a.RedScale * b.Channel1FromInput1;
        this.M20 = a.RedScale * b.Channel1FromInput2;
        this.M30 = a.RedScale * b.Channel1FromInput3;
        this.OffsetR = a.RedScale * b.Channel1Offset / 255.0 + a.RedOffset;

        this.M01 = a.GreenScale * b.Channel2FromInput0;
        this.M11 = a.GreenScale * b.Channel2FromInput1;
        this.M21 = a.GreenScale * b.Channel2FromInput2;
        this.M31 = a.GreenScale * b.Channel2FromInput3;
        this.OffsetG = a.GreenScale * b.Channel2Offset / 255.0 + a.GreenOffset;

        this.M02 = a.BlueScale * b.Channel3FromInput0;
        this.M12 = a.BlueScale * b.Channel3FromInput1;
        this.M22 = a.BlueScale * b.Channel3FromInput2;
        this.M32 = a.BlueScale * b.Channel3FromInput3;
        this.OffsetB = a.BlueScale * b.Channel3Offset / 255.0 + a.BlueOffset;

        // Column 3 comes straight from b, and only its raw Channel0Offset is converted to the 0..1
        // scale.
        this.M03 = b.Channel0FromInput0;
        this.M13 = b.Channel0FromInput1;
        this.M23 = b.Channel0FromInput2;
        this.M33 = b.Channel0FromInput3;
        this.OffsetA = b.Channel0Offset / 255.0;
    }

    /// <summary>
    /// Builds the general composite of b followed by a. Both sides keep offsets on the 0..1 scale,
    /// so no 255 factors appear. a and b may be the same instance, since they are only read.
    /// Example: take x with M00 = 2 and y as the identity plus OffsetR 0.1. Then (y, x) gives
    /// OffsetR 0.1, while (x, y) gives 0.2, because x's scale then also applies to y's offset.
    /// </summary>
    public ColorMatrix3(ColorMatrix3 a, ColorMatrix3 b)
    {
        this.M00 = a.M00 * b.M00 + a.M10 * b.M01 + a.M20 * b.M02 + a.M30 * b.M03;
        this.M01 = a.M01 * b.M00 + a.M11 * b.M01 + a.M21 * b.M02 + a.M31 * b.M03;
        this.M02 = a.M02 * b.M00 + a.M12 * b.M01 + a.M22 * b.M02 + a.M32 * b.M03;
        this.M03 = a.M03 * b.M00 + a.M13 * b.M01 + a.M23 * b.M02 + a.M33 * b.M03;

        this.M10 = a.M00 * b.M10 + a.M10 * b.M11 + a.M20 * b.M12 + a.M30 * b.M13;
        this.M11 = a.M01 * b.M10 + a.M11 * b.M11 + a.M21 * b.M12 + a.M31 * b.M13;
        this.M12 = a.M02 * b.M10 + a.M12 * b.M11 + a.M22 * b.M12 + a.M32 * b.M13;
        this.M13 = a.M03 * b.M10 + a.M13 * b.M11 + a.M23 * b.M12 + a.M33 * b.M13;

        this.M20 = a.M00 * b.M20 + a.M10 * b.M21 + a.M20 * b.M22 + a.M30 * b.M23;
        this.M21 = a.M01 * b.M20 + a.M11 * b.M21 + a.M21 * b.M22 + a.M31 * b.M23;
        this.M22 = a.M02 * b.M20 + a.M12 * b.M21 + a.M22 * b.M22 + a.M32 * b.M23;
        this.M23 = a.M03 * b.M20 + a.M13 * b.M21 + a.M23 * b.M22 + a.M33 * b.M23;

        this.M30 = a.M00 * b.M30 + a.M10 * b.M31 + a.M20 * b.M32 + a.M30 * b.M33;
        this.M31 = a.M01 * b.M30 + a.M11 * b.M31 + a.M21 * b.M32 + a.M31 * b.M33;
        this.M32 = a.M02 * b.M30 + a.M12 * b.M31 + a.M22 * b.M32 + a.M32 * b.M33;
        this.M33 = a.M03 * b.M30 + a.M13 * b.M31 + a.M23 * b.M32 + a.M33 * b.M33;

        // Offset c is b's offset vector pushed through a's column c, plus a's own offset c, the
        // same shape as a single pixel going through b and then a.
        this.OffsetR = a.M00 * b.OffsetR + a.M10 * b.OffsetG + a.M20 * b.OffsetB + a.M30 * b.OffsetA + a.OffsetR;
        this.OffsetG = a.M01 * b.OffsetR + a.M11 * b.OffsetG + a.M21 * b.OffsetB + a.M31 * b.OffsetA + a.OffsetG;
        this.OffsetB = a.M02 * b.OffsetR + a.M12 * b.OffsetG + a.M22 * b.OffsetB + a.M32 * b.OffsetA + a.OffsetB;
        this.OffsetA = a.M03 * b.OffsetR + a.M13 * b.OffsetG + a.M23 * b.OffsetB + a.M33 * b.OffsetA + a.OffsetA;
    }

    /// <summary>
    /// Builds the composite of ChannelFactors b followed by the matrix a. Row r of a is scaled by
    /// b's r-th factor, and b's offsets pass through a's columns before a's offsets are added.
    /// There is no 255 division, since both sides use 0..1 offsets.
    /// </summary>
    public ColorMatrix3(ColorMatrix3 a, ChannelFactors b)
    {
        this.M00 = a.M00 * b.RedFactor;
        this.M01 = a.M01 * b.RedFactor;
        this.M02 = a.M02 * b.RedFactor;
        this.M03 = a.M03 * b.RedFactor;

        this.M10 = a.M10 * b.GreenFactor;
        this.M11 = a.M11 * b.GreenFactor;
        this.M12 = a.M12 * b.GreenFactor;
        this.M13 = a.M13 * b.GreenFactor;

        this.M20 = a.M20 * b.BlueFactor;
        this.M21 = a.M21 * b.BlueFactor;
        this.M22 = a.M22 * b.BlueFactor;
        this.M23 = a.M23 * b.BlueFactor;

        this.M30 = a.M30 * b.AlphaFactor;
        this.M31 = a.M31 * b.AlphaFactor;
        this.M32 = a.M32 * b.AlphaFactor;
        this.M33 = a.M33 * b.AlphaFactor;

        this.OffsetR = a.M00 * b.RedOffset + a.M10 * b.GreenOffset + a.M20 * b.BlueOffset + a.M30 * b.AlphaOffset + a.OffsetR;
        this.OffsetG = a.M01 * b.RedOffset + a.M11 * b.GreenOffset + a.M21 * b.BlueOffset + a.M31 * b.AlphaOffset + a.OffsetG;
        this.OffsetB = a.M02 * b.RedOffset + a.M12 * b.GreenOffset + a.M22 * b.BlueOffset + a.M32 * b.AlphaOffset + a.OffsetB;
        this.OffsetA = a.M03 * b.RedOffset + a.M13 * b.GreenOffset + a.M23 * b.BlueOffset + a.M33 * b.AlphaOffset + a.OffsetA;
    }

    /// <summary>
    /// Builds the composite of the matrix b followed by ChannelFactors a. Column c of b, and b's
    /// offset c, are scaled by a's factor for that output, and a's offset is then added.
    /// </summary>
    public ColorMatrix3(ChannelFactors a, ColorMatrix3 b)
    {
        this.M00 = a.RedFactor * b.M00;
        this.M10 = a.RedFactor * b.M10;
        this.M20 = a.RedFactor * b.M20;
        this.M30 = a.RedFactor * b.M30;
        this.OffsetR = a.RedFactor * b.OffsetR + a.RedOffset;

        this.M01 = a.GreenFactor * b.M01;
        this.M11 = a.GreenFactor * b.M11;
        this.M21 = a.GreenFactor * b.M21;
        this.M31 = a.GreenFactor * b.M31;
        this.OffsetG = a.GreenFactor * b.OffsetG + a.GreenOffset;

        this.M02 = a.BlueFactor * b.M02;
        this.M12 = a.BlueFactor * b.M12;
        this.M22 = a.BlueFactor * b.M22;
        this.M32 = a.BlueFactor * b.M32;
        this.OffsetB = a.BlueFactor * b.OffsetB + a.BlueOffset;

        this.M03 = a.AlphaFactor * b.M03;
        this.M13 = a.AlphaFactor * b.M13;
        this.M23 = a.AlphaFactor * b.M23;
        this.M33 = a.AlphaFactor * b.M33;
        this.OffsetA = a.AlphaFactor * b.OffsetA + a.AlphaOffset;
    }

    /// <summary>
    /// Builds the composite of ColorTransform3 b followed by the matrix a. Rows 0 to 2 of a are
    /// scaled by b's scales, and b's three offsets pass through a's columns with no 255 division.
    /// </summary>
    public ColorMatrix3(ColorMatrix3 a, ColorTransform3 b)
    {
        this.M00 = a.M00 * b.RedScale;
        this.M01 = a.M01 * b.RedScale;
        this.M02 = a.M02 * b.RedScale;
        this.M03 = a.M03 * b.RedScale;

        this.M10 = a.M10 * b.GreenScale;
        this.M11 = a.M11 * b.GreenScale;
        this.M12 = a.M12 * b.GreenScale;
        this.M13 = a.M13 * b.GreenScale;

        this.M20 = a.M20 * b.BlueScale;
        this.M21 = a.M21 * b.BlueScale;
        this.M22 = a.M22 * b.BlueScale;
        this.M23 = a.M23 * b.BlueScale;

        // Row 3 of a is kept as it is, because ColorTransform3 applies no scale to input 3.
        this.M30 = a.M30;
        this.M31 = a.M31;
        this.M32 = a.M32;
        this.M33 = a.M33;

        this.OffsetR = a.M00 * b.RedOffset + a.M10 * b.GreenOffset + a.M20 * b.BlueOffset + a.OffsetR;
        this.OffsetG = a.M01 * b.RedOffset + a.M11 * b.GreenOffset + a.M21 * b.BlueOffset + a.OffsetG;
        this.OffsetB = a.M02 * b.RedOffset + a.M12 * b.GreenOffset + a.M22 * b.BlueOffset + a.OffsetB;
        this.OffsetA = a.M03 * b.RedOffset + a.M13 * b.GreenOffset + a.M23 * b.BlueOffset + a.OffsetA;
    }

    /// <summary>
    /// Builds the composite of the matrix b followed by ColorTransform3 a. Columns 0 to 2 of b, and
    /// their offsets, are scaled by a's scales, and a's offsets are then added.
    /// </summary>
    public ColorMatrix3(ColorTransform3 a, ColorMatrix3 b)
    {
        this.M00 = a.RedScale * b.M00;
        this.M10 = a.RedScale * b.M10;
        this.M20 = a.RedScale * b.M20;
        this.M30 = a.RedScale * b.M30;
        this.OffsetR = a.RedScale * b.OffsetR + a.RedOffset;

        this.M01 = a.GreenScale * b.M01;
        this.M11 = a.GreenScale * b.M11;
        this.M21 = a.GreenScale * b.M21;
        this.M31 = a.GreenScale * b.M31;
        this.OffsetG = a.GreenScale * b.OffsetG + a.GreenOffset;

        this.M02 = a.BlueScale * b.M02;
        this.M12 = a.BlueScale * b.M12;
        this.M22 = a.BlueScale * b.M22;
        this.M32 = a.BlueScale * b.M32;
        this.OffsetB = a.BlueScale * b.OffsetB + a.BlueOffset;

        // Column 3 and OffsetA are b's, unchanged, because a does not touch output 3.
        this.M03 = b.M03;
        this.M13 = b.M13;
        this.M23 = b.M23;
        this.M33 = b.M33;
        this.OffsetA = b.OffsetA;
    }

    /// <summary>
    /// Reporting ColorMatrix3 sends instances of this class into the copy branch of the snapshot
    /// constructor.
    /// </summary>
    public override ColorKind GetPrimaryInfo()
    {
        return ColorKind.ColorMatrix3;
    }

    /// <summary>
    /// Returns this instance itself, not a copy, so a caller that modifies the result modifies this
    /// matrix. Clone is the way to get an independent one.
    /// </summary>
    public override NumericOperation GetSecondaryInfo()
    {
        return this;
    }

    /// <summary>
    /// Rewrites column 3 so that output 3 becomes value times input 3 alone: the weights from
    /// inputs 0 to 2 and OffsetA are cleared, and columns 0 to 2 stay untouched. Afterwards
    /// GetRatio returns value clamped to 0..1, and IsReady is true only if value reaches the
    /// threshold just below 1.0. Example: value 0.5 on the identity halves output 3.
    /// </summary>
    public override void SetValue(double value)
    {
        this.M03 = 0.0;
        this.M13 = 0.0;
        this.M23 = 0.0;
        this.M33 = value;
        this.OffsetA = 0.0;
    }

    /// <summary>
    /// Copies all twenty fields out in declaration order: the sixteen coefficients row by row, then
    /// the R, G, B and A offsets, still on the 0..1 scale.
    /// </summary>
    public override void ReadMetrics(
        out double m00, out double m01, out double m02, out double m03,
        out double m10, out double m11, out double m12, out double m13,
        out double m20, out double m21, out double m22, out double m23,
        out double m30, out double m31, out double m32, out double m33,
        out double offsetR, out double offsetG, out double offsetB, out double offsetA)
    {
        m00 = this.M00;
        m01 = this.M01;
        m02 = this.M02;
        m03 = this.M03;
        m10 = this.M10;
        m11 = this.M11;
        m12 = this.M12;
        m13 = this.M13;
        m20 = this.M20;
        m21 = this.M21;
        m22 = this.M22;
        m23 = this.M23;
        m30 = this.M30;
        m31 = this.M31;
        m32 = this.M32;
        m33 = this.M33;
        offsetR = this.OffsetR;
        offsetG = this.OffsetG;
        offsetB = this.OffsetB;
        offsetA = this.OffsetA;
    }

    /// <summary>
    /// Applies the matrix to one pixel. Input components 0, 1, 2 and 3 are pixel.G, pixel.B,
    /// pixel.A and pixel.R. Output c sums each input r times Mrc, plus Offset c × 255 to undo the
    /// stored scaling, and each sum goes through NumericHelper.ClampToByte. Column 3 feeds the
    /// first FromBytes argument, and columns 0 to 2 feed the next three. Example: on the identity
    /// with OffsetR 0.2 and G = 100, the second argument is 100 + 51 before clamping.
    /// </summary>
    public override Color32 Normalize(Color32 pixel)
    {
        return Color32.FromBytes(
            NumericHelper.ClampToByte(this.M03 * pixel.G + this.M13 * pixel.B + this.M23 * pixel.A + this.M33 * pixel.R + this.OffsetA * 255.0),
            NumericHelper.ClampToByte(this.M00 * pixel.G + this.M10 * pixel.B + this.M20 * pixel.A + this.M30 * pixel.R + this.OffsetR * 255.0),
            NumericHelper.ClampToByte(this.M01 * pixel.G + this.M11 * pixel.B + this.M21 * pixel.A + this.M31 * pixel.R + this.OffsetG * 255.0),
            NumericHelper.ClampToByte(this.M02 * pixel.G + this.M12 * pixel.B + this.M22 * pixel.A + this.M32 * pixel.R + this.OffsetB * 255.0));
    }

    /// <summary>
    /// Returns true only when the matrix is the identity within NumericHelper's tolerances: the
    /// four offsets must pass IsNearZeroSubnormal, the diagonal must pass IsNearOne, and the twelve
    /// other coefficients must pass IsNearZero. The &amp;&amp; chain stops at the first failing
    /// test.
    /// </summary>
    public override bool IsEnabled()
    {
        return
            NumericHelper.IsNearZeroSubnormal(this.OffsetR) &&
            NumericHelper.IsNearZeroSubnormal(this.OffsetG) &&
            NumericHelper.IsNearZeroSubnormal(this.OffsetB) &&
            NumericHelper.IsNearZeroSubnormal(this.OffsetA) &&
            NumericHelper.IsNearOne(this.M00) &&
            NumericHelper.IsNearOne(this.M11) &&
            NumericHelper.IsNearOne(this.M22) &&
            NumericHelper.IsNearOne(this.M33) &&
            NumericHelper.IsNearZero(this.M01) &&
            NumericHelper.IsNearZero(this.M02) &&
            NumericHelper.IsNearZero(this.M03) &&
            NumericHelper.IsNearZero(this.M10) &&
            NumericHelper.IsNearZero(this.M12) &&
            NumericHelper.IsNearZero(this.M13) &&
            NumericHelper.IsNearZero(this.M20) &&
            NumericHelper.IsNearZero(this.M21) &&
            NumericHelper.IsNearZero(this.M23) &&
            NumericHelper.IsNearZero(this.M30) &&
            NumericHelper.IsNearZero(this.M31) &&
            NumericHelper.IsNearZero(this.M32);
    }

    /// <summary>
    /// Checks output 3 at its lowest, for input 3 at 1 and inputs 0 to 2 anywhere in 0..1. The sum
    /// starts at M33 + OffsetA and adds only the negative weights from inputs 0 to 2, which gives
    /// exactly that minimum. Example: M33 1, OffsetA 0 and M13 -0.2 give 0.8, so the result is
    /// false. A positive M13 is ignored and would leave the result true.
    /// </summary>
    public override bool IsReady()
    {
        double sum = this.M33 + this.OffsetA;
        // The negative terms added below can only lower the sum, so failing here already decides
        // the result. The threshold sits just below 1.0, so an exact 1.0 passes.
        if (sum < 0.9999999999999998)
        {
            return false;
        }

        if (this.M03 < 0.0)
        {
            sum += this.M03;
        }

        if (this.M13 < 0.0)
        {
            sum += this.M13;
        }

        if (this.M23 < 0.0)
        {
            sum += this.M23;
        }

        return sum >= 0.9999999999999998;
    }

    /// <summary>
    /// True when input 3 adds nothing to outputs 0 to 2 (M30, M31 and M32 near zero). In Normalize,
    /// pixel.R then has no effect on the second to fourth FromBytes arguments.
    /// </summary>
    public override bool IsConnected()
    {
        return
            NumericHelper.IsNearZeroSubnormal(this.M30) &&
            NumericHelper.IsNearZeroSubnormal(this.M31) &&
            NumericHelper.IsNearZeroSubnormal(this.M32);
    }

    /// <summary>
    /// True when output 3 takes nothing from inputs 0 to 2 (M03, M13 and M23 near zero), leaving it
    /// dependent only on input 3 and OffsetA.
    /// </summary>
    public override bool IsActive()
    {
        return
            NumericHelper.IsNearZeroSubnormal(this.M03) &&
            NumericHelper.IsNearZeroSubnormal(this.M13) &&
            NumericHelper.IsNearZeroSubnormal(this.M23);
    }

    /// <summary>
    /// Works like IsReady's sum, but each negative weight from inputs 0 to 2 counts for only a
    /// third, and positive weights are ignored. Example: M33 1, OffsetA 0, M03 -0.6 and M13 -0.3
    /// give 1 - 0.2 - 0.1 = 0.7.
    /// </summary>
    public override double GetRatio()
    {
        double sum = this.M33 + this.OffsetA;
        if (this.M03 < 0.0)
        {
            sum += this.M03 / 3.0;
        }

        if (this.M13 < 0.0)
        {
            sum += this.M13 / 3.0;
        }

        if (this.M23 < 0.0)
        {
            sum += this.M23 / 3.0;
        }

        // Clamping keeps the result inside 0..1, so a large M33 or OffsetA still yields 1, and a
        // strongly negative sum yields 0.
        return Math.Clamp(sum, 0.0, 1.0);
    }

    /// <summary>
    /// Returns an independent copy through the copy constructor, unlike GetSecondaryInfo, which
    /// hands back this instance.
    /// </summary>
    public override ElementPairFactory Clone()
    {
        return new ColorMatrix3(this);
    }

    /// <summary>
    /// Orders two matrices by field in declaration order: M00 through M33, then OffsetR, G, B and
    /// A. The first pair that NumericHelper.CompareApproximate reports as different decides the
    /// sign, and 0 comes back only when all twenty compare equal. Neither argument may be null, as
    /// the first field read would throw.
    /// </summary>
    public static int Compare(ColorMatrix3 a, ColorMatrix3 b)
    {
        int result = NumericHelper.CompareApproximate(a.M00, b.M00);
        if (result != 0)
        {
            return result;
        }

        result = NumericHelper.CompareApproximate(a.M01, b.M01);
        if (result != 0)
        {
            return result;
        }

        result = NumericHelper.CompareApproximate(a.M02, b.M02);
        if (result != 0)
        {
            return result;
        }

        result = NumericHelper.CompareApproximate(a.M03, b.M03);
        if (result != 0)
        {
            return result;
        }

        result = NumericHelper.CompareApproximate(a.M10, b.M10);
        if (result != 0)
        {
            return result;
        }

        result = NumericHelper.CompareApproximate(a.M11, b.M11);
        if (result != 0)
        {
            return result;
        }

        result = NumericHelper.CompareApproximate(a.M12, b.M12);
        if (result != 0)
        {
            return result;
        }

        result = NumericHelper.CompareApproximate(a.M13, b.M13);
        if (result != 0)
        {
            return result;
        }

        result = NumericHelper.CompareApproximate(a.M20, b.M20);
        if (result != 0)
        {
            return result;
        }

        result = NumericHelper.CompareApproximate(a.M21, b.M21);
        if (result != 0)
        {
            return result;
        }

        result = NumericHelper.CompareApproximate(a.M22, b.M22);
        if (result != 0)
        {
            return result;
        }

        result = NumericHelper.CompareApproximate(a.M23, b.M23);
        if (result != 0)
        {
            return result;
        }

        result = NumericHelper.CompareApproximate(a.M30, b.M30);
        if (result != 0)
        {
            return result;
        }

        result = NumericHelper.CompareApproximate(a.M31, b.M31);
        if (result != 0)
        {
            return result;
        }

        result = NumericHelper.CompareApproximate(a.M32, b.M32);
        if (result != 0)
        {
            return result;
        }

        result = NumericHelper.CompareApproximate(a.M33, b.M33);
        if (result != 0)
        {
            return result;
        }

        // Offsets are compared only after all sixteen coefficients match, so two matrices that
        // differ in both are ordered by the first differing coefficient.
        result = NumericHelper.CompareApproximate(a.OffsetR, b.OffsetR);
        if (result != 0)
        {
            return result;
        }

        result = NumericHelper.CompareApproximate(a.OffsetG, b.OffsetG);
        if (result != 0)
        {
            return result;
        }

        result = NumericHelper.CompareApproximate(a.OffsetB, b.OffsetB);
        if (result != 0)
        {
            return result;
        }

        // The last field's result is returned directly, covering both a final difference and the
        // case where every field matches.
        return NumericHelper.CompareApproximate(a.OffsetA, b.OffsetA);
    }
}
