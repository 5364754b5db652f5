using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
using WebAlvetor.ImageGlue7;
using WebAlvetor.ImageGlue9;
[assembly:ComVisible(true)]
#pragma warning disable 0108
namespace WebAlvetor.ImageGlue6.Internal {
	/// <summary>
	/// Entry point for a graphic: the caller picks the source with SetFile or SetData, reads Count
	/// and indexes into the images, and uses Clear to return it to a just-created state. The Guid
	/// is the interface identity that compiled COM clients record. Adding, removing or reordering
	/// members of a dual interface shifts its vtable slots and breaks those clients.
	/// </summary>
	[Guid("E4294A43-A1D8-4f48-925D-02D441D39AAD")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	[Category("Component")]
	[Description("IGraphic interface.")]
	public interface IGraphic {
		[Category("Settings")]
		IComFactory ComFactory {
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}

		/// <summary>
		/// DispId -4 is the standard DISPID_NEWENUM, which lets scripting clients loop over the
		/// object with For Each.
		/// </summary>
		[DispId(-4)]
		[Category("Settings")]
		[Description("Gets an enumerator for the Collection.")]
		new IEnumerator GetEnumerator();

		/// <summary>
		/// DispId 0 is DISPID_VALUE, the default member, so a late-bound client can write
		/// graphic(0) instead of naming the indexer. The key is an int position and the result is
		/// typed Object.
		/// </summary>
		[DispId(0)]
		[Category("Settings")]
		new Object this[int key] {
			[Description("Returns a particular GraphicImage referenced by index.")]
			get;
		}

		[Category("Settings")]
		int Count {
			[Description("The number of GraphicImages available.")]
			get;
		}

		[Category("Settings")]
		string Format {
			[Description("The human readable name describing the graphic format.")]
			get;
		}

		[Category("Settings")]
		bool Drawable {
			[Description("True if the graphic is drawable otherwise false.")]
			get;
		}

		/// <summary>
		/// This flag and the two after it are the only members of IGraphic that can be set.
		/// </summary>
		[Category("Settings")]
		bool ReadImages {
			[Description("Whether to read all the sub-images or just the first.")]
			get;
			[Description("Whether to read all the sub-images or just the first.")]
			set;
		}

		[Category("Settings")]
		bool ReadIPTC {
			[Description("Whether to scan for IPTC-NAA information.")]
			get;
			[Description("Whether to scan for IPTC-NAA information.")]
			set;
		}

		[Category("Settings")]
		bool ReadExif {
			[Description("Whether to scan for Exif information.")]
			get;
			[Description("Whether to scan for Exif information.")]
			set;
		}

		/// <summary>
		/// IPTC and Exif are typed Object, so COM clients receive a VARIANT and must query it for
		/// whatever interface it carries.
		/// </summary>
		[Category("Settings")]
		Object IPTC {
			[Description("IPTC-NAA information about the image.")]
			get;
		}

		[Category("Settings")]
		Object Exif {
			[Description("EXIF-DCS information about the image.")]
			get;
		}

		[Category("Settings")]
		bool AutoRotate {
			[Description("Whether to return dimensions with auto rotation applied.")]
			get;
			[Description("Whether to return dimensions with auto rotation applied.")]
			set;
		}

		[Category("Operation")]
		[Description("Use this to set the graphic in terms of a file path.")]
		new void SetFile(string path);

		/// <summary>
		/// data is Object, so a COM caller can pass any VARIANT, for example a byte array
		/// marshalled as a SAFEARRAY. The separate string carries the type.
		/// </summary>
		[Category("Operation")]
		[Description("Use this to set the graphic in terms of raw data.")]
		void SetData(Object data,string type);

		[Category("Operation")]
		[Description("Use this to reset the graphic to a just-created state.")]
		new void Clear();
	}

	/// <summary>
	/// Read-only description of one image inside a graphic: every member has only a getter. Unlike
	/// IGraphic, it declares no enumerator and no default member.
	/// </summary>
	[Guid("19CB2A5B-7D74-45b3-A5EA-F5B20B51A405")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	[Category("Component")]
	[Description("IGraphicImage interface.")]
	public interface IGraphicImage {
		[Category("Settings")]
		IComFactory ComFactory {
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}

		[Category("Settings")]
		string Depth {
			[Description("Color depth of the image.")]
			get;
		}

		[Category("Settings")]
		int Resolution {
			[Description("Resolution of the image in dots per inch (dpi).")]
			get;
		}

		[Category("Settings")]
		string ColorSpace {
			[Description("The natural color space of the image.")]
			get;
		}

		[Category("Settings")]
		bool ColorProfile {
			[Description("Whether the image contains an ICC profile.")]
			get;
		}

		/// <summary>
		/// The rectangle is returned as a string, while Width and Height below are plain ints.
		/// </summary>
		[Category("Settings")]
		string Rectangle {
			[Description("Natural rectangle of the image.")]
			get;
		}
		[Category("Settings")]
		int Width {
			[Description("Natural width of the image.")]
			get;
		}
		[Category("Settings")]
		int Height {
			[Description("Natural height of the image.")]
			get;
		}

		/// <summary>
		/// Time is a double in seconds, so fractions of a second survive.
		/// </summary>
		[Category("Settings")]
		double Time {
			[Description("Natural duration of the movie in seconds.")]
			get;
		}

		[Category("Settings")]
		int Rotation {
			[Description("The rotation (in degrees) required to properly view this image.")]
			get;
		}
	}

	/// <summary>
	/// Read-only view of Exif records. It offers the same collection surface as IGraphic
	/// (enumerator, default indexer, Count), plus whole-set Xml, Text and raw forms.
	/// </summary>
	[Guid("E715C53A-2FC6-45ae-BE55-5FB4937C0A08")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	[Category("Component")]
	[Description("IGraphicExif interface.")]
	public interface IGraphicExif {
		[Category("Settings")]
		IComFactory ComFactory {
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}

		[DispId(-4)]
		[Category("Settings")]
		[Description("Gets an enumerator for the Collection.")]
		new IEnumerator GetEnumerator();

		/// <summary>
		/// The key is Object, so one COM-visible default member accepts either a string name or a
		/// numeric tag as a VARIANT.
		/// </summary>
		[DispId(0)]
		[Category("Settings")]
		new Object this[Object key] {
			[Description("Returns a particular Exif record referenced by name or number.")]
			get;
		}

		[Category("Settings")]
		int Count {
			[Description("The number of Exif records available.")]
			get;
		}

		[Category("Settings")]
		string Xml {
			[Description("XML formatted Exif data.")]
			get;
		}

		[Category("Settings")]
		string Text {
			[Description("Text formatted Exif data.")]
			get;
		}

		[Category("Settings")]
		Object All {
			[Description("The raw Exif data.")]
			get;
		}

		[Category("Settings")]
		Object Gps {
			[Description("The raw GPS data.")]
			get;
		}
	}

	/// <summary>
	/// IPTC item collection that, unlike the Exif view, can be edited through Add and Delete and
	/// written out through Embed.
	/// </summary>
	[Guid("C6D44FED-A372-4e1c-AD6F-511B26F164A2")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	[Category("Component")]
	[Description("IGraphicIPTC interface.")]
	public interface IGraphicIPTC {
		[Category("Settings")]
		IComFactory ComFactory {
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}

		[DispId(-4)]
		[Category("Settings")]
		[Description("Gets an enumerator for the Collection.")]
		new IEnumerator GetEnumerator();

		[DispId(0)]
		[Category("Settings")]
		new Object this[Object key] {
			[Description("Returns a particular IPTC item referenced by name or number.")]
			get;
		}

		[Category("Settings")]
		int Count {
			[Description("The number of IPTC items available.")]
			get;
		}

		/// <summary>
		/// The bool replace flag is passed with the field name. The new item comes back as Object
		/// (VARIANT).
		/// </summary>
		[Category("Operation")]
		[Description("Add a new item of IPTC data.")]
		Object Add(string field,bool replace);

		[Category("Operation")]
		[Description("Delete an item of IPTC data.")]
		void Delete(string field);

		/// <summary>
		/// Both the image argument and the result are Object, so the caller passes and receives
		/// VARIANTs.
		/// </summary>
		[Category("Operation")]
		[Description("Embed this IPTC data set into a JPEG image.")]
		Object Embed(Object image);

		[Category("Operation")]
		[Description("Returns the value of an IPTC item.")]
		string Value(string index);

		/// <summary>
		/// Returns one string for all matching items, with the caller choosing the delimiter that
		/// separates them.
		/// </summary>
		[Category("Operation")]
		[Description("Returns the values of all matching IPTC items.")]
		string Values(string index,string delimiter);
	}

	/// <summary>
	/// A single IPTC item: a read-write Text value plus read-only numbers, name and data.
	/// </summary>
	[Guid("27812670-A6B1-4df5-ADAD-7DC01E3FA100")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	[Category("Component")]
	[Description("IIPTCItem interface.")]
	public interface IIPTCItem {
		[Category("Settings")]
		IComFactory ComFactory {
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}

		/// <summary>
		/// As DISPID_VALUE, Text is the default property, so reading or assigning the item itself
		/// in script goes through it.
		/// </summary>
		[DispId(0)]
		[Category("Settings")]
		string Text {
			[Description("Item value as string.")]
			get;
			[Description("Item value as string.")]
			set;
		}

		/// <summary>
		/// DataSet, Record, Name and Data have no Category attribute, so property grids put them in
		/// their default category.
		/// </summary>
		int DataSet {
			[Description("DataSet Number.")]
			get;
		}

		int Record {
			[Description("Record Number.")]
			get;
		}

		string Name {
			[Description("Record Name.")]
			get;
		}

		Object Data {
			[Description("Record value as data.")]
			get;
		}
	}

	/// <summary>
	/// Point with integer coordinates measured from the top left, settable as two ints or as one
	/// string.
	/// </summary>
	[Guid("D42C4F6E-01B7-4f21-AB6F-0A7588518C2E")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	[Category("Component")]
	[Description("IXPoint interface.")]
	public interface IXPoint {
		[Category("Settings")]
		IComFactory ComFactory {
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}

		/// <summary>
		/// String is the default member, so a script that assigns a string to the point goes
		/// through this setter.
		/// </summary>
		[DispId(0)]
		[Category("Settings")]
		string String {
			[Description("A string representation of the point.")]
			get;
			[Description("A string representation of the point.")]
			set;
		}

		/// <summary>
		/// The lowercase names x and y are part of the COM contract, and late-bound clients bind by
		/// name. Renaming them breaks those callers.
		/// </summary>
		[Category("Settings")]
		int x {
			[Description("The horizontal offset of the point from the top left.")]
			get;
			[Description("The horizontal offset of the point from the top left.")]
			set;
		}

		[Category("Settings")]
		int y {
			[Description("The vertical offset of the point from the top left.")]
			get;
			[Description("The vertical offset of the point from the top left.")]
			set;
		}
	}

	/// <summary>
	/// Rectangle that can be edited edge by edge, corner by corner as strings, or as a whole string
	/// through the default String member.
	/// </summary>
	[Guid("88B7603D-40C8-47a6-AAD1-4E2C50ECB92E")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	[Category("Component")]
	[Description("IXRect interface.")]
	public interface IXRect {
		[Category("Settings")]
		IComFactory ComFactory {
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}

		[DispId(0)]
		[Category("Settings")]
		string String {
			[Description("A string representation of the rectangle.")]
			get;
			[Description("A string representation of the rectangle.")]
			set;
		}

		[Category("Settings")]
		int Right {
			[Description("The offset of the right edge.")]
			get;
			[Description("The offset of the right edge.")]
			set;
		}

		[Category("Settings")]
		int Top {
			[Description("The offset of the top edge.")]
			get;
			[Description("The offset of the top edge.")]
			set;
		}

		[Category("Settings")]
		int Left {
			[Description("The offset of the left edge.")]
			get;
			[Description("The offset of the left edge.")]
			set;
		}

		[Category("Settings")]
		int Bottom {
			[Description("The offset of the bottom edge.")]
			get;
			[Description("The offset of the bottom edge.")]
			set;
		}

		/// <summary>
		/// TopLeft and BottomRight are strings in the same spirit as IXPoint.String, not IXPoint
		/// objects.
		/// </summary>
		[Category("Settings")]
		string TopLeft {
			[Description("A string representation of the location of the top left corner point.")]
			get;
			[Description("A string representation of the location of the top left corner point.")]
			set;
		}

		[Category("Settings")]
		string BottomRight {
			[Description("A string representation of the location of the bottom right corner point.")]
			get;
			[Description("A string representation of the location of the bottom right corner point.")]
			set;
		}

		/// <summary>
		/// Width and Height have no setter. To resize, change the edges or corners.
		/// </summary>
		[Category("Settings")]
		int Width {
			[Description("The width of the rectangle.")]
			get;
		}

		[Category("Settings")]
		int Height {
			[Description("The height of the rectangle.")]
			get;
		}
	}

	/// <summary>
	/// Color readable and writable as a default string, as four double percentage channels, or as
	/// one int RGB value.
	/// </summary>
	[Guid("8010DF7B-38EC-4b2a-B39A-E809038CAB49")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	[Category("Component")]
	[Description("IXColor interface.")]
	public interface IXColor {
		[Category("Settings")]
		IComFactory ComFactory {
			[Description("The factory for creating objects in the same application domain.")]
			get;
		}

		/// <summary>
		/// Default member, so string assignment in script sets the whole color at once.
		/// </summary>
		[DispId(0)]
		[Category("Settings")]
		string String {
			[Description("A string representation of the point.")]
			get;
			[Description("A string representation of the point.")]
			set;
		}

		[Category("Settings")]
		double Red {
			[Description("The red intensity of the color as a percentage.")]
			get;
			[Description("The red intensity of the color as a percentage.")]
			set;
		}

		[Category("Settings")]
		double Green {
			[Description("The green intensity of the color as a percentage.")]
			get;
			[Description("The green intensity of the color as a percentage.")]
			set;
		}

		[Category("Settings")]
		double Blue {
			[Description("The blue intensity of the color as a percentage.")]
			get;
			[Description("The blue intensity of the color as a percentage.")]
			set;
		}

		[Category("Settings")]
		double Alpha {
			[Description("The alpha opacity of the color as a percentage.")]
			get;
			[Description("The alpha opacity of the color as a percentage.")]
			set;
		}

		/// <summary>
		/// RGB is an int, unlike the double channel properties above it.
		/// </summary>
		[Category("Settings")]
		int RGB {
			[Description("The standard RGB color representation.")]
			get;
			[Description("The standard RGB color representation.")]
			set;
		}
	}
}
