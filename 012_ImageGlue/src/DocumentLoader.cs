using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using WebAlvetor.ImageGlue6;

/// <summary>
/// Provides access to an open image - its source image data and a number of convenient properties describing or operating on it.
/// </summary>
internal sealed class DocumentLoader : IDisposable {
	/// <summary>
	/// Identifies the rasterization engine that should be used to load an image.
	/// </summary>
	public enum ModuleType {
		Default			= 0,		//!< Default. The engines are chosen from the file type and a scan of the file.
		SwfVector		= 1,		//!< Load a Flash/SWF file as vector (as opposed to rasterized). 
		Xps				= 2,		//!< Load an XPS document.
		XpsAny			= 3,		//!< Use any engine available capable of loading the XPS.
		OpenOffice		= 4,		//!< Use OpenOffice.org to load an office document.
		Pdf				= 5,		//!< Use PDFGlue.NET to load the PDF.
		Svg				= 6,		//!< Use our built-in Scalable Vector Graphics rendering engine to load the vector SVG file.
		Eps				= 7,		//!< Use our built-in PostScript/EPS rendering engine to load the vector EPS (or PostScript) file.
		BasicImage		= 8,		//!< Use only GDI (<see cref="Gdi"/>) and Wic (<see cref="Wic"/>) to load an image.
		Tiff			= 9,		//!< Use the built-in TIFF rendering engine to load a TIFF image.
		QuickTimeGraphics = 10,		//!< Use the QuickTime API to load an image.
		Gdi				= 11,		//!< Use the GDI API to load an image.
		Jbig2 			= 12,		//!< Use our built-in JBIG2 rendering engine to load a JBIG2 black and white image.
		PhotoShop		= 13,		//!< Use Adobe Photoshop to load an image.
		DigitalNative	= 14,		//!< Use media card/digital camera API to load an image.
		ImageMagick		= 15,		//!< Use our built-in ImageMagick port to load an image
		QuickTimeMovie	= 16,		//!< Use the QuickTime API to load a movie.
		Text			= 17,		//!< Load a text file.
		Wic				= 18,		//!< Use the Windows Imaging Component API to load an image.
		FlashPix		= 19,		//!< Use our built-in FlashPix rendering engine to load a FlashPix image.
		MSOffice		= 20,		//!< Use Windows API to create PNG thumbnails from Office documents.
		WordGlue		= 21,		//!< Use our native Word .docx API to create PNG thumbnails from Word .docx documents.
		RichTextFormat	= 22,		//!< Use our native Rich Text Format API to create PNG thumbnails from .rtf documents.
		Jpeg2000		= 23		//!< Use our built-in Jpeg2000 rendering engine to load a Jpeg2000 image.
	};

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private RenderContext			m_Decoder		= new RenderContext();
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private ImageHandle			m_VendorSrc;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private List<ModuleType>		m_AllowedRenderers = new List<ModuleType>();
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private ModuleType			m_ModuleType;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private ImageRect				m_Resolution;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private string				m_UnsupportedReasons;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private string				m_FormatDescription = String.Empty;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private LoadOptions			m_Configuration;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private Canvas				m_Canvas;

	/// <summary>
	/// Initialize a new empty instance.
	/// </summary>
	public DocumentLoader() {
	}

	/// <summary>
	/// Initialize a new instance of an image reader created over a stream, a byte array or a disk file or web url.
	/// </summary>
	/// <param name="sFileName">The file name, possibly containing loading directives.</param>
	/// <param name="sName">The path or url of the file to be opened; used to pick a decoder when data is supplied.</param>
	/// <param name="iStream">Stream containing the image. Optional - if supplied it is used instead of the filename.</param>
	/// <param name="iBytes">Data containing the image. Optional - if supplied it is used instead of the filename.</param>
	/// <param name="iConfiguration">Settings that should be used when loading and rendering.</param>
	internal DocumentLoader(string sFileName, string sName, System.IO.Stream iStream, byte[] iBytes, LoadOptions iConfiguration) {
		m_Configuration = iConfiguration;
		sFileName		= ExtractDirectives(sFileName);
		m_Configuration.npq(sFileName);
		if (iStream != null) {
			// The whole stream length is read into memory before decoding.
			byte[] aData = new byte[iStream.Length]; 
			iStream.ReadAtLeast(aData, aData.Length, false);
			Vendor_Create(sName,aData);
		} else if (iBytes != null) {
			Vendor_Create(sName,iBytes);
		} else if (sName != null && sName.Length > 0) {
			Vendor_Create(sName,null);
		} else {
			throw IGException.Create(StringTable.akyj(-1243696081));
		}
	}


	/// <summary>
	/// Initialize a new instance over a stream source.
	/// </summary>
	/// <param name="sFileName">The file name, possibly containing loading directives.</param>
	/// <param name="iSource">The source from which the image is created.</param>
	/// <param name="iConfiguration">Settings that should be used when loading and rendering.</param>
	internal DocumentLoader(string sFileName, StreamSource iSource, LoadOptions iConfiguration) {
		m_Configuration = iConfiguration;
		sFileName		= ExtractDirectives(sFileName);
		m_Configuration.npq(sFileName);
		// A source for which this check is true is rejected before a handle is created.
		if (iSource.__n6872717abebc7069d6089f55()) {
			throw IGException.Create(StringTable.akyj(-1243695211));
		}
		m_VendorSrc = new ImageHandle(iSource);
	}


	/// <summary>
	/// Initialize a new instance of an image reader created over an existing image handle.
	/// </summary>
	internal DocumentLoader(ImageHandle iVendorSrc) {
		if (iVendorSrc == null) {
			throw IGException.Create(StringTable.akyj(-1243695211));
		}
		m_VendorSrc = iVendorSrc;
	}


	/// <summary>
	/// Returns a flag indicating if a module type loads a vector format.
	/// </summary>
	/// <param name="iModuleType">Module type to check</param>
	/// <returns>True if the module type is vector</returns>
	private bool IsVector(ModuleType iModuleType) {
		return iModuleType == ModuleType.Xps || iModuleType == ModuleType.XpsAny || iModuleType == ModuleType.OpenOffice
			|| iModuleType == ModuleType.Pdf || iModuleType == ModuleType.Eps || iModuleType == ModuleType.SwfVector
			|| iModuleType == ModuleType.Svg || iModuleType == ModuleType.Jbig2;
	}


	/// <summary>
	/// Load a filepath or url. 
	/// </summary>
	/// <param name="sFileName">The file to be loaded.</param>
	public void Open(string sFileName) {
		Vendor_Create(sFileName,null);
	}

	/// <summary>
	/// Load from a byte array.
	/// </summary>
	/// <param name="iBytes">Data to load that represents a file.</param>
	/// <param name="sName">The name of the data, used to pick a decoder by its extension.</param>
	public void Open(byte[] iBytes, string sName) {
		if (iBytes == null) {
			throw IGException.Create(StringTable.akyj(-1243695188));
		}
		Vendor_Create(sName,iBytes);
	}

