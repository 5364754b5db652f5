/*
 * Opens, reloads and saves a .NET Configuration that carries an IGConfigSection. The configuration
 * comes from a remembered custom file path, an explicit path or a supplied Configuration object.
 * Each constructor opens the configuration and then calls LoadSection, which adds a default
 * section of module entries when none is present. The remembered path is kept in ImageGlueSettings
 * under one key: SaveConfiguration can record it and ReloadConfiguration can remove it. Reload and
 * save run under a lock on syncRoot, log failures to the event log and return false instead of
 * throwing.
 */
using System;
using System.Configuration;
using System.IO;
using System.Xml;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.ImageGlue.Internal.Config;

internal sealed partial class ConfigurationStore
{
	private Configuration configuration;
	private IGConfigSection section;
	private bool usingCustomFile;
	private object syncRoot = new object();

	public ConfigurationStore(bool useCustomFile)
	{
		lock (syncRoot) {
			// With useCustomFile, the remembered path is tried first. A null or missing path lets
			// OpenConfiguration fall back to the application's own configuration.
			OpenConfiguration(GetCustomConfigPath(useCustomFile), true);
			LoadSection();
		}
	}

	public ConfigurationStore(string path)
	{
		if (path == null) {
			throw IGException.Create(ManifestStrings.ResolveString(-42398573));
		}
		lock (syncRoot) {
			OpenConfiguration(path, false);
			LoadSection();
		}
	}

	public ConfigurationStore(Configuration configuration)
	{
		if (configuration == null) {
			throw IGException.Create(ManifestStrings.ResolveString(-42398475));
		}
		lock (syncRoot) {
			this.configuration = configuration;
			LoadSection();
		}
	}

	public bool ReloadConfiguration(bool clearCustomFile)
	{
		bool result = false;
		if (configuration == null) {
			return result;
		}
		try {
			lock (syncRoot) {
				// The fields are cleared before reopening. If reopening throws, configuration
				// stays null, and every later reload or save returns false at once.
				section = null;
				string path = configuration.FilePath;
				configuration = null;
				OpenConfiguration(path, false);
				LoadSection();
				result = true;
				if (clearCustomFile) {
					ImageGlueSettings.RemoveValue(ManifestStrings.ResolveString(-42398428));
				}
			}
		} catch (Exception ex) {
			AppEnvironment.WriteEventLog(string.Format(ManifestStrings.ResolveString(-42398458), ex.Message));
		}
		return result;
	}

	public bool SaveConfiguration(bool rememberFile)
	{
		bool result = false;
		if (configuration == null) {
			return result;
		}
		try {
			lock (syncRoot) {
				try {
					// A new property collection is given to SetThreadProperties only while Save
					// runs. Passing null in finally resets it even when Save throws.
					section.SetThreadProperties(new ConfigurationPropertyCollection());
					// A configuration that already has a file saves only modified settings; one
					// without a file is written in full.
					configuration.Save(configuration.HasFile ? ConfigurationSaveMode.Modified : ConfigurationSaveMode.Full);
				} finally {
					section.SetThreadProperties(null);
				}
				result = true;
				if (rememberFile) {
					ImageGlueSettings.SetValue(ManifestStrings.ResolveString(-42398428), GetConfigFilePath());
					usingCustomFile = true;
				}
			}
		} catch (Exception ex) {
			AppEnvironment.WriteEventLog(string.Format(ManifestStrings.ResolveString(-42398337), ex.Message));
		}
		return result;
	}

	public IGConfigSection GetConfigSection()
	{
		return section;
	}

	public string GetConfigFilePath()
	{
		if (configuration != null) {
			return configuration.FilePath;
		}
		return string.Empty;
	}

	private void LoadSection()
	{
		if (configuration == null) {
			return;
		}
		section = (IGConfigSection)configuration.Sections[ManifestStrings.ResolveString(-42186232)];
		// When the configuration has no such section, a default one is built and added in memory.
		// It is written out when the configuration is saved.
		if (section == null) {
			section = CreateDefaultSection();
			configuration.Sections.Add(ManifestStrings.ResolveString(-42186232), section);
		}
	}

	private IGConfigSection CreateDefaultSection()
	{
		IGConfigSection newSection = new IGConfigSection();
		// MachineToLocalUser lets the section be defined in machine, application, roaming-user and
		// local-user files.
		newSection.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
		AddDefaultModules(newSection.GetExtensions(), false);
		return newSection;
	}

	private void OpenConfiguration(string path, bool fallBackToApplication)
	{
		// An existing file, or any path when fallback is off, opens as a mapped exe configuration.
		// A missing or null path with fallback on opens the application's configuration instead,
		// and if that fails, configuration stays null.
		if (File.Exists(path) || !fallBackToApplication) {
			ExeConfigurationFileMap map = new ExeConfigurationFileMap();
			map.ExeConfigFilename = path;
			configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
			return;
		}
		try {
			configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
		} catch {
		}
	}

	public bool IsUsingCustomFile()
	{
		return usingCustomFile;
	}

