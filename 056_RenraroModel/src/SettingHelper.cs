/*
 * Reads typed values from a named child of a settings XML element and returns the caller's default
 * when the parent or child is missing. The getters differ in how they treat empty or unparseable
 * text.
 */
using System;
using System.Xml.Linq;

namespace Renraro.Model
{
    public static class SettingHelper
    {
        public static bool GetBooleanFromSetting(XElement settingElement, string name, bool defaultValue)
        {
            string val = settingElement?.Element(name)?.Value;

            // Only the exact lowercase text "true" gives true; "True" or "1" give false, not the
            // default.
            return val == null ? defaultValue : val == "true";
        }

        public static int GetIntFromSetting(XElement settingElement, string name, int defaultValue)
        {
            string val = settingElement?.Element(name)?.Value;

            // Empty text also returns the default, but non-numeric text throws FormatException.
            return string.IsNullOrEmpty(val) ? defaultValue : int.Parse(val);
        }

        public static int? GetIntFromSetting(XElement settingElement, string name, int? defaultValue)
        {
            string val = settingElement?.Element(name)?.Value;

            return string.IsNullOrEmpty(val) ? defaultValue : int.Parse(val);
        }

        public static string GetStringFromSetting(XElement settingElement, string name, string defaultValue)
        {
            // An element that exists but is empty returns an empty string, not the default.
            return settingElement?.Element(name)?.Value ?? defaultValue;
        }
        public static TEnum GetEnumFromSetting<TEnum>(XElement settingElement, string name, TEnum defaultValue) where TEnum : struct
        {
            string val = GetStringFromSetting(settingElement, name, "");

            // A missing element arrives as an empty string, which fails to parse and yields the
            // default; numeric text also parses.
            return Enum.TryParse(val, out TEnum value) ? value : defaultValue;
        }

        public static Guid? GetGuidFromSetting(XElement settingElement, string name, Guid? defaultValue)
        {
            var valAsString = GetStringFromSetting(settingElement, name, "");
            if (!Guid.TryParse(valAsString, out var value))
            {
                return defaultValue;
            }

            return value;


        }
    }
}