	/// <summary>
	/// Load from a Stream.
	/// </summary>
	/// <param name="iStream">Data to load that represents a file.</param>
	/// <param name="sName">The name of the data, used to pick a decoder by its extension.</param>
	public void Open(Stream iStream, string sName) {
		if (iStream == null) {
			throw IGException.Create(StringTable.akyj(-1243695294));
		}
		byte[] aData = new byte[iStream.Length]; 
		iStream.ReadAtLeast(aData, aData.Length, false);
		Vendor_Create(sName,aData);
	}


	public void Dispose() {
		// Calling Dispose repeatedly is harmless, because the handle is cleared after it is
		// released.
		if (m_VendorSrc != null) {
			m_VendorSrc.Dispose();
			m_VendorSrc = null;
		}
		m_Decoder.Dispose();
	}


	/// <summary>
	/// Get the name used to select the decoder.
	/// </summary>
	internal string GetSourceName() {
		return m_Decoder.amuv;
	}

	/// <summary>
	/// Set the name used to select the decoder.
	/// </summary>
	internal void SetSourceName(string value) {
		m_Decoder.amuv = value;
	}

	/// <summary>
	/// Get the list of image decoding engines that should be tried to read the source file.
	/// </summary>
	public List<ModuleType> GetModuleList() {
		return m_AllowedRenderers;
	}

	/// <summary>
	/// Set the list of image decoding engines that should be tried to read the source file.
	/// </summary>
	public void SetModuleList(List<ModuleType> value) {
		m_AllowedRenderers = value;
	}

	/// <summary>
	/// The overall bit depth of the source rasterization.
	/// </summary>
	public int GetBitDepth() {
		return (m_VendorSrc != null ? m_VendorSrc.yqi() : 0);
	}

	/// <summary>
	/// The overall width of the source rasterization.
	/// </summary>
	public int GetWidth() {
		return (m_VendorSrc != null ? m_VendorSrc.amzl : 0);
	}

	/// <summary>
	/// The overall height of the source rasterization.
	/// </summary>
	public int GetHeight() {
		return (m_VendorSrc != null ? m_VendorSrc.amzm : 0);
	}

	/// <summary>
	/// The number of pages in the source.
	/// </summary>
	public int GetPageCount() {
		return m_VendorSrc != null ? m_VendorSrc.yrb() : 0;
	}

	/// <summary>
	/// The number of frames in the source, or 0 if none.
	/// </summary>
	public int GetFrameCount() {
		if (m_VendorSrc != null) {
			int iFrames = (int)m_VendorSrc.yqw();
			// A negative frame count from the handle is reported as 0.
			return iFrames > 0 ? iFrames : 0;
		}
		return 0;
	}

	/// <summary>
	/// A flag indicating if the image has transparency.
	/// </summary>
	public bool HasTransparency() {
		return m_VendorSrc != null ? m_VendorSrc.yrj() : false;
	}

	/// <summary>
	/// The orientation representation of the source rasterization.
	/// </summary>
	public ModuleFlags GetOrientation() {
		return (m_VendorSrc != null ? ToModuleFlags(m_VendorSrc.yrh()) : ModuleFlags.None);
	}

	/// <summary>
	/// The stride of the source rasterization.
	/// </summary>
	public int GetStride() {
		return (m_VendorSrc != null ? m_VendorSrc.amzi : 0);
	}

	/// <summary>
	/// The horizontal resolution of the source rasterization, or the default resolution for formats that do not indicate one.
	/// </summary>
	public double GetScaleX() {
		// SWF always reports the default dpi, because ScaleVectorSource has already rescaled its
		// size to that resolution.
		return (m_VendorSrc != null && m_VendorSrc.amzn && m_ModuleType != ModuleType.SwfVector) ? m_VendorSrc.amzo : GetDefaultDpi();
	}

	/// <summary>
	/// The vertical resolution of the source rasterization, or the default resolution for formats that do not indicate one.
	/// </summary>
	public double GetScaleY() {
		return (m_VendorSrc != null && m_VendorSrc.amzn && m_ModuleType != ModuleType.SwfVector) ? m_VendorSrc.amzp : GetDefaultDpi();
	}

	/// <summary>
	/// Get a copy of the source image bounding rectangle.
	/// </summary>
	public ImageRect CloneBounds() {
		return new ImageRect(m_Resolution);
	}

	/// <summary>
	/// Indicate the rendering engine that was used to load the source image.
	/// </summary>
	public ModuleType GetModuleType() {
		return m_ModuleType;
	}

	/// <summary>
	/// A text description of the file format used to decode this file.
	/// </summary>
	public string GetMediaType() {
		return m_FormatDescription;
	}


	/// <summary>
	/// Get the time of the current movie in seconds, or the position derived from the current frame.
	/// </summary>
	internal double GetPosition() {
		if (m_VendorSrc != null) {
			if (m_ModuleType == ModuleType.QuickTimeMovie) {
				return m_VendorSrc.yqx(); // for movies return seconds
			}
			if (m_VendorSrc.amzj == 0 || m_VendorSrc.amzk<1) {
				return 0;
			}
			// Frame indexes are 1-based, so frame 1 is position 0. For example, a rate of 10 and
			// frame 31 give position 3. A zero rate or a frame below 1 yields 0, which avoids a
			// divide by zero.
			return (m_VendorSrc.amzk-1)/m_VendorSrc.amzj;
		}
		return 0;
	}

	/// <summary>
	/// Set the time of the current movie in seconds, or the frame derived from the position.
	/// </summary>
	internal void SetPosition(double value) {
		if (m_VendorSrc != null) {
			if (m_ModuleType == ModuleType.QuickTimeMovie) {
				m_VendorSrc.yqy(value);
			} else {
				// This is the inverse of GetPosition. For example, position 3 at a rate of 10
				// selects frame 31.
				SetFrameIndex(StringHelper.vsl(value * m_VendorSrc.amzj) + 1);
			}
		}
	}

	/// <summary>
	/// Get the current animation frame.
	/// </summary>
	internal long GetFrameIndex() {
		return m_Decoder.amvc;
	}

	/// <summary>
	/// Set the current animation frame.
	/// </summary>
	internal void SetFrameIndex(long value) {
		// The order matters. The frame is set on the handle first, then the bounds are recomputed
		// for that page, and then that page's rotation is applied.
		m_Decoder.amvc = value;
		m_VendorSrc.amzk = (int) m_Decoder.amvc;
		RefreshState();
		ApplyPageRotation();
	}

	internal bool IsAnimated() {
		return m_VendorSrc.yqj();
	}

	/// <summary>
	/// Determine if a specified extension should be loaded as internal format. Files with unrecognized extensions are.
	/// </summary>
	/// <param name="sExtension">The file extension</param>
	/// <returns>True if the file should be loaded as internal format</returns>
	private bool LoadAsInternal(string sExtension) {
		if (StringHelper.vsj(sExtension,StringTable.akyj(-1244047519)) || PathClassifier.fuv(sExtension)
			|| UrlClassifier.igy(sExtension) || StringHelper.vsj(sExtension,StringTable.akyj(-1244048357))
			|| StringHelper.vsj(sExtension,StringTable.akyj(-1244047380))) {
			return false;
		} // Anything else is a potentially unrecognized source file that should be loaded as internal format.
		return true;
	}