	private string GetCustomConfigPath(bool useCustomFile)
	{
		string path = null;
		if (useCustomFile) {
			path = ImageGlueSettings.GetValue(ManifestStrings.ResolveString(-42398428));
			// An empty stored value means no custom file. A stored path whose file is gone is
			// removed from the settings, logged, and also treated as none.
			if (string.IsNullOrEmpty(path)) {
				path = null;
			} else if (!File.Exists(path)) {
				try {
					ImageGlueSettings.RemoveValue(ManifestStrings.ResolveString(-42398428));
					AppEnvironment.WriteEventLog(ManifestStrings.ResolveString(-42401193));
				} catch {
					AppEnvironment.WriteEventLog(ManifestStrings.ResolveString(-42401151));
				}
				path = null;
			}
		}
		usingCustomFile = path != null;
		return path;
	}

	private static string ExtractSectionXml(Stream stream)
	{
		try {
			XmlDocument document = new XmlDocument();
			// With no resolver, external entities and DTDs are not fetched. Any failure, or a
			// missing element, gives null.
			document.XmlResolver = null;
			stream.Position = 0L;
			document.Load(stream);
			XmlNode node = document.DocumentElement.SelectSingleNode(ManifestStrings.ResolveString(-42186232));
			return node == null ? null : node.OuterXml;
		} catch {
			return null;
		}
	}

	private static string GetQualifiedTypeName(Type type)
	{
		// Joins the type's full name and its assembly's simple name with a resolved separator.
		return type.FullName + ManifestStrings.ResolveString(-42041696) + type.Assembly.GetName().Name;
	}

	private void AddDefaultModules(ElementCollection elements, bool checkExisting)
	{
		// With checkExisting, the whole method does nothing once the entry named by the final
		// group's id exists.
		if (checkExisting && !(elements[ManifestStrings.ResolveString(-42208626)] is null)) {
			return;
		}
		AddModules(elements, checkExisting, new[] { ImportModuleKind.Default, ImportModuleKind.Wic },
			-42287442, -42287510, -42287616, -42287519);
		AddModules(elements, checkExisting, new[] { ImportModuleKind.Tiff, ImportModuleKind.Default },
			-42287492, -42287430);
		AddModules(elements, checkExisting, new[] { ImportModuleKind.DigitalNative, ImportModuleKind.Default },
			-42401080);
		AddModules(elements, checkExisting, new[] { ImportModuleKind.Photoshop, ImportModuleKind.Default },
			-42399017);
		AddModules(elements, checkExisting, new[] { ImportModuleKind.Pdf, ImportModuleKind.Default },
			-42072034);
		AddModules(elements, checkExisting, new[] { ImportModuleKind.Eps, ImportModuleKind.Default },
			-42071068, -42399016);
		AddModules(elements, checkExisting, new[] { ImportModuleKind.QuickTimeMovie, ImportModuleKind.Default },
			-42401081, -42426600, -42426524);
		AddModules(elements, checkExisting, new[] { ImportModuleKind.Jbig2, ImportModuleKind.Default },
			-42401070, -42400983);
		AddModules(elements, checkExisting, new[] { ImportModuleKind.ImageMagick, ImportModuleKind.Jpeg2000, ImportModuleKind.Default },
			-42398914, -42400966);
		AddModules(elements, checkExisting, new[] { ImportModuleKind.Default, ImportModuleKind.Gdi },
			-42287541, -42287563);
		AddModules(elements, checkExisting, new[] { ImportModuleKind.Text, ImportModuleKind.Default },
			-42175600, -42400975);
		AddModules(elements, checkExisting, new[] { ImportModuleKind.FlashPix, ImportModuleKind.Default },
			-42401012);
		// This group ignores checkExisting, because the early return above already covers the case
		// where its entry exists.
		AddModules(elements, false, new[] {
				ImportModuleKind.Default, ImportModuleKind.Eps, ImportModuleKind.Pdf, ImportModuleKind.DigitalNative,
				ImportModuleKind.Tiff, ImportModuleKind.Photoshop, ImportModuleKind.Svg, ImportModuleKind.SwfVector,
				ImportModuleKind.Xps, ImportModuleKind.FlashPix, ImportModuleKind.Jbig2, ImportModuleKind.Wic,
				ImportModuleKind.ImageMagick, ImportModuleKind.OpenOffice },
			-42208626);
	}

	/// <summary>
	/// Each name gets its own ExtensionElement, but all names added in one call receive the same
	/// modules instance. That instance is built on the first name not skipped, so a call whose
	/// names all exist creates nothing.
	/// </summary>
	private static void AddModules(ElementCollection elements, bool checkExisting, ImportModuleKind[] kinds, params int[] nameIds)
	{
		ConfigElementCollection modules = null;
		foreach (int nameId in nameIds) {
			string name = ManifestStrings.ResolveString(nameId);
			if (checkExisting && !(elements[name] is null)) {
				continue;
			}
			if (modules == null) {
				modules = new ConfigElementCollection();
				foreach (ImportModuleKind kind in kinds) {
					modules.Add(new ModuleConfigEntry(kind));
				}
			}
			elements.AddElement(new ExtensionElement(name, modules));
		}
	}
}
