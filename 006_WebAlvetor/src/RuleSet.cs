/*
 * Holds an enabled flag, point entries, rules and options, assigned once by the internal
 * constructor through private setters. The getters return the arrays as stored, not copies.
 */
using System.ComponentModel;

internal sealed partial class RuleSet
{
  private bool isEnabled;
  private RuleSet.PointType[] entries;
  private dje_zETDZ9A22VWVZFL5RXPA4THX4JKTP83DS9RTP77FV4JQBE5Q_ejd[] rules;
  private XRect2 options;

  internal RuleSet(
    bool isEnabled,
    RuleSet.PointType[] entries,
    dje_zETDZ9A22VWVZFL5RXPA4THX4JKTP83DS9RTP77FV4JQBE5Q_ejd[] rules,
    XRect2 options)
  {
    this.IsEnabled = isEnabled;
    this.SetEntries(entries);
    this.SetRules(rules);
    this.SetOptions(options);
  }

  /// <summary>
  /// DefaultValue only describes a default to designers and serializers; the constructor argument
  /// sets the actual value.
  /// </summary>
  [DefaultValue(true)]
  public bool IsEnabled
  {
    get => this.isEnabled;
    private set => this.isEnabled = value;
  }

  public RuleSet.PointType[] GetEntries() => this.entries;

  private void SetEntries(RuleSet.PointType[] value) => this.entries = value;

  public dje_zETDZ9A22VWVZFL5RXPA4THX4JKTP83DS9RTP77FV4JQBE5Q_ejd[] GetRules() => this.rules;

  private void SetRules(
    dje_zETDZ9A22VWVZFL5RXPA4THX4JKTP83DS9RTP77FV4JQBE5Q_ejd[] value)
  {
    this.rules = value;
  }

  public XRect2 GetOptions() => this.options;

  private void SetOptions(XRect2 value) => this.options = value;
}
