using WebAlvetor.ImageGlue.Internal.Config;

internal sealed partial class ConfigurationStore
{
	public IGConfigSection GetSettings() { return GetConfigSection(); }
	public IGConfigSection kds() { return GetConfigSection(); }
	public IGConfigSection GetImageSettings() { return GetConfigSection(); }
}
