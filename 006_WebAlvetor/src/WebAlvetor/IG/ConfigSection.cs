/*
 * Holds a configuration section with two collection-valued properties, primary and secondary, and
 * treats one of them as active at a time. Properties builds a static property collection on first
 * read. InitializeProperties replaces that collection with the two base properties plus extra
 * ones. GetActiveProperty picks the property that was actually set in configuration, checking
 * primary first. It caches that choice on ConfigSection instances and falls back to primary,
 * flagged as default, when neither was set. GetSettings reads through the active property, and
 * SetSettings switches it to the property described by the incoming collection.
 */
namespace WebAlvetor.IG
{
	using System.Collections.Generic;
	using System.Configuration;
	using System.Threading;
	using WebAlvetor.IG.Atoms;


	[System.ComponentModel.Category( "Component" )]
	[System.ComponentModel.Description( "ConfigSect Class." )]
	internal sealed class ConfigSection : System.Configuration.ConfigurationSection {

		#region Declarations
		/// <summary>
		/// Both properties are collections; they differ only in resolved name and element
		/// collection type, and GetActiveProperty looks them up by those same names.
		/// </summary>
		internal static readonly ConfigurationProperty primaryProperty = new ConfigurationProperty(ManifestStrings.ResolveString(-42059992), typeof(ConfigElementCollection2. DefaultElementCollection ) ), secondaryProperty = new ConfigurationProperty(ManifestStrings.ResolveString(-42059970), typeof(ConfigElementCollection2. SecondaryElementCollection ) );
		/// <summary>
		/// Static and shared by all instances; stays null until Properties is first read or
		/// InitializeProperties runs.
		/// </summary>
		private static ConfigurationPropertyCollection sharedProperties;
		/// <summary>
		/// Per-instance cache of GetActiveProperty's choice; null until first resolved, then reused
		/// so later calls skip the origin checks.
		/// </summary>
		private ConfigurationProperty activeProperty;
		#endregion

		#region Constructors

		public ConfigSection() : base() {
		}
		#endregion

		#region Configuration

		protected override ConfigurationPropertyCollection Properties {
			get {
				if(sharedProperties == null) {
					ConfigurationPropertyCollection properties = new ConfigurationPropertyCollection();
					properties.Add( primaryProperty );
					properties.Add( secondaryProperty );
					// The barrier keeps the collection fully filled before its reference is
					// published, so another thread never sees a half-built collection; two racing
					// threads may both build one and the last write wins.
					Thread.MemoryBarrier();
					sharedProperties = properties;
				}

				return sharedProperties;
			}
		}

		/// <summary>
		/// Returns null if neither Properties nor InitializeProperties has run yet.
		/// </summary>
		internal static ConfigurationPropertyCollection GetSharedProperties() {
			return sharedProperties;
		}
		/// <summary>
		/// Replaces any earlier shared collection; extraProperties must not be null.
		/// </summary>
		internal static void InitializeProperties( IList<ConfigurationProperty> extraProperties ) {
			ConfigurationPropertyCollection collection = new ConfigurationPropertyCollection() { primaryProperty, secondaryProperty };
			
			for(int i = 0; i < extraProperties.Count; i++) {
				collection.Add( extraProperties[ i ] );
			}

			Thread.MemoryBarrier();
			sharedProperties = collection;
		}
		/// <summary>
		/// The active property is added only when it came from configuration; for example, with
		/// secondary set, properties gets secondaryProperty then the extras, and with nothing set,
		/// only the extras.
		/// </summary>
		internal static void AddPropertiesTo( ConfigurationSection section, ConfigurationPropertyCollection properties, IList<ConfigurationProperty> extraProperties ) {
			bool isDefault;
			ConfigurationProperty cp = GetActiveProperty( section, out isDefault );

			if(!isDefault) {
				properties.Add( cp );
			}

			for(int i = 0; i < extraProperties.Count; i++) {
				properties.Add( extraProperties[ i ] );
			}
		}
		/// <summary>
		/// Primary wins when both were set; for sections that are not ConfigSection the choice is
		/// not cached and is recomputed on every call.
		/// </summary>
		private static ConfigurationProperty GetActiveProperty( ConfigurationSection section, out bool isDefault ) {
			isDefault = false;

			ConfigSection cs = section as ConfigSection;
			ConfigurationProperty cp = cs == null ? null : cs.activeProperty;

			if(cp == null) {
				PropertyInformationCollection pi = section.ElementInformation.Properties;

				if(pi[ ManifestStrings.ResolveString( -42059992 ) ].ValueOrigin != PropertyValueOrigin.Default) {
					cp = primaryProperty;
				} else if(pi[ ManifestStrings.ResolveString( -42059970 ) ].ValueOrigin != PropertyValueOrigin.Default) {
					cp = secondaryProperty;
				} else {
					isDefault = true;
					cp = primaryProperty;
				}

				if(cs != null) {
					cs.activeProperty = cp;
				}
			}

			return cp;
		}

		internal ConfigElementCollection2 GetSettings() {
			// The default flag is discarded, so an unset section still reads through
			// primaryProperty.
			return (ConfigElementCollection2)this[ GetActiveProperty( this, out _ ) ];
		}
		internal void SetSettings( ConfigElementCollection2 settings ) {
			bool isDefault;

			// Properties are compared by reference; the active one is always filled in here
			// because this is a ConfigSection.
			if(GetActiveProperty( this, out isDefault ) != settings.descriptor.Property) {
				if(!isDefault) {
					// Clears the old property so only one of the two holds a value; when it was
					// only the default fallback there is nothing from configuration to clear.
					SetPropertyValue( activeProperty, null, false );
				}

				activeProperty = settings.descriptor.Property;
			}

			// Runs even when the property did not change, replacing the current value.
			SetPropertyValue( activeProperty, settings, false );
		}
		#endregion
	}
}
