/// <summary>
/// Builds a one-line text summary from an optional name, an optional second string, a sequence of
/// colors and a byte array, using format strings from ManifestStrings. Each part is appended only
/// when it is present. The nested TransformScope appends a rotation to a document's default
/// transformation for an image that is rotated, smoothed and has frames. On Dispose it assigns back
/// the transformation values captured at construction. AdjustBounds gives the matching rotated
/// bounding box for the same condition.
/// </summary>
internal static class DescriptionBuilder
{
    public static string Describe(string a)
        => DescriptionBuilder.Describe(a, null);

    /// <summary>
    /// Overloads without the second string pass null for it, so its section is omitted.
    /// </summary>
    public static string Describe(string a, System.Collections.Generic.IEnumerable<PdfColor> b)
        => DescriptionBuilder.Describe(a, null!, b, null);
    public static string Describe(string a, System.Collections.Generic.IEnumerable<PdfColor> b, byte[] c)
        => DescriptionBuilder.Describe(a, null!, b, c);
    public static string Describe(string a, string b, System.Collections.Generic.IEnumerable<PdfColor> c, byte[] d)
    {
        System.Text.StringBuilder e = new();
        if (a != null && a.Length > 0)
        {
            e.AppendFormat(ManifestStrings.ResolveString(-42387542), a);
        }
        if (b != null && b.Length > 0)
        {
            e.AppendFormat(ManifestStrings.ResolveString(-42401450), b);
        }
        if (c != null)
        {
            int maxToken = 0;
            System.Text.StringBuilder f = new();
            foreach (PdfColor token in c)
            {
                maxToken++;
                // Spaces in each color's text become underscores, so "a b" is written as "a_b";
                // the count and joined text form one section, written only if at least one color
                // was seen.
                f.AppendFormat(ManifestStrings.ResolveString(-42387526), token.ToString().Replace(' ', '_'));
            }
            if (maxToken > 0)
            {
                e.AppendFormat(ManifestStrings.ResolveString(-42387535), maxToken, f.ToString());
            }
        }
        // Unlike colors, a non-null empty byte array still writes its section, with length 0 and
        // empty text.
        if (d != null)
        {
            System.Text.StringBuilder g = new();
            foreach (byte uid in d)
            {
                g.AppendFormat(ManifestStrings.ResolveString(-42269158), uid.ToString(ManifestStrings.ResolveString(-42062511)));
            }
            e.AppendFormat(ManifestStrings.ResolveString(-42387558), d.Length, g.ToString());
        }
        return e.ToString().TrimEnd(' ');
    }

    internal sealed class TransformScope : System.IDisposable
    {
        private ManagedImage image;

        private Document2 document;

        private double[] savedTransform;

        private bool applied = false;

        public TransformScope(ManagedImage image, Document2 document, BoundingBox bounds)
        {
            this.image = image;
            this.document = document;
            // Captured before ApplyRotation appends to the transformation, and assigned back in
            // Dispose.
            savedTransform = document.DefaultTransformation.Values;
            ApplyRotation(bounds);
        }

        public static BoundingBox AdjustBounds(ManagedImage source, BoundingBox bounds)
        {
            // Uses the same three conditions as ApplyRotation, otherwise returning bounds
            // unchanged; the rectangle is rotated about its bottom-left corner and the result is
            // repositioned by the offset between the original and rotated bottom-left corners.
            if (source.GetRotation() != 0 && source.GetSmoothing() && source.Frames != null)
            {
                XRect2 original = new(bounds.GetString());
                XRect2 rotated = new();
                AffineTransform transform = new();
                transform.Rotate(source.GetRotation(), original.Left, original.Bottom);
                transform.TransformRectTo(original.Left, original.Bottom, original.Right, original.Top, rotated);
                rotated.SetBottomLeft(original.Left - rotated.Left, original.Bottom - rotated.Bottom);
                return new BoundingBox(rotated.Text);
            }
            return bounds;
        }

        private void ApplyRotation(BoundingBox bounds)
        {
            if (image.GetRotation() != 0 && image.GetSmoothing() && image.Frames != null)
            {
                AffineTransform transform = new();
                transform.Rotate(-image.GetRotation(), bounds.GetLeft(), bounds.GetTop());
                XRect2 rotated = new();
                transform.TransformRectTo(document.DrawRectangle.Left, document.DrawRectangle.Bottom, document.DrawRectangle.Right, document.DrawRectangle.Top, rotated);
                // The translation is the offset between the draw rectangle's left-top corner and
                // that of its rotated copy.
                transform.Translate(document.DrawRectangle.Left - rotated.Left, document.DrawRectangle.Top - rotated.Top);
                document.DefaultTransformation.Append(transform);
                // The inverse then maps the draw rectangle in place, so DrawRectangle is
                // overwritten with the inverse-mapped rectangle.
                transform.Invert();
                transform.TransformRectTo(document.DrawRectangle.Left, document.DrawRectangle.Bottom, document.DrawRectangle.Right, document.DrawRectangle.Top, document.DrawRectangle);
                applied = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // Only a scope that actually rotated restores the values; clearing applied makes
            // further Dispose calls do nothing.
            if (disposing && applied)
            {
                document.DefaultTransformation.Values = savedTransform;
                applied = false;
            }
        }
    }
}
