using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf4.Objects
{
	/// <summary>
	/// The Page object.
	/// </summary>
	[Category("Component"), Description("A visible page within the document.")]
	internal class Page : IndirectObject
	{
		internal Page(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
			// empty
		}

		/// <summary>
		/// The parent of this page.
		/// </summary>
		[Description("The parent of this page."), Category("Settings")]
		public Pages Parent
		{
			get
			{
				if (mObjects == null) return null;
				int id = mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0);
				GC.KeepAlive(this);
				// Gives null if the parent id does not resolve to a Pages object.
				return mObjects[id] as Pages;
			}
		}

		/// <summary>
		/// Gets all the content Layers for the page.
		/// </summary>
		[Category("Settings"), Description("Gets all the content Layers for the page.")]
		public StreamObject[] GetLayers()
		{
			string tmp = mIndirectObject.get_PropString(ObjectMethod.Layers, 0);
			GC.KeepAlive(this);
			// Layer ids that do not resolve leave null slots in the array.
			return StreamObject.MakeArray(Utilities.StringToIntArray(tmp), mObjects);
		}

		/// <summary>
		/// Gets all the Annotations on the page.
		/// </summary>
		[Description("Gets all the Annotations on the page."), Category("Settings")]
		public Annotation[] GetAnnotations()
		{
			string tmp = mIndirectObject.get_PropString(ObjectMethod.Annotations, 0);
			GC.KeepAlive(this);
			return Annotation.MakeArray(Utilities.StringToIntArray(tmp), this.mObjects);
		}

		#region Internal

		internal static new Page[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<Page>(inIDs, inObjects);
		}

		#endregion
	}
}
