/*
 * Keeps line styles in the order they were added, so a style's index is its position in Add order.
 * Add creates each style and hands it back to be set up in place.
 */
using System.Collections;
using System.Collections.Generic;

using WebAlvetor.FlashEngine;

#nullable disable

namespace WebAlvetor.FlashWrite
{
	internal sealed class LineStyleList : IEnumerable<LineStyle>
	{
		private ArrayList _list;

		public LineStyleList()
		{
			_list = new ArrayList();
		}

		public int Count
		{
			get
			{
				return _list.Count;
			}
		}

		public LineStyle this[int i]
		{
			get
			{
				return (LineStyle)_list[i];
			}
		}

		/// <summary>
		/// The returned style's index equals Count before the call.
		/// </summary>
		public LineStyle Add()
		{
			var v = new LineStyle();

			_list.Add(v);

			return v;
		}

		#region IEnumerable<LineStyle> Members

		/// <summary>
		/// Runs lazily over the live list, so adding during enumeration makes ArrayList throw.
		/// </summary>
		public IEnumerator<LineStyle> GetEnumerator()
		{
			foreach (LineStyle v in _list)
			{
				yield return v;
			}
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			foreach (LineStyle v in _list)
			{
				yield return v;
			}
		}

		#endregion
	}
}
