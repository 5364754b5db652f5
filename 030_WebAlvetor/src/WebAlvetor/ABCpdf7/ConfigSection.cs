/*
 * Declares a configuration section with one element, Preferences, stored in the base class's
 * property bag and cast to ConfigPrefs on read.
 */
using System.Configuration;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf7 {
	[Category("Component")]
	[Description("ConfigSect Class.")]

	internal sealed class ConfigSection : ConfigurationSection {
		[ConfigurationProperty("Preferences")]
		internal Internal.ConfigPrefs Preferences {
			get {
				return (Internal.ConfigPrefs)this["Preferences"];
			}
			set {
				this["Preferences"] = value;
			}
		}
    }
}
