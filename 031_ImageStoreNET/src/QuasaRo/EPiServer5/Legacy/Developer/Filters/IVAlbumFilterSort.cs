using System;
using System.Collections;
using ImageStoreNET.Developer.Core;
using ImageStoreNET.Developer.Filters;

namespace QuasaRo.EPiServer5.Legacy.Developer.Filters
{
	/// <summary>
	/// Sorts a collection of albums.
	/// </summary>
	internal class IVAlbumFilterSort : IComparer
	{
		private IVAlbumSortBy _sortBy;
		private IVSortDirection _sortDirection;

		/// <summary>
		/// Which property the albums should be sorted by.
		/// </summary>
		public IVAlbumSortBy SortBy
		{
			get { return _sortBy; }
			set { _sortBy = value; }
		}

		/// <summary>
		/// Direction for sorting
		/// </summary>
		public IVSortDirection SortDirection
		{
			get { return _sortDirection; }
			set { _sortDirection = value; }
		}

		public IVAlbumFilterSort() : this(IVAlbumSortBy.None, IVSortDirection.Ascending)
		{
		}

		public IVAlbumFilterSort(IVAlbumSortBy sortBy, IVSortDirection sortDirection)
		{
			_sortBy = sortBy;
			_sortDirection = sortDirection;
		}

		/// <summary>
		/// Filter handler that sorts the albums.
		/// </summary>
		public void Filter(object sender, IVAlbumFilterEventArgs e)
		{
			// Sort calls the Compare(object, object) overload through IComparer.
			e.Albums.Sort(this);
		}

		public int Compare(object x, object y)
		{
			if (x is IVAlbumData && y is IVAlbumData)
			{
				return Compare((IVAlbumData)x, (IVAlbumData)y);
			}
			// A pair where either item is not an IVAlbumData counts as equal.
			return 0;
		}

		public int Compare(IVAlbumData x, IVAlbumData y)
		{
			int result;
			// Nulls sort first when ascending and last when descending.
			if (x == null && y == null)
			{
				result = 0;
			}
			else if (x == null)
			{
				result = -1;
			}
			else if (y == null)
			{
				result = 1;
			}
			else
			{
				switch (SortBy)
				{
					case IVAlbumSortBy.None:
						result = x.Id.CompareTo(y.Id);
						break;
					case IVAlbumSortBy.Name:
						result = x.Name.CompareTo(y.Name);
						break;
					case IVAlbumSortBy.NrOfFiles:
						result = x.NrOfFiles.CompareTo(y.NrOfFiles);
						break;
					case IVAlbumSortBy.ParentAlbum:
						// Albums without a parent album sort before those with one.
						// Equal parent names fall back to ordering by album name.
						result = string.Compare(x.ParentAlbum == null ? null : x.ParentAlbum.Name, y.ParentAlbum == null ? null : y.ParentAlbum.Name);
						if (result == 0)
						{
							result = x.Name.CompareTo(y.Name);
						}
						break;
					case IVAlbumSortBy.Path:
						result = x.Path.CompareTo(y.Path);
						break;
					default:
						result = x.Id.CompareTo(y.Id);
						break;
				}
			}

			// Negating the result reverses the order. Compare results are sign-based, so an
			// int.MinValue result would not flip; the CompareTo calls here return small values.
			if (SortDirection == IVSortDirection.Descending)
			{
				result = -result;
			}
			return result;
		}
	}
}
