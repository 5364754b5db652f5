/*
 * Turns an array of positioned text items into an XML fragment of segment elements, written to an
 * in-memory buffer. The constructor runs Initialize, which picks the primary axis and baseline
 * values from the items, and only then creates the writer. WriteSeries feeds each item through
 * WriteItem. WriteItem adds the item's characters to a shared text buffer, turns horizontal gaps
 * into spaces or into run breaks, and queues PendingMarker objects that open and close nested
 * segments for items off the baseline. FlushText writes each run as an element and replays the
 * markers at their character offsets.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

internal sealed partial class ChartXmlWriter<TBuilder,TValue>:System.IDisposable
	where TBuilder:Codecs.Builder<TBuilder,TValue>,new()
{
	private Document2<TBuilder,TValue> document;
	private BondCalculator<TBuilder,TValue>[] items;
	private StringBuilder text=new StringBuilder();
	private double extraOffset;
	private List<PendingMarker> markers=new List<PendingMarker>();
	private double spaceWidth;
	private StringBuilder output=new StringBuilder();
	private System.Xml.XmlWriter writer;
	private double startPosition;
	private double lastEnd;
	private double lowValue;
	private double baseRate;
	private Candidate baseSchedule;
	private Axis<TBuilder,TValue> primaryAxis;
	private uint maxIndex;

	public ChartXmlWriter(Document2<TBuilder,TValue> document, BondCalculator<TBuilder,TValue>[] items)
	{
		this.document = document;
		this.items = items;
		// Initialize reads items[0], so the array must hold at least one item.
		Initialize();
		System.Xml.XmlWriterSettings settings;
		settings=document.GetXmlWriter().Settings;
		// The document's settings are cloned, not edited, so its own writer keeps them. Fragment
		// conformance allows several top-level elements with no declaration.
		if(settings!=null)
			settings=settings.Clone();
		else
			settings=new System.Xml.XmlWriterSettings();
		settings.Indent=false;
		settings.NewLineOnAttributes=false;
		settings.ConformanceLevel=System.Xml.ConformanceLevel.Fragment;
		settings.OmitXmlDeclaration=true;
		writer=System.Xml.XmlWriter.Create(output,settings);
	}

	public void Dispose()
	{
		if(writer != null)
			writer.Close();
	}

	public void WriteSeries()
	{
		// The outer segment names an axis only when the primary axis is not the document's
		// default. The null item means no shift attribute is written.
		WriteSegmentStart(primaryAxis.GetId() == document.GetDefaultAxis().GetId() ? null : primaryAxis,null);
		writer.WriteAttributeString(StringTable.GetString(1990214874),StringTable.GetString(1990211579));
		for(int index=0;index<items.Length;index++){
			WriteItem(index);
		}
		// Text still buffered after the last item has to be written before the outer element
		// closes.
		FlushText();
		WriteSegmentEnd();
	}

	public void WriteSegmentStart(Axis<TBuilder,TValue> axis,BondCalculator<TBuilder,TValue> item)
	{
		writer.WriteStartElement(StringTable.GetString(1990211090));
		if(axis!=null)
			writer.WriteAttributeString(StringTable.GetString(1990212904),axis.GetName());
		if(item!=null){
			double shift;
			// The shift is the item's initial rate minus the baseline, rounded to a whole number.
			// For example, 12.4 against 10 gives 2 and is written, while 10.3 gives 0 and writes
			// nothing.
			shift=System.Math.Round(item.GetInitialRate()-baseRate,0);
			if(shift!=0d)
				writer.WriteAttributeString(StringTable.GetString(1990214874),string.Format(StringTable.GetString(1990211109),Formatter.Format(shift)));
		}
	}

	public void WriteSegmentEnd()
		{writer.WriteFullEndElement();}
	private void Initialize()
	{
		startPosition=items[0].GetOpeningValue();
		lastEnd=items[0].GetClosingValue();
		spaceWidth=items[0].GetScaledValue();
		lowValue=items[0].GetLowValue();
		baseRate=items[0].GetInitialRate();
		System.Collections.Generic.Dictionary<Axis<TBuilder,TValue>,System.Collections.Generic.List<BondCalculator<TBuilder,TValue>>> groups;
		groups=new System.Collections.Generic.Dictionary<Axis<TBuilder,TValue>,System.Collections.Generic.List<BondCalculator<TBuilder,TValue>>>();
		foreach(BondCalculator<TBuilder,TValue> item in items){
			System.Collections.Generic.List<BondCalculator<TBuilder,TValue>> group;
			// Items are grouped by series axis, and the highest revision seen becomes maxIndex.
			if(!groups.TryGetValue(item.GetSeries(),out group)){
				group=new System.Collections.Generic.List<BondCalculator<TBuilder,TValue>>();
				groups.Add(item.GetSeries(),group);
			}
			group.Add(item);
			if(item.GetRevision()>maxIndex)
				maxIndex=item.GetRevision();
		}
		int largest;
		largest=0;
		foreach(Axis<TBuilder,TValue> axis in groups.Keys){
			System.Collections.Generic.List<BondCalculator<TBuilder,TValue>> group;
			group=groups[axis];
			// The comparison is strict, so the first group in enumeration order with the largest
			// count becomes the primary axis. Its first item supplies baseSchedule.
			if(group.Count>largest){
				primaryAxis=axis;
				baseSchedule=group[0].GetBaseSchedule();
				largest=group.Count;
			}
		}
	}
	private void FlushText()
	{
		if(text.Length==0)
			return;
		int markerIndex;
		// If the only markers are a start at offset 0 and its matching end at the text's end, the
		// whole run belongs to one item. That item is then used as the sample, and the run is
		// written as one element with the item's own low value and series instead of nested
		// segments.
		BondCalculator<TBuilder,TValue> sample=markers.Count==2 && markers[0].GetIndex()==0 && markers[1].GetIndex()==text.Length && markers[0].ComputeKind()==markers[1].GetKind() ? markers[0].GetSample() : null;
		writer.WriteStartElement(StringTable.GetString(1990213232));
		System.Text.StringBuilder attribute=new System.Text.StringBuilder();
		attribute.AppendFormat(StringTable.GetString(1990211145),Formatter.Format(sample==null ? lowValue : sample.GetLowValue()),Formatter.Format(startPosition),Formatter.Format(maxIndex));
		// Spacing spreads the leftover offset per character in axis units. For example,
		// extraOffset 6 over 3 characters at scale 2 gives 1/2*2 = 1. It is rounded to three
		// decimals and left out when zero.
		double spacing=text.Length<=0?0d:System.Math.Round(1d/primaryAxis.GetScale()*(extraOffset/text.Length),3);
		if(spacing!=0d)
			attribute.AppendFormat(StringTable.GetString(1990211203),Formatter.Format(spacing));
		writer.WriteAttributeString(StringTable.GetString(1990214874),attribute.ToString());
		if(sample!=null && sample.GetSeries().GetId() != primaryAxis.GetId())
			writer.WriteAttributeString(StringTable.GetString(1990212904),sample.GetSeries().GetName());
		if(markers.Count==0 || sample!=null)
			WriteText(writer,text.ToString());
		else{
			markerIndex=0;
			int written=0;
			// Text between marker offsets is written before each marker is applied, so segment
			// elements land at the right character positions. Several markers at one offset are
			// applied in list order.
			for(int position=0;position<text.Length;position++){
				while(markerIndex<markers.Count && markers[markerIndex].GetIndex()==position){
					if(position>written){
						WriteText(writer,text.ToString().Substring(written,position-written));
						written=position;
					}
					markers[markerIndex++].Apply();
				}
			}
			WriteText(writer,text.ToString().Substring(written));
			// A marker at an offset equal to the text length falls outside the loop, so it is
			// applied after the final chunk.
			if(markerIndex<markers.Count && markers[markerIndex].GetIndex()==text.Length)
				markers[markerIndex++].Apply();
		}
		writer.WriteFullEndElement();
		// Resetting the buffer, the offset and the markers starts a fresh run.
		text=new System.Text.StringBuilder();
		extraOffset=0d;
		markers.Clear();
	}
	private void WriteText(System.Xml.XmlWriter target,string value)
	{
		document.GetEncoder().SetFormat(TextOptions.TextFormat.Default);
		target.WriteString(document.GetEncoder().Encode(value));
	}
	private bool IsLargeGap(BondCalculator<TBuilder,TValue> item)
	{
		double gap;
		gap=item.GetOpeningValue()-lastEnd;
		return IsLargeGap(gap);
	}
	private bool IsLargeGap(double gap)
	{
		// A gap is large when it exceeds four space widths, e.g. more than 10 for a width of 2.5.
		// Without a positive width the limit is 4 units.
		if(!(spaceWidth>0d))
			return (gap>4d);
		return gap>4d*spaceWidth;
	}
	private void AddGap(double position,double gap,PendingMarker marker)
	{
		if(gap<=0d)
			return;
		// A large gap ends the current run. An open marker is first closed inside that run: it is
		// removed if it sits at the current end, or else an end marker is added there. After the
		// flush, the same marker moves to offset 0 so the segment reopens in the new run, which
		// starts past the gap.
		if(IsLargeGap(gap)){
			if(marker!=null){
				if(marker.GetIndex()==text.Length)
					markers.Remove(marker);
				else
					markers.Add(marker.CloneAt(text.Length));
			}
			FlushText();
			if(marker!=null){
				marker.SetIndex(0);
				markers.Add(marker);
			}
			startPosition=position+gap;
			return;
		}
		if(spaceWidth==0d)
			return;
		int spaces;
		// A small gap becomes whole spaces and the remainder goes to extraOffset. With width 3,
		// gap 7 gives 2 spaces and +1, and gap 8 gives 3 spaces and -1.
		spaces=(int)System.Math.Round(gap/spaceWidth,0);
		extraOffset+=gap-spaceWidth*spaces;
		while(spaces-->0){
			text.Append(' ');
		}
	}
	private void WriteItem(int index)
	{
		BondCalculator<TBuilder,TValue> item=items[index];
		double gap;
		// The gap before an item is its leading period value. After the first item it also
		// includes the distance from the previous end to this opening, and spaceWidth switches to
		// this item's width.
		gap=item.GetPeriodValue(-1);
		if(index>0){
			spaceWidth=item.GetScaledValue();
			gap+=item.GetOpeningValue()-lastEnd;
		}
		if(gap>0d)
			AddGap(lastEnd,gap,null);
		bool needsSegment;
		// A nested segment is needed when the item's series is not the primary axis or its rate
		// differs from the baseline at four decimals. WriteSegmentStart rounds to whole numbers,
		// so a small difference opens a segment that has no shift attribute.
		needsSegment=item.GetSeries().GetId() != primaryAxis.GetId();
		if(!needsSegment && System.Math.Round(item.GetInitialRate()-baseRate,4)!=0d)
			needsSegment=true;
		PendingMarker marker;
		marker=null;
		if(needsSegment){
			marker=new PendingMarker(PendingMarker.MarkerKind.Start,this,item,text.Length);
			markers.Add(marker);
		}
		int position;
		for(position=0;position<item.GetDescription().Length;position++){
			text.Append(item.GetDescription()[position]);
			double advance;
			advance=item.GetPeriodValue(position);
			// On an item's last character, a negative overlap with the next item shrinks the
			// advance. For example, closing at 50 and a next opening at 48 reduce it by 2.
			if(position==item.GetDescription().Length-1 && index<items.Length-1){
				double overlap;
				overlap=items[index+1].GetOpeningValue()-item.GetClosingValue();
				if(overlap<0d)
					advance+=overlap;
			}
			// An advance above half a space width, or above 4 when the width is zero, is handled
			// as a gap at that character's position. Smaller advances accumulate in extraOffset.
			if(spaceWidth>0d? advance>spaceWidth/2d : spaceWidth==0d && advance>4d)
				AddGap(item.GetOpeningValue()+item.GetAccumulatedValue(position),advance,marker);
			else
				extraOffset+=advance;
		}
		lastEnd=item.GetClosingValue();
		// The end clone at the current length closes the item's segment after its last character.
		if(marker!=null)
			markers.Add(marker.CloneAt(text.Length));
	}
	public uint GetMaxIndex()
		{return maxIndex;}
	public System.Xml.XmlWriter GetWriter()
		{return writer;}
	public StringBuilder GetOutput()
	{
		// Flushing pushes buffered XML into output before it is returned.
		writer.Flush();
		return output;
	}
	public Axis<TBuilder,TValue> GetPrimaryAxis()
		{return primaryAxis;}
	private sealed partial class PendingMarker
	{
		/// <summary>
		/// kind holds flag bits, and index is an offset into the owner's text buffer. sample is the
		/// item whose series and rate the segment uses.
		/// </summary>
		private MarkerKind kind;
		private int index;
		private BondCalculator<TBuilder,TValue> sample;
		private ChartXmlWriter<TBuilder,TValue> owner;
	
		public PendingMarker(ChartXmlWriter<TBuilder,TValue> owner,BondCalculator<TBuilder,TValue> sample,int index)
		{
			kind=MarkerKind.None;
			this.owner=owner;
			this.sample=sample;
			this.index=index;
		}
	
		public PendingMarker(MarkerKind kind,ChartXmlWriter<TBuilder,TValue> owner,BondCalculator<TBuilder,TValue> sample,int index)
		{
			this.kind = kind;
			this.owner = owner;
			this.sample = sample;
			this.index = index;
		}
	
		public PendingMarker CloneAt(int position)
		{
			PendingMarker clone=new PendingMarker(owner,sample,position);
			// Cloning a start marker gives its matching end marker at the new offset. Cloning any
			// other kind gives a marker with no kind, which Apply ignores.
			clone.kind|=ComputeKind();
			return clone;
		}
	
		public MarkerKind ComputeKind()
		{
			if((GetKind() & MarkerKind.Start)==MarkerKind.Start)
				return MarkerKind.End;
			return MarkerKind.None;
		}
	
		public void Apply()
		{
			// Start takes precedence over End. The segment names the sample's axis only when it is
			// not the primary axis.
			if((GetKind() & MarkerKind.Start)==MarkerKind.Start){
				owner.WriteSegmentStart(sample.GetSeries().GetId() == owner.GetPrimaryAxis().GetId() ? null : sample.GetSeries(),sample);
				return;
			}
			if((GetKind() & MarkerKind.End)==MarkerKind.End)
				owner.WriteSegmentEnd();
		}
	
		public MarkerKind GetKind()
			{return kind;}
		public int GetIndex()
			{return index;}
		public void SetIndex(int position)
			{index=position;}
		public BondCalculator<TBuilder,TValue> GetSample()
			{return sample;}
	}
}
