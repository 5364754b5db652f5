/*
 * Wraps a ConfigurationStore in public facade classes for image-extension settings, disabled
 * import modules, size limits and operation-log settings. XConfig holds the store and reads or
 * writes its config section on every property access instead of caching values. Changes therefore
 * take effect on the store at once, reach disk only through Save, and can be replaced by Refresh.
 * XConfigImage wraps an ExtensionElement and XConfigImageModule wraps a ModuleConfigEntry; their
 * internal Image and Module properties hand those underlying objects back to XConfig when entries
 * are added. XConfigOperationLog reads and writes the same store as the XConfig that created it.
 */
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;

namespace WebAlvetor.ImageGlue7.Config {
	/// <summary>ImageGlue configuration settings.</summary>
	[Category("Component"), Description("ImageGlue configuration settings.")]
	public sealed class XConfig {
		/// <summary>
		/// The single store behind every settings property here, and behind each
		/// XConfigOperationLog handed out by OperationLog.
		/// </summary>
		internal ConfigurationStore mConfig;

		/// <summary>
		/// Wraps a store the caller already owns, so this instance and that owner see and change
		/// the same settings.
		/// </summary>
		internal XConfig(ConfigurationStore inConfig) { 
			mConfig = inConfig;
		}

		/// <summary>XConfig constructor.</summary>
		[Category("Operation"), Description("XConfig constructor.")]
		public XConfig() {
			// Behaves the same as XConfig(true).
			mConfig = new ConfigurationStore(true);
		}

		/// <summary>XConfig constructor.</summary>
		[Category("Operation"), Description("XConfig constructor.")]
		public XConfig(bool useRegistrySettings) {
			mConfig = new ConfigurationStore(useRegistrySettings);
		}

		/// <summary>XConfig constructor.</summary>
		[Category("Operation"), Description("XConfig constructor.")]
		public XConfig(string inPath) {
			mConfig = new ConfigurationStore(inPath);
		}

		/// <summary>XConfig constructor.</summary>
		[Category("Operation"), Description("XConfig constructor.")]
		public XConfig(Configuration inConfiguration) {
			mConfig = new ConfigurationStore(inConfiguration);
		}


		/// <summary>Refresh settings by reading the configuration file.</summary>
		[Category("Operation"), Description("Refresh settings by reading the configuration file.")]
		public void Refresh() { 
			// Same as Refresh(false).
			Refresh(false);
		}

		/// <summary>Refresh settings by reading the configuration file.</summary>
		[Category("Operation"), Description("Refresh settings by reading the configuration file.")]
		public void Refresh(bool deleteDefaultSettings) { 
			mConfig.ReloadConfiguration(deleteDefaultSettings);
		}


		/// <summary>Save settings to file.</summary>
		[Category("Operation"), Description("Save settings to file.")]
		public bool Save() {
			// Same as Save(false).
			return Save(false);
		}

		/// <summary>Save settings to file.</summary>
		[Category("Operation"), Description("Save settings to file.")]
		public bool Save(bool setAsDefaultSettings) {
			return mConfig.SaveConfiguration(setAsDefaultSettings);
		}

		/// <summary>Whether registry settings are used.</summary>
		[Category("Settings"), Description("The file path.")]
		public bool UsingRegistry { 
			get {
				return mConfig.IsUsingCustomFile();
			}
		}

		/// <summary>The file path.</summary>
		[Category("Settings"), Description("The file path.")]
		public string FilePath { 
			get {
				return mConfig.GetConfigFilePath();
			}
		}

		/// <summary>The image configurations.</summary>
		[Category("Settings"), Description("The image configurations.")]
		public IDictionary<string, XConfigImage> Images { 
			get { 
				// Builds a new dictionary on each call, keyed by extension. Adding or removing
				// keys in the result does not touch the store. The XConfigImage values wrap the
				// stored ExtensionElement objects, so setting their properties does.
				// Dictionary.Add throws if two elements report the same extension.
				Dictionary<string, XConfigImage> images = new Dictionary<string, XConfigImage>();

				foreach (ExtensionElement image in mConfig.GetConfigSection().GetExtensions()) { 
					images.Add(image.Extension, new XConfigImage(image));
				}

				return images;
			}
			set { 
				// Clears all stored extensions before adding the new ones, so the result holds
				// only the given values. The dictionary keys are not used; each entry is stored
				// under its XConfigImage's own Extension.
				mConfig.GetConfigSection().GetExtensions().ClearElements();

				foreach (XConfigImage image in value.Values) {
					mConfig.GetConfigSection().GetExtensions().AddElement(image.Image);
				}
			}
		}

