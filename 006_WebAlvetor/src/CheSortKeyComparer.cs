/*
 * Orders TextSegment values by GetOrder. A null sorts before any non-null segment, and two nulls
 * compare equal.
 */
using System;
using System.Security;
using System.Collections;



using System.Collections.Generic;

using WebAlvetor.ImageGlue.Internal;

using WebAlvetor.IG.Atoms;


internal sealed class CheSortKeyComparer : IComparer<TextSegment> {
  public CheSortKeyComparer() { }

  public int Compare(TextSegment x, TextSegment y) {
    if (x == null && y == null) return 0;
    if (x == null && y != null) return -1;
    if (x != null && y == null) return 1;
    return x.GetOrder().CompareTo(y.GetOrder());
  }
}
