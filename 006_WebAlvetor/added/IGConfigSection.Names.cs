// Restored for the build: XConfig (ImageGlue7) and XConfigLog (ImageGlue8/9) read the section's log element as
// GetOperationLog() / GetLogOperations(); the section declares it as GetRenderSettings(), its one LogSettings
// element (the members read through GetOperationLog, Logging, MinTime, Directory, MaxFileSize, SaveAsFile,
// OperationFile and CanvasFile, are LogSettings'). These forward to it.
// The section's other elements under the names XConfig (ImageGlue7/9), Gestalt, XImage, ImageLoader2 and
// LogWriter use: XConfig's properties follow the section's five definitions in order and type (Images over the
// ElementCollection, DisabledImportModules over the ConfigElementCollection, MaxSize and MaxTxtFile over the two
// ints, OperationLog over the LogSettings), and ConfigurationStore fills the ElementCollection with the default
// import modules per extension (AddDefaultModules(newSection.GetGeneralSettings(), ...)): GetExtensions/almt =
// GetGeneralSettings (XImage and ImageLoader2 index it by extension for ImportModules), GetDisabledImportModules/
// GetDisabledModules = GetSecuritySettings, Get/SetMaxSize = Get/SetRequestTimeout, Get/SetMaxTextFileSize =
// Get/SetRetryDelay, alnb = GetRenderSettings (LogWriter reads the log directory from it). ImageLoader2 (XImage's
// twin) reads the disabled list as almv() (ToArray of import kinds, enumerated as ModuleConfigEntry) and the text
// size limit as almz(); the ImageGlue8/9 XConfig back their MaxSize/MaxTxtFile properties with
// Get/SetMaxResourceCache / Get/SetResourceCacheMinDim (ImageGlue8) and Get/SetMaxTxtFile (ImageGlue9).
namespace WebAlvetor.ImageGlue.Internal.Config {
	internal sealed partial class IGConfigSection {
		public LogSettings GetOperationLog() { return GetRenderSettings(); }
		public LogSettings GetLogOperations() { return GetRenderSettings(); }
		public LogSettings alnb() { return GetRenderSettings(); }
		public ElementCollection GetExtensions() { return GetGeneralSettings(); }
		public ElementCollection almt() { return GetGeneralSettings(); }
		public ConfigElementCollection GetDisabledImportModules() { return GetSecuritySettings(); }
		public ConfigElementCollection GetDisabledModules() { return GetSecuritySettings(); }
		public int GetMaxSize() { return GetRequestTimeout(); }
		public void SetMaxSize(int value) { SetRequestTimeout(value); }
		public int GetMaxTextFileSize() { return GetRetryDelay(); }
		public void SetMaxTextFileSize(int value) { SetRetryDelay(value); }
		public ConfigElementCollection almv() { return GetSecuritySettings(); }
		public int almz() { return GetRetryDelay(); }
		public int GetMaxTxtFile() { return GetRetryDelay(); }
		public void SetMaxTxtFile(int value) { SetRetryDelay(value); }
		public int GetMaxResourceCache() { return GetRequestTimeout(); }
		public void SetMaxResourceCache(int value) { SetRequestTimeout(value); }
		public int GetResourceCacheMinDim() { return GetRetryDelay(); }
		public void SetResourceCacheMinDim(int value) { SetRetryDelay(value); }
	}
}
