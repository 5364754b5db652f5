/*
 * Builds a construct-only API view of company settings with name, theme colour, base64 logo and a
 * PNG thumbnail; there is no conversion back.
 */
using System.Drawing.Imaging;
using Renraro.Lib.Utils;
using Renraro.Model;
using Renraro.Utils;
using ImageUtil = Renraro.Utils.ImageUtil;

namespace Renraro.ClientAPI.Models.Settings
{
	public class ApiCompanySettingsPublic
	{
		public int? Id { get; set; }
		public string Name { get; set; }
		public string ThemeColor { get; set; }
		public string Thumbnail { get; set; }
		public string Logo { get; set; }

		public ApiCompanySettingsPublic(CompanySettings companySettings)
		{
			Name = companySettings.Name;
			ThemeColor = companySettings.ThemeColor;
			var resizedlogo = ImageUtil.ResizeImage(companySettings.Logo, Constants.ThumbnailSize, ResizeOptions.Portrait);
			Thumbnail = Base64Util.ByteArrayToBase64(ImageUtil.ImageToByteArray(resizedlogo, ImageFormat.Png));
			// A null logo becomes a null Logo string rather than an encoded image.
			Logo = companySettings.Logo == null ? null : Base64Util.ByteArrayToBase64(ImageUtil.ImageToByteArray(companySettings.Logo, null));
		}
	}
}
