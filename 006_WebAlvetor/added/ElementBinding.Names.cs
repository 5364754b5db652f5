// The script property getter (ActionListWriter.cs) switches on the SWF property index (SWF file format, GetProperty: 11
// _target, 12 _framesloaded, 13 _name, 14 _droptarget, 15 _url, 16 _highquality, 17 _focusrect, 18 _soundbuftime,
// 19 _quality, 20/21 _xmouse/_ymouse), and ElementBinding declares its getters in that order (GetPath; CanAdvance/
// GetMaxCount; GetLayerName; GetLabel; GetTypeName; GetVersion; AcceptsChildren/IsEditable; IsConvertible/GetSpacing;
// GetDefaultName; GetOffsetX/GetOffsetY): GetBufferTime (case 18) is GetSpacing pushed as an int.
internal abstract partial class ElementBinding
{
	public int GetBufferTime() { return (int)GetSpacing(); }
}