	/// <summary>
	/// Gets the rendering workflow that would be enumerated for the specified file taking into account the
	/// file type, the configured engines and the engines blocked by the configuration.
	/// </summary>
	private IEnumerable<ModuleType> GetRenderWorkflow(string filename, byte[] data) {
		// prepare filename if a valid file
		if (filename != null && filename.Length > 0) {
			// A local file is turned into a full path. When there is no file and no data, the name
			// is validated and given the marker prefix if it lacks one.
			if (File.Exists(filename)) {
				filename = Path.GetFullPath(filename); // prepare including directory if file on local disk
			} else if (data == null) {
				if (!filename.StartsWith(StringTable.akyj(-1243732717)) &&
					filename.StartsWith(StringTable.akyj(-1243695334)) &&
					!filename.StartsWith(StringTable.akyj(-1243695352))) {
					throw IGException.Create(String.Format(StringTable.akyj(-1243695355), filename));
				}
				if (!filename.Contains(StringTable.akyj(-1244056322))) {
					filename = StringTable.akyj(-1244056322) + filename;
				}
			}
		}

		// prepare to build list of preferred readers
		List<ModuleType> iRenderers = new List<ModuleType>();
		bool useExtensionAlgorithm = CanUseExtensionAlgorithm();
		string extension = Path.GetExtension(filename).ToLowerInvariant();

		// enumerate renderers to apply, if none defined the default workflow
		if (GetModuleList().Count == 0) {

			// application has not defined a specific workflow
			if (useExtensionAlgorithm) {

				// use the default file extension workflow for common file types
				if (extension.Length == 0) {
					// With no extension there is nothing to match against the configuration table,
					// so a fixed chain is used and the extension algorithm is switched off. That
					// makes the configured catch-all engines get appended after it.
					iRenderers.Add(ModuleType.Tiff);
					iRenderers.Add(ModuleType.PhotoShop);
					iRenderers.Add(ModuleType.ImageMagick);
					useExtensionAlgorithm = false;
				} else if (StringHelper.vsj(extension,StringTable.akyj(-1243750023)) || StringHelper.vsj(extension,StringTable.akyj(-1243749953))) {
					iRenderers.Add(ModuleType.Tiff);
					iRenderers.Add(ModuleType.ImageMagick);
				} else if (StringHelper.vsj(extension,StringTable.akyj(-1243721385))) {
					iRenderers.Add(ModuleType.PhotoShop);
				} else if (LoadAsInternal(extension)) {
					iRenderers.Add(ModuleType.ImageMagick);
				} else {
					// fall back to the engines configured for the extension
					useExtensionAlgorithm = false;
				}
			}

			// add file extension workflow if not added based off common file types
			if (!useExtensionAlgorithm) {
				FormatTable map = AppSettings.yhw().aeok().almf();
				// An extension with no section of its own falls back to the shared catch-all
				// section.
				CodecSection document = map[extension] ?? map[StringTable.akyj(-1243828883)];
				CodecList vendors = document != null ? document.amyn : null;
				if (vendors != null) {
					foreach (CodecEntry vendor in vendors) {
						ModuleType module = VendorToModule(vendor.ammg);
						if (!iRenderers.Contains(module)) {
							iRenderers.Add(module);
						}
					}
				}
			}

		} else {

			// get list of known file types for extension
			ReadModule[] vendors = AppSettings.yhw().aeok().almf()[extension]?.amyn?.akoy();

			// workflow has been predefined, so add anything applicable from the users workflow definition
			foreach (ModuleType type in GetModuleList()) {
				// If the configuration has no entry for the extension, the caller's list is used
				// unfiltered. Otherwise only engines the configuration allows for that extension
				// are kept.
				if (vendors == null || Array.IndexOf(vendors, ModuleToVendor(type)) >= 0) {
					if (!iRenderers.Contains(type)) {
						iRenderers.Add(type);
					}
				}
			}
		}

		// check for default access - add entire default workflow in place of the default entry
		int defaultIndex = iRenderers.IndexOf(ModuleType.Default);
		// A Default entry is replaced in place by concrete engines, so engines listed before and
		// after it keep their priority. If Default is blocked by the configuration, the Default
		// entry itself is left in the list.
		if (defaultIndex >= 0 && !IsModuleBlocked(ModuleType.Default)) {
			ModuleType defaultType = ModuleType.Default;
			using (RenderContext cache = new RenderContext()) {
				bool exists = (filename != null && File.Exists(filename));
				using (Resolution mDPI = new Resolution(96,96)) {
					// The engine is chosen by probing the file or data, at a fixed 96 dpi, on a
					// throwaway context so the instance's own decoder settings are untouched.
					defaultType = VendorToModule(cache.pxb(filename, data,null,exists,data == null,mDPI));
				}
			}
			iRenderers.RemoveAt(defaultIndex);
			if (defaultType == ModuleType.Default || defaultType == ModuleType.BasicImage) {
				// Incrementing defaultIndex after each insert keeps the expanded engines in this
				// order at the old Default position. Engines already present elsewhere are not
				// duplicated.
				if (!iRenderers.Contains(ModuleType.Gdi)) iRenderers.Insert(defaultIndex++, ModuleType.Gdi);
				if (!iRenderers.Contains(ModuleType.Wic)) iRenderers.Insert(defaultIndex++, ModuleType.Wic);
				if (!iRenderers.Contains(ModuleType.Tiff)) iRenderers.Insert(defaultIndex++, ModuleType.Tiff);
				if (!iRenderers.Contains(ModuleType.PhotoShop)) iRenderers.Insert(defaultIndex++, ModuleType.PhotoShop);
				if (!iRenderers.Contains(ModuleType.DigitalNative)) iRenderers.Insert(defaultIndex++, ModuleType.DigitalNative);
				if (!iRenderers.Contains(ModuleType.Eps)) iRenderers.Insert(defaultIndex++, ModuleType.Eps);
				if (!iRenderers.Contains(ModuleType.SwfVector)) iRenderers.Insert(defaultIndex++, ModuleType.SwfVector);
				if (!iRenderers.Contains(ModuleType.Jbig2)) iRenderers.Insert(defaultIndex++, ModuleType.Jbig2);
				if (!iRenderers.Contains(ModuleType.Jpeg2000)) iRenderers.Insert(defaultIndex++, ModuleType.Jpeg2000);
				if (!iRenderers.Contains(ModuleType.FlashPix)) iRenderers.Insert(defaultIndex++, ModuleType.FlashPix);
				if (!iRenderers.Contains(ModuleType.ImageMagick)) iRenderers.Insert(defaultIndex++, ModuleType.ImageMagick);
				if (!iRenderers.Contains(ModuleType.QuickTimeMovie)) iRenderers.Insert(defaultIndex++, ModuleType.QuickTimeMovie);
			} else {
				if (!iRenderers.Contains(defaultType)) iRenderers.Insert(defaultIndex++, defaultType);
			}
		}

		// filter anything out that shouldn't be opened due to server configuration
		if (iRenderers.Count > 0) {
			ReadModule[] blocked = AppSettings.yhw().aeok().almh()?.akoy();
			if (blocked != null && blocked.Length > 0) {
				// Blocking is applied last, so a blocked engine is removed whether it came from
				// the caller's list, the configured table or the Default expansion. If every
				// engine is blocked, the workflow is empty and loading fails with the default
				// reason.
				iRenderers.RemoveAll(m => Array.IndexOf(blocked,ModuleToVendor(m)) >= 0); // remove any blocked media types from the configuration list
			}
		}

		return iRenderers;
	}


