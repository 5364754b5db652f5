/*
 * Holds one shared copy of preferences loaded from a named section of the application
 * configuration, and reads or writes them by name as raw text or as invariant-culture integers.
 * SetSection can replace the copy at runtime. Every read, write and replacement locks the instance
 * itself. When no section was found, loading threw, or SetSection was given null, IsAvailable is
 * false and every Read and Write returns false.
 */
using System;
using System.Globalization;
using System.Configuration;

namespace WebAlvetor.ABCpdf7.Internal
{
    /// <summary>
    /// Singleton for configuration settings
    /// </summary>
    internal sealed class ConfigSettings
    {

        /// <summary>
        /// Created when the class is first used, so the configuration section is read once per
        /// application domain.
        /// </summary>
        public static ConfigSettings Instance = new ConfigSettings();

        /// <summary>
        /// Clone of the section's preferences, so reads and writes act on this copy rather than on
        /// the section's own collection; null when no preferences are loaded.
        /// </summary>
        private ConfigPrefs mPrefs;

        /// <summary>
        /// Lock object used by SetSection and by every Read and Write.
        /// </summary>
        private object SyncRoot
        {
            get { return this; }
        }

        /// <summary>
        /// Don't call this, please, use Instance instead.
        /// </summary>
        private ConfigSettings()
        {
            // A failure to load the section leaves the settings unavailable instead of making the
            // type initializer throw.
            try
            {
                ConfigSection section = ConfigurationManager.GetSection("ABCpdf7.Section") as ConfigSection;
                if (section != null)
                {
                    mPrefs = section.Preferences.Clone();
                }
            }
            catch (Exception)
            {
                mPrefs = null;
            }
        }

        /// <summary>
        /// Replaces the preferences with a clone of the given section's, or clears them when it is
        /// null, so settings need not come from the configuration file.
        /// </summary>
        public void SetSection(ConfigSection inSection)
        {
            lock (SyncRoot)
            {
                mPrefs = (inSection == null ? null : inSection.Preferences.Clone());
            }
        }

        public bool IsAvailable
        {
            get { return mPrefs != null; }
        }

        /// <summary>
        /// Returns false with 0 when no preferences are loaded, the name is not found, or the text
        /// is not an invariant integer; for example "42" gives 42 and true, while "4,2" gives
        /// false.
        /// </summary>
        public bool Read(string inName, out int outValue)
        {
            lock (SyncRoot)
            {
                ConfigPref pref = GetPreference(inName);
                if (pref == null)
                {
                    outValue = 0;
                    return false;
                }

                string stringValue = pref.Value;
                return int.TryParse(stringValue, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out outValue);
            }
        }

        /// <summary>
        /// Stores the value as invariant-culture text so that Read(string, out int) parses it back
        /// unchanged; returns false only when no preferences are loaded.
        /// </summary>
        public bool Write(string inName, int inValue)
        {
            lock (SyncRoot)
            {
                if (!IsAvailable) { return false; }

                mPrefs[inName].Value = inValue.ToString(NumberFormatInfo.InvariantInfo);
            }
            return true;
        }

        /// <summary>
        /// Same lookup as the integer overload, but returns the stored text as it is; outValue is
        /// null whenever the method returns false.
        /// </summary>
        public bool Read(string inName, out string outValue)
        {
            lock (SyncRoot)
            {
                ConfigPref pref = GetPreference(inName);
                if (pref == null)
                {
                    outValue = null;
                    return false;
                }

                outValue = pref.Value;
            }
            return true;
        }

        public bool Write(string inName, string inValue)
        {
            lock (SyncRoot)
            {
                if (!IsAvailable) { return false; }

                mPrefs[inName].Value = inValue;
            }
            return true;
        }

        /// <summary>
        /// Called only while the lock is held. Returns null when no preferences are loaded,
        /// otherwise whatever the indexer gives, and both Read overloads treat null as "not found".
        /// </summary>
        private ConfigPref GetPreference(string inName)
        {
            if (!IsAvailable) { return null; }
            return mPrefs[inName];
        }

    }
} // Namespace.
