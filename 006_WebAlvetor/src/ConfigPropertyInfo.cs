/*
 * Holds the names of a configuration property and of its key and value attributes, and builds the
 * two-attribute property collection its elements use.
 */
using System.Configuration;

internal sealed class ConfigPropertyInfo
{
	public ConfigurationProperty Property;
	public ConfigurationPropertyCollection Properties;
	public string Name;

	public string KeyPropertyName;
	public string ValuePropertyName;

	public ConfigPropertyInfo(ConfigurationProperty parent, string tag, string name, string altname)
	{
		Property = parent;
		Name = tag;
		KeyPropertyName = name;
		ValuePropertyName = altname;
	}

	// Returns element-type specific properties.
	public ConfigurationPropertyCollection CreateProperties()
	{

		ConfigurationPropertyCollection result = new ConfigurationPropertyCollection();

		// The key attribute is required and marked as the element key; both attributes are strings
		// defaulting to empty.
		result.Add(new ConfigurationProperty(KeyPropertyName, typeof(string)
			, string.Empty, ConfigurationPropertyOptions.IsRequired | ConfigurationPropertyOptions.IsKey));

		result.Add(new ConfigurationProperty(ValuePropertyName, typeof(string)
			, string.Empty, ConfigurationPropertyOptions.IsRequired));

		return result;
	}
}
