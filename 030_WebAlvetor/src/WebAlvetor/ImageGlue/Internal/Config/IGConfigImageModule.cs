/*
 * Configuration element naming one reader module in an extension's module list. Only ModuleType is
 * stored; Name is derived from it and is marked as the element's key.
 */
using System;
using System.Configuration;
using System.Xml.Serialization;
using WebAlvetor.ABCpdf8;

namespace WebAlvetor.ImageGlue.Internal.Config
{
    internal sealed class IGConfigImageModule : ConfigurationElement, ICloneable
    {
        #region Constructors
        public IGConfigImageModule(ReadModuleType inModType)
            : base()
        {
            lock (mLock)
            {
                // Stores the module type in the base element's property bag under "ModuleType".
                this.ModuleType = inModType;
            }
        }
        #endregion

        private object mLock = new object();

        #region Section root item properties

        [ConfigurationProperty("Name", IsRequired = true, IsKey = true)]
        public string Name
        {
            // Computed, not stored: Name always equals the enum name of ModuleType, e.g.
            // ReadModuleType.Tiff gives "Tiff".
            get { lock (mLock) { return this.ModuleType.ToString(); } }
        }
        [ConfigurationProperty("ModuleType")]
        public ReadModuleType ModuleType
        {
            get { lock (mLock) { return (ReadModuleType)this["ModuleType"]; } }
            set { lock (mLock) { this["ModuleType"] = (ReadModuleType)value; } }
        }

        #endregion
        #region ICloneable Members

        public object Clone()
        {
            // Copies ModuleType only, the single value this element stores.
            IGConfigImageModule t = new IGConfigImageModule(this.ModuleType);
            return t;
        }

        #endregion
    }
}