		/// <summary>Add an image to the Images collection.</summary>
		[Category("Operation"), Description("Add an image to the Images collection.")]
		public void AddImage(XConfigImage inImage) {
			// A null image is rejected before any lookup or change is made.
			if (inImage == null) { throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42396581)); }

			// Gives replace-on-add behaviour: an entry with the same extension is removed first,
			// so the collection keeps one entry per extension. Adding "jpg" twice leaves only the
			// second element.
			if (mConfig.GetConfigSection().GetExtensions()[inImage.Extension] != null) { 
				RemoveImage(inImage.Extension); 
			}

			// Stores the wrapped element itself, so later edits through the same XConfigImage
			// change the stored entry.
			mConfig.GetConfigSection().GetExtensions().AddElement(inImage.Image);
		}

		/// <summary>Add an image to the Images collection.</summary>
		[Category("Operation"), Description("Add an image to the Images collection.")]
		public void AddImage(string inExtension, IEnumerable<XImageLoadOptions.ModuleType> inImageModules) {
			// Checks run in order (null extension, empty extension, null module list) and each
			// throws an IGException; nothing is changed until all three pass.
			if (inExtension == null) { throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42340359)); }
			if (inExtension.Length == 0) { throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42340396)); }
			if (inImageModules == null) { throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42341365)); }

			if (mConfig.GetConfigSection().GetExtensions()[inExtension] != null) { 
				RemoveImage(inExtension); 
			}

			// Adds a fresh element, then looks it up again by extension to fill its modules. The
			// Clear makes the module list hold exactly the given modules, in enumeration order,
			// whatever the new element started with.
			mConfig.GetConfigSection().GetExtensions().AddElement(new ExtensionElement(inExtension));
			mConfig.GetConfigSection().GetExtensions()[inExtension].ImportModules.Clear();

			foreach (XImageLoadOptions.ModuleType mod in inImageModules) {
				// The cast from the public ModuleType to ImportModuleKind carries the numeric
				// value across, so the two enums must keep matching values.
				mConfig.GetConfigSection().GetExtensions()[inExtension].ImportModules.Add(new ModuleConfigEntry((ImportModuleKind)mod));
			}
		}

		/// <summary>Remove an image from the Images collection.</summary>
		[Category("Operation"), Description("Remove an image from the Images collection.")]
		public void RemoveImage(string inExtension) {
			if (inExtension == null) { throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42340359)); }
			if (inExtension.Length == 0) { throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42340396)); }

			// After validation, removing an extension that is not stored does nothing.
			if (mConfig.GetConfigSection().GetExtensions()[inExtension] != null) { 
				mConfig.GetConfigSection().GetExtensions().RemoveElement(inExtension);
			}
		}

		/// <summary>The disabled image import modules.</summary>
		[Category("Settings"), Description("The disabled image import modules.")]
		public IEnumerable<XConfigImageModule> DisabledImportModules { 
			get { 
				// Returns a snapshot list whose items wrap the stored ModuleConfigEntry objects;
				// adding to or removing from the list does not change the store.
				List<XConfigImageModule> modules = new List<XConfigImageModule>();

				foreach (ModuleConfigEntry module in mConfig.GetConfigSection().GetDisabledImportModules()) {
					modules.Add(new XConfigImageModule(module));
				}

				return modules;
			}
			set {
				// Replaces the whole disabled list: existing entries are cleared before the new
				// ones are added in enumeration order.
				mConfig.GetConfigSection().GetDisabledImportModules().Clear();

				foreach (XConfigImageModule module in value) { 
					mConfig.GetConfigSection().GetDisabledImportModules().Add(module.Module);
				}
			}
		}

		/// <summary>The maximum image size, in pixels.</summary>
		[Category("Settings"), Description("The maximum image size, in pixels.")]
		public int MaxSize { 
			get { 
				// Reads straight from the config section, so a value set earlier is returned even
				// before Save.
				return mConfig.GetConfigSection().GetMaxSize();
			}
			set {
				mConfig.GetConfigSection().SetMaxSize(value);
			}
		}

		/// <summary>Max size of a text file, in characters.</summary>
		[Category("Settings"), Description("Max size of a text file, in characters.")]
		public int MaxTxtFile { 
			get { 
				return mConfig.GetConfigSection().GetMaxTextFileSize();
			}
			set {
				mConfig.GetConfigSection().SetMaxTextFileSize(value);
			}
		}

		/// <summary>Settings for logging Canvas operations.</summary>
		[Category("Settings"), Description("Settings for logging Canvas operations.")]
		public XConfigOperationLog OperationLog { 
			get { 
				// Creates a new wrapper on each access. All of them share mConfig, so a value set
				// through one is seen through any other.
				return new XConfigOperationLog(mConfig);
			}
		}
	}



	/// <summary>The configuration class for images.</summary>
	[Category("Component"), Description("The configuration class for images.")]
	public sealed class XConfigImage {
		/// <summary>
		/// The ExtensionElement that XConfig stores when this image is added; property setters edit
		/// it in place.
		/// </summary>
		private ExtensionElement mImage;

		/// <summary>
		/// Used by XConfig.Images to wrap elements that are already stored, so edits reach the live
		/// configuration.
		/// </summary>
		internal XConfigImage(ExtensionElement inImage) {
			mImage = inImage;
		}

		/// <summary>XConfigImage constructor.</summary>
		[Category("Operation"), Description("XConfigImage constructor.")]
		public XConfigImage(string inExtension) {
			mImage = new ExtensionElement(inExtension);
		}

		/// <summary>XConfigImage constructor.</summary>
		[Category("Operation"), Description("XConfigImage constructor.")]
		public XConfigImage(string inExtension, IEnumerable<XConfigImageModule> inModules) {
			// Copies the given module entries into a new collection for the element; the entries
			// themselves are shared, not copied.
			mImage = new ExtensionElement(inExtension, GetModules(inModules));
		}

		/// <summary>The image file extension.</summary>
		[Category("Settings"), Description("The image file extension.")]
		public string Extension { 
			get {
				return mImage.Extension;
			}
			set {
				mImage.Extension = value;
			}
		}
		
		/// <summary>The image file import module.</summary>
		[Category("Settings"), Description("The image file import module.")]
		public IEnumerable<XConfigImageModule> ImportModules { 
			get { 
				return GetModules();
			}
			set { 
				// Swaps in a new collection holding the same ModuleConfigEntry objects that the
				// given wrappers hold.
				mImage.ImportModules = GetModules(value);
			}
		}

		internal ExtensionElement Image { 
			get { 
				return mImage;
			}
			set { 
				mImage = value;
			}
		}


		/// <summary>
		/// Turns wrappers back into their underlying entries for an ExtensionElement.
		/// </summary>
		private ConfigElementCollection GetModules(IEnumerable<XConfigImageModule> inModules) {
			ConfigElementCollection modules = new ConfigElementCollection();

			foreach (XConfigImageModule module in inModules) { 
				modules.Add(module.Module);
			}

			return modules;
		}

		/// <summary>
		/// Snapshot of the element's modules as wrappers; changing the returned list does not
		/// change the element.
		/// </summary>
		private IEnumerable<XConfigImageModule> GetModules() {
			List<XConfigImageModule> modules = new List<XConfigImageModule>();

			foreach (ModuleConfigEntry module in mImage.ImportModules) { 
				modules.Add(new XConfigImageModule(module));
			}

			return modules;
		}
	}



	/// <summary>The configuration class for image modules.</summary>
	[Category("Component"), Description("The configuration class for image modules.")]
	public sealed class XConfigImageModule {
		private ModuleConfigEntry mModule;

		/// <summary>
		/// Wraps an existing entry, so setting ModuleType changes that entry wherever it is stored.
		/// </summary>
		internal XConfigImageModule(ModuleConfigEntry inModule) {
			mModule = inModule;
		}

		/// <summary>XConfigImageModule constructor.</summary>
		[Category("Operation"), Description("XConfigImageModule constructor.")]
		public XConfigImageModule(XImageLoadOptions.ModuleType inModType) {
			// Casts to ImportModuleKind by numeric value, the same mapping AddImage uses.
			mModule = new ModuleConfigEntry((ImportModuleKind)inModType);
		}

		/// <summary>The module name.</summary>
		[Category("Settings"), Description("The module name.")]
		public string Name {
			get { 
				return mModule.ModuleName;
			}
		}

		/// <summary>The module type.</summary>
		[Category("Settings"), Description("The module type.")]
		public XImageLoadOptions.ModuleType ModuleType { 
			get { 
				// The reverse cast of the setter, so a type set here reads back unchanged.
				return (XImageLoadOptions.ModuleType)mModule.ModuleType;
			}
			set { 
				mModule.ModuleType = (ImportModuleKind)value;
			}
		}

		internal ModuleConfigEntry Module { 
			get { 
				return mModule;
			}
			set { 
				mModule = value;
			}
		}
	}



	/// <summary>Configuration Values for Canvas operation logging.</summary>
	[Category("Component"), Description("Configuration Values for Canvas operation logging.")]
	public sealed class XConfigOperationLog {
		/// <summary>
		/// Shared with the creating XConfig; nothing is copied, so values reach disk only when that
		/// XConfig's Save is called.
		/// </summary>
		private ConfigurationStore mConfig;

		internal XConfigOperationLog(ConfigurationStore inConfig) {
			mConfig = inConfig;
		}

		/// <summary>Whether to log operations.</summary>
		[Category("Settings"), Description("Whether to log operations.")]
		public bool Logging { 
			get { 
				// Each log property goes through GetOperationLog on every access and never keeps
				// the section object.
				return mConfig.GetConfigSection().GetOperationLog().Logging;
			}
			set { 
				mConfig.GetConfigSection().GetOperationLog().Logging = value;
			}
		}

		/// <summary>The minimum log time, in milliseconds.</summary>
		[Category("Settings"), Description("The minimum log time, in milliseconds.")]
		public int MinTime { 
			get { 
				return mConfig.GetConfigSection().GetOperationLog().MinTime;
			}
			set { 
				mConfig.GetConfigSection().GetOperationLog().MinTime = value;
			}
		}

		/// <summary>The directory where log files are stored.</summary>
		[Category("Settings"), Description("The directory where log files are stored.")]
		public string Directory { 
			get { 
				return mConfig.GetConfigSection().GetOperationLog().Directory;
			}
			set { 
				mConfig.GetConfigSection().GetOperationLog().Directory = value;
			}
		}

		/// <summary>The maximum size of log files, in bytes.</summary>
		[Category("Settings"), Description("The maximum size of log files, in bytes.")]
		public int MaxFileSize { 
			get { 
				return mConfig.GetConfigSection().GetOperationLog().MaxFileSize;
			}
			set { 
				mConfig.GetConfigSection().GetOperationLog().MaxFileSize = value;
			}
		}

		/// <summary>The save as log file.</summary>
		[Category("Settings"), Description("The save as log file.")]
		public string SaveAsFile { 
			get { 
				return mConfig.GetConfigSection().GetOperationLog().SaveAsFile;
			}
			set { 
				mConfig.GetConfigSection().GetOperationLog().SaveAsFile = value;
			}
		}

		/// <summary>The operation log file.</summary>
		[Category("Settings"), Description("The operation log file.")]
		public string OperationFile { 
			get { 
				return mConfig.GetConfigSection().GetOperationLog().OperationFile;
			}
			set { 
				mConfig.GetConfigSection().GetOperationLog().OperationFile = value;
			}
		}

		/// <summary>The canvas log file.</summary>
		[Category("Settings"), Description("The canvas log file.")]
		public string CanvasFile { 
			get { 
				return mConfig.GetConfigSection().GetOperationLog().CanvasFile;
			}
			set { 
				mConfig.GetConfigSection().GetOperationLog().CanvasFile = value;
			}
		}
	}
}
