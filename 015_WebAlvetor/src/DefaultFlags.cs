/// <summary>
/// Flag settings initialized from the default values.
/// </summary>
sealed class DefaultFlags : IFlagSettings {

  /// <summary>
  /// Each instance copies the static defaults when it is constructed, so changing a static later
  /// affects only instances created afterwards. These three fields back the A, B and C accessors,
  /// in that order.
  /// </summary>
  bool strictMode = DefaultStrictMode;
  bool quietMode = DefaultQuietMode;
  bool verboseMode = DefaultVerboseMode;

  public DefaultFlags() { }

  public static bool DefaultStrictMode = false;
  public static bool DefaultEnabled = true;
  public static bool DefaultQuietMode = false;
  public static bool DefaultVerboseMode = false;

  ///<summary>
  /// Value Accessors
  /// </summary>

  bool IFlagSettings.GetEnabledA() { return strictMode; }
  void IFlagSettings.SetEnabledA(bool value) { strictMode=value; }

  bool IFlagSettings.GetEnabledB() { return quietMode; }
  void IFlagSettings.SetEnabledB(bool value) { quietMode=value; }

  bool IFlagSettings.GetEnabledC() { return verboseMode; }
  void IFlagSettings.SetEnabledC(bool value) { verboseMode=value; }
}
