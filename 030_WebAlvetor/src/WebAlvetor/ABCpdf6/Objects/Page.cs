using System;
using System.ComponentModel;
using System.Security.Permissions;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Operations;
using WebAlvetor.ABCpdf8.Operations.Layout;

namespace WebAlvetor.ABCpdf6.Objects {
	/// <summary>
	/// The <c>%Page</c> object.
	/// </summary>
	/// <remarks>
	/// <note type="caution">
	/// Do not create a %Page object directly. Use the Objects.Add{IDisposable,Load,LoadExisting,LoadImage,LoadURL,LoadXML} methods.
	/// </note>
	/// </remarks>
	[Description("A visible page within the document.")]
	[Category("Component")]
	internal class Page : IndirectObject {

		#region constructors

		// unmanaged
		internal Page(NIndirectObject inIndirectObject, ObjectSoup objects): base(inIndirectObject, objects) {
		}

		#endregion

		#region read/write properties

		//-------------------------------------
		/// <summary>
		/// Gets the parent of the %Page object.
		/// </summary>
        /// <remarks>
        /// The property returns <c>null</c> if the %Page had no parent.
        /// </remarks>
		[Category("Settings")]
		[Description("The parent of this page.")]
		public Pages Parent {
			get {
				// Without an owning ObjectSoup there is nothing to look the parent ID up in, so a
				// detached page reports no parent.
				if (mObjects == null) return null;
				// The native object gives the parent as an object ID. A lookup that finds nothing,
				// or finds an object that is not a Pages, comes back as null through the 'as'
				// cast.
				int id = mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0);
				// Keeps this wrapper reachable until the native call has returned, so the
				// finalizer cannot release the native object during the call.
				GC.KeepAlive(this);
				return mObjects[id] as Pages;
			}
		}

		//-------------------------------------
		/// <summary>
		/// Gets and sets the number of degrees to rotate the %Page before display.
		/// </summary>
        /// <value>
        /// This should be a multiple of 90.
        /// </value>
		[Category("Settings")]
		[Description("The number of degrees to rotate the page before display. Should be a multiple of 90.")]
		public int Rotation {
			get {
				int rotation = mIndirectObject.get_PropInt32(ObjectMethod.Rotate, 0);
				GC.KeepAlive(this);
				return rotation;
			}
			set {
				// The value goes to the native object unchecked, so a caller can store a rotation
				// that is not a multiple of 90.
				mIndirectObject.set_PropInt32(ObjectMethod.Rotate, 0, value);
				GC.KeepAlive(this);
			}
		}
		#endregion

		#region read-only properties

		/// <summary>
		/// Gets the named separations referenced by the %Page.
		/// </summary>
		[Category("Settings")]
		[Description("Gets all the named separations referenced by the page.")]
		//-------------------------------------
		public string[] GetNamedSeparations() {
			string separations = mIndirectObject.get_PropString(ObjectMethod.Separations, 0);
			GC.KeepAlive(this);
			// The native side returns one comma-separated string with escaping, and this turns it
			// into one entry per separation name.
			return Utilities.UnescapeStringToStringArray(separations, ",");
		}

		/// <summary>
		/// Gets the content Layers on the %Page.
		/// </summary>
		[Category("Settings")]
		[Description("Gets all the content Layers for the page.")]
		public StreamObject[] GetLayers() {
			string xml = mIndirectObject.get_PropString(ObjectMethod.Layers, 0);
			GC.KeepAlive(this);
			// The layers come back as a string of object IDs, which are resolved through mObjects
			// into StreamObject wrappers.
			return StreamObject.MakeArray(Utilities.StringToIntArray(xml), mObjects);
		}

		/// <summary>
		/// Gets the Annotations on the %Page.
		/// </summary>
		[Category("Settings")]
		[Description("Gets all the Annotations on the page.")]
		public Annotation[] GetAnnotations() {
			string xml = mIndirectObject.get_PropString(ObjectMethod.Annotations, 0);
			GC.KeepAlive(this);
			// Annotation IDs are resolved in the same way as layer IDs, against the owning
			// ObjectSoup.
			return Annotation.MakeArray(Utilities.StringToIntArray(xml), mObjects);
		}

		#endregion

		#region methods
		
		//-------------------------------------
		/// <overloads>
		/// <summary>
		/// Converts the page to a new color space.
		/// </summary>
		/// </overloads>
		/// <param name="newSpace">The new <see cref="WebAlvetor.ABCpdf8.Objects.ColorSpace">ColorSpace</see> of the page.</param>
		/// <param name="convertAnnotations">Whether annotations should be converted as well.</param>
		[Category("Operation")]
		[Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations) { int[] ids; Recolor(newSpace, convertAnnotations, false, out ids); }

		//-------------------------------------
		/// <param name="newSpace">The new <see cref="WebAlvetor.ABCpdf8.Objects.ColorSpace">ColorSpace</see> of the page.</param>
		/// <param name="convertAnnotations">Whether annotations should be converted as well.</param>
		/// <param name="recoloredPixMaps">Returns an array of the new image(s) as a <see cref="PixMap">PixMap</see> object(s) which may be manipulated further.</param>
		[Category("Operation")]
		[Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps) { int[] ids; Recolor(newSpace, convertAnnotations, true, out ids); recoloredPixMaps = PixMap.MakeArray(ids, mObjects); }
		internal void Recolor(ColorSpace newSpace, bool convertAnnotations, bool getRecoloredPixMapIDs, out int[] recoloredPixMapIDs) {
			// Recoloring resolves newSpace by its ID and may create new objects, so the page has
			// to belong to a soup.
			if (mObjects == null) throw PDFException.Create("Page does not exist within an ObjectSoup.");
			// The color space has to be in the same soup before its ID means anything to the
			// native Recolor call.
			if (!mObjects.Contains(newSpace)) mObjects.Add(newSpace);
			// The mode is a bit set: 2 asks for annotations to be converted too, and 0x1000000
			// asks for the IDs of the recolored images to be returned.
			int mode = (convertAnnotations ? 2 : 0) | (getRecoloredPixMapIDs ? 0x1000000 : 0);
			string xml = mIndirectObject.InvokeMethod(ObjectMethod.Recolor, newSpace.ID, mode, null);
			GC.KeepAlive(this);
			// The IDs are parsed only when they were asked for and the call returned text; in
			// every other case the out array is null.
			recoloredPixMapIDs = getRecoloredPixMapIDs && xml != null ? Utilities.StringToIntArray(xml) : null;
		}
		#endregion

		/// <summary>
		/// Builds a typed Page wrapper for each ID in the given soup.
		/// </summary>
		internal static Page[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<Page>(inIDs, inObjects); }
	}
}
