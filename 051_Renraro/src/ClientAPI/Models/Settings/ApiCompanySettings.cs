/*
 * Converts company settings to an API model with a base64 logo and a PNG thumbnail resized to
 * Constants.ThumbnailSize in portrait mode, and back through ToModel, which decodes only Logo.
 */
using System.Drawing.Imaging;
using Renraro.Lib.Utils;
using Renraro.Model;
using Renraro.Utils;
using ImageUtil = Renraro.Utils.ImageUtil;

namespace Renraro.ClientAPI.Models.Settings
{
	/// <summary>
	/// Class representing company settings REST API models
	/// </summary>
	public class ApiCompanySettings
	{
		public int? Id { get; set; }

		public string Name { get; set; }

		public string ThemeColor { get; set; }

		public string Thumbnail { get; set; }

		public string Logo { get; set; }

		public ApiCompanySettings()
		{
		}

		public ApiCompanySettings(CompanySettings companySettings)
		{
			Name = companySettings.Name;
			ThemeColor = companySettings.ThemeColor;
			var resizedlogo = ImageUtil.ResizeImage(companySettings.Logo, Constants.ThumbnailSize, ResizeOptions.Portrait);
			Thumbnail = Base64Util.ByteArrayToBase64(ImageUtil.ImageToByteArray(resizedlogo, ImageFormat.Png));
			// The full logo is encoded with a null format argument, unlike the PNG thumbnail; a
			// null logo gives a null Logo string.
			Logo = companySettings.Logo == null ? null : Base64Util.ByteArrayToBase64(ImageUtil.ImageToByteArray(companySettings.Logo, null));
		}

		public CompanySettings ToModel()
		{
			// A null or empty Logo gives a null image; Thumbnail and Id are not used on the way
			// back.
			var logoImage = string.IsNullOrEmpty(Logo) ? null : Renraro.Model.ImageUtil.ByteArrayToImage(Base64Util.Base64StringToByteArray(Logo));
			return new CompanySettings(Name, ThemeColor, logoImage);
		}
	}
}
