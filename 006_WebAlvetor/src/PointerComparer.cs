/*
 * Orders IntPtr values numerically. Create picks a 64-bit or a 32-bit comparer by IntPtr.Size, and
 * the private constructor limits subclasses to the two nested ones. Both compare signed values, so
 * an address with its top bit set orders below every address whose top bit is clear.
 */
using System;
using System.Collections;

using System.Collections.Generic;


internal abstract class PointerComparer : IComparer<IntPtr> {
  public abstract int Compare(IntPtr x, IntPtr y);

  private PointerComparer() { }

  public static PointerComparer Create() { return IntPtr.Size > 4 ? new PointerComparer64() : new PointerComparer32(); }

  private sealed class PointerComparer64 : PointerComparer {
    public PointerComparer64() { }
    public override int Compare(IntPtr x, IntPtr y) {
      long lx = x.ToInt64(), ly = y.ToInt64();
      if (lx < ly) { return -1; }
      return lx > ly ? 1 : 0;
    }
  }

  private sealed class PointerComparer32 : PointerComparer {
    public PointerComparer32() { }
    public override int Compare(IntPtr x, IntPtr y) {
      int ix = x.ToInt32(), iy = y.ToInt32();
      if (ix < iy) { return -1; }
      return ix > iy ? 1 : 0;
    }
  }
}
