using System;
using System.Collections;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue6 {
	/// <summary>
	/// An object that gives general information about the environment.
	/// </summary>
	[Guid("775FCAE0-0DCD-4dfb-8743-800FB9A8F9D2"),ComVisible(true), ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(WebAlvetor.ImageGlue6.Internal.IGestalt)), ProgId("ImageGlue7.Gestalt"), Description("An object that gives general information about the environment."), Category("Component")]
	public class Gestalt : Component, WebAlvetor.ImageGlue6.Internal.IGestalt {

		//attributes
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static ArrayList mFontNames;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mTextCharset = ManifestStrings.ResolveString(-42397086);

		//constructors
		/// <summary>
		/// Initializes a new instance of the Gestalt class.
		/// </summary>
		public Gestalt() {
		}

		#region IGestalt
		/// <summary>
		/// The explicit IGestalt members return plain arrays rather than ArrayLists for COM
		/// callers.
		/// </summary>
		WebAlvetor.ImageGlue6.Internal.IComFactory WebAlvetor.ImageGlue6.Internal.IGestalt.ComFactory { get { return Internal.ComFactory.Instance; } }
		object WebAlvetor.ImageGlue6.Internal.IGestalt.GraphicsExporters { get { return GraphicsExporters.ToArray(); } }
		object WebAlvetor.ImageGlue6.Internal.IGestalt.Fonts { get { return Fonts.ToArray(); } }
		object WebAlvetor.ImageGlue6.Internal.IGestalt.Read(string path) { return Read(path); }
		/// <summary>
		/// The COM data is cast to byte[]; any other type throws InvalidCastException here, outside
		/// Save's exception transcoding.
		/// </summary>
		void WebAlvetor.ImageGlue6.Internal.IGestalt.Save(string path, object data) { Save(path, (byte[])data); }
		#endregion

		//attributes
		/// <summary>
		/// The ImageGlue version.
		/// </summary>
		[Description("The ImageGlue version.")]
		public virtual string Version {
			get { return AppEnvironment.GetLastError().ToString(System.Globalization.NumberFormatInfo.InvariantInfo); }
		}
		/// <summary>
		/// The QuickTime version.
		/// </summary>
		[Description("The QuickTime version.")]
		public virtual string QuickTime {
			get { return AppEnvironment.GetCompanyName(); }
		}
		/// <summary>
		/// The names of available graphics exporters.
		/// </summary>
		[Description("The names of available graphics exporters.")]
		public virtual ArrayList GraphicsExporters {
			get {
				// A new read-only list is built on every get, so changes to the exporter set show
				// up on the next call.
				return ArrayList.ReadOnly(new ArrayList((ICollection)AppEnvironment.GetKnownNames()));
			}
		}
		/// <summary>
		/// The names of all available fonts.
		/// </summary>
		[Description("The names of all available fonts.")]
		public virtual ArrayList Fonts {
			get {
				// The font list is built once per process and shared by every Gestalt instance;
				// later changes to TextCharset do not rebuild it.
				if(mFontNames == null) {
					ArrayList mTempValue = ArrayList.ReadOnly(new ArrayList((ICollection)AppEnvironment.GetFeatureNames()));
					// The list is fully built before it is published to the static field.
					// Concurrent first calls may each build a list, and the last one stored wins.
					System.Threading.Thread.MemoryBarrier();
					mFontNames = mTempValue;
				}
				return mFontNames;
			}
		}
		/// <summary>
		/// Whether to log errors.
		/// </summary>
		[Description("Whether to log errors.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual bool LogErrors {
			get { return AppEnvironment.IsDebug(); }
			set { AppEnvironment.SetDebug(value); }
		}
		/// <summary>
		/// The current licence details (UK).
		/// </summary>
		[Description("The current licence details (UK)."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Obsolete("License", false)]
		public virtual string Licence {
			get { return License; }
			set { License = value; }
		}
		/// <summary>
		/// The current licence details (US).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual string License {
			get { return AppEnvironment.GetStatusText(); }
			set {
				// Setting the licence only checks the value; nothing is stored here, and the
				// getter reports whatever status the environment holds.
				if(!AppEnvironment.CheckAccess(value)) {
					throw IGException.Create(ManifestStrings.ResolveString(-42397063));
				}
			}
		}
		/// <summary>
		/// The maximum image dimensions that ImageGlue should accept.
		/// </summary>
		[Description("The maximum image dimensions that ImageGlue should accept."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual int MaxSize {
			get { return AppEnvironment.GetConfiguration().GetConfigSection().GetMaxSize(); }
			set { AppEnvironment.GetConfiguration().GetConfigSection().SetMaxSize(value); }
		}
		/// <summary>
		/// The charset to be used when returning fonts.
		/// </summary>
		[Description("The charset to be used when returning fonts."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual string TextCharset {
			get { return mTextCharset; }
			set { mTextCharset = value; }
		}

		//methods
		/// <summary>
		/// Logs a message to the Event Log.
		/// </summary>
		/// <param name="inText">The log message.</param>
		[Description("Logs a message to the Event Log.")]
		public virtual void Log(string inText) {
			AppEnvironment.WriteEventLog(inText);
		}
		/// <summary>
		/// Reads binary data from a file.
		/// </summary>
		/// <param name="inFile">The full path to the file.</param>
		[Description("Reads binary data from a file.")]
		public virtual byte[] Read(string inFile) {
			// Any failure, such as a missing file or access denial, is rethrown as an IGException.
			try {
				// If reading throws, the stream is left for the finalizer to close rather than
				// being closed here.
				FileStream mStream = new FileStream(inFile, FileMode.Open, FileAccess.Read);
				BinaryReader mReader = new BinaryReader(mStream);
				// The length is cast to int, so files of 2 GB or more do not fit in a single
				// array.
				byte[] mResult = mReader.ReadBytes((int)mStream.Length);
				mReader.Close();
				return mResult;
			} catch (Exception ex) {
				throw IGException.Transcode(ex);
			}
		}
		/// <summary>
		/// Save binary data to a file.
		/// </summary>
		/// <param name="inFile">The full path to the file.</param>
		/// <param name="inData">The data to save.</param>
		[Category("Operation"), Description("Save binary data to a file.")]
		public virtual void Save(string inFile, byte[] inData) {
			try {
				// FileMode.Create replaces an existing file. If Write throws, the stream is not
				// closed here.
				BinaryWriter mOutput = new BinaryWriter(new FileStream(inFile, FileMode.Create, FileAccess.Write));
				mOutput.Write(inData);
				mOutput.Close();
			} catch (Exception ex) {
				throw IGException.Transcode(ex);
			}
		}
	}
}
