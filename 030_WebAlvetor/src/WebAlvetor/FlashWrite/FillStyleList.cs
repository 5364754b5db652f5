/*
 * Keeps fill styles in the order they were added, so a style's index is its position in Add order.
 * Add creates each style and hands it back to be set up in place.
 */
using System.Collections;
using System.Collections.Generic;

using WebAlvetor.FlashEngine;

#nullable disable

namespace WebAlvetor.FlashWrite
{
	internal sealed class FillStyleList : IEnumerable<FillStyle>
	{
		private ArrayList _list;

		public FillStyleList()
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

		public FillStyle this[int i]
		{
			get
			{
				return (FillStyle)_list[i];
			}
		}

		/// <summary>
		/// The new FillStyle starts as opaque black with the default style type.
		/// </summary>
		public FillStyle Add()
		{
			var v = new FillStyle();

			_list.Add(v);

			return v;
		}

		#region IEnumerable<FillStyle> Members

		/// <summary>
		/// Runs lazily over the live list, so adding during enumeration makes ArrayList throw.
		/// </summary>
		public IEnumerator<FillStyle> GetEnumerator()
		{
			foreach (FillStyle v in _list)
			{
				yield return v;
			}
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			foreach (FillStyle v in _list)
			{
				yield return v;
			}
		}

		#endregion
	}
}
