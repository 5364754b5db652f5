/*
 * Turns a transform description such as "ScaleTransform(2),TranslateTransform(10,5)" into one
 * AffineMatrix3. ParseTransform walks the string one name(arguments) group at a time and sends
 * each recognised group to the matching helper. A single matrix is threaded through the helpers in
 * string order: each helper creates it when it is still null, or builds on the one it is handed. A
 * matrix still null after the walk becomes the identity, and an instance only keeps the result of
 * one parse for GetTransform.
 */
using System;

/// <summary>
/// Parses transform strings into an affine matrix.
/// </summary>
internal sealed class TransformParser
{
    /// <summary>
    /// Holds the parsed result, or the identity when the parameterless constructor was used.
    /// </summary>
    private AffineMatrix3 m_matrix;

    public TransformParser()
    {
        m_matrix = new AffineMatrix3();
    }

    public TransformParser(string strMatrix)
    {
        // Parsing happens here, so a null string fails at construction, because ParseTransform
        // calls IndexOf on it.
        m_matrix = ParseTransform(strMatrix);
    }

    /// <summary>
    /// For getting m_matrix.
    /// </summary>
    public AffineMatrix3 GetTransform()
    {
        return m_matrix;
    }


    #region StringToMatrix
    public static AffineMatrix3 ParseTransform(string strMatrix)
    {
        // Null means no transform has been applied yet; each helper checks it to decide between
        // creating a matrix and changing the existing one.
        AffineMatrix3 m = null;

        string strTrimSource = null;
        string
            strParametersSource = null;

        int startIndex = 0;
        int endIndex = 0;

        // Start of the current group's name: 0 at first, then just past the previous ')'.
        int substringStartIndex = 0;

        while (startIndex >= 0 && endIndex >= 0)
        {
            startIndex = strMatrix.IndexOf('(', endIndex);
            // A '(' at index 0 also stops the walk, since a group needs a name before its
            // parenthesis; -1 means no groups are left.
            if (startIndex > 0)
            {
                // If no ')' follows, endIndex becomes -1 and the loop condition ends the walk.
                endIndex = strMatrix.IndexOf(')', startIndex + 1);
            }
            else
            {
                break;
            }

            // Only groups with at least one character between the parentheses are parsed.
            if (endIndex > (startIndex + 1))
            {
                //substring is matrix name.
                strTrimSource = strMatrix.Substring(substringStartIndex, startIndex - substringStartIndex);
                strTrimSource = strTrimSource.Trim();
                // Trim runs before the commas are removed, so ",TranslateTransform" becomes
                // "TranslateTransform" and matches the switch.
                strTrimSource = strTrimSource.Replace(",", string.Empty);

                //strParamsSource is 'ScaleTransform(...)'s '...'
                strParametersSource = strMatrix.Substring(startIndex + 1, endIndex - startIndex - 1);

                // Names not listed below leave m unchanged.
                switch (strTrimSource)
                {
                    case "MatrixTransform":

                        m = StringToMatrixTransform(m, strParametersSource);

                        break;

                    case "TranslateTransform":

                        m = StringToTranslateTransform(m, strParametersSource);

                        break;

                    case "ScaleTransform":

                        m = StringToScaleTransform(m, strParametersSource);

                        break;

                    case "RotateTransform":

                        m = StringToRotateTransform(m, strParametersSource);

                        break;

                    case "SkewXTransform":

                        m = StringToSkewXTransform(m, strParametersSource);

                        break;

                    case "SkewYTransform":

                        m = StringToSkewYTransform(m, strParametersSource);

                        break;
                }

                //next search start point
                substringStartIndex = endIndex + 1;
            }
        }

        if (m != null)
        {
            return m;
        }
        else
        {
            //null means identity matrix
            return new AffineMatrix3();
        }
    }
    #endregion StringToMatrix

    #region StringToMatrixTransform
    private static AffineMatrix3 StringToMatrixTransform(AffineMatrix3 m, string strParametersSource)
    {
        // 'M11' :  1st parameter of 1st row in type-2 affine transformation matrix
        // 'M12' :  2nd parameter of 1st row in type-2 affine transformation matrix
        // 'M21' :  1st parameter of 2nd row in type-2 affine transformation matrix
        // 'M22' :  2nd parameter of 2nd row in type-2 affine transformation matrix
        // 'OffsetX' :   x offset in type-2 affine transformation
        // 'OffsetY' :   y offset in type-2 affine transformation

        double[] matrixValue = ValueParser.ParseNumbers(strParametersSource);
        // Any count other than six leaves the incoming matrix unchanged.
        if (matrixValue.Length == 6)
        {
            AffineMatrix3 _m = new AffineMatrix3(matrixValue[0], matrixValue[1], matrixValue[2], matrixValue[3], matrixValue[4], matrixValue[5]);
            if (m != null)
            {
                // The matrix built from earlier groups is combined with the new one through
                // Append.
                _m.Append(m);
            }

            return _m;
        }
        else
        {
            return m;
        }
    }
    #endregion StringToMatrixTransform

