// One of the three native structures whose marshalled sizes RuntimeVersionInfo reports.
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
internal struct ModuleRecordLayout
{
}
