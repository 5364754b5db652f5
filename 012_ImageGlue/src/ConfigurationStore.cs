/*
 * Loads and saves the "imageGlue" section through System.Configuration. Each constructor obtains a
 * Configuration from one of four sources: a path remembered in ConfigLog, an explicit path, the
 * running executable's config, or a supplied object. ReadSection then fills section: it pulls the
 * imageGlue element straight from the file's XML, deserializes it with almb, adds missing codec
 * entries and re-registers the result in config.Sections. When there is no file or no such
 * element, it uses the section already registered, or a default one. Constructors, Reload and Save
 * hold the instance's syncRoot while they replace config and section.
 */
using System;
using System.Configuration;
using System.IO;
using System.Xml;
using WebAlvetor.ImageGlue.Internal.Config;

internal sealed class ConfigurationStore
{
	/// <summary>
	/// Stays null when opening the executable's config fails; ReadSection then builds a default
	/// section, and Reload and Save return false.
	/// </summary>
	private Configuration config;

	private IGConfigSection section;
	/// <summary>
	/// True when the path came from ConfigLog, or after Save(true).
	/// </summary>
	private bool savedToDefault;
	private object syncRoot = new object();

	/// <summary>
	/// With true, the path is read from ConfigLog. With false, or when no usable path is stored,
	/// the path is null, File.Exists fails and the executable's config is opened instead.
	/// </summary>
	public ConfigurationStore(bool useSavedDefault)
	{
		lock(syncRoot)
		{
			OpenConfiguration(GetTargetAppConfig(useSavedDefault), true);
			ReadSection();
		}
	}

	public ConfigurationStore(string appConfigTarget)
	{
		if (appConfigTarget == null)
		{
			throw WebAlvetor.ImageGlue.Internal.IGException.Create("The application configuration path is null.");
		}

		lock(syncRoot)
		{
			// No fallback here, so a path to a missing file is still mapped; ReadSection then
			// finds no file and takes the registered or default section.
			OpenConfiguration(appConfigTarget, false);
			ReadSection();
		}
	}

	public ConfigurationStore(Configuration configuration)
	{
		if (configuration == null)
		{
			throw WebAlvetor.ImageGlue.Internal.IGException.Create("The configuration is null.");
		}

		lock(syncRoot)
		{
			config = configuration;
			ReadSection();
		}
	}

	public bool Reload(bool saveToDefault)
	{
		bool success = false;

		if(config == null)
		{
			return success;
		}

		try
		{

			lock(syncRoot)
			{
				// Both fields are cleared before reopening, so if the reopen throws they stay
				// null: the message goes to AppSettings.yhe, GetSection returns null and
				// GetFilePath returns empty.
				section = null;
				string targetAppConfig = config.FilePath;
				config = null;

				OpenConfiguration(targetAppConfig, false);
				ReadSection();

				success = true;

				if(saveToDefault)
				{
					// Uses the same ConfigLog.eor call that GetTargetAppConfig makes when it
					// resets an invalid stored path.
					ConfigLog.eor("TargetAppConfig");
				}
			}
		}
		catch(Exception ex)
		{
			AppSettings.yhe(string.Format("Cannot access the application configuration: {0}", ex.Message));
		}

		return success;
	}

	public bool Save(bool overwrite)
	{
		bool result = false;

		if(config == null)
		{
			return result;
		}

		try
		{
			lock(syncRoot)
			{
				try
				{
					// alme receives an empty collection only for the duration of the save, and the
					// finally block sets it back to null even if Save throws.
					section.alme(new ConfigurationPropertyCollection());
					// Modified is used when the config has a file; otherwise Full, so a new file
					// receives every setting.
					config.Save(config.HasFile ? ConfigurationSaveMode.Modified : ConfigurationSaveMode.Full);
				}
				finally
				{
					section.alme(null);
				}

				result = true;

				if(overwrite)
				{
					// Remembers this file's path so that a later ConfigurationStore(true) reopens
					// it.
					ConfigLog.eot("TargetAppConfig", GetFilePath());
					savedToDefault = true;
				}
			}
		}
		catch(Exception ex)
		{
			AppSettings.yhe(string.Format("Cannot save to the application configuration: {0}", ex.Message));
		}

		return result;
	}

