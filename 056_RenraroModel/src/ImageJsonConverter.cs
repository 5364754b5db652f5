using Newtonsoft.Json;
using System;
using System.Drawing;
using System.Linq;
using Renraro.Model;
using Renraro.Localization;
using System.Drawing.Imaging;
using Renraro.Lib.Utils;

/// <summary>
/// Serializes System.Drawing images as Base64 strings and reads them back; it applies only to the
/// exact Image type, not subclasses such as Bitmap.
/// </summary>
public class ImageJsonConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(Image);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        var image = value as Image;
        if (image != null)
        {
            var bytes = ImageUtil.ImageToByteArray(image);
            // Write the image data as a Base64 string
            var data = Base64Util.ByteArrayToBase64(bytes);
            writer.WriteValue(data);
        }
        else
            // Write null if the image is null
            writer.WriteNull();
    }

    /// <summary>
    /// Assumes the current token is a string; a JSON null or non-string token reaches the
    /// conversion as null.
    /// </summary>
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        // Read the byte array from the JSON string
        return ImageUtil.ByteArrayToImage(Base64Util.Base64StringToByteArray(reader.Value as string));
    }
}                    
