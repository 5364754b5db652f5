// Restored for the build: the comparison-flags type DocumentOptimizer passes as `h.PixelFormat` to PixMap.abot / abow
// (handed on to NThing_Compare's blobLimit argument). No copy shows it (igjudge10: "ComparisonFlags ... shown nowhere").
// Lead decision: declared under the name the code uses, with the members the code names; the value is a distinct
// placeholder: native value not shown.
[System.Flags]
internal enum h
{
    PixelFormat = 1,
}