	/// <summary>
	/// Returns true to indicate if the specified module is blocked by the configuration.
	/// </summary>
	private bool IsModuleBlocked(ModuleType module) {
		foreach (CodecEntry vendor in AppSettings.yhw().aeok().almh()) {
			if (VendorToModule(vendor.ammg) == module) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Create a new image based off an external datasource, trying each engine of the workflow in turn.
	/// </summary>
	private void Vendor_Create(string filename, byte[] data) {

		// release any previously loaded image
		if (m_VendorSrc != null) {
			m_VendorSrc.Dispose();
			m_VendorSrc = null;
		}

		// create a workflow of rendering engines
		IEnumerable<ModuleType> workflow = GetRenderWorkflow(filename, data);

		// try each rendering engine
		bool? supportsText = null;
		// The workflow order is the priority order, and the first engine that yields a handle
		// wins.
		foreach (ModuleType module in workflow) {

			// skip vector engines when vector support is not available
			if (!supportsText.GetValueOrDefault() && IsVector(module)) {
				if (!supportsText.HasValue) {
					supportsText = AppSettings.yhv();
				}
				if (!supportsText.Value) {
					AddUnsupportedReason(string.Format(StringTable.akyj(-1243695313), module, StringTable.akyj(-1243695385)));
					continue;
				}
			}

			// try to load the file
			Vendor_Add(filename, data, ModuleToVendor(module));

			// break when loaded
			if (m_VendorSrc != null) {
				// Any later engines in the workflow are not tried once a handle exists.
				break;
			}
		}

		// throw error if not loaded
		if (m_VendorSrc == null) {
			// The message lists every engine's failure reason joined together, or a generic reason
			// if no engine recorded one.
			throw IGException.Create(string.Format(
				StringTable.akyj(-1243695532),
				(filename != null && filename.Length > 0) ? filename : StringTable.akyj(-1244009841),
				(m_UnsupportedReasons != null) ? m_UnsupportedReasons : StringTable.akyj(-1243695595)
			));
		}

		// clean up temporary internal items 
		if (m_UnsupportedReasons != null) {
			m_UnsupportedReasons = null;
		}
		// The text length limit is checked only after a successful text load, so an oversized text
		// file still throws here.
		if (m_Decoder.amuq == ReadModule.Text) {
			Vendor_HandleTextFile(filename,data);
		}

		// finish loading image into this instance
		ResetState();
	}


	/// <summary>
	/// Attempt to open the specified file with a specific engine
	/// </summary>
	/// <param name="filename">Filename to open</param>
	/// <param name="data">Bytes to open</param>
	/// <param name="vendor">Module to use</param>
	private void Vendor_Add(string filename, byte[] data, ReadModule vendor) {
		// Exceptions from an engine are recorded as reasons rather than thrown, so Vendor_Create
		// can go on to the next engine.
		try {
			if (vendor == ReadModule.Text) {
				Vendor_InitializeVendorTextSettings();
			}
			m_Decoder.amuq = vendor;
			if (data == null && filename != null && filename.Length > 0) {
				m_VendorSrc = ImageHandle.ypz(filename, m_Decoder);
			} else if (data != null) {
				// we may be missing a file extension
				Vendor_SetDecoder(filename.Contains(StringTable.akyj(-1244056322)) ? filename : StringTable.akyj(-1244056322) + filename);
				m_VendorSrc = ImageHandle.yqa(data, m_Decoder);
			}
			if (m_VendorSrc != null) {
				// The module type and format description are updated only on success, so a failed
				// attempt leaves the previous values.
				m_ModuleType = VendorToModule(m_Decoder.amuq);
				m_FormatDescription = m_VendorSrc.amzh;
			}
		} catch (Exception ex) {
			AddUnsupportedReason(ex.Message);
		}
	}


	/// <summary>
	/// Adds an unsupported loading reason 
	/// </summary>
	/// <param name="reason">Why a module couldn't load this file</param>
	private void AddUnsupportedReason(string reason) {
		if (m_UnsupportedReasons == null) {
			m_UnsupportedReasons = reason;
		} else {
			// Reasons are accumulated in the order the engines were tried, joined by a separator.
			m_UnsupportedReasons = m_UnsupportedReasons + StringTable.akyj(-1244057223) + reason;
		}
	}


	/// <summary>
	/// Set the text file settings of the decoder from the render options.
	/// </summary>
	private void Vendor_InitializeVendorTextSettings() {
		if (GetRenderOptions() != null) {
			m_Decoder.amvk = GetRenderOptions().nnt(); 
			m_Decoder.puy(new PaintStyle()); 
			m_Decoder.pux().amxa = 1;
			Canvas.SetTextSize(m_Decoder.pux(), GetRenderOptions().nnx()); 
			Canvas.SetFontTextStyle(m_Decoder.pux(), GetRenderOptions().nnv()); 
		} else {
			m_Decoder.amvk = StringTable.akyj(-1243931380); 
			m_Decoder.puy(new PaintStyle()); 
			m_Decoder.pux().amxa = 1; 
			Canvas.SetTextSize(m_Decoder.pux(), 10); 
		}
	}

	/// <summary>
	/// Restrict the text length for text files.
	/// </summary>
	private void Vendor_HandleTextFile(string filename, byte[] data) {

		string text = null;
		if (filename != null && File.Exists(filename)) {
			text = File.ReadAllText(filename);
		} else if (data != null) {
			text = Encoding.Default.GetString(data);
		}

		// This rejects text longer than the configured character limit, counted after decoding.
		if (text != null && text.Length > AppSettings.yhw().aeok().alml()) {
			throw IGException.Create(string.Format(StringTable.akyj(-1243695555), text.Length, AppSettings.yhw().aeok().alml()));
		}
	}


	/// <summary>
	/// Get the engine of the specified ModuleType.
	/// </summary>
	private ReadModule ModuleToVendor(ModuleType moduleType) {
		// This relies on ModuleType and ReadModule sharing the same numeric values. Renumbering
		// either enum breaks the mapping in both directions.
		return (ReadModule)moduleType;
	}

	/// <summary>
	/// Get the ModuleType of the specified engine.
	/// </summary>
	private ModuleType VendorToModule(ReadModule sourceType) {
		return (ModuleType)sourceType;
	}

	/// <summary>
	/// Convert an engine name to its module type.
	/// </summary>
	private ModuleType ExtensionToVendor(string extension) {
		string upper = extension.ToUpperInvariant();
		if (upper == StringTable.akyj(-1243696652)) return ModuleType.Tiff;
		if (upper == StringTable.akyj(-1243696744)) return ModuleType.ImageMagick;
		if (upper == StringTable.akyj(-1243696750)) return ModuleType.QuickTimeGraphics;
		if (upper == StringTable.akyj(-1243696756)) return ModuleType.Gdi;
		if (upper == StringTable.akyj(-1243696762)) return ModuleType.Jbig2;
		if (upper == StringTable.akyj(-1243696720)) return ModuleType.Eps;
		if (upper == StringTable.akyj(-1243696726)) return ModuleType.PhotoShop;
		if (upper == StringTable.akyj(-1243696732)) return ModuleType.DigitalNative;
		if (upper == StringTable.akyj(-1244047614)) return ModuleType.Eps;
		if (upper == StringTable.akyj(-1243696772)) return ModuleType.Eps;
		if (upper == StringTable.akyj(-1243848841)) return ModuleType.ImageMagick;
		if (upper == StringTable.akyj(-1243696802)) return ModuleType.QuickTimeMovie;
		if (upper == StringTable.akyj(-1243696824)) return ModuleType.Text;
		if (upper == StringTable.akyj(-1243696658)) return ModuleType.Gdi;
		if (upper == StringTable.akyj(-1243696830)) return ModuleType.Wic;
		if (upper == StringTable.akyj(-1244038751)) return ModuleType.Pdf;
		throw IGException.Create(string.Format(StringTable.akyj(-1243696777), extension));
	}

	/// <summary>
	/// Convert a color space kind into its equivalent module flags.
	/// </summary>
	private ModuleFlags ToModuleFlags(ColorSpaceKind val) {
		// Conversion is by name, ignoring case. A member with no same-named counterpart makes
		// Enum.Parse throw an ArgumentException.
		return (ModuleFlags) Enum.Parse(typeof(ModuleFlags), val.ToString(), true);
	}

	/// <summary>
	/// Convert module flags into their equivalent color space kind.
	/// </summary>
	private ColorSpaceKind ToColorSpace(ModuleFlags val) {
		return (ColorSpaceKind) Enum.Parse(typeof(ColorSpaceKind), val.ToString(), true);
	}

	/// <summary>
	/// Return true if the current engine loads a non-image format.
	/// Svg, Eps, Pdf, OpenOffice, Text etc.
	/// </summary>
	internal bool IsTextBased() {
		return m_Decoder.amuq == ReadModule.Eps || m_Decoder.amuq == ReadModule.Pdf || m_Decoder.amuq == ReadModule.Svg || m_Decoder.amuq == ReadModule.SwfVector ||
			m_Decoder.amuq == ReadModule.Xps || m_Decoder.amuq == ReadModule.XpsAny || m_Decoder.amuq == ReadModule.OpenOffice || m_Decoder.amuq == ReadModule.Text;
	}

	/// <summary>
	/// The default resolution of files that don't have a resolution.
	/// </summary>
	internal double GetDefaultDpi() {
		// PDF, SVG and EPS default to 72 dpi; every other module type defaults to 96.
		switch (VendorToModule(m_Decoder.amuq)) {
		case ModuleType.SwfVector: // fall through
		case ModuleType.Xps: // fall through
		case ModuleType.XpsAny: // fall through
		case ModuleType.OpenOffice:
			return 96;
		case ModuleType.Pdf: // fall through
		case ModuleType.Svg: // fall through
		case ModuleType.Eps:
			return 72;
		default:
			return 96; 
		}
	}

	/// <summary>
	/// Apply the load settings to the source before rendering.
	/// </summary>
	private void ConfigureLoad() {
		// Source sizing is recomputed only when the option actually changes, which avoids
		// redundant work on each render.
		if (m_VendorSrc.yqz() != GetRenderOptions().nne()) {
			m_VendorSrc.yra(GetRenderOptions().nne());
			UpdateSourceSizing();
		}
		m_VendorSrc.yre(GetRenderOptions().nni());
		m_VendorSrc.yrg(GetRenderOptions().nng().ToString());
		if (GetRenderOptions().nmq().HasValue) {
			// The colour space is switched only when the requested one differs from the current
			// one.
			if (GetRenderOptions().nmq().Value != GetOrientation()) {
				m_VendorSrc.yri(ToColorSpace(GetRenderOptions().nmq().Value));
			}
		}
		// Either a time or position, or an explicit frame index, selects the frame, never both.
		if (GetRenderOptions().nno()) {
			SetPosition(GetRenderOptions().nnm());
		} else {
			SetFrameIndex(GetRenderOptions().nmw());
		}
		RefreshState();
	}


	/// <summary>
	/// Update instance state when the file has loaded.
	/// </summary>
	private void ResetState() {
		if (m_VendorSrc != null) {
			ScaleVectorSource();
			UpdateSourceSizing();
			ApplyPageRotation();
		}
	}

	/// <summary>
	/// Swf renders in real world units; scale it to the default resolution.
	/// </summary>
	private void ScaleVectorSource() {
		if (m_VendorSrc != null && m_ModuleType == ModuleType.SwfVector) {
			double defaultResolution = GetDefaultDpi();
			// SWF sizes come in the source's own units and are rescaled to the default resolution.
			// For example, with a source resolution of 20 and a default of 96, sizes grow by 4.8.
			m_VendorSrc.yps *= defaultResolution/m_VendorSrc.amzo;
			m_VendorSrc.ypt *= defaultResolution/m_VendorSrc.amzp;
		}
	}

	/// <summary>
	/// Apply the rotation of the current page of a document.
	/// </summary>
	private void ApplyPageRotation() {
		if (m_VendorSrc != null && m_VendorSrc.ype != null) {
			DocumentStore iPDFInfo = m_VendorSrc.ype;
			// The rotation is taken from the current page entry. Entries that are not pages leave
			// the rotation unchanged.
			object entry = iPDFInfo.anke[iPDFInfo.anjf];
			Page page = entry as Page;
			if (page != null) {
				m_VendorSrc.yrc(page.Rotation);
			}
		}
	}

	/// <summary>
	/// Apply fixups after changing settings that become primary file state.
	/// </summary>
	internal void RefreshState() {
		if (m_VendorSrc != null) {
			UpdatePdfBounds();
			UpdateSourceSizing(); 
		}
	}


	/// <summary>
	/// Render the image into the specified canvas with the specified settings.
	/// Returns the rectangle within which the image was rendered.
	/// </summary>
	internal ImageRect Render(Canvas iCanvas, LoadOptions iConfiguration) {
		SetCanvas(iCanvas);
		SetRenderOptions(iConfiguration);
		return Render(); 
	}


	/// <summary>
	/// Render the image into the specified canvas.
	/// Returns the rectangle within which the image was rendered.
	/// </summary>
	internal ImageRect Render(Canvas iCanvas) {
		SetCanvas(iCanvas);
		return Render(); 
	}


	/// <summary>
	/// Render the image into the current canvas with the current settings.
	/// Returns the rectangle within which the image was rendered.
	/// </summary>
	internal ImageRect Render() {

		if (GetCanvas() == null) {
			throw IGException.Create(StringTable.akyj(-1243696874));
		}
		if (GetRenderOptions() == null) {
			throw IGException.Create(StringTable.akyj(-1243696863));
		}
		// When this option condition holds, rendering is skipped and an empty rectangle is
		// returned.
		if (GetRenderOptions().nlt().mon()) {
			return new ImageRect();
		}
		ConfigureLoad();

		if (!IsTextBased()) {
			// For non-text sources, 32-bit or animated images always set this option to true.
			if (GetBitDepth() == 32 || IsAnimated()) {
				GetRenderOptions().nmj(true);
			}
		}
		ImageRect aRendering = CloneBounds();

		// This applies only when the option is on and the source has pages.
		if (GetRenderOptions().nne() && m_VendorSrc.yrb() != 0) {
			aRendering = aeh.aei.mnc(m_VendorSrc, aRendering); 
		}

		#region Compute the page dimensions matching the aspect of the source resolution

		double iPageWidth = aRendering.aexb(); double iPageHeight = aRendering.aewz();
		if (GetScaleX() != GetScaleY()) { // If aspect ratio is not 1:1, render document at that aspect ratio
			// When the horizontal and vertical resolutions differ, the page is widened by
			// ScaleY/ScaleX so square output pixels keep the source's physical aspect. For
			// example, ScaleX 72 and ScaleY 144 give a ratio of 2, so a 500-wide page renders 1000
			// wide. Only the width is changed; the height stays as the source gives it.
			double raReversed = GetScaleY()/GetScaleX(); 
			iPageWidth *= raReversed;
			aRendering.aexe(aRendering.aexd() * raReversed); 
		}
		#endregion

		// Determine the size of the artwork to render.
		bool useBounds;
		Size iDimensions = ComputeRenderSize(iPageWidth, iPageHeight, out useBounds);

		int maxImagePixelSize = AppSettings.yhw().aeok().almj();
		// The limit applies to each side separately. For example, with a limit of 10000, a 12000 x
		// 100 output is rejected.
		if (iDimensions.mnj() > maxImagePixelSize || iDimensions.mnl() > maxImagePixelSize) {
			throw IGException.Create(string.Format(StringTable.akyj(-1243696910), iDimensions.mnj(), iDimensions.mnl(), maxImagePixelSize, maxImagePixelSize));
		}

		ImageRect target = GetRenderOptions().npl(aRendering, new ImageRect(iDimensions.mnj(), iDimensions.mnl()), GetRenderOptions().nmo());
		ImageRect source = GetRenderOptions().nmy();
		CorrectLoadSize(ref source);
		ScaleToBounds(source, ref target);
		GetRenderOptions().npm(GetCanvas(), target);

		if (!GetRenderOptions().nlt().moi() & useBounds && GetRenderOptions().non() == null) { // render the page aligned towards the corner
			ImageRect boundingBox = new ImageRect(); 
			GetRenderOptions().nlt().mom(new ImageRect(0.0,0.0,iPageWidth,iPageHeight), boundingBox); 
			// The canvas is translated only when the fitted box is offset from the origin.
			if (boundingBox.aewx() != 0 || boundingBox.aewv() != 0) {
				GetCanvas().Doc.anjr.__n8cf4145b6be2324503bbfb7b(Coordinates.iyv(-boundingBox.aewx()), Coordinates.iyw(-boundingBox.aewv())); 
			}
		}

		// Text-based formats are drawn on white unless the option says otherwise.
		if (IsTextBased() && !GetRenderOptions().nmi()) {
			GetCanvas().Doc.anjl.amoz = System.Drawing.Color.White;
			GetCanvas().Doc.__n24194872138e56416659f4ec(); 
		}

		// Load image into canvas
		using (aeh.aei depth = new aeh.aei(GetImageHandle(), GetCanvas().Doc, aRendering)) {
			int renderState = GetCanvas().Doc.__n52c040f44c33eb295306eaa9(GetImageHandle(), GetRenderOptions().nmi());
			// A failed placement is tolerated for XPS; every other module type throws.
			if (renderState <= 0) {
				if (GetModuleType() != ModuleType.Xps && GetModuleType() != ModuleType.XpsAny) {
					throw IGException.Create(StringTable.akyj(-1243696970));
				}
			} else if (GetRenderOptions().nmu()) {
				LoadOptions.InterpolationType? interpolation = GetRenderOptions().nms();
				if (interpolation.HasValue) {
					object item = GetCanvas().Doc.anke[renderState];
					ImageItem annotation = item is ImageWrapper ? ((ImageWrapper)item).ampa : item as ImageItem;
					if (annotation != null) {
						double[] transformation = GetCanvas().Doc.anjr.anlj;
						// The lengths of the first two columns of the canvas transform give the x
						// and y scale factors. For example, a transform of {2,0,0,3} applied to a
						// 100 x 50 image gives 200 x 150, and the image is resampled to that size
						// with the requested interpolation. An unscaled transform leaves the image
						// untouched.
						double xNew = annotation.aned * Math.Sqrt(transformation[0] * transformation[0] + transformation[1] * transformation[1]);
						double yNew = annotation.anee * Math.Sqrt(transformation[2] * transformation[2] + transformation[3] * transformation[3]);
						if (xNew != annotation.aned || yNew != annotation.anee) {
							annotation.abwz(StringHelper.vsk(xNew), StringHelper.vsk(yNew), (ScaleMode)GetRenderOptions().nms().Value); 
						}
					}
				}
			}
		}
		return target; // this is the rectangle within which the image was rendered
	}


	/// <summary>
	/// Sets the region of the source to load, defaulting to the whole source when the region is empty.
	/// </summary>
	/// <param name="sourceCanvasBounds">Region of the source to load</param>
	private void CorrectLoadSize(ref ImageRect sourceCanvasBounds) {
		// A region with zero width or height means the whole source.
		if (sourceCanvasBounds.aexd() == 0 || sourceCanvasBounds.aexf() == 0) {
			sourceCanvasBounds = CloneBounds();
		}

		if (m_ModuleType == ModuleType.Pdf) {
			// x left, y top, x right, y bottom in image space
			m_VendorSrc.ype.anjn.anew = string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, StringTable.akyj(-1243626067),
				sourceCanvasBounds.aewx(),
				m_VendorSrc.ype.anjo.anfc - sourceCanvasBounds.aewv(),
				sourceCanvasBounds.aexb(),
				m_VendorSrc.ype.anjo.anfc - sourceCanvasBounds.aewz());
		}

		#region Force the origin to the upper left
		// The source bounds may have a nonzero origin, so the region is shifted to make the
		// upper-left corner zero.
		if (CloneBounds().aewx() != 0 || CloneBounds().aewv() != 0) {
			ImageRect rectangle = new ImageRect(sourceCanvasBounds);
			rectangle.aexh(-CloneBounds().aewx(), -CloneBounds().aewv()); 
			m_VendorSrc.amzs.anew = rectangle.aewp(); 
		} else {
			m_VendorSrc.amzs.anew = sourceCanvasBounds.aewp(); 
		}
		#endregion
	}


	/// <summary>
	/// When only part of the source is loaded, map that part onto the matching part of the target bounds.
	/// </summary>
	/// <param name="sourceCanvasBounds">Region of the source to load</param>
	/// <param name="targetBounds">Desired bounds of target</param>
	private void ScaleToBounds(ImageRect sourceCanvasBounds, ref ImageRect targetBounds) {
		ImageRect fullBounds = CloneBounds();
		if (sourceCanvasBounds.aexd() < fullBounds.aexd() || sourceCanvasBounds.aexf() < fullBounds.aexf()) {
			ImageRect tempRectangle = new ImageRect();
			// Each edge of the loaded sub-region is mapped proportionally into the target. For
			// example, with full bounds 0..1000, a source region from 250 to 750 and a target
			// 0..400, the result is 100..300. Values are truncated to whole pixels.
			tempRectangle.aewy((int) ((sourceCanvasBounds.aewx() - fullBounds.aewx()) / fullBounds.aexd() * targetBounds.aexd()) + targetBounds.aewx());
			tempRectangle.aexc((int) ((sourceCanvasBounds.aexb() - fullBounds.aewx()) / fullBounds.aexd() * targetBounds.aexd()) + targetBounds.aewx());
			tempRectangle.aeww((int) ((sourceCanvasBounds.aewv() - fullBounds.aewv()) / fullBounds.aexf() * targetBounds.aexf()) + targetBounds.aewv());
			tempRectangle.aexa((int) ((sourceCanvasBounds.aewz() - fullBounds.aewv()) / fullBounds.aexf() * targetBounds.aexf()) + targetBounds.aewv());
			targetBounds = tempRectangle;
		}
	}


	/// <summary>
	/// This computes the size of the canvas to use and determines if the render should be aligned to the fitted bounds.
	/// </summary>
	internal Size ComputeRenderSize(double PageWidth, double PageHeight, out bool useBounds) {

		// compute the suggested image load bounds
		ImageRect workingRectangle	= new ImageRect(0.0, 0.0, PageWidth, PageHeight);
		// When either of these option checks holds, the option's own bounds replace the page
		// rectangle.
		if (GetRenderOptions().npj() || GetRenderOptions().npk(PageWidth, PageHeight)) {
			workingRectangle		= GetRenderOptions().npl(); 
		}
		GetRenderOptions().npi(workingRectangle);

		// compute the aspect and output size using the suggested image load bounds
		Size dimensions				= GetCanvas().GetSize(workingRectangle.aexd(), workingRectangle.aexf());
		// This may change the canvas size, which is why the returned size is read back from the
		// canvas itself.
		useBounds					= GetRenderOptions().npp(GetCanvas(), dimensions, !GetRenderOptions().nmi());

		// recompute the output size using the (possibly changed) canvas size
		return new Size(GetCanvas().Width, GetCanvas().Height);
	}


	/// <summary>
	/// Get size information from a PDF.
	/// </summary>
	private ImageRect PdfBoxInfo(LoadOptions.PdfBoxType boxType) {
		if (m_Decoder.amuq == ReadModule.Pdf && m_VendorSrc.ype != null) {
			DocumentStore info = m_VendorSrc.ype;
			object entry = info.anke[info.anjf];
			Page firstPageInfo = entry as Page; 
			PageGeometry resolution = null;
			switch (boxType) {
			// When the art, bleed or trim box is missing, the crop box of the page is used
			// instead.
			case LoadOptions.PdfBoxType.Artbox:		resolution = (firstPageInfo.ArtBox != null) ? firstPageInfo.ArtBox : firstPageInfo.CropBox;	break; // artbox falls back to cropbox
			case LoadOptions.PdfBoxType.Bleedbox:	resolution = (firstPageInfo.BleedBox != null) ? firstPageInfo.BleedBox : firstPageInfo.CropBox;	break; // bleedbox falls back to cropbox
			case LoadOptions.PdfBoxType.Cropbox:	resolution = info.anjp;														break;
			case LoadOptions.PdfBoxType.Mediabox:	resolution = info.anjo;														break;
			case LoadOptions.PdfBoxType.Trimbox:	resolution = (firstPageInfo.TrimBox != null) ? firstPageInfo.TrimBox : firstPageInfo.CropBox;	break; // trimbox falls back to cropbox
			}
			if (resolution != null) {
				// x left, y top, x right, y bottom in image space
				return new ImageRect(string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, StringTable.akyj(-1243626067),
					resolution.aney,
					info.anjo.anfc - resolution.anex,
					resolution.anfa,
					info.anjo.anfc - resolution.anez));
			}
		}
		return null;
	}


