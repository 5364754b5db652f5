/*
 * Exposes a document's form fields, save flags and a few PDF object types through thin wrappers
 * over a backing Doc. XForm appears twice, in the ABCpdf8 and ABCpdf7 namespaces, with the same
 * logic. It builds the top-level field list on first use and keeps it until Stamp or Refresh
 * clears it. Its indexer resolves a dotted name one part at a time through each field's Kids, and
 * returns null as soon as a part is missing. Boolean settings in XForm and XSaveOptions are stored
 * as "1"/"0" strings through GetInfo/SetInfo on object 0. IccProfile checks profile bytes before
 * storing them, and GraphicsState only builds typed arrays from object IDs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace WebAlvetor.ABCpdf8
{
	#region Namespace Classes

	// XForm class definition.
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("XForm Class.")]
	class XForm
	{
		// The container.
		internal Doc		mDoc;
		// The cached fields.
		internal WebAlvetor.ABCpdf8.Objects.Fields	mFields;
		// Constructor
		internal XForm(Doc inDoc)
		{
			// The doc is the only state besides the field cache, and every setting and field
			// lookup reads or writes through it.
			mDoc = inDoc;
		}
		// Top level fields.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("All top level fields in the form.")]
		public virtual WebAlvetor.ABCpdf8.Objects.Fields	Fields	{	get {
			// GetKids(0, ...) runs only while the cache is empty. Later calls return the same list
			// until Stamp or Refresh sets mFields to null, so fields added to the document in
			// between are not seen.
			if (mFields == null)
			{
				// Get fields list
				mFields				= Objects.Field.GetKids(0, mDoc.ObjectSoup);
			}
			// Return.
			return mFields;		} }
		// Format fields option.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether values should be formatted before insertion into fields.")]
		public virtual bool		FormatFields {
			// Only the exact string "1" reads as true, so a missing, empty or other value reads as
			// false.
			get { return mDoc.GetInfo(0, "FormatFields") == "1"; }
			// Writes "1" or "0", which the getter's exact comparison turns back into the same
			// bool.
			set { mDoc.SetInfo(0, "FormatFields", value ? "1" : "0"); }
		}
		// Date/Time format.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The format provider for formatting dates and times.")]
		public virtual System.IFormatProvider	DateTimeFormat	{	get { return mDoc.mFormDateTimeFormat; } set { mDoc.SetFormDateTimeFormat(value); }	}
		// Generate appearances option.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether field appearances should be pre-generated.")]
		public virtual bool		GenerateAppearances {
			// Same "1"/"0" encoding under the GenerateAppearances key on object 0. Stamp reads
			// this key on mDoc.Root instead.
			get { return mDoc.GetInfo(0, "GenerateAppearances") == "1"; }
			// Stores the flag as "1" or "0" on object 0, where the getter reads it back.
			set { mDoc.SetInfo(0, "GenerateAppearances", value ? "1" : "0"); }
		}
		// Need appearances option.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the viewer should automatically regenerate field appearances.")]
		public virtual bool		NeedAppearances {
			// Same encoding under the NeedAppearances key. Only the exact value "1" counts as set.
			get { return mDoc.GetInfo(0, "NeedAppearances") == "1"; }
			// Stores the flag as "1" or "0" under NeedAppearances.
			set { mDoc.SetInfo(0, "NeedAppearances", value ? "1" : "0"); }
		}
		// Get complete list of field names.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The full names of all the fields in the document.")]
		public string[]			GetFieldNames()
		{
			// Get all names and return.
			return mDoc.ObjectSoup.Catalog.GetFieldNames();
		}
		// Get/Set field value.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Returns a particular field referenced by full name.")]
		public WebAlvetor.ABCpdf8.Objects.Field this[string name]	{	get {
			// Prepare.
			Objects.Field	rValue	= null;
			// Split field name into parts.
			string[]	names	= name.Split('.');
			// Go through each part of the name.
			for (int i = 0; i < names.Length; i++)
			{
				// Get value of child.
				rValue	= i == 0 ? Fields[names[i]] : rValue.Kids[names[i]];
				// Check success.
				if (rValue == null) break;
			}
			// Return result.
			return rValue;
		} }
		// Stamp form into page content.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Stamp all fields into the document.")]
		public void	Stamp()
		{
			// Make sure appearances exist.
			mDoc.GetInfo(mDoc.Root, "GenerateAppearances");
			// Get field list.
			WebAlvetor.ABCpdf8.Objects.Fields	fields	= Fields;
			// Stamp all fields non-recursively.
			foreach (WebAlvetor.ABCpdf8.Objects.Field field in fields)
				if (field != null)
					field.Stamp();
			// Clear cache.
			mFields	= null;
		}
		// Refresh form.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Refresh and reload the document fields.")]
		public void	Refresh()
		{
			// Clear cache.
			mFields	= null;
		}
		/// <summary>
		/// Calls the overload with null, so the default token "_page" is used.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Make fields unique across pages, duplicating fields if necessary.")]
		public void	MakeFieldsUnique()
		{
			// A null token is replaced in the overload below, not here.
			MakeFieldsUnique(null);
		}
		/// <summary>
		/// Hands the work to the inner object mDoc.mDoc and does not touch the cached field list.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Make fields unique across pages, duplicating fields if necessary.")]
		public void	MakeFieldsUnique(string token)
		{
			// Only null falls back to "_page". An empty string is passed through unchanged.
			mDoc.mDoc.MakeFieldsUnique(token != null ? token : "_page");
			// Keeps the Doc wrapper reachable until the call on its inner object has returned, so
			// it cannot be collected while that call is running.
			GC.KeepAlive(mDoc);
		}
	}

	#endregion
}

namespace WebAlvetor.ABCpdf7
{
	#region Namespace Classes

	// XForm class definition.
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("XForm Class.")]
	class XForm
	{
		// The container.
		internal Doc		mDoc;
		// The cached fields.
		internal WebAlvetor.ABCpdf7.Objects.Fields	mFields;
		// Constructor
		internal XForm(Doc inDoc)
		{
			// As in the ABCpdf8 XForm, every setting and field lookup goes through this doc.
			mDoc = inDoc;
		}
		// Top level fields.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("All top level fields in the form.")]
		public virtual WebAlvetor.ABCpdf7.Objects.Fields	Fields	{	get {
			// Built once from GetKids(0, ...) and reused until Stamp or Refresh sets mFields to
			// null.
			if (mFields == null)
			{
				// Get fields list
				mFields				= WebAlvetor.ABCpdf7.Objects.Field.GetKids(0, mDoc.ObjectSoup);
			}
			// Return.
			return mFields;		} }
		// Format fields option.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether values should be formatted before insertion into fields.")]
		public virtual bool		FormatFields {
			// Reads true only when the stored value is exactly "1".
			get { return mDoc.GetInfo(0, "FormatFields") == "1"; }
			// Writes "1" or "0", which matches the getter's comparison.
			set { mDoc.SetInfo(0, "FormatFields", value ? "1" : "0"); }
		}
		// Date/Time format.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The format provider for formatting dates and times.")]
		public virtual System.IFormatProvider	DateTimeFormat	{	get { return mDoc.mFormDateTimeFormat; } set { mDoc.SetFormDateTimeFormat(value); }	}
		// Generate appearances option.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether field appearances should be pre-generated.")]
		public virtual bool		GenerateAppearances {
			// GenerateAppearances on object 0 uses the same "1"/"0" encoding. Stamp reads the key
			// on Root.
			get { return mDoc.GetInfo(0, "GenerateAppearances") == "1"; }
			// Stores "1" or "0" under GenerateAppearances.
			set { mDoc.SetInfo(0, "GenerateAppearances", value ? "1" : "0"); }
		}
		// Need appearances option.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the viewer should automatically regenerate field appearances.")]
		public virtual bool		NeedAppearances {
			// Only the exact value "1" reads as true.
			get { return mDoc.GetInfo(0, "NeedAppearances") == "1"; }
			// Stores "1" or "0" under NeedAppearances.
			set { mDoc.SetInfo(0, "NeedAppearances", value ? "1" : "0"); }
		}
		// Get complete list of field names.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The full names of all the fields in the document.")]
		public string[]			GetFieldNames()
		{
			// Get all names and return.
			return mDoc.ObjectSoup.Catalog.GetFieldNames();
		}
		// Get field by full name.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Returns a particular field referenced by full name.")]
		public WebAlvetor.ABCpdf7.Objects.Field this[string name]	{	get {
			// Prepare.
			WebAlvetor.ABCpdf7.Objects.Field	rValue	= null;
			// Split field name into parts.
			string[]	names	= name.Split('.');
			// Go through each part of the name.
			for (int i = 0; i < names.Length; i++)
			{
				// Get value of child.
				rValue	= i == 0 ? Fields[names[i]] : rValue.Kids[names[i]];
				// Check success.
				if (rValue == null) break;
			}
			// Return result.
			return rValue;
		} }
		// Stamp form into page content.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Stamp all fields into the document.")]
		public void	Stamp()
		{
			// Make sure appearances exist.
			mDoc.GetInfo(mDoc.Root, "GenerateAppearances");
			// Get field list.
			WebAlvetor.ABCpdf7.Objects.Fields	fields	= Fields;
			// Stamp all fields non-recursively.
			foreach (WebAlvetor.ABCpdf7.Objects.Field field in fields)
				if (field != null)
					field.Stamp();
			// Clear cache.
			mFields	= null;
		}
		// Refresh form.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Refresh and reload the document fields.")]
		public void	Refresh()
		{
			// Clear cache.
			mFields	= null;
		}
		/// <summary>
		/// Passes null so the overload falls back to "_page".
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Make fields unique across pages, duplicating fields if necessary.")]
		public void	MakeFieldsUnique()
		{
			// The default is chosen in the overload.
			MakeFieldsUnique(null);
		}
		/// <summary>
		/// Uses the same null-to-"_page" rule as the ABCpdf8 version.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Make fields unique across pages, duplicating fields if necessary.")]
		public void	MakeFieldsUnique(string token)
		{
			// Only null is replaced, so "" is passed as is.
			mDoc.mDoc.MakeFieldsUnique(token != null ? token : "_page");
			// Keeps mDoc alive until the inner call has finished.
			GC.KeepAlive(mDoc);
		}
	}

	#endregion
}

namespace WebAlvetor.ABCpdf7.Objects
{
	#region Namespace Classes

	// IccProfile class definition.
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("An ICC Color Profile.")]
	class IccProfile : StreamObject
	{
		// Constructor.
		internal IccProfile(WebAlvetor.ABCpdf8.Internal.NIndirectObject inIndirectObject, Objects.ObjectSoup objects) : base(inIndirectObject, objects)									{}
		// Standard constructors.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("IccProfile constructor.")]
		public	IccProfile(ObjectSoup soup, string path) : base(path, "IccProfile")		{ if (soup != null) soup.Add(this); }
		/// <summary>
		/// The bytes go to the base constructor as given. Data set through SetData must be
		/// uncompressed and at least 128 bytes, with bytes 36 to 39 equal to 'a','c','s','p', the
		/// ICC profile signature. A 100-byte array fails the size check first. The order of checks
		/// means the index 39 is only read once the length is at least 128.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("IccProfile constructor.")]
		public	IccProfile(ObjectSoup soup, byte[] data) : base(data, "IccProfile")		{ if (soup != null) soup.Add(this); }
		// Set raw stream data.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Set the raw binary content of the stream.")]
		public override void	SetData(byte[] value)							{ if (Compressed) throw WebAlvetor.ABCpdf8.Internal.PDFException.Create("ICC Profiles must be uncompressed."); else if(value.Length < 128) throw WebAlvetor.ABCpdf8.Internal.PDFException.Create("ICC Profile too small."); else if(value[36] != (byte)'a' || value[37] != (byte)'c' || value[38] != (byte)'s' || value[39] != (byte)'p') throw WebAlvetor.ABCpdf8.Internal.PDFException.Create("ICC Profile invalid."); else { base.SetData(value); GC.KeepAlive(this); } }
		// Update ICC color profile on backend.
		internal bool	UpdateProfile()	{ int res = mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf8.Internal.ObjectMethod.SetProfile, 0);	GC.KeepAlive(this); return res != 0; }
		// Array generation.
		internal static IccProfile[]	MakeArray(int[] inIDs, ObjectSoup inObjects)	{ return IndirectObject.MakeArray<IccProfile>(inIDs, inObjects); }
	}

	#endregion
}

namespace WebAlvetor.ABCpdf6
{

	#region Namespace Classes

	// XSaveOptions class definition.
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("XSaveOptions Class.")]
	class XSaveOptions
	{
		// The document.
		internal Doc		mDoc;
		// Constructor
		internal XSaveOptions(Doc inDoc)
		{
			// Every option below is read and written through this doc's info on object 0.
			mDoc = inDoc;
		}
		// Remap.
		[System.ComponentModel.Description("Whether to reduce size by remapping objects.")]
		[System.ComponentModel.Category("Settings")]
		public virtual bool		Remap {
			// The Remap property is stored under the key OptimizeSize, not under its own name.
			// Only "1" reads as true.
			get { return mDoc.GetInfo(0, "OptimizeSize") == "1"; }
			// Writes "1" or "0" under OptimizeSize.
			set { mDoc.SetInfo(0, "OptimizeSize", value ? "1" : "0"); }
		}
		// Linearize.
		[System.ComponentModel.Description("Whether to linearize the output for fast web viewing.")]
		[System.ComponentModel.Category("Settings")]
		public virtual bool		Linearize {
			// Stored under Linearize. Any value other than "1" reads as false.
			get { return mDoc.GetInfo(0, "Linearize") == "1"; }
			// Writes "1" or "0" under Linearize.
			set { mDoc.SetInfo(0, "Linearize", value ? "1" : "0"); }
		}
		// ID update.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to update the file version identifier.")]
		public virtual bool		IDUpdate {
			// IDUpdate is stored under the key UpdateID.
			get { return mDoc.GetInfo(0, "UpdateID") == "1"; }
			// Writes "1" or "0" under UpdateID.
			set { mDoc.SetInfo(0, "UpdateID", value ? "1" : "0"); }
		}
		// ID constant.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to assign a constant file version identifier.")]
		public virtual bool		IDConstant {
			// IDConstant is stored under the key ConstantID.
			get { return mDoc.GetInfo(0, "ConstantID") == "1"; }
			// Writes "1" or "0" under ConstantID.
			set { mDoc.SetInfo(0, "ConstantID", value ? "1" : "0"); }
		}
		// ID hexadecimal.
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to assign non-ASCII file identifiers.")]
		public virtual bool		IDHexadecimal {
			// IDHexadecimal is stored under the key HexID. Only "1" reads as true.
			get { return mDoc.GetInfo(0, "HexID") == "1"; }
			// Writes "1" or "0" under HexID.
			set { mDoc.SetInfo(0, "HexID", value ? "1" : "0"); }
		}
	}

	#endregion
}

namespace WebAlvetor.ABCpdf6.Objects
{

	#region Namespace Classes

	// GraphicsState class definition.
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A pre-specified graphics state.")]
	class GraphicsState : IndirectObject
	{
		// Constructor.
		internal GraphicsState(WebAlvetor.ABCpdf8.Internal.NIndirectObject inIndirectObject, Objects.ObjectSoup objects) : base(inIndirectObject, objects)									{}
		// Array generation.
		internal static GraphicsState[]	MakeArray(int[] inIDs, ObjectSoup inObjects)	{ return IndirectObject.MakeArray<GraphicsState>(inIDs, inObjects); }
	}

	#endregion
}
