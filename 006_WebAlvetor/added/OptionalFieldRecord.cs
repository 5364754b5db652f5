using System;
using System.Runtime.InteropServices;

// The record a native operation callback hands over.
[StructLayout(LayoutKind.Sequential)]
internal partial struct OptionalFieldRecord
{
	[Flags]
	internal enum FieldFlags
	{
		None = 0,
		DocumentIndex = 1,
		DocumentCount = 2,
		PageIndex = 4,
		PageCount = 8,
		FrameIndex = 16,
		FrameCount = 32,
		FramesPerSecond = 64,
		LocationX = 128,
		LocationY = 256,
		Width = 512,
		Height = 1024,
		BackgroundColor = 2048,
		Handled = 4096,
		StreamPosition = 8192,
		StreamLength = 16384,
		ObjectText = 32768,
	}

	public int Header;
	public int Kind;
	public int Fields;
	public int DocumentIndex;
	public int DocumentCount;
	public int PageIndex;
	public int PageCount;
	public long FrameIndex;
	public long FrameCount;
	public double FramesPerSecond;
	public double LocationX;
	public double LocationY;
	public double Width;
	public double Height;
	public IntPtr BackgroundColor;
	[MarshalAs(UnmanagedType.Bool)]
	public bool Handled;
	public long StreamPosition;
	public long StreamLength;
	public IntPtr ObjectText;
	[MarshalAs(UnmanagedType.Bool)]
	public bool IsEnabled;

	public bool HasField(FieldFlags field)
	{
		return (Fields & (int)field) != 0;
	}

	private void SetFlag(FieldFlags field, bool present)
	{
		if (present)
		{
			Fields |= (int)field;
		}
		else
		{
			Fields &= ~(int)field;
		}
	}

	public void WriteFields(ProcessingInfo info)
	{
		if (HasField(FieldFlags.DocumentIndex))
			info.SetDocumentIndex(DocumentIndex);
		if (HasField(FieldFlags.DocumentCount))
			info.SetDocumentCount(DocumentCount);
		if (HasField(FieldFlags.PageIndex))
			info.SetPageIndex(PageIndex);
		if (HasField(FieldFlags.PageCount))
			info.SetPageCount(PageCount);
		if (HasField(FieldFlags.FrameIndex))
			info.SetFrameIndex(FrameIndex);
		if (HasField(FieldFlags.FrameCount))
			info.SetFrameCount(FrameCount);
		if (HasField(FieldFlags.FramesPerSecond))
			info.SetFramesPerSecond(FramesPerSecond);
		if (HasField(FieldFlags.LocationX))
			info.SetLocationX(LocationX);
		if (HasField(FieldFlags.LocationY))
			info.SetLocationY(LocationY);
		if (HasField(FieldFlags.Width))
			info.SetWidth(Width);
		if (HasField(FieldFlags.Height))
			info.SetHeight(Height);
		if (HasField(FieldFlags.BackgroundColor))
			info.SetBackgroundColor(Marshal.PtrToStringUni(BackgroundColor));
		if (HasField(FieldFlags.Handled))
			info.SetHandled(Handled);
		if (HasField(FieldFlags.StreamPosition))
			info.SetStreamPosition(StreamPosition);
		if (HasField(FieldFlags.StreamLength))
			info.SetStreamLength(StreamLength);
		if (HasField(FieldFlags.ObjectText))
			info.SetObjectText(Marshal.PtrToStringUni(ObjectText));
	}

	public void ReadFields(ProcessingInfo info)
	{
		Kind = (int)info.EventType;
		Handled = info.Handled;
		SetFlag(FieldFlags.Handled, true);
		switch (info.EventType)
		{
			case OperationSource.Document:
				DocumentIndex = info.DocumentIndex.GetValueOrDefault();
				SetFlag(FieldFlags.DocumentIndex, info.DocumentIndex.HasValue);
				break;
			case OperationSource.Page:
				PageIndex = info.PageIndex.GetValueOrDefault();
				SetFlag(FieldFlags.PageIndex, info.PageIndex.HasValue);
				break;
			case OperationSource.MultiFrameImage:
				FrameIndex = info.FrameIndex.GetValueOrDefault();
				SetFlag(FieldFlags.FrameIndex, info.FrameIndex.HasValue);
				break;
			case OperationSource.Image:
			case OperationSource.Path:
			case OperationSource.Text:
			case OperationSource.FormXObject:
			case OperationSource.Shading:
				StreamPosition = info.StreamPosition.GetValueOrDefault();
				SetFlag(FieldFlags.StreamPosition, info.StreamPosition.HasValue);
				break;
		}
	}
}
