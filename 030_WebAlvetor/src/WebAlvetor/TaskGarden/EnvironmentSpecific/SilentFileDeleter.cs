namespace WebAlvetor.TaskGarden.EnvironmentSpecific {
  /// <summary>
  /// Every call goes to the Windows implementation.
  /// </summary>
  static class SilentFileDeleter {
    public static void Delete(string fileName) {
      WebAlvetor.TaskGarden.Windows.SilentFileDeleter.Delete(fileName);
    }
  }
}
