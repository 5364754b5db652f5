/*
 * Loads, caches, reloads and saves the image-reading configuration section kept in a .NET
 * configuration file, and keeps a machine-wide default file path in the registry. Each constructor
 * first obtains a Configuration object: from the registry default path, an explicit path, the
 * application's exe or web configuration, or one the caller supplies. InitSection then builds
 * mSection from it. If the file on disk holds the section element, that XML is deserialized
 * directly and swapped into the configuration; otherwise the section comes through the
 * configuration API, and a default with extension-to-module mappings is created when none is
 * declared. Refresh reopens the same path, Save writes it back and can register it in the
 * registry; both hold the instance lock and log failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;
using System.Security.Permissions;
using System.Web.Configuration;
using WebAlvetor.ABCpdf8;

namespace WebAlvetor.ImageGlue.Internal.Config
{
    /// <summary>
    /// Provides an object model to work with web.config ImageGlue 7 section.
    /// </summary>
    /// <remarks>
    /// Please note that IGConfig object caches ImageGlue 7 section. If you change the configuration 
    /// externally, you should ask ImageGlue to refresh the configuration (by using the Refresh method).
    /// You should only create one instance of IGConfig.
	/// </remarks>
    internal sealed class IGConfig
    {
        #region Non-serialized fields
        private const int MutexTimeoutSeconds = 5;
        /// <summary>
        /// The open configuration the section belongs to. It stays null if the registry-based
        /// constructor finds neither an exe nor a web configuration; InitSection then builds an
        /// in-memory default section, and Refresh and Save return false.
        /// </summary>
        private Configuration mConfiguration;
        /// <summary>
        /// Cached section model returned by Values. Only the constructors and Refresh rebuild it,
        /// so edits made to the file from outside are not seen until Refresh runs.
        /// </summary>
        private IGConfigSection mSection;
        /// <summary>
        /// True when the configuration path came from the registry default, or after Save
        /// registered this file as the default.
        /// </summary>
        private bool mUsingRegistry;
        /// <summary>
        /// Per-instance lock that serializes construction, Refresh and Save; the property getters
        /// read the fields without taking it.
        /// </summary>
        private object mLock = new object();
        #endregion
        #region Constructors
        #region IGConfig()
        /// <summary>
        /// Initializes a new instance of the IGConfig class.
        /// </summary>
        public IGConfig(bool inUseRegistrySettings)
        {
            lock (mLock)
            {
                // If the registry is consulted and holds a path to an existing file, that file is
                // opened. Otherwise DefaultConfigFile yields null, and CreateConfiguration falls
                // back to the exe or web configuration.
                CreateConfiguration(DefaultConfigFile(inUseRegistrySettings), true);
                InitSection();
            }
        }
        #endregion
        #region IGConfig(string)
		/// <summary>
		/// Initializes a new instance of the IGConfig class loading configuration from specified path.
		/// </summary>
		/// <param name="inPath"></param>
        public IGConfig(string inPath)
        {
			// Null is rejected up front; any other path is accepted, including one with no file
			// behind it.
			if (inPath == null)
			{
				throw IGException.Create("Argument cannot be null: inPath");
			}
            lock (mLock)
            {
                // useDefault is false, so this path is opened as a mapped exe configuration even
                // when no file exists there, with no fallback to the application configuration.
                CreateConfiguration(inPath, false);
                InitSection();
            }
        }
        #endregion
        #region IGConfig(Configuration)
        /// <summary>
        /// Initializes a new instance of the IGConfig class using an open configuration.
        /// </summary>
        /// <remarks>
        /// <para>Applications may pass non-null inConfiguration value to reuse open configuration.</para>
		/// <para>Check <see cref="Values"/> to see which properties are available.</para>
        /// </remarks>
        /// <exception cref="IGException">Argument inConfiguration cannot be null</exception>
        public IGConfig(Configuration inConfiguration)
        {
			if (inConfiguration == null)
			{
				throw IGException.Create("Argument cannot be null: inConfiguration");
			}
			lock (mLock)
			{
				// The caller's Configuration is used as is: Save writes through it, while Refresh
				// replaces it with a newly opened configuration for the same file path.
				mConfiguration = inConfiguration;
				InitSection();
			}
        }
        #endregion
        #endregion
        #region Public properties
        #region Refresh()
        /// <summary>
		/// Refreshes configuration by reading the most recent data from configuration file.
        /// </summary>
        /// <returns>True if configuration was refreshed successfuly; otherwize false.</returns>
        public bool Refresh(bool deleteDefaultSettings)
        {
            bool retVal = false;
            // Without an open configuration there is no file path to reopen, so the method reports
            // false.
            if (mConfiguration == null) return retVal;
            try
            {
                lock (mLock)
                {
					// The section and configuration are dropped before reopening so InitSection
					// reads the file as it is now. The path is captured first because it is
					// reachable only through the old configuration.
					mSection = null;
					string path = mConfiguration.FilePath;
					mConfiguration = null;
                    // useDefault is false, so the same path is reopened even if the file has since
                    // been deleted.
                    CreateConfiguration(path, false);
                    InitSection();
                    retVal = true;
					// The registry entry is deleted only after the reload succeeded. If Delete
					// throws, for example because the value is absent, the catch logs it, but
					// retVal is already true, so the method still returns true.
					if (deleteDefaultSettings)
					{
						RegistryDefaultSettings.Delete();
					}
                }
            }
            catch (Exception e) {
				// Failures reach the event log, not the caller; the return value tells whether the
				// reload got as far as setting retVal.
				IGSettings.Log(
					string.Format("Cannot refresh configuration: {0}.", e.Message)
					);
				return retVal;
            }
            return retVal;
        }
        #endregion
		#region Save()
		/// <summary>
		/// Persists configuration model to the disk. This method may only work in ASP.NET environments.
		/// </summary>
		/// <returns>True if configuration was saved; otherwise false.</returns>
        public bool Save(bool setAsDefaultSettings)
        {
            bool retVal = false;
            // Without an open configuration there is nothing to write, so the method reports
            // false.
            if (mConfiguration == null) return retVal;
            try
            {
                lock (mLock)
                {
                    // A configuration with no backing file is written in full so every property is
                    // persisted; an existing file only receives the values that changed.
                    if (!mConfiguration.HasFile) {
                        mConfiguration.Save(ConfigurationSaveMode.Full);
                    }
                    else
                    {
                        mConfiguration.Save(ConfigurationSaveMode.Modified);
                    }
                    retVal = true;
                    // The path is registered only after the save succeeded, so a failed save does
                    // not register it. Afterwards, instances created with registry settings
                    // enabled open this file, and mUsingRegistry reports true for this instance.
                    if (setAsDefaultSettings)
                    {
                        RegistryDefaultSettings.Write(this.FilePath);
						mUsingRegistry = true;
                    }
                }
            }
            catch (Exception e)
            {
                IGSettings.Log(
					string.Format("Cannot save configuration: {0}.", e.Message)
					);
                return retVal;
            }
            return retVal;
        }
        #endregion
        #region Values property
        /// <summary>
        /// Gets configuration section model.
        /// </summary>
        public IGConfigSection Values
        {
            // Holds whatever InitSection last built. Refresh clears it first, so it stays null if
            // a reload throws before InitSection finishes.
            get { return mSection; }
        }
        #endregion
		#region FilePath property
        public string FilePath
        {
            // Returns an empty string instead of null when no configuration is open.
            get { return mConfiguration != null ? mConfiguration.FilePath : ""; }
        }
		#endregion
        #endregion
        #region Private methods
        #region InitSection()
        private void InitSection()
        {
			// No configuration could be opened, so the section exists only in memory and has no
			// file to be saved into.
			if (mConfiguration == null)
			{
				mSection = CreateDefaultSection();
			}
			else
			{
				// When a real file exists, it is parsed as plain XML to look for the section
				// element as a direct child of the root element.
				if (mConfiguration.HasFile && File.Exists(mConfiguration.FilePath))
				{
					using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(mConfiguration.FilePath)))
					{
						string sectionBody = RegistryDefaultSettings.Check(ms);
						// No such child, or XML that would not parse: the configuration API is
						// used instead, and a type mismatch there is reported with the expected
						// assembly-qualified type name.
						if (sectionBody == null || sectionBody.Length == 0)
						{
							try
							{
								GetSectionFromConfiguration();
								return;
							}
							catch (Exception e)
							{
								throw new IGException(string.Format(
									"Please check configuration file {0}: type of ImageGlue7.Section should be \"{1}\". Received error: {2}",
									mConfiguration.FilePath == null ? "" : mConfiguration.FilePath,
									typeof(IGConfigSection).AssemblyQualifiedName,
									e.Message), e);
							}
						}
						// The raw element XML is deserialized into a new section; if Deserialize
						// reports failure, the built-in defaults replace the file's contents.
						mSection = new IGConfigSection();
						using (XmlReader xr = XmlReader.Create(new StringReader(sectionBody)))
						{
							if (!mSection.Deserialize(xr))
							{
								mSection = CreateDefaultSection();
							}
						}
						try
						{
							// The existing entry is removed first so Add does not collide with a
							// section of the same name. The new object then becomes the section
							// this configuration saves.
							mConfiguration.Sections.Remove(IGConfigSection.SECTION_NAME);
							mConfiguration.Sections.Add(IGConfigSection.SECTION_NAME, mSection);
						}
						catch(Exception e)
						{
							throw new IGException("Could not add section to configuration.", e);
						}
					}
				}
				else 
				{
					// Reached for configurations with no file or a file that does not exist; a
					// missing section is created with defaults and added to the configuration.
					try
					{
						GetSectionFromConfiguration();
					}
					catch (Exception e)
					{
						throw new IGException(string.Format(
							"Please check configuration file: type of ImageGlue7.Section should be \"{0}\". Received error: {1}",
							typeof(IGConfigSection).AssemblyQualifiedName,
							e.Message), e);
					}
				}
			}
        }
        #endregion
		#region GetSectionFromConfiguration()
		/// <summary>
		/// Looks the section up by name. The cast throws when the declared section has a different
		/// type, and InitSection turns that into an IGException.
		/// </summary>
		private void GetSectionFromConfiguration()
		{
			if (mConfiguration == null) return;
			mSection = (IGConfigSection) mConfiguration.Sections[IGConfigSection.SECTION_NAME];
			if (mSection == null)
			{
				mSection = CreateDefaultSection();
				// Adding the default to the configuration means a later Save writes it into the
				// file.
				mConfiguration.Sections.Add(IGConfigSection.SECTION_NAME, mSection);
			}
		}
		#endregion
		/// <summary>
		/// Builds a default section that is not yet attached to any configuration and fills it with
		/// the standard extension mappings.
		/// </summary>
		private IGConfigSection CreateDefaultSection()
		{
			var section = new IGConfigSection();
            // MachineToLocalUser lets the section be defined at machine, application, roaming-user
            // or local-user level.
            section.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
            AddDefaultImageMapping(section);
			return section;
		}
        #region CreateConfiguration()
        /// <summary>
        /// Any explicit path (useDefault false), or any path whose file exists, is opened as a
        /// mapped exe configuration. Otherwise the application's exe configuration is tried, then
        /// the web configuration. Errors from those two are swallowed, so mConfiguration may stay
        /// null.
        /// </summary>
        private void CreateConfiguration(string inPath, bool useDefault)
        {
            // File.Exists returns false for a null path, so a null registry default falls through
            // to the fallbacks.
            bool fileExists = File.Exists(inPath);
            if (fileExists || !useDefault)
            {
                ExeConfigurationFileMap map = new ExeConfigurationFileMap();
                map.ExeConfigFilename = inPath;
                // ConfigurationUserLevel.None opens the configuration that applies to all users,
                // without any per-user file.
                mConfiguration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
                return;
            }
            try { 
                    mConfiguration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None); 
                }
                catch {}
            if (mConfiguration == null)
            {
                try { mConfiguration = WebConfigurationManager.OpenWebConfiguration(null); }
                catch {}
            }
        }
		#endregion
        #region UsingRegistry property
        public bool UsingRegistry
        {
            get { return mUsingRegistry; }
        }
        #endregion
        #region DefaultConfigFile()
        /// <summary>
        /// Returns the registry default path only when requested and present, and records in
        /// mUsingRegistry whether one was found.
        /// </summary>
        private string DefaultConfigFile(bool useRegistrySettings)
        {
            string retVal = useRegistrySettings ? RegistryDefaultSettings.Read() : null;
            mUsingRegistry = retVal != null;
            return retVal;
        }
        #endregion
        #region RegistryDefaultSettings
        /// <summary>
        /// Reads, writes and deletes the DefaultSettings registry value naming a machine-wide
        /// default configuration file, and pulls the section XML out of a configuration stream. Its
        /// registry access is serialized by one static lock shared by all IGConfig instances.
        /// </summary>
        internal static class RegistryDefaultSettings
        {
            /// <summary>
            /// Rewinds the stream and returns the outer XML of the first root child named after the
            /// section. It returns null when that element is absent or the content does not load as
            /// XML, including when the document has no root.
            /// </summary>
            public static string Check(Stream inStream)
            {
                try
                {
                    XmlDocument xr = new XmlDocument();
                    // With no resolver, loading the file does not fetch external DTDs or entities.
                    xr.XmlResolver = null;
                    inStream.Position = 0;
                    xr.Load(inStream);
                    XmlNode n = xr.DocumentElement.SelectSingleNode(IGConfigSection.SECTION_NAME);
                    return n == null ? null : n.OuterXml;
                }
                catch {
                    return null;
                }
            }
            /// <summary>
            /// The Assert, limited to this single key, lets the read proceed when callers further
            /// up the stack lack registry permission.
            /// </summary>
            [RegistryPermission(SecurityAction.Assert, Read = "HKEY_LOCAL_MACHINE\\SOFTWARE\\WebAlvetor\\ImageGlueNET\\7")]
            public static string Read()
            {
                lock (mLock)
                {
                    using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WebAlvetor\ImageGlueNET\7"))
                    {
                        if (rk != null)
                        {
                            object rval = rk.GetValue("DefaultSettings");
                            if (rval != null && rval is string)
                            {
                                // A stored path whose file no longer exists is treated as having
                                // no default, and the stored value is removed.
                                if (!File.Exists((string)rval))
                                {
                                    TryDelete((string)rval);
                                    return null;
                                }
                                return (string)rval;
                            }
                        }
                    }
                    return null;
                }
            }
            /// <summary>
            /// Deletes the registry value and logs the outcome; a failure is only logged, so Read
            /// still returns null.
            /// </summary>
            private static void TryDelete(string inDefaultSettings)
            {
                try
                {
                    IGConfig.RegistryDefaultSettings.Delete();
                    IGSettings.Log("DefaultSettings registry entry deleted.");
                }
                catch { IGSettings.Log("Failed to delete DefaultSettings registry entry."); }
            }
            [RegistryPermission(SecurityAction.Assert, Write = "HKEY_LOCAL_MACHINE\\SOFTWARE\\WebAlvetor\\ImageGlueNET\\7")]
            public static void Write(string inPath)
            {
                lock (mLock)
                {
                    // CreateSubKey opens the key for writing and creates it if it is missing; the
                    // path is stored exactly as given.
                    using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\WebAlvetor\ImageGlueNET\7"))
                    {
                        if (rk != null)
                        {
                            rk.SetValue("DefaultSettings", inPath);
                        }
                    }
                }
            }
            [RegistryPermission(SecurityAction.Assert, Write = "HKEY_LOCAL_MACHINE\\SOFTWARE\\WebAlvetor\\ImageGlueNET\\7")]
            public static void Delete()
            {
                lock (mLock)
                {
                    // DeleteValue throws when the value does not exist; Refresh catches that, and
                    // TryDelete logs it.
                    using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\WebAlvetor\ImageGlueNET\7"))
                    {
                        if (rk != null)
                        {
                            rk.DeleteValue("DefaultSettings");
                        }
                    }
                }
            }
            private static object mLock = new object();
        }
        #endregion
        #region AddDefaultImageMapping()
        /// <summary>
        /// Maps each file extension to an ordered list of reader module types. Most lists put a
        /// specialised module first and Default second; the jpeg, gif and png list and the metafile
        /// list start with Default instead.
        /// </summary>
        private void AddDefaultImageMapping(IGConfigSection section)
        {
            #region ModuleMap mMapDefault: ...Default, WIC
            IGConfigImageModuleCollection mMapDefault = new IGConfigImageModuleCollection();
            mMapDefault.Add(new IGConfigImageModule(ReadModuleType.Default));            
            mMapDefault.Add(new IGConfigImageModule(ReadModuleType.Wic));
            #endregion
            #region ModuleMap mMapTiff: TIFF, ...Default
            IGConfigImageModuleCollection mMapTiff = new IGConfigImageModuleCollection();
            mMapTiff.Add(new IGConfigImageModule(ReadModuleType.Tiff));
            mMapTiff.Add(new IGConfigImageModule(ReadModuleType.Default));
            #endregion
            #region ModuleMap mMapDng: DigitalNative, ...Default
            IGConfigImageModuleCollection mMapDng = new IGConfigImageModuleCollection();
            mMapDng.Add(new IGConfigImageModule(ReadModuleType.DigitalNative));
            mMapDng.Add(new IGConfigImageModule(ReadModuleType.Default));
            #endregion
            #region ModuleMap mMapPsd: PhotoShop, ...Default
            IGConfigImageModuleCollection mMapPsd = new IGConfigImageModuleCollection();
            mMapPsd.Add(new IGConfigImageModule(ReadModuleType.PhotoShop));
            mMapPsd.Add(new IGConfigImageModule(ReadModuleType.Default));
            #endregion
            #region ModuleMap mMapPdf: PDF, ...Default
            IGConfigImageModuleCollection mMapPdf = new IGConfigImageModuleCollection();
            mMapPdf.Add(new IGConfigImageModule(ReadModuleType.Pdf));
            mMapPdf.Add(new IGConfigImageModule(ReadModuleType.Default));
            #endregion
            #region ModuleMap mMapPS: PS, ...Default
            IGConfigImageModuleCollection mMapPs = new IGConfigImageModuleCollection();
            mMapPs.Add(new IGConfigImageModule(ReadModuleType.Eps));
            mMapPs.Add(new IGConfigImageModule(ReadModuleType.Default));
            #endregion
            #region ModuleMap mMapMov: QTM, ...Default
            IGConfigImageModuleCollection mMapMov = new IGConfigImageModuleCollection();
            mMapMov.Add(new IGConfigImageModule(ReadModuleType.QuickTimeMovie));
            mMapMov.Add(new IGConfigImageModule(ReadModuleType.Default));
            #endregion
            #region ModuleMap mMapJ2: JBIG2, ...Default
            IGConfigImageModuleCollection mMapJ2 = new IGConfigImageModuleCollection();
            mMapJ2.Add(new IGConfigImageModule(ReadModuleType.Jbig2));
            mMapJ2.Add(new IGConfigImageModule(ReadModuleType.Default));
            #endregion
            #region ModuleMap mMapMetafile: WMF, EMF, ...Default
            IGConfigImageModuleCollection mMapMetafile = new IGConfigImageModuleCollection();
            mMapMetafile.Add(new IGConfigImageModule(ReadModuleType.Default));
            mMapMetafile.Add(new IGConfigImageModule(ReadModuleType.Gdi));
            #endregion
            #region ModuleMap mMapText: Text, ...Default
            IGConfigImageModuleCollection mMapText = new IGConfigImageModuleCollection();
            mMapText.Add(new IGConfigImageModule(ReadModuleType.Text));
            mMapText.Add(new IGConfigImageModule(ReadModuleType.Default));
            #endregion
            #region ModuleMap mMapFpx: FPX, ...Default
            IGConfigImageModuleCollection mMapFpx = new IGConfigImageModuleCollection();
            mMapFpx.Add(new IGConfigImageModule(ReadModuleType.FlashPix));
            mMapFpx.Add(new IGConfigImageModule(ReadModuleType.Default));
            #endregion
            #region ModuleMap mMapAll: Default, PS, PDF, DNG, TIFF, PSD, SVG, SWF, XPS, FlashPix, JBIG, ...
            // The "*" list starts with Default and includes most specialised modules once each;
            // Text, Gdi and QuickTimeMovie are not in it.
            IGConfigImageModuleCollection mMapAll = new IGConfigImageModuleCollection();
            mMapAll.Add(new IGConfigImageModule(ReadModuleType.Default));
            mMapAll.Add(new IGConfigImageModule(ReadModuleType.Eps));
            mMapAll.Add(new IGConfigImageModule(ReadModuleType.Pdf));
            mMapAll.Add(new IGConfigImageModule(ReadModuleType.DigitalNative));
            mMapAll.Add(new IGConfigImageModule(ReadModuleType.Tiff));
            mMapAll.Add(new IGConfigImageModule(ReadModuleType.PhotoShop));
            mMapAll.Add(new IGConfigImageModule(ReadModuleType.Svg));
            mMapAll.Add(new IGConfigImageModule(ReadModuleType.SwfVector));
            mMapAll.Add(new IGConfigImageModule(ReadModuleType.Xps));
            mMapAll.Add(new IGConfigImageModule(ReadModuleType.FlashPix));
            mMapAll.Add(new IGConfigImageModule(ReadModuleType.Jbig2));
            mMapAll.Add(new IGConfigImageModule(ReadModuleType.Wic));
            mMapAll.Add(new IGConfigImageModule(ReadModuleType.ImageMagick));
            mMapAll.Add(new IGConfigImageModule(ReadModuleType.OpenOffice));
            #endregion
            #region ImageMappings
            // Several extensions share one collection instance, e.g. .tif and .tiff both use
            // mMapTiff, and .mov, .mpg and .avi all use mMapMov.
            section.Images.Add(new IGConfigImage(".jpeg", mMapDefault));
            section.Images.Add(new IGConfigImage(".jpg", mMapDefault));
            section.Images.Add(new IGConfigImage(".gif", mMapDefault));
            section.Images.Add(new IGConfigImage(".png", mMapDefault));
            section.Images.Add(new IGConfigImage(".tif", mMapTiff));
            section.Images.Add(new IGConfigImage(".tiff", mMapTiff));
            section.Images.Add(new IGConfigImage(".dng", mMapDng));
            section.Images.Add(new IGConfigImage(".psd", mMapPsd));
            section.Images.Add(new IGConfigImage(".pdf", mMapPdf));
            section.Images.Add(new IGConfigImage(".ps", mMapPs));
            section.Images.Add(new IGConfigImage(".eps", mMapPs));
            section.Images.Add(new IGConfigImage(".jb2", mMapJ2));
            section.Images.Add(new IGConfigImage(".jbig2", mMapJ2));
            section.Images.Add(new IGConfigImage(".wmf", mMapMetafile));
            section.Images.Add(new IGConfigImage(".emf", mMapMetafile));
            section.Images.Add(new IGConfigImage(".mov", mMapMov));
            section.Images.Add(new IGConfigImage(".mpg", mMapMov));
            section.Images.Add(new IGConfigImage(".avi", mMapMov));
            section.Images.Add(new IGConfigImage(".fpx", mMapFpx));
            section.Images.Add(new IGConfigImage(".txt", mMapText));
            section.Images.Add(new IGConfigImage(".log", mMapText));
            // The wildcard entry is added after every explicit extension.
            section.Images.Add(new IGConfigImage("*", mMapAll));
            #endregion
        }
        #endregion
        #endregion
    }
}