	/// <summary>
	/// Sync the PDF page box with the load settings and the source size.
	/// </summary>
	internal void UpdatePdfBounds() {
		if (GetRenderOptions() != null && m_Decoder.amuq == ReadModule.Pdf && m_VendorSrc.ype != null) {
			GetRenderOptions().nmz(PdfBoxInfo(GetRenderOptions().nnk()));
			// The source size follows the selected PDF page box.
			m_VendorSrc.yps = GetRenderOptions().nmy().aexd();
			m_VendorSrc.ypt = GetRenderOptions().nmy().aexf();
		}
	}


	/// <summary>
	/// Extracts options from strings
	/// </summary>
	/// <param name="extended">The source string containing options</param>
	/// <returns>Filename with options removed</returns>
	internal string ExtractDirectives(string extended) {
		// An empty or null input yields an empty name, with no directives applied.
		if (extended == null || extended.Length == 0) {
			return string.Empty;
		}
		string[] match;
		StringBuilder retval = new StringBuilder();
		foreach (Match m in RegexParser.inw(extended)) {
			match = RegexParser.inx(m);
			if (match == null) { continue; }
			if (StringHelper.vsj(match[0], StringTable.akyj(-1244057580))) {
				SetSourceName(match[1]);
			} else if (StringHelper.vsj(match[0], StringTable.akyj(-1243697071))) {
				foreach (string type in RegexParser.inv(match[1], new char[] { ',' })) {
					// An unknown engine name in the directive throws from ExtensionToVendor, which
					// aborts construction. Names are compared in upper case.
					GetModuleList().Add(ExtensionToVendor(type));
				}
			} else {
				// Anything that is not a directive is kept, in order, as the remaining file name.
				retval.AppendFormat(StringTable.akyj(-1243720454), m.Value); // keep the rest of the filename
			}
		}

		return retval.ToString();
	}


