using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue6.Internal {
	
	#region InterfaceDefinitions

	/// <summary>
    /// ICanvas interface.
	/// </summary>
	[Guid("1D6AE7A9-F165-4047-B50E-2B32889DED78"), InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	[System.Runtime.InteropServices.ComVisible(true)]
	[Category("Component")]
	[Description("ICanvas interface.")]
	public interface ICanvas {
		/// <summary>
		/// The factory for creating objects in the same application domain.
		/// </summary>
		[Category("Settings")]
		IComFactory ComFactory {[Description("The factory for creating objects in the same application domain.")] get;}
		/// <summary>
		/// Color depth of the canvas.
		/// </summary>
		[Category("Settings")]
		string Depth {[Description("Color depth of the canvas.")] get; [Description("Color depth of the canvas.")] set;}
		/// <summary>
		/// Bit depth of the canvas.
		/// </summary>
		[Category("Settings")]
		int BitDepth {[Description("Bit depth of the canvas.")] get; [Description("Bit depth of the canvas.")] set;}
		/// <summary>
		/// Width of the canvas in pixels.
		/// </summary>
		[Category("Settings")]
		int Width {[Description("Width of the canvas in pixels.")] get; [Description("Width of the canvas in pixels.")] set;}
		/// <summary>
		/// Height of the canvas in pixels.
		/// </summary>
		[Category("Settings")]
		int Height {[Description("Height of the canvas in pixels.")] get; [Description("Height of the canvas in pixels.")] set;}
		/// <summary>
		/// Default color of the canvas.
		/// </summary>
		[Category("Settings")]
		string Color {[Description("Default color of the canvas.")] get; [Description("Default color of the canvas.")] set;}
		/// <summary>
		/// Default color for filling shapes on the canvas.
		/// </summary>
		[Category("Settings")]
		string PaintColor {[Description("Default color for filling shapes on the canvas.")] get; [Description("Default color for filling shapes on the canvas.")] set;}
		/// <summary>
		/// Default color for drawing lines on the canvas.
		/// </summary>
		[Category("Settings")]
		string PenColor {[Description("Default color for drawing lines on the canvas.")] get; [Description("Default color for drawing lines on the canvas.")] set;}
		/// <summary>
		/// Default color for drawing text on the canvas.
		/// </summary>
		[Category("Settings")]
		string TextColor {[Description("Default color for drawing text on the canvas.")] get; [Description("Default color for drawing text on the canvas.")] set;}
		/// <summary>
		/// Default width of pen (in pixels) when drawing lines.
		/// </summary>
		[Category("Settings")]
		int PenSize {[Description("Default width of pen (in pixels) when drawing lines.")] get; [Description("Default width of pen (in pixels) when drawing lines.")] set;}
		/// <summary>
		/// Default font when drawing text.
		/// </summary>
		[Category("Settings")]
		string TextFont {[Description("Default font when drawing text.")] get; [Description("Default font when drawing text.")] set;}
		/// <summary>
		/// Default font size (in points) when drawing text.
		/// </summary>
		[Category("Settings")]
		int TextSize {[Description("Default font size (in points) when drawing text.")] get; [Description("Default font size (in points) when drawing text.")] set;}
		/// <summary>
		/// Default font style when drawing text.
		/// </summary>
		[Category("Settings")]
		string TextStyle {[Description("Default font style when drawing text.")] get; [Description("Default font style when drawing text.")] set;}
		/// <summary>
		/// Default font charset to be used when drawing text.
		/// </summary>
		[Category("Settings")]
		string TextCharset {[Description("Default font charset to be used when drawing text.")] get; [Description("Default font charset to be used when drawing text.")] set;}
		/// <summary>
		/// Default horizontal alignment for aligned objects.
		/// </summary>
		[Category("Settings")]
		string HAlign {[Description("Default horizontal alignment for aligned objects.")] get; [Description("Default horizontal alignment for aligned objects.")] set;}
		/// <summary>
		/// Default vertical alignment for aligned objects.
		/// </summary>
		[Category("Settings")]
		string VAlign {[Description("Default vertical alignment for aligned objects.")] get; [Description("Default vertical alignment for aligned objects.")] set;}
		/// <summary>
		/// Whether colors are dithered or not.
		/// </summary>
		[Category("Settings")]
		bool Dither {[Description("Whether colors are dithered or not.")] get; [Description("Whether colors are dithered or not.")] set;}
		/// <summary>
		/// The pattern (HBITMAP or HDC) to use when painting patterns.
		/// </summary>
		[Category("Settings")]
		System.Int64 Pattern {[Description("The pattern (HBITMAP or HDC) to use when painting patterns.")] get; [Description("The pattern (HBITMAP or HDC) to use when painting patterns.")] set;}
		/// <summary>
		/// Sets the specied color channel using another canvas as an intensity map.
		/// </summary>
		[Category("Operation")][Description("Sets the specied color channel using another canvas as an intensity map.")]
		void SetChannel(string channel, System.Int64 image);
		/// <summary>
		/// Erases the whole of the canvas returning it to its natural color.
		/// </summary>
		[Category("Operation")][Description("Erases the whole of the canvas returning it to its natural color.")]
		void Erase();
		/// <summary>
		/// Inverts the colors on the canvas.
		/// </summary>
		[Category("Operation")][Description("Inverts the colors on the canvas.")]
		void Invert();
		/// <summary>
		/// Resets the canvas to a just-created state.
		/// </summary>
		[Category("Operation")][Description("Resets the canvas to a just-created state.")]
		void Clear();
		/// <summary>
		/// Draws a graphic held in a file onto the canvas.
		/// </summary>
		[Category("Operation")][Description("Draws a graphic held in a file onto the canvas.")]
		string DrawFile(string path, string param);
		/// <summary>
		/// Draws a graphic held as raw data onto the canvas.
		/// </summary>
		[Category("Operation")][Description("Draws a graphic held as raw data onto the canvas.")]
		string DrawData(object data, string type, string param);
		/// <summary>
		/// Draws or paints a shape onto the canvas.
		/// </summary>
		[Category("Operation")][Description("Draws or paints a shape onto the canvas.")]
		string DrawShape(string shape, string param);
		/// <summary>
		/// Draws a string of text onto the canvas.
		/// </summary>
		[Category("Operation")][Description("Draws a string of text onto the canvas.")]
		string DrawText(string text, string param);
		/// <summary>
		/// Executes a string of postscript on the canvas.
		/// </summary>
		[Category("Operation")][Description("Executes a string of postscript on the canvas.")]
		string DrawPS(string postScript, string param);
		/// <summary>
		/// Draws another canvas onto the canvas.
		/// </summary>
		[Category("Operation")][Description("Draws another canvas onto the canvas.")]
		string DrawCanvas(System.Int64 image, string param);
		/// <summary>
		/// Returns the color at a specific location.
		/// </summary>
		[Category("Operation")][Description("Returns the color at a specific location.")]
		string GetColor(string point);
		/// <summary>
		/// Returns the area that a string of drawn text would fill.
		/// </summary>
		[Category("Operation")][Description("Returns the area that a string of drawn text would fill.")]
		string TextArea(string text, string param, out object width, out object height, out object lineHeight);
		/// <summary>
		/// Returns the number of characters that would be drawn into a specified rectangle.
		/// </summary>
		[Category("Operation")][Description("Returns the number of characters that would be drawn into a specified rectangle.")]
		int TextLength(string text, string param, out object length);
		/// <summary>
		/// Saves the canvas as a file in a particular file format.
		/// </summary>
		[Category("Operation")][Description("Saves the canvas as a file in a particular file format.")]
		void SaveAs(string path, string param);
		/// <summary>
		/// Gets the raw picture data in a particular file format.
		/// </summary>
		[Category("Operation")][Description("Gets the raw picture data in a particular file format.")]
		object GetAs(string path, string param);
		/// <summary>
		/// Selects portions of the picture into an alpha channel.
		/// </summary>
		[Category("Operation")][Description("Selects portions of the picture into an alpha channel.")]
		void Select(string type, string param);
		/// <summary>
		/// Reduces the number of colors on the canvas.
		/// </summary>
		[Category("Operation")][Description("Reduces the number of colors on the canvas.")]
		void ReduceColors(object palette, int colors, bool dither);
		/// <summary>
		/// Returns selected information about the canvas.
		/// </summary>
		[Category("Operation")][Description("Returns selected information about the canvas.")]
		object GetInfo(string type);
		/// <summary>
		/// The image associated with this canvas.
		/// </summary>
		[Category("Settings")]
		System.Int64 Image {[Description("The image associated with this canvas.")] get;}

	}

	/// <summary>
    /// IComFactory interface.
	/// </summary>
	[Guid("2FDDA6E6-FD85-4084-9B89-5D76BFBDA066"), InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	[System.Runtime.InteropServices.ComVisible(true)] 
	[Category("Component")]
	[Description("IComFactory interface.")]
	public interface IComFactory {
		/// <summary>
		/// Create a Canvas object.
		/// </summary>
		[Category("Operation")][Description("Create a Canvas object.")]
		ICanvas CreateCanvas();
		/// <summary>
		/// Create a Gestalt object.
		/// </summary>
		[Category("Operation")][Description("Create a Gestalt object.")]
		IGestalt CreateGestalt();
		/// <summary>
		/// Create a Graphic object.
		/// </summary>
		[Category("Operation")][Description("Create a Graphic object.")]
		IGraphic CreateGraphic();
		/// <summary>
		/// Create a GraphicIPTC object.
		/// </summary>
		[Category("Operation")][Description("Create a GraphicIPTC object.")]
		IGraphicIPTC CreateGraphicIPTC();
		/// <summary>
		/// Create a GraphicExif object.
		/// </summary>
		[Category("Operation")][Description("Create a GraphicExif object.")]
		IGraphicExif CreateGraphicExif();
		/// <summary>
		/// Create an XColor object.
		/// </summary>
		[Category("Operation")][Description("Create an XColor object.")]
		IXColor CreateXColor();
		/// <summary>
		/// Create an XPoint object.
		/// </summary>
		[Category("Operation")][Description("Create an XPoint object.")]
		IXPoint CreateXPoint();
		/// <summary>
		/// Create an XRect object.
		/// </summary>
		[Category("Operation")][Description("Create an XRect object.")]
		IXRect CreateXRect();
	}

	/// <summary>
    /// IExifRec interface.
	/// </summary>
	[Guid("517A93CF-9CED-4b1b-984F-12622B45ECFC"), InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	[System.Runtime.InteropServices.ComVisible(true)]
	[Category("Component")]
	[Description("IExifRec interface.")]
	public interface IExifRec {
		/// <summary>
		/// The factory for creating objects in the same application domain.
		/// </summary>
		[Category("Settings")]
		IComFactory ComFactory {[Description("The factory for creating objects in the same application domain.")] get;}
		/// <summary>
		/// Exif record as string.
		/// </summary>
		[System.Runtime.InteropServices.DispId(0)]
		[Category("Settings")]
		string Text {[Description("Exif record as string.")] get;}
		/// <summary>
		/// Record Tag.
		/// </summary>
		[Category("Settings")]
		int Tag {[Description("Record Tag.")] get;}
		/// <summary>
		/// Record Name.
		/// </summary>
		[Category("Settings")]
		string Name {[Description("Record Name.")] get;}
		/// <summary>
		/// Record Value.
		/// </summary>
		[Category("Settings")]
		string Value {[Description("Record Value.")] get;}
		/// <summary>
		/// Record value as data.
		/// </summary>
		object Data{[Description("Record value as data.")] get;}

	}

	#endregion
}
