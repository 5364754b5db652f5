/*
 * Keeps paths in creation order; each path starts from the anchor point passed to Add.
 */
using System.Collections;
using System.Drawing;

using WebAlvetor.FlashEngine;

#nullable disable

namespace WebAlvetor.FlashWrite
{
	internal sealed class PathList
	{
		private ArrayList _list;

		public PathList()
		{
			_list = new ArrayList();
		}

		public Path Add(PointF anchor)
		{
			var path = new Path(anchor);

			_list.Add(path);

			return path;
		}

		/// <summary>
		/// Removes every path, so the next Add call starts again at index 0.
		/// </summary>
		public void Clear()
		{
			_list.Clear();
		}

		public int Count
		{
			get
			{
				return _list.Count;
			}
		}

		public Path this[int i]
		{
			get
			{
				return (Path)_list[i];
			}
		}
	}
}