	/// <summary>
	/// There is no filename when loading remote data, so the decoder is chosen from the extension of the supplied name,
	/// or from known names when the name has no extension.
	/// </summary>
	/// <param name="filename">Filename</param>
	private void Vendor_SetDecoder(string filename) {
		string aolExtension = Path.GetExtension(filename); 
		if (filename == null || aolExtension == null) {
			throw IGException.Create(StringTable.akyj(-1243697073));
		}
		// A name without an extension is matched against known names to infer one. If nothing
		// matches, the extension stays empty.
		if (aolExtension.Length == 0) {
			if (StringHelper.vsj(filename, StringTable.akyj(-1243697041)) || StringHelper.vsj(filename, StringTable.akyj(-1243697142)) || StringHelper.vsj(filename, StringTable.akyj(-1243721482))) {
				aolExtension = StringTable.akyj(-1243719462);
			} else if (StringHelper.vsj(filename, StringTable.akyj(-1243627502)) || StringHelper.vsj(filename, StringTable.akyj(-1243855580))) {
				aolExtension = StringTable.akyj(-1244047380);
			} else if (StringHelper.vsj(filename, StringTable.akyj(-1243697095)) || StringHelper.vsj(filename, StringTable.akyj(-1244048326))) {
				aolExtension = StringTable.akyj(-1244048362);
			} else if (StringHelper.vsj(filename, StringTable.akyj(-1243627464)) || StringHelper.vsj(filename, StringTable.akyj(-1244057698)) || StringHelper.vsj(filename, StringTable.akyj(-1244048384))) {
				aolExtension = StringTable.akyj(-1244048357);
			} else if (StringHelper.vsj(filename, StringTable.akyj(-1243697114)) || StringHelper.vsj(filename, StringTable.akyj(-1243696170)) || StringHelper.vsj(filename, StringTable.akyj(-1243696186))) {
				aolExtension = StringTable.akyj(-1243749917);
			} else if (StringHelper.vsj(filename, StringTable.akyj(-1243696144)) || StringHelper.vsj(filename, StringTable.akyj(-1243696160)) || StringHelper.vsj(filename, StringTable.akyj(-1243623326))) {
				aolExtension = StringTable.akyj(-1243749953);
			} else if (StringHelper.vsj(filename, StringTable.akyj(-1243830145)) || StringHelper.vsj(filename, StringTable.akyj(-1243696240)) || StringHelper.vsj(filename, StringTable.akyj(-1243623396))) {
				aolExtension = StringTable.akyj(-1243750023);
			} else if (StringHelper.vsj(filename, StringTable.akyj(-1243696255)) || StringHelper.vsj(filename, StringTable.akyj(-1243696207)) || StringHelper.vsj(filename, StringTable.akyj(-1243696223))) {
				aolExtension = StringTable.akyj(-1243750007);
			} else if (StringHelper.vsj(filename, StringTable.akyj(-1243830194)) || StringHelper.vsj(filename, StringTable.akyj(-1243696293)) || StringHelper.vsj(filename, StringTable.akyj(-1243859041))) {
				aolExtension = StringTable.akyj(-1243750067);
			} else if (StringHelper.vsj(filename, StringTable.akyj(-1243696308)) || StringHelper.vsj(filename, StringTable.akyj(-1243696259)) || StringHelper.vsj(filename, StringTable.akyj(-1243696274))) {
				aolExtension = StringTable.akyj(-1243750063);
			} else if (StringHelper.vsj(filename, StringTable.akyj(-1243830178)) || StringHelper.vsj(filename, StringTable.akyj(-1243696359)) || StringHelper.vsj(filename, StringTable.akyj(-1243696375))) {
				aolExtension = StringTable.akyj(-1243750012);
			} else if (StringHelper.vsj(filename, StringTable.akyj(-1243696381)) || StringHelper.vsj(filename, StringTable.akyj(-1243696333)) || StringHelper.vsj(filename, StringTable.akyj(-1243721470))) {
				aolExtension = StringTable.akyj(-1243721380);
			} else if (StringHelper.vsj(filename, StringTable.akyj(-1243696349)) || StringHelper.vsj(filename, StringTable.akyj(-1243696429)) || StringHelper.vsj(filename, StringTable.akyj(-1243721528))) {
				aolExtension = StringTable.akyj(-1243719322);
			}
		}
		// When an extension was found or inferred, it becomes the source name used to select the
		// decoder; otherwise the full name is used.
		SetSourceName((aolExtension.Length > 0) ? aolExtension : filename);
	}


