/*
 * Opens a System.Configuration configuration from a recorded user path, a given file, a given
 * object or the application's own config, and makes sure it holds an IGConfigSection. The section
 * is read from the file's raw XML when the file has one, or otherwise taken from or added to the
 * configuration's sections. Each constructor runs LoadConfig and then LoadSection under the lock,
 * and Reload repeats the same sequence for the current file path. Save writes the configuration
 * back to disk. Sections that are new, or that were loaded without the complete read order, get
 * default module read orders.
 */
using System;
using System.Configuration;
using System.IO;
using System.Xml;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.ImageGlue.Internal.Config;

internal sealed class ConfigManager {

	/// <summary>
	/// Stays null only when LoadConfig could not open any configuration; LoadSection then builds a
	/// detached section, and Reload and Save return false.
	/// </summary>
	private Configuration _rConfig=null;
	private IGConfigSection _rConfigSection=null;
	/// <summary>
	/// Set by GetConfigFile when a recorded path is valid, and by a reporting Save; IsDirty returns
	/// it unchanged.
	/// </summary>
	private bool _bSaving=false;
	private object _rLock=new object();

	/// <summary>
	/// When no usable recorded path exists, GetConfigFile returns null, and File.Exists(null) is
	/// false, so LoadConfig falls back to the application's own configuration.
	/// </summary>
	public ConfigManager(bool fUserConfig) {
		lock(_rLock) {
			LoadConfig(GetConfigFile(fUserConfig),true);
			LoadSection();
		}
	}

	/// <summary>
	/// fReportOnMiss is false, so the mapped configuration is opened even if the file does not
	/// exist yet.
	/// </summary>
	public ConfigManager(string sConfigFile) {
		
		if (sConfigFile==null)		throw IGException.Create(StringTable.GetString(1990434237));

		lock(_rLock) {
			LoadConfig(sConfigFile,false);
			LoadSection();
		}
	}

	public ConfigManager(Configuration config) { 

		if (config==null)		throw IGException.Create(StringTable.GetString(1990434267));
		
		lock(_rLock) {
			_rConfig=config;
			LoadSection();
		}
	}

	/// <summary>
	/// Reopens the configuration from its current FilePath, which discards unsaved in-memory
	/// changes. If reopening throws, _rConfig is left null, the exception is reported, and false is
	/// returned.
	/// </summary>
	public bool Reload(bool fReport) {

		bool fReturn=false;

		if (_rConfig==null)		return fReturn;

		try {

			lock(_rLock) {
				_rConfigSection=null;
				string sFile=_rConfig.FilePath;
				_rConfig=null;
				LoadConfig(sFile,false);
				LoadSection();
				fReturn=true;
				if (fReport)		LicenseCheck.DeleteValue(StringTable.GetString(1990433802));
			}

		} catch(Exception e) {
			AppPaths.ReportException(String.Format(StringTable.GetString(1990433832),e.Message));
		}

		return fReturn;
	}

	public bool Save(bool fReport) {

		bool fReturn=false;

		if (_rConfig==null)		return fReturn;

		try {

			lock(_rLock) {

				try {
					// The section has an empty shared property collection only while saving. The
					// finally block resets it to null even when the save throws.
					_rConfigSection.SetSharedProperties(new ConfigurationPropertyCollection());
					// Modified writes only the changes to an existing file, while Full writes
					// every setting when there is no file yet.
					_rConfig.Save(_rConfig.HasFile?ConfigurationSaveMode.Modified:ConfigurationSaveMode.Full);
				} finally {
					_rConfigSection.SetSharedProperties(null);
				}

				fReturn=true;
				if (fReport) {
					// Stores the path under the same value that GetConfigFile reads, so a later
					// ConfigManager(true) opens this file.
					LicenseCheck.SetValue(StringTable.GetString(1990433802),GetFilePath());
					_bSaving=true;
				}
			}

		} catch(Exception e) {
			AppPaths.ReportException(String.Format(StringTable.GetString(1990433873),e.Message));
		}

		return fReturn;
	}

	public IGConfigSection GetSection() {
		return _rConfigSection;
	}

	public string GetFilePath() {
		if (_rConfig!=null)		return _rConfig.FilePath;
		return String.Empty;
	}

