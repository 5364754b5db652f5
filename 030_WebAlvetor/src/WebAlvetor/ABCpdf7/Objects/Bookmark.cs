/*
 * Wraps a native indirect object that holds one PDF outline item, reading and writing its title,
 * open state, parent and destination page through property calls on mIndirectObject, and exposing
 * its child items as a list. The children are cached lazily in mKids, which Refresh builds from
 * the native Kids string, and every list member loads that cache first if it is still null. Each
 * change is applied both to the native object (Insert, Attach, Detach or a document Delete) and to
 * the cached array, so the two stay in the same order. GC.KeepAlive after each native call keeps
 * this wrapper reachable until the call has returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7.Objects
{
	[Description("A bookmark or outline item.")]
	[Category("Component")]
	internal class Bookmark : IndirectObject, IList<Bookmark>, IList
	{		
		internal Bookmark(NIndirectObject inIndirectObject,ObjectSoup objects):base(inIndirectObject,objects){}

		internal static new Bookmark Create()
		{
			// Builds a fresh item from a dictionary string with an empty title and a parent
			// reference to object 0, and casts the parsed object to Bookmark.
			return(Bookmark)IndirectObject.FromString("<< /Title () /Parent 0 0 R >>");
		}

		[Description("Whether the bookmark appears open or closed."), Category("Settings")]
		public virtual bool Open
		{
			get	
			{
				// Any nonzero stored value counts as open, and the setter writes only 1 or 0.
				bool v=mIndirectObject.get_PropInt32(ObjectMethod.Open,0)!=0;GC.KeepAlive(this);
				return v;
			}

			set 
			{
				mIndirectObject.set_PropInt32(ObjectMethod.Open,0,value?1:0);GC.KeepAlive(this);
			}
		}

		[Category("Settings"), Description("The parent of this bookmark.")]
		public virtual Bookmark Parent
		{
			get
			{
				// Looks up the native parent ID in the object soup on every call rather than using
				// mParent. Without a soup, or when the object at that ID is not a Bookmark, the
				// result is null.
				if(base.mObjects==null)return null;
				int parentID=base.mIndirectObject.get_PropInt32(ObjectMethod.Parent,0);GC.KeepAlive(this);
				return base.mObjects[parentID]as Bookmark;
			}
		}


		[Description("The destination Page associated with this bookmark."), Category("Settings")]
		public virtual Page Page
		{
			get
			{
				// A PageID of 0, or an object that is not a Page, gives null. Assigning null
				// stores 0.
				return mObjects==null?null:mObjects[PageID]as Page;
			}

			set		
			{
				PageID=value==null?0:value.ID;
			}
		}

		[Description("The destination Page ID associated with this bookmark."), Category("Settings")]
		public virtual int PageID
		{
			get
			{
				int v=mIndirectObject.get_PropInt32(ObjectMethod.Page,0);GC.KeepAlive(this);
				return v;
			}
			set
			{
				mIndirectObject.set_PropInt32(ObjectMethod.Page,0,value);GC.KeepAlive(this);
			}
		}

		[Description("The bookmark title to be displayed on screen."), Category("Settings")]
		public virtual string Title
		{
			get
			{
				string v=mIndirectObject.get_PropString(ObjectMethod.Title,0);GC.KeepAlive(this);
				return v;
			}

			set
			{
				mIndirectObject.set_PropString(ObjectMethod.Title,0,value);GC.KeepAlive(this);
			}
		}

		[Category("Settings"), Description("Refresh and reload the document bookmarks.")]
		public virtual void Refresh()
		{
			// Rebuilds the cache from scratch, so Bookmark instances from an earlier load are no
			// longer held here. Each non-null child gets its mParent set to this item.
			string kidsString=mIndirectObject.get_PropString(ObjectMethod.Kids,0);GC.KeepAlive(this);			
            mKids=MakeArray(Utilities.StringToIntArray(kidsString),mObjects);
			for(int loop1=0;loop1<mKids.Length;loop1++){Bookmark b=mKids[loop1];if(b!=null)b.mParent=this;}
		}

		[Category("Settings"), Description("Adopt a specified bookmark.")]
		public void Adopt(Bookmark value)
		{
			// Throws on every refusal, whereas the private overload with silent set to true just
			// returns.
			Adopt(value,false);
		}
		void Adopt(Bookmark value, bool silent)
		{						
			if(mKids==null)Refresh();
			if(value.mObjects!=this.mObjects){if(silent)return;throw PDFException.Create("Bookmarks cannot be adopted into other documents.");}
			// Adopting itself is a no-op.
			if(ID==value.ID)return;


			// if it is already in my lineage, this must be a child of an ancestor so can't be done

			int removeID=value.ID;Bookmark test=this;
			// Walks up from this item through Parent. Finding value there means value is this item
			// or one of its ancestors, which would create a cycle. The 1000-step cap bounds the
			// walk if the parent chain never ends.
			for(int loop1=0;loop1<1000;loop1++)
			{
				if(test.ID==removeID){if(silent)return;throw PDFException.Create("A child cannot adopt its parent.");}
				test=test.Parent;
				if(test==null)break;
			}

			// An item whose Parent resolves to null is treated as top level and cannot be moved.
			test=value.Parent;
			if(test==null)
			{
				if(silent)return;
				throw PDFException.Create("Cannot detach top level bookmark.");
			}

			int removePosition=test.IndexOf(value);
			if(removePosition<0)
			{
				if(silent)return;
				throw PDFException.Create("Unable to find index of child in parent.");
			}

			// Removes value from the old parent's cache. For example, with 3 kids and
			// removePosition 1, element 0 is copied, then element 2 goes into slot 1.
			Bookmark[]newArray=new Bookmark[test.mKids.Length-1];
			if(removePosition>0)Array.Copy(test.mKids,0,newArray,0,removePosition);
			Array.Copy(test.mKids,removePosition+1,newArray,removePosition,test.mKids.Length-removePosition-1);
			test.mKids=newArray;
			// Unlinks value on the native side before this item attaches it by ID below, and
			// appends it to the end of this item's cache.
			value.mIndirectObject.set_PropInt32(ObjectMethod.Detach,0,0);
			GC.KeepAlive(value);

			newArray=new Bookmark[mKids.Length+1];
			Array.Copy(mKids,0,newArray,0,mKids.Length);
			newArray[mKids.Length]=value;
			mKids=newArray;
			mIndirectObject.set_PropInt32(ObjectMethod.Attach,0,value.ID);
			GC.KeepAlive(this);
		}

		#region IList<Bookmark> Members

		[Category("Settings"), Description("The number of Bookmarks in the collection.")]
		public int Count
		{
			get
			{
				// Reading Count can trigger the native Kids read.
				if(mKids==null)Refresh();
				return mKids.Length;
			}
		}

		[Category("Settings"), Description("Copies the Bookmarks into an array.")]
		public void CopyTo(Bookmark[]array,int index)
		{
			if(mKids==null)Refresh();
			for(int loop1=0,stop1=Count;loop1<stop1;loop1++)
			{
				// Writes Count consecutive slots starting at index in the target array.
				array.SetValue(this.mKids[loop1],index);
				index++;
			}
		}

		[Description("Gets or sets the Bookmark at the specified index."), Category("Settings")]
		public Bookmark this[int index]
		{
			get
			{
				if(mKids==null)Refresh();
				if(index<0||index>=mKids.Length)
					throw new ArgumentOutOfRangeException("index");
				return (Bookmark)this.mKids[index];
			}
			set
			{
				if(mKids==null)Refresh();
				if(index<0||index>=mKids.Length)
					throw new ArgumentOutOfRangeException("index");
				// Replacing an entry deletes the old bookmark from the document through RemoveAt,
				// then inserts the new one at the same position.
				RemoveAt(index);
				Insert(index,(Bookmark)value);

			}
		}

		[Category("Settings"), Description("Add a Bookmark to the end of the list.")]
		public int Add(Bookmark value)
		{
			if(mKids==null)Refresh();
			// Appends at index Length. With 2 kids the new item goes to index 2, and 2 is
			// returned.
			Insert(mKids.Length,value);
			return mKids.Length-1;
		}

		[Category("Settings"), Description("Add a Bookmark to the end of the list.")]
		public int Add(string value)
		{
			if(mKids==null)Refresh();
			// Creates a new bookmark with that title instead of adding an existing object.
			Insert(mKids.Length,value);
			return mKids.Length-1;
		}
		
		[Category("Settings"), Description("Removes all child Bookmarks.")]
		public void Clear()
		{
			if(mKids==null)Refresh();
			// Removes slot 0 repeatedly, using the count taken before the loop, because each
			// removal shifts the rest down.
			for(int loop1=0,stop1=mKids.Length;loop1<stop1;loop1++){RemoveAt(0);}
		}

		[Description("Determines whether the array contains a specific Bookmark."), Category("Settings")]
		public bool Contains(Bookmark value)
		{
			return IndexOf(value)>=0;
		}

		[Category("Settings"), Description("Determines the index of a specific Bookmark.")]
		public int IndexOf(Bookmark value)
		{
			if(value!=null)
			{
				for(int loop1=0,stop1=Count;loop1<stop1;loop1++)
				{
					// Compares with Equals through the indexer. A null value returns -1.
					if(value.Equals(this[loop1]))return loop1;
				}
			}
			return -1;
		}

		[Description("Determines the index of a specific Bookmark."), Category("Settings")]
		public int IndexOf(string value)
		{
			if(value!=null)
			{
				for(int loop1=0,stop1=Count;loop1<stop1;loop1++)
				{
					// Returns the first child whose title matches exactly.
					if(this[loop1]!=null&&this[loop1].Title==value)return loop1;
				}
			}
			return -1;
		}

		[Category("Settings"), Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, Bookmark value)
		{
			if(mKids==null)Refresh();
			// Unlike the indexer, index may equal Length here, which appends.
			if(index<0||index>mKids.Length)
				throw new ArgumentOutOfRangeException("index");
                     
			// The object is registered in the soup and the instance stored under the returned ID
			// is used from then on, so the native Insert and the cache both refer to that entry.
			value=(Bookmark)mObjects[mObjects.Add(value)];
			mIndirectObject.set_PropInt32(ObjectMethod.Insert,index,value.ID);
            
			Bookmark[]newArray=new Bookmark[mKids.Length+1];
			Array.Copy(mKids,0,newArray,0,index);
			newArray[index]=value;
			Array.Copy(mKids,index,newArray,index+1,mKids.Length-index);
			this.mKids=newArray;
			GC.KeepAlive(this);
		}

		[Category("Settings"), Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, string value)
		{
			InsertAndGet(index,value);
		}

		Bookmark InsertAndGet(int index,string value)
		{
			if(mKids==null)Refresh();
			if(index<0||index>mKids.Length)
				throw new ArgumentOutOfRangeException("index");
                     
			Bookmark newBookmark=Bookmark.Create();
			Insert(index,newBookmark);
			newBookmark.Title=value;

			// so as to try and help some of the common crashes being seen with Acrobat, set
			// the default page id to that of the last touched regular page. Normally any bookmakrs
			// are inserted after the first page insertion, so this will be right. Users can assign afterwards
			// as normal if they need something different.
			
			if(mObjects!=null&&mObjects.Doc!=null)
			{
				int id=mObjects.Doc.Page;
				// A Page value of 0 means there is no current page, so the destination stays
				// unset.
				if(id!=0)newBookmark.PageID=id;	
			}

			return newBookmark;
		}

		[Description("Removes a Bookmark."), Category("Settings")]
		public bool Remove(Bookmark value)
		{
			int indexOf=IndexOf(value);
			// Returns false, without changing anything, when value is not a child.
			if(indexOf<0)return false;
			RemoveAt(indexOf);
			return true;
		}

		[Description("Removes a Bookmark at a specified position."), Category("Settings")]
		public void RemoveAt(int index)
		{
			if(mKids==null)Refresh();
			if(index<0||index>=mKids.Length)
				throw new ArgumentOutOfRangeException("index");
			// Without a soup and document, nothing is removed after the range check. Otherwise the
			// child object is deleted from the document by ID before the cache shrinks.
			if(mObjects!=null && mObjects.Doc!=null)
			{
				Bookmark bm=this[index];
				if(bm!=null)
				{
					mObjects.Doc.Delete(bm.ID);
				}
				Bookmark[]newArray=new Bookmark[mKids.Length-1];
				if(index>0)Array.Copy(mKids,0,newArray,0,index);
				Array.Copy(mKids,index+1,newArray,index,mKids.Length-index-1);
				mKids=newArray;
			}
		}

		[Description("Gets an enumerator for the Collection."), Category("Settings")]
		public IEnumerator<Bookmark> GetEnumerator()
		{
			return new BookmarkEnumerator(this);
		}

		#endregion

		#region ICollection<Bookmark> Members
		bool ICollection<Bookmark>.IsReadOnly{get{return false;}}
		void ICollection<Bookmark>.Add(Bookmark value){Add(value);}
		#endregion

		#region IList Members
	
		bool IList.IsFixedSize{get{return false;}}
		bool IList.IsReadOnly{get{return false;}}
		object IList.this[int index]{get{return this[index];}set{this[index]=(Bookmark)value;}}		
		int IList.Add(object value){return Add((Bookmark)value);}		
		/// <summary>
		/// A non-Bookmark argument gives false or -1, or is ignored by Remove. A null argument
		/// passes through and finds no match.
		/// </summary>
		bool IList.Contains(object value){return(value==null||value is Bookmark)?Contains((Bookmark)value):false;}		
        int IList.IndexOf(object value){return (value==null||value is Bookmark)?IndexOf((Bookmark)value):-1;}
		void IList.Insert(int index, object value){Insert(index,(Bookmark)value);}		
		void IList.Remove(object value){if(value==null||value is Bookmark)Remove((Bookmark)value);}

		#endregion
		
		#region ICollection Members

		bool ICollection.IsSynchronized {get {return false;}}
		object ICollection.SyncRoot {get {return this;}}
		void ICollection.CopyTo(Array array, int index)
		{
			for(int loop1=0,stop1=Count;loop1<stop1;loop1++)
			{
				// Each element is fetched through the indexer, which checks the range and loads
				// the cache if needed.
				array.SetValue(this[loop1],index);
				index++;
			}
		}

		#endregion

		#region IEnumerable Members
		IEnumerator IEnumerable.GetEnumerator(){return GetEnumerator(); }

		#endregion

		#region Internal Methods

		internal static Bookmark[] MakeArray(int[] inIDs,ObjectSoup inObjects)
		{			
            // Resolves each child ID in the soup and returns them as Bookmark instances in the
            // same order as the IDs.
            return IndirectObject.MakeArray<Bookmark>(inIDs,inObjects);                
		}

		#endregion

		#region Internal Data

		/// <summary>
		/// Null means the children have not been loaded yet. Otherwise it holds the children in
		/// native order.
		/// </summary>
		internal Bookmark[] mKids=null;
		/// <summary>
		/// Assigned only by the parent's Refresh.
		/// </summary>
		internal Bookmark mParent;

		#endregion
	}	
}
