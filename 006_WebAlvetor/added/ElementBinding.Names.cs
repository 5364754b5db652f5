// ElementBinding's members under the names some callers use:
// GetPreviousIndex: the script property getter (csharp_mismatch) reads each guarded property as a Can*/getter pair
// declared together in ElementBinding (HasSequence/GetNextIndex, CanRetreat/GetCount, CanAdvance/GetMaxCount); it
// reads the second as CanRetreat()/GetPreviousIndex(): GetCount.
// GetSequenceNode: NamedChildContainer runs a text field's initial assignment "inside the sequence node's scope":
// the node's enclosing timeline, which GetCurrentNode asks up the parents for (a SequenceNode answers itself).
internal abstract partial class ElementBinding
{
	public int GetPreviousIndex() { return GetCount(); }
	public SequenceNode GetSequenceNode() { return GetCurrentNode(); }
}

// The script property getter (csharp_mismatch) switches on the SWF property index (SWF file format, GetProperty: 11
// _target, 12 _framesloaded, 13 _name, 14 _droptarget, 15 _url, 16 _highquality, 17 _focusrect, 18 _soundbuftime,
// 19 _quality, 20/21 _xmouse/_ymouse), and ElementBinding declares its getters in that order (GetPath; CanAdvance/
// GetMaxCount; GetLayerName; GetLabel; GetTypeName; GetVersion; AcceptsChildren/IsEditable; IsConvertible/GetSpacing;
// GetDefaultName; GetOffsetX/GetOffsetY): GetDropTarget (case 14) = GetLabel, HasBufferTime/GetBufferTime (case 18,
// pushed as an int) = IsConvertible / GetSpacing, and HasSpacing (Expression2's guard before GetSpacing) = IsConvertible.
internal abstract partial class ElementBinding
{
	public string GetDropTarget() { return GetLabel(); }
	public bool HasBufferTime() { return IsConvertible(); }
	public int GetBufferTime() { return (int)GetSpacing(); }
	public bool HasSpacing() { return IsConvertible(); }
}
