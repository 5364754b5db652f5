using System.Linq;

namespace WebAlvetor.ImageGlue9;

/// <summary>
/// Returns an ImageGlue configuration object.
/// </summary>
public sealed class XConfig
{
    /// <summary>
    /// All settings are read and written through this store. The XConfigLog objects returned by
    /// OperationLog share it.
    /// </summary>
    internal ConfigurationStore mConfig;

    /// <summary>
    /// Wraps the given store without copying it.
    /// </summary>
    internal XConfig(ConfigurationStore inConfig)
    {
        mConfig = inConfig;
    }
	/// <summary>
	/// Returns an ImageGlue configuration object.
	/// </summary>
    public XConfig()
    {
        // Same as XConfig(true).
        mConfig = new ConfigurationStore(true);
    }
	/// <summary>
	/// Returns an ImageGlue configuration object. You can choose the configuration type - registry based of file based. If registry based, this method reads the current settings
	/// from the <c>HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Web Alvetor\ImageGlue Config</c> registry key and <c>HKEY_CURRENT_USER\SOFTWARE\Wow6432Node\Web Alvetor\ImageGlue Config</c> for
	/// 32-bit applications on 64-bit systems or <c>HKEY_LOCAL_MACHINE\SOFTWARE\Web Alvetor\ImageGlue Config</c> and <c>HKEY_CURRENT_USER\SOFTWARE\Web Alvetor\ImageGlue Config</c>
	/// for all other applications. If file based, this method reads the current settings from the application's configuration file.
	//  The configuration will be refreshed 
	/// from the registry the first time it is accessed.
	/// </summary>
	/// <param name="useRegistrySettings">Use the registry based configuration.</param>
	public XConfig( bool useRegistrySettings )
    {
        mConfig = new ConfigurationStore( useRegistrySettings );
    }
	/// <summary>
	/// Returns a file based ImageGlue configuration object based on a Linux style configuration file.
	/// </summary>
	/// <param name="inPath">The full file system path to the configuration file.</param>
	public XConfig( string inPath )
    {
        mConfig = new ConfigurationStore( inPath );
    }
	/// <summary>
	/// Returns an ImageGlue configuration object associated with an existing System.Configuration.Configuration object.
	/// </summary>
	/// <param name="inConfiguration">The .NET configuration object.</param>
	public XConfig( System.Configuration.Configuration inConfiguration )
    {
        mConfig = new ConfigurationStore(inConfiguration);
    }
	/// <summary>
	/// Refresh the current settings of this object. This method overwrites any changes you may have made.
	/// It reads the current settings from the application's configuration file or registry.
	/// </summary>
	public void Refresh()
    {
        // Passes false, so default settings are kept.
        Refresh(false);
    }
	/// <summary>
	/// Refresh the current settings of this object. It reads the current settings from the application's
	/// configuration file or registry.
	/// </summary>
	/// <param name="deleteDefaultSettings">Whether to delete any default configuration settings.</param>
	public void Refresh(bool deleteDefaultSettings)
    {
        mConfig.ReloadConfiguration(deleteDefaultSettings);
    }
	/// <summary>
	/// Save changes in the object configuration.
	/// </summary>
	public bool Save()
    {
        // Passes false, so the changes do not become the new defaults.
        return Save(false);
    }
	/// <summary>
	/// Save changes in the object configuration.
	/// </summary>
	/// <param name="setAsDefaultSettings">Whether to save changes as the new default settings.</param>
	public bool Save(bool setAsDefaultSettings)
    {
        return mConfig.SaveConfiguration(setAsDefaultSettings);
    }
	/// <summary>
	/// Whether or not the configuration is using the registry or is file based.
	/// </summary>
	public bool UsingRegistry
    {
        get
        {
            return mConfig.IsUsingCustomFile();
        }
    }
	/// <summary>
	/// If file based, the full file system path of the configuration file.
	/// </summary>
	public string FilePath
    {
        get
        {
            return mConfig.GetConfigFilePath();
        }
    }
	/// <summary>
	/// Maximum temporary file size for operations that are always performed in memory, such as online embedding or vector format conversion.
	/// </summary>
	public int MaxSize {
        get {
            // The section is fetched from the store on every access, and nothing is cached in this
            // object.
            return mConfig.GetConfigSection().GetMaxSize();
        }
        set {
            mConfig.GetConfigSection().SetMaxSize( value );
        }
    }
	/// <summary>
	/// Maximum temporary file size for operations that store temporary data in a file, such as resize or and color change.
	/// </summary>
	public int MaxTxtFile {
        get {
            return mConfig.GetConfigSection().GetMaxTextFileSize();
        }
        set {
            mConfig.GetConfigSection().SetMaxTextFileSize( value );
        }
    }
	/// <summary>
	/// Configuration settings for recording parameters and performance in chrous log files.
	/// </summary>
	public XConfigLog OperationLog {
        get {
            // Each read returns a new wrapper, but all of them share this store, so changes made
            // through any of them go to the same settings.
            return new XConfigLog( mConfig );
        }
    }
}
