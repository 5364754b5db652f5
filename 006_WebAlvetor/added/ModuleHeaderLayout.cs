// Restored for the build: one of the three native structures whose marshalled sizes RuntimeVersionInfo reports
// (header, record, trailer; the 015 copy's twin NativeInitHeader names three undeclared types in the same places).
// Their fields are in no copy. RuntimeVersionInfo is constructed nowhere in this build, so no native reader receives
// these sizes; the layout stays open (declared without fields).
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
internal struct ModuleHeaderLayout
{
}
