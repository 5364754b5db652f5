/// <summary>
/// Marks an XML element as enabled or disabled; it starts enabled.
/// </summary>
internal abstract class ToggleBase : XmlElement2
{
	private bool enabled = true;

	protected ToggleBase()
	{
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}
}
