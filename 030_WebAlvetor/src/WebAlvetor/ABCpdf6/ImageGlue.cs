/*
 * Wraps native text-style, form and outline objects of a PDF document in managed classes.
 * XTextStyle either owns or borrows a native NTextStyle handle and forwards every property to it,
 * calling GC.KeepAlive after each native access so the wrapper and its finalizer stay alive until
 * the call returns. XForm reads and writes form settings as info strings on the document and
 * caches the top-level Fields until Stamp or Refresh clears them. Bookmark exposes a bookmark's
 * children as an IList held in the mKids cache, and each mutator edits that cache alongside the
 * matching native Insert, Attach, Detach or Delete call. BookmarkEnumerator walks that list and
 * throws if its Count changes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Security;
using System.Security.Permissions;

using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf6.Objects;

namespace WebAlvetor.ABCpdf6 {
#pragma warning disable 1591

	[Category("Component"), Description("XTextStyle class.")]
	class XTextStyle : IDisposable {
		/// <summary>
		/// Native handle. On dispose it is replaced by a default-constructed NTextStyle.
		/// </summary>
		private NTextStyle mStyle;

		/// <summary>
		/// Non-null when the handle belongs to another object, in which case Dispose does not
		/// delete the native style.
		/// </summary>
		private object mOwner = null;

		/// <summary>
		/// Wraps an existing handle. A non-null owner means this wrapper never deletes it.
		/// </summary>
		internal XTextStyle(NTextStyle ts, object inOwner) {
			mStyle = ts; mOwner = inOwner;
		}

		[Category ("Settings"), Description ("XTextStyle constructor.")]
		public XTextStyle() {
			// Creates a new native style owned by this wrapper, because mOwner stays null, so
			// Dispose deletes it.
			mStyle = NTextStyle.New();
			if (mStyle.IsNull) {
				throw PDFException.Create("Unable to create XTextStyle object.");
			}
			mOwner = null;
		}

		[Category("Settings"), Description("XTextStyle destructor.")]
		~XTextStyle() {
			Dispose(false);
		}

		[Category ("Settings"), Description ("Dispose of the XTextStyle.")]
		public void Dispose() {
			Dispose(true);
			// Suppressing finalization after Dispose(true) stops the finalizer from running
			// Dispose a second time.
			GC.SuppressFinalize(this);
		}

		[Category ("Settings"), Description ("Dispose of the XTextStyle.")]
		protected virtual void Dispose(bool disposing) {
			if (!mStyle.IsNull) {
				if (mOwner == null) {
					mStyle.Delete();
				}
				mStyle = new NTextStyle();
			}
			mOwner = null;
			// Keeps this object reachable until the native calls above have finished.
			GC.KeepAlive(this);
		}

		[Category ("Settings"), Description ("A string representation of the style.")]
		public override string ToString() {
			// Returns the same text as the String property.
			return String;
		}

		[Category ("Settings"), Description ("A string representation of the style.")]
		public virtual string String {
			// Each accessor reads or writes the native style first and then calls GC.KeepAlive, so
			// the finalizer cannot delete the handle mid-call. Every property below follows the
			// same pattern.
			get { string ret = mStyle.String; GC.KeepAlive(this); return ret; }
			set { mStyle.String = value; GC.KeepAlive(this); }
		}

		[Category ("Settings"), Description ("The text size (points).")]
		public virtual double Size {
			get { double ret = mStyle.Size; GC.KeepAlive(this); return ret; }
			set { mStyle.Size = value; GC.KeepAlive(this); }
		}

		[Category ("Settings"), Description ("The first line of paragraph indent (points).")]
		public virtual double Indent {
			get { double ret = mStyle.Indent; GC.KeepAlive(this); return ret; }
			set { mStyle.Indent = value; GC.KeepAlive(this); }
		}

		[Category ("Settings"), Description ("The inter-character spacing (points).")]
		public virtual double CharSpacing {
			get { double ret = mStyle.CharSpacing; GC.KeepAlive(this); return ret; }
			set { mStyle.CharSpacing = value; GC.KeepAlive(this); }
		}

		[Category ("Settings"), Description ("The inter-word spacing (points).")]
		public virtual double WordSpacing {
			get { double ret = mStyle.WordSpacing; GC.KeepAlive(this); return ret; }
			set { mStyle.WordSpacing = value; GC.KeepAlive(this); }
		}

		[Category ("Settings"), Description ("The inter-line spacing (points).")]
		public virtual double LineSpacing {
			get { double ret = mStyle.LineSpacing; GC.KeepAlive(this); return ret; }
			set { mStyle.LineSpacing = value; GC.KeepAlive(this); }
		}

		[Category ("Settings"), Description ("The inter-paragraph spacing (points).")]
		public virtual double ParaSpacing {
			get { double ret = mStyle.ParaSpacing; GC.KeepAlive(this); return ret; }
			set { mStyle.ParaSpacing = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// No range check happens here; the value goes straight to the native style.
		/// </summary>
		[Category ("Settings"), Description ("The horizontal justification factor (0 to 1).")]
		public virtual double Justification {
			get { double ret = mStyle.Justification; GC.KeepAlive(this); return ret; }
			set { mStyle.Justification = value; GC.KeepAlive(this); }
		}

		[Category ("Settings"), Description ("Whether to apply an underline.")]
		public virtual bool Underline {
			get { bool ret = mStyle.Underline; GC.KeepAlive(this); return ret; }
			set { mStyle.Underline = value; GC.KeepAlive(this); }
		}

		[Category ("Settings"), Description ("Whether to apply a strikethrough.")]
		public virtual bool Strike {
			get { bool ret = mStyle.Strike; GC.KeepAlive(this); return ret; }
			set { mStyle.Strike = value; GC.KeepAlive(this); }
		}

		[Category ("Settings"), Description ("Whether to apply a double strikethrough.")]
		public virtual bool Strike2 {
			get { bool ret = mStyle.Strike2; GC.KeepAlive(this); return ret; }
			set { mStyle.Strike2 = value; GC.KeepAlive(this); }
		}

		[Category ("Settings"), Description ("The width of outline to use.")]
		public virtual double Outline {
			get { double ret = mStyle.Outline; GC.KeepAlive(this); return ret; }
			set { mStyle.Outline = value; GC.KeepAlive(this); }
		}

		[Category ("Settings"), Description ("Whether to synthesize and apply an italic style.")]
		public virtual bool Italic {
			get { bool ret = mStyle.Italic; GC.KeepAlive(this); return ret; }
			set { mStyle.Italic = value; GC.KeepAlive(this); }
		}

		[Category ("Settings"), Description ("Whether to synthesize and apply a bold style.")]
		public virtual bool Bold {
			get { bool ret = mStyle.Bold; GC.KeepAlive(this); return ret; }
			set { mStyle.Bold = value; GC.KeepAlive(this); }
		}

		[Category ("Settings"), Description ("The paragraph indent (points).")]
		public virtual double LeftMargin {
			get { double ret = mStyle.LeftMargin; GC.KeepAlive(this); return ret; }
			set { mStyle.LeftMargin = value; GC.KeepAlive(this); }
		}
	}

	[Category ("Component"), Description ("XForm Class.")]
	class XForm {
		/// <summary>
		/// Owning document; every setting and field lookup goes through it.
		/// </summary>
		internal Doc mDoc;
		/// <summary>
		/// Lazily loaded top-level fields. Null means they are re-read on the next access.
		/// </summary>
		internal Fields mFields;

		internal XForm(Doc inDoc) {
			mDoc = inDoc;
		}

		[Category ("Settings"), Description ("All top level fields in the form.")]
		public virtual Fields Fields {
			// Loads the kids of ID 0 from the document's object soup once and reuses them until
			// Stamp or Refresh resets the cache.
			get { if (mFields == null) mFields = Field.GetKids(0, mDoc.ObjectSoup); return mFields; }
		}

		[Category ("Settings"), Description ("Whether values should be formatted before insertion into fields.")]
		public virtual bool FormatFields {
			// Stored as the info string "1" or "0" on object 0. Any other stored value reads back
			// as false.
			get { return mDoc.GetInfo(0, "FormatFields") == "1"; }
			set { mDoc.SetInfo(0, "FormatFields", value ? "1" : "0"); }
		}

		[Category ("Settings"), Description ("Whether field appearances should be pre-generated.")]
		public virtual bool GenerateAppearances {
			get { return mDoc.GetInfo(0, "GenerateAppearances") == "1"; }
			set { mDoc.SetInfo(0, "GenerateAppearances", value ? "1" : "0"); }
		}

		[Category ("Settings"), Description ("Whether the viewer should automatically regenerate field appearances.")]
		public virtual bool NeedAppearances {
			get { return mDoc.GetInfo(0, "NeedAppearances") == "1"; }
			set { mDoc.SetInfo(0, "NeedAppearances", value ? "1" : "0"); }
		}

		[Category ("Settings"), Description ("The full names of all the fields in the document.")]
		public string[] GetFieldNames() {
			return mDoc.ObjectSoup.Catalog.GetFieldNames();
		}

		[Category ("Settings"), Description ("Returns a particular field referenced by full name.")]
		public Field this[string name] {
			get {
				Field ret = null;

				string[] a = name.Split(new char [] {'.'});
				for (int ai = 0; ai < a.Length; ai++) {
					ret = (ai == 0) ? Fields[a[ai]] : ret.Kids[a[ai]];
					if (ret == null) break;
				}

				return ret;
			}
		}

		[Category ("Settings"), Description ("Stamp all fields into the document.")]
		public void Stamp() {
			string generateAppearances = mDoc.GetInfo(mDoc.Root, "GenerateAppearances");
			Fields kids = Fields;
			foreach (Field kid in kids) if (kid != null) kid.Stamp();
			mFields = null;
		}

		[Category ("Settings"), Description ("Refresh and reload the document fields.")]
		public void Refresh() {
			mFields = null;
		}
	}
#pragma warning restore 1591
}

namespace WebAlvetor.ABCpdf6.Objects {
#pragma warning disable 1591

	[Category ("Component"), Description ("A bookmark or outline item.")]
	class Bookmark : IndirectObject, IList {
		/// <summary>
		/// Cached child bookmarks. The field is null until Refresh runs, and every list member
		/// calls Refresh first when it is null.
		/// </summary>
		internal Bookmark[] mKids = null;
		/// <summary>
		/// Set by the parent's Refresh. The Parent property does not use it; it reads the native
		/// Parent entry instead.
		/// </summary>
		internal Bookmark mParent = null;

		internal Bookmark(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

		/// <summary>
		/// Builds an unattached bookmark from a PDF dictionary with an empty title. Insert later
		/// adds it to the document.
		/// </summary>
		internal static Bookmark Create() {
			return (Bookmark)FromString("<< /Title () /Parent 0 0 R >>");
		}

		[Category ("Settings"), Description ("Whether the bookmark appears open or closed.")]
		public virtual bool Open {
			// Stored natively as an integer; any non-zero value reads as open.
			get { int ret = mIndirectObject.get_PropInt32(ObjectMethod.Open, 0); GC.KeepAlive(this); return ret != 0; }
			set { mIndirectObject.set_PropInt32(ObjectMethod.Open, 0, value ? 1 : 0); GC.KeepAlive(this); }
		}

		[Category ("Settings"), Description ("The parent of this bookmark.")]
		public virtual Bookmark Parent {
			// Looks up the native Parent ID in the object soup. It yields null when there is no
			// soup or when that object is not a Bookmark.
			get { if (mObjects == null) return null; int id = mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0); GC.KeepAlive(this); return mObjects[id] as Bookmark; }
		}

		[Category ("Settings"), Description ("The destination Page associated with this bookmark.")]
		public virtual Page Page {
			get { return mObjects == null ? null : mObjects[PageID] as Page; }
			// Setting null writes page ID 0.
			set { PageID = value != null ? value.ID : 0; }
		}

		[Category ("Settings"), Description ("The destination Page ID associated with this bookmark.")]
		public virtual int PageID {
			get { int ret = mIndirectObject.get_PropInt32(ObjectMethod.Page, 0); GC.KeepAlive(this); return ret; }
			set { mIndirectObject.set_PropInt32(ObjectMethod.Page, 0, value); GC.KeepAlive(this); }
		}

		[Category ("Settings"), Description ("The bookmark title to be displayed on screen.")]
		public virtual string Title {
			get { string ret = mIndirectObject.get_PropString(ObjectMethod.Title, 0); GC.KeepAlive(this); return ret; }
			set { mIndirectObject.set_PropString(ObjectMethod.Title, 0, value); GC.KeepAlive(this); }
		}

		[Category ("Settings"), Description ("Refresh and reload the document bookmarks.")]
		public virtual void Refresh() {
			// Rebuilds mKids from the native Kids string, which is converted into an int array of
			// object IDs. It then points each child's mParent here, skipping null entries.
			string kids = mIndirectObject.get_PropString(ObjectMethod.Kids, 0);
			GC.KeepAlive(this);

			mKids = MakeArray(Utilities.StringToIntArray(kids), mObjects);
			for (int i = 0; i < mKids.Length; i++) {
				Bookmark kid = mKids[i];
				if (kid != null) kid.mParent = this;
			}
		}

		[Category ("Settings"), Description ("Adopt a specified bookmark.")]
		public void Adopt(Bookmark value) {
			if (mKids == null) this.Refresh();
			if (value.mObjects != mObjects) throw PDFException.Create("Bookmarks cannot be adopted into other documents.");
			// Adopting itself does nothing.
			if (ID == value.ID) return;

			int valueID = value.ID;

			// Walks up from this bookmark through at most 1000 ancestors. Finding value among them
			// would make a cycle, so it throws.
			Bookmark b = this;
			for (int i = 0; i < 1000; i++) {
				if (b.ID == valueID) throw PDFException.Create("A child cannot adopt its parent.");
				b = b.Parent;
				if (b == null) break;
			}

			// A bookmark with no parent cannot be detached, so adopting one throws. IndexOf loads
			// the old parent's cache if needed.
			b = value.Parent;
			if (b == null) throw PDFException.Create("Cannot detach top level bookmark.");

			int index = b.IndexOf(value);
			if (index < 0) throw PDFException.Create("Unable to find index of child in parent.");

			// Drops value from the old parent's cache. For 4 kids and index 1, element 0 and then
			// elements 2 and 3 are copied into a 3-slot array.
			Bookmark[] us = new Bookmark[b.mKids.Length - 1];
			if (index > 0) Array.Copy(b.mKids, 0, us, 0, index);
			Array.Copy(b.mKids, index + 1, us, index, b.mKids.Length - index - 1);
			b.mKids = us;

			// The native Detach here and Attach below mirror the two cache edits, keeping cache
			// and document in step.
			value.mIndirectObject.set_PropInt32(ObjectMethod.Detach, 0, 0);
			GC.KeepAlive(value);

			// Appends value as the last entry of this bookmark's cache.
			us = new Bookmark[mKids.Length + 1];
			Array.Copy(mKids, 0, us, 0, mKids.Length);
			us[mKids.Length] = value;
			mKids = us;

			mIndirectObject.set_PropInt32(ObjectMethod.Attach, 0, value.ID);
			GC.KeepAlive(this);
		}

		[Category ("Settings"), Description ("The number of Bookmarks in the collection.")]
		public int Count {
			// Loads the cache on first use, so Count reflects the native Kids entry at that
			// moment.
			get { if (mKids == null) this.Refresh(); return mKids.Length; }
		}

		[Category ("Settings"), Description ("Copies the Bookmarks into an array.")]
		public void CopyTo(Bookmark[] array, int index) {
			if (mKids == null) this.Refresh();
			int count = this.Count;
			for (int i = 0; i < count; i++) {
				array.SetValue(mKids[i], index);
				index++;
			}
		}

		[Category ("Settings"), Description ("Gets or sets the Bookmark at the specified index.")]
		public Bookmark this[int index] {
			// Both accessors load the cache and reject an index outside 0 to Count-1. The setter
			// replaces a child by removing it and then inserting the new one at the same position.
			get { if (mKids == null) { this.Refresh(); } if (index < 0 || index >= mKids.Length) throw new System.ArgumentOutOfRangeException("index"); return mKids[index];}
			set { if (mKids == null) { this.Refresh(); } if (index < 0 || index >= mKids.Length) throw new System.ArgumentOutOfRangeException("index"); RemoveAt(index); Insert(index, value); }
		}

		[Category ("Settings"), Description ("Add a Bookmark to the end of the list.")]
		public int Add(Bookmark value) {
			// Returns the new child's index, which is the last one.
			if (mKids == null) { this.Refresh(); } Insert(mKids.Length, value); return mKids.Length-1;}

		[Category ("Settings"), Description ("Add a Bookmark to the end of the list.")]
		public int Add(string value) {
			if (mKids == null) { this.Refresh(); }
			Insert(mKids.Length, value);
			return mKids.Length-1;
		}

		[Category ("Settings"), Description ("Removes all child Bookmarks.")]
		public void Clear() {
			if (mKids == null) { this.Refresh(); }
			int count = this.Count;
			for (int i = 0; i < count; i++) RemoveAt(0);
		}

		[Category ("Settings"), Description ("Determines whether the array contains a specific Bookmark.")]
		public bool Contains(Bookmark value) {
			return IndexOf(value) >= 0;
		}

		[Category ("Settings"), Description ("Determines the index of a specific Bookmark.")]
		public int IndexOf(Bookmark value) {
			if (value != null) {
				int count = this.Count;
				for (int i = 0; i < count; i++) {
					if (value.Equals (this [i])) { return i; }
				}
			}
			return -1;
		}

		[Category ("Settings"), Description ("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, Bookmark value) {
			if (mKids == null) this.Refresh();
			if (index < 0 || index > mKids.Length) throw new System.ArgumentOutOfRangeException("index");

			// Adds value to the object soup and continues with the object the soup returns for the
			// new ID, so the cache holds the soup's instance. The native Insert then places that
			// ID at index.
			value = (Bookmark)mObjects[mObjects.Add(value)];
			mIndirectObject.set_PropInt32(ObjectMethod.Insert, index, value.ID);

			// Shifts the cache: inserting at 1 into [A, B, C] gives [A, new, B, C].
			Bookmark[] a = new Bookmark[mKids.Length + 1];
			Array.Copy(mKids, 0, a, 0, index);
			a[index] = value;
			Array.Copy(mKids, index, a, index + 1, mKids.Length - index);
			mKids = a;

			GC.KeepAlive(this);
		}

		[Category ("Settings"), Description ("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, string value) {
			if (mKids == null) this.Refresh();
			if (index < 0 || index > mKids.Length) throw new System.ArgumentOutOfRangeException("index");

			// Inserts an empty bookmark first and then sets its title. If the document's current
			// page is not 0, the bookmark is pointed at that page.
			Bookmark bm = Bookmark.Create();
			Insert(index, bm);

			bm.Title = value;

			if (mObjects != null && mObjects.Doc != null) {
				int p = mObjects.Doc.Page;
				if (p != 0) bm.PageID = p;
			}
		}

		[Category ("Settings"), Description ("Removes a Bookmark.")]
		public void Remove(Bookmark value) {
			// Does nothing when value is not a child.
			int index = IndexOf(value);
			if (index >= 0) RemoveAt(index);
		}

		[Category ("Settings"), Description ("Removes a Bookmark at a specified position.")]
		public void RemoveAt(int index) {
			// The document delete and the cache removal below both happen only when the soup has a
			// document.
			if (mKids == null) this.Refresh();
			if (index < 0 || index >= mKids.Length) throw new System.ArgumentOutOfRangeException("index");

			if (mObjects != null && mObjects.Doc != null) {
				Bookmark result = this[index];
				if (result != null) mObjects.Doc.Delete(result.ID);

				// Removing index 1 from [A, B, C] copies A, then C, giving [A, C].
				Bookmark[] a = new Bookmark[mKids.Length - 1];
				if (index > 0) Array.Copy(mKids, 0, a, 0, index);
				Array.Copy(mKids, index + 1, a, index, mKids.Length - index - 1);
				mKids = a;
			}
		}

		[Category ("Settings"), Description ("Gets an enumerator for the Collection.")]
		public IEnumerator GetEnumerator() {
			return new BookmarkEnumerator(this);
		}

		/// <summary>
		/// The non-generic IList members delegate to the typed ones. Add, Insert and the indexer
		/// setter cast, so a non-Bookmark value throws InvalidCastException. Contains, IndexOf and
		/// Remove treat such a value as not found.
		/// </summary>
		bool IList.IsFixedSize {
			get { return false; }
		}
		bool IList.IsReadOnly {
			get { return false; }
		}
		object IList.this[int index] {
			get { return this[index]; }
			set { this[index] = (Bookmark)value; }
		}
		int IList.Add(object value) {
			return Add((Bookmark)value);
		}
		void IList.Clear() {
			Clear();
		}
		bool IList.Contains(object value) {
			if (value != null && !(value is Bookmark)) return false;
			return Contains((Bookmark)value);
		}
		int IList.IndexOf(object value) {
			if (value != null && !(value is Bookmark)) return -1;
			return IndexOf((Bookmark)value);
		}
		void IList.Insert(int index, object value) {
			Insert(index, (Bookmark)value);
		}
		void IList.Remove(object value) {
			if (value == null || value is Bookmark) Remove((Bookmark)value);
		}
		void IList.RemoveAt(int index) {
			RemoveAt(index);
		}

		int ICollection.Count {
			get { return this.Count; }
		}
		/// <summary>
		/// Not synchronized; SyncRoot is the bookmark itself.
		/// </summary>
		bool ICollection.IsSynchronized {
			get { return false; }
		}
		object ICollection.SyncRoot {
			get { return this; }
		}
		/// <summary>
		/// Does the same copying as the typed CopyTo, but into any Array.
		/// </summary>
		void ICollection.CopyTo(Array array, int index) {
			int count = this.Count;
			for (int i = 0; i < count; i++) {
				array.SetValue(this[i], index);
				index++;
			}
		}
		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}
		/// <summary>
		/// Resolves object IDs to Bookmark wrappers through the shared generic helper.
		/// </summary>
		internal static Bookmark[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return IndirectObject.MakeArray<Bookmark>(inIDs, inObjects);
		}
	}

	[Category ("Component"), Description ("The top level outline item.")]
	class Outline : Bookmark {
		internal Outline(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

		/// <summary>
		/// new hides Bookmark.MakeArray, so calls through Outline build Outline wrappers.
		/// </summary>
		internal static new Outline[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return IndirectObject.MakeArray<Outline>(inIDs, inObjects);
		}
	}

	/// <summary>
	/// Enumerator over a bookmark's children that records Count when it is constructed.
	/// </summary>
	sealed class BookmarkEnumerator : IEnumerator {
		private Bookmark mArray;
		private int mIndex;
		private int mCount;
		private Bookmark mItem;

		public BookmarkEnumerator(Bookmark col) {
			mArray = col;
			mIndex = -1;
			mCount = mArray.Count;
			mItem = null;
		}

		object IEnumerator.Current {
			get {
				// Throws before the first MoveNext, after the end, after Reset, or when the child
				// at that position is null, since mItem is null in each case.
				if (mItem == null) throw new InvalidOperationException();
				return mItem;
			}
		}

		bool IEnumerator.MoveNext() {
			mIndex++;
			mItem = null;
			// Throws when Count differs from the recorded value, catching added or removed
			// children. A replacement that keeps the count is not caught.
			if (mCount != mArray.Count) throw new InvalidOperationException();
			if (mIndex < 0 || mIndex >= mCount) return false;
			mItem = mArray[mIndex];
			return true;
		}

		/// <summary>
		/// Keeps the recorded count, so a list changed since construction still throws on the next
		/// MoveNext.
		/// </summary>
		void IEnumerator.Reset() {
			mIndex = -1;
			mItem = null;
		}
	}
#pragma warning restore 1591
}
