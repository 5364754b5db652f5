internal sealed partial class ReadOptions
{
	internal void SetAuxiliary(ExportFormat value, bool flag) { SetFlag(value, flag); }
	internal bool PreserveSource { get { return PreserveTransparency; } }
}
