/*
 * Pairs a content stream with its parent scan state; Version asks the stream.
 */
using System;

sealed class ComponentBinding : vd {
  public ComponentBinding(ContentStream2 stream, ScanState parent)
  {
    xyv    = stream;
    Parent = parent;
  }

  public override ImageSource Version() { return xyv.__nb4afdc703846cad22502f90b(); }

  public ScanState Parent;
}
