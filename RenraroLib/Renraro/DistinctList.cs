using System.Collections.Generic;

namespace Renraro
{
	/// <summary>
	/// A list that keeps each element once (by the given comparer), in the order first added.
	/// </summary>
	public class DistinctList<T> : List<T>
	{
		private readonly HashSet<T> _set;

		public IEqualityComparer<T> Comparer => _set.Comparer;

		public DistinctList() : this((IEqualityComparer<T>)null)
		{
		}

		public DistinctList(IEqualityComparer<T> comparer)
		{
			_set = new HashSet<T>(comparer ?? EqualityComparer<T>.Default);
		}

		public DistinctList(params T[] items) : this(items, null)
		{
		}

		public DistinctList(IEnumerable<T> items) : this(items, null)
		{
		}

		public DistinctList(IEnumerable<T> items, IEqualityComparer<T> comparer) : this(comparer)
		{
			AddRange(items);
		}

		public new bool Add(T item)
		{
			if (!_set.Add(item))
				return false;
			base.Add(item);
			return true;
		}

		/// <summary>Removes the items (those not in the list are passed over).</summary>
		public void RemoveRange(IEnumerable<T> items)
		{
			foreach (T item in new List<T>(items))
				if (_set.Remove(item))
					RemoveAll(x => _set.Comparer.Equals(x, item));
		}

		public new void AddRange(IEnumerable<T> items)
		{
			foreach (T item in items)
				Add(item);
		}

		public new bool Contains(T item)
		{
			return _set.Contains(item);
		}

		public new void Clear()
		{
			_set.Clear();
			base.Clear();
		}

		public new bool Remove(T item)
		{
			if (!_set.Remove(item))
				return false;
			base.RemoveAt(FindIndex(x => _set.Comparer.Equals(x, item)));
			return true;
		}
	}
}
