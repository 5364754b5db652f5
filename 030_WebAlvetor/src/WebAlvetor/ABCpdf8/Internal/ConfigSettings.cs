/*
 * Holds one process-wide copy of the preferences from the "ABCpdf8.Section" configuration section
 * and lets callers read and overwrite named entries as strings or integers. The static Instance
 * loads the section once, when the type is initialized, and SetSection can later replace or clear
 * it. Every Read and Write takes the lock on the instance and looks up the name through
 * GetPreference, which yields null when no section is loaded. Writes change only entries that
 * already exist and never add new names.
 */
using System;
using System.Configuration;
using System.Globalization;

namespace WebAlvetor.ABCpdf8.Internal
{
    internal sealed class ConfigSettings
    {
        public static ConfigSettings Instance = new ConfigSettings();

        private ConfigPrefs mPrefs = null;

        /// <summary>
        /// The lock object is the instance itself, so outside code that locks Instance also blocks
        /// these calls.
        /// </summary>
        private object SyncRoot
        {
            get { return this; }
        }

        /// <summary>
        /// If the section is missing, is of another type, or loading it throws, mPrefs stays null
        /// and IsAvailable is false, so type initialization does not fail.
        /// </summary>
        private ConfigSettings()
        {
            try
            {
                ConfigSection aConfigSection = ConfigurationManager.GetSection("ABCpdf8.Section")
                    as ConfigSection;

                if (aConfigSection != null)
                {
                    this.mPrefs = aConfigSection.Preferences.Clone();
                }
            }
            catch (Exception)
            {
                this.mPrefs = null;
            }
        }

        /// <summary>
        /// Passing null clears the preferences, and after that every Read and Write returns false.
        /// </summary>
        public void SetSection(ConfigSection inSection)
        {
            lock (SyncRoot)
            {
                this.mPrefs = (inSection == null) ? null : inSection.Preferences.Clone();
            }
        }

        public bool IsAvailable { get { return this.mPrefs != null; } }

        /// <summary>
        /// Returns false with 0 when the name is missing; otherwise it returns the result of
        /// Utilities.TryParseInt32 on the stored text.
        /// </summary>
        public bool Read(String inName, out int outValue)
        {
            lock (SyncRoot)
            {
                ConfigPref aConfigPref = this.GetPreference(inName);

                if (aConfigPref == null)
                {
                    outValue = 0;
                    return false;
                }

                var val = aConfigPref.Value;

                return Utilities.TryParseInt32(val, out outValue);
            }
        }

        public bool Write(String inName, int inValue)
        {
            lock (SyncRoot)
            {
                ConfigPref aConfigPref = this.GetPreference(inName);

                if (aConfigPref == null)
                {
                    return false;
                }

                // Invariant formatting keeps the stored text independent of the culture, so -1234
                // is always stored as "-1234".
                aConfigPref.Value = inValue.ToString(NumberFormatInfo.InvariantInfo);
            }

            return true;
        }

        public bool Read(String inName, out String outValue)
        {
            lock (SyncRoot)
            {
                ConfigPref aConfigPref = this.GetPreference(inName);

                if (aConfigPref == null)
                {
                    outValue = null;
                    return false;
                }

                outValue = aConfigPref.Value;
            }

            return true;
        }

        public bool Write(String inName, String inValue)
        {
            lock (SyncRoot)
            {
                ConfigPref aConfigPref = this.GetPreference(inName);

                if (aConfigPref == null)
                {
                    return false;
                }

                aConfigPref.Value = inValue;
            }

            return true;
        }

        /// <summary>
        /// Callers hold the lock before calling. A null result covers both a missing section and
        /// whatever the indexer returns for an unknown name.
        /// </summary>
        private ConfigPref GetPreference(String inName)
        {
            if (!this.IsAvailable)
            {
                return null;
            }

            return this.mPrefs[inName];
        }
    }
}
