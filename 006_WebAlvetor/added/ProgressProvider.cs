internal delegate NativeHandle8 ProgressProvider();