	/// <summary>
	/// Sync the source bounds at the current resolution.
	/// </summary>
	internal void UpdateSourceSizing() {
		if (m_VendorSrc != null) {
			if (m_VendorSrc.amzt.anfb > 0 && m_VendorSrc.amzt.anfc > 0) {
				bool isVector				= (GetRenderOptions() != null && IsTextBased());
				double resolutionX			= (isVector && GetRenderOptions().nna().HasValue) ? 
											  	GetRenderOptions().nna().Value : GetScaleX();
				double resolutionY			= (isVector && GetRenderOptions().nnc().HasValue) ? 
												GetRenderOptions().nnc().Value : GetScaleY();
				// The source size here is in points, 72 to the inch, and becomes pixels at the
				// chosen resolution. For example, a 612 x 792 point page at 144 dpi gives 1224 x
				// 1584. For text-based sources, an explicit resolution in the render options
				// overrides the source's own scale.
				m_Resolution				= new ImageRect(m_VendorSrc.amzt.aney * resolutionX / 72.0,
														m_VendorSrc.amzt.anez * resolutionY / 72.0,
														m_VendorSrc.amzt.anfb * resolutionX / 72.0,
														m_VendorSrc.amzt.anfc * resolutionY / 72.0);
			} else {
				// The source has no point size, so the pixel size is used. For text-based sources
				// it is rescaled by the requested resolution over the current one. For example,
				// 800 pixels at 96 dpi with 192 requested gives 1600.
				m_Resolution		 		= new ImageRect(0.0, 0.0, m_VendorSrc.amzl, m_VendorSrc.amzm);
				if (GetRenderOptions() != null && IsTextBased()) {
					if (GetRenderOptions().nna().HasValue) {
						double resolutionX	= GetScaleX();
						m_Resolution.aewy(m_Resolution.aewx() * GetRenderOptions().nna().Value / resolutionX);
						m_Resolution.aexc(m_Resolution.aexb() * GetRenderOptions().nna().Value / resolutionX);
					}
					if (GetRenderOptions().nnc().HasValue) {
						double resolutionY	= GetScaleY();
						m_Resolution.aeww(m_Resolution.aewv() * GetRenderOptions().nnc().Value / resolutionY);
						m_Resolution.aexa(m_Resolution.aewz() * GetRenderOptions().nnc().Value / resolutionY);
					}
				}
			}
		}
	}


	/// <summary>
	/// Get the underlying image handle.
	/// </summary>
	internal ImageHandle GetImageHandle() { return m_VendorSrc; }


	/// <summary>
	/// Get the underlying decoder in use.
	/// </summary>
	internal RenderContext GetRenderContext() { return m_Decoder; }


	/// <summary>
	/// Get the load and render settings.
	/// </summary>
	internal LoadOptions GetRenderOptions() {
		return m_Configuration;
	}


	/// <summary>
	/// Set the load and render settings.
	/// </summary>
	internal void SetRenderOptions(LoadOptions value) {
		m_Configuration = value;
	}


	/// <summary>
	/// Get the canvas into which the image is rendered.
	/// </summary>
	internal Canvas GetCanvas() {
		return m_Canvas;
	}


	/// <summary>
	/// Set the canvas into which the image is rendered.
	/// </summary>
	internal void SetCanvas(Canvas value) {
		m_Canvas = value;
	}


	/// <summary>
	/// Returns true if the decoder allows engines to be chosen from the file extension.
	/// </summary>
	private bool CanUseExtensionAlgorithm() {
		return GetRenderContext().pva(ProbeFlag.Extension) || GetRenderContext().pva(ProbeFlag.FileName);
	}
}
