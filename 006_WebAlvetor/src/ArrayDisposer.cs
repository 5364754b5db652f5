/*
 * Disposes each non-null element of an array; a null array is ignored.
 */
using System;

internal static class ArrayDisposer {
	public static void DisposeAll<T>(T[] items) where T : class, IDisposable {
		if (items == null) {
			return;
		}
		for (int i = 0; i < items.Length; i++) {
			if (items[i] != null) {
				items[i].Dispose();
			}
		}
	}
}