	public IGConfigSection GetSection()
	{
		return section;
	}

	public string GetFilePath()
	{
		if(config != null)
		{
			return config.FilePath;
		}
		// Empty rather than null when there is no configuration.
		return string.Empty;
	}

	/// <summary>
	/// Read config section from provided configuration file.
	/// </summary>
	private void ReadSection()
	{
		if(config == null)
		{
			section = CreateDefaultSection();
		}
		else if(config.HasFile && File.Exists(config.FilePath))
		{
			using MemoryStream readStream = new MemoryStream(File.ReadAllBytes(config.FilePath));
			// Reads from an in-memory copy of the file's bytes.
			string newSectionXml = ReadSectionXml(readStream);

			// Not ours.
			if ((newSectionXml == null) || (newSectionXml.Length == 0))
			{
				// Reached when the file has no imageGlue element, or its XML fails to load, since
				// ReadSectionXml returns null on any error. A failure here is rethrown with the
				// path and the section type name.
				try
				{
					ReadExistingSection();
					return;
				}
#pragma warning disable CA1031 // Do not catch general exception types
				catch (Exception ex)
				{
					throw WebAlvetor.ImageGlue.Internal.IGException.Create(string.Format("About to overwrite the configuration file {0} with section {1} ({2}): {3}", config.FilePath, GetSectionTypeName(typeof(IGConfigSection)), typeof(IGConfigSection).AssemblyQualifiedName, ex.Message), ex);
				}
#pragma warning restore CA1031 // Do not catch general exception types
			}

			// Read XML into the section.
			section = new IGConfigSection();
			// If almb fails, a full default section is used. If it succeeds, AddDefaultCodecs adds
			// only the codec entries that are absent.
			using (XmlReader initializationReader = XmlReader.Create(new StringReader(newSectionXml)))
			{
				// We failed, use the default.
				if (!section.almb(initializationReader))
				{
					section = CreateDefaultSection();
				}
				else
				{
					AddDefaultCodecs(section.almf(), true);
				}
			}

			try
			{
				// Add the section to the configuration
				config.Sections.Remove("imageGlue");
				// Removing first means the freshly read section replaces any section already
				// registered under the same name instead of colliding with it in Add.
				config.Sections.Add("imageGlue", section);
			}
#pragma warning disable CA1031 // Do not catch general exception types
			catch (Exception ex)
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Create("The configuration file is broken.", ex);
			}
#pragma warning restore CA1031 // Do not catch general exception types
		}
		else
		{
			// There is no file on disk, so only a section already registered in config can be
			// used.
			try
			{
				ReadExistingSection();
			}
#pragma warning disable CA1031 // Do not catch general exception types
			catch (Exception ex)
			{
				throw WebAlvetor.ImageGlue.Internal.IGException.Create(string.Format("Bad configuration file for section {0} ({1}): {2}", GetSectionTypeName(typeof(IGConfigSection)), typeof(IGConfigSection).AssemblyQualifiedName, ex.Message), ex);
			}
#pragma warning restore CA1031 // Do not catch general exception types
		}
	}

	/// <summary>
	/// Read config section from existing class.
	/// </summary>
	private void ReadExistingSection()
	{
		if(config == null)
		{
			return;
		}

		// A section of another type registered under this name makes the cast throw, and the
		// callers wrap that exception.
		section = (IGConfigSection)config.Sections["imageGlue"];

		// Configuration not inside this section.
		if (section == null)
		{
			section = CreateDefaultSection();
			// Registering the default means a later Save writes it out.
			config.Sections.Add("imageGlue", section);
		}
	}

	/// <summary>
	/// Get default class configuration.
	/// </summary>
	/// <returns>Default config section.</returns>
	private IGConfigSection CreateDefaultSection()
	{
		IGConfigSection newConfig = new IGConfigSection();
		// Lets the section be defined at machine, executable and user configuration levels.
		newConfig.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
		AddDefaultCodecs(newConfig.almf(), false);
		return newConfig;
	}

	private void OpenConfiguration(string targetAppConfig, bool fallbackToDefault)
	{
		// An existing file, or a caller that forbids fallback, gets a mapped configuration.
		// Otherwise the executable's own config is opened, and any failure leaves config
		// unchanged.
		if (File.Exists(targetAppConfig) || !fallbackToDefault)
		{
			ExeConfigurationFileMap configFile = new ExeConfigurationFileMap();
			configFile.ExeConfigFilename = targetAppConfig;
			config = ConfigurationManager.OpenMappedExeConfiguration(configFile, ConfigurationUserLevel.None);
		}
		else
		{
			try
			{
				config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			}
#pragma warning disable CA1031 // Do not catch general exception types
			catch { }
#pragma warning restore CA1031 // Do not catch general exception types
		}
	}

	public bool WasSaved()
	{
		return savedToDefault;
	}

	/// <summary>
	/// Only a stored path that exists survives. An empty value gives null, and a stale path is also
	/// cleared in ConfigLog, with the outcome logged.
	/// </summary>
	private string GetTargetAppConfig(bool saveToDefault)
	{
		string appConfigTarget = null;
		if (saveToDefault)
		{
			appConfigTarget = ConfigLog.eos("TargetAppConfig");

			// Target not set.
			if (string.IsNullOrEmpty(appConfigTarget))
			{
					appConfigTarget = null;
			}
			else if(!File.Exists(appConfigTarget))
			{
				try
				{
					ConfigLog.eor("TargetAppConfig");
					AppSettings.yhe("The target application configuration value is invalid and has been reset.");
				}
#pragma warning disable CA1031 // Do not catch general exception types
				catch
				{
					AppSettings.yhe("Could not reset the target application configuration value.");
				}
#pragma warning restore CA1031 // Do not catch general exception types
				appConfigTarget = null;
			}
		}

		savedToDefault = (appConfigTarget != null);

		return appConfigTarget;
	}

	private static string ReadSectionXml(Stream stream)
	{
		try
		{
			XmlDocument document = new XmlDocument();
			// With no resolver, loading does not fetch external resources that the file
			// references.
			document.XmlResolver = null;
			stream.Position = 0;
			document.Load(stream);
			// Only a direct child of the root element named imageGlue counts, and its full markup
			// is returned.
			XmlNode sectionNode = document.DocumentElement.SelectSingleNode("imageGlue");
			return sectionNode == null ? null : sectionNode.OuterXml;
		}
#pragma warning disable CA1031 // Do not catch general exception types
		catch
		{
			return null;
		}
#pragma warning restore CA1031 // Do not catch general exception types
	}

	private static string GetSectionTypeName(Type type)
	{
		// Full type name, then a comma and the assembly's simple name.
		return type.FullName + ", " + type.Assembly.GetName().Name;
	}

	/// <summary>
	/// With checkIfMissing false, every lookup is null and every default is added. With true, an
	/// existing ImageGlueUnderlying entry stops everything; otherwise each named entry is added
	/// only if absent.
	/// </summary>
	private void AddDefaultCodecs(FormatTable destList, bool checkIfMissing)
	{
		// Check for existing entries.
		CodecSection targetFont = (checkIfMissing ? destList["ImageGlueUnderlying"] : null);

		// If the order entry is set, no defaults.
		if(targetFont != null)
		{
			return;
		}

		targetFont = (checkIfMissing ? destList["wic1"] : null);
		CodecSection targetGif = (checkIfMissing ? destList["wic2"] : null);
		CodecSection targetThird = (checkIfMissing ? destList["wic3"] : null);
		CodecSection targetFourth = (checkIfMissing ? destList["wic4"] : null);

		if(targetFont == null || targetGif == null || targetThird == null || targetFourth == null)
		{
			// One CodecList instance is shared by every name added in the group, here Default
			// followed by Wic; if only wic2 is missing, only wic2 is added.
			CodecList hybeta = new CodecList();
			hybeta.akou(new CodecEntry(ReadModule.Default));
			hybeta.akou(new CodecEntry(ReadModule.Wic));
			if(targetFont == null)
			{
				destList.akom(new CodecSection("wic1", hybeta));
			}
			if(targetGif == null)
			{
				destList.akom(new CodecSection("wic2", hybeta));
			}
			if(targetThird == null)
			{
				destList.akom(new CodecSection("wic3", hybeta));
			}
			if(targetFourth == null)
			{
				destList.akom(new CodecSection("wic4", hybeta));
			}
		}

		targetFont = (checkIfMissing ? destList["tiff1"] : null);
		targetGif = (checkIfMissing ? destList["tiff2"] : null);

		if(targetFont == null || targetGif == null)
		{
			CodecList hybeta = new CodecList();
			hybeta.akou(new CodecEntry(ReadModule.Tiff));
			hybeta.akou(new CodecEntry(ReadModule.Default));
			if(targetFont == null)
			{
				destList.akom(new CodecSection("tiff1", hybeta));
			}
			if(targetGif == null)
			{
				destList.akom(new CodecSection("tiff2", hybeta));
			}
		}

		targetFont = (checkIfMissing ? destList["digitalnative"] : null);
		if(targetFont == null)
		{
			CodecList hybeta = new CodecList();
			hybeta.akou(new CodecEntry(ReadModule.DigitalNative));
			hybeta.akou(new CodecEntry(ReadModule.Default));
			destList.akom(new CodecSection("digitalnative", hybeta));
		}

		targetFont = (checkIfMissing ? destList["photoshop"] : null);
		if(targetFont == null)
		{
			CodecList hybeta = new CodecList();
			hybeta.akou(new CodecEntry(ReadModule.Photoshop));
			hybeta.akou(new CodecEntry(ReadModule.Default));
			destList.akom(new CodecSection("photoshop", hybeta));
		}

		targetFont = (checkIfMissing ? destList["pdf"] : null);
		if(targetFont == null)
		{
			CodecList hybeta = new CodecList();
			hybeta.akou(new CodecEntry(ReadModule.Pdf));
			hybeta.akou(new CodecEntry(ReadModule.Default));
			destList.akom(new CodecSection("pdf", hybeta));
		}

		targetFont = (checkIfMissing ? destList["eps1"] : null);
		targetGif = (checkIfMissing ? destList["eps2"] : null);
		if(targetFont == null || targetGif == null)
		{
			CodecList hybeta = new CodecList();
			hybeta.akou(new CodecEntry(ReadModule.Eps));
			hybeta.akou(new CodecEntry(ReadModule.Default));
			if(targetFont == null)
			{
				destList.akom(new CodecSection("eps1", hybeta));
			}
			if(targetGif == null)
			{
				destList.akom(new CodecSection("eps2", hybeta));
			}
		}

		targetFont = (checkIfMissing ? destList["quicktime1"] : null);
		targetGif = (checkIfMissing ? destList["quicktime2"] : null);
		targetThird = (checkIfMissing ? destList["quicktime3"] : null);
		if(targetFont == null || targetGif == null || targetThird == null)
		{
			CodecList hybeta = new CodecList();
			hybeta.akou(new CodecEntry(ReadModule.QuickTimeMovie));
			hybeta.akou(new CodecEntry(ReadModule.Default));
			if(targetFont == null)
			{
				destList.akom(new CodecSection("quicktime1", hybeta));
			}
			if(targetGif == null)
			{
				destList.akom(new CodecSection("quicktime2", hybeta));
			}
			if(targetThird == null)
			{
				destList.akom(new CodecSection("quicktime3", hybeta));
			}
		}

		targetFont = (checkIfMissing ? destList["jbig2a"] : null);
		targetGif = (checkIfMissing ? destList["jbig2b"] : null);
		if(targetFont == null || targetGif == null)
		{
			CodecList hybeta = new CodecList();
			hybeta.akou(new CodecEntry(ReadModule.Jbig2));
			hybeta.akou(new CodecEntry(ReadModule.Default));
			if(targetFont == null)
			{
				destList.akom(new CodecSection("jbig2a", hybeta));
			}
			if(targetGif == null)
			{
				destList.akom(new CodecSection("jbig2b", hybeta));
			}
		}

		targetFont = (checkIfMissing ? destList["jpeg2000a"] : null);
		targetGif = (checkIfMissing ? destList["jpeg2000b"] : null);
		if(targetFont == null || targetGif == null)
		{
			CodecList hybeta = new CodecList();
			// The jpeg2000 lists put ImageMagick before Jpeg2000, then Default.
			hybeta.akou(new CodecEntry(ReadModule.ImageMagick));
			hybeta.akou(new CodecEntry(ReadModule.Jpeg2000));
			hybeta.akou(new CodecEntry(ReadModule.Default));
			if(targetFont == null)
			{
				destList.akom(new CodecSection("jpeg2000a", hybeta));
			}
			if(targetGif == null)
			{
				destList.akom(new CodecSection("jpeg2000b", hybeta));
			}
		}

		targetFont = (checkIfMissing ? destList["gdi1"] : null);
		targetGif = (checkIfMissing ? destList["gdi2"] : null);
		if(targetFont == null || targetGif == null)
		{
			CodecList hybeta = new CodecList();
			// The gdi lists put Default first, unlike most groups.
			hybeta.akou(new CodecEntry(ReadModule.Default));
			hybeta.akou(new CodecEntry(ReadModule.Gdi));
			if(targetFont == null)
			{
				destList.akom(new CodecSection("gdi1", hybeta));
			}
			if(targetGif == null)
			{
				destList.akom(new CodecSection("gdi2", hybeta));
			}
		}

		targetFont = (checkIfMissing ? destList["text1"] : null);
		targetGif = (checkIfMissing ? destList["text2"] : null);
		if(targetFont == null || targetGif == null)
		{
			CodecList hybeta = new CodecList();
			hybeta.akou(new CodecEntry(ReadModule.Text));
			hybeta.akou(new CodecEntry(ReadModule.Default));
			if(targetFont == null)
			{
				destList.akom(new CodecSection("text1", hybeta));
			}
			if(targetGif == null)
			{
				destList.akom(new CodecSection("text2", hybeta));
			}
		}

		targetFont = (checkIfMissing ? destList["flashpix"] : null);
		if(targetFont == null)
		{
			CodecList hybeta = new CodecList();
			hybeta.akou(new CodecEntry(ReadModule.FlashPix));
			hybeta.akou(new CodecEntry(ReadModule.Default));
			destList.akom(new CodecSection("flashpix", hybeta));
		}

		// Added whenever the early return was not taken. Because 683 checks for this entry, its
		// presence on a later pass skips all defaults.
		CodecList hybetaEntry = new CodecList();
		hybetaEntry.akou(new CodecEntry(ReadModule.Default));
		hybetaEntry.akou(new CodecEntry(ReadModule.Eps));
		hybetaEntry.akou(new CodecEntry(ReadModule.Pdf));
		hybetaEntry.akou(new CodecEntry(ReadModule.DigitalNative));
		hybetaEntry.akou(new CodecEntry(ReadModule.Tiff));
		hybetaEntry.akou(new CodecEntry(ReadModule.Photoshop));
		hybetaEntry.akou(new CodecEntry(ReadModule.Svg));
		hybetaEntry.akou(new CodecEntry(ReadModule.SwfVector));
		hybetaEntry.akou(new CodecEntry(ReadModule.Xps));
		hybetaEntry.akou(new CodecEntry(ReadModule.FlashPix));
		hybetaEntry.akou(new CodecEntry(ReadModule.Jbig2));
		hybetaEntry.akou(new CodecEntry(ReadModule.Wic));
		hybetaEntry.akou(new CodecEntry(ReadModule.ImageMagick));
		hybetaEntry.akou(new CodecEntry(ReadModule.OpenOffice));
		destList.akom(new CodecSection("ImageGlueUnderlying", hybetaEntry));
	}
}
