/*
 * Holds a morph gradient whose matrix and stop records each carry values that are interpolated by
 * a ratio, and builds the base for plain gradient fills taken at one ratio. A subclass creates a
 * GradientFillStyle subclass for each ratio. That constructor interpolates the matrix once and
 * copies the flags. It wraps the record array in a read-only list that interpolates each record
 * again on every read instead of storing the results.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	internal abstract class SwfGradientMorphFillStyle : SwfMorphFillStyle {
		public SwfRatioMatrix Matrix;
		public SwfGradientFlags GradientFlags;
		public Record[] Records;

		protected SwfGradientMorphFillStyle() { }

		/// <summary>
		/// Auto layout lets the runtime order the fields, so this struct has no fixed memory
		/// layout.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		public struct Record {
			public RatioByte Ratio;
			public RatioColor Color;
		}

		protected abstract class GradientFillStyle : SwfFillStyle, ISwfFillStyle, ISwfGradientFillStyle, ISwfMorphFillStyle {
			protected ushort _ratio;
			public MatrixD Matrix;
			public SwfGradientFlags GradientFlags;
			public IList<SwfGradientRecord> Records;

			public GradientFillStyle(SwfGradientMorphFillStyle style, ushort ratio) {
				_ratio = ratio;
				// The matrix is fixed at construction, but the records list keeps a reference to
				// the style's array, so later edits to its elements show up in the fill while
				// later matrix edits do not.
				Matrix = style.Matrix.Interpolate(ratio);
				GradientFlags = style.GradientFlags;
				Records = new RatioRecordList(ratio, style.Records);
			}
			public override ushort Ratio { get { return _ratio; } }

			ISwfMatrix ISwfGradientFillStyle.Matrix { get { return Matrix; } }
			SwfGradientFlags ISwfGradientFillStyle.GradientFlags { get { return GradientFlags; } }
			IList<SwfGradientRecord> ISwfGradientFillStyle.Records { get { return Records; } }

			// this implementation will only perform as well as it has to - the interpolated array is not stored and is created when the property is accessed
			private sealed class RatioRecordList : IList<SwfGradientRecord> {
				public ushort Ratio;
				public Record[] Records;

				public RatioRecordList(ushort ratio, Record[] recordList)  {
					Ratio = ratio;
					Records = recordList;
				}
				/// <summary>
				/// Matches on the interpolated ratio alone and ignores colour, so IndexOf returns
				/// the first record with an equal ratio, and Contains uses the same test.
				/// </summary>
				public int IndexOf(SwfGradientRecord item) {
					for (int i = 0; i < Records.Length; ++i) {
						if (Records[i].Ratio.Interpolate(Ratio) == item.Ratio) {
							return i;
						}
					}
					return -1;
				}
				/// <summary>
				/// Every mutating member throws NotSupportedException, which matches IsReadOnly
				/// returning true.
				/// </summary>
				public void Insert(int index, SwfGradientRecord item) { throw new NotSupportedException(); }
				public void RemoveAt(int index) { throw new NotSupportedException(); }
				public SwfGradientRecord this[int index] {
					get {
						// Builds a new interpolated record on every access. An index outside the
						// array throws from the array lookup.
						return new SwfGradientRecord {
							Ratio = Records[index].Ratio.Interpolate(Ratio),
							Color = Records[index].Color.Interpolate(Ratio), 
						};
					}
					set { throw new NotSupportedException(); }
				}
				public void Add(SwfGradientRecord item) { throw new NotSupportedException(); }
				public void Clear() { throw new NotSupportedException(); }
				public bool Contains(SwfGradientRecord item) { return (IndexOf(item) >= 0); }
				public void CopyTo(SwfGradientRecord[] array, int arrayIndex) {
					if (array == null) { throw new ArgumentNullException("array"); }
					if (arrayIndex < 0) { throw new ArgumentOutOfRangeException("arrayIndex", arrayIndex, null); }
					// Rejects a target that is too short; for example, 3 records at arrayIndex 2
					// need length 5, so an array of length 4 throws.
					if (arrayIndex + Records.Length > array.Length) { throw new ArgumentException("arrayIndex"); }
					for (int i = 0; i < Records.Length; ++i) {
						array[arrayIndex + i].Ratio = Records[i].Ratio.Interpolate(Ratio);
						array[arrayIndex + i].Color = Records[i].Color.Interpolate(Ratio);
					}
				}
				public int Count { get { return Records.Length; } }
				public bool IsReadOnly { get { return true; } }
				public bool Remove(SwfGradientRecord item) { throw new NotSupportedException(); }
				/// <summary>
				/// Interpolation runs during iteration, so each pass recomputes every record.
				/// </summary>
				public IEnumerator<SwfGradientRecord> GetEnumerator() {
        			SwfGradientRecord current = new SwfGradientRecord();
					for (int i = 0; i < Records.Length; ++i) {
						current.Ratio = Records[i].Ratio.Interpolate(Ratio);
						current.Color = Records[i].Color.Interpolate(Ratio);
						yield return current;
					}
				}
				System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
					return GetEnumerator();
				}
			}
		}
	}
}
