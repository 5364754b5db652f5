// Restored for the build: missing from every copy. A delegate: XpsDocumentWriter wraps its colour-pipe getter in it
// (new ProgressProvider(_GetColorPipe), NativeHandle8()) and ColorValue3.ToRgb calls prof.Invoke() for the pipe.
internal delegate NativeHandle8 ProgressProvider();
