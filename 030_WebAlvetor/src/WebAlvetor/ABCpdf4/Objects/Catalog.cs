using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using WebAlvetor.ABCpdf8.Internal;

#region WebAlvetor.ABCpdf4.Objects.Catalog

namespace WebAlvetor.ABCpdf4.Objects
{
	/// <summary>
	/// The Catalog for the document.
	/// </summary>
	[Description("The Catalog for the document."), Category("Component")]
	class Catalog : IndirectObject
	{
#region Constructors, Destructors, and Factory

		internal Catalog(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}
#endregion

#region Properties

		/// <summary>
		/// The root Pages Object.
		/// </summary>
		[Description("The root Pages Object."), Category("Settings")]
		public Pages Pages
		{
			get
			{
				if (mObjects == null) { return null; }
				// The catalog holds the pages ID, which is resolved through the owning soup; a
				// detached catalog yields null.
				int id = mIndirectObject.get_PropInt32(ObjectMethod.Pages, 0);
				GC.KeepAlive(this);
				return mObjects[id] as Pages;
			}
		}

		/// <summary>
		/// The root Outline Object.
		/// </summary>
		[Description("The root Outline Object."), Category("Settings")]
		public Outline Outline
		{
			get
			{
				if (mObjects == null) { return null; }
				int id = mIndirectObject.get_PropInt32(ObjectMethod.Outline, 0);
				GC.KeepAlive(this);
				return mObjects[id] as Outline;
			}
		}
#endregion

#region Methods

		/// <summary>
		/// The names of all the eForm fields in the document.
		/// </summary>
		/// <returns>The names.</returns>
		[Description("The names of all the eForm fields in the document."), Category("Settings")]
		public string[] GetFieldNames()
		{
			string names = mIndirectObject.get_PropString(ObjectMethod.FieldNames, 0);
			GC.KeepAlive(this);
			// The native list is comma-separated with escaping, so a name that contains a comma
			// still comes back as one entry.
			return Utilities.UnescapeStringToStringArray(names, ",");
		}

		/// <summary>
		/// Get all the eForm fields in the document.
		/// </summary>
		/// <returns>The fields.</returns>
		[Description("Get all the eForm fields in the document."), Category("Settings")]
		public IndirectObject[] GetFields()
		{
			string ids = mIndirectObject.get_PropString(ObjectMethod.FieldIDs, 0);
			GC.KeepAlive(this);
			// The native value lists IDs, which are resolved against the owning soup.
			return IndirectObject.MakeArray(Utilities.StringToIntArray(ids), mObjects);
		}
#endregion
	}
}
#endregion