	/// <summary>
	/// Four outcomes are possible. With no configuration, the section is detached. If the file
	/// exists and holds the section, the section is deserialized from the raw XML and
	/// re-registered. If the file exists but lacks the section, EnsureSection runs. If there is no
	/// file, EnsureSection also runs.
	/// </summary>
	private void LoadSection() {

		if (_rConfig==null) {
			_rConfigSection=CreateNewSection();
			return;
		}

		if (_rConfig.HasFile && File.Exists(_rConfig.FilePath)) {

			using (MemoryStream mem=new MemoryStream(File.ReadAllBytes(_rConfig.FilePath))) { // Don't hold to the file handle.

				string sFileConfig=GetConfigFileSection(mem);

				if (sFileConfig==null || sFileConfig.Length==0) {

					try {
						EnsureSection();
						return;
					} catch(Exception e) {
						throw IGException.Create(string.Format(StringTable.GetString(1990433919),
							_rConfig.FilePath,GetConfigSectionName(typeof(IGConfigSection)),typeof(IGConfigSection).AssemblyQualifiedName,e.Message),e);
					}

				}

				_rConfigSection=new IGConfigSection();

				using (XmlReader xRead=XmlReader.Create(new StringReader(sFileConfig))) {

					// A section that cannot be deserialized is replaced by fresh defaults instead
					// of failing. A successful load is upgraded with fLoadedOverride true, so only
					// missing keys are added.
					if (!_rConfigSection.TryDeserialize(xRead)) {
						_rConfigSection=CreateNewSection();
					} else {
						UpgradeConfig(_rConfigSection.GetPrimaryElement(),true);
					}

				}

				try {
					// The old registration is removed first so that adding the deserialized
					// section does not collide with the name the file already declares.
					_rConfig.Sections.Remove(StringTable.GetString(1990646566));
					_rConfig.Sections.Add(StringTable.GetString(1990646566),_rConfigSection);
					return;
				} catch (Exception e) {
					throw IGException.Create(StringTable.GetString(1990434019),e);
				}
			}
		}

		try {
			EnsureSection();
		} catch(Exception e) {
			throw IGException.Create(string.Format(StringTable.GetString(1990431505),
				GetConfigSectionName(typeof(IGConfigSection)),typeof(IGConfigSection).AssemblyQualifiedName,e.Message),e);
		}
	}

	/// <summary>
	/// Reuses the section already registered under the fixed name, and creates and registers a
	/// default one only when none is found.
	/// </summary>
	private void EnsureSection() {
		if (_rConfig==null)		return;
		_rConfigSection=(IGConfigSection)_rConfig.Sections[StringTable.GetString(1990646566)];
		if(_rConfigSection==null) {
			_rConfigSection=CreateNewSection();
			_rConfig.Sections.Add(StringTable.GetString(1990646566),_rConfigSection);
		}
	}

	private IGConfigSection CreateNewSection() {
		IGConfigSection rSection=new IGConfigSection();
		// MachineToLocalUser lets the section be defined at any level from machine config down to
		// a local user config file.
		rSection.SectionInformation.AllowExeDefinition=ConfigurationAllowExeDefinition.MachineToLocalUser;
		UpgradeConfig(rSection.GetPrimaryElement(),false);
		return rSection;
	}

	/// <summary>
	/// Opens the given path as a mapped exe config when the file exists or when fReportOnMiss is
	/// false. Otherwise it opens the application's own config, and any failure there is swallowed,
	/// leaving _rConfig as it was.
	/// </summary>
	private void LoadConfig(string sPath,bool fReportOnMiss) {

		if (File.Exists(sPath) || !fReportOnMiss) {

			ExeConfigurationFileMap map=new ExeConfigurationFileMap();
			map.ExeConfigFilename=sPath;
			_rConfig=ConfigurationManager.OpenMappedExeConfiguration(map,ConfigurationUserLevel.None);

		} else {

			try {
				_rConfig=ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			} catch {;}

		}
	}

	public bool IsDirty() {
		return _bSaving;
	}

	private string GetConfigFile(bool fUseUserProfile) {

		string sPath=null;

		if (fUseUserProfile) {

			sPath=LicenseCheck.GetValue(StringTable.GetString(1990433802));
			
			if (String.IsNullOrEmpty(sPath)) {
				sPath=null;
			} else if (!File.Exists(sPath)) {
				try {
					LicenseCheck.DeleteValue(StringTable.GetString(1990433802));
					AppPaths.ReportException(StringTable.GetString(1990431609));
				} catch {
					AppPaths.ReportException(StringTable.GetString(1990431663));
				}
				sPath=null;
			}

		}

		// True only when a recorded path survived the checks above.
		_bSaving=sPath!=null;

		return sPath;
	}

	/// <summary>
	/// Returns the OuterXml of the section element directly under the document root. It returns
	/// null when the element is absent or when loading the XML throws.
	/// </summary>
	private static string GetConfigFileSection(Stream uConfigFile) {
		
		try {

			XmlDocument docConfig=new XmlDocument();
			// A null resolver keeps the document from fetching any external DTDs or entities.
			docConfig.XmlResolver=null;

			// Rewinds the stream so that loading always starts from the first byte.
			uConfigFile.Position=0;

			docConfig.Load(uConfigFile);

			XmlNode nSection=docConfig.DocumentElement.SelectSingleNode(StringTable.GetString(1990646566));
			return (nSection==null)?null:nSection.OuterXml;

		} catch {
			return null;
		}
	}
	
