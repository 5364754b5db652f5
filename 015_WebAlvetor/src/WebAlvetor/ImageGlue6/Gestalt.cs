using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using WebAlvetor.ImageGlue6.Internal;

namespace WebAlvetor.ImageGlue6
{
	/// <summary>
	/// An object that gives general information about the environment.
	/// </summary>
	[System.ComponentModel.Category("Component"), System.ComponentModel.Description("An object that gives general information about the environment."), System.Runtime.InteropServices.Guid("775FCAE0-0DCD-4dfb-8743-800FB9A8F9D2"), System.Runtime.InteropServices.ComVisible(true), System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None), System.Runtime.InteropServices.ComDefaultInterfaceAttribute(typeof(IGestalt)), ProgId("ImageGlue7.Gestalt")]
	public class Gestalt : System.ComponentModel.Component, IGestalt
	{
		/// <summary>
		/// The explicit IGestalt members serve COM callers and pass through to the public members
		/// below.
		/// </summary>
		IComFactory IGestalt.ComFactory
		{
			get {
				return ComFactory.Instance; }
		}
		object IGestalt.GraphicsExporters
		{
			// COM callers get plain arrays rather than ArrayLists.
			get { return GraphicsExporters.ToArray(); }
		}
		object IGestalt.Fonts
		{
			get { return Fonts.ToArray(); }
		}
		object IGestalt.Read(string path)
		{
			return Read(path);
		}
		void IGestalt.Save(string path, object data)
		{
			// The cast throws if a COM caller passes anything other than a byte array.
			Save(path, (byte[])data);
		}
		/// <summary>
		/// The ImageGlue version.
		/// </summary>
		[
		System.ComponentModel.Description("The ImageGlue version.")
		]
		public virtual string Version
		{
			get
			{
				return AppPaths.ezx().ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
			}
		}

		/// <summary>
		/// The QuickTime version.
		/// </summary>
		[
		System.ComponentModel.Description("The QuickTime version.")
		]
		public virtual string QuickTime
		{
			get
			{
				return AppPaths.ezz();
			}
		}

		/// <summary>
		/// The names of available graphics exporters.
		/// </summary>
		[System.ComponentModel.Description("The names of available graphics exporters.")]
		public virtual ArrayList GraphicsExporters
		{
			// Each read builds a new read-only list, so callers cannot change the stored exporter
			// list.
			get { return ArrayList.ReadOnly(new ArrayList(AppPaths.faa())); }
		}

		[
		System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)
		]
		static ArrayList mFontNames = null;

		/// <summary>
		/// The names of all available fonts.
		/// </summary>
		[System.ComponentModel.Description("The names of all available fonts.")]
		public virtual ArrayList Fonts
		{
			get
			{
				// The font list is built lazily and shared by all instances. Two threads can both
				// build it, but each stores a complete list.
				if (mFontNames == null)
				{
					ArrayList list = ArrayList.ReadOnly(new ArrayList(AppPaths.fab()));
					// The barrier stops other threads from seeing the field set before the list is
					// fully built.
					Thread.MemoryBarrier();
					mFontNames = list;
				}
				return mFontNames;
			}
		}

		/// <summary>
		/// Whether to log errors.
		/// </summary>
		[
		System.ComponentModel.Description("Whether to log errors."),
		System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)
		]
		public virtual bool LogErrors
		{
			get { return AppPaths.ezv(); }
			set { AppPaths.ezw(value); }
		}

		/// <summary>
		/// The current licence details (UK).
		/// </summary>
		[
		Obsolete("License", false), 
		System.ComponentModel.Description("The current licence details (UK)."), 
		System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)
		]
		public virtual string Licence
		{
			// This property is kept as an alias; it forwards both ways to License.
			get { return License; }
			set { License = value; }
		}

		/// <summary>
		/// The current licence details.
		/// </summary>
		[
		System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)
		]
		public virtual string License
		{
			get { return AppPaths.fac(); }
			set
			{
				// The setter passes the value on and throws if it is rejected. It has no field of
				// its own, so reading License back returns whatever the getter reports.
				if (!AppPaths.fah(value))
				{
					throw new IGException(StringTable.adwg(1990427479));
				}
			}
		}

		/// <summary>
		/// The maximum image dimensions that ImageGlue should accept.
		/// </summary>
		[
		System.ComponentModel.Description("The maximum image dimensions that ImageGlue should accept."), 
		System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)
		]
		public virtual int MaxSize
		{
			get { return AppPaths.fam().tbc().almj(); }
			set { AppPaths.fam().tbc().almk(value); }
		}

		[
		System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)
		]
		string mTextCharset = StringTable.adwg(1990427468);

		/// <summary>
		/// The charset to be used when returning fonts.
		/// </summary>
		[
		System.ComponentModel.Description("The charset to be used when returning fonts."), 
		System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)
		]
		public virtual string TextCharset
		{
			// The charset is kept for each instance, unlike the font list, which is shared.
			get { return mTextCharset; }
			set { mTextCharset = value; }
		}

		/// <summary>
		/// Logs a message to the Event Log.
		/// </summary>
		/// <param name="inText">The message.</param>
		[
		System.ComponentModel.Description("Logs a message to the Event Log.")
		]
		public virtual void Log(string inText)
		{
			AppPaths.ezu(inText);
		}
		/// <summary>
		/// Reads binary data from a file.
		/// </summary>
		/// <param name="inFile">The path to the file.</param>
		/// <returns>The contents of the file.</returns>
		[
		System.ComponentModel.Description("Reads binary data from a file.")
		]
		public virtual byte[] Read(string inFile)
		{
			try
			{
				FileStream stream = new FileStream(inFile, FileMode.Open, FileAccess.Read);
				BinaryReader reader = new BinaryReader(stream);
				// The whole file is read in one call. The length is cast to int, so the file must
				// fit in a single array.
				byte[] data = reader.ReadBytes((int)stream.Length);
				reader.Close();
				return data;
			}
			catch (System.Exception e)
			{
				// Every failure, including file-not-found and access errors, is rethrown as an
				// IGException.
				throw IGException.Transcode(e);
			}
		}
		/// <summary>
		/// Save binary data to a file.
		/// </summary>
		[
		System.ComponentModel.Category("Operation"), 
		System.ComponentModel.Description("Save binary data to a file.")
		]
		public virtual void Save(string inFile, byte[] inData)
		{
			try
			{
				// FileMode.Create overwrites an existing file.
				FileStream stream = new FileStream(inFile, FileMode.Create, FileAccess.Write);
				BinaryWriter writer = new BinaryWriter(stream);
				writer.Write(inData);
				writer.Close();
			}
			catch (System.Exception e)
			{
				// Writing a null array fails inside the try block and surfaces as an IGException.
				throw IGException.Transcode(e);
			}
		}
	}
}
