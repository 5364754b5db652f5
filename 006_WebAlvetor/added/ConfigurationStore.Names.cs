using WebAlvetor.ImageGlue.Internal.Config;

// Restored for the build: the store's configuration section under the names its callers use. XImage and
// XImage's twin ImageLoader2 read the extension table through GetSettings() / kds() (GetSettings().GetExtensions()
// / kds().almt()), LogWriter the log element through kds().alnb(), Gestalt the maximum size through
// GetImageSettings().GetMaxSize(): all IGConfigSection members; GetConfigSection() is the store's one
// IGConfigSection accessor (XConfig reads the same elements through it).
internal sealed partial class ConfigurationStore
{
	public IGConfigSection GetSettings() { return GetConfigSection(); }
	public IGConfigSection kds() { return GetConfigSection(); }
	public IGConfigSection GetImageSettings() { return GetConfigSection(); }
}