	private static string GetConfigSectionName(Type required) {
		// Builds the type's full name, a separator from the string table, and the assembly's
		// simple name; it is used only in error messages.
		return required.FullName+StringTable.GetString(1990520718)+required.Assembly.GetName().Name;
	}

	/// <summary>
	/// When a loaded section already has the full read order item, it is left alone. Otherwise each
	/// group of keys gets its module order wherever it is missing, and then the full read order
	/// item is added. For a new section, fLoadedOverride is false, so every key counts as missing
	/// and all of them are added.
	/// </summary>
	private void UpgradeConfig(ElementCollection config,bool fLoadedOverride) { 

		// A loaded configuration that already holds the full read order needs no changes.

		ConfigItem rFormats=fLoadedOverride?config[StringTable.GetString(1990288288)]:null;

		if (rFormats!=null)		return;

		// All the keys passed in one call share a single CodecList instance.
		AddMissingOrder(config,fLoadedOverride,new ReadModule[] {ReadModule.Default,ReadModule.Wic},
			1990209408,1990209348,1990209326,1990209359);

		AddMissingOrder(config,fLoadedOverride,new ReadModule[] {ReadModule.Tiff,ReadModule.Default},
			1990209362,1990209428);

		AddMissingOrder(config,fLoadedOverride,new ReadModule[] {ReadModule.DigitalNative,ReadModule.Default},
			1990431718);

		AddMissingOrder(config,fLoadedOverride,new ReadModule[] {ReadModule.Photoshop,ReadModule.Default},
			1990433785);

		AddMissingOrder(config,fLoadedOverride,new ReadModule[] {ReadModule.Pdf,ReadModule.Default},
			1990498608);

		AddMissingOrder(config,fLoadedOverride,new ReadModule[] {ReadModule.Eps,ReadModule.Default},
			1990499018,1990433782);

		AddMissingOrder(config,fLoadedOverride,new ReadModule[] {ReadModule.QuickTimeMovie,ReadModule.Default},
			1990431721,1990331958,1990331978);

		AddMissingOrder(config,fLoadedOverride,new ReadModule[] {ReadModule.Jbig2,ReadModule.Default},
			1990431740,1990431239);

		AddMissingOrder(config,fLoadedOverride,new ReadModule[] {ReadModule.ImageMagick,ReadModule.Jpeg2000,ReadModule.Default},
			1990433296,1990431252);

		AddMissingOrder(config,fLoadedOverride,new ReadModule[] {ReadModule.Default,ReadModule.Gdi},
			1990209381,1990209307);

		AddMissingOrder(config,fLoadedOverride,new ReadModule[] {ReadModule.Text,ReadModule.Default},
			1990648510,1990431263);

		AddMissingOrder(config,fLoadedOverride,new ReadModule[] {ReadModule.FlashPix,ReadModule.Default},
			1990431266);

		CodecList oOrder=CreateOrder(ReadModule.Default,ReadModule.Eps,ReadModule.Pdf,
			ReadModule.DigitalNative,ReadModule.Tiff,ReadModule.Photoshop,
			ReadModule.Svg,ReadModule.SwfVector,ReadModule.Xps,ReadModule.FlashPix,
			ReadModule.Jbig2,ReadModule.Wic,ReadModule.ImageMagick,ReadModule.OpenOffice);
		config.AddItem(new ConfigItem(StringTable.GetString(1990288288),oOrder));
	}

	/// <summary>
	/// The first pass marks missing keys, and the list is only built if at least one key is
	/// missing. For example, if a loaded section has the first key but not the second, only the
	/// second key is added.
	/// </summary>
	private static void AddMissingOrder(ElementCollection config,bool fLoadedOverride,ReadModule[] modules,params int[] keys) {

		bool[] missing=new bool[keys.Length];
		bool fAnyMissing=false;

		for (int i=0;i<keys.Length;i++) {
			missing[i]=(fLoadedOverride?config[StringTable.GetString(keys[i])]:null)==null;
			if (missing[i])		fAnyMissing=true;
		}

		if (!fAnyMissing)		return;

		CodecList oOrder=CreateOrder(modules);

		for (int i=0;i<keys.Length;i++) {
			if (missing[i])		config.AddItem(new ConfigItem(StringTable.GetString(keys[i]),oOrder));
		}
	}

	/// <summary>
	/// Modules are added in argument order, so the array order is the read order.
	/// </summary>
	private static CodecList CreateOrder(params ReadModule[] modules) {
		CodecList oOrder=new CodecList();
		foreach (ReadModule module in modules) {
			oOrder.Add(new ModuleConfigElement(module));
		}
		return oOrder;
	}
}
