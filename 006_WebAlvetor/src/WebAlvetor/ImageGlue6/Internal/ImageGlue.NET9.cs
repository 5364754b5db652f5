using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue6.Internal
{
	/// <summary>
	/// ICanvas interface
	/// </summary>
	[ComVisible(true)]
	[Guid("1D6AE7A9-F165-4047-B50E-2B32889DED78")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Description("ICanvas interface.")]
	[Category("Component")]
	public interface ICanvas {
		#region Operation
		/// <summary>
		/// Sets the specied color channel using another canvas as an intensity map.
		/// </summary>
		/// <param name="channel">The channel to change. Options are "gray", "red", "green", "blue", "cyan", "magenta", "yellow", "black", "luminosity", "hue", "saturation"</param>
		/// <param name="image">The purposed channel image.</param>
		[Description("Sets the specied color channel using another canvas as an intensity map.")]
		[Category("Operation")]
		void SetChannel(string channel, long image);
		/// <summary>
		/// Erases the whole of the canvas returning it to its natural color.
		/// </summary>
		[Description("Erases the whole of the canvas returning it to its natural color.")]
		[Category("Operation")]
		void Erase();
		/// <summary>
		/// Inverts the colors on the canvas.
		/// </summary>
		[Description("Inverts the colors on the canvas.")]
		[Category("Operation")]
		void Invert();
		/// <summary>
		/// Resets the canvas to a just-created state.
		/// </summary>
		[Description("Resets the canvas to a just-created state.")]
		[Category("Operation")]
		void Clear();
		/// <summary>
		/// Draws a graphic held in a file onto the canvas.
		/// </summary>
		/// <param name="path">The file to be read from.</param>
		/// <param name="param">The parameter list.</param>
		/// <returns>An optional return XString. See the full help for details.</returns>
		[Description("Draws a graphic held in a file onto the canvas.")]
		[Category("Operation")]
		string DrawFile(string path, string param);
		/// <summary>
		/// Draws a graphic held as raw data onto the canvas.
		/// </summary>
		/// <param name="data">The raw data.</param>
		/// <param name="type">The format of the data.</param>
		/// <param name="param">The parameter list.</param>
		/// <returns>An optional return XString. See the full help for details.</returns>
		[Description("Draws a graphic held as raw data onto the canvas.")]
		[Category("Operation")]
		string DrawData(object data, string type, string param);
		/// <summary>
		/// Draws or paints a shape onto the canvas.
		/// </summary>
		/// <param name="shape">The shape of the object to be drawn.</param>
		/// <param name="param">The parameter list.</param>
		/// <returns>An optional return XString. See the full help for details.</returns>
		[Description("Draws or paints a shape onto the canvas.")]
		[Category("Operation")]
		string DrawShape(string shape, string param);
		/// <summary>
		/// Draws a string of text onto the canvas.
		/// </summary>
		/// <param name="text">The text to be drawn.</param>
		/// <param name="param">The parameter list.</param>
		/// <returns>An optional return XString. See the full help for details.</returns>
		[Description("Draws a string of text onto the canvas.")]
		[Category("Operation")]
		string DrawText(string text, string param);
		/// <summary>
		/// Executes a string of postscript on the canvas.
		/// </summary>
		/// <param name="postScript">The postscript to be executed.</param>
		/// <param name="param">The parameter list.</param>
		/// <returns>An optional return XString. See the full help for details.</returns>
		[Description("Executes a string of postscript on the canvas.")]
		[Category("Operation")]
		string DrawPS(string postScript, string param);
		/// <summary>
		/// Draws another canvas onto the canvas.
		/// </summary>
		/// <param name="image">The canvas to be drawn.</param>
		/// <param name="param">The parameter list.</param>
		/// <returns>An optional return XString. See the full help for details.</returns>
		[Description("Draws another canvas onto the canvas.")]
		[Category("Operation")]
		string DrawCanvas(long image, string param);
		/// <summary>
		/// Returns the color at a specific location.
		/// </summary>
		/// <param name="point">The point being evaluated.</param>
		/// <returns>The color at a specific location. See the full help for details.</returns>
		[Description("Returns the color at a specific location.")]
		[Category("Operation")]
		string GetColor(string point);
		/// <summary>
		/// Returns the area that a string of drawn text would fill.
		/// </summary>
		/// <param name="text">The text to be analysed.</param>
		/// <param name="param">The parameter list.</param>
		/// <param name="width">The width required.</param>
		/// <param name="height">The height required.</param>
		/// <param name="lineHeight">The height of a single line.</param>
		/// <returns>The bounding box required to draw the text. See the full help for details.</returns>
		[Description("Returns the area that a string of drawn text would fill.")]
		[Category("Operation")]
		string TextArea(string text, string param, out object width, out object height, out object lineHeight);
		/// <summary>
		/// Returns the number of characters that would be drawn into a specified rectangle.
		/// </summary>
		/// <param name="text">The text to be analysed.</param>
		/// <param name="param">The parameter list.</param>
		/// <param name="length">The number of characters drawn.</param>
		/// <returns>The number of characters drawn. See the full help for details</returns>
		[Description("Returns the number of characters that would be drawn into a specified rectangle.")]
		[Category("Operation")]
		int TextLength(string text, string param, out object length);
		/// <summary>
		/// Saves the canvas as a file in a particular file format.
		/// </summary>
		/// <param name="path">The file to be saved.</param>
		/// <param name="param">The parameter list.</param>
		[Description("Saves the canvas as a file in a particular file format.")]
		[Category("Operation")]
		void SaveAs(string path, string param);
		/// <summary>
		/// Gets the raw picture data in a particular file format.
		/// </summary>
		/// <param name="path">The "file" format that should be used.</param>
		/// <param name="param">The parameter list.</param>
		/// <returns>The raw data.</returns>
		[Description("Gets the raw picture data in a particular file format.")]
		[Category("Operation")]
		object GetAs(string path, string param);
		/// <summary>
		/// Selects portions of the picture into an alpha channel.
		/// </summary>
		/// <param name="type">The type of selection to be made.</param>
		/// <param name="param">The parameter list.</param>
		[Description("Selects portions of the picture into an alpha channel.")]
		[Category("Operation")]
		void Select(string type, string param);
		/// <summary>
		/// Reduces the number of colors on the canvas.
		/// </summary>
		/// <param name="palette">Specifies the destination Graphic Palette or Canvas Palette.</param>
		/// <param name="colors">Specifies the number of colors to use.</param>
		/// <param name="dither">Specifies whether to dither the reduced colors.</param>
		[Description("Reduces the number of colors on the canvas.")]
		[Category("Operation")]
		void ReduceColors(object palette, int colors, bool dither);
		/// <summary>
		/// Returns selected information about the canvas.
		/// </summary>
		/// <param name="type">The type of information requested.</param>
		/// <returns>Returned information. See the full help for details.</returns>
		[Description("Returns selected information about the canvas.")]
		[Category("Operation")]
		object GetInfo(string type);
		#endregion
		#region Settings
		/// <summary>
		/// The factory for creating objects in the same application domain.
		/// </summary>
		[Category("Settings")]
		IComFactory ComFactory { [Description("The factory for creating objects in the same application domain.")] get; }
		/// <summary>
		/// Color depth of the canvas.
		/// </summary>
		[Category("Settings")]
		string Depth { [Description("Color depth of the canvas.")] get; [Description("Color depth of the canvas.")] set; }
		/// <summary>
		/// Bit depth of the canvas.
		/// </summary>
		[Category("Settings")]
		int BitDepth { [Description("Bit depth of the canvas.")] get; [Description("Bit depth of the canvas.")] set; }
		/// <summary>
		/// Width of the canvas in pixels.
		/// </summary>
		[Category("Settings")]
		int Width { [Description("Width of the canvas in pixels.")] get; [Description("Width of the canvas in pixels.")] set; }
		/// <summary>
		/// Height of the canvas in pixels.
		/// </summary>
		[Category("Settings")]
		int Height { [Description("Height of the canvas in pixels.")] get; [Description("Height of the canvas in pixels.")] set; }
		/// <summary>
		/// Default color of the canvas.
		/// </summary>
		[Category("Settings")]
		string Color { [Description("Default color of the canvas.")] get; [Description("Default color of the canvas.")] set; }
		/// <summary>
		/// Default color for filling shapes on the canvas.
		/// </summary>
		[Category("Settings")]
		string PaintColor { [Description("Default color for filling shapes on the canvas.")] get; [Description("Default color for filling shapes on the canvas.")] set; }
		/// <summary>
		/// Default color for drawing lines on the canvas.
		/// </summary>
		[Category("Settings")]
		string PenColor { [Description("Default color for drawing lines on the canvas.")] get; [Description("Default color for drawing lines on the canvas.")] set; }
		/// <summary>
		/// Default color for drawing text on the canvas.
		/// </summary>
		[Category("Settings")]
		string TextColor { [Description("Default color for drawing text on the canvas.")] get; [Description("Default color for drawing text on the canvas.")] set; }
		/// <summary>
		/// Default width of pen (in pixels) when drawing lines.
		/// </summary>
		[Category("Settings")]
		int PenSize { [Description("Default width of pen (in pixels) when drawing lines.")] get; [Description("Default width of pen (in pixels) when drawing lines.")] set; }
		/// <summary>
		/// Default font when drawing text.
		/// </summary>
		[Category("Settings")]
		string TextFont { [Description("Default font when drawing text.")] get; [Description("Default font when drawing text.")] set; }
		/// <summary>
		/// Default font size (in points) when drawing text.
		/// </summary>
		[Category("Settings")]
		int TextSize { [Description("Default font size (in points) when drawing text.")] get; [Description("Default font size (in points) when drawing text.")] set; }
		/// <summary>
		/// Default font style when drawing text.
		/// </summary>
		[Category("Settings")]
		string TextStyle { [Description("Default font style when drawing text.")] get; [Description("Default font style when drawing text.")] set; }
		/// <summary>
		/// Default font charset to be used when drawing text.
		/// </summary>
		[Category("Settings")]
		string TextCharset { [Description("Default font charset to be used when drawing text.")] get; [Description("Default font charset to be used when drawing text.")] set; }
		/// <summary>
		/// Default horizontal alignment for aligned objects.
		/// </summary>
		[Category("Settings")]
		string HAlign { [Description("Default horizontal alignment for aligned objects.")] get; [Description("Default horizontal alignment for aligned objects.")] set; }
		/// <summary>
		/// Default vertical alignment for aligned objects.
		/// </summary>
		[Category("Settings")]
		string VAlign { [Description("Default vertical alignment for aligned objects.")] get; [Description("Default vertical alignment for aligned objects.")] set; }
		/// <summary>
		/// Whether colors are dithered or not.
		/// </summary>
		[Category("Settings")]
		bool Dither { [Description("Whether colors are dithered or not.")] get; [Description("Whether colors are dithered or not.")] set; }
		/// <summary>
		/// The pattern (HBITMAP or HDC) to use when painting patterns.
		/// </summary>
		[Category("Settings")]
		long Pattern { [Description("The pattern (HBITMAP or HDC) to use when painting patterns.")] get; [Description("The pattern (HBITMAP or HDC) to use when painting patterns.")] set; }
		/// <summary>
		/// The image associated with this canvas.
		/// </summary>
		[Category("Settings")]
		long Image { [Description("The image associated with this canvas.")] get; }
		#endregion
	}
	//-----------------------------------------------------------------------------
	/// <summary>
	/// IComFactory interface
	/// </summary>
	[ComVisible(true)]
	[Guid("2FDDA6E6-FD85-4084-9B89-5D76BFBDA066")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Description("IComFactory interface.")]
	[Category("Component")]
	public interface IComFactory {

		#region Operation
		/// <summary>
		/// Create a Canvas object.
		/// </summary>
		/// <returns>A Canvas object.</returns>
		[Description("Create a Canvas object.")]
		[Category("Operation")]
		ICanvas CreateCanvas();
		/// <summary>
		/// Create a Gestalt object.
		/// </summary>
		/// <returns>A Gestalt object.</returns>
		[Description("Create a Gestalt object.")]
		[Category("Operation")]
		IGestalt CreateGestalt();
		/// <summary>
		/// Create a Graphic object.
		/// </summary>
		/// <returns>A Graphic object.</returns>
		[Description("Create a Graphic object.")]
		[Category("Operation")]
		IGraphic CreateGraphic();
		/// <summary>
		/// Create a GraphicIPTC object.
		/// </summary>
		/// <returns>A GraphicIPTC object.</returns>
		[Description("Create a GraphicIPTC object.")]
		[Category("Operation")]
		IGraphicIPTC CreateGraphicIPTC();
		/// <summary>
		/// Create a GraphicExif object.
		/// </summary>
		/// <returns>A GraphicExif object.</returns>
		[Description("Create a GraphicExif object.")]
		[Category("Operation")]
		IGraphicExif CreateGraphicExif();
		/// <summary>
		/// Create an XColor object.
		/// </summary>
		/// <returns>An XColor object.</returns>
		[Description("Create an XColor object.")]
		[Category("Operation")]
		IXColor CreateXColor();
		/// <summary>
		/// Create an XPoint object.
		/// </summary>
		/// <returns>An XPoint object.</returns>
		[Description("Create an XPoint object.")]
		[Category("Operation")]
		IXPoint CreateXPoint();
		/// <summary>
		/// Create an XRect object.
		/// </summary>
		/// <returns>An XRect object.</returns>
		[Description("Create an XRect object.")]
		[Category("Operation")]
		IXRect CreateXRect();
		#endregion
	}
	//-----------------------------------------------------------------------------
	/// <summary>
	/// IExifRec interface
	/// </summary>
	[ComVisible(true)]
	[Guid("517A93CF-9CED-4b1b-984F-12622B45ECFC")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Description("IExifRec interface.")]
	[Category("Component")]
	public interface IExifRec {
		#region Settings
		/// <summary>
		/// The factory for creating objects in the same application domain.
		/// </summary>
		[Category("Settings")]
		IComFactory ComFactory { [Description("The factory for creating objects in the same application domain.")] get; }
		/// <summary>
		/// Exif record as string.
		/// </summary>
		[Category("Settings")]
		[DispId(0)]
		string Text { [Description("Exif record as string.")] get; }
		/// <summary>
		/// Record Tag.
		/// </summary>
		[Category("Settings")]
		int Tag { [Description("Record Tag.")] get; }
		/// <summary>
		/// Record Name.
		/// </summary>
		[Category("Settings")]
		string Name { [Description("Record Name.")] get; }
		/// <summary>
		/// Record Value.
		/// </summary>
		[Category("Settings")]
		string Value { [Description("Record Value.")] get; }
		/// <summary>
		/// Record value as data.
		/// </summary>
		object Data { [Description("Record value as data.")] get; }
		#endregion
	}
	//-----------------------------------------------------------------------------
	/// <summary>
	/// IGestalt interface
	/// </summary>
	[ComVisible(true)]
	[Guid("618BC37E-33F4-4397-A202-B243F821EADC")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Description("IGestalt interface.")]
	[Category("Component")]
	public interface IGestalt {
		#region Operation
		/// <summary>
		/// Puts a message into the Event Log.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		[Description("Puts a message into the Event Log.")]
		[Category("Operation")]
		void Log(string message);
		/// <summary>
		/// Reads binary data from a file.
		/// </summary>
		/// <param name="path">The file to be read.</param>
		/// <returns>The binary data.</returns>
		[Description("Reads binary data from a file.")]
		[Category("Operation")]
		object Read(string path);
		/// <summary>
		/// Saves binary data into a file.
		/// </summary>
		/// <param name="path">The name of the file to be saved to.</param>
		/// <param name="data">The binary data to save.</param>
		[Description("Saves binary data into a file.")]
		[Category("Operation")]
		void Save(string path, object data);
		#endregion
		#region Settings
		/// <summary>
		/// The factory for creating objects in the same application domain.
		/// </summary>
		[Category("Settings")]
		IComFactory ComFactory { [Description("The factory for creating objects in the same application domain.")] get; }
		/// <summary>
		/// The version of ImageGlue.
		/// </summary>
		[Category("Settings")]
		string Version { [Description("The version of ImageGlue.")] get; }
		/// <summary>
		/// The version of QuickTime available.
		/// </summary>
		[Category("Settings")]
		string QuickTime { [Description("The version of QuickTime available.")] get; }
		/// <summary>
		/// A collection of the Graphic Exporters available.
		/// </summary>
		[Category("Settings")]
		object GraphicsExporters { [Description("A collection of the Graphic Exporters available.")] get; }
		/// <summary>
		/// A collection of the Fonts available.
		/// </summary>
		[Category("Settings")]
		object Fonts { [Description("A collection of the Fonts available.")] get; }
		/// <summary>
		/// True if errors are being redirected to the Event Log.
		/// </summary>
		[Category("Settings")]
		bool LogErrors { [Description("True if errors are being redirected to the Event Log.")] get; [Description("True if errors are being redirected to the Event Log.")] set; }
		/// <summary>
		/// Holds the current licence details (UK).
		/// </summary>
		[Category("Settings")]
		string Licence { [Description("Holds the current licence details (UK).")] get; [Description("Holds the current licence details (UK).")] set; }
		/// <summary>
		/// Holds the current license details (US).
		/// </summary>
		[Category("Settings")]
		string License { [Description("Holds the current license details (US).")] get; [Description("Holds the current license details (US).")] set; }
		/// <summary>
		/// The largest image that we accept (numbers of pixels wide or high).
		/// </summary>
		[Category("Settings")]
		int MaxSize { [Description("The largest image that we accept (numbers of pixels wide or high).")] get; [Description("The largest image that we accept (numbers of pixels wide or high).")] set; }
		/// <summary>
		/// The font charset to be used.
		/// </summary>
		[Category("Settings")]
		string TextCharset { [Description("The font charset to be used.")] get; [Description("The font charset to be used.")] set; }
		#endregion
	}
}