    #region StringToTranslateTransform
    private static AffineMatrix3 StringToTranslateTransform(AffineMatrix3 m, string strParametersSource)
    {
        // X - 'X':  The x-axis translation offset.
        // Y - 'Y':  The y-axis translation offset.

        double[] translateValue = ValueParser.ParseNumbers(strParametersSource);
        // One or two numbers are accepted, and a missing Y defaults to 0, so
        // "TranslateTransform(10)" gives the offset (10, 0).
        if (translateValue.Length == 1 || translateValue.Length == 2)
        {
            if (m == null)
            {
                m = new AffineMatrix3(1.0, 0.0, 0.0, 1.0, translateValue[0], (translateValue.Length > 1) ? translateValue[1] : 0);
            }
            else
            {
                m.SetOffset(translateValue[0], (translateValue.Length > 1) ? translateValue[1] : 0);
            }
        }

        return m;
    }
    #endregion StringToTranslateTransform

    #region StringToScaleTransform
    private static AffineMatrix3 StringToScaleTransform(AffineMatrix3 m, string strParametersSource)
    {
        // Property List
        // string ScaleX :      x-scaling rate
        // string ScaleY :      y-scaling rate

        double[] scaleValue = ValueParser.ParseNumbers(strParametersSource);
        if (scaleValue.Length == 1 || scaleValue.Length == 2)
        {
            if (m == null)
            {
                // A single value scales both axes, so "ScaleTransform(3)" builds (3, 0, 0, 3, 0,
                // 0).
                m = new AffineMatrix3(scaleValue[0], 0.0, 0.0, (scaleValue.Length > 1) ? scaleValue[1] : scaleValue[0], 0.0, 0.0);
            }
            else
            {
                m.Scale(scaleValue[0], (scaleValue.Length > 1) ? scaleValue[1] : scaleValue[0]);
            }
        }

        return m;
    }
    #endregion StringToScaleTransform

    #region StringToRotateTransform
    private static AffineMatrix3 StringToRotateTransform(AffineMatrix3 m, string strParametersSource)
    {
        // Property List
        // string Angle :     The degree of rotation, optionally followed by the rotation center X and Y.

        double[] angleValue = ValueParser.ParseNumbers(strParametersSource);
        // Only one number (the angle) or three (angle and centre) are accepted; two numbers are
        // ignored.
        if (angleValue.Length == 1 || angleValue.Length == 3)
        {
            if (m == null)
            {
                m = new AffineMatrix3();
            }

            if (angleValue.Length == 3)
            {
                // Degrees are converted to radians, so 90 becomes PI/2; with three numbers the
                // rotation is about the point (X, Y).
                m.RotateAbout(angleValue[0] * System.Math.PI / 180, angleValue[1], angleValue[2]);
            }
            else
            {
                m.Rotate(angleValue[0] * System.Math.PI / 180);
            }
        }

        return m;
    }
    #endregion StringToRotateTransform

    #region StringToSkewXTransform
    private static AffineMatrix3 StringToSkewXTransform(AffineMatrix3 m, string strParametersSource)
    {
        double angle;

        // ParseNumber reads a single angle in degrees, and its tangent becomes the shear factor,
        // so 45 gives 1.
        angle = System.Math.Tan(ValueParser.ParseNumber(strParametersSource) * System.Math.PI / 180);

        if (m == null)
        {
            // The X shear factor goes in the third constructor slot, so 45 degrees builds (1, 0,
            // 1, 1, 0, 0).
            m = new AffineMatrix3(1.0, 0.0, angle, 1.0, 0.0, 0.0);
        }
        else
        {
            m.Shear(angle, 0);
        }
        return m;
    }
    #endregion StringToSkewXTransform

    #region StringToSkewYTransform
    private static AffineMatrix3 StringToSkewYTransform(AffineMatrix3 m, string strParametersSource)
    {
        double angle;

        angle = System.Math.Tan(ValueParser.ParseNumber(strParametersSource) * System.Math.PI / 180);

        if (m == null)
        {
            // The Y shear factor goes in the second constructor slot, the mirror of the SkewX
            // case.
            m = new AffineMatrix3(1.0, angle, 0.0, 1.0, 0.0, 0.0);
        }
        else
        {
            m.Shear(0, angle);
        }
        return m;
    }
    #endregion StringToSkewYTransform
}
