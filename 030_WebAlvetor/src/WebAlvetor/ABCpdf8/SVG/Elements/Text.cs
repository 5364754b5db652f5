/*
 * Turns an SVG text element into PDF content. Read, called from the constructor, consumes the
 * element from the shared reader and keeps its plain text chunks and displayed tspans in source
 * order. ReparseStyleInternal rebuilds the element's text style from inherited attributes. ToPDF
 * draws every chunk and span into a sub-content placed at x and y, grows the bounding box from the
 * spans, and adds the sub-content to the page flipped and shifted for the text anchor.
 */
namespace WebAlvetor.ABCpdf8.SVG.Elements
{
    using System;
    using System.Xml;

    using System.Collections.Generic;
    using WebAlvetor.ABCpdf;

    class Text: BasicText
    {
        /// <summary>
        /// Attribute level read from this element; it is pushed while styles are rebuilt or content
        /// is drawn, and popped afterwards so siblings do not inherit it.
        /// </summary>
        protected AttributesLevel mLevel;

        public class ReparsedStyles : Graphics.ReparsedStyles
        {
            public TextStyle TextStyle;

            public override SVGElement.ReparsedStyles Create()
            {
                return new ReparsedStyles();
            }
        }

        protected WebAlvetor.ABCpdf8.SVG.Attributes.LengthAttribute mX = new WebAlvetor.ABCpdf8.SVG.Attributes.LengthAttribute(0);
        protected WebAlvetor.ABCpdf8.SVG.Attributes.LengthAttribute mY = new WebAlvetor.ABCpdf8.SVG.Attributes.LengthAttribute(0);
        /// <summary>
        /// Holds TextChunk and TextSpan objects; ToPDF picks the drawing path by runtime type and
        /// skips anything else.
        /// </summary>
        protected List<object> mTextContents = new List<object>();

        public TextStyle TextStyle { get { return ((ReparsedStyles) mRpStyles).TextStyle; } }

        public Text(SVGElement parent, ReparsedStyles styles) : base(parent, styles)
        {
            mElementType = "text";
            // Read is virtual, so for a TextArea this runs the TextArea override; C# runs its
            // field initializers before this constructor, so the values Read sets are not reset
            // afterwards.
            Read();
            FindLinkElement();
        }

        public static Text New(SVGElement parent)
        {
            return new Text(parent, new ReparsedStyles());
        }

        public override void Read()
        {
            base.Read();

            mLevel = mDoc.Attributes.ReadLevel(mReader);

            ReparsedStyles rpStyles = (ReparsedStyles)mRpStyles;

            // A first style built from this element alone; chunks read below keep a reference to
            // it, and ReparseStyleInternal later replaces it.
            rpStyles.TextStyle = new TextStyle((Graphics)this);

            string x = mReader.GetAttribute("x");
            if (x != null) mX = WebAlvetor.ABCpdf8.SVG.Attributes.LengthAttribute.Parse(x);

            string y = mReader.GetAttribute("y");
            if (y != null) mY = WebAlvetor.ABCpdf8.SVG.Attributes.LengthAttribute.Parse(y);

            // Returns from any attribute to the element itself, so the loop below starts at this
            // element's start tag.
            mReader.MoveToElement();

            mReader.MoveToContent();

            string elementName = mReader.LocalName;

            // Consumes the reader up to this element's end tag. Direct text and CDATA become chunks that
            // share this element's style. Tspans are read by TextSpan and kept only if displayed,
            // and other nodes are skipped.
            while (mReader.Read())
            {
                if (mReader.LocalName == elementName && mReader.NodeType == XmlNodeType.EndElement) break;
                else if (mReader.NodeType == XmlNodeType.CDATA || mReader.NodeType == XmlNodeType.Text)
                {
                    TextChunk textChunk = new TextChunk(mReader.Value, rpStyles.TextStyle);
                    mTextContents.Add(textChunk);
                }// if text
                else if (mReader.LocalName == "tspan")
                {
                    // Each tspan receives this element's mAscender, which TextArea sets to -1
                    // before reading.
                    TextSpan tspan = new TextSpan(mDoc, mAscender);
                    if (tspan.Displayed) mTextContents.Add(tspan);
                }// else if tspan
            }// while reading xml nodes...

            // Pops the level pushed by ReadLevel above; the two calls must stay paired.
            mDoc.Attributes.ReleaseLevel();
        }

