/*
 * Wraps a native indirect object as a Pages node of the page tree, reading its parent, page count
 * and child IDs from the native object and resolving those IDs to wrappers through the shared
 * ObjectSoup. Child pages are gathered by a depth-first walk that records each visited Pages ID so
 * a node is expanded only once. Recolor runs over that page list, and one overload also gathers
 * and dedupes the IDs of recolored pixmaps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using WebAlvetor.ABCpdf7.Atoms.Colorspace;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7.Objects
{
	/// <summary>
	/// Represents a Pages node within the document.
	/// </summary>
	[Category("Component"),
	Description("A Pages node within the document.")]
	internal class Pages	: IndirectObject
	{
		//outside of this library, the backing types should only be passed back to the library.
		//therefore, make the constructor internal.
		internal Pages(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Gets the parent of the Pages node.
		/// </summary>
		[Category("Settings"),
		Description("The parent of this node.")]
		public Pages Parent
		{
			get 
			{
                // Without an object soup there is nothing to resolve the parent ID against.
                if (mObjects == null)
                {
                    return null;
                }
                int lID = mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0);
                // Keeps this wrapper reachable until the native read has returned, so it cannot be
                // collected while mIndirectObject is in use.
                GC.KeepAlive(this);
                // The cast yields null when the object found for the ID is not a Pages node.
                return mObjects[lID] as Pages;
			}
		}
		
		/// <summary>
		/// Gets the number of visible pages under this node.
		/// </summary>
		[Category("Settings"),
		Description("The number of visible pages under this node.")]
		public int Count
		{ 
			get 
			{ 
				int lValue = mIndirectObject.get_PropInt32(ObjectMethod.Count, 0);
                GC.KeepAlive(this);
                return lValue;
			} 
		}

		[Category("Settings"),
		Description("Gets all the visible Page objects under this node.")]
		public Page[] GetPageArray()
		{
			return Page.MakeArray(GetKidIDArray(), mObjects);
		}

		internal List<Page> GetDescendantPageList()
		{
			var pageList = new List<Page>();
			var pagesIdList = new List<int>();
			GetDescendantPageList(pageList, pagesIdList);
			return pageList;
		}

		private void GetDescendantPageList(List<Page> pageList, List<int> pagesIdList)
		{
			//recursive 
			if (mObjects == null) { return; }
			int thisID = ID;
			// pagesIdList only grows, so it acts as a visited set: for root 1 with kids [2,3] and
			// node 3 with kids [2], node 2 is expanded under 1 and skipped under 3.
			if (pagesIdList.LastIndexOf(thisID) >= 0)
			{
				//detected a cycle.
				return;
			}
			pagesIdList.Add(thisID);
			int[] pageIds = GetKidIDArray();
			if (pageIds == null) { return; }
			for (int i = 0; i < pageIds.Length; i++)
			{
				// A node listing itself as a kid is skipped directly.
				if (pageIds[i] != thisID)
				{
					IndirectObject obj = mObjects[pageIds[i]];
					Page page = obj as Page;
					if (page != null)
					{
						pageList.Add(page);
					}
					else
					{
						Pages pages = obj as Pages;
						// Recursion shares both lists, so pages are appended in depth-first
						// document order.
						if (pages != null) { pages.GetDescendantPageList(pageList, pagesIdList); }
					}
				}
			}
		}

		internal int[] GetKidIDArray()
		{
			string lValue = mIndirectObject.get_PropString(ObjectMethod.Pages, 0);
			GC.KeepAlive(this);
			return Utilities.StringToIntArray(lValue);
		}

		internal static Pages[] MakeArray(
			int[] inIDs,
			ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<Pages>(inIDs, inObjects);
		}

		[Category("Settings"),
		Description("Converts all the visible Page objects from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations)
		{
			foreach (var page in GetDescendantPageList())
			{
				int[] unused;
				// false asks for no recolored IDs, so the out value is discarded.
				page.Recolor(newSpace, convertAnnotations, false, out unused);
			}
		}

		[Category("Settings"),
		Description("Converts all the visible Page objects from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps)
		{
			var recoloredIDList = new List<int>();
			foreach (var page in GetDescendantPageList())
			{
				int[] thisPageRecolored;
				page.Recolor(newSpace, convertAnnotations, true, out thisPageRecolored);
				if (thisPageRecolored != null)
					recoloredIDList.AddRange(thisPageRecolored);
			}
			{
				// Sorts and keeps the first of each run of equal IDs, so [7,3,7,5] becomes
				// [3,5,7]; arrays of length 0 or 1 pass through unchanged.
				var i = recoloredIDList.ToArray();
				recoloredIDList.Clear();
				if (i.Length > 1)
				{
					Array.Sort(i);
					var j = i[0];
					recoloredIDList.Add(j);
					for (int k = 1; k < i.Length; k++)
					{
						if (i[k] != j)
						{
							j = i[k];
							recoloredIDList.Add(j);
						}
					}
					i = recoloredIDList.ToArray();
					recoloredIDList.Clear();
				}
				recoloredPixMaps = PixMap.MakeArray(i, mObjects);
			}
		}
	}
}
