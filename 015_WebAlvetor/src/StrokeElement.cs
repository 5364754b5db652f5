/*
 * Holds the settings of a stroke and writes them as a single XML element. Scalar settings become
 * attributes only when they differ from their defaults, so a new element writes nothing for caps,
 * join, miter limit or scale. Nested objects become child elements, but the object from egg(), the
 * pattern and the end object may first write themselves through __n37721f6db8b4256fca437b66. Color
 * is held as a name or as an object, never both, because each setter clears the other.
 */
using System.Xml;
using WebAlvetor.IG.Atoms;

    ///<summary>
    /// Private
    ///</summary>
    //======================================================================================
    internal sealed class StrokeElement : ElementBase {



        //----------------------------------------------------------------------------------
        public StrokeElement() {
        }
        //----------------------------------------------------------------------------------




        private string colorName;
        private ContentNode2 colorObject;
        private FillElement pattern;
        private AffineMatrix3 lineWidth;
        private ContentNode2 startObject;
        private FillElement endObject;
        private double[] dashArray;
        /// <summary>
        /// dashCap, like startCap and endCap, starts as Flat, the zero value of LineCap.
        /// </summary>
        private StrokeElement.LineCap dashCap;
        private double dashPhase;
        private StrokeElement.LineCap startCap;
        private StrokeElement.LineCap endCap;
        private StrokeElement.LineJoin joinStyle;
        /// <summary>
        /// Default 10 is the value WriteXml omits, so only a changed limit is written, and only
        /// under Miter join.
        /// </summary>
        private double miterLimit = 10;
        /// <summary>
        /// Default 1 is likewise the value WriteXml leaves out.
        /// </summary>
        private double strokeScale = 1;
        private string label;
        
        public override void WriteXml (
            ValueSource    a,
            XmlWriter b
        ) {
            b.WriteStartElement(StringTable.adwg(1990478729));
            ega(a, b);
            if (GetLineWidth()!=null) {
                // lineWidth is written through its own ToString, with no number formatting applied
                // here.
                b.WriteAttributeString(StringTable.adwg(1990333269), GetLineWidth().ToString());
            }
            if (GetColorName()!=null) {
                b.WriteAttributeString(StringTable.adwg(1990484894), GetColorName());
            }
            if (ege() != 1) {
                b.WriteAttributeString(StringTable.adwg(1990335592), NumberFormatter.aegf(ege()));
            }
            // dashCap and dashPhase are written only together with a dash array; without one,
            // their values are dropped even if set.
            if (GetDashArray()!=null) {
                b.WriteAttributeString(StringTable.adwg(1990334265), NumberFormatter.aegf(GetDashArray()));
                b.WriteAttributeString(StringTable.adwg(1990334295), GetDashCap().ToString());
                b.WriteAttributeString(StringTable.adwg(1990334307), NumberFormatter.aegf(GetDashPhase()));
            }
            if (GetStartCap()!=StrokeElement.LineCap.Flat) {
                b.WriteAttributeString(StringTable.adwg(1990334330), GetStartCap().ToString());
            }
            if (GetEndCap()!=StrokeElement.LineCap.Flat) {
                b.WriteAttributeString(StringTable.adwg(1990334353), GetEndCap().ToString());
            }
            // Join and miter limit are exclusive in the output. A non-Miter join writes the join
            // name, while Miter writes only a limit other than 10. For example, Bevel with limit 4
            // writes the join and no limit, and Miter with limit 4 writes just the limit.
            if (GetJoinStyle()!=StrokeElement.LineJoin.Miter) {
                b.WriteAttributeString(StringTable.adwg(1990334378), GetJoinStyle().ToString());
            }
            if (GetJoinStyle()==StrokeElement.LineJoin.Miter) {
                if (GetMiterLimit()!=10) {
                    b.WriteAttributeString(StringTable.adwg(1990334407), NumberFormatter.aegf(GetMiterLimit()));
                }
            }
            if (GetStrokeScale()!=1) {
                b.WriteAttributeString(StringTable.adwg(1990334430), NumberFormatter.aegf(GetStrokeScale()));
            }
            if (GetLabel()!=null) {
                b.WriteAttributeString(StringTable.adwg(1990334452), GetLabel());
            }
            bool e=false;
            bool g=false;
            bool i=false;
            // All three self-writing checks run before any child element is opened. The flags
            // record which objects were handled so that their nested elements are skipped below.
            if (egg()!=null&&egg().__n37721f6db8b4256fca437b66(StringTable.adwg(1990333960), a, b)) {
                e = true;
            }
            if (GetPatternObject()!=null&&GetPatternObject().__n37721f6db8b4256fca437b66(StringTable.adwg(1990333130), a, b)) {
                g = true;
            }
            if (GetEndObject()!=null&&GetEndObject().__n37721f6db8b4256fca437b66(StringTable.adwg(1990333978), a, b)) {
                i = true;
            }
            // Objects that did not write themselves go into wrapper elements in a fixed order: the
            // egg() object, start object, pattern, end object, then color object.
            if (egg()!=null&&!e) {
                b.WriteStartElement(StringTable.adwg(1990333999));
                egg().WriteXml(a, b);
                b.WriteEndElement();
            }
            // The start object and color object have no self-writing path and are always nested
            // when set.
            if (GetStartObject()!=null) {
                b.WriteStartElement(StringTable.adwg(1990334022));
                GetStartObject().WriteXml(a, b);
                b.WriteEndElement();
            }
            if (GetPatternObject()!=null&&!g) {
                b.WriteStartElement(StringTable.adwg(1990334038));
                GetPatternObject().WriteXml(a, b);
                b.WriteEndElement();
            }
            if (GetEndObject()!=null&&!i) {
                b.WriteStartElement(StringTable.adwg(1990334054));
                GetEndObject().WriteXml(a, b);
                b.WriteEndElement();
            }
            if (GetColorObject()!=null) {
                b.WriteStartElement(StringTable.adwg(1990334064));
                GetColorObject().WriteXml(a, b);
                b.WriteEndElement();
            }
            b.WriteEndElement();
            // egb gets the writer only after the stroke element has been closed.
            egb(b);
        }
        
        public string GetColorName() {
            return colorName;
        }
        
        public void SetColorName(string a) {
            colorName = a;
            // Setting a name drops any color object, so WriteXml never emits both.
            colorObject = null;
        }
        
        public ContentNode2 GetColorObject() {
            return colorObject;
        }
        
        public void SetColorObject(ContentNode2 a) {
            colorObject = a;
            colorName = null;
        }
        
        public FillElement GetPatternObject() {
            return pattern;
        }
        
        public void SetPatternObject(FillElement a) {
            // Unlike the color setters, the pattern and end setters clear nothing else.
            pattern = a;
        }
        
        public AffineMatrix3 GetLineWidth() {
            return lineWidth;
        }
        
        public void SetLineWidth(AffineMatrix3 a) {
            lineWidth = a;
        }
        
        public ContentNode2 GetStartObject() {
            return startObject;
        }
        
        public void SetStartObject(ContentNode2 a) {
            startObject = a;
        }
        
        public FillElement GetEndObject() {
            return endObject;
        }
        
        public void SetEndObject(FillElement a) {
            endObject = a;
        }
        
        public double[] GetDashArray() {
            return dashArray;
        }
        
        public void SetDashArray(double[] a) {
            dashArray = a;
        }
        
        public StrokeElement.LineCap GetDashCap() {
            return dashCap;
        }
        
        public void SetDashCap(StrokeElement.LineCap a) {
            dashCap = a;
        }
        
        public double GetDashPhase() {
            return dashPhase;
        }
        
        public void SetDashPhase(double a) {
            dashPhase = a;
        }
        
        public StrokeElement.LineCap GetStartCap() {
            return startCap;
        }
        
        public void SetStartCap(StrokeElement.LineCap a) {
            startCap = a;
        }
        
        public StrokeElement.LineCap GetEndCap() {
            return endCap;
        }
        
        public void SetEndCap(StrokeElement.LineCap a) {
            endCap = a;
        }
        
        public StrokeElement.LineJoin GetJoinStyle() {
            return joinStyle;
        }
        
        public void SetJoinStyle(StrokeElement.LineJoin a) {
            joinStyle = a;
        }
        
        public double GetMiterLimit() {
            return miterLimit;
        }
        
        public void SetMiterLimit(double a) {
            miterLimit = a;
        }
        
        public double GetStrokeScale() {
            return strokeScale;
        }
        
        public void SetStrokeScale(double a) {
            strokeScale = a;
        }
        
        public string GetLabel() {
            return label;
        }
        
        public void SetLabel(string a) {
            label = a;
        }
        ///<summary>
        /// Private
        ///</summary>
        internal enum LineCap {
            /// <summary>
            /// Flat is the zero value and so the default of every LineCap field. WriteXml omits
            /// start and end caps that are Flat, but writes dashCap whenever a dash array exists.
            /// </summary>
            Flat,
            Round,
            Square,
            Triangle,
        }
        //==================================================================================
        ///<summary>
        /// Private
        ///</summary>
        internal enum LineJoin {
            /// <summary>
            /// Miter is the zero value and the default join, and it is the only join under which
            /// the miter limit is written.
            /// </summary>
            Miter,
            Bevel,
            Round,
        }
    }
    //======================================================================================
