/*
 * Serializes one element record into a ByteWriter as a tagged atom whose size is computed before
 * anything is written. The setters fill in the owner, transform, color, limit, label and extended
 * marker. Write takes the next sequence value from the counter and chooses which optional parts go
 * in by setting presence flags. It then writes the header, index, owner id and the chosen parts in
 * a fixed order. Finally it records the owner and index pair in the counter's item list, if one
 * exists, and returns the total byte count.
 */
using System;

#pragma warning disable

internal sealed class ElementRecord2 : ElementVisitor {
	
	private bool extended;
	
	private ElementOwner owner;
	
	private AffineTransform shape;
	
	private RgbaColor frame;
	
	private ushort limit;
	
	private string label;
	
	public ElementRecord2() {
	}
	
	public bool GetExtended() {
		return this.extended;
	}
	
	public void SetExtended(bool value) {
		this.extended = value;
	}
	
	public ElementOwner GetOwner() {
		return this.owner;
	}
	
	public void SetOwner(ElementOwner value) {
		this.owner = value;
	}
	
	public AffineTransform GetShape() {
		return this.shape;
	}
	
	public void SetShape(AffineTransform value) {
		this.shape = value;
	}
	
	public RgbaColor GetFrame() {
		return this.frame;
	}
	
	public void SetFrame(RgbaColor value) {
		this.frame = value;
	}
	
	public ushort GetLimit() {
		return this.limit;
	}
	
	public void SetLimit(ushort value) {
		this.limit = value;
	}
	
	public string GetLabel() {
		return this.label;
	}
	
	public void SetLabel(string value) {
		this.label = value;
	}
	
	public void ResetShape() {
		this.shape.Reset();
	}
	
	public void SetShapeBounds(double a, double b, double e, double g) {
		this.shape.adhy.skq(a);
		this.shape.M22.skq(b);
		this.shape.adia.skk();
		this.shape.adib.skk();
		this.shape.adic = MathHelper.aeju(e);
		this.shape.adid = MathHelper.aeju(g);
	}
	
	public void ResetFrame() {
		this.frame.Reset();
	}
	
	public void SetFrameCorners(double a, double b, double e, double g, double i, double m, double p, double r) {
		this.frame.Red.std(a);
		this.frame.Green.std(b);
		this.frame.adfd.std(e);
		this.frame.adfe.std(g);
		this.frame.adff = MathHelper.aejs(i);
		this.frame.adfg = MathHelper.aejs(m);
		this.frame.BlueOffset = MathHelper.aejs(p);
		this.frame.adfi = MathHelper.aejs(r);
	}
	
	/// <summary>
	/// Always sets the out value to 0 and returns true, whatever it held on entry.
	/// </summary>
	public override bool __n7a3b86deba5ef4c4f1d50858(ref ushort value) {
		value = 0;
		return true;
	}
	
	public override uint Write(ByteWriter writer, SequenceCounter counter) {
		// A nonzero limit caps emission: once the counter's value reaches it, nothing is written
		// and 0 is returned. A limit of 0 means no cap.
		ushort index = counter.NextValue();
		if (this.limit > 0 && index >= this.limit) {
			return 0;
		}
		ElementFlags3 flags;
		flags = default(ElementFlags3);
		flags.akkg(true);
		// The base size of 5 is counted for every record, and each optional part below adds its
		// own length. The same flags later decide which parts are actually written, so the size
		// sums and the writes must stay in step.
		uint size = 5;
		if (this.limit > 0) {
			flags.akkr(true);
			size += 2;
		}
		if (!this.shape.__na3753bf27ca8919cb24d3347()) {
			flags.akkj(true);
			size += ByteWriter.tqk(ref this.shape);
		}
		if (!this.frame.IsClipped()) {
			flags.akkl(true);
			size += ByteWriter.tqm(ref this.frame);
		}
		// The level picks the atom kind: 2 uses kind 26 with the short flags form. Level 3, set
		// only when extended, uses kind 70 with the wider flags form.
		int level = 2;
		if (this.extended) {
			level = 3;
			flags.akkz(true);
			size += 2;
		}
		if (this.label != null) {
			flags.akkp(true);
			size += ByteWriter.tqp(this.label);
		}
		// Sizes under 63 go directly into the tag; otherwise 63 is written followed by the full
		// size. The return adds 6 instead of 2 in that case, so size 40 returns 42 and size 100
		// returns 106.
		if (level < 3) {
			if (size < 63) {
				writer.tqe(size, (AtomKind)26);
			} else {
				writer.tqe(63, (AtomKind)26);
				writer.tpy(size);
			}
			writer.tpv(flags.akjz());
		} else {
			if (size < 63) {
				writer.tqe(size, (AtomKind)70);
			} else {
				writer.tqe(63, (AtomKind)70);
				writer.tpy(size);
			}
			writer.tpw(flags.akkb());
		}
		writer.tpw(index);
		writer.tpw(this.owner.prf());
		if (flags.akki()) {
			writer.tql(ref this.shape);
		}
		if (flags.akkk()) {
			writer.tqn(ref this.frame);
		}
		if (flags.akko()) {
			writer.tqo(this.label);
		}
		if (flags.akkq()) {
			// Writes whichever is smaller, the limit or the counter's identifier.
			writer.tpw(Math.Min(this.limit, counter.GetIdentifier()));
		}
		if (flags.akky()) {
			writer.tpv(1);
		}
		// Records which owner got which index, but only when the counter carries a list.
		if (counter.GetItems() != null) {
			counter.GetItems().Add(new ResultList.ResultItem(this.owner.prf(), index));
		}
		return (uint)(size < 63 ? 2 : 6) + size;
	}
}
