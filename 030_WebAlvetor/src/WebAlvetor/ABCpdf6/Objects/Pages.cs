using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf8.Internal;
using ComponentModel = System.ComponentModel;
namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// A Pages node within the document.
	/// </summary>
    [ComponentModel.Description("A Pages node within the document.")]
    [ComponentModel.Category("Component")]
    internal class Pages : IndirectObject
    {
        internal Pages(WebAlvetor.ABCpdf8.Internal.NIndirectObject inIndirectObject, WebAlvetor.ABCpdf8.Objects.ObjectSoup objects)
        : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// The parent of this node.
		/// </summary>
        [ComponentModel.Category("Settings")]
        [ComponentModel.Description("The parent of this node.")]
        public Pages Parent
		{
			get
			{
				// A node outside any ObjectSoup has no objects to resolve, so it reports no
				// parent.
				if (mObjects==null)
				{
					return null;
				}
				ObjectMethod propid = ObjectMethod.Parent;
				int vid = mIndirectObject.get_PropInt32(propid,0);
				GC.KeepAlive(this);
				// Yields null when the referenced object is missing or is not a Pages node, for
				// example at the root.
				return mObjects[vid] as Pages;
			}
		}

		/// <summary>
		/// The number of visible pages under this node.
		/// </summary>
        [ComponentModel.Description("The number of visible pages under this node.")]
        [ComponentModel.Category("Settings")]
        public int Count
		{
			get
			{
				ObjectMethod propid = ObjectMethod.Count;
				int v = mIndirectObject.get_PropInt32(propid,0);
				GC.KeepAlive(this);
				return v;
			}
		}

        /// <summary>
		/// Gets all the visible Page objects under this node.
		/// </summary>
        [ComponentModel.Category("Settings")]
        [ComponentModel.Description("Gets all the visible Page objects under this node.")]
        public Page[] GetPageArray()
		{
			int[] ids = GetKidIDArray();
			return Page.MakeArray(ids,mObjects);
		}

		/// <summary>
		/// Returns Page leaves in document order; the ID list guards against cycles in the page
		/// tree.
		/// </summary>
		internal List<Page> GetDescendantPageList()
		{
			List<Page> list = new List<Page>();
			List<int> listIds = new List<int>();
			GetDescendantPageList(list,listIds);
			return list;
		}

		void GetDescendantPageList(List<Page> pageList, List<int> pagesIdList)
		{
			if (mObjects==null)
			{
				return;
			}
			// id
			int id = this.ID;
			// check whether already visited
			if (pagesIdList.LastIndexOf(id)>=0)
			{
				return;
			}
			// update list
			pagesIdList.Add(id);
			int[] idary = GetKidIDArray();
			// A node with no kids array contributes nothing.
			if (idary==null)
			{
				return;
			}
			for (int i=0; i<idary.Length; i++)
			{
				// protect against self inclusion in array
				if (idary[i]==id)
					continue;
				IndirectObject indirectObject = mObjects[idary[i]];
				Page page = indirectObject as Page;
				if (page!=null)
				{
					// Kids that are neither Page nor Pages are skipped silently.
					pageList.Add(page);
				}
				else
				{
					Pages childpages = indirectObject as Pages;
					if (childpages!=null)
					{
						// recursively get pages
						childpages.GetDescendantPageList(pageList,pagesIdList);
					}
				}
			}
		}

		/// <summary>
		/// The kids come back from the native object as a string and are parsed into global object
		/// IDs.
		/// </summary>
		internal int[] GetKidIDArray()
		{
			ObjectMethod propid = ObjectMethod.Pages;
			string s = mIndirectObject.get_PropString(propid,0);
			GC.KeepAlive(this);
			return Utilities.StringToIntArray(s);
		}

		/// <summary>
		/// Convert a list of global IDs into a list of Pages objects.
		/// </summary>
		internal static Pages[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<Pages>(inIDs,inObjects);
		}

		/// <summary>
		/// Converts all the visible Page objects from one color space to
		/// another.
		/// </summary>
        [ComponentModel.Description("Converts all the visible Page objects from one color space to another.")]
        [ComponentModel.Category("Settings")]
        public void Recolor(ColorSpace newSpace, bool convertAnnotations)
		{
			// Each descendant page is recolored in turn; the recolored image IDs are not collected
			// here.
			List<Page> pages = GetDescendantPageList();
			foreach (Page page in pages)
			{
				int[] recolored;
				page.Recolor(newSpace,convertAnnotations,false,out recolored);
			}
		}

		/// <summary>
		/// Converts all the visible Page objects from one color space to
		/// another.
		/// </summary>
        [ComponentModel.Description("Converts all the visible Page objects from one color space to another.")]
        [ComponentModel.Category("Settings")]
        public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps)
		{
			List<int> recolId = new List<int>();
			List<Page> pages = GetDescendantPageList();
			foreach (Page page in pages)
			{
				int[] recolored;
				// Asking for the recolored IDs lets images shared by several pages be reported
				// once.
				page.Recolor(newSpace,convertAnnotations,true,out recolored);
				if (recolored!=null)
					recolId.AddRange(recolored);
			}
			int[] sortArray = recolId.ToArray();
			recolId.Clear();
			// Sorting then keeping only values that differ from the last kept removes duplicates;
			// {7,3,7,5} becomes {3,5,7}. Zero or one ID needs no work.
			if (sortArray.Length>1)
			{
				// uniqueify
				Array.Sort(sortArray);
				int last = sortArray[0];
				recolId.Add(last);
				for (int i=1; i<sortArray.Length; i++)
				{
					if (sortArray[i]!=last)
					{
						last = sortArray[i];
						recolId.Add(last);
					}
				}
				sortArray = recolId.ToArray();
				recolId.Clear();
			}
			recoloredPixMaps = PixMap.MakeArray(sortArray,mObjects);
		}
    }
}
