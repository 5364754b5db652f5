/*
 * Stacks rectangles one after another along their height, keeping a running total length, the
 * widest width seen and the start position of the last item added. AddItem updates those totals
 * and then appends the item. Items() returns the live list, so items must go through AddItem for
 * the totals to include them. The version counter is separate and changes only when
 * IncrementVersion is called.
 */
using System.Collections.Generic;

internal sealed class FlowLayout {


    private int version;
    

    private double maxExtent;
    

    private double totalLength;
    

    private double offset;
    

    private List<XRect2> items;
    

    private double spacing;
    

    public FlowLayout(double spacing = 0d) {
        this.SetItems(new List<XRect2>());
        this.SetSpacing(spacing);
        double initial;
        this.SetTotalLength(initial = 0.0d);
        this.SetMaxExtent(initial);
        this.SetOffset(0.0d);
    }
    

    public void IncrementVersion() {
        int current = this.Version();
        this.SetVersion(current + 1);
    }
    

    /// <summary>
    /// Offset becomes the start of the new item: the previous offset plus the last item's height
    /// and one spacing. With spacing 5 and heights 10, 20 and 30, the offsets come out as 0, 15 and
    /// 40 and TotalLength as 10, 35 and 70. TotalLength therefore equals the last offset plus the
    /// last height.
    /// </summary>
    public void AddItem(XRect2 item) {
        if (this.Items().Count > 0) {
            this.SetOffset(this.Offset() + (this.Items()[this.Items().Count - 1].Height + this.Spacing()));
            this.SetTotalLength(this.TotalLength() + (item.Height + this.Spacing()));
        } else {
            this.SetOffset(0.0d);
            this.SetTotalLength(this.TotalLength() + item.Height);
        }
        if (item.Width > this.MaxExtent())
            this.SetMaxExtent(item.Width);
        this.Items().Add(item);
    }
    

    public int Version() {
        return this.version;
    }
    

    private void SetVersion(int value) {
        this.version = value;
    }
    

    public double MaxExtent() {
        return this.maxExtent;
    }
    

    private void SetMaxExtent(double value) {
        this.maxExtent = value;
    }
    

    public double TotalLength() {
        return this.totalLength;
    }
    

    private void SetTotalLength(double value) {
        this.totalLength = value;
    }
    

    public double Offset() {
        return this.offset;
    }
    

    private void SetOffset(double value) {
        this.offset = value;
    }
    

    public List<XRect2> Items() {
        return this.items;
    }
    

    private void SetItems(List<XRect2> value) {
        this.items = value;
    }
    

    public double Spacing() {
        return this.spacing;
    }
    

    private void SetSpacing(double value) {
        this.spacing = value;
    }
}
