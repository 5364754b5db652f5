/*
 * Carries a company's name, theme colour and logo, and the logo is serialized through
 * ImageJsonConverter. The full constructor and Clone copy the logo image, so copies don't share
 * one Image object. PatchValues fills null fields from the stored settings by reference. Validate
 * rejects a blank name.
 */
using System;
using System.Drawing;
using Newtonsoft.Json;
using Renraro.Localization;

namespace Renraro.Model
{
	public class CompanySettings : ISettings, ICloneable
	{
		public string Name { get; set; }

		public string ThemeColor { get; set; }

		[JsonConverter(typeof(ImageJsonConverter))]
		public Image Logo { get; set; }

		public CompanySettings()
		{
		}

		public CompanySettings(string name, string themeColor, Image logo)
		{
			Name = name;
			ThemeColor = themeColor;
			// Clone routes through this constructor, so neither a clone nor this instance keeps
			// the caller's Image object.
			Logo = logo != null ? (Image)logo.Clone() : null;
		}

		public CompanySettings(string name) : this(name, null, null)
		{
		}

		public void Validate()
		{
			if (string.IsNullOrWhiteSpace(Name))
			{
				throw new CompanySettingsValidationException(LOC.TEXT(LOC.ID.Model_Campaign_InvalidCompanyName));
			}
		}

		public void PatchValues(ISettings existingValues)
		{
			CompanySettings existing = existingValues as CompanySettings;
			this.Name = this.Name ?? existing?.Name;
			this.Logo = this.Logo ?? existing?.Logo;
			this.ThemeColor = this.ThemeColor ?? existing?.ThemeColor;
		}

		public object Clone()
		{
			return new CompanySettings(Name, ThemeColor, Logo);
		}

		public CompanySettings CloneAsCompanySettings()
		{
			return Clone() as CompanySettings;
		}

		public class CompanySettingsValidationException : PValidationExceptionBase
		{
			public CompanySettingsValidationException(string message) : base(message)
			{
			}
		}
	}
}
