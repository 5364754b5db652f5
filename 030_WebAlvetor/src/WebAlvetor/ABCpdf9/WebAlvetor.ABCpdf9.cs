/*
 * Declares a configuration section with one preferences value, read and written through the base
 * section's keyed indexer.
 */
namespace WebAlvetor.ABCpdf9 {
    using System.ComponentModel;
    using System.Configuration;
    using System.Drawing.Drawing2D;
    using System.IO.Compression;
    using System.Resources;
    using System.Security.Policy;
    using System.Security.Cryptography;
    using System.Security;
    using System.Web;
    using System.Windows.Forms;
    using System.Windows.Xps;
    using System.Windows.Xps.Packaging;

    [System.ComponentModel.Category("Component")]
    internal sealed class ConfigSection : System.Configuration.ConfigurationSection {
        /// <summary>
        /// The configuration system needs this parameterless constructor to create the section.
        /// </summary>
        public ConfigSection() {
        }

        /// <summary>
        /// Application preferences
        /// </summary>
        /// <value>The preferences to use.</value>
        [ConfigurationProperty("Preferences")]
        internal att Preferences {
            // The cast throws if the stored value is not an att.
            get { return (att)this[avt.ugq(1274211462)]; }
            // Uses the same key as the getter, so reads return what was written.
            set { this[avt.ugq(1274211462)] = value; }
        }
    }
}
