using System.Configuration;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// The remoteSites list of the imageStoreNET configuration section.
    /// </summary>
    public class RemoteSitesConfigurationElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new RemoteSitesConfigurationElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((RemoteSitesConfigurationElement)element).Name;
        }
    }
}
