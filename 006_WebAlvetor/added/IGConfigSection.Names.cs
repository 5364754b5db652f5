namespace WebAlvetor.ImageGlue.Internal.Config {
	internal sealed partial class IGConfigSection {
		public LogSettings GetOperationLog() { return GetRenderSettings(); }
		public LogSettings GetLogOperations() { return GetRenderSettings(); }
		public ElementCollection GetExtensions() { return GetGeneralSettings(); }
		public ConfigElementCollection GetDisabledImportModules() { return GetSecuritySettings(); }
		public ConfigElementCollection GetDisabledModules() { return GetSecuritySettings(); }
		public int GetMaxSize() { return GetRequestTimeout(); }
		public void SetMaxSize(int value) { SetRequestTimeout(value); }
		public int GetMaxTextFileSize() { return GetRetryDelay(); }
		public void SetMaxTextFileSize(int value) { SetRetryDelay(value); }
		public int GetMaxTxtFile() { return GetRetryDelay(); }
		public void SetMaxTxtFile(int value) { SetRetryDelay(value); }
		public int GetMaxResourceCache() { return GetRequestTimeout(); }
		public void SetMaxResourceCache(int value) { SetRequestTimeout(value); }
		public int GetResourceCacheMinDim() { return GetRetryDelay(); }
		public void SetResourceCacheMinDim(int value) { SetRetryDelay(value); }
	}
}
