/*
 * A configuration section with five named properties: a collection, a codec list, two integer
 * limits that default to 100000 and 5000, and a logging element. The property set is built on
 * demand and stored through ConfigSection helpers, or taken from a per-thread shared collection
 * once one is set. Typed getters and setters lock on the instance, and Clone builds a new section
 * through those setters.
 */
using System;
using System.Configuration;
using System.Xml;
using System.Collections.Generic;

using WebAlvetor.IG;
using WebAlvetor.IG.Internal;

namespace WebAlvetor.ImageGlue.Internal.Config {
	internal sealed class IGConfigSection:ConfigurationSection,ICloneable {
		/// <summary>
		/// ThreadStatic gives each thread its own value, which starts as null, so
		/// SetSharedProperties on one thread is not seen by others.
		/// </summary>
		[ThreadStatic]
		private static ConfigurationPropertyCollection sharedProperties=null;

		private object syncRoot=new object();
		public IGConfigSection() {}
		/// <summary>
		/// Parse errors do not throw: the message goes to AppPaths.ezu and the method returns
		/// false.
		/// </summary>
		public Boolean TryDeserialize(XmlReader reader) {
			try {
				base.DeserializeSection(reader);
				return true;
			} catch(Exception x) {
				AppPaths.ezu(x.Message);
				return false;
			}
		}
		private IList<ConfigurationProperty> CreateProperties() {
			return new ConfigurationProperty[] {
				new ConfigurationProperty(StringTable.adwg(1990431454),typeof(ElementCollection)),
				new ConfigurationProperty(StringTable.adwg(1990431459),typeof(CodecList)),
				new ConfigurationProperty(StringTable.adwg(1990430983),typeof(Int32),(Object)100000),
				new ConfigurationProperty(StringTable.adwg(1990430997),typeof(Int32),(Object)5000),
				new ConfigurationProperty(StringTable.adwg(1990431014),typeof(LoggingSettings))
			};
		}
		protected override ConfigurationPropertyCollection Properties {
			get {
				if(sharedProperties!=null) {
					return sharedProperties;
				}
				// Five is the number of entries CreateProperties returns, so a missing or shorter
				// collection is rebuilt through ConfigSection.albx before it is returned.
				if(ConfigSection.albw()==null || ConfigSection.albw().Count<5) {
					ConfigSection.albx(CreateProperties());
				}
				return ConfigSection.albw();
			}
		}
		internal ConfigurationPropertyCollection GetSharedProperties() {
			return sharedProperties;
		}
		internal void SetSharedProperties(ConfigurationPropertyCollection properties) {
			// Only a non-null, empty collection is handed to ConfigSection.alby with a fresh
			// property list. A null is stored as is, so Properties falls back to
			// ConfigSection.albw.
			if(properties!=null && properties.Count<=0) {
				ConfigSection.alby(this,properties,CreateProperties());
			}
			sharedProperties=properties;
		}
		public ElementCollection GetPrimaryElement() {
			// Each accessor indexes the base section by the same key used in CreateProperties and
			// holds syncRoot, so one instance's reads and writes do not interleave.
			lock(syncRoot) {
				return (ElementCollection)(this[StringTable.adwg(1990431454)]);
			}
		}
		public void SetPrimaryElement(ElementCollection value) {
			lock(syncRoot) {
				this[StringTable.adwg(1990431454)]=value;
			}
		}
		public CodecList GetSecondaryElement() {
			lock(syncRoot) {
				return (CodecList)(this[StringTable.adwg(1990431459)]);
			}
		}
		public void SetSecondaryElement(CodecList value) {
			lock(syncRoot) {
				this[StringTable.adwg(1990431459)]=value;
			}
		}
		/// <summary>
		/// Yields 100000 when the configuration does not set the value, because of the default
		/// given in CreateProperties.
		/// </summary>
		public Int32 GetMaxLimit() {
			lock(syncRoot) {
				return (Int32)(this[StringTable.adwg(1990430983)]);
			}
		}
		public void SetMaxLimit(Int32 value) {
			lock(syncRoot) {
				this[StringTable.adwg(1990430983)]=value;
			}
		}
		public Int32 GetBatchLimit() {
			lock(syncRoot) {
				return (Int32)(this[StringTable.adwg(1990430997)]);
			}
		}
		public void SetBatchLimit(Int32 value) {
			lock(syncRoot) {
				this[StringTable.adwg(1990430997)]=value;
			}
		}
		public LoggingSettings GetTertiaryElement() {
			lock(syncRoot) {
				return (LoggingSettings)(this[StringTable.adwg(1990431014)]);
			}
		}
		public void SetTertiaryElement(LoggingSettings value) {
			lock(syncRoot) {
				this[StringTable.adwg(1990431014)]=value;
			}
		}
		/// <summary>
		/// The collection and logging element are cloned, so the copy does not share them with this
		/// section. The integer limits are copied as values.
		/// </summary>
		public Object Clone() {
			IGConfigSection cloned=new IGConfigSection();
			cloned.SetPrimaryElement((ElementCollection)(GetPrimaryElement().Clone()));
			cloned.SetMaxLimit(GetMaxLimit());
			cloned.SetBatchLimit(GetBatchLimit());
			cloned.SetTertiaryElement((LoggingSettings)(GetTertiaryElement().Clone()));
			return cloned;
		}
	}
}
