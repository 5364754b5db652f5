/*
 * Holds general client preferences, built either empty or from an XML element. The XML path reads
 * each value through SettingHelper with a fallback, and the two defaults in
 * GeneralClientSettingsDefaults are used both as property initialisers and as fallbacks. IsEmpty
 * compares every property against those same reference values. Because the defaults are static
 * fields, changing them at runtime shifts both new instances and the IsEmpty test.
 */
using System;
using System.Net.Mime;
using System.Xml.Linq;

namespace Renraro.Model
{
    public class GeneralClientSettings
    {
        #region Properties

        public UserDateFormat? DateFormat { get; set; }
        public bool SendEmailNotification { get; set; } = GeneralClientSettingsDefaults.DefaultSendEmailNotification;
        public int ShowAlertsForHowLong { get; set; } = GeneralClientSettingsDefaults.DefaultShowAlertsForHowLong;
        public UserDefaultSection DefaultSection { get; set; }
        public int? DefaultSectionItem { get; set; }
        public Guid? DefaultSectionChannel { get; set; }

        #endregion Properties



        /// <summary>
        /// True only when all six properties equal their reference values. DefaultSection must be
        /// Items, the same fallback the XML constructor uses. For example, ShowAlertsForHowLong set
        /// to 5 makes this false.
        /// </summary>
        public bool IsEmpty()
        {
            return ShowAlertsForHowLong == GeneralClientSettingsDefaults.DefaultShowAlertsForHowLong &&
                   DateFormat == null &&
                   SendEmailNotification == GeneralClientSettingsDefaults.DefaultSendEmailNotification &&
                   DefaultSection == UserDefaultSection.Items &&
                   DefaultSectionItem == null &&
                   DefaultSectionChannel == null;
        }

        public GeneralClientSettings()
        {

        }

        public GeneralClientSettings(XElement generalClientSettingsElement)
        {
            // DateFormat has no default value. It stays null when the helper returns null or text
            // that Enum.TryParse cannot read. Enum.TryParse also accepts numeric text, so a number
            // not defined in UserDateFormat still parses.
            DateFormat =
                Enum.TryParse(SettingHelper.GetStringFromSetting(generalClientSettingsElement, "DateFormat", null),
                    out UserDateFormat dateformat)
                    ? dateformat
                    : (UserDateFormat?)null;
            SendEmailNotification =
                SettingHelper.GetBooleanFromSetting(generalClientSettingsElement, "SendEmailNotification",
                    GeneralClientSettingsDefaults.DefaultSendEmailNotification);
            ShowAlertsForHowLong = SettingHelper.GetIntFromSetting(generalClientSettingsElement, "ShowAlertsForHowLong",
                GeneralClientSettingsDefaults.DefaultShowAlertsForHowLong);
            DefaultSection = SettingHelper.GetEnumFromSetting<UserDefaultSection>(generalClientSettingsElement, "DefaultSection",
                UserDefaultSection.Items);
            // Null is passed as the fallback, so a missing DefaultSectionItem or
            // DefaultSectionChannel stays null, which IsEmpty treats as unchanged.
            DefaultSectionItem =
                SettingHelper.GetIntFromSetting(generalClientSettingsElement, "DefaultSectionItem", null);
            DefaultSectionChannel = SettingHelper.GetGuidFromSetting(generalClientSettingsElement,
                "DefaultSectionChannel", null);
        }
    }

    public static class GeneralClientSettingsDefaults
    {
        /// <summary>
        /// These are mutable static fields shared by every instance.
        /// </summary>
        public static int DefaultShowAlertsForHowLong = 3;
        public static bool DefaultSendEmailNotification = true;
    }
}
