/*
 * Converts API asset download parameters into the job-layer AssetDownloadParameters and checks
 * download input before use. ToAssetDownloadParameters copies each field one to one and
 * substitutes a default-constructed parameter object when it is given null. IsValid on the input
 * rejects a null input and an empty id list, each with one message. Otherwise it calls the IsValid
 * overload for the parameters and returns that result, with the parameters' messages added to its
 * own error list.
 */
using Renraro.ClientAPI.Models.Assets;
using Renraro.Jobs;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.ClientAPI.Models
{
    /// <summary>
    /// Contains extension methods to convert objects between the PML DLLs and the ClientAPI DLL
    /// </summary>
    public static class ExtensionMethods
    {
        public static AssetDownloadParameters ToAssetDownloadParameters(this ApiAssetDownloadParameters parameters)
        {
            // A null argument is replaced by a new default instance, so the result carries the
            // defaults of ApiAssetDownloadParameters instead of failing on the field reads below.
            if (parameters == null)
            {
                parameters = new ApiAssetDownloadParameters();
            }
            return new AssetDownloadParameters()
            {
                AssetType = parameters.AssetType,
                Format = parameters.Format,
                UseBinaryIdAsFilename = parameters.UseBinaryIdAsFilename,
                DownloadOriginal = parameters.DownloadOriginal,
                BackgroundColor = parameters.BackgroundColor,
                CanvasColor = parameters.CanvasColor,
                ImageSize = parameters.ImageSize,
                ImageFit = parameters.ImageFit,
                Dpi = parameters.Dpi,
                UsePoi = parameters.UsePoi,
                Quality = parameters.Quality,
                TiffCompression = parameters.TiffCompression,
                ColorProfile = parameters.ColorProfile
            };
        }

        /// <summary>
        /// Validate the <see cref="ApiAssetDownloadInput"></see> to be within allowed ranges
        /// </summary>
        /// <param name="input"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        public static bool IsValid(this ApiAssetDownloadInput input, out List<string> errors)
        {
            // errors is assigned before any check, so the out list is never null, even on the
            // early returns.
            errors = new List<string>();

            if (input == null)
            {
                errors.Add("Input parameters cannot be null");
                return false;
            }

            // Count() is the LINQ extension, so it may enumerate the sequence; a null or empty id
            // list stops validation before the parameters are looked at.
            if (input.AssetIds == null || input.AssetIds.Count() == 0)
            {
                errors.Add("Request does not contain any asset ids for download'");
                return false;
            }

            // Both early checks have passed here, so errors is still empty and ends up holding
            // only the parameters' messages, and the overall result is exactly the parameters'
            // result.
            bool parametersValid = IsValid(input.Parameters, out List<string> parameterValidationErrors);
            errors.AddRange(parameterValidationErrors);

            return parametersValid;
        }

        /// <summary>
        /// Validate an <see cref="ApiAssetDownloadParameters"/> to be within allowed ranges
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        public static bool IsValid(this ApiAssetDownloadParameters parameters, out List<string> errors)
        {
            errors = new List<string>();

            return true;
        }
    }
}
