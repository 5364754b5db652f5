/*
 * A typed list of IVAlbumData on top of CollectionBase, which the internal constructor can fill by
 * wrapping each Album of an AlbumList. Members that go through List run the On* hooks, and those
 * hooks reject anything that is not an IVAlbumData. AddRange, RemoveRange and Sort work on
 * InnerList directly and skip those checks.
 */
using System;
using System.Collections;
using ImageStoreNET.Classes.Data;

namespace ImageStoreNET.Developer.Core
{
	public class IVAlbumDataCollection : CollectionBase
	{
		internal IVAlbumDataCollection(AlbumList albums)
		{
			foreach (Album album in albums)
				Add(new IVAlbumData(album));
		}

        public IVAlbumDataCollection()
        {
        }

		public IVAlbumData this[int i]
		{
			get { return List[i] as IVAlbumData; }
			set { List[i] = value; }
		}

		public int Add(IVAlbumData albumData)
		{
			return List.Add(albumData);
		}

		public void AddRange(IVAlbumDataCollection albums)
		{
			// Goes straight to InnerList, so the added items are not type-checked by OnValidate or
			// OnInsert.
			InnerList.AddRange(albums);
		}

		public void Remove(IVAlbumData albumData)
		{
			List.Remove(albumData);
		}
        public void RemoveRange(int index, int count)
        {
            InnerList.RemoveRange(index, count);
        }

		/// <summary>
		/// Scans from the start and compares each item with ==; returns -1 when the item is not
		/// present.
		/// </summary>
		public int GetIndex(IVAlbumData albumData)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i] == albumData)
					return i;
			}
			return -1;
		}

		public void Insert(int index, IVAlbumData albumData)
		{
			List.Insert(index, albumData);
		}

		public void Sort(IComparer comparer)
		{
			// Sorts in place with the given comparer; no validation hooks run.
			InnerList.Sort(comparer);
		}

		protected override void OnInsert(int index, object value)
		{
			if (!(value is IVAlbumData))
				throw new ArgumentException("value must be of type IVAlbumData.", "value");
		}

		protected override void OnRemove(int index, object value)
		{
			if (!(value is IVAlbumData))
				throw new ArgumentException("value must be of type IVAlbumData.", "value");
		}
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if (!(newValue is IVAlbumData))
				throw new ArgumentException("newValue must be of type IVAlbumData.", "newValue");
		}

		protected override void OnValidate(object value)
		{
			if (!(value is IVAlbumData))
				throw new ArgumentException("value must be of type IVAlbumData.");
		}
	}
}
