using System.Configuration;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf11 {
	/// <summary>
	/// ConfigSect Class.
	/// </summary>
	[Category("Component"), Description("ConfigSect Class.")]
	internal sealed class ConfigSection : ConfigurationSection {
		/// <summary>
		/// Default constructor.
		/// </summary>
		public ConfigSection() { }

		/// <summary>
		/// The preferences element.
		/// </summary>
		[ConfigurationProperty("Preferences")]
		internal dqo Preferences {
			get {
				// Typed view over the "Preferences" entry kept in the base ConfigurationSection
				// property bag.
				return (dqo)this["Preferences"];
			}
			set {
				this["Preferences"] = value;
			}
		}
	}
}