        protected override void ReparseStyleInternal(InheritedAttributes inherited, SVGElement.ReparsedStyles oldStyles)
        {
            base.ReparseStyleInternal(inherited, oldStyles);

            ReparsedStyles rpStyles = (ReparsedStyles)mRpStyles;
            ReparsedStyles oldRpStyles = (ReparsedStyles)oldStyles;

            // The level is pushed before the style is built so this element's own attributes take
            // part, and it is popped afterwards.
            if (mLevel != null) inherited.AddLevel(mLevel);

            rpStyles.TextStyle = new TextStyle(inherited.Inherited);
            rpStyles.TextStyle.ReparseStyle(this, inherited, oldRpStyles.TextStyle);

            if (mLevel != null) inherited.ReleaseLevel();
        }

        public override void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
        {
            // Returns before SaveState, so an empty element leaves the content state untouched.
            if (mTextContents.Count <= 0) return;

            // With attributes, styles are reparsed for this draw and undone at the end; with null,
            // the styles from reading are used as they are.
            SVGElement.ReparsedStyles newStyles = attributes == null ? null : ReparseStyle(attributes);
            if (attributes != null && mLevel != null) attributes.AddLevel(mLevel);

            ReparsedStyles rpStyles = (ReparsedStyles)mRpStyles;

            double x = 0;
            double y = 0;

            if (mX != null) x = mX.ToPixels(p.BBox.Width);
            if (mY != null) y = mY.ToPixels(p.BBox.Height);

            content.SaveState();

            PDFContent tContent = content.CreateSubContent();
            tContent.Doc.Pos.X = x;
            // SVG y grows downward and PDF y upward, so y is measured down from the top of the
            // media box: a height of 792 and y 100 give 692.
            tContent.Doc.Pos.Y = tContent.Doc.MediaBox.Height - y;

            for (int textIndex = 0; textIndex < mTextContents.Count; textIndex++)
            {
                if (mTextContents[textIndex] is TextChunk)
                {
                    TextChunk tChunk = (TextChunk)mTextContents[textIndex];

                    TextStyle sstyle = tChunk.TextStyle;
                    // The chunk is drawn with the element's current style, which may be newer than
                    // the one it was read with; its own style is put back so a later draw starts
                    // from the same state.
                    tChunk.TextStyle = rpStyles.TextStyle;

                    tContent.SaveState();
                    FormatText(tContent, tChunk);
                    tContent.RestoreState();

                    tChunk.TextStyle = sstyle;
                }// if TextChunk
                else if (mTextContents[textIndex] is TextSpan)
                {
                    TextSpan tspan = (TextSpan)mTextContents[textIndex];

                    tContent.SaveState();
                    tspan.Style.SetFillStyle(tContent);
                    tspan.ToPDF(tContent, p, attributes);
                    tContent.RestoreState();

                    // Grows this element's bounding box by each drawn span's box.
                    if (tspan.BBox != null) AdjustBBox(tspan.BBox.String);
                }// elseif tspan,
            }// for text chunks and tspans,

            if (attributes != null && mLevel != null) attributes.ReleaseLevel();

            // Apply transform stuff to bbox now.
            if (mBBox != null)
            {
                // Example: x 100 and a position of 40 give width 60; "middle" then shifts by 30,
                // "end" by 60, any other anchor by 0.
                double width = x - content.Doc.Pos.X;

                double xdiff = 0;
                if (rpStyles.TextStyle.TextAnchor == "middle")
                    xdiff = width / 2;
                else if (rpStyles.TextStyle.TextAnchor == "end")
                    xdiff = width;

                Graphics.PaintOperation paintOperation = SetStyle(content);
                if (paintOperation != Graphics.PaintOperation.None)
                {
                    // Maps a point (u, v) to (u + xdiff, BBox height − v). The sub-content is
                    // added only when there is a bounding box and SetStyle reports something to
                    // paint.
                    content.Transform(1, 0, 0, -1, xdiff, p.BBox.Height);
                    content.AddContent(tContent);
                }//if not op == none
            }//if bbox != null

            // Balances the SaveState made before the sub-content was created.
            content.RestoreState();

            if (newStyles != null) UndoReparseStyle(newStyles);
        }
    }
}
