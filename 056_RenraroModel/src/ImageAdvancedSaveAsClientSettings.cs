/*
 * Holds resize and output options for an advanced image save-as. Each property starts from a
 * private constant, except ImageResize_Enable, which uses a literal false equal to its constant.
 * IsEmpty reports whether all twelve properties still match those constants.
 */
using System;

namespace Renraro.Model
{
    /// <summary>
    /// A value counts as changed only by comparison with the constants below. Setting a property
    /// back to its default value makes the instance empty again.
    /// </summary>
    public class ImageAdvancedSaveAsClientSettings
    {
        /// <summary>
        /// Default value is 'false'
        /// </summary>
        public bool ImageResize_Enable { get; set; } = false;

        /// <summary>
        /// Default value is 'Fit'
        /// </summary>
        public string ImageResize_Fit { get; set; } = DEFAULT_IMAGE_RESIZE_FIT;

        /// <summary>
        /// Default value is 'false'
        /// </summary>
        public bool ImageResize_UsePointOfInterest { get; set; } = DEFAULT_IMAGE_RESIZE_USE_POINT_OF_INTEREST;

        /// <summary>
        /// Default value is '1000'
        /// </summary>
        public int ImageResize_GeneralWidth { get; set; } = DEFAULT_IMAGE_RESIZE_GENERAL_WIDTH;

        /// <summary>
        /// Default value is '1000'
        /// </summary>
        public int ImageResize_GeneralHeight { get; set; } = DEFAULT_IMAGE_RESIZE_GENERAL_HEIGHT;

        /// <summary>
        /// Default value is '1'
        /// </summary>
        public int ImageResize_AspectRatioWidth { get; set; } = DEFAULT_IMAGE_RESIZE_ASPECT_RATIO_WIDTH;

        /// <summary>
        /// Default value is '1'
        /// </summary>
        public int ImageResize_AspectRatioHeight { get; set; } = DEFAULT_IMAGE_RESIZE_ASPECT_RATIO_HEIGHT;

        /// <summary>
        /// Default value is '1000'
        /// </summary>
        public int ImageResize_AspectWidth { get; set; } = DEFAULT_IMAGE_RESIZE_ASPECT_WIDTH;

        /// <summary>
        /// Default value is '1000'
        /// </summary>
        public int ImageResize_AspectHeight { get; set; } = DEFAULT_IMAGE_RESIZE_ASPECT_HEIGHT;

        /// <summary>
        /// Default value is 'FFFFFFFF'
        /// </summary>
        public string ImageResize_CanvasColor { get; set; } = DEFAULT_IMAGE_RESIZE_CANVAS_COLOR;

        /// <summary>
        /// Default value is 'FFFFFFFF'
        /// </summary>
        public string ImageOptions_BackgroundColor { get; set; } = DEFAULT_IMAGE_OPTIONS_BACKGROUND_COLOR;

        /// <summary>
        /// Default value is 'sRGB'
        /// </summary>
        public string ImageOptions_ColorProfile { get; set; } = DEFAULT_IMAGE_OPTIONS_COLOR_PROFILE;

        /// <summary>
        /// These constants are the reference for both the property initialisers and IsEmpty.
        /// Editing one moves the starting value and the empty test together, except
        /// ImageResize_Enable, whose initialiser is a separate literal.
        /// </summary>
        private const bool DEFAULT_IMAGE_RESIZE_ENABLE = false;
        private const string DEFAULT_IMAGE_RESIZE_FIT = "Fit";
        private const bool DEFAULT_IMAGE_RESIZE_USE_POINT_OF_INTEREST = false;
        private const int DEFAULT_IMAGE_RESIZE_GENERAL_WIDTH = 1000;
        private const int DEFAULT_IMAGE_RESIZE_GENERAL_HEIGHT = 1000;
        private const int DEFAULT_IMAGE_RESIZE_ASPECT_RATIO_WIDTH = 1;
        private const int DEFAULT_IMAGE_RESIZE_ASPECT_RATIO_HEIGHT = 1;
        private const int DEFAULT_IMAGE_RESIZE_ASPECT_WIDTH = 1000;
        private const int DEFAULT_IMAGE_RESIZE_ASPECT_HEIGHT = 1000;
        private const string DEFAULT_IMAGE_RESIZE_CANVAS_COLOR = "FFFFFFFF";
        private const string DEFAULT_IMAGE_OPTIONS_BACKGROUND_COLOR = "FFFFFFFF";
        private const string DEFAULT_IMAGE_OPTIONS_COLOR_PROFILE = "sRGB";

        /// <summary>
        /// Returns false at the first property that differs, so the order of the checks only
        /// affects speed, not the result. The string properties must be non-null when this runs,
        /// because Equals is called on them.
        /// </summary>
        public bool IsEmpty()
        {
            if (ImageResize_Enable != DEFAULT_IMAGE_RESIZE_ENABLE) { return false; }
            // String settings compare without regard to case, so "fit" or "FIT" still counts as
            // the default.
            if (!ImageResize_Fit.Equals(DEFAULT_IMAGE_RESIZE_FIT, StringComparison.OrdinalIgnoreCase)) { return false; }
            if (ImageResize_UsePointOfInterest != DEFAULT_IMAGE_RESIZE_USE_POINT_OF_INTEREST) { return false; }
            // Numeric settings must match exactly. For example, a general width of 999 or 1001
            // makes the settings non-empty.
            if (ImageResize_GeneralWidth != DEFAULT_IMAGE_RESIZE_GENERAL_WIDTH) { return false; }
            if (ImageResize_GeneralHeight != DEFAULT_IMAGE_RESIZE_GENERAL_HEIGHT) { return false; }
            // The aspect ratio default is 1 to 1. Changing only its width to 2 makes the settings
            // non-empty.
            if (ImageResize_AspectRatioWidth != DEFAULT_IMAGE_RESIZE_ASPECT_RATIO_WIDTH) { return false; }
            if (ImageResize_AspectRatioHeight != DEFAULT_IMAGE_RESIZE_ASPECT_RATIO_HEIGHT) { return false; }
            if (ImageResize_AspectWidth != DEFAULT_IMAGE_RESIZE_ASPECT_WIDTH) { return false; }
            if (ImageResize_AspectHeight != DEFAULT_IMAGE_RESIZE_ASPECT_HEIGHT) { return false; }
            // Colour strings are compared as text apart from case. "ffffffff" matches, but the
            // same value with a leading "#" does not.
            if (!ImageResize_CanvasColor.Equals(DEFAULT_IMAGE_RESIZE_CANVAS_COLOR, StringComparison.OrdinalIgnoreCase)) { return false; }
            if (!ImageOptions_BackgroundColor.Equals(DEFAULT_IMAGE_OPTIONS_BACKGROUND_COLOR, StringComparison.OrdinalIgnoreCase)) { return false; }
            // The colour profile is compared the same way, so "SRGB" counts as the default "sRGB".
            if (!ImageOptions_ColorProfile.Equals(DEFAULT_IMAGE_OPTIONS_COLOR_PROFILE, StringComparison.OrdinalIgnoreCase)) { return false; }
            return true;
        }
    }
}
