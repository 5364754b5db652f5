/*
 * List of integers whose constructor ignores its flag and starts empty.
 */
using System.Collections.Generic;

internal sealed class IntegerList
    : List<int> {
              public IntegerList(bool flag) {
    } }
