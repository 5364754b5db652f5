// Restored for the build: missing from every copy. The options of NativeTextRun's layout request (LayoutRequest, a
// blittable struct handed by ref to the native layout function): an enum, with the three values its callers name
// (as NativeTextRun.RunMask.All, NativeTextRun.OutputMode.Flattened and NativeTextRun.ya.Outline: three namings of
// this one parameter type, the call sites now name it). Native value not shown: distinct placeholder value (lead
// decision; the engine is a stand-in of this project); each its own bit, so no value is a combination of others.
internal enum LayoutOptions
{
    All = 1 << 0,
    Flattened = 1 << 1,
    Outline = 1 << 2,
}
