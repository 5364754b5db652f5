/*
 * Draws text recognition results onto a page of the owner's document: the response read from the
 * context is walked block by paragraph by word, each box is converted from image to page
 * coordinates, and the renderer's optional styles decide whether frames, text and low-confidence
 * fills are drawn. The document is locked for the whole pass, and its colour, rectangle, font,
 * size, spacing and transformation are saved first and restored in finally, so callers see the
 * drawing state unchanged. The public fields are read by Finish and the coordinate helpers, so
 * they need values before it runs.
 */
#pragma warning disable IDE1006, IDE0090, IDE0150, IDE0220, IDE0060, IDE0079, SX0403, CS0109, CA2211, CA1822, CA1805, CA1416, CA5390, CA5379, CA1512, CA1065, CS0028, SX0508

#pragma warning disable SA1649
#pragma warning disable SA1402
#pragma warning disable IDE0079, CS1591, IDE0130, CS0108
#nullable enable

internal sealed class OcrTextImporter : ContextBase
    {
        /// <summary>
        /// PageIndex is assigned to the document's PageNumber; Scale, OffsetX, OffsetY and
        /// PageHeight map image coordinates to page coordinates; LineSpacing becomes the
        /// rectangle's right edge before text is laid; WordCount grows by one per word whose text
        /// is added.
        /// </summary>
        public int PageIndex;
        public double LineSpacing;
        public double PageHeight;
        public double Scale;
        public double OffsetX;
        public double OffsetY;
        public int WordCount;

        public OcrTextImporter(ExportWriter writer) : base(writer)
        {
        }

        public override void Finish()
        {
            Document2 document;
            PageRenderer3 renderer = owner.pageRenderer;
            document = owner.pageRenderer.Source;
            VisionClient.AnnotateImageResponse response = context.ReadResponse();
            // Returns without drawing when the response or its text annotation list is missing or
            // empty.
            if (response == null || response.textAnnotations == null || response.textAnnotations.Count == 0)
            {
                return;
            }

            // Holding the document's lock for the whole pass serialises it against any other code
            // that locks the same document.
            lock (document)
            {
                // Snapshot of every drawing property this pass changes, restored in the finally
                // block.
                string savedColor = document.DrawColor.ColorString;
                string savedRectangle = document.DrawRectangle.Text;
                int savedFont = document.TextStyle.FontId;
                double savedSize = document.TextStyle.Size;
                double savedSpacing = document.TextStyle.CharacterSpacing;
                string savedTransformation = document.DefaultTransformation.StringForm;
                try
                {
                    document.PageNumber = PageIndex;
                    foreach (VisionClient.Page page in response.fullTextAnnotation.pages)
                    {
                        foreach (VisionClient.Block2 block in page.blocks)
                        {
                            // With a left style set, each block's box is framed in that style's
                            // colour; the footer and header styles below do the same for
                            // paragraphs and words.
                            if (renderer.GetLeftStyle() != null)
                            {
                                ApplyBox(document, VisionClient.MeasureOrientation(block.boundingBox, renderer.GetMarginTop()));
                                document.DrawColor.ColorString = renderer.GetLeftStyle().ColorString;
                                document.FrameRect();
                            }

                            foreach (VisionClient.Paragraph paragraph in block.paragraphs)
                            {
                                if (renderer.GetFooterStyle() != null)
                                {
                                    ApplyBox(document, VisionClient.MeasureOrientation(paragraph.boundingBox, renderer.GetMarginTop()));
                                    document.DrawColor.ColorString = renderer.GetFooterStyle().ColorString;
                                    document.FrameRect();
                                }

                                foreach (VisionClient.Word word in paragraph.words)
                                {
                                    // A word's text is the concatenation of its symbols' text in
                                    // order.
                                    System.Text.StringBuilder builder = new();
                                    foreach (VisionClient.Symbol symbol in word.symbols)
                                    {
                                        builder.Append(symbol.text);
                                    }

                                    string text = builder.ToString();
                                    ApplyBox(document, VisionClient.MeasureOrientation(word.boundingBox, renderer.GetMarginTop()));
                                    // The word's rectangle text is saved because the text step
                                    // below moves its right and bottom edges, and the confidence
                                    // fill needs the original box.
                                    string wordRectangle = document.DrawRectangle.Text;
                                    if (renderer.GetHeaderStyle() != null)
                                    {
                                        document.DrawColor.ColorString = renderer.GetHeaderStyle().ColorString;
                                        document.FrameRect();
                                    }

                                    if (renderer.GetIsEnabled())
                                    {
                                        // The font size is taken from the box height and the font
                                        // is picked by FindFont for this text, so the laid-out
                                        // width can be compared with the box width.
                                        document.TextStyle.Size = document.DrawRectangle.Height;
                                        document.CurrentFontId = owner.FontSource.FindFont(text).ObjectId;
                                        double textWidth = document.LayoutText(text, document.TextStyle.Size, 0d, 0d, false, false, 0d);
                                        // Spreads the leftover width evenly between characters: a
                                        // box 100 wide with text measuring 80 and 5 characters
                                        // gives (100-80)/4 = 5 per gap; a one-character word gets
                                        // 0, avoiding a division by zero, and a negative result
                                        // squeezes text that measures wider than its box.
                                        document.TextStyle.CharacterSpacing = text.Length > 1 ? (document.DrawRectangle.Width - textWidth) / (text.Length - 1) : 0d;
                                        document.DrawRectangle.Right = LineSpacing;
                                        document.DrawRectangle.Bottom = 0d;
                                        if (renderer.GetHeaderStyle() == null)
                                        {
                                            // Without a header style the text is HTML-encoded and
                                            // placed between two resolved strings; with one, it is
                                            // added as plain text.
                                            document.AddStyledText(ManifestStrings.ResolveString(-42384132) + System.Net.WebUtility.HtmlEncode(text) + ManifestStrings.ResolveString(-42384162));
                                        }
                                        else
                                        {
                                            document.AddText(text);
                                        }

                                        WordCount++;
                                    }

                                    if (renderer.GetRightStyle() != null)
                                    {
                                        document.DrawRectangle.Text = wordRectangle;
                                        // Missing confidence counts as 1, giving doubt 0;
                                        // confidence 0.8 gives doubt 0.2.
                                        double doubt = 1d - word.confidence.GetValueOrDefault(1d);
                                        // Only words whose doubt exceeds the threshold from
                                        // RuntimeSettings.GetScale get a fill, whose height is the
                                        // box height scaled by doubt: a 12-high box at doubt 0.2
                                        // gets a 2.4-high fill.
                                        if (doubt > RuntimeSettings.GetScale())
                                        {
                                            document.DrawRectangle.Height = document.DrawRectangle.Height * doubt;
                                            document.DrawColor.ColorString = renderer.GetRightStyle().ColorString;
                                            document.FillRect();
                                        }
                                    }
                                }
                            }
                        }
                    }

                    return;
                }
                catch (System.Exception)
                {
                    // Any exception ends the pass early without reaching the caller; the finally
                    // block still restores the saved drawing state.
                    return;
                }
                finally
                {
                    document.DrawColor.ColorString = savedColor;
                    document.DrawRectangle.Text = savedRectangle;
                    document.TextStyle.FontId = savedFont;
                    document.TextStyle.Size = savedSize;
                    document.TextStyle.CharacterSpacing = savedSpacing;
                    document.DefaultTransformation.StringForm = savedTransformation;
                }
            }
        }

        /// <summary>
        /// Sets up drawing for one box: the rectangle is placed at the local origin with the
        /// converted size, and the transformation is reset, rotated by the negated angle around the
        /// origin, then translated to the converted corner.
        /// </summary>
        private void ApplyBox(Document2 document, System.Tuple<Point2D, Point2D3, int> box)
        {
            Point2D origin = ToPagePoint(box.Item1);
            Point2D3 size = ToPageSize(box.Item2);
            int angle = -box.Item3;
            document.DrawRectangle.SetBounds(0d, 0d, size.X, size.Y);
            document.DefaultTransformation.Reset();
            document.DefaultTransformation.Rotate(angle, 0d, 0d);
            document.DefaultTransformation.Translate(origin.X, origin.Y);
        }

        /// <summary>
        /// Divides by Scale, adds the offsets, and flips the y axis against PageHeight: with Scale
        /// 2, PageHeight 1000 and both offsets 0, the point (200, 300) maps to (100, 350).
        /// </summary>
        private Point2D ToPagePoint(Point2D point)
        {
            double x = (point.X / Scale) + OffsetX;
            double y = ((PageHeight - point.Y) / Scale) + OffsetY;
            return new Point2D((float)x, (float)y);
        }

        /// <summary>
        /// Scales width and height by 1/Scale with no offset or flip, since a size carries no
        /// position.
        /// </summary>
        private Point2D3 ToPageSize(Point2D3 size)
        {
            return new Point2D3(size.X / (float)Scale, size.Y / (float)Scale);
        }
    }
#nullable restore
#pragma warning restore CS1591, IDE0130, CS0108
#pragma warning restore SA1402
#pragma warning restore SA1649
