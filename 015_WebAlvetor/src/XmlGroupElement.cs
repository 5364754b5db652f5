/*
 * Text run element built from an XML reader. ReadAttributes walks the element's children, turning
 * text and CDATA into NamedBinding items and nested elements of the same name into child groups,
 * kept in document order. Apply draws those items, and __n1748bf201d0502ae761add1d rebuilds both
 * states from the parent's XmlGroupState.
 */
using System.Collections.Generic;
using System.Xml;

internal sealed class XmlGroupElement : TextRunBase
{
	public XmlGroupElement(DocumentContext2 context) : base(context, new XmlGroupElement.XmlGroupState())
	{
		this.acsa = StringTable.adwg(1990285104);
		this.ReadAttributes();
	}

	public XmlGroupElement(DocumentContext2 context, int index) : base(context, new XmlGroupElement.XmlGroupState())
	{
		this.acsa = StringTable.adwg(1990285104);
		this.ReadAttributes();
		// Set after ReadAttributes, so the index is not available while children are read; nested
		// groups use the one-argument constructor.
		this.agnk = index;
	}

	public StrokeStyle2 GetStateData()
	{
		return ((XmlGroupElement.XmlGroupState)this.acsh).PrimaryState;
	}

	public sealed override void Apply(ContentStreamWriter writer, PageState page, DrawArgs args)
	{
		// Without args there is no cursor and no attribute map push. The jvw call here is paired
		// with jvx after the loop.
		ElementBase2.Cursor cursor = (args == null) ? null : this.Advance(args);
		if (args != null && this.attributeMap != null)
		{
			args.jvw(this.attributeMap);
		}
		XmlGroupElement.XmlGroupState state = (XmlGroupElement.XmlGroupState)this.acsh;
		using (IEnumerator<object> enumerator = this.items.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				object obj = enumerator.Current;
				if (obj is NamedBinding)
				{
					NamedBinding binding = (NamedBinding)obj;
					// The binding's settings are swapped for SecondaryState only while it is
					// measured, then restored so the item keeps its original value.
					RenderSettings2 previous = binding.GetValue();
					binding.SetValue(state.SecondaryState);
					writer.ClosePath();
					this.MeasureAndFit(writer, binding);
					writer.CloseAndStroke();
					binding.SetValue(previous);
				}
				else if (obj is XmlGroupElement)
				{
					XmlGroupElement group = (XmlGroupElement)obj;
					writer.ClosePath();
					group.GetStateData().WriteStyle(writer);
					group.Apply(writer, page, args);
					writer.CloseAndStroke();
					// A child group with a binding widens this group's bounds by its amzj.
					if (group.GetBinding() != null)
					{
						this.ExpandBounds(group.GetBinding().amzj);
					}
				}
			}
		}
		if (args != null && this.attributeMap != null)
		{
			args.jvx();
		}
		if (cursor != null)
		{
			this.SetTarget(cursor);
		}
	}

	public override void ReadAttributes()
	{
		base.ReadAttributes();
		this.attributeMap = this.acrw.waj().jvv(this.acrv);
		XmlGroupElement.XmlGroupState state = (XmlGroupElement.XmlGroupState)this.acsh;
		state.PrimaryState = new StrokeStyle2(this);
		this.acrv.MoveToContent();
		bool isEmpty = this.acrv.IsEmptyElement;
		state.SecondaryState = new RenderSettings2(this);
		// Stops at the end element with this group's name. A nested group consumes its own
		// subtree, including its end tag, so the outer loop ends at its own end tag; an empty
		// element skips the loop.
		while (!isEmpty && this.acrv.Read() && (!(this.acrv.LocalName == StringTable.adwg(1990285104)) || this.acrv.NodeType != XmlNodeType.EndElement))
		{
			if (this.acrv.NodeType == XmlNodeType.CDATA || this.acrv.NodeType == XmlNodeType.Text)
			{
				// Every text item shares this one SecondaryState instance.
				NamedBinding item = new NamedBinding(this.acrv.Value, state.SecondaryState);
				this.items.Add(item);
			}
			else if (this.acrv.LocalName == StringTable.adwg(1990285104))
			{
				this.items.Add(new XmlGroupElement(this.acrw));
			}
		}
		this.acrw.waj().jvx();
	}

	public double GetOriginX()
	{
		return this.originX;
	}

	public void SetOriginX(double value)
	{
		this.originX = value;
	}

	public double GetOriginY()
	{
		return this.originY;
	}

	public void SetOriginY(double value)
	{
		this.originY = value;
	}

	protected override void __n1748bf201d0502ae761add1d(ParseContext2 context, ElementBase2.Cursor cursor)
	{
		base.__n1748bf201d0502ae761add1d(context, cursor);
		XmlGroupElement.XmlGroupState state = (XmlGroupElement.XmlGroupState)this.acsh;
		// cursor must be an XmlGroupState, otherwise the cast throws InvalidCastException.
		XmlGroupElement.XmlGroupState parentState = (XmlGroupElement.XmlGroupState)cursor;
		if (this.attributeMap != null)
		{
			context.Register(this.attributeMap);
		}
		// Both states are recreated from the context flags and combined with the parent's, so the
		// objects set in ReadAttributes are replaced.
		state.PrimaryState = new StrokeStyle2(context.GetFlags());
		state.PrimaryState.Update(this, context, parentState.PrimaryState);
		state.SecondaryState = new RenderSettings2(context.GetFlags());
		state.SecondaryState.MergeFrom(this, context, parentState.SecondaryState);
		// Reset runs under the same condition as Register above, so the context is reset only when
		// a map was registered.
		if (this.attributeMap != null)
		{
			context.Reset();
		}
	}

	private XmlAttributeMap attributeMap;

	private double originX;

	private double originY;

	/// <summary>
	/// Holds only NamedBinding and XmlGroupElement objects, which are the two kinds ReadAttributes
	/// adds and Apply handles.
	/// </summary>
	private List<object> items = new List<object>();

	public sealed class XmlGroupState : ButtonEventController.ButtonEventState
	{
		/// <summary>
		/// Returns a fresh state whose two fields are null.
		/// </summary>
		public override ElementBase2.Cursor __ne206b58d82add01ce440cdd3()
		{
			return new XmlGroupElement.XmlGroupState();
		}

		public StrokeStyle2 PrimaryState;

		public RenderSettings2 SecondaryState;
	}
}
