/// <summary>
/// Configuration element keyed by a required extension string and carrying an optional collection
/// of import modules, both stored through the ConfigurationElement indexer. Every read and write of
/// either value takes a per-instance lock, which the field initializer creates before any
/// constructor body runs. Clone builds a new element from the same extension and the collection's
/// own Clone result.
/// </summary>
internal sealed class ExtensionElement : System.Configuration.ConfigurationElement, System.ICloneable {
    private object syncRoot = new object();
    public ExtensionElement(string extension) {
        lock (syncRoot) {
            Extension = extension;
        }
    }
    public ExtensionElement(string extension, ConfigElementCollection importModules) {
        lock (syncRoot) {
            Extension = extension;
            ImportModules = importModules;
        }
    }
    [System.Configuration.ConfigurationPropertyAttribute("Extension", IsRequired = true, IsKey = true)]
    public string Extension {
        get {
            lock (syncRoot) {
                return (string)base[ManifestStrings.ResolveString(-42400997)];
            }
        }
        set {
            lock (syncRoot) {
                base[ManifestStrings.ResolveString(-42400997)] = value;
            }
        }
    }
    [System.Configuration.ConfigurationPropertyAttribute("ImportModules")]
    public ConfigElementCollection ImportModules {
        get {
            lock (syncRoot) {
                return (ConfigElementCollection)base[ManifestStrings.ResolveString(-42400917)];
            }
        }
        set {
            lock (syncRoot) {
                base[ManifestStrings.ResolveString(-42400917)] = value;
            }
        }
    }
    public object Clone() {
        // ImportModules is set through its setter after construction, so the copy holds the
        // collection's Clone result rather than a shared reference.
        return new ExtensionElement(Extension){ImportModules = ImportModules.Clone() as ConfigElementCollection};
    }
}
