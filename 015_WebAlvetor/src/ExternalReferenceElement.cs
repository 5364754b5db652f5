/// <summary>
/// Draws a referenced element at an offset.
/// </summary>
internal sealed class ExternalReferenceElement : ButtonEventController
{
    private XmlAttributeMap attributeMap;

    private DrawArgs drawArgs;
    private string reference;
    private Measurement offsetX = new Measurement(0x0);
    private Measurement offsetY = new Measurement(0x0);

    public ExternalReferenceElement(ElementBase2 element) : base(element,
                                     new ButtonEventController.ButtonEventState())
    {
        // acsa is set before ReadAttributes, which the constructor runs once.
        base.acsa = StringTable.adwg(1990285195);
        this.ReadAttributes();
    }

    public override void ReadAttributes()
    {
        base.ReadAttributes();

        RenderSettings printerSettings = this.GetContext().wae();

        this.attributeMap = this.acrw.waj().jvv(this.acrv);

        this.reference = this.acrv.GetAttribute(StringTable.adwg(1990286862));

        // Extract parameters
        this.offsetX = PointParser.ParseRecord(this.acrv.GetAttribute(StringTable.adwg(1990520510)), printerSettings);
        // Both offsets are parsed with the settings from GetContext().wae() and are turned into
        // points only at draw time, in Apply.
        this.offsetY = PointParser.ParseRecord(this.acrv.GetAttribute(StringTable.adwg(1990520518)), printerSettings);

        // The matrix is created only once, so a later call to ReadAttributes keeps the existing
        // transform.
        if (this.acse == null)
        {
            this.acse = new Matrix2();
        }

        this.drawArgs = new DrawArgs(this.acrw.waj());
        // Calls jvx on the same object that drawArgs was just built from, matching the jvv call
        // above.
        this.acrw.waj().jvx();
    }

    public sealed override void Apply(ContentStreamWriter a, PageState b, DrawArgs s)
    {
        // The offset is applied to the element's transform while it is drawn and taken off again
        // afterwards, so a second drawing does not add it twice.
        double dx = this.offsetX.ToPoints(b.State.amzo), dy = this.offsetY.ToPoints(b.State.amzp);
        this.acse.ahms(dx, dy);

        if (this.reference != null)
        {
            // The lookup key is the reference with every occurrence of one string-table value
            // removed. If acrw.wac has no such key, nothing is drawn, but the offset is still
            // added and taken off.
            string Key = this.reference.Replace(StringTable.adwg(1990523648), string.Empty);

            ElementBase2 recordBase;

            if (this.acrw.wac.TryGetValue(Key, out recordBase))
            {
                // Advance and the attribute push happen only when the caller passes draw
                // arguments; without them, drawing uses this element's own drawArgs.
                ElementBase2.Cursor previousCursor = s == null ? null : this.Advance(s);

                if (s != null && this.attributeMap != null)
                {
                    s.jvw(this.attributeMap);
                }

                a.ClosePath();
                this.Apply(a);

                recordBase.Apply(a, b, s == null ? this.drawArgs : s);

                a.CloseAndStroke();

                // Put everything back.
                if (s != null && this.attributeMap != null)
                {
                    s.jvx();
                }

                // Restores the cursor that Advance saved before drawing.
                if (previousCursor != null)
                {
                    this.SetTarget(previousCursor);
                }
            }
        }

        this.acse.ahms(-dx, -dy);
    }
}
